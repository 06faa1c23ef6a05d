/*
 * Holds a camera region (offsets, width and height) and an exposure as mutable integers;
 * CalibrationCorrection changes these properties in place according to a barcode.
 */
namespace Garsania.Analysis.Calibration
{
    public class Calibration
    {
        public Calibration(int offsetX, int offsetY, int width, int height, int exposure)
        {
            OffsetX = offsetX;
            OffsetY = offsetY;
            Width = width;
            Height = height;
            Exposure = exposure;
        }

        public int OffsetX { get; set; }

        public int OffsetY { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public int Exposure { get; set; }
    }
}
