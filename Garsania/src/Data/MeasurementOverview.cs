/*
 * Summary record of one stored measurement with its identifiers, QC and approval state, dates and
 * patient details, as listed in DataIndex.
 */
using System;
using Newtonsoft.Json;

namespace Garsania.Data
{
    public class MeasurementOverview
    {
        public int Id { get; set; }
        public string Qc { get; set; }
        public int Status { get; set; }
        public bool IsApproved { get; set; }

        /// <summary>
        /// Selection is UI state only and is left out of the JSON.
        /// </summary>
        [JsonIgnore]
        public bool IsSelected { get; set; }

        public DateTime? SamplingDate { get; set; }
        public DateTime? TestingDate { get; set; }
        public DateTime? AssayDate { get; set; }
        public DateTime? ApprovalDate { get; set; }
        public string Operator { get; set; }
        public string Info { get; set; }

        /// <summary>
        /// Unlike the other dates, DateOfBirth is not nullable and defaults to DateTime.MinValue
        /// when absent.
        /// </summary>
        public DateTime DateOfBirth { get; set; }
        public string SampleId { get; set; }
        public string PatientName { get; set; }

        public string Barcode { get; set; }

        public bool HasAllergeniusData { get; set; }

    }
}
