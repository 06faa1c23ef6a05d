/*
 * Buckets a feature's calibrated value into five intensity levels. A null feature is treated as
 * None.
 */
namespace Garsania.Analysis
{
    public static class FeatureValueExtensions
    {
        public enum FeatureIntensity
        {
            None,
            Low,
            Medium,
            High,
            VeryHigh
        }

        public static FeatureIntensity GetIntensity(this IFeatureValue feature)
        {
            if (feature == null)
            {
                return FeatureIntensity.None;
            }

            // The checks run from the top down, so each threshold acts as a lower bound. For
            // example, 15 gives High (it is not above 15), 5 gives High, 0.99 gives Low, and 0.29,
            // negative values and NaN give None.
            if (feature.CalibratedValue > 15)
            {
                return FeatureIntensity.VeryHigh;
            }
            if (feature.CalibratedValue >= 5)
            {
                return FeatureIntensity.High;
            }
            if (feature.CalibratedValue >= 1)
            {
                return FeatureIntensity.Medium;
            }
            if (feature.CalibratedValue >= 0.3)
            {
                return FeatureIntensity.Low;
            }
            return  FeatureIntensity.None;
        }
    }
}
