/*
 * Exercises the camera-to-analysis chain with InMemoryCameraManager. The tests cover reading a
 * barcode from a frame, summing many frames into 16-bit pixels, and running the full analysis on a
 * frame with no array. They also cover background statistics inside a crop, gray writes into a
 * locked 24-bit bitmap, barcode validation, and definition lookup, including a retry after a
 * failed load. Definitions loads no additional definitions, so lookups rely on the embedded ones.
 * FailingOnceDefinitions throws on its first load only.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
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
    using LockBitmap = Garsania.Analysis.Analysis.LockBitmap;

    public class CameraTests
    {
        /// <summary>
        /// The barcode that the in-memory camera's default frame yields. BarcodeService must read
        /// exactly this string from the frame, and Analyze also uses it to correct the capture
        /// window and pick the definition.
        /// </summary>
        private const string SampleBarcode = "02SMP00131122035EST0030;01200;0120;03000;0360;07500;1100;22000;3300;40000;20;6;1000EST";

        internal class Definitions : EmbeddedDefinitionsProvider
        {
            /// <summary>
            /// Returning null still lets FindDefinition find the "02" definition, as the last test
            /// shows.
            /// </summary>
            public override Task<IList<Definition>> LoadAdditionalDefinitions() => Task.FromResult<IList<Definition>>(null);
        }

        /// <summary>
        /// A custom definition that cannot be read at the first load, and is mended before the next.
        /// </summary>
        private class FailingOnceDefinitions : Definitions
        {
            private bool _failed;

            public override Task<IList<Definition>> LoadAdditionalDefinitions()
            {
                if (_failed) return base.LoadAdditionalDefinitions();
                // The flag is set before throwing, so the next call falls through to the base and
                // returns normally.
                _failed = true;
                throw new IOException("custom definition unreadable");
            }
        }

        /// <summary>
        /// Capture with the default image settings as GarsaniaImageReader takes it, then the analysis
        /// steps in the order AnalyzeService.Analyze runs them.
        /// </summary>
        private static (AnalysisResult Result, Calibration Capture) Analyze(ICameraManager camera)
        {
            // ApplyCorrection with the barcode yields the capture window and exposure. The same
            // width and height are then handed to ApplyDefinition.
            var capture = new Calibration(440, 320, 630, 320, 1500).ApplyCorrection(SampleBarcode);
            var pixels = new AccumulatedImageReader(NullLogger<AccumulatedImageReader>.Instance, camera).ReadImage(new AccumulatedImageReaderSettings
            {
                OffsetX = capture.OffsetX, OffsetY = capture.OffsetY, Width = capture.Width, Height = capture.Height,
                Exposure = capture.Exposure, NumberOfImages = 256,
            }).AccumulatedPixels;
            var analysis = new AnalysisService(NullLogger<AnalysisService>.Instance, new Definitions(),
                new QcServiceFactory(NullLogger<IQcService>.Instance, new BackgroundStatisticsService(NullLogger<BackgroundStatisticsService>.Instance)));

            // ApplyDefinition is asynchronous; the helper blocks on it because it is synchronous
            // itself.
            var result = analysis.ApplyDefinition(pixels, capture.Width, capture.Height, SampleBarcode, null).GetAwaiter().GetResult();
            // These return values are not used, so the steps act on result itself and run one
            // after another in this sequence.
            GridExtensions.FindGrid(result);
            FeatureExtensions.AlignFeatures(result);
            ImageExtensions.CropImage(result);
            analysis.ReQuantify(result);
            return (result, capture);
        }

        [Fact]
        public void InMemoryCamerasFrame_GivesTheBarcode()
        {
            // A 1280 x 960 read matches the frame size that other tests fill ImageBytes with.
            var image = new BarcodeReader(NullLogger<BarcodeReader>.Instance, new InMemoryCameraManager())
                .ReadImage(new BarcodeReaderSettings { Width = 1280, Height = 960, Exposure = 3000 });

            Assert.Equal(SampleBarcode, new BarcodeService(NullLogger<BarcodeService>.Instance).GetBarcode(image.Pixels, 1280, 960));
        }

        [Fact]
        public void FrameWithoutArray_FailsQc()
        {
            // Every byte is 210, so the frame holds a flat field with no array, and automatic QC
            // must report Failed.
            var (result, _) = Analyze(new InMemoryCameraManager { ImageBytes = Enumerable.Repeat((byte)210, 1280 * 960).ToArray() });

            Assert.Equal(QcResult.Failed, result.AutomaticQcResult);
        }

        [Fact]
        public void BackgroundStatistics_StaysInTheCropAndGivesTheStandardDeviation()
        {
            // Original 20 x 20, crop its left half: rows alternate 100 and 110 inside the crop, 5000
            // outside. The spot covers the sampled pixel of rows 8 and 9 up to the crop's right edge.
            var pixels = Enumerable.Range(0, 400).Select(p => (ushort)(p % 20 >= 10 ? 5000 : p / 20 % 2 == 0 ? 100 : 110)).ToArray();

            var result = new BackgroundStatisticsService(NullLogger<BackgroundStatisticsService>.Instance).Calculate(new BackgroundStatisticsService.BackgroundStatisticsParameter
            {
                CroppedSize = new RectangleF(0, 0, 10, 20), OriginalPixels = pixels, OriginalWidth = 20, ScalingFactor = 1,
                Spots = new List<AnalysisResultSpot> { new AnalysisResultSpot { X = 9, Y = 9, Size = 2 } },
            });

            // A maximum of 110 shows that the 5000-valued columns outside the crop never reach the
            // statistics. The expected deviation fits eight samples, four at 100 and four at 110,
            // with mean 105 and each deviating by 5. That gives a sample variance of 8 * 25 / 7,
            // dividing by n - 1.
            Assert.Equal(110, result.BackgroundMax);
            Assert.Equal(Math.Sqrt(8 * 25 / 7d), result.BackgroundStandardDeviation, 6);
        }

        [Fact]
        public void LockBitmap_SetsTheGrayOfA24BitPixel()
        {
            using (var bitmap = new Bitmap(4, 1, PixelFormat.Format24bppRgb))
            {
                var locked = new LockBitmap(bitmap);
                locked.LockBits();

                // A 24-bit pixel spans three bytes. Setting gray 200 at x = 1 while x = 0 still
                // reads 0 checks that the write lands on the second pixel only.
                locked.SetPixel8BitGray(1, 0, 200);

                Assert.Equal(200, locked.GetPixel8BitGray(1, 0));
                Assert.Equal(0, locked.GetPixel8BitGray(0, 0));
            }
        }

        [Fact]
        public async Task FindDefinition_AfterAFailedLoad_LoadsAgain()
        {
            var definitions = new FailingOnceDefinitions();
            // The first lookup surfaces the IOException thrown by the failing load.
            await Assert.ThrowsAsync<IOException>(() => definitions.FindDefinition("02"));

            // This task is not awaited at once. WhenAny against a 10-second delay checks that the
            // lookup completes, rather than staying stuck after the failed first load.
            var second = definitions.FindDefinition("02");

            Assert.Same(second, await Task.WhenAny(second, Task.Delay(10000)));
            Assert.StartsWith("02", (await second).Name);
        }

        [Fact]
        public void ValidateBarcode_EmptyOrShort_GivesTheLengthError()
        {
            var service = new BarcodeService(NullLogger<BarcodeService>.Instance);

            // A null barcode gives only NoBarcodeDetected, and an eight-character one gives only
            // BarcodeTooShort. Comparing whole arrays proves that exactly one error is returned in
            // each case.
            Assert.Equal(new[] { AnalysisError.NoBarcodeDetected }, service.ValidateBarcode(null, null, true));
            Assert.Equal(new[] { AnalysisError.BarcodeTooShort }, service.ValidateBarcode("02SMP001", null, true));
        }

        [Fact]
        public void Accumulation_GivesBlackPixelsTheHighestValue()
        {
            var frame = Enumerable.Repeat((byte)210, 1280 * 960).ToArray();
            // The first byte is made black and the rest stay at 210. A 2 x 1 read covers the first
            // two bytes.
            frame[0] = 0;

            var pixels = new AccumulatedImageReader(NullLogger<AccumulatedImageReader>.Instance, new InMemoryCameraManager { ImageBytes = frame })
                .ReadImage(new AccumulatedImageReaderSettings { Width = 2, Height = 1, Exposure = 1500, NumberOfImages = 256 }).AccumulatedPixels;

            // Each frame adds 255 minus the byte. Black gives 255 * 256 = 65280, and 210 gives 45
            // * 256 = 11520. With 256 frames the largest sum still fits in a ushort.
            Assert.Equal(new[] { 255 * 256, 45 * 256 }, pixels.Select(x => (int)x));
        }

        [Fact]
        public async Task FindDefinition_FindsTheSampleArraysDefinition()
        {
            var definition = await new Definitions().FindDefinition("02");

            Assert.StartsWith("02", definition.Name);
            // The guide dots and tIgE must be findable by name. At least one spot must be of type
            // "M" with both a common name and a tissue detail.
            Assert.All(new[] { "GD1", "GD2", "GD3", "GD4", "tIgE" }, name => Assert.NotNull(definition.FindSpot(name)));
            Assert.Contains(definition.Spots, x => x.Type == "M" && x.CommonName != null && x.TissueDetail != null);
        }
    }
}
