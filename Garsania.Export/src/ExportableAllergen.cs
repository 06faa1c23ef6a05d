/*
 * Settable implementation of IExportableAllergen. The one-argument constructor sets only
 * FeatureName, leaving the other members at their defaults, with Sign as None.
 */
namespace Garsania.Export
{
    public class ExportableAllergen : IExportableAllergen
    {
        public ExportableAllergen()
        {
        }

        public ExportableAllergen(string featureName)
        {
            FeatureName = featureName;
        }

        public string Id { get; set; }
        public string FeatureName { get; set; }
        public string CommonCode { get; set; }
        public double CalibratedValue { get; set; }
        public Signs Sign { get; set; }
        public int Value { get; set; }
    }
}
