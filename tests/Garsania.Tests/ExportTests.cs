/*
 * Checks the CSV and Excel writers on two hand-built measurements, with no storage or settings
 * involved. The first measurement has one allergen, a total IgE and two guide dots. The second has
 * two allergens, one marked greater-than. The CSV output is split on CRLF and semicolons, and the
 * Excel file is opened with EPPlus and checked cell by cell.
 */
using System;
using System.IO;
using System.Linq;
using Garsania.Export;
using Garsania.Export.Csv;
using Garsania.Export.Excel;
using OfficeOpenXml;
using Xunit;

namespace Garsania.Tests
{
    public class ExportTests
    {
        private static readonly IExportableMeasurement[] Measurements =
        {
            new ExportableMeasurement
            {
                Barcode = "0212345601012099", SampleCode = "S1", PatientCode = "P1", PatientName = "Anna", User = "lab", Info = "first",
                Allergens = new[] { new ExportableAllergen("Fel d 1") { Id = "11", CommonCode = "e1", CalibratedValue = 3.5, Value = 40 } },
                IgeValues = new[] { new ExportableAllergen("tIgE") { Id = "5", CalibratedValue = 120 } },
                GuideDotValues = new[] { new ExportableAllergen("GD1") { CalibratedValue = 0.4 }, new ExportableAllergen("GD2") { CalibratedValue = 0.7 } },
            },
            new ExportableMeasurement
            {
                Barcode = "0298765401012099", SampleCode = "S2", PatientName = "Ben",
                Allergens = new[]
                {
                    new ExportableAllergen("Bet v 1") { Id = "12", CalibratedValue = 50, Sign = Signs.GreaterThan },
                    new ExportableAllergen("Fel d 1") { Id = "11", CalibratedValue = 1.25 },
                },
            },
        };

        [Fact]
        public void Csv_WritesOneRowPerResult()
        {
            string[][] rows;
            using (var reader = new StreamReader(new CsvExportService().ExportToCsv(Measurements)))
                rows = reader.ReadToEnd().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries).Select(l => l.Split(';')).ToArray();

            // A header row with 16 columns comes first. Then each measurement gets one row per
            // result, in the order allergens, IgE, guide dots: four rows for the first measurement
            // and two for the second.
            Assert.Equal(16, rows[0].Length);
            Assert.Equal("ALEXBarcode", rows[0][0]);
            Assert.Equal(new[] { "Fel d 1", "tIgE", "GD1", "GD2", "Bet v 1", "Fel d 1" }, rows.Skip(1).Select(r => r[12]));
            Assert.Equal(new[] { "02123456", "S1", "P1", "Anna" }, rows[1].Take(4));
            // Columns 9 to 15 hold user, info, id, feature name, common code, calibrated value in
            // the current culture, and raw value.
            Assert.Equal(new[] { "lab", "first", "11", "Fel d 1", "e1", 3.5.ToString(), "40" }, rows[1].Skip(9));
            // Row 6 is the second measurement's last row, which shows that the barcode prefix is
            // repeated on every row.
            Assert.Equal("02987654", rows[6][0]);
        }

        [Fact]
        public void Excel_LinesUpMeasurementsByFeatureName()
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "export.xlsx");
            new ExcelExportService().ExportToExcel(Measurements, file);

            using (var package = new ExcelPackage(new FileInfo(file)))
            {
                var sheet = package.Workbook.Worksheets["Measurements"];
                // Row 1 holds barcode prefixes and row 3 patient names, with one column per
                // measurement starting at column 2.
                Assert.Equal("02123456", sheet.Cells[1, 2].Value);
                Assert.Equal("Ben", sheet.Cells[3, 3].Value);
                Assert.Equal("kUA/L", sheet.Cells[6, 2].Text);
                // Rows: 7 Bet v 1, 8 Fel d 1, 9 gap, 10 tIgE, 11 guide dots.
                Assert.Equal(new object[] { "Bet v 1", "Fel d 1", null, "tIgE", "Guide Dots (Average)" },
                    Enumerable.Range(7, 5).Select(r => sheet.Cells[r, 1].Value));
                // The guide dot row averages (0.4 + 0.7) / 2 = 0.55, and gives 0.0 to the
                // measurement that has none. A result a measurement lacks shows as an empty
                // string, while the gap row stays null.
                Assert.Equal(new object[] { "", 3.5, null, 120.0, 0.55 }, Enumerable.Range(7, 5).Select(r => sheet.Cells[r, 2].Value));
                // A GreaterThan sign is written as ">" followed by the value, in text form.
                Assert.Equal(new object[] { ">" + 50.ToString(), 1.25, null, "", 0.0 }, Enumerable.Range(7, 5).Select(r => sheet.Cells[r, 3].Value));
            }
        }
    }
}
