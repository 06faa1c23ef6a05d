/*
 * Runs the ImageXplorer calibration steps on the in-memory camera, fed a recorded frame file, and
 * checks the edges found, the exposure chosen and what is written back to settings.json.
 * NewSettings gives each test its own temporary data folder, so stored image settings and reports
 * stay apart between tests. The full test keeps CalibrationForm's order: the barcode first, then
 * the expected values parsed from it, the edges, the image series, the best exposure, and finally
 * storing and reporting.
 */
using System;
using System.IO;
using System.Linq;
using Garsania.Analysis.Calibration.Edges;
using Garsania.Analysis.Calibration.Exposure;
using Garsania.Calibration;
using Garsania.Camera;
using Garsania.Pylon;
using Garsania.Settings;
using Garsania.Ui;
using Xunit;

namespace Garsania.Tests
{
    /// <summary>
    /// xUnit runs the tests in this shared collection one after another, so tests that replace the
    /// static Program.AppSettings and camera never overlap.
    /// </summary>
    [Collection("Program")]
    public class ImageXplorerTests
    {
        private static AppSettings NewSettings()
        {
            // A new GUID-named folder on each call.
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "Logs"));
            // The path lies inside the new folder, where no settings.json exists yet. The data
            // directory is then pointed at that folder.
            var settings = new AppSettingsService(Path.Combine(dir, "settings.json")).LoadSettings();
            settings.DataDirectoryPath = dir;
            settings.ImageXplorerIlluminationMs = 0; // the stand-in has no light to wait for
            return settings;
        }

        /// <summary>
        /// The ImageXplorer Test's steps in the order CalibrationForm runs them, on the camera stand-in.
        /// </summary>
        [Fact]
        public void TestArrayFrame_PassesAndStoresTheImageSettingsAndReport()
        {
            // Set before the camera is created below. The relative path climbs five directories
            // from the test assembly's folder.
            Environment.SetEnvironmentVariable("PYLON_STANDIN_FRAME", Path.Combine(Path.GetDirectoryName(typeof(ImageXplorerTests).Assembly.Location), "../../../../../stubs/frames/imagexplorer_test_1500exp.bin"));
            // The same object serves as the local and as the static settings, so whatever
            // StoreImageSettings changes is visible through both.
            var settings = Program.AppSettings = NewSettings();
            var camera = Program.GetCameraManager(true);

            var barcode = new GarsaniaBarcodeReader().ReadBarcode(camera, settings);
            var exposureCalibration = new ExposureCalibrationServiceWrapper(settings);
            var expectedValues = exposureCalibration.ParseBarcode(barcode);
            var edges = CalibrationForm.FindEdges(camera, settings);
            var allValues = exposureCalibration.TakeImagesAndCalculateValues(camera, barcode, edges, expectedValues);
            // Chooses, from all images taken, the exposure whose deviation from the expected
            // values is best.
            var exposure = ExposureResult.FindOptimalExposureByDeviation(allValues, expectedValues);
            // The assertions below reload settings.json from disk, which proves the values were
            // saved and not only set in memory.
            CalibrationForm.StoreImageSettings(settings, edges, exposure);
            // Each set of values is wrapped with the expected values for the report. The returned
            // report path is checked below.
            var report = new CalibrationReportService(settings).RenderCalibrationReport(barcode, edges, exposure, allValues.Select(x => new ExposureResult(x, expectedValues)).ToList());

            Assert.Equal(ValidCalibrationBarcodeService.ResultTypes.Valid, ValidCalibrationBarcodeService.IsBarcodeForCalibration(barcode));
            Assert.True(exposure.IsDeviationInRange());
            Assert.True(exposure.Values.IsValid);
            var stored = new AppSettingsService(Path.Combine(settings.DataDirectoryPath, "settings.json")).LoadSettings();
            // The edges found (X, Y, W, H) followed by the chosen exposure and N.
            Assert.Equal("X=440;Y=320;W=632;H=322;EXP=1500;N=256;", stored.ImageSettingsString);
            // The ten-minute window only checks that the UTC calibration time was stamped during
            // this run.
            Assert.InRange(stored.LastAutoCalibrationUtc.Value, DateTime.UtcNow.AddMinutes(-10), DateTime.UtcNow);
            Assert.True(File.Exists(report));
        }

        [Fact]
        public void ShortEdgesExposure_FindsTheTestArray()
        {
            // At 1000 µs the stand-in's test array background is about 140 instead of 210.
            Environment.SetEnvironmentVariable("PYLON_STANDIN_FRAME", Path.Combine(Path.GetDirectoryName(typeof(ImageXplorerTests).Assembly.Location), "../../../../../stubs/frames/imagexplorer_test_1500exp.bin"));
            var settings = Program.AppSettings = NewSettings();
            // With auto exposure off, FindEdges uses the fixed EdgeCalibrationExposure set on the
            // next line.
            settings.EdgeCalibrationAutoExposure = false;
            settings.EdgeCalibrationExposure = 1000;

            var edges = CalibrationForm.FindEdges(Program.GetCameraManager(true), settings);

            // The same rectangle as at the calibration exposure, so the search still works on the
            // darker frame.
            Assert.Equal((440, 320, 632, 322), (edges.X, edges.Y, edges.Width, edges.Height));
        }

        [Fact]
        public void FrameWithoutArray_EdgesSearchThrows()
        {
            // A 1280×960 frame with every pixel 210 holds no array edges at all.
            var camera = new InMemoryCameraManager { ImageBytes = Enumerable.Repeat((byte)210, 1280 * 960).ToArray() };

            // FindEdges throws instead of returning a rectangle. It is given fresh settings rather
            // than Program.AppSettings.
            Assert.Throws<EdgesCalibrationService.EdgesShapesException>(() => CalibrationForm.FindEdges(camera, NewSettings()));
        }
    }
}
