/*
 * Computes trimmed statistics for an int array: setting Data sorts it and drops the lowest and
 * highest tenth. It then fills Mean, Median, population Variance and StdDeviation, and on an empty
 * result all of them stay 0.
 */
using System;
using System.Linq;

namespace Garsania.Analysis.Analysis
{
	public class StatisticCalculations
	{
		private int[] _data;

		public int Median;

		public double Mean, Variance, StdDeviation;

		public StatisticCalculations()
		{
		}

		public StatisticCalculations(int[] data)
		{
			Data = data;
		}

		public int[] Data
		{
			set
			{
				// Remove the upper and lower 10% of the array
				int fullLen = value.Length;
				// Example: 25 values give cutoff 2 and keep 21; fewer than 10 values trim nothing.
				int cutoff = fullLen / 10;
				_data = value.OrderBy(x => x).Skip(cutoff).Take(fullLen - cutoff * 2).ToArray();

				CalculateMean();
				// Order matters, because variance uses Mean and the standard deviation uses
				// Variance.
				CalculateMedian();
				CalculateVariance();
				CalculateStdDev();
			}
		}

		private void CalculateMean()
		{
			Mean = 0;
			if (!_data.Any())
			{
				return;
			}

			Mean = _data.Average();
		}


		private void CalculateVariance()
		{
			Variance = 0;
			if (!_data.Any())
			{
				return;
			}

			double tmp = _data.Sum(t => Math.Pow(t - Mean, 2));
			Variance = tmp / _data.Length;
		}

		private void CalculateMedian()
		{
			Median = 0;
			if (_data.Length == 0)
			{
				return;
			}

			Array.Sort(_data);
			int middle = _data.Length / 2;
			if (_data.Length % 2 == 0)
			{
				// Integer division truncates, so the middle values 3 and 6 give 4.
				Median = (_data[middle] + _data[middle - 1]) / 2;
			}
			else
			{
				Median = _data[middle];
			}
		}

		private void CalculateStdDev()
		{
			StdDeviation = Math.Sqrt(Variance);
		}
	}
}
