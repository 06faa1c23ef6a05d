/*
 * Turns measurements into an ASTM document held in memory. A header record carries the assembly
 * version and the local time. Each measurement adds its own patient record under that header, and
 * the patient gets one order whose results come from three value lists. The document is rendered
 * once through its ToString text in the ASTM encoding and returned as a rewound stream. The file
 * overload checks the path, creates any missing folder and copies that stream into a new file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Garsania.Astm;

namespace Garsania.Export.Astm
{
    /// <summary>
    /// Builds one ASTM document with a patient record and one order per measurement.
    /// </summary>
    public class AstmExportService
    {

        public Stream ExportToAstm(IEnumerable<IExportableMeasurement> measurements)
        {
            // A null sequence yields a document holding only the header record.
            measurements = measurements ?? Enumerable.Empty<IExportableMeasurement>();

            var document = new AstmDocument();

            var headerRecord = new AstmHeaderRecord
            {
                ApplicationVersion = GetType().Assembly.GetName().Version.ToString(),
                DateTime = DateTime.Now
            };
            document.Header = headerRecord;

            // iterate measurements
            foreach (var measurement in measurements)
            {
                // A new patient record is made per measurement, so the same patient appears once
                // per measurement.
                var patientRecord = new AstmPatientRecord
                {
                    DateOfBirth = measurement.PatientDateOfBirth,
                    PatientCode = measurement.PatientCode,
                    PatientName = measurement.PatientName
                };
                // Patients are attached to the header record rather than to the document, so they
                // are rendered through the header.
                headerRecord.Patients.Add(patientRecord);


                var orderRecord = new AstmOrderRecord
                {
                    TestingDate = measurement.AnalyzedUtc,
                    ApprovalDate = measurement.ApprovedUtc,
                    SamplingDate = measurement.SamplingDate,
                    Barcode = measurement.Barcode,
                    Id = measurement.Id,
                    SampleId = measurement.SampleCode
                };
                patientRecord.Orders.Add(orderRecord);

                // ToList builds a new list, so the AddRange calls below leave the measurement's
                // own Allergens sequence unchanged; any null list counts as empty.
                var allergens = (measurement.Allergens ?? Enumerable.Empty<IExportableAllergen>()).ToList();
                allergens.AddRange(measurement.IgeValues ?? Enumerable.Empty<IExportableAllergen>());
                allergens.AddRange(measurement.GuideDotValues ?? Enumerable.Empty<IExportableAllergen>());

                // Results hold allergens, then IgE, then guide-dot values, each stamped with the
                // measurement's analysis date and user.
                orderRecord.Results = allergens.Select(x => new AstmResultRecord
                {
                    CalibratedValue = x.CalibratedValue,
                    TestingDate = measurement.AnalyzedUtc,
                    AllergenCode = x.CommonCode,
                    AllergenName = x.FeatureName,
                    User = measurement.User
                }).ToList();
            }

            // rendering:

            var stream = new MemoryStream();
            // Left undisposed so the returned stream stays open.
            var sw = new StreamWriter(stream, Garsania.Astm.Astm.Encoding);
            sw.Write(document.ToString());
            sw.Flush();

            // Rewound so that reading starts at the first byte; the caller owns the stream and
            // must close it.
            stream.Seek(0, SeekOrigin.Begin);
            return stream;
        }

        public void ExportToAstm(IEnumerable<IExportableMeasurement> measurements, string targetFilePath)
        {
            // Null, empty and whitespace-only paths are refused before any folder or file is
            // touched.
            if (string.IsNullOrWhiteSpace(targetFilePath))
            {
                throw new ArgumentException("Target path my not be empty.", nameof(targetFilePath));
            }

            // check target folder
            var path = Path.GetDirectoryName(targetFilePath) ?? "";
            // A bare file name has an empty directory part, which means the current folder, so no
            // folder is created.
            if (path.Length > 0 && !Directory.Exists(Path.GetDirectoryName(targetFilePath)))
                Directory.CreateDirectory(path);

            // export to astm
            using (var fs = File.Create(targetFilePath))
            {
                var stream = ExportToAstm(measurements);
                // Copies from the first byte because the stream comes back rewound; File.Create
                // has already replaced any existing file at that path.
                stream.CopyTo(fs);
                stream.Close();
            }
        }
    }
}
