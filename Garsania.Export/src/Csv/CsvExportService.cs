/*
 * Writes measurements as semicolon-delimited CSV, either into a rewound in-memory stream or into a
 * file. The file overload calls the stream overload and copies its bytes out, so both give the
 * same content. That content is a fixed 16-field header, then one record per allergen value, with
 * the measurement's shared fields repeated on every record.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CsvHelper;
using CsvHelper.Configuration;

namespace Garsania.Export.Csv
{
    public class CsvExportService
    {
        /// <summary>
        /// Returns a MemoryStream at position 0 that the caller must dispose. Null input yields a
        /// stream holding only the header record.
        /// </summary>
        public Stream ExportToCsv(IEnumerable<IExportableMeasurement> measurements)
        {
            measurements = measurements ?? Enumerable.Empty<IExportableMeasurement>();

            var stream = new MemoryStream();
            // The writers are left undisposed because disposing a StreamWriter also closes the
            // MemoryStream being returned.
            var sw = new StreamWriter(stream);
            var csvWriter = new CsvWriter(sw, new Configuration { Delimiter = ";" });

            csvWriter.WriteField("ALEXBarcode");
            csvWriter.WriteField("SampleID");
            csvWriter.WriteField("PatientID");
            csvWriter.WriteField("PatientName");
            csvWriter.WriteField("PatientDateOfBirth");
            csvWriter.WriteField("SampleDate");
            csvWriter.WriteField("AssayDate");
            csvWriter.WriteField("TestDate");
            csvWriter.WriteField("ApprovalDate");
            csvWriter.WriteField("Operator");
            csvWriter.WriteField("AdditionalInformation");
            csvWriter.WriteField("AllergenID");
            csvWriter.WriteField("AllergenName");
            csvWriter.WriteField("Code");
            csvWriter.WriteField("CalibratedValue");
            csvWriter.WriteField("Signal-Noise");
            csvWriter.NextRecord();

            foreach (var measurement in measurements)
            {
                // Allergens, then IgE values, then guide-dot values are merged into one list, with
                // null lists counting as empty. A measurement with none of them writes no rows.
                var allergens = (measurement.Allergens ?? Enumerable.Empty<IExportableAllergen>()).ToList();
                allergens.AddRange(measurement.IgeValues ?? Enumerable.Empty<IExportableAllergen>());
                allergens.AddRange(measurement.GuideDotValues ?? Enumerable.Empty<IExportableAllergen>());

                foreach (var allergen in allergens)
                {
                    var barcode = measurement.Barcode ?? "";
                    // Barcodes longer than eight characters keep only their first eight, e.g.
                    // "ABCDEFGHIJ" becomes "ABCDEFGH". A null barcode becomes an empty field.
                    csvWriter.WriteField(barcode.Length <= 8 ? barcode : barcode.Substring(0, 8));
                    csvWriter.WriteField(measurement.SampleCode);
                    csvWriter.WriteField(measurement.PatientCode);
                    csvWriter.WriteField(measurement.PatientName);
                    // Dates use the current culture's short date format, and missing dates become
                    // empty fields.
                    csvWriter.WriteField(measurement.PatientDateOfBirth?.ToShortDateString() ?? "");
                    csvWriter.WriteField(measurement.SamplingDate?.ToShortDateString() ?? "");
                    csvWriter.WriteField(measurement.AssayDate?.ToShortDateString() ?? "");
                    csvWriter.WriteField(measurement.AnalyzedUtc?.ToShortDateString() ?? "");
                    csvWriter.WriteField(measurement.ApprovedUtc?.ToShortDateString() ?? "");
                    csvWriter.WriteField(measurement.User);
                    csvWriter.WriteField(measurement.Info);
                    csvWriter.WriteField(allergen.Id);
                    csvWriter.WriteField(allergen.FeatureName);
                    csvWriter.WriteField(allergen.CommonCode);
                    csvWriter.WriteField(allergen.CalibratedValue);
                    // The integer Value goes under the Signal-Noise header, and Sign is not
                    // written.
                    csvWriter.WriteField(allergen.Value);
                    csvWriter.NextRecord();
                }
            }

            // Flushing moves the StreamWriter's buffered text into the MemoryStream; without it
            // the stream could come back empty or cut short. The seek below then lets readers
            // start at the beginning.
            sw.Flush();

            stream.Seek(0, SeekOrigin.Begin);
            return stream;
        }

        public void ExportToCsv(IEnumerable<IExportableMeasurement> measurements, string targetFilePath)
        {
            if (string.IsNullOrWhiteSpace(targetFilePath))
            {
                throw new ArgumentException("Target path my not be empty.", nameof(targetFilePath));
            }

            // check target folder
            var path = Path.GetDirectoryName(targetFilePath) ?? "";
            // Only a non-empty directory part is created, so a bare file name writes into the
            // current directory.
            if (path.Length > 0 && !Directory.Exists(Path.GetDirectoryName(targetFilePath)))
                Directory.CreateDirectory(path);

            // export to csv
            using (var fs = File.Create(targetFilePath))
            {
                // File.Create replaces any existing file. The CSV is built in memory, copied
                // across, then closed.
                var stream = ExportToCsv(measurements);
                stream.CopyTo(fs);
                stream.Close();
            }
        }

    }
}
