/*
 * Selects normal drawing or annotation drawing; Normal is 0.
 */
namespace Garsania.Data
{
    public enum DrawingMode
    {
        Normal = 0,
        Annotation = 1
    }
}
