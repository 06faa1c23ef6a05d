using System;
using System.IO;
using System.Linq;
using Garsania.Astm;
using Garsania.Export;
using Garsania.Export.Astm;
using Xunit;

namespace Garsania.Tests
{
    public class AstmTests
    {
        /// <summary>
        /// Every measurement gets Id "7", derives its sample and patient codes from the name with
        /// an "S" or "P" prefix, and is approved two hours after analysis. It carries one allergen,
        /// one IgE and one guide dot value.
        /// </summary>
        private static ExportableMeasurement Measurement(string barcode, string patient, DateTime analyzed) => new ExportableMeasurement
        {
            Id = "7", Barcode = barcode, SampleCode = "S" + patient, PatientCode = "P" + patient, PatientName = patient,
            PatientDateOfBirth = new DateTime(1980, 5, 17), SamplingDate = new DateTime(2024, 3, 1),
            AnalyzedUtc = analyzed, ApprovedUtc = analyzed.AddHours(2), User = "lab",
            Allergens = new[] { new ExportableAllergen("Bet v 1") { CommonCode = "t3", CalibratedValue = 12.5 } },
            IgeValues = new[] { new ExportableAllergen("tIgE") { CalibratedValue = 250 } },
            GuideDotValues = new[] { new ExportableAllergen("GD1") { CalibratedValue = 0.25 } },
        };

        private static string ExportToFolder(params IExportableMeasurement[] measurements)
        {
            // The aggregator reads every file in the folder, so each call gets a folder of its
            // own.
            var dir = Path.Combine(Path.GetTempPath(), "astm-" + Guid.NewGuid().ToString("N"));
            new AstmExportService().ExportToAstm(measurements, Path.Combine(dir, "export.astm"));
            return dir;
        }

        [Fact]
        public void Export_IsReadBackByAggregator()
        {
            var analyzed = new DateTime(2024, 3, 5, 14, 30, 0);
            // The umlauts check that non-ASCII names survive writing and reading in Astm.Encoding.
            var dir = ExportToFolder(Measurement("0212345601012099", "Anna", analyzed), Measurement("0298765401012099", "Jörg Müller", analyzed));

            var document = new AstmAggregator(dir).Aggregate();

            Assert.Equal(new[] { "Anna", "Jörg Müller" }, document.Header.Patients.Select(p => p.PatientName));
            var patient = document.Header.Patients[0];
            Assert.Equal("PAnna", patient.PatientCode);
            Assert.Equal(new DateTime(1980, 5, 17), patient.DateOfBirth);
            var order = patient.Orders.Single();
            Assert.Equal("0212345601012099", order.Barcode);
            Assert.Equal("7", order.Id);
            Assert.Equal("SAnna", order.SampleId);
            Assert.Equal(new DateTime(2024, 3, 1), order.SamplingDate);
            Assert.Equal(analyzed, order.TestingDate);
            Assert.Equal(analyzed.AddHours(2), order.ApprovalDate);
            // Results come back as allergens first, then IgE, then guide dots, whichever list each
            // came from.
            Assert.Equal(new[] { "Bet v 1", "tIgE", "GD1" }, order.Results.Select(r => r.AllergenName));
            Assert.Equal(new[] { 12.5, 250, 0.25 }, order.Results.Select(r => r.CalibratedValue));
            Assert.Equal("t3", order.Results[0].AllergenCode);
            Assert.Equal("lab", order.Results[0].User);
        }

        [Fact]
        public void Aggregate_FiltersByDateThenBarcodeAcrossFiles()
        {
            // The barcodes differ only in characters 2 to 5, so the barcode filter below can match
            // exactly one of them.
            var dir = ExportToFolder(Measurement("02AAAA0001012099", "Old", new DateTime(2023, 1, 1, 9, 0, 0)));
            new AstmExportService().ExportToAstm(new[]
            {
                Measurement("02BBBB0001012099", "New", new DateTime(2024, 6, 1, 9, 0, 0)),
                Measurement("02CCCC0001012099", "Other", new DateTime(2024, 6, 1, 9, 0, 0)),
            }, Path.Combine(dir, "second.astm"));
            var aggregator = new AstmAggregator(dir);

            // With no arguments nothing is filtered: all three patients come from the two files.
            Assert.Equal(3, aggregator.Aggregate().Header.Patients.Count);
            // A null barcode means no barcode filter. The file order is not fixed, so the names
            // are sorted before comparing.
            Assert.Equal(new[] { "New", "Other" }, aggregator.Aggregate(new DateTime(2024, 1, 1), null).Header.Patients.Select(p => p.PatientName).OrderBy(n => n));
            // "bbbb" matches "02BBBB…", so the barcode filter ignores case and matches part of the
            // barcode.
            Assert.Equal("New", aggregator.Aggregate(new DateTime(2024, 1, 1), "bbbb").Header.Patients.Single().PatientName);
        }

        [Fact]
        public void Aggregate_SkipsAnEmptyFileAndReadsAShortNegativeOffset()
        {
            var analyzed = new DateTime(2024, 3, 5, 14, 30, 0);
            var dir = ExportToFolder(Measurement("0212345601012099", "Anna", analyzed));
            var file = Path.Combine(dir, "export.astm");
            // Swaps the exported testing date for one with the short offset "-100". The assertion
            // below fixes how it is read: 14:30 at UTC+1, converted to local time.
            File.WriteAllText(file, File.ReadAllText(file, Astm.Astm.Encoding).Replace(Astm.Astm.GetDate(analyzed), "20240305143000-100"), Astm.Astm.Encoding);
            // An empty file in the folder must be skipped, not break the aggregation.
            File.WriteAllText(Path.Combine(dir, "empty.astm"), "");

            var order = new AstmAggregator(dir).Aggregate().Header.Patients.Single().Orders.Single();

            Assert.Equal(new DateTimeOffset(2024, 3, 5, 14, 30, 0, TimeSpan.FromHours(1)).LocalDateTime, order.TestingDate);
        }

        [Fact]
        public void ParseFromFile_BrokenResultReportsFileAndLine()
        {
            var file = Path.Combine(ExportToFolder(Measurement("0212345601012099", "Anna", DateTime.Now)), "export.astm");
            File.WriteAllText(file, File.ReadAllText(file).Replace("|12.5|", "|x|"));

            var ex = Assert.Throws<Exception>(() => new AstmParser().ParseFromFile(file));

            Assert.Contains(file, ex.Message);
            Assert.Contains("line 4", ex.Message);
        }
    }
}
