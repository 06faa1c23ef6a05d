/*
 * Captures camera frames for a measurement and stores their accumulated pixel sum in a
 * MeasurementResult. The shorter ReadImage takes the region, exposure and frame count from
 * Program.AppSettings.ImageSettings and passes them on. The longer ReadImage turns them into a
 * calibration, which it corrects using the barcode when the setting allows, and hands the
 * calibration's values to AccumulateImages. The private AccumulateImages records the camera serial
 * and calls the public overload, which opens the camera and returns the summed frames. It then
 * writes the pixels into the result with SetPixels.
 */
using System;
using Garsania.Analysis.Calibration;
using Garsania.Data;
using Garsania.Extensions;
using Garsania.Pylon;

namespace Garsania.Camera
{
    public class GarsaniaImageReader
    {
        private readonly NLog.ILogger _logger = NLog.LogManager.GetLogger("GarsaniaImageReader");

        public void ReadImage(ICameraManager camera, MeasurementResult mr, string pathForImage)
        {
            ReadImage(
                camera,
                mr.Barcode,
                Program.AppSettings.ImageSettings.NumberOfImages,
                Program.AppSettings.ImageSettings.X,
                Program.AppSettings.ImageSettings.Y,
                Program.AppSettings.ImageSettings.Width,
                Program.AppSettings.ImageSettings.Height,
                Program.AppSettings.ImageSettings.Exposure,
                mr, pathForImage); 
        }

        /// <summary>
        /// The corrected calibration, not the passed region, defines the capture area and thus the
        /// stored image size.
        /// </summary>
        public void ReadImage(ICameraManager camera, string barcode, int numberOfImages, int x, int y, int width,
            int height, int exposure, MeasurementResult mr, string pathForImage)
        {
            // Exposure is read back from the calibration too, so it follows whatever
            // ApplyCorrection returns.
            var calibration = new Analysis.Calibration.Calibration(x, y, width, height, exposure);
            if (Program.AppSettings.AutomaticallyAdjustArrayEdges)
            {
                _logger.Trace("Automatically applying correction to array edges.");
                // The returned calibration replaces the settings-based one entirely; the barcode
                // is the correction's only other input.
                calibration = CalibrationCorrection.ApplyCorrection(calibration, barcode);
            }
            else
            {
                _logger.Trace("Not applying any correction to array edges, because this is disabled via setting.");
            }
            AccumulateImages(camera, barcode, numberOfImages, calibration.OffsetX, calibration.OffsetY, calibration.Width, calibration.Height,
                calibration.Exposure, pathForImage, ref mr);
        }

        private void AccumulateImages(ICameraManager camera, string barcode, int nImages, int offsetX,
            int offsetY, int width, int height, int usExposure, string pathForImage, ref MeasurementResult mr)
        {
            // ImagerSerial is set here from the camera serial, but SetPixels then overwrites it
            // with the friendly name.
            mr.ImagerSerial = camera.SerialNumber;
            var sum = AccumulateImages(camera, barcode, nImages, offsetX, offsetY, width, height, usExposure, pathForImage);
            // SetPixels copies into a new width * height array, so the summed array must not be
            // longer than that for the copy to succeed.
            mr.SetPixels(sum, width, height, camera.FriendlyName);
        }

        /// <summary>
        /// Unlike barcode reading, camera errors are logged and rethrown to the caller.
        /// </summary>
        public ushort[] AccumulateImages(ICameraManager camera, string barcode, int nImages, int offsetX,
            int offsetY, int width, int height, int usExposure, string pathForImage)
        {
            // The using block closes the camera both on return and when the exception is rethrown.
            using (camera.Open())
            {
                try
                {
                    var streaming = new AccumulatedImageReader(new Logger<AccumulatedImageReader>(), camera);
                    // The reader reads and sums NumberOfImages frames and receives the image
                    // directory through StoreImagesPath.
                    var result = streaming.ReadImage(new AccumulatedImageReaderSettings
                    {
                        Exposure = usExposure,
                        Height = height,
                        OffsetX = offsetX,
                        OffsetY = offsetY,
                        Width = width,
                        NumberOfImages = nImages,
                        StoreImagesPath = pathForImage
                    });
                    return result.AccumulatedPixels;
                }
                catch (Exception exc)
                {
                    _logger.Error("Error reading images from camera: " + exc.Message);
                    // A bare throw keeps the original stack trace; mr then keeps the camera serial
                    // but gets no new pixels.
                    throw;
                }
            }
        }
    }
}
