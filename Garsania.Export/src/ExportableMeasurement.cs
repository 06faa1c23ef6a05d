/*
 * Settable property bag implementing IExportableMeasurement. The three allergen lists start as
 * null, and both exporters treat a null list as empty. Dates left null become empty cells or
 * fields.
 */
using System;
using System.Collections.Generic;

namespace Garsania.Export
{
    public class ExportableMeasurement : IExportableMeasurement
    {
        public IEnumerable<IExportableAllergen> Allergens { get; set; }
        public IEnumerable<IExportableAllergen> IgeValues { get; set; }
        public IEnumerable<IExportableAllergen> GuideDotValues { get; set; }

        public string Id { get; set; }
        public string Barcode { get;set; }
        public string SampleCode { get; set; }
        public string PatientCode { get; set; }
        public string PatientName { get; set; }
        public DateTime? PatientDateOfBirth { get; set; }


        public DateTime? SamplingDate { get; set; }
        public DateTime? AssayDate { get; set; }
        public DateTime? AnalyzedUtc { get; set; }
        public DateTime? ApprovedUtc { get; set; }
        public string User { get; set; }
        public string Info { get; set; }
    }
}
