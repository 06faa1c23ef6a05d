/*
 * Builds a ReportSummaryViewModel from one measurement's spot rows. The barcode prefix picks the
 * Alex1 or Alex2 layout, and total IgE comes from a single tIgE row. Each summary group of that
 * layout gets the highest calibrated value among its shown, non-research spots, plus its filtered
 * detail rows sorted by name.
 */
using Garsania.Analysis.Reports;
using Garsania.Data;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Garsania.Reporting
{
	public class ReportSummaryViewModelFactory
	{
		public static ReportSummaryViewModel BuildViewModel( MeasurementResult measurement, IList<AnalysisDataSet.AnalyticDataRow> spots, IDictionary<string, string> translations )
		{
			// A null barcode is treated as empty, so neither flag is set and the Alex1 groups are
			// used below.
			var viewModel = new ReportSummaryViewModel {
				UseAlex1Summary = (measurement.Barcode ?? "").StartsWith( "01" ),
				UseAlex2Summary = (measurement.Barcode ?? "").StartsWith( "02" )
			};

			var forAlex2 = (measurement.Barcode ?? "").StartsWith( "02" );

			AnalysisDataSet.AnalyticDataRow tIgE1 = spots.FirstOrDefault( x => x.FeatureName == "tIgE1" || x.FeatureName == "tIgE" );

			if( tIgE1 == null ) {
				viewModel.TotalIge = "-";
			} else {

				if( forAlex2 ) {

					// Alex2 shows values up to 20 as "≤20". A value of 20.4 is above 20, so
					// Math.Round gives "20". A value of 20.5 also gives "20", because the default
					// rounding goes to the even number.
					viewModel.TotalIge = tIgE1.CalibratedValue <= 20 ? "≤20" : Math.Round( tIgE1.CalibratedValue, 0 ).ToString( CultureInfo.CurrentCulture );

				} else {

					viewModel.TotalIge = Math.Round( tIgE1.CalibratedValue, 0 ).ToString( CultureInfo.CurrentCulture );

				}
			}

			viewModel.ModName = (measurement.MODPanelsSelection ?? "").Trim();

			if( !string.IsNullOrEmpty( viewModel.ModName ) ) {
				// Turns each ".mod" into a separator and then trims the tail: "A.modB.mod" becomes
				// "A, B, " and then "A, B".
				viewModel.ModName = viewModel.ModName.Replace( ".mod", ", " ).Trim( ',', ' ' );
			}

			var filteredSpots = spots.Where( x => x.ShowResult ).ToList();
			filteredSpots = filteredSpots.Where( x => !Constants.ResearchSpots.Contains( x.DuplicateFeatureId ) ).ToList();

			var spotsSummaryGroups = forAlex2 ? SpotSummaryGroupMapping.GetSummaryGroupsForAlex2() : SpotSummaryGroupMapping.GetSummaryGroupsForAlex1();

			foreach( var type in spotsSummaryGroups ) {
				var measurements = filteredSpots
					.Where( x => SpotSummaryGroupMapping.IsSpotSummaryGroup( type, x.Info, x.TissueDetail, x.BiochemicalName ) )
					.ToList();

				// Starts at "-" and -1, so the first spot with a calibrated value above -1
				// replaces it. A group with no matching spots keeps "-", which turns on
				// PrintLegend.
				var measurementForSummaryGroup = new ReportSummaryViewModel.Measurement {
					Value = "-",
					ValueAsDouble = -1,
					Type = type,
					Name = GetTranslatedName( translations, type )
				};

				viewModel.MeasurementsByGroup[type] = measurementForSummaryGroup;

				foreach( var spot in measurements ) {
					// The strict comparison keeps the first spot among those with the same maximum
					// value.
					if( measurementForSummaryGroup.ValueAsDouble < spot.CalibratedValue ) {
						measurementForSummaryGroup.ValueAsDouble = spot.CalibratedValue;
						measurementForSummaryGroup.Value = ReportIntensity.Calculate( spot.CalibratedValue ).ToString();
					}
				}

				viewModel.MeasurementDetailsByGroup[type] = measurements.Select( x => ReportViewModelFactory.GetMeasurement( translations, x, forAlex2, true ) ).Where( x => x.IsVisibleByFilter ).OrderBy( x => x.Name ).ToList();
			}

			return viewModel;
		}

		private static string GetTranslatedName( IDictionary<string, string> translations, SpotSummaryGroup type )
		{
			var translationsKey = "Summary_" + type;

			if( translations.ContainsKey( translationsKey ) ) {
				return translations[translationsKey];
			} else {
				return type.ToString();
			}
		}
	}
}
