/*
 * Builds a one-sheet EPPlus workbook with measurements as columns and result names as rows, then
 * saves it to a file or to a rewound in-memory stream. Both public methods delegate to
 * ExportToExcelInternal, which hands back the filled, unsaved package through an out parameter;
 * the caller then saves and disposes it. The row layout is computed once from the names found
 * across all measurements. It is then replayed for each measurement column, so every value lines
 * up with its label in column 1.
 */
using OfficeOpenXml;
using OfficeOpenXml.Style;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Garsania.Export.Excel
{
    public class ExcelExportService
    {
        /// <summary>
        /// Creates the parent directory when needed and saves over any existing file. It passes on
        /// the integer returned by ExportToExcelInternal.
        /// </summary>
        public int ExportToExcel(IEnumerable<IExportableMeasurement> measurements, string targetFilePath)
        {
            if (string.IsNullOrWhiteSpace(targetFilePath))
            {
                throw new ArgumentException("Target path my not be empty.", nameof(targetFilePath));
            }

            // check target folder
            var path = Path.GetDirectoryName(targetFilePath) ?? "";
            if (path.Length > 0 && !Directory.Exists(Path.GetDirectoryName(targetFilePath)))
                Directory.CreateDirectory(path);

            // export to excel
            var retVal = ExportToExcelInternal(measurements, out var package);

            // save and close file
            using (package)
            {
                package.SaveAs(new FileInfo(targetFilePath));
            }

            return retVal;
        }

        /// <summary>
        /// The caller owns the returned MemoryStream. The package is disposed once SaveAs has
        /// written into it.
        /// </summary>
        public Stream ExportToExcel(IEnumerable<IExportableMeasurement> measurements)
        {
            var stream = new MemoryStream();
            ExportToExcelInternal(measurements, out var package);
            package.SaveAs(stream);
            package.Dispose();

            stream.Seek(0, SeekOrigin.Begin);
            return stream;
        }

        /// <summary>
        /// Rows 1 to 6 hold header fields and rows from 7 onward hold results. Column 1 holds
        /// labels, and each measurement takes one column from column 2 onward. Null input is
        /// treated as empty, giving only the labels.
        /// </summary>
        private int ExportToExcelInternal(IEnumerable<IExportableMeasurement> measurements, out ExcelPackage package)
        {
            // clean up
            var measurementList = (measurements ?? Enumerable.Empty<IExportableMeasurement>()).ToList();

            var counter = 0;

            package = new ExcelPackage();

            // create sheet
            var worksheet = package.Workbook.Worksheets.Add("Measurements");
            worksheet.Cells[1, 1].Value = "Barcode";
            worksheet.Cells[2, 1].Value = "Sample ID";
            worksheet.Cells[3, 1].Value = "Patient Name";
            worksheet.Cells[4, 1].Value = "Patient Date of Birth";
            // Rows 5 and 6 have blank labels, and row 6 carries the unit text in each measurement
            // column.
            worksheet.Cells[5, 1].Value = "";
            worksheet.Cells[6, 1].Value = "";
            worksheet.Column(1).Width = 20;

            // Rows come from the distinct, non-blank feature names, sorted. Distinct compares
            // case-sensitively, so names differing only in case stay separate rows.
            var orderedAllergenList =
                (from x in measurementList.SelectMany(x => x.Allergens ?? Enumerable.Empty<IExportableAllergen>())
                    select x.FeatureName into x
                    where !string.IsNullOrWhiteSpace(x)
                    select x).Distinct().OrderBy(x => x).ToList();

            var orderedIgeList =
                (from x in measurementList.SelectMany(x => x.IgeValues ?? Enumerable.Empty<IExportableAllergen>())
                    select x.FeatureName into x
                    where !string.IsNullOrWhiteSpace(x)
                    select x).Distinct().OrderBy(x => x).ToList();


            var orderedGuideDotList =
                (from x in measurementList.SelectMany(x => x.GuideDotValues ?? Enumerable.Empty<IExportableAllergen>())
                    select x.FeatureName into x
                    where !string.IsNullOrWhiteSpace(x)
                    select x).Distinct().OrderBy(x => x).ToList();

            // Layout example: three allergen names fill rows 7 to 9. With IgE names present, row
            // 10 stays blank and two IgE names fill rows 11 and 12, and the guide-dot average goes
            // on row 13.
            var orderedAllergenRowCounter = 7;
            foreach (var name in orderedAllergenList)
                worksheet.Cells[orderedAllergenRowCounter++, 1].Value = name;

            if (orderedIgeList.Any())
            {
                orderedAllergenRowCounter++;
                foreach (var name in orderedIgeList)
                    worksheet.Cells[orderedAllergenRowCounter++, 1].Value = name;
            }

            if (orderedGuideDotList.Any())
            {
                // The guide-dot label does not advance the counter, so the bold range below ends
                // on that row.
                worksheet.Cells[orderedAllergenRowCounter, 1].Value = "Guide Dots (Average)";
            }


            using (var range = worksheet.Cells[1, 1, orderedAllergenRowCounter, 1])
                range.Style.Font.Bold = true;

            // export measurement
            var columnCounter = 2;
            foreach (var measurement in measurementList)
            {
                worksheet.Column(columnCounter).Width = 15;
                worksheet.Cells[1, columnCounter].Value =
                    (measurement.Barcode ?? "").Length <= 8 ? measurement.Barcode ?? "" : (measurement.Barcode ?? "").Substring(0, 8);
                worksheet.Cells[2, columnCounter].Value = measurement.SampleCode;
                worksheet.Cells[3, columnCounter].Value = measurement.PatientName;
                worksheet.Cells[4, columnCounter].Value = measurement.PatientDateOfBirth?.ToShortDateString() ?? "";
                worksheet.Cells[5, columnCounter].Value = "";
                // Row 6 is rich text so that SetKualText can format parts of the unit separately.
                worksheet.Cells[6, columnCounter].IsRichText = true;
                SetKualText(worksheet.Cells[6, columnCounter].RichText);
                using (var range = worksheet.Cells[1, columnCounter, 6, columnCounter])
                    range.Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;

                // The counter is reset and advanced exactly as in the label pass, so each value
                // lands on its label's row.
                orderedAllergenRowCounter = 7;
                foreach (var name in orderedAllergenList)
                {
                    // The lookup ignores case and takes the first match. A measurement lacking the
                    // name gets an empty cell.
                    var allergen = (measurement.Allergens ?? Enumerable.Empty<IExportableAllergen>()).FirstOrDefault(x =>
                        name.Equals(x.FeatureName, StringComparison.OrdinalIgnoreCase));

                    worksheet.Cells[orderedAllergenRowCounter, columnCounter].Value = GetValueWithSign(allergen);
                    // The 0.00 format shows only on numeric cells, because signed values arrive as
                    // text.
                    worksheet.Cells[orderedAllergenRowCounter++, columnCounter].Style.Numberformat.Format = "0.00";
                }

                if (orderedIgeList.Any())
                {
                    orderedAllergenRowCounter++;
                    foreach (var name in orderedIgeList)
                    {
                        var allergen = (measurement.IgeValues ?? Enumerable.Empty<IExportableAllergen>()).FirstOrDefault(x =>
                            name.Equals(x.FeatureName, StringComparison.OrdinalIgnoreCase));

                        worksheet.Cells[orderedAllergenRowCounter, columnCounter].Value = GetValueWithSign(allergen);
                        worksheet.Cells[orderedAllergenRowCounter++, columnCounter].Style.Numberformat.Format = "0.00";
                    }
                }

                if (orderedGuideDotList.Any())
                {
                    var guideDots = (measurement.GuideDotValues ?? Enumerable.Empty<IExportableAllergen>()).ToList();
                    // The average covers all of the measurement's guide-dot values, including
                    // blank-named ones, and is 0 when it has none. For example, 1.234 and 2.345
                    // average 1.7895, which is stored as 1.79.
                    var avg = Math.Round(guideDots.Any() ? guideDots.Average(x => x.CalibratedValue) : 0, 2);

                    worksheet.Cells[orderedAllergenRowCounter, columnCounter].Value = avg;
                    worksheet.Cells[orderedAllergenRowCounter, columnCounter].Style.Numberformat.Format = "0.00";
                }

                columnCounter++;
            }

            return counter;
        }

        /// <summary>
        /// Writes "kU" in bold, then "A" as subscript, then "/L".
        /// </summary>
        private void SetKualText(ExcelRichTextCollection text)
        {
            var part1 = text.Add("kU");
            part1.Bold = true;

            var part2 = text.Add("A");
            part2.VerticalAlign = ExcelVerticalAlignmentFont.Subscript;

            text.Add("/L");
        }

        /// <summary>
        /// Returns an empty string for a missing allergen and the bare double when there is no
        /// sign. Otherwise it returns text with the symbol before the value in current-culture
        /// format, e.g. LessThan with 0.35 gives "&lt;0.35".
        /// </summary>
        private object GetValueWithSign(IExportableAllergen allergen)
        {
            if (allergen == null)
                return "";

            switch (allergen.Sign)
            {
                case Signs.GreaterThan:
                    return ">" + allergen.CalibratedValue.ToString(CultureInfo.CurrentCulture);

                case Signs.LessThan:
                    return "<" + allergen.CalibratedValue.ToString(CultureInfo.CurrentCulture);

                case Signs.GreaterOrEqualThan:
                    return "≥" + allergen.CalibratedValue.ToString(CultureInfo.CurrentCulture);

                case Signs.LessOrEqualThan:
                    return "≤" + allergen.CalibratedValue.ToString(CultureInfo.CurrentCulture);

                default:
                    return allergen.CalibratedValue;
            }
        }
    }
}
