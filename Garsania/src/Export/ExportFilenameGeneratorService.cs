/*
 * Builds export file names from templates whose tokens are enum names in braces, such as
 * {PatientId}. ToParts and FromParts convert between a template string and the list of tokens it
 * uses. FillTemplate replaces each token with the measurement's values after making those values
 * usable in file names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Garsania.Data;
using Garsania.Settings;

namespace Garsania.Export
{
    public class ExportFilenameGeneratorService
    {
        public IEnumerable<ExportFilenameParts> ToParts(string filenameTemplate)
        {
            // A null template yields an empty list.
            filenameTemplate = filenameTemplate ?? "";
            var parts = new List<ExportFilenameParts>();
            // Parts come back in the order Enum.GetValues yields them, not in their order within
            // the template, and any text around the tokens is dropped.
            foreach (ExportFilenameParts item in Enum.GetValues(typeof(ExportFilenameParts)))
            {
                if (filenameTemplate.Contains($"{{{item}}}"))
                {
                    parts.Add(item);
                }
            }
            return parts;
        }

        public string FromParts(IEnumerable<ExportFilenameParts> parts)
        {
            string result = "";
            foreach (var part in parts)
            {
                // Appending "_{Part}" and then trimming underscores from both ends joins the
                // tokens with single underscores: [PatientId, SampleId] gives
                // "{PatientId}_{SampleId}".
                result += $"_{{{part}}}";
                result = result.Trim('_');
            }
            if (!string.IsNullOrWhiteSpace(result))
            {
                return result;
            }
            // An empty part list falls back to the default template.
            return GetDefaultFilenameTemplate();
        }

        public string GetDefaultFilenameTemplate()
        {
            return $"{{{ExportFilenameParts.MeasurementId}}}";
        }

        public string FillTemplate(string filenameTemplate, MeasurementResult measurement)
        {
            if (measurement == null)
            {
                return "";
            }

            string patientCode = (measurement.PatientCode ?? "").Trim();
            // Blank or whitespace-only fields are replaced by fixed placeholder words, so a token
            // never expands to nothing.
            patientCode = string.IsNullOrWhiteSpace(patientCode) ? "EmptyPatientID" : patientCode;
            string patientName = (measurement.PatientName ?? "").Trim();
            patientName = string.IsNullOrWhiteSpace(patientName) ? "EmptyPatientName" : patientName;
            string sampleCode = (measurement.SampleCode ?? "").Trim();
            sampleCode = string.IsNullOrWhiteSpace(sampleCode) ? "EmptySampleID" : sampleCode;

            // Only these three entered values are passed through the character replacement; the
            // template text itself and the formatted id and date are used as they are.
            patientCode = ReplaceInvalidFileNameChars(patientCode);
            patientName = ReplaceInvalidFileNameChars(patientName);
            sampleCode = ReplaceInvalidFileNameChars(sampleCode);

            // A blank template falls back to {MeasurementId}, and tokens not handled here stay in
            // the name literally. The UID is zero-padded to ten characters (42 becomes
            // 0000000042), and the testing date is formatted as year-month-day_hour-minute-second.
            var result = (
                (string.IsNullOrWhiteSpace(filenameTemplate) ? GetDefaultFilenameTemplate() : filenameTemplate)
                    .Replace($"{{{ExportFilenameParts.PatientId}}}", patientCode)
                    .Replace($"{{{ExportFilenameParts.SampleId}}}", sampleCode)
                    .Replace($"{{{ExportFilenameParts.MeasurementId}}}", measurement.UID.ToString().Trim().PadLeft(10, '0'))
                    .Replace($"{{{ExportFilenameParts.DateTime}}}", measurement.TestingDate.ToString("yyyy-MM-dd_HH-mm-ss"))
                    .Replace($"{{{ExportFilenameParts.PatientName}}}", patientName)
                );
            return result;
        }

        private static string ReplaceInvalidFileNameChars(string value)
        {
            var invalid = Path.GetInvalidFileNameChars();
            // Each character listed by Path.GetInvalidFileNameChars becomes an underscore, so
            // "A/B" turns into "A_B".
            return new string(value.Select(c => invalid.Contains(c) ? '_' : c).ToArray());
        }
    }
}
