/*
 * Runs one measurement through image analysis. It reads a camera image into the measurement,
 * applies a definition chosen by calibration string or barcode, then finds the grid, aligns
 * features, crops, re-quantifies, maps the result back onto the measurement and logs background
 * statistics. Progress goes to the callback at fixed percentages from 10 to 100. With no camera
 * available, the measurement comes back unchanged after the 10% report. Any exception is logged
 * and yields null.
 */
using System;
using Microsoft.Extensions.Logging;
using NLog;
using Garsania.Analysis;
using Garsania.Analysis.Analysis;
using Garsania.Analysis.Definitions;
using Garsania.Analysis.Qc;
using Garsania.Camera;
using Garsania.Data;
using Garsania.Pylon;
using Garsania.Settings;

namespace Garsania
{
    public class AnalyzeService
    {
        private readonly NLog.ILogger _logger = LogManager.GetLogger("AnalyzeService");

        /// <summary>
        /// Blocks the calling thread on the asynchronous definition step through
        /// GetAwaiter().GetResult(). Callers get one of three outcomes: the analysed measurement,
        /// the unchanged input when no camera is available (progress stops at 10), or null on
        /// failure.
        /// </summary>
        public MeasurementResult Analyze(MeasurementResult measurement, IAppSettings appSettings, Action<int> reportProgressCallback)
        {
            try
            {
                reportProgressCallback(10);

                var qcServiceFactory = new QcServiceFactory(
                    new Logger<IQcService>(),
                    new BackgroundStatisticsService(new Logger<BackgroundStatisticsService>())
                );

                var analysisService = new AnalysisService(new Logger<AnalysisService>(),
                    new GarsaniaDefinitionsProvider(appSettings), qcServiceFactory);
                var cameraManager = Program.GetCameraManager(false);
                if (cameraManager.IsCameraAvailable() == CameraAvailableResult.Available)
                {
                    new GarsaniaImageReader().ReadImage(cameraManager, measurement, appSettings.LogDirectoryPath);

                    // The calibration string of an existing analysis result takes precedence. The
                    // barcode is used only when there is no result or its calibration string is
                    // null.
                    measurement.AnalysisResult =
                        analysisService.ApplyDefinition(measurement.originalPixels, measurement.originalSize.Width,
                            measurement.originalSize.Height, measurement?.AnalysisResult?.CalibrationString ?? measurement.Barcode, null).GetAwaiter().GetResult();
                }
                else
                {
                    return measurement;
                }

                reportProgressCallback(30);

                // Each following step works on the same AnalysisResult object in this fixed
                // sequence before the result is mapped onto the measurement.
                GridExtensions.FindGrid(measurement.AnalysisResult);

                reportProgressCallback(35);

                FeatureExtensions.AlignFeatures(measurement.AnalysisResult);

                reportProgressCallback(50);

                ImageExtensions.CropImage(measurement.AnalysisResult);

                reportProgressCallback(55);

                analysisService.ReQuantify(measurement.AnalysisResult);

                new AnalysisResultMapper().Map(measurement.AnalysisResult, measurement);

                var backgroundStatistics = new BackgroundStatisticsService(new Logger<BackgroundStatisticsService>());
                // The statistics are only computed and logged here; nothing from them is stored on
                // the measurement.
                var backgroundStatisticsResult = backgroundStatistics.Calculate(measurement.AnalysisResult);
                backgroundStatistics.LogResult(backgroundStatisticsResult);

                reportProgressCallback(99);
                measurement.TestingDate = DateTime.Now;
                reportProgressCallback(100);

                return measurement;
            }
            catch (Exception e)
            {
                // Only the message goes to the error log; the full exception text with stack trace
                // is written at Trace level.
                _logger.Error("Error during creating new measurement: " + e.Message);
                _logger.Trace(e.ToString());
                return null;
            }
        }
    }
}
