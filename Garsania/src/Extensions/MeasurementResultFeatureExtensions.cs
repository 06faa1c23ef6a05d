/*
 * Hit-tests and edits the circular features of a measurement's analytic data by image coordinates.
 * Every lookup goes through IsInsideFeature, which treats each row as a circle centred on its X
 * and Y with diameter Size. The selection methods set the Selected flag. The resize and flag
 * methods then act only on selected rows and call ResetResults afterwards.
 */
using System;
using System.Linq;
using Garsania.Data;

namespace Garsania.Extensions
{
    public static class MeasurementResultFeatureExtensions
    {
        public static bool IsInsideFeatures(this MeasurementResult measurement, int x, int y)
        {
            return measurement.AnalysisDataSet.AnalyticData.Any(feature => IsInsideFeature(feature, x, y));
        }

        public static AnalysisDataSet.AnalyticDataRow GetFeature(this MeasurementResult measurement, int x, int y)
        {
            return measurement.AnalysisDataSet.AnalyticData.FirstOrDefault(feature => IsInsideFeature(feature, x, y));
        }

        /// <summary>
        /// Reports the Selected flag of the first feature that contains the point, and false when
        /// no feature contains it.
        /// </summary>
        public static bool IsSelectedFeature(this MeasurementResult measurement, int x, int y)
        {
            return measurement.AnalysisDataSet.AnalyticData
                .Where(feature => IsInsideFeature(feature, x, y))
                .Select(feature => feature.Selected)
                .FirstOrDefault();
        }

        /// <summary>
        /// Example: centre (10,10) with Size 8 gives radius 4. Point (13,13) is sqrt(18) ≈ 4.24
        /// away, so it is outside, while (12,13) at sqrt(13) ≈ 3.61 is inside. A point exactly on
        /// the edge counts as inside.
        /// </summary>
        private static bool IsInsideFeature(AnalysisDataSet.AnalyticDataRow feature, int x, int y)
        {
            if (feature == null) return false;
            var radius = feature.Size / 2.0;
            var dx = (x - feature.X) * (x - feature.X);
            var dy = (y - feature.Y) * (y - feature.Y);
            var distance = Math.Sqrt(dx + dy);
            return distance <= radius;
        }

        /// <summary>
        /// With add false, every feature not under the point is deselected, so a click on empty
        /// space clears the selection. With add true, existing selections are kept.
        /// </summary>
        public static void SelectFeature(this MeasurementResult measurement, int x, int y, bool add)
        {
            foreach (var feature in measurement.AnalysisDataSet.AnalyticData)
            {
                if (IsInsideFeature(feature, x, y))
                {
                    feature.Selected = true;
                }
                else
                {
                    if (!add) feature.Selected = false;
                }
            }
        }

        /// <summary>
        /// Only adds to the selection and never removes from it; a feature counts when its centre
        /// lies in the rectangle.
        /// </summary>
        public static void SelectFeatures(this MeasurementResult measurement, System.Drawing.Rectangle rect)
        {
            foreach (var feature in measurement.AnalysisDataSet.AnalyticData)
            {
                if (rect.Contains(feature.X, feature.Y)) feature.Selected = true;
            }
        }

        public static void ResizeFeatures(this MeasurementResult measurement, int ds)
        {
            foreach (var feature in measurement.AnalysisDataSet.AnalyticData)
            {
                if (feature.Selected) feature.Size += ds;
            }

            // ResetResults runs even when no feature was selected.
            measurement.ResetResults();
        }

        public static void SetFeatureFlag(this MeasurementResult measurement, FeatureFlag flag)
        {
            foreach (var feature in measurement.AnalysisDataSet.AnalyticData)
            {
                if (!feature.Selected) continue;
                feature.Flag = (int) flag;
            }

            measurement.ResetResults();
        }
    }
}
