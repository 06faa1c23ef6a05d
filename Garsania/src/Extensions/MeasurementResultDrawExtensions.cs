using System.Drawing;
using System.Drawing.Drawing2D;
using Garsania.Analysis;
using Garsania.Data;
using Garsania.Ui;

namespace Garsania.Extensions
{
    public static class MeasurementResultDrawExtensions
    {
        /// <summary>
        /// Paints the measurement's image and, when Program.AppSettings.RenderGrid is on, the array
        /// outline and every spot as a circle coloured by its flag. Highlighted and selected spots
        /// are always drawn. Spots sit at (X, Y) with diameter Size in feature coordinates, which
        /// DrawScalingFactor turns into image pixels and the picture box's scale and offset into
        /// viewer pixels: the inverse of the mapping the mouse handlers use.
        /// </summary>
        public static void DrawArray(this MeasurementResult measurement, GarsaniaPictureBox pictureBox, Graphics graphics,
            DrawingMode drawingMode, bool displayResearchSpots)
        {
            if (pictureBox.Image == null || measurement.Bitmap == null) return;

            pictureBox.CalculateScaleParameters();
            graphics.Clear(pictureBox.BackColor);
            graphics.DrawImage(measurement.Bitmap,
                pictureBox.ImageToViewerRectangle(new RectangleF(0, 0, measurement.Bitmap.Width, measurement.Bitmap.Height)));

            var scale = measurement.DrawScalingFactor;
            var renderGrid = Program.AppSettings.RenderGrid;
            // N switches the measurement's own mode; either one asks for the feature names.
            var annotate = drawingMode == DrawingMode.Annotation || measurement.drawingMode == DrawingMode.Annotation;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;

            if (renderGrid)
            {
                var array = pictureBox.ImageToViewerRectangle(new RectangleF(measurement.arrayRectangle.X * scale,
                    measurement.arrayRectangle.Y * scale, measurement.arrayRectangle.Width * scale, measurement.arrayRectangle.Height * scale));
                graphics.DrawRectangle(Pens.White, array.X, array.Y, array.Width, array.Height);
            }

            foreach (var feature in measurement.AnalysisDataSet.AnalyticData)
            {
                if (!displayResearchSpots && feature.FeatureName.IsSpotGroup(SpotTypeGroups.ResearchSpots)) continue;
                if (!renderGrid && !feature.Highlited && !feature.Selected) continue;

                var circle = pictureBox.ImageToViewerRectangle(new RectangleF(
                    (feature.X - feature.Size / 2f) * scale, (feature.Y - feature.Size / 2f) * scale,
                    feature.Size * scale, feature.Size * scale));

                if (feature.Highlited)
                {
                    using (var brush = new SolidBrush(Color.FromArgb(96, Color.White)))
                    {
                        graphics.FillEllipse(brush, circle);
                    }
                }

                using (var pen = new Pen(GetFlagColor((FeatureFlag)feature.Flag), feature.Selected || feature.Highlited ? 3 : 1))
                {
                    if (feature.Selected) pen.DashStyle = DashStyle.Dash;
                    graphics.DrawEllipse(pen, circle);
                }

                if (annotate && !string.IsNullOrEmpty(feature.FeatureName))
                {
                    graphics.DrawString(feature.FeatureName, pictureBox.Font, Brushes.White, circle.Right, circle.Top);
                }
            }
        }

        /// <summary>
        /// Warning spots are the "orange" ones the approval asks about; approving turns them Good
        /// (green).
        /// </summary>
        private static Color GetFlagColor(FeatureFlag flag)
        {
            switch (flag)
            {
                case FeatureFlag.Bad:
                    return Color.Red;
                case FeatureFlag.Absent:
                    return Color.DarkGray;
                case FeatureFlag.Present:
                    return Color.Yellow;
                case FeatureFlag.Good:
                    return Color.LimeGreen;
                case FeatureFlag.Warning:
                    return Color.Orange;
                default:
                    return Color.White;
            }
        }
    }
}
