/*
 * Holds a point's display and image coordinates and whether it lies inside the image.
 */
namespace Garsania.Ui
{
    public class GarsaniaPictureBoxEventArgs
    {
        public int DispX { get; set; }
        public int DispY { get; set; }
        public int ImgX { get; set; }
        public int ImgY { get; set; }
        public bool IsInsideImage { get; set; }
    }
}
