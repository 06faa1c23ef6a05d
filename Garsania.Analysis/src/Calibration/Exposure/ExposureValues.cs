/*
 * Wraps the spots measured at one exposure and sorts them into groups by the prefix of each spot's
 * feature name: a top row, a bottom row and ten columns. ThrowIfSanityChecksFail checks the
 * expected layout, and IsValid turns that check into a bool. The group properties are lazy
 * queries, so each access filters OriginalValues again.
 */
using Garsania.Analysis.Analysis;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Garsania.Analysis.Calibration.Exposure
{
	public class ExposureValues
	{
		/// <summary>
		/// Kept as the caller's list; the groups below read from it on every access.
		/// </summary>
		public readonly IList<AnalysisResultSpot> OriginalValues;
		public int Exposure { get; }

		public ExposureValues(int exposure, IList<AnalysisResultSpot> values)
		{
			Exposure = exposure;
			OriginalValues = values;
		}

		public bool IsValid
		{
			get
			{
				// Any exception from the checks makes the result false, including one from a null
				// list or a null feature name hit while filtering.
				try
				{
					ThrowIfSanityChecksFail();
					return true;
				}
				catch
				{
					// Not valid, or not fully parsed
					return false;
				}
			}
		}

		/// <summary>
		/// Checks run in order and stop at the first failure, so the message names only that one.
		/// The total of 114 is 12 + 12 + 10 × 9. Spots whose names match no prefix still count
		/// toward it, so a set can pass the count check and then fail a group check.
		/// </summary>
		public void ThrowIfSanityChecksFail()
		{
			// The values should contain exactly 114 items
			if (OriginalValues.Count != 114)
				throw new Exception($"114 spots, but there were only {OriginalValues.Count}.");

			// The values should not contain only Zeroes
			if (OriginalValues.All(_ => _.Value == 0))
				throw new Exception("All values are 0.");

			// There should be exactly twelve values per top and bottom row
			if (TopRow.Count() != 12)
				throw new Exception($"12 spots expected in top row, but there were only {TopRow.Count()}.");
			if (BottomRow.Count() != 12)
				throw new Exception($"12 spots expected in bottom row, but there were only {BottomRow.Count()}.");

			// There should be exactly nine values per column
			if (Column0.Count() != 9)
				throw new Exception($"9 spots expected in column 0, but there were only {Column0.Count()}.");
			if (Column1.Count() != 9)
				throw new Exception($"9 spots expected in column 1, but there were only {Column1.Count()}.");
			if (Column2.Count() != 9)
				throw new Exception($"9 spots expected in column 2, but there were only {Column2.Count()}.");
			if (Column3.Count() != 9)
				throw new Exception($"9 spots expected in column 3, but there were only {Column3.Count()}.");
			if (Column4.Count() != 9)
				throw new Exception($"9 spots expected in column 4, but there were only {Column4.Count()}.");
			if (Column5.Count() != 9)
				throw new Exception($"9 spots expected in column 5, but there were only {Column5.Count()}.");
			if (Column6.Count() != 9)
				throw new Exception($"9 spots expected in column 6, but there were only {Column6.Count()}.");
			if (Column7.Count() != 9)
				throw new Exception($"9 spots expected in column 7, but there were only {Column7.Count()}.");
			if (Column8.Count() != 9)
				throw new Exception($"9 spots expected in column 8, but there were only {Column8.Count()}.");
			if (Column9.Count() != 9)
				throw new Exception($"9 spots expected in column 9, but there were only {Column9.Count()}.");
		}

		/// <summary>
		/// StartsWith(string) compares using the current culture. The prefixes are distinct: '1,5
		/// pro rep' does not start with '1 pro rep', so Column8 and Column9 never share a spot.
		/// </summary>
		public IEnumerable<int> TopRow => OriginalValues.Where(_ => _.FeatureName.StartsWith("Top rep")).Select(_ => _.Value);
		public IEnumerable<int> BottomRow => OriginalValues.Where(_ => _.FeatureName.StartsWith("Bottom rep")).Select(_ => _.Value);
		public IEnumerable<int> Column0 => OriginalValues.Where(_ => _.FeatureName.StartsWith("0,008 pro rep")).Select(_ => _.Value);
		public IEnumerable<int> Column1 => OriginalValues.Where(_ => _.FeatureName.StartsWith("0,016 pro rep")).Select(_ => _.Value);
		public IEnumerable<int> Column2 => OriginalValues.Where(_ => _.FeatureName.StartsWith("0,031 pro rep")).Select(_ => _.Value);
		public IEnumerable<int> Column3 => OriginalValues.Where(_ => _.FeatureName.StartsWith("0,0625 pro rep")).Select(_ => _.Value);
		public IEnumerable<int> Column4 => OriginalValues.Where(_ => _.FeatureName.StartsWith("0,125 pro rep")).Select(_ => _.Value);
		public IEnumerable<int> Column5 => OriginalValues.Where(_ => _.FeatureName.StartsWith("0,25 pro rep")).Select(_ => _.Value);
		public IEnumerable<int> Column6 => OriginalValues.Where(_ => _.FeatureName.StartsWith("0,5 pro rep")).Select(_ => _.Value);
		public IEnumerable<int> Column7 => OriginalValues.Where(_ => _.FeatureName.StartsWith("0,75 pro rep")).Select(_ => _.Value);
		public IEnumerable<int> Column8 => OriginalValues.Where(_ => _.FeatureName.StartsWith("1 pro rep")).Select(_ => _.Value);
		public IEnumerable<int> Column9 => OriginalValues.Where(_ => _.FeatureName.StartsWith("1,5 pro rep")).Select(_ => _.Value);

		/// <summary>
		/// Count here is the number of all spots, not of any one group.
		/// </summary>
		public override string ToString()
		{
			return $"Exposure: {Exposure}, Count: {OriginalValues.Count}";
		}
	}
}
