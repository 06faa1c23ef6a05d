/*
 * Captures a region of the camera image and decodes a barcode from it, retrying with different
 * exposures until a result passes the length check. The public ReadBarcode walks a fixed list of
 * exposures, starting with the configured value, and calls the private overload once per exposure.
 * That overload opens the camera for one capture, grabs the configured region, saves a debug
 * bitmap into the log directory and decodes the pixels. Each attempt returns null on a capture
 * error and an empty string when nothing was decoded. The first attempt whose result yields no
 * validation errors wins.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using Garsania.Analysis.Barcode;
using Garsania.Extensions;
using Garsania.Pylon;
using Garsania.Settings;

namespace Garsania.Camera
{
    public class GarsaniaBarcodeReader
    {
        private readonly NLog.ILogger _logger = NLog.LogManager.GetLogger("GarsaniaBarcodeReader");

        public string ReadBarcode(ICameraManager camera, IAppSettings appSettings)
        {
            var barcodeService = new BarcodeService(new Logger<BarcodeService>());
            // The configured exposure is tried first and the three fixed values are fallbacks, so
            // at most four captures are made per call.
            var exposures = new[]
            {
                appSettings.BarcodeSettings.Exposure,
                2500,
                3500,
                4500
            };

            foreach (var exposure in exposures)
            {
                var barcode = ReadBarcode(
                    camera,
                    appSettings.BarcodeSettings.X,
                    appSettings.BarcodeSettings.Y,
                    appSettings.BarcodeSettings.Width,
                    appSettings.BarcodeSettings.Height,
                    exposure,
                    appSettings.LogDirectoryPath);
                var errors = barcodeService.ValidateBarcodeLength(barcode, false);
                // Returns on the first valid result, so later exposures are not tried; if all four
                // attempts fail, null is returned below.
                if (errors.Count == 0) return barcode;
            }

            return null;
        }

        private string ReadBarcode(ICameraManager camera, int offsetX, int offsetY, int width, int height,
            int usExposure, string pathForImage)
        {
            // Disposing the value returned by Open ends the camera session after each capture,
            // also when an exception is caught below.
            using (camera.Open())
            {
                try
                {
                    var image = new BarcodeReader(new Logger<BarcodeReader>(), camera).ReadImage(
                        new BarcodeReaderSettings
                        {
                            Exposure = usExposure,
                            Height = height,
                            OffsetX = offsetX,
                            OffsetY = offsetY,
                            Width = width
                        });
                    if (image == null)
                    {
                        throw new Exception("No reader result available.");
                    }
                    
                    // Saving the debug image is best effort: a failure is logged at trace level
                    // and decoding continues. One file per exposure is overwritten on every
                    // attempt, for example last_barcode_exp2500.bmp.
                    try
                    {
                        using (var bitmap = image.Pixels.ConvertToBitmap(width, height))
                        {
                            bitmap.Save(Path.Combine(pathForImage, $"last_barcode_exp{usExposure}.bmp"), ImageFormat.Bmp);
                        }
                    }
                    catch (Exception exc)
                    {
                        _logger.Trace("Unable to store last barcode bitmap: " + exc.Message);
                    }

                    var barcodeService = new BarcodeService(new Logger<BarcodeService>());
                    var barcode = barcodeService.GetBarcode(image.Pixels, width, height);
                    // An empty string means the capture worked but no barcode was decoded, while
                    // the null below means the capture itself failed.
                    return barcode ?? "";
                }
                catch (Exception exc)
                {
                    _logger.Error("Error reading barcode from camera: " + exc.Message);
                    return null;
                }
            }
        }
    }
}
