/*
 * Runs each export service on two stored measurements made from the in-memory camera's "02" frame.
 * Every exported file is read back with the matching library or tool and compared with the stored
 * measurement. Setup creates the temp data folder, settings file and log file once through static
 * fields, and measures only on its first call. On every call it also reloads Program.AppSettings
 * from the file and assigns a fresh export folder. The tests share Program's static settings,
 * which is why the class sits in the "Program" collection.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Garsania.Data;
using Garsania.Export;
using Garsania.Settings;
using Garsania.Storage;
using ImageMagick;
using Newtonsoft.Json;
using OfficeOpenXml;
using Xunit;

namespace Garsania.Tests
{
    [Collection("Program")]
    public class ExportServiceTests
    {
        /// <summary>
        /// The feature whose calibrated value every export format must reproduce.
        /// </summary>
        private const string Spot = "Bet v 1";
        /// <summary>
        /// Both fields are static, so the folder and the two measurements are made once and reused
        /// by every test in the class.
        /// </summary>
        private static string _dir;
        private static int[] _ids;

        /// <summary>
        /// Measures the in-memory camera's "02" frame twice as the Analyze button does; the first
        /// gets sample information and is approved, the second only a patient name. Each call
        /// points Program.AppSettings at the test folder and a fresh export folder.
        /// </summary>
        private static MeasurementStorageService Setup(out string export)
        {
            if (_dir == null)
            {
                // A random folder under the temp path serves as data directory, settings location
                // and log root.
                _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
                var files = Path.Combine(Path.GetDirectoryName(typeof(ExportServiceTests).Assembly.Location), "Files");
                // Report templates and translations come from the Files folder that sits beside
                // the test assembly.
                File.WriteAllText(Path.Combine(_dir, "settings.json"), JsonConvert.SerializeObject(new UserSettings
                {
                    DataDirectoryPath = _dir,
                    UseHardcodedCameraManager = true,
                    LastAutoCalibrationUtc = DateTime.UtcNow,
                    ReportTemplatesDefaultsDirectoryPath = Path.Combine(files, "ReportTemplates"),
                    TranslationsDirectoryPath = Path.Combine(files, "Translations"),
                }));
                // Program.Main makes the logs folder and NLog writes into it.
                File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(_dir, "Logs")).FullName, "garsania.log"), "log");
            }
            // Reloading from the file on each call undoes changes a previous test made to the
            // shared settings object. FilenameTemplate_FillsEachPart, for example, replaces
            // ExportFilenameTemplate.
            Program.AppSettings = new AppSettingsService(Path.Combine(_dir, "settings.json")).LoadSettings();
            if (_ids == null)
            {
                var manager = FrameMeasurement.Measure();
                manager.Measurement.PatientName = "Jane Roe";
                manager.Measurement.PatientCode = "P-1";
                manager.Measurement.SampleCode = "S-1";
                manager.Measurement.Info = "Info-1";
                // Only this first measurement is approved. The PDF and TIFF tests depend on that,
                // since they each expect one file from the two ids.
                manager.ApproveMeasurement();
                // The second measurement comes from the same frame and so carries the same
                // barcode, which makes the duplicate warning pointless here.
                manager = FrameMeasurement.Measure(warnOnDuplicateBarcode: false);
                // The slash in this name reappears as an underscore in the expected file name at
                // the end.
                manager.Measurement.PatientName = "Roe/Max";
                new MeasurementStorageService(Program.AppSettings).Save(manager.Measurement);
                // Ids are taken in index order. The tests treat _ids[0] as the approved
                // measurement with sample information, and _ids[1] as the one with only a name.
                _ids = manager.Index.Measurements.Select(x => x.Id).ToArray();
            }
            // The services read the export folder from Program.AppSettings, so each test gets an
            // empty folder of its own.
            export = Program.AppSettings.ExportDirectoryPath = Path.Combine(_dir, Path.GetRandomFileName());
            return new MeasurementStorageService(Program.AppSettings);
        }

        private static double SpotValue(MeasurementResult m) => m.AnalysisDataSet.AnalyticData.First(x => x.FeatureName == Spot).CalibratedValue;

        private static void AssertIsBmp(string file, Size size)
        {
            using (var bmp = new Bitmap(file))
            {
                Assert.Equal(ImageFormat.Bmp, bmp.RawFormat);
                Assert.Equal(size, bmp.Size);
            }
        }

        [Fact]
        public void Csv_HoldsBarcodeAndSpotValue()
        {
            var storage = Setup(out var export);
            new CsvExportServiceWrapper(Program.AppSettings, storage).ExportCsv(_ids);

            var m = storage.LoadById(_ids[0]);
            // Both measurements share the summary file. The row is picked by patient name in
            // column 3 and feature in column 12. Column 0 carries the first eight barcode
            // characters, and column 14 the calibrated value.
            var row = File.ReadAllLines(Directory.GetFiles(export, "*_summary.csv").Single()).Select(l => l.Split(';'))
                .First(r => r[3] == "Jane Roe" && r[12] == Spot);
            Assert.Equal(m.Barcode.Substring(0, 8), row[0]);
            Assert.Equal(SpotValue(m), double.Parse(row[14]));
        }

        [Fact]
        public void Xlsx_HoldsBarcodeAndSpotValue()
        {
            var storage = Setup(out var export);
            new ExcelExportServiceWrapper(Program.AppSettings, storage).ExportExcel(_ids);

            var m = storage.LoadById(_ids[0]);
            using (var package = new ExcelPackage(new FileInfo(Directory.GetFiles(export, "*.xlsx").Single())))
            {
                var sheet = package.Workbook.Worksheets["Measurements"];
                // Feature rows start at row 7 in column 1. Column 2 holds the first measurement's
                // values, and cell B1 its barcode prefix.
                var row = Enumerable.Range(7, 200).First(r => Spot.Equals(sheet.Cells[r, 1].Value));
                Assert.Equal(m.Barcode.Substring(0, 8), sheet.Cells[1, 2].Value);
                Assert.Equal(SpotValue(m), sheet.Cells[row, 2].Value);
            }
        }

        [Fact]
        public void Astm_HoldsBarcodeAndSpotValue()
        {
            var storage = Setup(out var export);
            new AstmExportServiceWrapper(Program.AppSettings, storage).ExportAstm(_ids);

            var m = storage.LoadById(_ids[0]);
            var text = File.ReadAllText(Directory.GetFiles(export, "*.astm").Single());
            // The full barcode appears between pipes, and the value follows "^feature|" formatted
            // with the invariant culture.
            Assert.Contains("|" + m.Barcode + "|", text);
            Assert.Contains($"^{Spot}|{SpotValue(m).ToString(CultureInfo.InvariantCulture)}|", text);
        }

        [Fact]
        public void DiagnosisPack_HoldsLogsAndTheAnonymisedMeasurement()
        {
            var storage = Setup(out var export);
            // ExportDiagnosisPack returns the path of the zip it wrote.
            var zip = new DiagnosisPackExportService(Program.AppSettings, storage).ExportDiagnosisPack(_ids);

            var m = storage.LoadById(_ids[0]);
            var packed = Path.Combine(export, "packed.madx");
            using (var archive = new ZipArchive(File.OpenRead(zip)))
            {
                Assert.NotNull(archive.GetEntry("Logs/garsania.log"));
                // The entry name comes from storage.GetFileName. The entry is extracted into the
                // export folder so that storage can load it back.
                archive.GetEntry("Measurements/" + storage.GetFileName(m)).ExtractToFile(packed);
            }
            var p = storage.LoadByFilePath(packed);
            Assert.Equal(m.Barcode, p.Barcode);
            // Patient name, code and info are emptied in the pack, while the barcode and analysis
            // values stay unchanged.
            Assert.Equal(new[] { "", "", "" }, new[] { p.PatientName, p.PatientCode, p.Info });
            Assert.Equal(SpotValue(m), SpotValue(p));
        }

        [Fact]
        public void Pdf_OnlyTheApprovedMeasurement_HoldsBarcodeAndSpotValue()
        {
            var storage = Setup(out var export);
            // Two ids are passed but only the approved one is exported, so the returned count is
            // 1.
            Assert.Equal(1, new PdfExportService(Program.AppSettings, storage, new ExportFilenameGeneratorService()).ExportPdf(_ids));

            var m = storage.LoadById(_ids[0]);
            // Ghostscript's txtwrite device prints the PDF's text to standard output. The PDF is
            // the only file in the fresh export folder.
            var gs = Process.Start(new ProcessStartInfo("gs", $"-q -sDEVICE=txtwrite -o - \"{Directory.GetFiles(export).Single()}\"") { RedirectStandardOutput = true, UseShellExecute = false });
            var text = gs.StandardOutput.ReadToEnd();
            Assert.Contains(m.Barcode.Substring(0, 8), text);
            // The report shows the value with two decimals in the current culture, hence "N2".
            Assert.Contains(SpotValue(m).ToString("N2"), text);
        }

        [Fact]
        public void Tiff_IsAGroup4TiffOfTheReportsPages()
        {
            var storage = Setup(out var export);
            var generator = new ExportFilenameGeneratorService();
            // The PDF of the same ids is exported into the same folder so that the TIFF can be
            // compared with it page by page.
            Assert.Equal(1, new TiffExportService(Program.AppSettings, storage, generator).ExportTiff(_ids));
            new PdfExportService(Program.AppSettings, storage, generator).ExportPdf(_ids);

            using (var tiff = new MagickImageCollection(Directory.GetFiles(export, "*.tiff").Single()))
            using (var pdf = new MagickImageCollection(Directory.GetFiles(export, "*.pdf").Single(), new MagickReadSettings { Density = new Density(200) }))
            {
                // The PDF is rasterised at 200 dpi, so matching widths mean each TIFF page has the
                // report's pixel width at that density.
                Assert.Equal(pdf.Count, tiff.Count);
                Assert.Equal(pdf[0].Width, tiff[0].Width);
                Assert.All(tiff, page => Assert.Equal(CompressionMethod.Group4, page.Compression));
            }
        }

        [Fact]
        public void Bmp_OneScanForEachMeasurement()
        {
            var storage = Setup(out var export);
            var generator = new ExportFilenameGeneratorService();
            // Bitmaps are exported for both measurements, approved or not, so the count is 2.
            Assert.Equal(2, new BitmapExportService(Program.AppSettings, storage, generator).ExportBitmap(_ids));

            foreach (var m in _ids.Select(storage.LoadById))
                AssertIsBmp(Path.Combine(export, generator.FillTemplate(Program.AppSettings.ExportFilenameTemplate, m) + ".bmp"), m.imageSize.Size);
        }

        [Fact]
        public void Spots_TwoImagesOfEachSpot()
        {
            var storage = Setup(out var export);
            new SpotExportService(Program.AppSettings, storage).ExportSpots(new[] { _ids[0] });

            var m = storage.LoadById(_ids[0]);
            var row = m.AnalysisDataSet.AnalyticData.First(x => x.FeatureName == Spot);
            // The expected side is the spot size scaled by DrawScalingFactor, truncated, plus 4.
            // For example, a size of 10 with factor 1.5 gives 15 + 4 = 19 pixels.
            var size = (int)(row.Size * m.DrawScalingFactor) + 4;
            foreach (var kind in new[] { "orig", "gray" })
                AssertIsBmp(Path.Combine(export, $"{m.Barcode.Substring(0, 8)}_{Spot}_{(FeatureFlag)row.Flag}_{kind}.bmp"), new Size(size, size));
        }

        [Fact]
        public void FilenameTemplate_FillsEachPart()
        {
            var storage = Setup(out var export);
            var generator = new ExportFilenameGeneratorService();
            // The template is built from every ExportFilenameParts value in enum order. The
            // expected name shows empty placeholders for patient and sample code, a ten-digit
            // zero-padded field, and the testing date and time. The patient name follows with its
            // slash turned into an underscore.
            Program.AppSettings.ExportFilenameTemplate = generator.FromParts((ExportFilenameParts[])Enum.GetValues(typeof(ExportFilenameParts)));
            new BitmapExportService(Program.AppSettings, storage, generator).ExportBitmap(new[] { _ids[1] });

            var m = storage.LoadById(_ids[1]);
            Assert.Equal($"EmptyPatientID_EmptySampleID_0000000002_{m.TestingDate:yyyy-MM-dd_HH-mm-ss}_Roe_Max.bmp", Path.GetFileName(Directory.GetFiles(export).Single()));
        }
    }
}
