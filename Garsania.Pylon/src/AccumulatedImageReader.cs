/*
 * Captures a series of grayscale frames from an ICameraManager and sums their inverted values into
 * one 16-bit array, so darker pixels end up with larger totals. ReadImage checks availability and
 * clamps the requested settings in place. It then lets the camera push each frame into a callback
 * that feeds both a PixelAverageService, for per-frame brightness statistics, and the running
 * accumulator. When StoreImagesPath is set, the first frame and the final sum are written there as
 * files, and the result carries the sum, the camera identity and a copy of the clamped settings.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Microsoft.Extensions.Logging;

namespace Garsania.Pylon
{
    public class AccumulatedImageReaderResult
    {
        public ushort[] AccumulatedPixels { get; set; }
        public string CameraName { get; set; }
        public string CameraSerial { get; set; }
        public AccumulatedImageReaderSettings UsedSettings { get; set; }
    }

    public class AccumulatedImageReaderSettings
    {
        public int Width { get; set; }
        public int Height { get; set; }
        public int OffsetX { get; set; }
        public int OffsetY { get; set; }
        public int Exposure { get; set; }
        public int NumberOfImages { get; set; }
        public string StoreImagesPath { get; set; }
    }

    public class AccumulatedImageReader
    {
        private readonly ILogger<AccumulatedImageReader> _logger;
        private readonly ICameraManager _camera;
        /// <summary>
        /// Upper bound on frames per read and the numerator of the per-frame weight, so with a
        /// frame count that divides 256 evenly the weights add up to 256 over the whole run.
        /// </summary>
        public const int MaxNrImages = 256;

        public AccumulatedImageReader(ILogger<AccumulatedImageReader> logger, ICameraManager camera)
        {
            _logger = logger;
            _camera = camera;
        }

        /// <summary>
        /// Returns null when the camera reports any status other than Available. The clamps below
        /// write back into the caller's settings object, so the caller sees the trimmed width,
        /// height and frame count after the call. Exceptions from AcquireContinuous are not caught
        /// here and reach the caller.
        /// </summary>
        public AccumulatedImageReaderResult ReadImage(AccumulatedImageReaderSettings settings)
        {
            CameraAvailableResult cameraAvailable = _camera.IsCameraAvailable();
            
            if (cameraAvailable != CameraAvailableResult.Available)
            {
                _logger.LogError($"Camera not available, but in status {cameraAvailable}.");
                return null;
            }
            
            settings.NumberOfImages = settings.NumberOfImages > MaxNrImages ? MaxNrImages : settings.NumberOfImages;

            // Trims the region so it ends at the sensor edge: with XResolution 1280, OffsetX 200
            // and Width 1200, Width becomes 1080. The offset itself stays as requested.
            if (settings.Width + settings.OffsetX > _camera.XResolution)
            {
                settings.Width = _camera.XResolution - settings.OffsetX;
            }

            if (settings.Height + settings.OffsetY > _camera.YResolution)
            {
                settings.Height = _camera.YResolution - settings.OffsetY;
            }

            _logger.LogTrace($"Accumulating images with these settings: offsetX={settings.OffsetX}, offsetY={settings.OffsetY}, width={settings.Width}, height={settings.Height}, exposure={settings.Exposure}, images={settings.NumberOfImages}.");

            ushort[] accumulator = new ushort[settings.Width * settings.Height];
            // Integer division: 8 images give 32, but 10 images give 25, so a black pixel then
            // peaks at 255 * 25 * 10 = 63750 rather than 65280.
            ushort multiplier = (ushort) (MaxNrImages / settings.NumberOfImages);
            // Set only after a save succeeds, so a failed first-frame snapshot is tried again on
            // the next frame.
            bool alreadyStoredBitmap = false;
            PixelAverageService average = new PixelAverageService(_logger);

            _camera.AcquireContinuous(settings.NumberOfImages, settings.OffsetX, settings.OffsetY, settings.Width, settings.Height, settings.Exposure, (exposure, pixels) =>
            {
                if (!alreadyStoredBitmap && !string.IsNullOrWhiteSpace(settings.StoreImagesPath))
                {
                    string file = Path.Combine(settings.StoreImagesPath, "last_array_original.bmp");
                    
                    try
                    {
                        // ConvertToBitmap throws when the width is not a multiple of 4; that lands
                        // in the catch below as a warning and acquisition carries on.
                        using (Bitmap bitmap = ImageConverter.ConvertToBitmap(pixels, settings.Width, settings.Height))
                        {
                            bitmap.Save(file, ImageFormat.Bmp);
                        }
                        alreadyStoredBitmap = true;
                    }
                    catch (Exception ex)
                    {
                        _logger.LogWarning($"Unable to store last array data to {file}: {ex.Message}");
                    }
                }
                
                average.AddImage(pixels);
                
                // The loop runs over pixels.Length and relies on each frame having no more entries
                // than the accumulator's Width * Height.
                for (int i = 0; i < pixels.Length; i++)
                {
                    // Each term is (255 - p) * multiplier, so a black pixel contributes 255 * 32 =
                    // 8160 with 8 images, and the sum stays at most 255 * 256 = 65280.
                    accumulator[i] += (ushort) ((byte.MaxValue - pixels[i]) * multiplier);
                }
            });
            
            // Runs only after AcquireContinuous has returned, so the statistics cover every
            // delivered frame.
            average.LogResult();

            if (!string.IsNullOrWhiteSpace(settings.StoreImagesPath))
            {
                string fileBin = Path.Combine(settings.StoreImagesPath, "last_array_accumulated.bin");
                string fileBmp = Path.Combine(settings.StoreImagesPath, "last_array_accumulated.bmp");
                
                try
                {
                    // Two bytes per ushort in the platform's byte order, e.g. 1280 x 960 sums give
                    // 2,457,600 bytes; no header is written, so a reader needs the width and
                    // height from UsedSettings.
                    byte[] bytes = new byte[accumulator.Length * 2];
                    Buffer.BlockCopy(accumulator, 0, bytes, 0, bytes.Length);
                    File.WriteAllBytes(fileBin, bytes);

                    // Both files share one try, so a failure in the binary write skips the bitmap
                    // and produces a single warning.
                    using (Bitmap bitmap = ImageConverter.ConvertToBitmap(settings.Width, settings.Height, accumulator))
                    {
                        bitmap.Save(fileBmp, ImageFormat.Bmp);
                    }
                    
                    _logger.LogTrace($"Stored accumulated image to {fileBin} and {fileBmp}.");
                }
                catch (Exception ex)
                {
                    _logger.LogWarning($"Unable to store last array data to {fileBin} and {fileBmp}: {ex.Message}");
                }
            }
            else
            {
                _logger.LogTrace($"No path for image specified, therefore not saving last array data.");
            }

            // UsedSettings is a fresh copy of the clamped values, so later changes to the caller's
            // settings object do not alter the result.
            return new AccumulatedImageReaderResult
            {
                UsedSettings = new AccumulatedImageReaderSettings
                {
                    Width = settings.Width,
                    NumberOfImages = settings.NumberOfImages,
                    Height = settings.Height,
                    Exposure = settings.Exposure,
                    OffsetX = settings.OffsetX,
                    OffsetY = settings.OffsetY,
                    StoreImagesPath = settings.StoreImagesPath
                },
                CameraName = _camera.FriendlyName,
                CameraSerial = _camera.SerialNumber,
                AccumulatedPixels = accumulator
            };
        }
    }
}
