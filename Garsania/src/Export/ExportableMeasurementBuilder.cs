/*
 * Turns stored measurements into ExportableMeasurement records for the exporters, loading each id
 * through the storage service and copying its identity, patient and date fields. The analytic spot
 * rows are split into three lists: allergens, total IgE spots and guide dots. Two flags decide
 * whether research-only spots appear among the allergens and whether low total IgE values on
 * measurements flagged IsAlexVersion2 are clamped to a less-than-20 value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using Garsania.Analysis;
using Garsania.Data;
using Garsania.Storage;
using Garsania.Export;

namespace Garsania.Export
{
    public class ExportableMeasurementBuilder
    {
        private readonly IMeasurementStorageService _measurementStorage;

        public ExportableMeasurementBuilder(IMeasurementStorageService measurementStorage)
        {
            _measurementStorage = measurementStorage;
        }

        public IList<ExportableMeasurement> GetExportableMeasurements(IEnumerable<int> measurementIds, bool includeResearchOnlySpots, bool roundTotalIge)
        {
            // A null id list yields an empty result; otherwise one record is added per id, in the
            // given order.
            measurementIds = measurementIds ?? Enumerable.Empty<int>();

            var measurements = new List<ExportableMeasurement>();
            foreach (var id in measurementIds)
            {
                var m = _measurementStorage.LoadById(id);
                // Read once per measurement and captured by the IgE projection below.
                var isAlex2 = m.IsAlexVersion2;
                // Dates with a year of 1900 or earlier are exported as null, so a default DateTime
                // counts as unset. Allergens excludes only research spots, so IgE and guide-dot
                // rows can appear there as well as in their own lists. Values are cast to int,
                // which drops any fraction. For IgE spots, when rounding is requested and the
                // measurement is IsAlexVersion2, a calibrated value of 20 or below is exported as
                // 20 with a LessThan sign: 12.5 becomes <20, while 25 stays 25 with no sign.
                var result = new ExportableMeasurement()
                {
                    Id = m.UID.ToString(CultureInfo.InvariantCulture),
                    Barcode = m.Barcode,
                    SampleCode = m.SampleCode,
                    Info = m.Info,
                    PatientName = m.PatientName,
                    PatientCode = m.PatientCode,
                    User = m.Operator,
                    PatientDateOfBirth = m.DateOfBirth.Year > 1900 ? m.DateOfBirth : (DateTime?)null,
                    SamplingDate = m.SamplingDate.Year > 1900 ? m.SamplingDate : (DateTime?)null,
                    AnalyzedUtc = m.TestingDate.Year > 1900 ? m.TestingDate : (DateTime?)null,
                    ApprovedUtc = m.ApprovalDate.Year > 1900 ? m.ApprovalDate : (DateTime?)null,
                    AssayDate = m.AssayDate.Year > 1900 ? m.AssayDate : (DateTime?)null,
                    Allergens = m.AnalysisDataSet.AnalyticData.Where(x => includeResearchOnlySpots || !x.FeatureName.IsSpotGroup(SpotTypeGroups.ResearchSpots)).Select(x =>
                        new ExportableAllergen()
                        {
                            Value = (int)x.Value,
                            FeatureName = x.FeatureName,
                            CalibratedValue = x.CalibratedValue,
                            CommonCode = x.CommonCode,
                            Id = x.ID.ToString(),

                        }).ToList(),
                    IgeValues = m.AnalysisDataSet.AnalyticData.Where(x => x.FeatureName.IsSpotGroup(SpotTypeGroups.IgeSpots))
                        .Select(x =>
                        new ExportableAllergen()
                        {
                            Value = (int)x.Value,
                            FeatureName = x.FeatureName,
                            CalibratedValue = (roundTotalIge && isAlex2 && x.CalibratedValue <= 20) ? 20 : x.CalibratedValue,
                            CommonCode = x.CommonCode,
                            Sign = (roundTotalIge && isAlex2 && x.CalibratedValue <= 20) ? Signs.LessThan : Signs.None,
                            Id = x.ID.ToString(),
                        }).ToList(),
                    GuideDotValues = m.AnalysisDataSet.AnalyticData.Where(x => x.FeatureName.IsSpotGroup(SpotTypeGroups.GuideDots))
                        .Select(x =>
                        new ExportableAllergen()
                        {
                            Value = (int)x.Value,
                            FeatureName = x.FeatureName,
                            CalibratedValue = x.CalibratedValue,
                            CommonCode = x.CommonCode,
                            Id = x.ID.ToString(),
                        }).ToList(),
                };
                // Each list is materialized with ToList before the record is stored, so the record
                // holds its own snapshot of the filtered rows.
                measurements.Add(result);
            }
            return measurements;
        }
    }
}
