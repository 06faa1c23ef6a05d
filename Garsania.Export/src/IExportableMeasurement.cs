/*
 * Describes one measurement as the exporters read it: three allergen lists, each exported in its
 * own block, plus patient, sample and date fields. Only Id is settable, and neither exporter reads
 * it.
 */
using System;
using System.Collections.Generic;

namespace Garsania.Export
{
    public interface IExportableMeasurement
    {
        IEnumerable<IExportableAllergen> Allergens { get; }
        IEnumerable<IExportableAllergen> IgeValues { get; }
        IEnumerable<IExportableAllergen> GuideDotValues { get; }

        string Id { get; set; }
        string Barcode { get; }
        string SampleCode { get; }
        string PatientCode { get; }
        string PatientName { get; }
        DateTime? PatientDateOfBirth { get; }


        DateTime? SamplingDate { get; }
        DateTime? AssayDate { get; }
        DateTime? AnalyzedUtc { get; }
        DateTime? ApprovedUtc { get; }
        string User { get; }
        string Info { get; }


    }
}
