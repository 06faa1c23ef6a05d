/*
 * Loads raw 16-bit pixel data into a measurement, renders it as a displayable bitmap and offers
 * pixel reads that check bounds.
 */
using Garsania.Analysis.Calibration;
using Garsania.Data;
using Garsania.Pylon;

namespace Garsania.Extensions
{
    public static class MeasurementResultImageExtensions
    {
        public static void SetPixels(this MeasurementResult measurement,
            ushort[] pixelarray,
            int width,
            int height,
            string serial)
        {
            measurement.ImagerSerial = serial;
            // Pixels keeps the caller's array itself, while originalPixels gets a separate copy.
            // Later edits to Pixels, such as blanking, leave that copy intact, and HandleKey
            // checks for the copy before a Ctrl+R reset.
            measurement.Pixels = pixelarray;
            // CopyTo throws if pixelarray holds more than width * height values.
            measurement.originalPixels = new ushort[width * height];
            pixelarray.CopyTo(measurement.originalPixels, 0);
            measurement.imageSize.Width = measurement.originalSize.Width = width;
            measurement.imageSize.Height = measurement.originalSize.Height = height;
            measurement.RenderBitmap();
        }

        public static ushort GetPixel(this MeasurementResult measurement, int x, int y)
        {
            return measurement.Pixels.GetPixel(measurement.imageSize.Width, measurement.imageSize.Height, x, y);
        }

        /// <summary>
        /// Row-major lookup: with width 100, point (3,2) reads index 203. Coordinates outside the
        /// image return 0 instead of throwing.
        /// </summary>
        public static ushort GetPixel(this ushort[] pixels, int width, int height, int x, int y)
        {
            if (x >= 0 && y >= 0 && x < width && y < height)
            {
                return pixels[y * width + x];
            }

            return 0;
        }

        public static System.Drawing.Bitmap ConvertToBitmap(this byte[] pixels, int width, int height)
        {
            return ImageConverter.ConvertToBitmap(pixels, width, height);
        }

        public static void RenderBitmap(this MeasurementResult measurement)
        {
            // A measurement with a zero size keeps its previous Bitmap.
            if (measurement.imageSize.Width > 0 && measurement.imageSize.Height > 0)
            {
                measurement.Bitmap = ImageConverter.ConvertToBitmap(measurement.imageSize.Width,
                    measurement.imageSize.Height, measurement.Pixels);
            }
        }
    }
}
