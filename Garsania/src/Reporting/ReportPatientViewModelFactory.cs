/*
 * Turns one MeasurementResult and the report settings into a ReportPatientViewModel of
 * display-ready strings and flags. Text fields are trimmed, with null becoming an empty string,
 * and the two multi-line fields have their line breaks turned into HTML breaks. Dates are
 * formatted with FormatDate. Each optional date is shown only when its setting is on and, except
 * for the test date, when the measurement actually has that date. The QC status is worked out
 * before the model is built.
 */
using System;
using System.Linq;
using Garsania.Analysis.Reports;
using Garsania.Data;
using Garsania.Extensions;
using Garsania.Settings;

namespace Garsania.Reporting
{
    public static class ReportPatientViewModelFactory
    {
        public static ReportPatientViewModel BuildViewModel(IAppSettings settings, MeasurementResult measurement)
        {
            // A non-blank AutomaticQcResult decides on its own and must equal "OK" exactly, so
            // "ok" fails; otherwise QCResult passes when it is "OK" or "Approved" in any case, so
            // "approved" passes.
            var automaticQcHasSuceeded =
                string.IsNullOrWhiteSpace(measurement.AutomaticQcResult)
                    ? (measurement.QCResult ?? "").Equals("OK", StringComparison.InvariantCultureIgnoreCase) || (measurement.QCResult ?? "").Equals("Approved", StringComparison.InvariantCultureIgnoreCase)
                    : (measurement.AutomaticQcResult ?? "").Equals("OK");
            // Carriage returns are removed before newlines become "<br />", so "\r\n" yields one
            // break. Birth years of 1900 or earlier, such as DateTime.MinValue, count as unset and
            // give "". The print date comes from the clock at build time. BarcodeShort keeps the
            // first 8 characters, so "1234567890" gives "12345678", and a shorter barcode stays
            // whole. The warning flag is set when any analytic item named as one of the two
            // features, in any case, has a ReportIntensity of at least 1.
            var result = new ReportPatientViewModel
            {
                PatientId = Trim(measurement.PatientCode),
                PatientName = Trim(measurement.PatientName),
                ReferringPhysician = Trim((measurement.DocInfo ?? "").Replace("\r", "").Replace("\n", "<br />")),
                AdditionalInfo = Trim((measurement.Info ?? "").Replace("\r", "").Replace("\n", "<br />")),
                DateOfBirth = measurement.DateOfBirth.Year > 1900 ? measurement.DateOfBirth.FormatDate() : Trim(""),
                SampleId = Trim(measurement.SampleCode),
                SampleDate = measurement.SamplingDate.FormatDate(),
                DisplaySampleDate = settings.ReportIncludeSampleDate && measurement.HasSamplingDate,
                AssayDate = measurement.AssayDate.FormatDate(),
                DisplayAssayDate = settings.ReportIncludeAssayDate && measurement.HasAssayDate,
                TestDate = measurement.TestingDate.FormatDate(),
                DisplayTestDate = settings.ReportIncludeTestDate,
                ApprovalDate = measurement.ApprovalDate.FormatDate(),
                DisplayApprovalDate = settings.ReportIncludeApprovalDate && measurement.HasApprovalDate,
                Date = DateTime.Now.FormatDate(),
                DisplayDate = settings.ReportIncludePrintDate,
                BarcodeLong = measurement.Barcode ?? "",
                BarcodeShort = (measurement.Barcode ?? "").Length >= 8 ? (measurement.Barcode ?? "").Substring(0, 8) : measurement.Barcode ?? "",
                AutomaticQcHasSuceeded = automaticQcHasSuceeded,
                
                DisplayCcdWarning = measurement.AnalysisDataSet.AnalyticData.Any(x => ReportIntensity.Calculate(x.CalibratedValue) >= 1 && ("Ana c 2".Equals(x.FeatureName,StringComparison.InvariantCultureIgnoreCase) || "Hom s LF".Equals(x.FeatureName, StringComparison.InvariantCultureIgnoreCase)))
            };
            return result;
        }

        /// <summary>
        /// Null and whitespace-only input both come back as "", and any other text loses its
        /// surrounding whitespace.
        /// </summary>
        private static string Trim(string value)
        {
            value = (value ?? "").Trim();
            if (string.IsNullOrWhiteSpace(value))
                value = "";
            return value;
        }
    }
}
