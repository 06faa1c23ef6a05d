/*
 * Holds a report's summary section: one Measurement per SpotSummaryGroup plus the detail rows
 * behind it. It also builds string-keyed copies, using the enum names as keys, for lookups by
 * name. The value strings "-" and "0" carry meaning: "-" marks a group with no result and turns on
 * the legend, and either value hides the group's additional information.
 */
using Garsania.Analysis.Reports;
using System.Collections.Generic;
using System.Linq;

namespace Garsania.Reporting
{
	public class ReportSummaryViewModel
	{
		public enum SemanticCharacter
		{
			SkippedTest = '-',
			ZeroValue = '0'
		}

		public class Measurement
		{
			public double ValueAsDouble { get; set; }

			public string Value { get; set; }

			public string Name { get; set; }

			public SpotSummaryGroup Type { get; set; }
		}

		public string TotalIge { get; set; }

		/// <summary>
		/// Rebuilt on each read from MeasurementsByGroup, so changes made to the returned
		/// dictionary are lost.
		/// </summary>
		public IDictionary<string, Measurement> Measurements => MeasurementsByGroup.ToDictionary( x => x.Key.ToString(), x => x.Value );

		public IDictionary<SpotSummaryGroup, bool> DisplayAdditionalInformationByGroup
		{
			get
			{
				var groups = MeasurementsByGroup.ToDictionary( x => x.Key, x => HasRegularValue( x.Value.Value ) );

				// For Alex1 summaries, the Uteroglobin and ArgininKinase groups are removed
				// entirely rather than set to false, so a lookup of their names finds no entry.
				if( UseAlex1Summary ) {
					groups = groups
						.Where( x => x.Key != SpotSummaryGroup.Uteroglobin && x.Key != SpotSummaryGroup.ArgininKinase )
						.ToDictionary( x => x.Key, x => x.Value );
				}

				return groups;
			}
		}

		public IDictionary<string, bool> DisplayAdditionalInformation => DisplayAdditionalInformationByGroup.ToDictionary( x => x.Key.ToString(), x => x.Value );

		public IDictionary<SpotSummaryGroup, Measurement> MeasurementsByGroup { get; set; } = new Dictionary<SpotSummaryGroup, Measurement>();

		public IDictionary<string, IEnumerable<ReportViewModel.Measurement>> MeasurementDetailsByGroupName => MeasurementDetailsByGroup.ToDictionary( x => x.Key.ToString(), x => x.Value );

		public IDictionary<SpotSummaryGroup, IEnumerable<ReportViewModel.Measurement>> MeasurementDetailsByGroup { get; set; } = new Dictionary<SpotSummaryGroup, IEnumerable<ReportViewModel.Measurement>>();

		public bool PrintLegend => ContainsAnySkippedTests;

		public bool ContainsAnySkippedTests => MeasurementsByGroup.Any( x => IsSkippedTestValue( x.Value.Value ) );

		public bool PrintModName => !string.IsNullOrWhiteSpace(ModName);

		public string ModName { get; set; }

		public bool UseAlex1Summary { get; set; }

		public bool UseAlex2Summary { get; set; }

		public bool HasRegularValue( string value )
		{
			// Compares strings, so a null value counts as regular and returns true.
			return value != '-'.ToString() && value != '0'.ToString();
		}

		public bool IsSkippedTestValue( string value )
		{
			return value == '-'.ToString();
		}
	}
}
