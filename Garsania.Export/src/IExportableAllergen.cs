/*
 * Describes one result read by the exporters, plus Signs, whose non-None members make the Excel
 * export put a comparison symbol before the value.
 */
namespace Garsania.Export
{
    public interface IExportableAllergen
    {
        string Id { get; }
        string FeatureName { get; }
        string CommonCode { get; }
        double CalibratedValue { get; }
        int Value { get; }
        Signs Sign { get; set; }
    }

    public enum Signs
    {
        None = 0,
        GreaterThan = 1,
        LessThan = 2,
        GreaterOrEqualThan = 3,
        LessOrEqualThan = 4,
    }
}
