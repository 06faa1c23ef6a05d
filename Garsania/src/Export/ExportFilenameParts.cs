/*
 * Parts that an export file name can be built from.
 */
namespace Garsania.Export
{
    public enum ExportFilenameParts
    {
        PatientId,
        SampleId,
        MeasurementId,
        DateTime,
        PatientName
    }
}
