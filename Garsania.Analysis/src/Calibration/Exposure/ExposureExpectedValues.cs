/*
 * Holds the thirteen reference values an exposure is scored against: the mean for each spot group
 * and a total. The initializers supply defaults for instances built without a parsed barcode;
 * ParseBarcode overwrites every one of them.
 */
namespace Garsania.Analysis.Calibration.Exposure
{
	public class ExposureExpectedValues
	{
		public double TopRow { get; set; } = 30946.41667;
		public double BottomRow { get; set; } = 31260.5;
		public double Column0 { get; set; } = 1485.444444;
		public double Column1 { get; set; } = 3279.888889;
		public double Column2 { get; set; } = 9426.444444;
		public double Column3 { get; set; } = 14058.77778;
		public double Column4 { get; set; } = 17231.66667;
		public double Column5 { get; set; } = 20335.44444;
		public double Column6 { get; set; } = 22922;
		public double Column7 { get; set; } = 26690.55556;
		public double Column8 { get; set; } = 29863.11111;
		public double Column9 { get; set; } = 45132.22222;
		public double Sum { get; set; } = 2460313;
	}
}
