/*
 * Holds everything a report template reads for one measurement, and ReportGeneratorService passes
 * it to whichever templating engine renders the report. It carries output-target flags, settings,
 * translations, patient and summary sections, and several lists of result rows. Each row keeps
 * both a translated and an untranslated form of its text fields. Rows can build their own sort key
 * from the allergen and be copied one by one. Report parts form a simple two-level tree of named
 * values.
 */
using Newtonsoft.Json.Serialization;
using Garsania.Analysis.Reports;
using Garsania.Data;
using Garsania.Settings;
using Garsania.Storage;
using Garsania.Translations;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Garsania.Reporting
{
    public class ReportViewModel
    {
        /// <summary>
        /// TargetIsPdf and TargetIsHtml are set independently, and nothing here keeps exactly one
        /// of them true.
        /// </summary>
        public bool TargetIsPdf { get; set; }
        public bool TargetIsHtml { get; set; }
        public string MeasurementId { get; set; }
        public bool DisplayTotalIge { get; set; }
        /// <summary>
        /// Inverse of DisplayTotalIge for templates that cannot negate a condition.
        /// </summary>
        public bool HideTotalIge => !DisplayTotalIge;

        /// <summary>
        /// Templates can read any setting through this reference, not only the values copied onto
        /// the model.
        /// </summary>
        public IAppSettings AppSettings { get; set; }

        public IDictionary<string, string> Translations { get; set; }

        public ReportPatientViewModel Patient { get; set; }

        public ReportSummaryViewModel Summary { get; set; }

        /// <summary>
        /// This is a stored flag, unlike the computed Has* properties, so nothing ties it to
        /// whether AllergeniusReport has entries.
        /// </summary>
        public bool HasAllergeniusReport { get; set; }
        public IEnumerable<ReportPart> AllergeniusReport { get; set; }

        public IEnumerable<Measurement> Measurements { get; set; }
        /// <summary>
        /// These Has* properties throw if the matching list was left null; the builder must always
        /// assign them.
        /// </summary>
        public bool HasMeasurements => Measurements.Any();

        /// <summary>
        /// The class never derives these filtered lists from Measurements, so whoever fills the
        /// model must assign each one.
        /// </summary>
        public IEnumerable<Measurement> Measurements_All { get; set; }
        public bool HasMeasurements_All => Measurements_All.Any();

        public IEnumerable<Measurement> Measurements_PositiveOnly { get; set; }
        public bool HasMeasurements_PositiveOnly => Measurements_PositiveOnly.Any();

        public IEnumerable<Measurement> Measurements_NegativeOnly { get; set; }
        public bool HasMeasurements_NegativeOnly => Measurements_NegativeOnly.Any();

        /// <summary>
        /// Keyed by allergen; duplicate allergens cannot both be present.
        /// </summary>
        public IDictionary<string, Measurement> MeasurementsByAllergen { get; set; }

        /// <summary>
        /// One result row. IsPositive and IsNegative are separate flags that both default to false,
        /// so a row can be neither.
        /// </summary>
        public class Measurement
        {
            public SpotGroup Group { get; set; }
            public SpotSubgroup SubGroup { get; set; }

            public string Header { get; set; }
            public string Subheader { get; set; }

            public string Name { get; set; }
            public string UntranslatedName { get; set; }

            public string Allergen { get; set; }
            public string UntranslatedAllergen { get; set; }

            public string Em { get; set; }
            public string UntranslatedEm { get; set; }

            public string Function { get; set; }
            public string UntranslatedFunction { get; set; }

            public string Kual { get; set; }
            /// <summary>
            /// Kual is the text shown in the report and KualValue its numeric form; both are stored
            /// as given, and nothing here keeps them in step.
            /// </summary>
            public double KualValue { get; set; }

            public string Intensity { get; set; }

            public bool KualIsRounded { get; set; } = false;

            public bool DisplayWarning { get; set; } = false;

            public bool IsPositive { get; set; } = false;
            public bool IsNegative { get; set; } = false;

            public bool IsVisibleByFilter { get; set; }

            public bool IsExtract { get; set; } = false;
            public bool IsMolecule { get; set; } = false;

            public override string ToString()
            {
                return $"{ UntranslatedAllergen } ({ Name })";
            }

            /// <summary>
            /// Returns an orderable version of the allergen, where numbers are padded with zeroes and can be sorted accurately.
            /// </summary>
            public string SortableAllergen
            {
                get
                {
                    var sortable = "";
                    // Plus signs act as separators. Repeated spaces give empty parts, and each of
                    // them adds a space that Trim does not remove when it falls inside the key.
                    var parts = (Allergen ?? "").Replace("+", " ").Split(' ');
                    foreach(var part in parts)
                    {
                        // Any number style with invariant culture is accepted, so "1.5" floors to
                        // 1; values beyond int range are not guarded.
                        if(double.TryParse(part, NumberStyles.Any, CultureInfo.InvariantCulture, out var n))
                        {
                            // Numbers get a "z" prefix and are padded to ten digits, so they sort
                            // as text in number order: "Bet v 1" becomes "Bet v z0000000001",
                            // which sorts before "Bet v z0000000010".
                            sortable += " z" + ((int)Math.Floor(n)).ToString().PadLeft(10, '0');
                        }
                        else
                        {
                            sortable += " " + part;
                        }
                    }
                    // Underscores are turned into spaces only after parsing, so a part such as
                    // "a_1" stays text and is not read as a number.
                    return sortable.Trim().Replace("_", " ");
                }
            }

            /// <summary>
            /// Shallow copy: Group and SubGroup are shared with the original.
            /// </summary>
            public Measurement Clone()
            {
                // Every settable property of the row is listed here, so a new property must be
                // added too or clones will silently lose it.
                return new ReportViewModel.Measurement
                {
                    Header = Header,
                    DisplayWarning = DisplayWarning,
                    Subheader = Subheader,
                    Name = Name,
                    UntranslatedName = UntranslatedName,
                    IsVisibleByFilter = IsVisibleByFilter,
                    IsPositive = IsPositive,
                    IsNegative = IsNegative,
                    Allergen = Allergen,
                    UntranslatedAllergen = UntranslatedAllergen,
                    Em = Em,
                    UntranslatedEm = UntranslatedEm,
                    Function = Function,
                    UntranslatedFunction = UntranslatedFunction,
                    Intensity = Intensity,
                    Kual = Kual,
                    KualValue = KualValue,
                    KualIsRounded = KualIsRounded,
                    IsMolecule = IsMolecule,
                    IsExtract = IsExtract,
                    Group = Group,
                    SubGroup = SubGroup
                };
            }
        }

        /// <summary>
        /// Two levels only: a part holds named sub-parts, and sub-parts hold no further children.
        /// </summary>
        public class ReportPart
        {
            public string Name { get; set; }
            public string Value { get; set; }
            public IEnumerable<SubReportPart> SubReports { get; set; }
        }

        public class SubReportPart
        {
            public string Name { get; set; }
            public string Value { get; set; }
        }
    }
}
