/*
 * Searches for the exposure that best matches a calibration barcode's expected values, using a
 * coarse-to-fine sweep. The constructor builds the analysis chain (QC factory, background
 * statistics, AnalysisService) that ExposureCalibrationService needs. TakeImagesAndCalculateValues
 * then loops: TakePictures captures one accumulated image per exposure in a window, the service
 * computes values for them, and the best exposure so far re-centres a narrower window. It returns
 * every distinct exposure measured, for use in reports such as the calibration PDF.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;
using Garsania.Analysis;
using Garsania.Analysis.Analysis;
using Garsania.Analysis.Calibration.Edges;
using Garsania.Analysis.Calibration.Exposure;
using Garsania.Pylon;
using Garsania.Analysis.Qc;
using Garsania.Settings;

namespace Garsania.Calibration
{
    public class ExposureCalibrationServiceWrapper
    {
        private readonly IAppSettings _appSettings;
        private readonly ExposureCalibrationService _exposureCalibration;
        private readonly ILogger _logger;

        /// <summary>
        /// All services are built once here and reused for every call on this instance.
        /// </summary>
        public ExposureCalibrationServiceWrapper(IAppSettings appSettings)
        {
            _appSettings = appSettings;
            _logger = LogManager.GetLogger("ExposureCalibrationServiceWrapper");

            var qcServiceFactory = new QcServiceFactory(
                new Logger<IQcService>(),
                new BackgroundStatisticsService(new Logger<BackgroundStatisticsService>()));
            var garsaniaAnalysisService = new AnalysisService(
                new Logger<AnalysisService>(),
                new GarsaniaDefinitionsProvider(appSettings),
                qcServiceFactory
            );

            _exposureCalibration = new ExposureCalibrationService(
                new Logger<ExposureCalibrationService>(),
                garsaniaAnalysisService
            );
        }

        public ExposureExpectedValues ParseBarcode(string barcode)
        {
            return _exposureCalibration.ParseBarcode(barcode);
        }

        public List<ExposureValues> TakeImagesAndCalculateValues(
            ICameraManager camera,
            string barcode,
            EdgesResult edges,
            ExposureExpectedValues expectedValues)
        {
            // With steps 512, 128, 32, 8 and 2 the loop runs five times and stops when the step
            // becomes 0. Pass 1 covers 500, 1012, 1524, 2036, 2548 and 3060 (the next value, 3572,
            // is beyond 3500). Each later pass covers the best exposure plus or minus the previous
            // step, at a quarter of that step, which is 9 exposures.
            var startExposure = 500;
            var endExposure = 3500;
            var stepExposure = 512;
            var allValues = new List<ExposureValues>();
            while (stepExposure >= 2)
            {
                // Wait a moment before every run since we calculate values multiple times
                Program.Sleep(_appSettings.ImageXplorerCalibrationSlowdownMs);

                var images = TakePictures(camera, edges, startExposure, endExposure, stepExposure);
                var values = _exposureCalibration.CalculateValues(barcode, images, edges.Width, edges.Height);

                foreach (var value in values)
                {
                    // Exposures already measured in an earlier pass are skipped, so the first
                    // value for each exposure is kept. For example, best 1524 in pass 1 gives 1012
                    // to 2036 in pass 2, and 1012, 1524 and 2036 are not added again.
                    if (allValues.All(x => x.Exposure != value.Exposure))
                    {
                        allValues.Add(value);
                    }
                }

                // The optimum is chosen over all values gathered so far, not only the current
                // pass, so a later pass cannot lose an earlier better result.
                var result = ExposureResult.FindOptimalExposureByDeviation(allValues, expectedValues);
                _logger.Info($"Best exposure identified near {result.Values.Exposure}.");

                var optimalExposureRegression = ExposureResult.FindLinearRegression(result);
                _logger.Trace($"The linear regression (x = column, y = average value) at this exposure is {optimalExposureRegression}.");

                // The new window is centred on the best exposure and spans the current step on
                // each side before the step is divided by 4.
                startExposure = result.Values.Exposure - stepExposure;
                endExposure = result.Values.Exposure + stepExposure;

                stepExposure /= 4;
            }

            return allValues;
        }

        /// <summary>
        /// Returns accumulated pixels keyed by exposure, cropped to the edges rectangle. Each
        /// exposure waits for the configured slowdown first.
        /// </summary>
        private IDictionary<int, ushort[]> TakePictures(
            ICameraManager camera,
            EdgesResult edges,
            int startExposure,
            int endExposure,
            int stepExposure)
        {
            // Throws if the camera is not available, which ends the whole sweep in
            // TakeImagesAndCalculateValues.
            if (camera.IsCameraAvailable() != CameraAvailableResult.Available)
            {
                _logger.Warn("Camera not available.");

                throw new Exception("Camera not available.");
            }

            _logger.Info($"Reading test images with exposure {startExposure}-{endExposure} (increment: {stepExposure}) ...");

            var allImages = new Dictionary<int, ushort[]>();
            for (var exposure = startExposure; exposure <= endExposure; exposure += stepExposure)
            {
                _logger.Trace($"Taking image with exposure '{exposure}' ...");

                Program.Sleep(_appSettings.ImageXplorerCalibrationSlowdownMs);
                var imageReader = new AccumulatedImageReader(new Logger<AccumulatedImageReader>(), camera);
                // Each exposure accumulates 256 frames over the edges region, and no single frame
                // is written to disk.
                var imageResult = imageReader.ReadImage(new AccumulatedImageReaderSettings
                {
                    Width = edges.Width,
                    Height = edges.Height,
                    OffsetX = edges.X,
                    OffsetY = edges.Y,
                    Exposure = exposure,
                    NumberOfImages = 256,
                    StoreImagesPath = null
                });
                allImages[exposure] = imageResult.AccumulatedPixels;

                using var lastImage = Analysis.ImageConverter.ConvertToBitmap(imageResult.AccumulatedPixels, edges.Width,
                    edges.Height);

                // The same file name is used for every exposure, so only the image of the last
                // exposure taken remains in the log directory.
                lastImage.Save(System.IO.Path.Combine(_appSettings.LogDirectoryPath, "test_exposure_last.bmp"),
                    System.Drawing.Imaging.ImageFormat.Bmp);
            }

            return allImages;
        }
    }
}
