/*
 * Translates mouse and keyboard input on the image viewer into edits of a measurement's grid and
 * features. The mouse handlers convert viewer coordinates into measurement coordinates by dividing
 * by DrawScalingFactor, and they share state on the measurement. HandleMouseDown sets isTracking,
 * trackStart and ActionMode. HandleMouseMove turns each move into a delta and applies it to the
 * array or to the selected features. HandleMouseUp ends tracking and finishes a rubber-band
 * selection. Geometry edits go through AnalysisResultMapper: the measurement is mapped to an
 * analysis object, the operation runs there, and the result is mapped back. An approved
 * measurement blocks every edit.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Extensions.Logging;
using Garsania.Data;
using Garsania.Extensions;
using Garsania.Pylon;
using Garsania.Ui;
using NLog;
using Garsania.Analysis;
using Garsania.Analysis.Analysis;
using Garsania.Analysis.Qc;

namespace Garsania.Extensions
{
    public static class MeasurementResultUiExtensions
    {
        private static readonly NLog.ILogger Logger = LogManager.GetLogger("MeasurementResultUiExtensions");

        public static void HandleMouseMove(this MeasurementResult measurement, GarsaniaPictureBox imageViewer,
            MouseEventArgs e, ref DisplayInfo info)
        {
            if (imageViewer.Image == null) return;

            // Example: with DrawScalingFactor 2, an image point at (300,120) becomes measurement
            // point (150,60). All three mouse handlers use the same conversion.
            var location = imageViewer.ViewerToImagePoint(e.X, e.Y);
            var currentPoint = new Point
            {
                X = Convert.ToInt32(location.X / measurement.DrawScalingFactor),
                Y = Convert.ToInt32(location.Y / measurement.DrawScalingFactor)
            };
            // Track end and start
            measurement.trackEnd = currentPoint;
            var dx = measurement.trackEnd.X - measurement.trackStart.X;
            var dy = measurement.trackEnd.Y - measurement.trackStart.Y;
            // trackStart advances on every move, so dx and dy are the change since the previous
            // event or since mouse down, not since the drag began.
            measurement.trackStart = measurement.trackEnd;
            // Display info
            info.Position = currentPoint;
            // Hover info is filled in before the Approved check, so it still updates for approved
            // measurements.
            info.Feature = measurement.GetFeature(currentPoint.X, currentPoint.Y);
            info.PixelPosition = new Point(location.X, location.Y);

            if (measurement.Approved) return;
            // Track features
            if (measurement.isTracking && measurement.ActionMode == ActionMode.MoveArray)
            {
                // The whole grid is shifted by the step delta and written back into the
                // measurement.
                var spotAnalysis = new AnalysisResultMapper().Map(measurement);
                spotAnalysis.MoveArray(dx, dy);
                new AnalysisResultMapper().Map(spotAnalysis, measurement);

                imageViewer.Refresh();
            }
            else if (measurement.isTracking && measurement.ActionMode == ActionMode.MoveFeature)
            {
                foreach (var dataRow in measurement.AnalysisDataSet.AnalyticData.Where(x => x.Selected))
                {
                    // The measurement is mapped again for each selected row, so each move builds
                    // on the one written back before it. Rows whose FeatureName has no matching
                    // spot are skipped.
                    var spotAnalysis = new AnalysisResultMapper().Map(measurement);
                    var spot = spotAnalysis.Spots.FirstOrDefault(x => x.FeatureName == dataRow.FeatureName);
                    if (spot != null)
                    {
                        spotAnalysis.MoveSpot(spot, dx, dy);
                        new AnalysisResultMapper().Map(spotAnalysis, measurement);

                        imageViewer.Refresh();
                    }
                }
            }
            else if (measurement.ActionMode == ActionMode.MultiSelectFeatures)
            {
                // The rectangle is drawn straight onto the control, so the next Refresh erases it.
                using (var graphics = imageViewer.CreateGraphics())
                    graphics.DrawRectangle(Pens.Red, imageViewer.Selection);
            }
        }

        public static void HandleMouseDown(this MeasurementResult measurement, GarsaniaPictureBox imageViewer,
            MouseEventArgs e)
        {
            if (imageViewer.Image == null) return;
            if (measurement.Approved) return;

            // Tracking starts before the mode is chosen, so every branch below, including the
            // no-op, leaves drags active until mouse up.
            measurement.isTracking = true;

            var location = imageViewer.ViewerToImagePoint(e.X, e.Y);
            var currentPoint = new Point
            {
                X = Convert.ToInt32(location.X / measurement.DrawScalingFactor),
                Y = Convert.ToInt32(location.Y / measurement.DrawScalingFactor)
            };
            measurement.trackStart = currentPoint;

            // Update based on current mode
            if (measurement.ActionMode == ActionMode.None || (measurement.ActionMode == ActionMode.MoveArray &&
                                                              measurement.arrayRectangle.Contains(currentPoint)))
            {
                // From None, any press starts an array move. In MoveArray, a press inside
                // arrayRectangle keeps that mode, while a press outside falls to the last branch
                // and sets None.
                measurement.ActionMode = ActionMode.MoveArray;
            }
            else if (measurement.ActionMode == ActionMode.MoveFeature &&
                     measurement.IsInsideFeatures(currentPoint.X, currentPoint.Y) &&
                     !measurement.IsSelectedFeature(currentPoint.X, currentPoint.Y))
            {
                // With Ctrl held (multiSelect, set in HandleKey), the clicked feature is added to
                // the selection; otherwise it replaces the selection. A press on an already
                // selected feature changes nothing, so the drag then moves the whole selection.
                measurement.SelectFeature(currentPoint.X, currentPoint.Y, measurement.multiSelect);
                imageViewer.Refresh();
            }
            else if (measurement.ActionMode == ActionMode.MoveFeature
                     && measurement.IsInsideFeatures(currentPoint.X, currentPoint.Y) &&
                     measurement.IsSelectedFeature(currentPoint.X, currentPoint.Y))
            {
                // no-op
            }
            else if (measurement.ActionMode == ActionMode.MoveFeature)
            {
                // This branch is reached only when the press hits no feature. SelectFeature then
                // just clears the selection unless Ctrl is held, and the press starts a rubber
                // band from selectStart.
                measurement.SelectFeature(currentPoint.X, currentPoint.Y, measurement.multiSelect);
                measurement.ActionMode = ActionMode.MultiSelectFeatures;
                measurement.selectStart = currentPoint;
                imageViewer.Refresh();
            }
            else
            {
                // A press in MultiSelectFeatures mode, or a MoveArray press outside the array,
                // lands here.
                measurement.ActionMode = ActionMode.None;
            }
        }

        public static void HandleMouseUp(this MeasurementResult measurement, GarsaniaPictureBox imageViewer,
            MouseEventArgs e)
        {
            // Unlike the other handlers, this one accepts a null measurement.
            if (measurement == null || measurement.Approved) return;

            measurement.isTracking = false;

            // Update based on current mode
            if (measurement.ActionMode == ActionMode.MultiSelectFeatures)
            {
                var location = imageViewer.ViewerToImagePoint(e.X, e.Y);
                var currentPoint = new Point
                {
                    X = Convert.ToInt32(location.X / measurement.DrawScalingFactor),
                    Y = Convert.ToInt32(location.Y / measurement.DrawScalingFactor)
                };
                measurement.trackEnd = currentPoint;
                var w = measurement.trackEnd.X - measurement.selectStart.X;
                var h = measurement.trackEnd.Y - measurement.selectStart.Y;
                // Example: start (10,20) released at (40,50) gives Rectangle(10,20,30,30).
                // SelectFeatures only adds to the selection, and the mode returns to MoveFeature.
                var rectangle = new Rectangle(measurement.selectStart.X, measurement.selectStart.Y, w, h);
                measurement.SelectFeatures(rectangle);
                measurement.ActionMode = ActionMode.MoveFeature;
                imageViewer.Refresh();
            }
        }

        /// <summary>
        /// Returns true after actions that changed the measurement or its display. Returns false
        /// for mode switches, ignored keys and refused actions.
        /// </summary>
        public static bool HandleKey(this MeasurementResult measurement, GarsaniaPictureBox pictureBox, KeyEventArgs e,
            bool up)
        {
            if (measurement.Approved) return false;
            // The Ctrl state is copied on every key event, up or down, so multiSelect follows the
            // Control key for the mouse handlers.
            measurement.multiSelect = e.Control;

            // N toggles only on key down, and every key below is also handled only on key down.
            if (e.KeyCode == Keys.N && !up)
            {
                measurement.drawingMode = measurement.drawingMode == DrawingMode.Normal
                    ? DrawingMode.Annotation
                    : DrawingMode.Normal;
                return true;
            }

            if (up) return false;

            // This is checked before the plain R key, which would otherwise rotate the array.
            if (e.Control && e.KeyCode == Keys.R)
            {
                Logger.Warn("CTRL+R pressed. Resetting image ...");
                if (measurement.Approved) return false;

                // originalPixels is filled by SetPixels; while it is null, the reset is refused.
                if (measurement.originalPixels == null)
                {
                    Logger.Error("Unable to reset image, because the original pixels are not available.");
                    return false;
                }

                var qcFactory = new QcServiceFactory(new Logger<IQcService>(),
                    new BackgroundStatisticsService(new Logger<BackgroundStatisticsService>()));
                var analysisService = new AnalysisService(new Logger<AnalysisService>(),
                    new Garsania.Analysis.GarsaniaDefinitionsProvider(Program.AppSettings), qcFactory);

                var analysis = new AnalysisResultMapper().Map(measurement);
                // ResetGrid runs on the mapped analysis, and the result is copied back before the
                // picture box is given the current Bitmap.
                analysisService.ResetGrid(analysis, true);
                new AnalysisResultMapper().Map(analysis, measurement);

                pictureBox.Image = measurement.Bitmap;

                return true;
            }

            if (e.KeyCode == Keys.F)
            {
                // Mode keys only change ActionMode, which the next mouse press reads.
                measurement.ActionMode = ActionMode.MoveFeature;
                return false;
            }

            if (e.KeyCode == Keys.A)
            {
                measurement.ActionMode = ActionMode.MoveArray;
                return false;
            }

            if (e.KeyCode == Keys.G)
            {
                // Flags go to selected features only, and SetFeatureFlag then resets the results.
                measurement.SetFeatureFlag(Data.FeatureFlag.Good);
                return true;
            }

            if (e.KeyCode == Keys.B)
            {
                measurement.SetFeatureFlag(Data.FeatureFlag.Bad);
                return true;
            }

            if (e.KeyCode == Keys.F5)
            {
                // Reprocess, starting with quantification
                if (measurement.ProcessingComplete)
                {
                    Logger.Warn("F5 pressed, but measurement already processed.");
                    return false;
                }

                Logger.Warn("F5 pressed. Reprocessing ...");
                measurement.AnalyzeWithoutGridFinding(Program.AppSettings, new Logger<AnalyzeService>());
                pictureBox.Image = measurement.Bitmap;
                return true;
            }

            if (e.KeyCode == Keys.Q)
            {
                Logger.Warn("Q pressed. Analyzing ...");
                var qcFactory = new QcServiceFactory(new Logger<IQcService>(),
                    new BackgroundStatisticsService(new Logger<BackgroundStatisticsService>()));
                
                var analysis = new AnalysisResultMapper().Map(measurement);
                // The steps run in order: quantify, then normalize, then QC, whose implementation
                // is chosen by the analysis CalibrationString. No refresh follows, unlike W and
                // the rotation keys.
                analysis.QuantifyFeatures(false);
                analysis.NormalizeData(new Logger<AnalysisService>());
                
                var qc = qcFactory.GetQcService(analysis.CalibrationString);
                qc.PerformQc(analysis);

                new AnalysisResultMapper().Map(analysis, measurement);
                return true;
            }

            if (e.KeyCode == Keys.W)
            {
                Logger.Warn("W pressed. Finding grid ...");
                var analysis = new AnalysisResultMapper().Map(measurement);
                analysis.FindGrid();
                new AnalysisResultMapper().Map(analysis, measurement);

                pictureBox.Refresh();
                return true;
            }

            if (e.KeyCode == Keys.L)
            {
                var analysis = new AnalysisResultMapper().Map(measurement);
                // L and R turn the array by half a step in opposite directions, and X turns it by
                // 90.
                analysis.RotateArray(-0.5f);
                new AnalysisResultMapper().Map(analysis, measurement);

                pictureBox.Refresh();
                return true;
            }

            if (e.KeyCode == Keys.R)
            {
                var analysis = new AnalysisResultMapper().Map(measurement);
                analysis.RotateArray(+0.5f);
                new AnalysisResultMapper().Map(analysis, measurement);

                pictureBox.Refresh();
                return true;
            }

            if (e.KeyCode == Keys.X)
            {
                var analysis = new AnalysisResultMapper().Map(measurement);
                analysis.RotateArray(90);

                new AnalysisResultMapper().Map(analysis, measurement);

                pictureBox.Refresh();
                return true;
            }

            if (e.KeyCode == Keys.Add)
            {
                // Keys.Add and Keys.Subtract are the numeric keypad keys; they grow or shrink the
                // selected features by SizeChange.
                measurement.ResizeFeatures(+MeasurementResult.SizeChange);
                pictureBox.Refresh();
                return true;
            }

            if (e.KeyCode == Keys.Subtract)
            {
                measurement.ResizeFeatures(-MeasurementResult.SizeChange);
                pictureBox.Refresh();
                return true;
            }

            return false;
        }
    }
}
