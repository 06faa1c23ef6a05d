/*
 * Converts between an AnalysisResult and a MeasurementResult whose AnalysisDataSet holds an Info
 * table and one AnalyticData row per spot. The overload that takes a Definition creates a new
 * measurement, joining each analysed spot to its definition entry by FeatureName. The overload
 * that takes a target measurement updates that measurement in place with positions, signal and
 * noise statistics and QC text, then renders its bitmap. The single-argument overload reads the
 * tables back into a new AnalysisResult, so a measurement can move between both forms.
 */
using System;
using System.Drawing;
using System.Linq;
using Garsania.Analysis.Analysis;
using Garsania.Analysis.Definitions;
using Garsania.Data;
using Garsania.Extensions;

namespace Garsania.Analysis
{
    public class AnalysisResultMapper
    {
        /// <summary>
        /// Builds a new measurement. Each row takes its descriptive fields from the definition and
        /// its position and size from the analysis. Signal, noise, value and calibrated value start
        /// at zero and Flag at 0; the updating overload below is the one that copies measured
        /// values in.
        /// </summary>
        public MeasurementResult Map(AnalysisResult analysisResult, Definition definition)
        {
            var measurement = new MeasurementResult((float)analysisResult.DrawScalingFactor)
            {
                Barcode = analysisResult.CalibrationString,
                AnalysisResult = analysisResult
            };
            // Adds one Info row, so Info[0] exists for the other overloads, which write and read
            // Rotation there.
            measurement.AnalysisDataSet.Info.AddInfoRow(0.0d);
            // Iterates a ToList snapshot of the spots. The definition's Id for each spot must be
            // an integer string, because int.Parse throws on anything else, for example 'A12'.
            foreach (var analysisResultSpot in analysisResult.Spots.ToList())
            {
                var analysisSpot = definition.FindSpot(analysisResultSpot.FeatureName);

                var newRow = measurement.AnalysisDataSet.AnalyticData.NewAnalyticDataRow();
                newRow.ID = int.Parse(analysisSpot.Id);
                newRow.FeatureName = analysisSpot.FeatureName;
                newRow.Info = analysisSpot.Info;
                newRow.AllergomeCode = analysisSpot.AllergomeCode;
                newRow.BiochemicalName = analysisSpot.BiochemicalName;
                newRow.CommonCode = analysisSpot.CommonCode;
                newRow.CommonName = analysisSpot.CommonName;
                newRow.LatinCode = analysisSpot.LatinCode;
                newRow.LatinName = analysisSpot.LatinName;
                newRow.Link = analysisSpot.Link;
                // X, Y and Size take the spot's current values, while XU, YU and SizeU take its
                // AutomaticallyDetected values.
                newRow.Size = analysisResultSpot.Size;
                newRow.X = analysisResultSpot.X;
                newRow.Y = analysisResultSpot.Y;
                newRow.XU = analysisResultSpot.AutomaticallyDetectedX;
                newRow.YU = analysisResultSpot.AutomaticallyDetectedY;
                newRow.SizeU = analysisResultSpot.AutomaticallyDetectedSize;
                newRow.Tissue = analysisSpot.Tissue;
                newRow.TissueDetail = analysisSpot.TissueDetail;
                newRow.Type = analysisSpot.Type;
                newRow.Exposure = analysisSpot.Exposure;
                newRow.Flag = 0;
                newRow.Highlited = false;
                newRow.SignalMedian = 0.0d;
                newRow.SignalMean = 0.0d;
                newRow.SignalIntegration = 0;
                newRow.SignalSD = 0.0d;
                newRow.SNR = 0.0d;
                newRow.Value = 0.0d;
                newRow.NoiseMean = 0.0d;
                newRow.NoiseMedian = 0.0d;
                newRow.NoisePixels = 0;
                newRow.NoiseSD = 0.0d;
                newRow.CalibratedValue = 0.0d;
                newRow.Selected = false;
                newRow.ShowResult = true;
                // Checks the rows already added for the same ID before this row goes in. If two
                // definition spots both have Id '7', the whole mapping stops with an exception and
                // the partly filled measurement is never returned.
                var existingSpots = measurement.AnalysisDataSet.AnalyticData.Where(x => x.ID == newRow.ID).ToList();

                if (existingSpots.Any())
                {
                    throw new Exception($"There is already a spot '{existingSpots.First().FeatureName}' with ID '{newRow.ID}' (spot '{newRow.FeatureName}'). Please check your definition, each spot needs a unique ID.");
                }

                measurement.AnalysisDataSet.AnalyticData.AddAnalyticDataRow(newRow);
            }

            return measurement;
        }

        /// <summary>
        /// Updates an existing measurement in place. Only rows already in AnalyticData change. A
        /// row whose FeatureName has no matching spot keeps its old values, and a spot with no
        /// matching row is ignored.
        /// </summary>
        public void Map(AnalysisResult from, MeasurementResult to)
        {
            to.AnalysisResult = from;
            to.Pixels = from.CroppedPixels;
            // The crop offset and size are stored as imageSize. The reverse overload reads them
            // back into CroppedPixelsOffsetX/Y, CroppedPixelsWidth and CroppedPixelsHeight.
            to.imageSize = new Rectangle(from.CroppedPixelsOffsetX, from.CroppedPixelsOffsetY, from.CroppedPixelsWidth, from.CroppedPixelsHeight);
            to.IgECalibrators = from.IgeCalibrators;
            to.DrawScalingFactor = (float)from.DrawScalingFactor;
            to.Barcode = from.CalibrationString;

            // Creates an Info row only when the table is empty, because Info[0] is written on the
            // next line.
            if (to.AnalysisDataSet.Info.Count == 0)
            {
                var dr = to.AnalysisDataSet.Info.NewInfoRow();
                to.AnalysisDataSet.Info.AddInfoRow(dr);
            }
            to.AnalysisDataSet.Info[0].Rotation = from.Rotation;

            to.arrayRectangle = from.CalculateArrayDimensions();

            to.ProcessingComplete = false;

            foreach (var analyticDataRow in to.AnalysisDataSet.AnalyticData)
            {
                // FirstOrDefault takes the first spot with this FeatureName, so rows with
                // duplicate names all receive that same spot's values.
                var analysisResultSpot = from.Spots.FirstOrDefault(x => x.FeatureName == analyticDataRow.FeatureName);
                if (analysisResultSpot != null)
                {
                    analyticDataRow.X = analysisResultSpot.X;
                    analyticDataRow.Y = analysisResultSpot.Y;
                    analyticDataRow.Size = analysisResultSpot.Size;
                    analyticDataRow.XU = analysisResultSpot.AutomaticallyDetectedX;
                    analyticDataRow.YU = analysisResultSpot.AutomaticallyDetectedY;
                    analyticDataRow.SizeU = analysisResultSpot.AutomaticallyDetectedSize;
                    analyticDataRow.CalibratedValue = analysisResultSpot.CalibratedValue;
                    analyticDataRow.Value = analysisResultSpot.Value;
                    analyticDataRow.Flag = (int)analysisResultSpot.Flag;
                    analyticDataRow.NoiseMean = analysisResultSpot.NoiseMean;
                    analyticDataRow.NoiseMedian = analysisResultSpot.NoiseMedian;
                    analyticDataRow.NoisePixels = analysisResultSpot.NoisePixels;
                    analyticDataRow.NoiseSD = analysisResultSpot.NoiseSd;
                    analyticDataRow.SNR = analysisResultSpot.Snr;
                    analyticDataRow.SignalMean = analysisResultSpot.SignalMean;
                    analyticDataRow.SignalMedian = analysisResultSpot.SignalMedian;
                    analyticDataRow.SignalPixels = analysisResultSpot.SignalPixels;
                    analyticDataRow.SignalSD = analysisResultSpot.SignalSd;
                }
            }


            // Turns the nullable QC enum into text: no value gives 'NA', Failed gives 'FAIL', and
            // any other value gives 'OK'. QCResult and AutomaticQcResult always receive the same
            // text.
            if (!from.AutomaticQcResult.HasValue)
            {
                to.QCResult = "NA";
                to.AutomaticQcResult = "NA";
            }
            else if (from.AutomaticQcResult.Value == Qc.QcResult.Failed)
            {
                to.QCResult = "FAIL";
                to.AutomaticQcResult = "FAIL";
            }
            else
            {
                to.QCResult = "OK";
                to.AutomaticQcResult = "OK";
            }

            // Rendering runs last, after every field and row above has been updated.
            to.RenderBitmap();
        }

        /// <summary>
        /// Rebuilds an AnalysisResult from a measurement. It needs at least one Info row, because
        /// Rotation is read from Info[0]. Each spot gets back only FeatureName and the measured
        /// values, not the definition's descriptive fields.
        /// </summary>
        public AnalysisResult Map(MeasurementResult from)
        {
            // QC text is compared ignoring case. 'FAIL' or 'fail' gives Failed, 'OK' gives Ok, and
            // anything else, including null and 'NA', gives null, so 'NA' comes back as 'NA'
            // through the updating overload. Value is cast to int, which cuts toward zero: 12.9
            // becomes 12. Flag is cast by its number to Analysis.FeatureFlag.
            var result = new AnalysisResult
            {
                CalibrationString = from.Barcode,
                IgeCalibrators = from.IgECalibrators,
                CroppedPixels = from.Pixels,
                CroppedPixelsWidth = from.imageSize.Width,
                CroppedPixelsHeight = from.imageSize.Height,
                CroppedPixelsOffsetX = from.imageSize.X,
                CroppedPixelsOffsetY = from.imageSize.Y,
                OriginalPixels = from.originalPixels,
                OriginalPixelsHeight = from.originalSize.Height,
                OriginalPixelsWidth = from.originalSize.Width,
                DrawScalingFactor = from.DrawScalingFactor,
                Rotation = (float)from.AnalysisDataSet.Info[0].Rotation,
                AutomaticQcResult = (from.AutomaticQcResult ?? "").Equals("FAIL", StringComparison.InvariantCultureIgnoreCase)
                    ? (Qc.QcResult?)Qc.QcResult.Failed
                    : (from.AutomaticQcResult ?? "").Equals("OK", StringComparison.InvariantCultureIgnoreCase)
                        ? (Qc.QcResult?)Qc.QcResult.Ok
                        : null,
                Spots = from.AnalysisDataSet.AnalyticData.Select(x =>
                    new AnalysisResultSpot
                    {
                        FeatureName = x.FeatureName,
                        Size = x.Size,
                        Y = x.Y,
                        Value = (int)x.Value,
                        X = x.X,
                        AutomaticallyDetectedX = x.XU,
                        AutomaticallyDetectedY = x.YU,
                        AutomaticallyDetectedSize = x.SizeU,
                        SignalSd = x.SignalSD,
                        SignalMedian = x.SignalMedian,
                        Flag = (Analysis.FeatureFlag)x.Flag,
                        NoiseMean = x.NoiseMean,
                        NoisePixels = x.NoisePixels,
                        NoiseSd = x.NoiseSD,
                        Snr = x.SNR,
                        SignalPixels = x.SignalPixels,
                        CalibratedValue = x.CalibratedValue,
                        NoiseMedian = x.NoiseMedian,
                        SignalMean = x.SignalMean
                    })
                    .ToList()
            };

            return result;
        }
    }
}
