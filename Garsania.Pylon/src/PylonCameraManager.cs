using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using Basler.Pylon;
using Microsoft.Extensions.Logging;

namespace Garsania.Pylon
{
    /// <summary>
    /// Result of checking for the single supported camera and its driver.
    /// </summary>
    public enum CameraAvailableResult
    {
        /// <summary>
        /// There is no camera available (probably because it isn't plugged in).
        /// </summary>
        NotAvailable,
        /// <summary>
        /// Camera is there and ready to perform capture.
        /// </summary>
        Available,
        /// <summary>
        /// It seems that the camera driver is missing.
        /// </summary>
        DriverMissing,
        /// <summary>
        /// There is more than one camera available. This is unsupported right now.
        /// </summary>
        TooManyCameras,
    }

    public interface ICameraManager : IDisposable
    {

        byte[] AcquireSingle(int offsetX, int offsetY, int width, int height, int usExposure);
        byte[] AcquireSingle(int offsetX, int offsetY, int width, int height);

        void AcquireContinuous(int nImages, int offsetX, int offsetY, int width, int height, Action<int, byte[]> callback);

        void AcquireContinuous(int nImages, int offsetX, int offsetY, int width, int height, int usExposure, Action<int, byte[]> callback);

        string SerialNumber { get; }
        string FriendlyName { get; }
        CameraAvailableResult IsCameraAvailable();
        int XResolution { get; }
        int YResolution { get; }
        int Dpi { get; }

        /// <summary>
        /// Holds the camera for the using block around one acquisition; null where the manager
        /// opens and closes the camera in each acquisition itself.
        /// </summary>
        IDisposable Open();
    }

    /// <summary>
    /// Opens the first enumerated camera for each acquisition and closes it afterwards; the light
    /// is on only while capturing.
    /// </summary>
    public class PylonCameraManager : ICameraManager
    {
        private readonly IPylonCameraSettings _settings;
        private readonly ILogger<PylonCameraManager> _logger;
        private ICameraInfo _cameraInfo;
        private Camera _camera;
        public const int DpiForLowResolution = 565;
        public const int DpiForHighResolution = 965;

        public PylonCameraManager(IPylonCameraSettings settings, ILogger<PylonCameraManager> logger)
        {
            _settings = settings;
            _logger = logger;
        }

        /// <summary>
        /// Sensors at least 1300 pixels wide count as high resolution; before Init sets the width
        /// it is 0, so the low value is returned.
        /// </summary>
        public int Dpi => XResolution >= 1300 ? DpiForHighResolution : DpiForLowResolution;

        /// <summary>
        /// Returns if the camera is present in the system.
        /// Returns 'TooManyCameras' if there are more then one camera plugged in.
        /// </summary>
        public CameraAvailableResult IsCameraAvailable()
        {
            try
            {
                // Init runs before enumeration, so a missing pylon runtime surfaces as
                // FileNotFoundException and is reported as DriverMissing.
                Init();
                var devices = CameraFinder.Enumerate();
                if (devices.Count == 1)
                {
                    return CameraAvailableResult.Available;
                }

                if (devices.Count > 1)
                {
                    _logger.LogError("More than one camera found. Only a single camera may be plugged in at once.");
                    return CameraAvailableResult.TooManyCameras;
                }

                _logger.LogTrace("No camera found. Please restart the camera by un- and replugging the USB connection.");
                return CameraAvailableResult.NotAvailable;
            }
            catch (FileNotFoundException ex)
            {
                _logger.LogTrace(ex, "The camera driver is missing. Please install the Basler Pylon v5 Runtime. You can find it in your Garsania installation directory.");
                return CameraAvailableResult.DriverMissing;
            }
            catch (Exception ex)
            {
                _logger.LogTrace(ex, "Unable to connect to camera. Please restart the camera by un- and replugging the USB connection.");
                return CameraAvailableResult.NotAvailable;
            }
        }

        /// <summary>
        /// Determines static things about the camera; this should be done initially before
        /// accessing all other methods. Do this first so an exception is thrown early
        /// if something is wrong.
        /// </summary>
        private void Init()
        {
            // Runs only once per instance; later calls return at once and keep the resolution and
            // names read the first time.
            if (_camera != null)
                return;

            // Names stay "N/A" and the resolution stays 0 when no device is found, and the check
            // is repeated on the next call.
            SerialNumber = FriendlyName = "N/A";
            var devices = CameraFinder.Enumerate();
            if (devices.Count < 1)
                return;
            _cameraInfo = devices[0];
            _camera = new Camera();
            _camera.Open();
            SerialNumber = _cameraInfo[CameraInfoKey.SerialNumber];
            FriendlyName = _cameraInfo[CameraInfoKey.FriendlyName];
            XResolution = (int)_camera.Parameters[PLCamera.SensorWidth].GetValue();
            YResolution = (int)_camera.Parameters[PLCamera.SensorHeight].GetValue();
            // The camera is closed again after reading the static values, since every acquisition
            // opens and closes it itself.
            _camera.Close();
        }

        /// <summary>
        /// We use the DC/ring light as illumination. We don't know why it's connected to the line (LED) 2,
        /// but putting it on 4 or 1 doesn't work.
        /// </summary>
        private void TurnOnLight()
        {
            // ReSharper disable BitwiseOperatorOnEnumWithoutFlags
            _camera.Parameters[PLCamera.LineSelector].SetValue(PLUsbCamera.LineSelector.Line2);
            _camera.Parameters[PLCamera.LineMode].SetValue(PLUsbCamera.LineMode.Output);
            _camera.Parameters[PLCamera.UserOutputSelector].SetValue(PLUsbCamera.UserOutputSelector.UserOutput2);
            _camera.Parameters[PLCamera.LineSource].SetValue(PLUsbCamera.LineSource.UserOutput2);
            // The output line is inverted, so the light level is the reverse of UserOutputValue as
            // it is written.
            _camera.Parameters[PLCamera.LineInverter].SetValue(true);
            _camera.Parameters[PLCamera.UserOutputValue].SetValue(true);
            // ReSharper restore BitwiseOperatorOnEnumWithoutFlags
            if (_settings.WaitBeforeAndAfterIlluminationMs > 0)
            {
                _logger.LogTrace($"Turned on light and waiting {_settings.WaitBeforeAndAfterIlluminationMs} ...");
                Thread.Sleep(_settings.WaitBeforeAndAfterIlluminationMs);
            }
        }

        private void TurnOffLight()
        {
            // The wait comes before switching off, so the light stays on for this time after the
            // last frame.
            if (_settings.WaitBeforeAndAfterIlluminationMs > 0)
            {
                _logger.LogTrace($"Turning off light and waiting {_settings.WaitBeforeAndAfterIlluminationMs} ...");
                Thread.Sleep(_settings.WaitBeforeAndAfterIlluminationMs);
            }
            // ReSharper disable BitwiseOperatorOnEnumWithoutFlags
            _camera.Parameters[PLCamera.LineSelector].SetValue(PLUsbCamera.LineSelector.Line2);
            _camera.Parameters[PLCamera.LineMode].SetValue(PLUsbCamera.LineMode.Output);
            _camera.Parameters[PLCamera.UserOutputSelector].SetValue(PLUsbCamera.UserOutputSelector.UserOutput2);
            _camera.Parameters[PLCamera.LineSource].SetValue(PLUsbCamera.LineSource.UserOutput2);
            _camera.Parameters[PLCamera.LineInverter].SetValue(true);
            _camera.Parameters[PLCamera.UserOutputValue].SetValue(false);
            // ReSharper restore BitwiseOperatorOnEnumWithoutFlags
        }

        public string SerialNumber { get; private set; }
        public string FriendlyName { get; private set; }
        public int XResolution { get; set; }
        public int YResolution { get; set; }

        /// <summary>
        /// Sets the camera parameters.
        /// </summary>
        private void SetCameraParameters(int nImagesToGrab, int offsetX, int offsetY, int width, int height, int? exposure)
        {
            _camera.Parameters[PLCamera.Gamma].SetValue(1.0);
            // Reserves at least 10 stream buffers and twice the frame count above that, so 8
            // frames get 16 buffers and a single frame gets 10.
            _camera.Parameters[PLCameraInstance.MaxNumBuffer].SetValue(Math.Max(10, nImagesToGrab * 2));

            // Width and height are set before the offsets, since the camera checks that offset
            // plus size fits on the sensor.
            _camera.Parameters[PLCamera.Width].SetValue(width);
            _camera.Parameters[PLCamera.Height].SetValue(height);
            _camera.Parameters[PLCamera.OffsetX].SetValue(offsetX);
            _camera.Parameters[PLCamera.OffsetY].SetValue(offsetY);

            _camera.Parameters[PLCamera.Gain].SetValue(0.0);
            // ReSharper disable once BitwiseOperatorOnEnumWithoutFlags
            _camera.Parameters[PLCamera.GainAuto].SetValue(PLCamera.GainAuto.Off);

            // A fixed exposure switches off both automatics and forces gain to zero; without one,
            // exposure and gain are each adjusted once by the camera before capture.
            if (exposure != null)
            {
                // ReSharper disable once BitwiseOperatorOnEnumWithoutFlags
                _camera.Parameters[PLCamera.ExposureAuto].SetValue(PLCamera.ExposureAuto.Off);
                _camera.Parameters[PLCamera.ExposureTime].SetValue(exposure.Value);
                _camera.Parameters[PLCamera.Gain].SetValue(0.0);
                // ReSharper disable once BitwiseOperatorOnEnumWithoutFlags
                _camera.Parameters[PLCamera.GainAuto].SetValue(PLCamera.GainAuto.Off);
            }
            else
            {
                // ReSharper disable once BitwiseOperatorOnEnumWithoutFlags
                _camera.Parameters[PLCamera.ExposureAuto].SetValue(PLCamera.ExposureAuto.Once);
                // ReSharper disable once BitwiseOperatorOnEnumWithoutFlags
                _camera.Parameters[PLCamera.GainAuto].SetValue(PLCamera.GainAuto.Once);
            }
        }

        private enum RawImageSource
        {
            Single,
            Continuous
        }

        /// <summary>
        /// Acquires a single image from the camera. The camera is opened and closed on each call.
        /// </summary>
        public byte[] AcquireSingle(int offsetX, int offsetY, int width, int height, int usExposure)
        {
            return AcquireSingleInternal(offsetX, offsetY, width, height, usExposure);
        }

        public byte[] AcquireSingle(int offsetX, int offsetY, int width, int height)
        {
            return AcquireSingleInternal(offsetX, offsetY, width, height, null);
        }

        private byte[] AcquireSingleInternal(int offsetX, int offsetY, int width, int height, int? usExposure)
        {
            var sw = new Stopwatch();
            sw.Start();
            byte[] buffer = null;
            try
            {
                // The configuration handler is added for this open only and removed again in the
                // finally block.
                _camera.CameraOpened += Configuration.AcquireSingleFrame;
                _camera.Open();

                // The light is switched on and the settle wait finishes before parameters are set
                // and the frame is grabbed.
                TurnOnLight();
                SetCameraParameters(1, offsetX, offsetY, width, height, usExposure);
                using (var frame = _camera.StreamGrabber.GrabOne(_settings.GrabberTimeoutMs))
                {
                    if (frame.GrabSucceeded)
                    {
                        // Stays null when the grab fails, and the caller then receives null.
                        buffer = frame.PixelData as byte[];
                        StoreRawImageIfNecessary(buffer, RawImageSource.Single, 1, offsetX, offsetY, width, height, usExposure);
                    }
                    else
                    {
                        _logger.LogWarning("Unable to acquire single image. Error message from camera is: " + frame.ErrorDescription);
                    }
                }
                _camera.StreamGrabber.Stop();
            }
            finally
            {
                // Runs even if the grab throws, so the ring light is never left on; this needs
                // _camera to be set, which requires a prior successful Init.
                TurnOffLight();
                _camera.Close();
                _camera.CameraOpened -= Configuration.AcquireSingleFrame;
            }
            _logger.LogTrace($"'AcquireSingle' took {sw.ElapsedMilliseconds}ms.");
            return buffer;
        }

        /// <summary>
        /// Acquires a burst of images from the camera. The camera is opened and closed on each call.
        /// Every time an image has been acquired, the callback is called with the image.
        /// </summary>
        public void AcquireContinuous(int nImages, int offsetX, int offsetY, int width, int height, int usExposure, Action<int, byte[]> callback)
        {
            AcquireContinuousInternal(nImages, offsetX, offsetY, width, height, usExposure, callback);
        }

        /// <summary>
        /// Acquires a burst of images from the camera. The camera is opened and closed on each call.
        /// Every time an image has been acquired, the callback is called with the image.
        /// </summary>
        public void AcquireContinuous(int nImages, int offsetX, int offsetY, int width, int height, Action<int, byte[]> callback)
        {
            AcquireContinuousInternal(nImages, offsetX, offsetY, width, height, null, callback);
        }

        private void AcquireContinuousInternal(int nImages, int offsetX, int offsetY, int width, int height, int? usExposure, Action<int, byte[]> callback)
        {
            byte[] buffer = null;
            var sw = new Stopwatch();
            sw.Start();
            try
            {
                _camera.CameraOpened += Configuration.AcquireContinuous;
                _camera.Open();

                TurnOnLight();
                // Warm-up frames are grabbed in addition to the requested ones, so the buffer
                // count and the loop both use this total; with 5 requested and 3 warm-up, 8 frames
                // are retrieved.
                var actualNumberImages = nImages + _settings.NumberOfWarmupImages;
                SetCameraParameters(actualNumberImages, offsetX, offsetY, width, height, usExposure);
                _camera.StreamGrabber.Start();

                for (var i = 0; i < actualNumberImages; i++)
                {
                    // A timeout throws instead of returning an empty result, which ends the
                    // series; the finally block still turns off the light and closes the camera.
                    using (var frame = _camera.StreamGrabber.RetrieveResult(_settings.GrabberTimeoutMs, TimeoutHandling.ThrowException))
                    {
                        // Warm-up frames are disposed without reaching the callback or being
                        // stored; they only let the auto exposure and gain settle.
                        if (i < _settings.NumberOfWarmupImages)
                            continue;

                        // The assignment inside the condition only happens when a callback is
                        // given and the grab succeeded; a succeeded frame whose pixel data is not
                        // a byte array is dropped without a warning.
                        if (callback != null && frame.GrabSucceeded && ((buffer = frame.PixelData as byte[]) != null))
                        {
                            // The exposure is read back from the camera after each frame, so with
                            // auto exposure the callback gets the value that was actually used
                            // rather than the requested one.
                            var exposure = (int)_camera.Parameters[PLCamera.ExposureTime].GetValue();
                            StoreRawImageIfNecessary(buffer, RawImageSource.Continuous, nImages, offsetX, offsetY, width, height, exposure);
                            callback(exposure, buffer);
                        }
                        else if (!frame.GrabSucceeded)
                        {
                            _logger.LogWarning("Unable to acquire image. Error message from camera is: " + frame.ErrorDescription);
                        }
                    }
                }
                _camera.StreamGrabber.Stop();
            }
            finally
            {
                TurnOffLight();
                _camera.Close();
                _camera.CameraOpened -= Configuration.AcquireContinuous;
            }
            _logger.LogTrace($"'AcquireContinuous' took {sw.ElapsedMilliseconds}ms.");
        }

        private void StoreRawImageIfNecessary(byte[] buffer, RawImageSource source, int nImages, int offsetX, int offsetY, int width, int height, int? usExposure)
        {
            if (!_settings.StoreRawImages)
                return;

            // Storage failures are only logged, so a bad path never interrupts an acquisition.
            try
            {
                var path = _settings.StoreRawImagesPath ?? "";
                // Exposure is empty when auto exposure was used.
                path = Path.Combine(path, $"raw_{DateTime.UtcNow.ToString("yyyy-MM-dd_HH-mm-ss_fff", CultureInfo.InvariantCulture)}_{source}_{nImages}_{offsetX}x{offsetY}_{width}x{height}_{usExposure}.bin");
                File.WriteAllBytes(path, buffer);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Unable to store raw image': " + ex.Message);
                _logger.LogTrace(ex.ToString());
            }
        }

        public IDisposable Open() => null;

        public void Dispose()
        {
            _camera?.Dispose();
        }
    }
}
