// Stand-in for the Basler pylon camera SDK (not served by any registry; see README, "Stand-ins").
// It shows one camera when PYLON_STANDIN_FRAME names a raw frame file, and none otherwise.
using System;
using System.Collections.Generic;
using System.IO;

namespace Basler.Pylon
{
    public static class CameraInfoKey
    {
        public const string SerialNumber = "SerialNumber";
        public const string FriendlyName = "FriendlyName";
    }

    public interface ICameraInfo
    {
        string this[string key] { get; }
    }

    public static class CameraFinder
    {
        /// <summary>
        /// Names a raw 8-bit grey frame of 1280 x 960 pixels, taken at 1500 µs.
        /// </summary>
        internal const string FrameVariable = "PYLON_STANDIN_FRAME";

        public static List<ICameraInfo> Enumerate()
        {
            var devices = new List<ICameraInfo>();
            var frame = Environment.GetEnvironmentVariable(FrameVariable);
            if (!string.IsNullOrEmpty(frame) && File.Exists(frame))
            {
                devices.Add(new StandInCameraInfo(frame));
            }

            return devices;
        }

        private class StandInCameraInfo : ICameraInfo
        {
            private readonly Dictionary<string, string> _values;

            public StandInCameraInfo(string frame)
            {
                _values = new Dictionary<string, string>
                {
                    { CameraInfoKey.SerialNumber, "STANDIN-0001" },
                    { CameraInfoKey.FriendlyName, "Basler stand-in (" + Path.GetFileName(frame) + ")" },
                };
            }

            public string this[string key] => _values[key];
        }
    }
}
