/*
 * Supplies fixed default values for the settings as constant strings returned by read-only
 * properties.
 */
namespace Garsania.Settings
{
	public class DefaultSettings
	{
		public string DataDirectoryPath => "c:\\Garsania";

		public string BarcodeSettingsString => "X=0;Y=0;W=1280;H=960;EXP=3000";

		/// <summary>
		/// Evaluates to "TTTTTTFT": eight T/F flags, with only the seventh turned off.
		/// </summary>
		public string GuiVisibilityString => $"{(true ? "T" : "F")}{(true ? "T" : "F")}{(true ? "T" : "F")}{(true ? "T" : "F")}{(true ? "T" : "F")}{(true ? "T" : "F")}{(false ? "T" : "F")}{(true ? "T" : "F")}";

		public string ImageSettingsString => "X=440;Y=320;W=630;H=320;EXP=1500;N=256";

		public string Calibration => "EST0030;01200;0120;03000;0360;07500;1100;22000;3300;40000;11656;11802;1000EST";

		public string ApiUrl => "https://garsania-api.vendor.example";

		public string WebsiteUrl => "https://www.vendor.example";
	}
}
