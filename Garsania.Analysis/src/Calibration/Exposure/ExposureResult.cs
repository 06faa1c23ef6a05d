/*
 * Scores one exposure's measured spot values against the expected values, and picks the best
 * exposure from a set. Each deviation is the distance of measured/expected from 1, so over- and
 * under-reading count alike. FindOptimalExposureByDeviation ranks candidates by the mean deviation
 * of eleven groups. IsDeviationInRange judges the separate whole-chip sum deviation against the 2%
 * limit. FindLinearRegression fits the chosen exposure's group means.
 */
using Garsania.Analysis.Analysis;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Garsania.Analysis.Calibration.Exposure
{
	public class ExposureResult
	{
		public readonly ExposureValues Values;
		public readonly ExposureExpectedValues ExpectedValues;

		/// <summary>
		/// 2% max deviation.
		/// </summary>
		public const double MaxAllowedDeviation = 0.02;

		public ExposureResult(ExposureValues values, ExposureExpectedValues expectedValues)
		{
			Values = values;
			ExpectedValues = expectedValues;
		}

		/// <summary>
		/// Average() of an empty group throws InvalidOperationException, so these properties rely
		/// on every group being non-empty. An expected value of zero gives infinity or NaN.
		/// </summary>
		public double TopRowDeviation => Abs(Values.TopRow.Average() / ExpectedValues.TopRow);
		public double BottomRowDeviation => Abs(Values.BottomRow.Average() / ExpectedValues.BottomRow);
		public double Column1Deviation => Abs(Values.Column1.Average() / ExpectedValues.Column1);
		public double Column2Deviation => Abs(Values.Column2.Average() / ExpectedValues.Column2);
		public double Column3Deviation => Abs(Values.Column3.Average() / ExpectedValues.Column3);
		public double Column4Deviation => Abs(Values.Column4.Average() / ExpectedValues.Column4);
		public double Column5Deviation => Abs(Values.Column5.Average() / ExpectedValues.Column5);
		public double Column6Deviation => Abs(Values.Column6.Average() / ExpectedValues.Column6);
		public double Column7Deviation => Abs(Values.Column7.Average() / ExpectedValues.Column7);
		public double Column8Deviation => Abs(Values.Column8.Average() / ExpectedValues.Column8);
		public double Column9Deviation => Abs(Values.Column9.Average() / ExpectedValues.Column9);
		/// <summary>
		/// Column0 is not among the eleven terms averaged here, though it counts in OverallSum.
		/// </summary>
		public double AverageDeviation => new[] { TopRowDeviation, BottomRowDeviation, Column1Deviation, Column2Deviation, Column3Deviation, Column4Deviation,
			Column5Deviation, Column6Deviation, Column7Deviation, Column8Deviation, Column9Deviation }.Average();
		/// <summary>
		/// Adds every raw spot value of all twelve groups. For example, a measured total of
		/// 2,509,519.26 against the default expected 2,460,313 gives ratio 1.02 and SumDeviation
		/// 0.02, which is still in range.
		/// </summary>
		public double OverallSum => new[] { Values.TopRow, Values.BottomRow, Values.Column0, Values.Column1, Values.Column2, Values.Column3, Values.Column4, Values.Column5,
			Values.Column6, Values.Column7, Values.Column8, Values.Column9 }.Sum(_ => _.Sum());
		public double SumDeviation => Abs(OverallSum / ExpectedValues.Sum);

		public static ExposureResult FindOptimalExposureByDeviation(IList<ExposureValues> values, ExposureExpectedValues expectedValues)
		{
			// OrderBy is stable, so on equal deviations the earliest input wins. First throws
			// InvalidOperationException when values is empty.
			var results = values.Select(_ => new ExposureResult(_, expectedValues)).OrderBy(_ => _.AverageDeviation).ToList();

			// Return lowest deviation
			return results.First();
		}

		public static string FindLinearRegression(ExposureResult optimalValue)
		{
			// The x positions are not in column order: Column0 to Column8 take 1 to 9, then
			// BottomRow takes 10, TopRow 11 and Column9 12. A and B are rounded with Math.Round's
			// default to-even rule before being formatted as y=A+Bx.
			LinearRegression linearRegression = new LinearRegression();
			linearRegression.AddValues(1, optimalValue.Values.Column0.Average());
			linearRegression.AddValues(2, optimalValue.Values.Column1.Average());
			linearRegression.AddValues(3, optimalValue.Values.Column2.Average());
			linearRegression.AddValues(4, optimalValue.Values.Column3.Average());
			linearRegression.AddValues(5, optimalValue.Values.Column4.Average());
			linearRegression.AddValues(6, optimalValue.Values.Column5.Average());
			linearRegression.AddValues(7, optimalValue.Values.Column6.Average());
			linearRegression.AddValues(8, optimalValue.Values.Column7.Average());
			linearRegression.AddValues(9, optimalValue.Values.Column8.Average());
			linearRegression.AddValues(10, optimalValue.Values.BottomRow.Average());
			linearRegression.AddValues(11, optimalValue.Values.TopRow.Average());
			linearRegression.AddValues(12, optimalValue.Values.Column9.Average());

			linearRegression.Calculate();

			return $"y={Math.Round(linearRegression.A)}+{Math.Round(linearRegression.B)}x";
		}

		public static bool IsDeviationInRange(double sumDeviation)
		{
			return sumDeviation <= MaxAllowedDeviation;
		}

		public bool IsDeviationInRange()
		{
			return SumDeviation <= MaxAllowedDeviation;
		}

		/// <summary>
		/// Returns how far a ratio lies from 1, never negative.
		/// </summary>
		private static double Abs(double value)
		{
			// 10% => +10% = 110%; -10% = 90%
			return value >= 1 ? value - 1 : 1 - value;
		}
	}
}
