/*
 * Interaction modes for moving or selecting the array and its features.
 */
namespace Garsania.Data
{
    public enum ActionMode
    {
        None = 0,
        MoveArray = 1,
        MoveFeature = 2,
        SelectFeature = 3,
        MultiSelectFeatures = 4
    }
}
