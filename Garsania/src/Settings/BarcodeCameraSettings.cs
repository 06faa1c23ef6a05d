/*
 * Reads a barcode camera window and exposure from the key=value string, falling back per key to 0,
 * 0, 1280, 960 and 3000.
 */
namespace Garsania.Settings
{
    public class BarcodeCameraSettings : CameraSettings
    {
        public BarcodeCameraSettings(string setting)
        {
            X = ParseValue(setting, "X", 0);
            Y = ParseValue(setting, "Y", 0);
            Width = ParseValue(setting, "W", 1280);
            Height = ParseValue(setting, "H", 960);
            Exposure = ParseValue(setting, "EXP", 3000);
        }
    }
}
