/*
 * Holds the state of one image analysis: the original and cropped pixel buffers with their sizes
 * and crop offset, the per-spot results, parsed calibration points, the QC outcome and any errors.
 * AnalysisService builds it in ApplyDefinition, which first points both pixel arrays at the same
 * input buffer. ResetArrayDefinition then fills Spots, and ReadCalibration sets IgeCalibrators.
 * ResetResults clears measurements but keeps spot positions.
 */
using System.Collections.Generic;
using System.Drawing;
using Garsania.Analysis.Qc;

namespace Garsania.Analysis.Analysis
{
    public class AnalysisResult
    {
        /// <summary>
        /// AnalysisService checks this with Any() after each stage and returns early once it holds
        /// an entry.
        /// </summary>
        public List<AnalysisError> Errors { get; set; } = new List<AnalysisError>();

        public string CalibrationString { get; set; }

        /// <summary>
        /// ResetGrid restores CroppedPixels from a clone of this array, so it must stay unmodified
        /// while the cropped copy changes.
        /// </summary>
        public ushort[] OriginalPixels { get; set; }

        public int OriginalPixelsWidth { get; set; }

        public int OriginalPixelsHeight { get; set; }

        public double DrawScalingFactor { get; set; } = 0.02224409393966198;

        public ushort[] CroppedPixels { get; set; }

        public int CroppedPixelsWidth { get; set; }

        public int CroppedPixelsHeight { get; set; }

        public int CroppedPixelsOffsetX { get; set; }

        public int CroppedPixelsOffsetY { get; set; }

        public System.Collections.Generic.IList<AnalysisResultSpot> Spots { get; set; } =
            new System.Collections.Generic.List<AnalysisResultSpot>();

        public double CurveCorrectionQc { get; set; }

        public QcResult? AutomaticQcResult { get; set; }

        public PointF[] IgeCalibrators { get; set; }

        public float Rotation { get; set; }

        /// <summary>
        /// Returns CalibrationString unchanged, which can be null.
        /// </summary>
        public override string ToString()
        {
            return CalibrationString;
        }


        /// <summary>
        /// Zeroes each spot's signal, noise and value fields and clears the QC result. X, Y, Size,
        /// Flag and Snr are left as they are.
        /// </summary>
        public void ResetResults()
        {
            foreach (var spot in Spots)
            {
                spot.SignalMean = 0;
                spot.SignalMedian = 0;
                spot.SignalPixels = 0;
                spot.SignalSd = 0;
                spot.NoiseMean = 0;
                spot.NoiseMedian = 0;
                spot.NoisePixels = 0;
                spot.NoiseSd = 0;
                spot.CalibratedValue = 0;
                spot.Value = 0;
            }

            AutomaticQcResult = null;
        }
    }
}
