/*
 * Takes one grayscale frame from an ICameraManager for a rectangular region and returns its raw
 * bytes together with the camera's name and serial. ReadImage checks availability, trims the
 * region to the sensor bounds in the caller's settings object, calls AcquireSingle and copies the
 * trimmed settings into the result.
 */
using System;
using Microsoft.Extensions.Logging;

namespace Garsania.Pylon
{
    public class BarcodeReaderResult
    {
        public byte[] Pixels { get; set; }
        public string CameraName { get; set; }
        public string CameraSerial { get; set; }
        public BarcodeReaderSettings UsedSettings { get; set; }
    }

    public class BarcodeReaderSettings
    {
        public int Width { get; set; }
        public int Height { get; set; }
        public int OffsetX { get; set; }
        public int OffsetY { get; set; }
        public int Exposure { get; set; }
    }
    
    public class BarcodeReader
    {
        private readonly ILogger<BarcodeReader> _logger;
        private readonly ICameraManager _camera;

        public BarcodeReader(ILogger<BarcodeReader> logger, ICameraManager camera)
        {
            _logger = logger;
            _camera = camera;
        }

        /// <summary>
        /// Returns null in two cases: the camera status is not Available, or AcquireSingle throws,
        /// whose message is then logged as an error. No frame count is involved and nothing is
        /// written to disk.
        /// </summary>
        public BarcodeReaderResult ReadImage(BarcodeReaderSettings settings)
        {
            CameraAvailableResult cameraAvailable = _camera.IsCameraAvailable();
            
            if (cameraAvailable != CameraAvailableResult.Available)
            {
                _logger.LogError($"Camera not available, but in status {cameraAvailable}.");
                return null;
            }
            
            // Same edge clamp as the accumulated read, e.g. YResolution 960, OffsetY 100 and
            // Height 900 give Height 860; only the size shrinks, the offset is kept.
            if (settings.Width + settings.OffsetX > _camera.XResolution)
            {
                settings.Width = _camera.XResolution - settings.OffsetX;
            }

            if (settings.Height + settings.OffsetY > _camera.YResolution)
            {
                settings.Height = _camera.YResolution - settings.OffsetY;
            }

            _logger.LogTrace($"Reading image with these settings: offsetX={settings.OffsetX}, offsetY={settings.OffsetY}, width={settings.Width}, height={settings.Height}, exposure={settings.Exposure}.");

            try
            {
                byte[] pixels = _camera.AcquireSingle(settings.OffsetX, settings.OffsetY, settings.Width, settings.Height, settings.Exposure);

                // UsedSettings is a copy, so the result does not share the caller's settings
                // instance.
                return new BarcodeReaderResult
                {
                    Pixels = pixels,
                    CameraName = _camera.FriendlyName,
                    CameraSerial = _camera.SerialNumber,
                    UsedSettings = new BarcodeReaderSettings
                    {
                        Width = settings.Width,
                        Height = settings.Height,
                        OffsetX = settings.OffsetX,
                        OffsetY = settings.OffsetY,
                        Exposure = settings.Exposure
                    }
                };
            }
            catch (Exception ex)
            {
                _logger.LogError($"Unable to read barcode: {ex.Message}.");
                return null;
            }
        }
    }
}
