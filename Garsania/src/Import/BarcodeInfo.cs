using System;

namespace Garsania.Import
{
    /// <summary>
    /// One row of an import CSV file: the sample information for the measurement whose barcode
    /// starts with Barcode.
    /// </summary>
    public class BarcodeInfo
    {
        public string Barcode { get; set; }
        public string SampleId { get; set; }
        public string PatientName { get; set; }
        public string PatientId { get; set; }
        public DateTime? DateOfBirth { get; set; }
        public DateTime? SamplingDate { get; set; }
        public string ReferringPhysician { get; set; }
    }
}
