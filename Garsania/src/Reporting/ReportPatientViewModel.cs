/*
 * Holds the patient and sample fields that a report prints as strings. Flags choose which date
 * rows appear, and the row count of the patient-information block is derived from those flags.
 */
namespace Garsania.Reporting
{
	public class ReportPatientViewModel
	{
		public string PatientId { get; set; }

		public string PatientName { get; set; }

		public string ReferringPhysician { get; set; }

		public string AdditionalInfo { get; set; }

		public string DateOfBirth { get; set; }

		public string SampleId { get; set; }

		public string SampleDate { get; set; }

		public bool DisplaySampleDate { get; set; }

		public string AssayDate { get; set; }

		public bool DisplayAssayDate { get; set; }

		public string TestDate { get; set; }

		public bool DisplayTestDate { get; set; }

		public string ApprovalDate { get; set; }

		public bool DisplayApprovalDate { get; set; }

		public string Date { get; set; }

		public bool DisplayDate { get; set; }

		public string BarcodeShort { get; set; }

		public string BarcodeLong { get; set; }

		public bool DisplayCcdWarning { get; set; }

		/// <summary>
		/// Adds four fixed rows to the variable count. With every Display flag false, the variable
		/// count is 2 and the total is 6.
		/// </summary>
		public int PatientInfoVariableRowCount => PatientInfoVariableRowCountAdditionalInfo + 4;

		public int PatientInfoVariableRowCountAdditionalInfo
		{
			get
			{
				// Starts at 1 for a row that is always counted, then adds one for each enabled
				// date row.
				var count = 1 + (DisplaySampleDate ? 1 : 0);
				count += DisplayAssayDate ? 1 : 0;
				count += DisplayTestDate ? 1 : 0;
				count += DisplayDate ? 1 : 0;
				count += DisplayApprovalDate ? 1 : 0;
				count += 1; //version

				return count;
			}
		}

		public bool AutomaticQcHasSuceeded { get; set; }
		/// <summary>
		/// This is only the negation of AutomaticQcHasSuceeded. With that property at its default
		/// of false, the model reports failed QC until it is set.
		/// </summary>
		public bool AutomaticQcHasFailed => !AutomaticQcHasSuceeded;
	}
}
