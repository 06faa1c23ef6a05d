/*
 * Renders reports of one approved measurement: HTML through the default or a custom template, a
 * PDF file, and a bare HTML-to-PDF call. ApprovedMeasurement writes a new settings folder and
 * reloads Program.AppSettings on every call, so a setting one test changes, such as the selected
 * template or the sort order, does not carry into the next. The measured and approved result is
 * cached after the first call. Templates and translations come from the Files folder next to the
 * test assembly.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Garsania.Data;
using Garsania.Reporting;
using Garsania.Settings;
using Newtonsoft.Json;
using Xunit;

namespace Garsania.Tests
{
    [Collection("Program")]
    public class ReportTests
    {
        /// <summary>
        /// Null until ApprovedMeasurement first runs.
        /// </summary>
        private static MeasurementResult _measurement;

        /// <summary>
        /// Measures the in-memory camera's "02" frame as the Analyze button does, fills the sample
        /// information and approves it; settings and data live in a folder of their own.
        /// </summary>
        private static MeasurementResult ApprovedMeasurement()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            var settingsFile = Path.Combine(dir, "settings.json");
            var files = Path.Combine(Path.GetDirectoryName(typeof(ReportTests).Assembly.Location), "Files");
            File.WriteAllText(settingsFile, JsonConvert.SerializeObject(new UserSettings
            {
                DataDirectoryPath = dir,
                UseHardcodedCameraManager = true,
                LastAutoCalibrationUtc = DateTime.UtcNow,
                ReportTemplatesDefaultsDirectoryPath = Path.Combine(files, "ReportTemplates"),
                TranslationsDirectoryPath = Path.Combine(files, "Translations"),
            }));
            Program.AppSettings = new AppSettingsService(settingsFile).LoadSettings();
            // Checked only after the settings are reset, so even a cached call starts from new
            // settings.
            if (_measurement != null)
                return _measurement;

            var manager = FrameMeasurement.Measure();
            manager.Measurement.PatientName = "Jane Roe";
            manager.Measurement.SampleCode = "S-4711";
            // Approval must succeed, because every test renders an approved report.
            manager.ApproveMeasurement();
            Assert.True(manager.Measurement.Approved);
            return _measurement = manager.Measurement;
        }

        [Fact]
        public void RenderToString_ShowsPatientSampleAndResults()
        {
            var measurement = ApprovedMeasurement();

            var html = new ReportGeneratorService(Program.AppSettings).RenderToString(measurement, ReportGeneratorService.ReportGeneratorMode.Html);

            Assert.Contains("Jane Roe", html);
            Assert.Contains("S-4711", html);
            var spot = measurement.AnalysisDataSet.AnalyticData.First(x => x.FeatureName == "Bet v 1");
            // The spot's row: its name cell, two further cells, then the calibrated value in the
            // current culture's N2 format. The value is escaped because its decimal separator may
            // be a regex character.
            Assert.Matches($"<td>Bet v 1</td>\\s*<td>[^<]*</td>\\s*<td>[^<]*</td>\\s*<td>{Regex.Escape(spot.CalibratedValue.ToString("N2"))}</td>", html);
        }

        [Fact]
        public void RenderToPdfFile_WritesAPdf()
        {
            var file = new ReportGeneratorService(Program.AppSettings).RenderToPdfFile(ApprovedMeasurement());

            // The first four bytes, read as ASCII, must be the PDF signature.
            Assert.Equal("%PDF", new string(File.ReadAllBytes(file).Take(4).Select(b => (char)b).ToArray()));
            // No file with the same name but no extension is left beside the PDF.
            Assert.False(File.Exists(Path.ChangeExtension(file, null)));
        }

        [Fact]
        public void RenderHtmlToPdf_ToABareFileName_WritesItInTheWorkingDirectory()
        {
            ApprovedMeasurement();
            // A bare name, so the path resolves against the working directory.
            var file = Path.GetRandomFileName() + ".pdf";
            try
            {
                new PdfGeneratorService(Program.AppSettings).RenderHtmlToPdf(new PdfOptions(), "<p>report</p>", null, file);

                Assert.True(File.Exists(file));
            }
            finally
            {
                // Deleted in finally, so even a failed test leaves nothing in the working
                // directory.
                File.Delete(file);
            }
        }

        [Fact]
        public void CustomStringTemplate_IsRendered()
        {
            var measurement = ApprovedMeasurement();
            // The folder is named "Mine [en]", but it is selected below by "Mine" alone.
            var folder = Directory.CreateDirectory(Path.Combine(Program.AppSettings.ReportTemplatesCustomDirectoryPath, "Mine [en]")).FullName;
            // In the $…$ expressions, {m|…} is applied to each measurement in turn.
            File.WriteAllText(Path.Combine(folder, "index.html"), "<p>$Model.Translations.PatientName$: $Model.Patient.PatientName$</p>$Model.Measurements:{m|<i>$m.Allergen$</i>}$");
            // A shared file of the same name does not replace the template's own.
            var shared = Directory.CreateDirectory(Path.Combine(Program.AppSettings.ReportTemplatesCustomDirectoryPath, "_shared")).FullName;
            File.WriteAllText(Path.Combine(shared, "index.html"), "<p>shared</p>");
            Program.AppSettings.SelectedReportTemplate = "Mine";

            var html = new ReportGeneratorService(Program.AppSettings).RenderToString(measurement, ReportGeneratorService.ReportGeneratorMode.Html);

            // The English translation of PatientName is "Name". The list of allergens follows
            // directly after the paragraph.
            Assert.StartsWith("<p>Name: Jane Roe</p><i>", html);
            Assert.Contains("<i>Bet v 1</i>", html);
        }

        [Fact]
        public void SortOrderValue_OrdersEachSubgroupsRowsByValue()
        {
            var measurement = ApprovedMeasurement();
            Program.AppSettings.ReportDetailsSortOrder = ReportDetailsSortOrder.Value;

            var html = new ReportGeneratorService(Program.AppSettings).RenderToString(measurement, ReportGeneratorService.ReportGeneratorMode.Html);

            // Skip(1) drops the text before the first subgroup, so each piece runs from one
            // subgroup marker to the next.
            var subgroups = html.Split(new[] { "class=\"subgroup\"" }, StringSplitOptions.None).Skip(1).ToList();
            Assert.NotEmpty(subgroups);
            foreach (var rows in subgroups)
            {
                // The value is each row's fifth cell, in the current culture, "≤" (encoded) before a
                // rounded one and " *" after a warning. Every row's value is read.
                var values = Regex.Matches(rows, @"<tr class=""[^""]*"">\s*(?:<td>[^<]*</td>\s*){4}<td>(?:&#x2264;)?([^<]*?)(?: \*)?</td>").Cast<Match>()
                    .Select(m => double.Parse(m.Groups[1].Value, NumberStyles.Number, CultureInfo.CurrentCulture)).ToList();
                // Equal counts mean the value regex missed no row.
                Assert.Equal(Regex.Matches(rows, "<tr class=").Count, values.Count);
                // The values must come highest first within each subgroup.
                Assert.Equal(values.OrderByDescending(v => v), values);
            }
            // At least one subgroup has two rows, so the order check is not trivially true
            // everywhere.
            Assert.Contains(subgroups, rows => Regex.Matches(rows, "<tr class=").Count >= 2);
        }
    }
}
