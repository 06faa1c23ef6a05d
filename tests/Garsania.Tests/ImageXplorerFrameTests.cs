using System.Collections.Generic;
using System.IO;
using Garsania.Analysis.Analysis;
using Garsania.Analysis.Barcode;
using Garsania.Analysis.Calibration.Edges;
using Garsania.Analysis.Calibration.Exposure;
using Garsania.Analysis.Qc;
using Garsania.Pylon;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace Garsania.Tests
{
    public class ImageXplorerFrameTests
    {
        [Fact]
        public void TestArrayFrame_EdgesAndExpectedValuesAtItsExposure()
        {
            // The frame was taken at 1500 µs, where its columns give the barcode's expected values.
            var frame = Path.Combine(Path.GetDirectoryName(typeof(ImageXplorerFrameTests).Assembly.Location), "../../../../../stubs/frames/imagexplorer_test_1500exp.bin");
            var camera = new InMemoryCameraManager { ImageBytes = File.ReadAllBytes(frame) };
            var barcode = new BarcodeService(NullLogger<BarcodeService>.Instance).GetBarcode(camera.AcquireSingle(0, 0, 1280, 960), 1280, 960);
            var exposure = new ExposureCalibrationService(NullLogger<ExposureCalibrationService>.Instance, new AnalysisService(NullLogger<AnalysisService>.Instance,
                new CameraTests.Definitions(), new QcServiceFactory(NullLogger<IQcService>.Instance, new BackgroundStatisticsService(NullLogger<BackgroundStatisticsService>.Instance))));

            var edges = new EdgesCalibrationService(NullLogger<EdgesCalibrationService>.Instance)
                .FindGridEdgesForImageXplorer(ImageConverter.ConvertToBitmap(camera.AcquireSingle(0, 0, 1280, 960), 1280, 960));
            var pixels = new AccumulatedImageReader(NullLogger<AccumulatedImageReader>.Instance, camera).ReadImage(new AccumulatedImageReaderSettings
            {
                OffsetX = edges.X, OffsetY = edges.Y, Width = edges.Width, Height = edges.Height, Exposure = 1500, NumberOfImages = 256,
            }).AccumulatedPixels;
            var values = exposure.CalculateValues(barcode, new Dictionary<int, ushort[]> { { 1500, pixels } }, edges.Width, edges.Height);

            Assert.Equal((440, 320, 632, 322), (edges.X, edges.Y, edges.Width, edges.Height));
            Assert.True(values[0].IsValid);
            Assert.True(new ExposureResult(values[0], exposure.ParseBarcode(barcode)).IsDeviationInRange());
        }
    }
}
