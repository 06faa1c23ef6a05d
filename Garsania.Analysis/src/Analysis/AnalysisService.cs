using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Garsania.Analysis.Definitions;
using Garsania.Analysis.Qc;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

namespace Garsania.Analysis.Analysis
{
    /// <summary>
    /// Runs the chip pipeline: load the definition, read the calibration, find and align the grid,
    /// crop, then quantify and run QC.
    /// </summary>
    public class AnalysisService
    {
        private readonly ILogger<AnalysisService> _logger;
        private readonly IDefinitionsProvider _definitions;
        private readonly QcServiceFactory _qcServiceFactory;

        public AnalysisService(ILogger<AnalysisService> logger, IDefinitionsProvider definitions, QcServiceFactory qcServiceFactory)
        {
            _logger = logger;
            _definitions = definitions;
            _qcServiceFactory = qcServiceFactory;
        }

        /// <summary>
        ///     Runs the full analysis on the image.
        /// </summary>
        /// <param name="pixels">The image pixels.</param>
        /// <param name="width">The image width.</param>
        /// <param name="height">The image height.</param>
        /// <param name="calibrationString">The GA1 calibration string.</param>
        /// <returns>The <see cref="Task" />.</returns>
        public async Task<AnalysisResult> RunAnalysis(ushort[] pixels, int width, int height, string calibrationString)
        {
            // Errors from loading the definition or parsing the calibration stop the run before
            // grid finding.
            var result = await ApplyDefinition(pixels, width, height, calibrationString, null);
            if (result.Errors.Any())
            {
                return result;
            }

            var watch = new Stopwatch();
            watch.Start();
            result.FindGrid();
            _logger.LogTrace($"'FindGrid' took {watch.ElapsedMilliseconds}ms.");

            watch.Restart();
            result.AlignFeatures();
            _logger.LogTrace($"'AlignFeatures' took {watch.ElapsedMilliseconds}ms.");

            watch.Restart();
            result.CropImage();
            _logger.LogTrace($"'CropImage' took {watch.ElapsedMilliseconds}ms.");

            return ReQuantify(result);
        }

        /// <summary>
        /// Restores the detected spot positions and the uncropped image. Unless moveToZero is set,
        /// the spots are shifted so the array keeps the size it had before the reset.
        /// </summary>
        public AnalysisResult ResetGrid(AnalysisResult result, bool moveToZero)
        {
            var watch = new Stopwatch();
            watch.Start();

            var originalSize = result.CalculateArrayDimensions();

            // Reset x, y, size.
            foreach (var spot in result.Spots)
            {
                spot.X = spot.AutomaticallyDetectedX;
                spot.Y = spot.AutomaticallyDetectedY;
                spot.Size = spot.AutomaticallyDetectedSize;
                spot.Flag = FeatureFlag.NotSet;

                spot.SignalMean = 0;
                spot.SignalMedian = 0;
                spot.SignalPixels = 0;
                spot.SignalSd = 0;
                spot.NoiseMean = 0;
                spot.NoiseMedian = 0;
                spot.NoisePixels = 0;
                spot.NoiseSd = 0;
                spot.CalibratedValue = 0;
                spot.Value = 0;
            }

            var newSize = result.CalculateArrayDimensions();

            // Difference between the original size and the newly calculated size.
            var xDelta = (int)(originalSize.X - newSize.X);
            var yDelta = (int)(originalSize.Y - newSize.Y);
            if (!moveToZero)
            {
                // Apply the delta to all spots.
                result.MoveArray(xDelta, yDelta);
            }

            result.CroppedPixelsHeight = result.OriginalPixelsHeight;
            result.CroppedPixelsWidth = result.OriginalPixelsWidth;
            result.CroppedPixels = (ushort[])result.OriginalPixels?.Clone();
            result.Rotation = 0;

            // This repeats the clearing above, and also clears AutomaticQcResult.
            result.ResetResults();

            _logger.LogTrace($"'ResetArray' took {watch.ElapsedMilliseconds}ms.");

            return result;
        }

        /// <summary>
        ///     Applies the array definition to the image.
        /// </summary>
        /// <returns>The array.</returns>
        /// <param name="pixels">Pixels.</param>
        /// <param name="width">Width.</param>
        /// <param name="height">Height.</param>
        /// <param name="calibrationString">Calibration string.</param>
        /// <param name="definition">Definition.</param>
        public async Task<AnalysisResult> ApplyDefinition(ushort[] pixels, int width, int height,
            string calibrationString, Definition definition)
        {
            var watch = new Stopwatch();
            watch.Start();

            var result = new AnalysisResult
            {
                CalibrationString = calibrationString,
                CroppedPixelsHeight = height,
                CroppedPixelsWidth = width,
                CroppedPixels = pixels,
                OriginalPixels = pixels,
                OriginalPixelsHeight = height,
                OriginalPixelsWidth = width,
            };

            await ResetArrayDefinition(result, definition);
            if (result.Errors.Any())
            {
                return result;
            }

            // Calibration errors are recorded, but the result is still returned, and RunAnalysis
            // stops on them.
            ReadCalibration(result);

            // This check must match the one in ParseIgeCalibrators; only version 30 chips skip
            // both the rotation and the calibration parsing.
            if (!calibrationString.StartsWith("30"))
            {
                // The rows and columns in the array definition are defined for
                // machine 18, where the barcode is facing the top (this way, the
                // image data on the flash has to be rotated by 180°).
                // So if the chip belongs to another machine - it has a different
                // orientation, which we need to reverse. We simply rotate the
                // image and everything we already calculated (like x, y of
                // the spots) by 180°.
                result.RotateArray(180);
            }

            _logger.LogTrace($"'ApplyDefinitions' took {watch.ElapsedMilliseconds}ms.");

            return result;
        }

        /// <summary>
        /// Order matters. A first quantification pass feeds background subtraction, then the final
        /// pass runs on corrected data before normalization and QC. Any exception marks QC as
        /// failed instead of propagating.
        /// </summary>
        public AnalysisResult ReQuantify(AnalysisResult result)
        {
            var watch = new Stopwatch();
            watch.Start();

            try
            {
                result.QuantifyFeatures(true);
                result.SubtractBackground();
                // Calling ReadCalibration again appends any calibration errors a second time,
                // because Errors is only ever added to.
                ReadCalibration(result);
                result.QuantifyFeatures(false);
                result.NormalizeData(_logger);

                var qcService = _qcServiceFactory.GetQcService(result.CalibrationString);
                qcService.PerformQc(result);
            }
            catch (Exception e)
            {
                result.AutomaticQcResult = QcResult.Failed;
                _logger.LogWarning("Unable to quantify: " + e.Message + ".", e);
            }

            _logger.LogTrace($"'ReQuantify' took {watch.ElapsedMilliseconds}ms.");

            return result;
        }


        public async Task ResetArrayDefinition(AnalysisResult result, Definition definition)
        {
            var watch = new Stopwatch();
            watch.Start();

            if (string.IsNullOrWhiteSpace(result.CalibrationString))
            {
                _logger.LogWarning("Calibration string is null or empty.");
                result.Errors.Add(AnalysisError.CalibrationStringEmpty);
                return;
            }

            // The first two characters select the chip version, so a shorter string is refused.
            if (result.CalibrationString.Length < 2)
            {
                _logger.LogWarning("Calibration string is too short.");
                result.Errors.Add(AnalysisError.CalibrationStringInvalidLength);
                return;
            }

            var chipVersion = result.CalibrationString.Substring(0, 2);
            definition = definition ?? await _definitions.FindDefinition(chipVersion);
            if (definition == null)
            {
                _logger.LogWarning("No array definition found for version " + chipVersion + ".");
                result.Errors.Add(AnalysisError.NoArrayDefinitionFound);
                return;
            }

            _logger.LogTrace($"Using definition '{definition.Name}'.");

            // Definition coordinates are top-left corners; spots store their centres. For example,
            // X 100 with Size 21 gives 110, since integer division makes 21/2 equal 10. The
            // automatically detected values still hold the corner.
            result.Spots = definition.Spots.Select(x => new AnalysisResultSpot(x)
            {
                X = x.X + x.Size / 2,
                Y = x.Y + x.Size / 2,
            }).ToArray();

            _logger.LogTrace($"'ApplyArrayDefinition' took {watch.ElapsedMilliseconds}ms.");
        }

        public void ReadCalibration(AnalysisResult result)
        {
            var calibrators =
                ParseIgeCalibrators(result.CalibrationString, out var errors, _logger);
            result.Errors.AddRange(errors);
            result.IgeCalibrators = calibrators;
        }

        /// <summary>
        /// Returns null with an error for empty, malformed or unparsable strings, and null without
        /// an error for version 30 chips.
        /// </summary>
        public static PointF[] ParseIgeCalibrators(string calibrationString, out IList<AnalysisError> errors, ILogger<AnalysisService> logger)
        {
            errors = new List<AnalysisError>();
            if (string.IsNullOrWhiteSpace(calibrationString))
            {
                    logger.LogWarning("Calibration must not be empty.");
                errors.Add(AnalysisError.CalibrationStringEmpty);
                return null;
            }

            try
            {
                if (!calibrationString.StartsWith("30"))
                {
                    logger.LogTrace("Parsing calibration string ...");

                    // First try to read absolute calibration string direct from chip
                    var ideal = new PointF[7];

                    var estIndex = calibrationString.IndexOf("EST", 0, StringComparison.Ordinal);

                    if (estIndex == -1)
                    {
                        logger.LogWarning($"Unable to parse calibration {calibrationString}, because the starting EST marker cannot be found.");
                        errors.Add(AnalysisError.CalibrationStringEstMarkerMissing);
                        return null; // For Legacy Slides there is no ABS hence cannot be processed
                    }

                    // The calibration block is the text between the first two "EST" markers.
                    var estContent = calibrationString.Substring(estIndex + 3);

                    var estIndexEnd = estContent.IndexOf("EST", 0, StringComparison.Ordinal);
                    if (estIndexEnd == -1)
                    {
                        logger.LogWarning($"Unable to parse calibration {calibrationString}, because the ending EST marker cannot be found.");
                        errors.Add(AnalysisError.CalibrationStringEstMarkerMissing);
                        return null; // For Legacy Slides there is no ABS hence cannot be processed
                    }

                    estContent = estContent.Substring(0, estIndexEnd);
                    
                    var parameter = estContent.Split(';');

                    // The block must hold 13 or 14 semicolon-separated values; a trailing
                    // semicolon adds an empty value to the count.
                    if (parameter.Length != 13 && parameter.Length != 14)
                    {
                        logger.LogWarning($"Unable to parse calibration {calibrationString}, because it does not contain {parameter.Length} values.");
                        errors.Add(AnalysisError.CalibrationStringInvalidLength);
                        return null; // For Legacy Slides there is no ABS hence cannot be processed
                    }

                    // Pairs 0 to 4 take X scaled down by 100. Pair 5 is unscaled. Point 6 takes X
                    // scaled down by 1000, and its Y stays 0 unless a 14th value is present. For
                    // example, "2500" becomes 25.0 for X.
                    ideal[0].X = float.Parse(parameter[0], CultureInfo.InvariantCulture) / 100f;
                    ideal[0].Y = float.Parse(parameter[1], CultureInfo.InvariantCulture);

                    ideal[1].X = float.Parse(parameter[2], CultureInfo.InvariantCulture) / 100f;
                    ideal[1].Y = float.Parse(parameter[3], CultureInfo.InvariantCulture);

                    ideal[2].X = float.Parse(parameter[4], CultureInfo.InvariantCulture) / 100f;
                    ideal[2].Y = float.Parse(parameter[5], CultureInfo.InvariantCulture);

                    ideal[3].X = float.Parse(parameter[6], CultureInfo.InvariantCulture) / 100f;
                    ideal[3].Y = float.Parse(parameter[7], CultureInfo.InvariantCulture);

                    ideal[4].X = float.Parse(parameter[8], CultureInfo.InvariantCulture) / 100f;
                    ideal[4].Y = float.Parse(parameter[9], CultureInfo.InvariantCulture);

                    ideal[5].X = float.Parse(parameter[10], CultureInfo.InvariantCulture) / 1f;
                    ideal[5].Y = float.Parse(parameter[11], CultureInfo.InvariantCulture) / 1f;

                    ideal[6].X = float.Parse(parameter[12], CultureInfo.InvariantCulture) / 1000f;
                    if (parameter.Length >= 14)
                    {
                        ideal[6].Y = float.Parse(parameter[13], CultureInfo.InvariantCulture) / 1;
                    }

                    // Note: we do NOT check if this string is valid (e.g. the volume is never set correctly, especially not for the ABS chips) and just put it to the table.

                    return ideal;
                }
            }
            catch (Exception e)
            {
                logger.LogWarning("Calibration cannot be parsed: " + e.Message);
                errors.Add(AnalysisError.CalibrationStringCannotBeParsed);
                return null;
            }

            logger.LogTrace("Ignoring calibration because it's a version 30 chip.");
            return null; // return so that we continue working with default values for Mouse Chip (V30).
        }
    }
}
