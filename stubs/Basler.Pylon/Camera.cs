// Stand-in for the Basler pylon camera SDK (not served by any registry; see README, "Stand-ins").
// The camera serves regions of the raw frame that PYLON_STANDIN_FRAME names, with each pixel's
// brightness scaled by ExposureTime / 1500 and clipped at 255.
using System;
using System.IO;

namespace Basler.Pylon
{
    public enum TimeoutHandling
    {
        ThrowException,
    }

    public interface IGrabResult : IDisposable
    {
        bool GrabSucceeded { get; }
        object PixelData { get; }
        string ErrorDescription { get; }
    }

    /// <summary>
    /// Handlers for Camera.CameraOpened; the stand-in grabs the same way in both modes.
    /// </summary>
    public static class Configuration
    {
        public static void AcquireSingleFrame(object sender, EventArgs e)
        {
        }

        public static void AcquireContinuous(object sender, EventArgs e)
        {
        }
    }

    public class Camera : IDisposable
    {
        internal const int SensorWidth = 1280;
        internal const int SensorHeight = 960;

        /// <summary>
        /// The exposure in µs at which the frame file was taken.
        /// </summary>
        internal const double ReferenceExposure = 1500;

        private byte[] _frame;

        public Camera()
        {
            Parameters = new ParameterCollection(SensorWidth, SensorHeight, ReferenceExposure);
            StreamGrabber = new StreamGrabber(this);
        }

        public event EventHandler<EventArgs> CameraOpened;

        public ParameterCollection Parameters { get; }

        public StreamGrabber StreamGrabber { get; }

        public void Open()
        {
            var devices = CameraFinder.Enumerate();
            if (devices.Count < 1)
            {
                throw new InvalidOperationException("No camera found: " + CameraFinder.FrameVariable + " names no frame file.");
            }

            _frame = File.ReadAllBytes(Environment.GetEnvironmentVariable(CameraFinder.FrameVariable));
            CameraOpened?.Invoke(this, EventArgs.Empty);
        }

        public void Close()
        {
            StreamGrabber.Stop();
            _frame = null;
        }

        public void Dispose()
        {
            Close();
        }

        internal IGrabResult Grab()
        {
            var width = (int)Parameters[PLCamera.Width].GetValue();
            var height = (int)Parameters[PLCamera.Height].GetValue();
            var offsetX = (int)Parameters[PLCamera.OffsetX].GetValue();
            var offsetY = (int)Parameters[PLCamera.OffsetY].GetValue();
            var scale = Parameters[PLCamera.ExposureTime].GetValue() / ReferenceExposure;

            var pixels = new byte[width * height];
            for (var y = 0; y < height; y++)
            {
                for (var x = 0; x < width; x++)
                {
                    pixels[y * width + x] = (byte)Math.Min(255, (int)(_frame[(offsetY + y) * SensorWidth + offsetX + x] * scale));
                }
            }

            return new GrabResult(pixels);
        }

        private class GrabResult : IGrabResult
        {
            public GrabResult(byte[] pixels)
            {
                PixelData = pixels;
            }

            /// <summary>
            /// Every grab succeeds in this stub; in pylon a grab can fail, with GrabSucceeded false
            /// and ErrorDescription set.
            /// </summary>
            public bool GrabSucceeded => true;
            public object PixelData { get; }
            public string ErrorDescription => null;

            public void Dispose()
            {
            }
        }
    }

    public class StreamGrabber
    {
        private readonly Camera _camera;
        private bool _grabbing;

        internal StreamGrabber(Camera camera)
        {
            _camera = camera;
        }

        /// <summary>
        /// The timeout is ignored here, and a frame is built at once from the current parameters,
        /// whereas pylon waits up to timeoutMs for an image from the camera.
        /// </summary>
        public IGrabResult GrabOne(int timeoutMs)
        {
            return _camera.Grab();
        }

        public void Start()
        {
            _grabbing = true;
        }

        public void Stop()
        {
            _grabbing = false;
        }

        /// <summary>
        /// Both arguments are ignored in this stub, which answers at once after Start. Pylon
        /// instead waits up to timeoutMs for the next buffer of the running grab.
        /// </summary>
        public IGrabResult RetrieveResult(int timeoutMs, TimeoutHandling timeoutHandling)
        {
            if (!_grabbing)
            {
                throw new TimeoutException("No grab was started.");
            }

            return _camera.Grab();
        }
    }
}
