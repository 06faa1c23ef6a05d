/*
 * Judges a version-2 measurement as pass or fail without scoring: each of the four guide dots must
 * pass CheckGuideDot, and then the average background must lie strictly between 6000 and 16000.
 * Total IgE, guide-dot signal-to-noise and curve correction are only written to the trace log.
 * Every path writes AutomaticQcResult.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Extensions.Logging;
using Garsania.Analysis.Analysis;

namespace Garsania.Analysis.Qc
{
    public class Alex02QcService : IQcService
    {
        private readonly ILogger<IQcService> _logger;
        private readonly BackgroundStatisticsService _backgroundStatistics;

        public Alex02QcService(ILogger<IQcService> logger, BackgroundStatisticsService backgroundStatistics)
        {
            _logger = logger;
            _backgroundStatistics = backgroundStatistics;
        }

        public void PerformQc(AnalysisResult measurement)
        {
            // ALEX v2 QC:
            // All 4 guide dots
            // must exist exactly once
            // must not be marked as bad
            // intensity must be > 6000
            measurement.Spots.TryFindSpot(SpotTypes.Gd1, out var gd1Spot);
            measurement.Spots.TryFindSpot(SpotTypes.Gd2, out var gd2Spot);
            measurement.Spots.TryFindSpot(SpotTypes.Gd3, out var gd3Spot);
            measurement.Spots.TryFindSpot(SpotTypes.Gd4, out var gd4Spot);
            measurement.Spots.TryFindSpot(SpotTypes.TotalIge, out var tIgeSpot);
            // A spot that is not found prints as "-", and numbers use the invariant culture so the
            // log reads the same under any machine locale.
            _logger.LogTrace($"These are the values used for QC (ALEX v2): " +
                             $"Curve Correction={measurement.CurveCorrectionQc}, " + 
                             $"tIgE=" + (tIgeSpot == null ? "-" : tIgeSpot.Value.ToString(CultureInfo.InvariantCulture)) + ", " +
                             $"GD1=" + (gd1Spot == null ? "-" : gd1Spot.Value.ToString(CultureInfo.InvariantCulture) + " (SNR=" + gd1Spot.Snr.ToString(CultureInfo.InvariantCulture) + ")") + ", " +
                             $"GD2=" + (gd2Spot == null ? "-" : gd2Spot.Value.ToString(CultureInfo.InvariantCulture) + " (SNR=" + gd2Spot.Snr.ToString(CultureInfo.InvariantCulture) + ")") + ", " +
                             $"GD3=" + (gd3Spot == null ? "-" : gd3Spot.Value.ToString(CultureInfo.InvariantCulture) + " (SNR=" + gd3Spot.Snr.ToString(CultureInfo.InvariantCulture) + ")") + ", " +
                             $"GD4=" + (gd4Spot == null ? "-" : gd4Spot.Value.ToString(CultureInfo.InvariantCulture) + " (SNR=" + gd4Spot.Snr.ToString(CultureInfo.InvariantCulture) + ")"));
            // The || chain stops at the first failing dot, so later dots are neither checked nor
            // logged, and only the first failure reason appears.
            if (!CheckGuideDot(measurement.Spots, SpotTypes.Gd1) ||
                !CheckGuideDot(measurement.Spots, SpotTypes.Gd2) ||
                !CheckGuideDot(measurement.Spots, SpotTypes.Gd3) ||
                !CheckGuideDot(measurement.Spots, SpotTypes.Gd4))
            {
                measurement.AutomaticQcResult = QcResult.Failed;
            }
            else
            {
                // Check background
                measurement.AutomaticQcResult = QcResult.Ok;
                // The Ok set just above stands only if the background passes; a null result fails,
                // because no average exists to compare.
                var background = _backgroundStatistics.Calculate(measurement);
                // Both bounds are exclusive: averages of exactly 6000 or 16000 fail, while 6001
                // and 15999 pass.
                if (background == null)
                {
                    _logger.LogTrace("QC (ALEX v2) failed, because no background can be calculated.");
                    measurement.AutomaticQcResult = QcResult.Failed;
                }
                else if (background.BackgroundAverage <= 6000)
                {
                    _logger.LogTrace($"QC (ALEX v2) failed, because background is too low (average={background.BackgroundAverage}).");
                    measurement.AutomaticQcResult = QcResult.Failed;
                }
                else if (background.BackgroundAverage >= 16000)
                {
                    _logger.LogTrace($"QC (ALEX v2) failed, because background is too high (average={background.BackgroundAverage}).");
                    measurement.AutomaticQcResult = QcResult.Failed;
                }
                else
                {
                    _logger.LogTrace("QC (ALEX v2) succeeded.");
                }
            }
        }

        /// <summary>
        /// The checks run in a fixed order, so a dot that is both duplicated and flagged Bad is
        /// reported as bad rather than as duplicated.
        /// </summary>
        private bool CheckGuideDot(IList<AnalysisResultSpot> spots, SpotTypes type)
        {
            // All spots whose GetSpotType matches are collected, so duplicates can be detected
            // rather than only the first being taken.
            var gdSpots = spots.Where(x => x.GetSpotType() == type).ToList();

            if (gdSpots.Count <= 0)
            {
                _logger.LogTrace($"QC (ALEX v2) failed, because spot {type} is missing.");
                return false;
            }

            if (gdSpots.Any(x => x.Flag == FeatureFlag.Bad))
            {
                _logger.LogTrace($"QC (ALEX v2) failed, because spot {type} is set to bad.");
                return false;
            }

            if (gdSpots.Count > 1)
            {
                _logger.LogTrace($"QC (ALEX v2) failed, because spot {type} exists more than once.");
                return false;
            }

            // Single cannot throw here because the earlier checks leave exactly one spot; the
            // value must exceed 6000, so 6000 itself fails.
            if (gdSpots.Single().Value <= 6000)
            {
                _logger.LogTrace($"QC (ALEX v2) failed, because spot {type} has value {gdSpots.Single().Value}.");
                return false;
            }

            return true;
        }
    }
}
