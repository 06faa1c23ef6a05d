/*
 * Wraps one stored result for the list, cutting the barcode to its first eight characters and
 * leaving the analysis date blank for years up to 2000.
 */
using Garsania.Data;

namespace GarsaniaImporter
{
	public class Measurement
	{
		public string Barcode => MeasurementResult.Barcode.Length > 8 ? MeasurementResult.Barcode.Substring( 0, 8 ) : MeasurementResult.Barcode;

		public string SampleCode => MeasurementResult.SampleCode;

		public bool IsApproved => MeasurementResult.HasApprovalDate;

		public string AnalyzedDate => MeasurementResult.TestingDate.Year > 2000 ? MeasurementResult.TestingDate.ToString( "yyyy-MM-dd HH:mm" ) : "";

		public bool Import { get; set; } = false;

		public MeasurementResult MeasurementResult { get; set; }

		public bool? IsOnServer { get; set; } = null;
	}
}
