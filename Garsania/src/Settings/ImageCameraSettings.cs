/*
 * Parses the image camera window, exposure and an image count under key N, each with its own
 * fallback. ToString appends N after the base keys so the output parses back.
 */
namespace Garsania.Settings
{
    public class ImageCameraSettings : CameraSettings
    {
        public ImageCameraSettings(string setting)
        {
            X = ParseValue(setting, "X", 440);
            Y = ParseValue(setting, "Y", 320);
            Width = ParseValue(setting, "W", 630);
            Height = ParseValue(setting, "H", 320);
            Exposure = ParseValue(setting, "EXP", 1500);
            NumberOfImages = ParseValue(setting, "N", 256);
        }

        public int NumberOfImages { get; set; }

        public override string ToString()
        {
            return base.ToString() + $"N={NumberOfImages};";
        }
    }
}
