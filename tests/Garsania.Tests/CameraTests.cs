using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Garsania.Analysis;
using Garsania.Analysis.Analysis;
using Garsania.Analysis.Barcode;
using Garsania.Analysis.Calibration;
using Garsania.Analysis.Definitions;
using Garsania.Analysis.Qc;
using Garsania.Pylon;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace Garsania.Tests
{
    using Calibration = Garsania.Analysis.Calibration.Calibration;

    public class CameraTests
    {
        private const string SampleBarcode = "02SMP00131122035EST0030;01200;0120;03000;0360;07500;1100;22000;3300;40000;20;6;1000EST";

        internal class Definitions : EmbeddedDefinitionsProvider
        {
            public override Task<IList<Definition>> LoadAdditionalDefinitions() => Task.FromResult<IList<Definition>>(null);
        }

        /// <summary>
        /// Capture with the default image settings as GarsaniaImageReader takes it, then the analysis
        /// steps in the order AnalyzeService.Analyze runs them.
        /// </summary>
        private static (AnalysisResult Result, Calibration Capture) Analyze(ICameraManager camera)
        {
            var capture = new Calibration(440, 320, 630, 320, 1500).ApplyCorrection(SampleBarcode);
            var pixels = new AccumulatedImageReader(NullLogger<AccumulatedImageReader>.Instance, camera).ReadImage(new AccumulatedImageReaderSettings
            {
                OffsetX = capture.OffsetX, OffsetY = capture.OffsetY, Width = capture.Width, Height = capture.Height,
                Exposure = capture.Exposure, NumberOfImages = 256,
            }).AccumulatedPixels;
            var analysis = new AnalysisService(NullLogger<AnalysisService>.Instance, new Definitions(),
                new QcServiceFactory(NullLogger<IQcService>.Instance, new BackgroundStatisticsService(NullLogger<BackgroundStatisticsService>.Instance)));

            var result = analysis.ApplyDefinition(pixels, capture.Width, capture.Height, SampleBarcode, null).GetAwaiter().GetResult();
            GridExtensions.FindGrid(result);
            FeatureExtensions.AlignFeatures(result);
            ImageExtensions.CropImage(result);
            analysis.ReQuantify(result);
            return (result, capture);
        }

        [Fact]
        public void InMemoryCamerasFrame_GivesTheBarcode()
        {
            var image = new BarcodeReader(NullLogger<BarcodeReader>.Instance, new InMemoryCameraManager())
                .ReadImage(new BarcodeReaderSettings { Width = 1280, Height = 960, Exposure = 3000 });

            Assert.Equal(SampleBarcode, new BarcodeService(NullLogger<BarcodeService>.Instance).GetBarcode(image.Pixels, 1280, 960));
        }

        [Fact]
        public void FrameWithoutArray_FailsQc()
        {
            var (result, _) = Analyze(new InMemoryCameraManager { ImageBytes = Enumerable.Repeat((byte)210, 1280 * 960).ToArray() });

            Assert.Equal(QcResult.Failed, result.AutomaticQcResult);
        }

        [Fact]
        public void Accumulation_GivesBlackPixelsTheHighestValue()
        {
            var frame = Enumerable.Repeat((byte)210, 1280 * 960).ToArray();
            frame[0] = 0;

            var pixels = new AccumulatedImageReader(NullLogger<AccumulatedImageReader>.Instance, new InMemoryCameraManager { ImageBytes = frame })
                .ReadImage(new AccumulatedImageReaderSettings { Width = 2, Height = 1, Exposure = 1500, NumberOfImages = 256 }).AccumulatedPixels;

            Assert.Equal(new[] { 255 * 256, 45 * 256 }, pixels.Select(x => (int)x));
        }

        [Fact]
        public async Task FindDefinition_FindsTheSampleArraysDefinition()
        {
            var definition = await new Definitions().FindDefinition("02");

            Assert.StartsWith("02", definition.Name);
            Assert.All(new[] { "GD1", "GD2", "GD3", "GD4", "tIgE" }, name => Assert.NotNull(definition.FindSpot(name)));
            Assert.Contains(definition.Spots, x => x.Type == "M" && x.CommonName != null && x.TissueDetail != null);
        }
    }
}
