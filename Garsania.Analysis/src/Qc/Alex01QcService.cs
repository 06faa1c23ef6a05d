/*
 * Scores a version-1 measurement by adding weighted points for each failed check on curve
 * correction, the five IgE standard spots and three guide dots. It then marks the measurement
 * Failed at 2 or more points and Ok otherwise. LastFailCount keeps the score of the most recent
 * call, so a shared instance reports only the latest measurement. Missing required spots fail the
 * measurement outright, calibration strings starting with "30" are skipped, and background
 * statistics are computed only for the trace log.
 */
using Microsoft.Extensions.Logging;
using Garsania.Analysis.Analysis;

namespace Garsania.Analysis.Qc
{
    public class Alex01QcService : IQcService
    {
        private readonly ILogger<IQcService> _logger;
        private readonly BackgroundStatisticsService _backgroundStatistics;

        public Alex01QcService(ILogger<IQcService> logger, BackgroundStatisticsService backgroundStatistics)
        {
            _logger = logger;
            _backgroundStatistics = backgroundStatistics;
        }

        /// <summary>
        /// Reset to 0 at the start of each PerformQc call; when the missing-spot check returns
        /// early, it still holds any curve-correction point.
        /// </summary>
        public int LastFailCount { get; private set; }

        public void PerformQc(AnalysisResult measurement)
        {
            LastFailCount = 0;

            // Skip barcodes that start with "30"
            if (measurement.CalibrationString.StartsWith("30"))
            {
                // Returns without setting AutomaticQcResult, so whatever value the measurement
                // already had is kept.
                return;
            }

            // Check if Curve Correction is smaller than 0.9. If so: count one QC failure.
            if (measurement.CurveCorrectionQc < 0.9)
            {
                LastFailCount++;
            }

            // All standard spots are here?
            if (!measurement.Spots.HasSpots(SpotTypes.IgeStd1, SpotTypes.IgeStd2, SpotTypes.IgeStd3, SpotTypes.IgeStd4, SpotTypes.IgeStd5, SpotTypes.Gd1, SpotTypes.Gd2, SpotTypes.Gd3))
            {
                // Fails without scoring the remaining checks, which need all eight spots to exist.
                measurement.AutomaticQcResult = QcResult.Failed;
                _logger.LogTrace("QC failed, because not all spots present that are required for QC.");
                return;
            }

            // These lookups are used without null checks because HasSpots above has confirmed that
            // each type is present.
            var ige1 = measurement.Spots.FindSpot(SpotTypes.IgeStd1);
            var ige2 = measurement.Spots.FindSpot(SpotTypes.IgeStd2);
            var ige3 = measurement.Spots.FindSpot(SpotTypes.IgeStd3);
            var ige4 = measurement.Spots.FindSpot(SpotTypes.IgeStd4);
            var ige5 = measurement.Spots.FindSpot(SpotTypes.IgeStd5);

            // The zero checks use CalibratedValue, while the ordering and ratio checks below use
            // Value. A zero IgE1 costs one point, and a zero IgE2 to IgE5 costs two each.
            if (ige1.CalibratedValue == 0)
            {
                _logger.LogTrace("QC failure, because IgE1 was 0.");
                LastFailCount++;
            }

            if (ige2.CalibratedValue == 0)
            {
                _logger.LogTrace("QC failure, because IgE2 was 0.");
                LastFailCount += 2;
            }

            if (ige3.CalibratedValue == 0)
            {
                _logger.LogTrace("QC failure, because IgE3 was 0.");
                LastFailCount += 2;
            }

            if (ige4.CalibratedValue == 0)
            {
                _logger.LogTrace("QC failure, because IgE4 was 0.");
                LastFailCount += 2;
            }

            if (ige5.CalibratedValue == 0)
            {
                _logger.LogTrace("QC failure, because IgE5 was 0.");
                LastFailCount += 2;
            }

            // Do some calculations - IgE assumptions:
            // IgE1 < IgE2 < IgE3 < IgE4 < IgE5
            // IgE1 > 0, IgE2 > 0, IgE3 > 0, IgE4 > 0
            // The ratio (IGE2/IGE1) + (IGE3/IGE2) + (IGE4/IGE3) + (IGE5/IGE4) is between 8 and 15

            if (ige1.Value >= ige2.Value)
            {
                _logger.LogTrace("QC failure, because IgE1 was >= IgE2.");
                LastFailCount++;
            }
            if (ige2.Value >= ige3.Value)
            {
                _logger.LogTrace("QC failure, because IgE2 was >= IgE3.");
                LastFailCount++;
            }
            if (ige3.Value >= ige4.Value)
            {
                _logger.LogTrace("QC failure, because IgE3 was >= IgE4.");
                LastFailCount++;
            }
            if (ige4.Value >= ige5.Value)
            {
                _logger.LogTrace("QC failure, because IgE4 was >= IgE5.");
                LastFailCount++;
            }

            double ratioSum = 0;
            // Only the four divisors are guarded; IgE5 appears only as a numerator, so a zero
            // there just lowers the sum.
            if (ige1.Value == 0 || ige2.Value == 0 || ige3.Value == 0 || ige4.Value == 0)
            {
                _logger.LogTrace("QC failure, because an IgE value was exactly 0.");
                LastFailCount++;
            }
            else
            {
                // Example: Values 10, 30, 90, 270 and 810 give four ratios of 3, summing to 12,
                // which is inside the accepted range of 8 to 15.
                ratioSum += (ige2.Value / ige1.Value);
                ratioSum += (ige3.Value / ige2.Value);
                ratioSum += (ige4.Value / ige3.Value);
                ratioSum += (ige5.Value / ige4.Value);
                if (ratioSum < 8)
                {
                    _logger.LogTrace("QC failure, because IgE ratio was < 8.");
                    LastFailCount++;
                }
                else if (ratioSum > 15)
                {
                    _logger.LogTrace("QC failure, because IgE ratio was > 12.");
                    LastFailCount++;
                }
            }

            // Do some calculations - GD
            // GD1 Value >= 3000 and GD1 SNR >= 10 (prio 3)
            // GD2 Value >= 3000 and GD2 SNR >= 10 (prio 2)
            // GD3 Value >= 3000 and GD3 SNR >= 10 (prio 2)
            var gd1 = measurement.Spots.FindSpot(SpotTypes.Gd1);
            var gd2 = measurement.Spots.FindSpot(SpotTypes.Gd2);
            var gd3 = measurement.Spots.FindSpot(SpotTypes.Gd3);

            // GD1 weighs 3, enough to fail the measurement on its own; GD2 and GD3 weigh 2 each,
            // which also reaches the failing score alone.
            if (gd1.Snr < 10 || gd1.Value < 3000)
            {
                _logger.LogTrace("QC failure, because GD1 SNR was < 10 or GD1 value was < 3000.");
                LastFailCount += 3;
            }

            if (gd2.Snr < 10 || gd2.Value < 3000)
            {
                _logger.LogTrace("QC failure, because GD2 SNR was < 10 or GD2 value was < 3000.");
                LastFailCount += 2;
            }

            if (gd3.Snr < 10 || gd3.Value < 3000)
            {
                _logger.LogTrace("QC failure, because GD3 SNR was < 10 or GD3 value was < 3000.");
                LastFailCount += 2;
            }

            // Example: a curve correction of 0.85 with every other check passing scores 1 and
            // stays Ok; one IgE order violation on top brings the score to 2, which fails.
            measurement.AutomaticQcResult = LastFailCount >= 2 ? QcResult.Failed : QcResult.Ok;
            _logger.LogTrace($"QC final result was {LastFailCount}, and should be less or equal than 2 for 'OK' result.");
            _logger.LogTrace("These are the values used for QC: " +
                              $"Curve Correction={measurement.CurveCorrectionQc}, " +
                              $"IgE1={ige1.Value}, " + 
                              $"IgE2={ige2.Value}, " + 
                              $"IgE3={ige3.Value}, " + 
                              $"IgE4={ige4.Value}, " + 
                              $"IgE5={ige5.Value}, " + 
                              $"IgE Ratio={ratioSum}, " + 
                              $"GD1 SNR={gd1.Snr}, GD1={gd1.Value}, " + 
                              $"GD2 SNR={gd2.Snr}, GD2={gd2.Value}, " + 
                              $"GD3 SNR={gd3.Snr}, GD3={gd3.Value}.");

            // Calculate may return null; its result is only logged and does not change
            // AutomaticQcResult.
            var backgroundStatistics = _backgroundStatistics.Calculate(measurement);
            if (backgroundStatistics != null)
            {
                _logger.LogTrace($"Background statistics is not part of ALEX v1 QC, but the average background would have been {backgroundStatistics.BackgroundAverage:N0}.");
            }
        }
    }
}
