/*
 * Holds fixed default camera settings: 20 warmup images, a 5000 ms grabber timeout, no
 * illumination wait, raw image storing off, and both throughput options left null.
 */
namespace Garsania.Pylon
{
    public class PylonCameraDefaultSettings : IPylonCameraSettings
    {
        /// <summary>
        /// Defaults used where no other camera settings are supplied.
        /// </summary>
        public int NumberOfWarmupImages { get; set; } = 20;
        public int GrabberTimeoutMs { get; set; } = 5000;
        public int WaitBeforeAndAfterIlluminationMs { get; set; } = 0;
        public bool StoreRawImages { get; set; } = false;
        public string StoreRawImagesPath { get; set; } = null;
        /// <summary>
        /// Nullable, so null can stand for no value given rather than a forced on or off.
        /// </summary>
        public bool? EnableThroughputLimitMode { get; set; }
        public long? ThroughputLimit { get; set; }
    }
}
