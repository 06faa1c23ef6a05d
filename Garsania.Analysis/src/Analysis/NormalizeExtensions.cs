/*
 * Turns each spot's raw Value into a CalibratedValue through a three-segment piecewise linear
 * curve built from the IgE calibrator points. It flags weak signals with Warning, then recomputes
 * the total IgE spots with their own formulas. Calibrator entries 0–4 are the curve points, with Y
 * scaled by entry 6's X. Entries 5 and 6 also supply the total IgE coefficients, so at least seven
 * entries are required.
 */
using System.Drawing;
using System.Linq;
using Microsoft.Extensions.Logging;

namespace Garsania.Analysis.Analysis
{
	public static class NormalizeExtensions
	{
		public static void NormalizeData(this AnalysisResult measurement, ILogger<AnalysisService> logger, PointF[] customIgeCalibrators = null)
		{
			// A calibration string starting with "30" skips normalization entirely, and the spots
			// keep whatever CalibratedValue they already had.
			if ((measurement.CalibrationString ?? string.Empty).StartsWith("30"))
			{
				return;
			}

			var lrNeg = new LinearRegression();
			var lrLow = new LinearRegression();
			var lrHigh = new LinearRegression();

			// Custom calibrators, when given, fully replace the measurement's own; an empty array
			// is treated the same as a missing one.
			var igeCalibrators = customIgeCalibrators ?? measurement.IgeCalibrators;

			if (igeCalibrators == null || !igeCalibrators.Any())
			{
				logger.LogWarning("Normalization failed, because IgE calibrators are missing.");
				return;
			}

			// lrNeg fits points 0–2, lrLow fits points 2–3 and lrHigh fits points 3–4. The
			// two-point fits pass exactly through their points, and the segments share endpoints,
			// so the curve is continuous at sigLow and sigHigh.
			lrNeg.AddValues(igeCalibrators[0].X, igeCalibrators[0].Y * igeCalibrators[6].X);
			lrNeg.AddValues(igeCalibrators[1].X, igeCalibrators[1].Y * igeCalibrators[6].X);
			lrNeg.AddValues(igeCalibrators[2].X, igeCalibrators[2].Y * igeCalibrators[6].X);

			lrLow.AddValues(igeCalibrators[2].X, igeCalibrators[2].Y * igeCalibrators[6].X);
			float sigLow = igeCalibrators[2].Y * igeCalibrators[6].X;
			lrLow.AddValues(igeCalibrators[3].X, igeCalibrators[3].Y * igeCalibrators[6].X);
			lrHigh.AddValues(igeCalibrators[3].X, igeCalibrators[3].Y * igeCalibrators[6].X);
			float sigHigh = igeCalibrators[3].Y * igeCalibrators[6].X;
			lrHigh.AddValues(igeCalibrators[4].X, igeCalibrators[4].Y * igeCalibrators[6].X);

			lrNeg.Calculate();
			lrLow.Calculate();
			lrHigh.Calculate();

			// Only the three-point fit can deviate from a straight line, so its R is the stored
			// quality measure.
			measurement.CurveCorrectionQc = lrNeg.R;

			foreach (var spot in measurement.Spots)
			{
				// Each branch inverts its line as (Value − A) / B and clamps negatives to 0.
				// Example: Value 50, A 10, B 20 gives 2.
				if (spot.Value <= sigLow)
				{
					spot.CalibratedValue = System.Math.Max((spot.Value - lrNeg.A) / lrNeg.B, 0);
				}
				else if (spot.Value <= sigHigh)
				{
					spot.CalibratedValue = System.Math.Max((spot.Value - lrLow.A) / lrLow.B, 0);
				}
				else
				{
					spot.CalibratedValue = System.Math.Max((spot.Value - lrHigh.A) / lrHigh.B, 0);
				}

				// A zero raw value is forced to 0 even when the segment's intercept would give a
				// positive result.
				if (spot.Value == 0)
				{
					spot.CalibratedValue = 0;
				}

				// values are going to be rounded to 2 decimals
				spot.CalibratedValue = System.Math.Round(spot.CalibratedValue, 2);

				// The test uses the already rounded value, and operator-set Good or Bad flags are
				// never overwritten.
				if (spot.Snr < 5.5 && spot.CalibratedValue > 0.3)
				{
					if (spot.Flag != FeatureFlag.Good && spot.Flag != FeatureFlag.Bad)
					{
						spot.Flag = FeatureFlag.Warning;
					}
				}
			}

			// Runs after the loop, so the tIgE fallback sum sees final rounded values; total IgE
			// spots also went through the loop and are overwritten here.
			NormalizeTotalIgeAlex1(measurement, igeCalibrators);
			NormalizeTotalIgeAlex2(measurement, logger, igeCalibrators);
		}

		private static void NormalizeTotalIgeAlex1(AnalysisResult measurement, PointF[] igeCalibrators)
		{
			AnalysisResultSpot spot1 = measurement.Spots.FirstOrDefault(x => x.FeatureName == "tIgE1");
			AnalysisResultSpot spot2 = measurement.Spots.FirstOrDefault(x => x.FeatureName == "tIgE2");

			if (spot1 == null || spot2 == null)
			{
				return;
			}

			// Both spots get the same value, exp((Value1 + Value2 + entry5.Y) / entry5.X),
			// computed from their raw Values.
			spot1.CalibratedValue = System.Math.Exp((spot1.Value + spot2.Value + igeCalibrators[5].Y) / igeCalibrators[5].X);
			spot2.CalibratedValue = System.Math.Exp((spot1.Value + spot2.Value + igeCalibrators[5].Y) / igeCalibrators[5].X);

			// ROUND result
			spot1.CalibratedValue = System.Math.Round(spot1.CalibratedValue, 0); // round to 0
			spot2.CalibratedValue = System.Math.Round(spot2.CalibratedValue, 0); // round to 0
		}

		private static void NormalizeTotalIgeAlex2(AnalysisResult measurement, ILogger<AnalysisService> logger, PointF[] igeCalibrators)
		{
			AnalysisResultSpot spot = measurement.Spots.FirstOrDefault(x => x.FeatureName == "tIgE");

			if (spot == null)
			{
				return;
			}

			// Quadratic coefficients are stored scaled in the calibrators and divided back here.
			var a = igeCalibrators[5].X / 100000000.0d;
			var b = igeCalibrators[5].Y / 1000.0d;
			var c = igeCalibrators[6].Y / 1000.0d;

			spot.CalibratedValue = (a * System.Math.Pow(spot.Value, 2)) + (b * spot.Value) + c;

			// ROUND result
			spot.CalibratedValue = System.Math.Round(spot.CalibratedValue, 0); // round to 0

			spot.CalibratedValue = System.Math.Max(0, spot.CalibratedValue);

			logger.LogTrace($"Total IgE (tIgE) normalized by calculating {a}x²+{b}x+{c} (x={spot.Value}), which results in {spot.CalibratedValue}.");

			// For results at or below 50, the value is replaced by the sum of calibrated values
			// above 0.3, excluding the listed spot groups.
			if (spot.CalibratedValue <= 50.0)
			{
				var toSum = measurement.Spots
					.Where(x => x.CalibratedValue > 0.3 && !x.IsSpotGroup(
						SpotTypeGroups.GuideDots,
						SpotTypeGroups.IgeSpots,
						SpotTypeGroups.ResearchSpots,
						SpotTypeGroups.WaterSpots))
					.ToList();
				spot.CalibratedValue = toSum.Sum(x => x.CalibratedValue);

				logger.LogTrace($"Total IgE was <= 50, so it was replaced with the sum of {toSum.Count} spots with a sIgE > 0.3, which results in {spot.CalibratedValue}.");
			}
		}
	}
}
