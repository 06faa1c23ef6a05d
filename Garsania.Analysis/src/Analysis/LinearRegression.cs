/*
 * Fits a straight line y = A + B·x by least squares to the (x, y) pairs gathered with AddValues.
 * Calculate computes the slope A and intercept B, plus R, the absolute correlation. Reset clears
 * the pairs so the instance can be reused.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Garsania.Analysis.Analysis
{
	[Serializable]
	public class LinearRegression
	{
		private readonly IList<double> _x = new List<double>();
		private readonly IList<double> _y = new List<double>();

		public double A { get; set; }

		public double B { get; set; }

		public double R { get; set; }

		public void Reset()
		{
			_x.Clear();
			_y.Clear();
		}

		public void AddValues(double x, double y)
		{
			_x.Add(x);
			_y.Add(y);
		}

		/// <summary>
		/// Needs at least one pair, because Average throws on an empty list. Worked example: (0,1)
		/// and (2,5) give means 1 and 3, covariance 2 and x variance 1, so B = 2, A = 1 and R = 1.
		/// R comes from the square root of a square, so it is never negative.
		/// </summary>
		public void Calculate()
		{
			var xAvg = _x.Average();
			var yAvg = _y.Average();
			// Spreads
			double SpreadX = 0, SpreadY = 0, SpreadCombined = 0;
			for (var i = 0; i < _x.Count; i++)
			{
				SpreadCombined += (_x[i] - xAvg) * (_y[i] - yAvg);
				SpreadX += (_x[i] - xAvg) * (_x[i] - xAvg);
				SpreadY += (_y[i] - yAvg) * (_y[i] - yAvg);
			}

			// Variances
			SpreadX = SpreadX / _x.Count;
			SpreadCombined = SpreadCombined / _y.Count;
			SpreadY = SpreadY / _y.Count;

			B = SpreadCombined / SpreadX;
			A = yAvg - (B * xAvg);
			R = Math.Sqrt(SpreadCombined * SpreadCombined / (SpreadX * SpreadY));
		}
	}
}
