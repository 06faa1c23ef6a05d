/*
 * Builds the view model that a report template renders from one measurement result. Create
 * assembles the model in order: it strips the "ReportTemplate_" prefix from translation keys,
 * builds the patient and summary parts, filters the analytic rows by their quality flags, and then
 * hands those rows to FillDetails and the stored report to FillAllergenius, which both write into
 * the same result object. FillDetails turns each row into a display measurement through
 * GetMeasurement, sorts four filtered lists, and adds group and subgroup headings through
 * FindTranslation. Any exception during assembly is logged and turns into a null result instead of
 * propagating.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NLog;
using Garsania.Analysis.Reports;
using Garsania.Data;
using Garsania.Settings;

namespace Garsania.Reporting
{
    public static class ReportViewModelFactory
    {
        /// <summary>
        /// One named logger shared by all calls: Create reports failures through it and FillDetails
        /// warns about duplicate allergens.
        /// </summary>
        private static readonly ILogger Logger = LogManager.GetLogger("ReportViewModelFactory");

        /// <summary>
        /// Returns null instead of throwing when any step fails, so callers must check the result.
        /// The mode only sets the TargetIsPdf and TargetIsHtml flags, and
        /// includeOnlyPositiveMeasurements only affects which measurements end up in Measurements.
        /// </summary>
        public static ReportViewModel Create(IAppSettings settings, MeasurementResult measurement,
            ReportGeneratorService.ReportGeneratorMode mode, IDictionary<string, string> translations, bool includeOnlyPositiveMeasurements)
        {
            // Everything below shares one catch, including the translation step. If two keys
            // collapse to the same name once the prefix is stripped, for example "Title" and
            // "ReportTemplate_Title", ToDictionary throws and the whole model comes back null.
            try
            {
                // Barcodes starting with "02" select the alternate subgroup mapping passed on to
                // each measurement.
                var forAlex2 = (measurement.Barcode ?? "").StartsWith("02");

                // Lists, report parts, summary, patient and translations start as null and are
                // filled by the steps below. Translations are set first because the summary and
                // the details both read them.
                var result = new ReportViewModel
                {
                    AppSettings = settings,
                    TargetIsPdf = mode == ReportGeneratorService.ReportGeneratorMode.Pdf,
                    TargetIsHtml = mode == ReportGeneratorService.ReportGeneratorMode.Html,
                    MeasurementId = measurement.UID.ToString(),
                    DisplayTotalIge = settings.ReportIncludeTotalIge,

                    Measurements_PositiveOnly = null,
                    Measurements_NegativeOnly = null,
                    Measurements_All = null,
                    Measurements = null,
                    AllergeniusReport = null,
                    HasAllergeniusReport = false,
                    Summary = null,
                    Patient = null,
                    Translations = null
                };

                //Translations
                result.Translations = translations.ToDictionary(x => x.Key.StartsWith("ReportTemplate_") ? x.Key.Substring("ReportTemplate_".Length) : x.Key, x => x.Value);
                // Materialised once so that the rename below, the summary and the quality filter
                // all work on the same row list.
                var analyticData = measurement.AnalysisDataSet.AnalyticData.ToList();
                foreach (var item in analyticData)
                {
                    // This is an exact, case-sensitive match, and Translate later looks up the
                    // renamed function name, not the old one.
                    if (item.BiochemicalName == "Common Olive Group 1")
                        item.BiochemicalName = "Ole e 1-Family";
                }

                result.Patient = ReportPatientViewModelFactory.BuildViewModel(settings, measurement);
                // The summary is built from all rows before the quality filter, so it can include
                // rows the details table leaves out.
                result.Summary = ReportSummaryViewModelFactory.BuildViewModel(measurement, analyticData, result.Translations);

                //Filter data
                analyticData = analyticData.Where(x => x.CorrectInSampleYn == "Y"
                                                       && x.CorrectInWellYn == "Y"
                                                       && x.CorrectInChipYn == "Y"

                                                       && !("Y".Equals(x.ExceptionYn, StringComparison.InvariantCultureIgnoreCase) || "Y".Equals(x.ExceptionCd, StringComparison.InvariantCultureIgnoreCase))

                                                       && (string.IsNullOrWhiteSpace(x.CorrectInAnalyticYn) || "Y".Equals(x.CorrectInAnalyticYn, StringComparison.InvariantCultureIgnoreCase))
                                                       && (string.IsNullOrWhiteSpace(x.CorrectInPrecipitateYn) || "Y".Equals(x.CorrectInPrecipitateYn, StringComparison.InvariantCultureIgnoreCase))
                                                       && (string.IsNullOrWhiteSpace(x.CorrectInViscosityYn) || "Y".Equals(x.CorrectInViscosityYn, StringComparison.InvariantCultureIgnoreCase))
                                                      )
                                             .ToList();

                // FillDetails only sees rows that passed the filter above. The sample, well and
                // chip flags must be exactly "Y" (case-sensitive), neither exception field may be
                // "Y" in any case, and the analytic, precipitate and viscosity flags must be blank
                // or "Y" ignoring case.
                FillDetails(result, result.Translations, analyticData, forAlex2, includeOnlyPositiveMeasurements, settings.ReportDetailsSortOrder);
                // Runs after FillDetails but depends only on the settings and the measurement, not
                // on the filtered rows.
                FillAllergenius(settings, result, measurement);



                return result;
            }
            catch (Exception ex)
            {
                // Only the message is logged as an error; the full exception with its stack trace
                // goes to the trace level.
                Logger.Error($"Unable to collect data for report: {ex.Message}");
                Logger.Trace(ex);
                return null;
            }
        }

        private static void FillAllergenius(IAppSettings settings, ReportViewModel result, MeasurementResult measurement)
        {
            // Reset first so a disabled setting always leaves the flag false.
            result.HasAllergeniusReport = false;
            if (!settings.ReportIncludeAllergenius)
                return;
            // Stays empty when neither report format is present, so once the setting is on,
            // AllergeniusReport ends up as an empty list rather than null.
            var report = new List<ReportViewModel.ReportPart>();
            // The newer report format takes precedence; the older one is used only when the newer
            // value is null.
            if (measurement.AllergeniusReportValue != null)
            {
                result.HasAllergeniusReport = true;
                // Part names get a "Report_" prefix, which is why the elapsed-time filter below
                // compares against "Report_elapsed_time"; subpart names are kept unchanged.
                report.AddRange(measurement.AllergeniusReportValue.Parts.Select(x => new ReportViewModel.ReportPart()
                {
                    Value = (x.Value ?? "").Trim(),
                    Name = "Report_" + x.Name,
                    SubReports = x.SubParts.Select(y =>
                            new ReportViewModel.SubReportPart()
                            {
                                Value = (y.Value ?? "").Trim(),
                                Name = y.Name
                            })
                }));
            }
            else if (measurement.AllergeniusReport != null)
            {
                result.HasAllergeniusReport = true;
                report.AddRange(measurement.AllergeniusReport.Report.Select(x => new ReportViewModel.ReportPart
                {
                    Value = (x.Value ?? "").Trim(),
                    Name = "Report_" + x.Name,
                    SubReports = x.SubReports.Select(y =>
                            new ReportViewModel.SubReportPart
                            {
                                Value = (y.Value ?? "").Trim(),
                                Name = y.Name
                            })
                }));
            }

            // Parts with empty values and the elapsed-time part are dropped after trimming, so
            // HasAllergeniusReport can be true with an empty list.
            report = report.Where(x => !string.IsNullOrWhiteSpace(x.Value)).ToList();
            report = report.Where(x => x.Name != "Report_elapsed_time").ToList();
            result.AllergeniusReport = report;
        }

        public static ReportViewModel.Measurement GetMeasurement(IDictionary<string, string> translations, AnalysisDataSet.AnalyticDataRow m, bool forAlex2, bool includeOnlyPositiveMeasurements)
        {
            // Kual, KualValue and Intensity all read this clamped copy, so the sorting and
            // intensity never see values below 0.1.
            var kualRaw = m.CalibratedValue;

            var displayRoundedWarning = false;
            // Values at or below 0.1 are shown as 0.1 and flagged as rounded, for example 0.03
            // shows as "0.10". Positive and negative status still use the raw value.
            if (kualRaw <= 0.1)
            {
                kualRaw = 0.1;
                displayRoundedWarning = true;
            }

            // Positive means a raw value of at least 0.30 and negative anything below it, so every
            // measurement is exactly one of the two; for example, 0.30 is positive and 0.29
            // negative. IsVisibleByFilter is true for every measurement unless the positive-only
            // option is on. Kual is formatted with the current culture, while Intensity uses the
            // invariant culture.
            return new ReportViewModel.Measurement
            {
                Group = SpotGroupMapping.GetSpotGroup(m.Tissue, m.TissueDetail),
                SubGroup = SpotSubgroupMapping.GetSpotGroup(m.TissueDetail, forAlex2),
                Name = Translate(translations, m.CommonName),
                UntranslatedName = m.CommonName,
                Allergen = Translate(translations, m.FeatureName),
                UntranslatedAllergen = m.FeatureName,
                Em = TranslateType(translations, m.Type),
                UntranslatedEm = m.Type,
                Function = Translate(translations, m.BiochemicalName),
                UntranslatedFunction = m.BiochemicalName,
                Kual = kualRaw.ToString("N2"),
                KualValue = kualRaw,
                KualIsRounded = displayRoundedWarning,
                Intensity = ReportIntensity.Calculate(kualRaw).ToString(CultureInfo.InvariantCulture),
                DisplayWarning = m.Flag == (int)FeatureFlag.Warning,
                IsPositive = m.CalibratedValue >= 0.30,
                IsNegative = m.CalibratedValue < 0.30,
                IsVisibleByFilter = !includeOnlyPositiveMeasurements || m.CalibratedValue >= 0.30,
                Header = null,
                Subheader = null,
                IsExtract = m.Type == "E",
                IsMolecule = m.Type == "M",

            };
        }

        private static void FillDetails(ReportViewModel result, IDictionary<string, string> translations, IEnumerable<AnalysisDataSet.AnalyticDataRow> measurements, bool forAlex2, bool includeOnlyPositiveMeasurements, ReportDetailsSortOrder sortOrder)
        {
            // Each row is converted once here; the sort helper clones these instances, so the four
            // lists below never share objects with this list or with each other.
            var measurementList = measurements.Select(m => GetMeasurement(translations, m, forAlex2, includeOnlyPositiveMeasurements)).ToList();

            IEnumerable<ReportViewModel.Measurement> SortMeasurements(IList<ReportViewModel.Measurement> measurementsList)
            {
                // Each list sorts clones because Header and Subheader are set per list; sharing
                // instances would let one list's headings overwrite another's.
                var measurementsCopy = measurementsList.Select(x => x.Clone()).ToList();
                // Every order starts with group and then subgroup, which the heading logic below
                // relies on; the default branch covers any other sort setting.
                switch (sortOrder)
                {
                    // Higher values come first within a subgroup. Values at or below 0.1 all read
                    // 0.1 here, so they tie and fall back to allergen order.
                    case ReportDetailsSortOrder.Value:
                        measurementsCopy = measurementsCopy.OrderBy(x => (int)x.Group).ThenBy(x => (int)x.SubGroup).ThenByDescending(x => x.KualValue).ThenBy(x => x.SortableAllergen).ToList();
                        break;
                    // Name and Em are the translated strings, so this order follows the report
                    // language.
                    case ReportDetailsSortOrder.Name:
                        measurementsCopy = measurementsCopy.OrderBy(x => (int)x.Group).ThenBy(x => (int)x.SubGroup).ThenBy(x => x.Name).ThenBy(x => x.SortableAllergen).ThenBy(x => x.Em).ToList();
                        break;
                    default:
                        measurementsCopy = measurementsCopy.OrderBy(x => (int)x.Group).ThenBy(x => (int)x.SubGroup).ThenBy(x => x.SortableAllergen).ToList();
                        break;
                }

                // The two trackers are independent: a change of group does not reset the subheader
                // tracker. A new group whose first item has the same subgroup as the previous item
                // therefore gets a header but no subheader.
                ReportViewModel.Measurement previousMeasurement = null;
                ReportViewModel.Measurement previousSubmeasurement = null;

                // Only the first item of each group or subgroup run gets a heading, so sorting by
                // group and subgroup first keeps headings unique per block.
                foreach (var measurement in measurementsCopy)
                {
                    //Display header before?
                    if (previousMeasurement == null || previousMeasurement.Group != measurement.Group)
                    {
                        previousMeasurement = measurement;
                        measurement.Header = FindTranslation(measurement.Group, translations);
                    }

                    //Display subHeader before?
                    if (previousSubmeasurement == null || previousSubmeasurement.SubGroup != measurement.SubGroup)
                    {
                        previousSubmeasurement = measurement;
                        measurement.Subheader = FindTranslation(measurement.SubGroup, translations);
                    }
                }

                return measurementsCopy;
            }

            // Because positive and negative are complements, PositiveOnly and NegativeOnly split
            // All between them. Measurements matches All when the option is off and PositiveOnly
            // when it is on.
            result.Measurements_All = SortMeasurements(measurementList.ToList());
            result.Measurements = SortMeasurements(measurementList.Where(x => x.IsVisibleByFilter).ToList());
            result.Measurements_PositiveOnly = SortMeasurements(measurementList.Where(x => x.IsPositive).ToList());
            result.Measurements_NegativeOnly = SortMeasurements(measurementList.Where(x => x.IsNegative).ToList());
            // Keys are untranslated allergen names and the values come from Measurements_All, so
            // "first" means first in that list's sort order. A null allergen name makes
            // ContainsKey throw, and Create's catch then turns the result into a null model.
            result.MeasurementsByAllergen = new Dictionary<string, ReportViewModel.Measurement>();
            // The first measurement for an allergen name wins; later duplicates are only logged.
            foreach (var measurement in result.Measurements_All)
            {
                if (result.MeasurementsByAllergen.ContainsKey(measurement.UntranslatedAllergen))
                    Logger.Warn($"There are multiple measurements for '{measurement.UntranslatedAllergen}'. This may lead to unexpected results in the report.");
                else
                    result.MeasurementsByAllergen[measurement.UntranslatedAllergen] = measurement;
            }
        }

        /// <summary>
        /// Matching ignores case; any other type, including null, gets an empty label rather than
        /// the raw code.
        /// </summary>
        private static string TranslateType(IDictionary<string, string> translations, string type)
        {
            if ("E".Equals(type, StringComparison.OrdinalIgnoreCase))
                return Translate(translations, "DetailsTable_Type_E");
            if ("M".Equals(type, StringComparison.OrdinalIgnoreCase))
                return Translate(translations, "DetailsTable_Type_M");
            return "";
        }

        private static string Translate(IDictionary<string, string> translations, string key)
        {
            // Missing keys fall back to the key itself, so untranslated names still print; a
            // definition without the name (null) stays null.
            if (key == null || !translations.ContainsKey(key))
                return key;
            return translations[key];
        }

        private static string FindTranslation(SpotGroup group, IDictionary<string, string> translations)
        {
            // The direct group key is tried first, then the mapped keys in order, then the enum
            // name.
            if (translations.ContainsKey("Allergen_Group_" + group))
                return translations["Allergen_Group_" + group];
            foreach (var groupKey in SpotGroupMapping.GroupMeasurementMapping[group])
            {
                if (translations.ContainsKey(groupKey))
                    return translations[groupKey];
            }
            // Falls back to the enum name, so a heading always has text even when no translation
            // matches.
            return group.ToString();
        }

        /// <summary>
        /// Same three-step lookup as the group version, using "Allergen_SubGroup_" keys and the
        /// subgroup mapping.
        /// </summary>
        private static string FindTranslation(SpotSubgroup subGroup, IDictionary<string, string> translations)
        {
            if (translations.ContainsKey("Allergen_SubGroup_" + subGroup))
                return translations["Allergen_SubGroup_" + subGroup];
            foreach (var subGroupKey in SpotSubgroupMapping.SubgroupMeasurementMapping[subGroup])
            {
                if (translations.ContainsKey(subGroupKey))
                    return translations[subGroupKey];
            }
            return subGroup.ToString();
        }
    }
}
