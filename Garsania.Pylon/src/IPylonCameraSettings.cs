/*
 * Settings the camera manager reads for warm-up frames, grab timeouts, light delays and raw-image
 * saving.
 */
namespace Garsania.Pylon
{
    public interface IPylonCameraSettings
    {
        int NumberOfWarmupImages { get; }
        int GrabberTimeoutMs { get; }
        int WaitBeforeAndAfterIlluminationMs { get; }
        bool StoreRawImages { get; }
        string StoreRawImagesPath { get; }
    }
}
