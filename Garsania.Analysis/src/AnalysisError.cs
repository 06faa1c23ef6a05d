/*
 * Numbered error codes for barcode, array definition and calibration string failures, starting at
 * 1.
 */
namespace Garsania.Analysis
{
	public enum AnalysisError
	{
		NoBarcodeDetected = 1,

		BarcodeTooShort = 2,

		BarcodeIsDuplicate = 3,

		BarcodeExpired = 4,

		NoArrayDefinitionFound = 5,

		CalibrationStringEmpty = 6,

		CalibrationStringEstMarkerMissing = 7,

		CalibrationStringInvalidLength = 8,

		CalibrationStringCannotBeParsed = 9
	}
}
