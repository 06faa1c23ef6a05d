/*
 * Holds one measured feature: its position and size, its signal and noise statistics, derived
 * values and a flag. The constructor copies a DefinitionSpot's position and size twice: into X, Y
 * and Size, which may later be moved, and into the AutomaticallyDetected fields, which ResetGrid
 * copies back to restore the detected layout.
 */
using Garsania.Analysis.Definitions;

namespace Garsania.Analysis.Analysis
{
    public class AnalysisResultSpot : IFeatureName, IFeatureValue
    {
        /// <summary>
        /// Leaves every property at its default: null name, zero coordinates and zero statistics.
        /// </summary>
        public AnalysisResultSpot()
        {
        }

        public AnalysisResultSpot(DefinitionSpot definition)
        {
            X = definition.X;
            Y = definition.Y;
            Size = definition.Size;

            // We save the original values - the user might override them.
            AutomaticallyDetectedX = definition.X;
            AutomaticallyDetectedY = definition.Y;
            AutomaticallyDetectedSize = definition.Size;

            FeatureName = definition.FeatureName;
        }

        public string FeatureName { get; set; }

        public FeatureFlag Flag { get; set; }

        #region Feature x,y

        public int X { get; set; }

        public int Y { get; set; }

        public int Size { get; set; }

        public int AutomaticallyDetectedX { get; set; }

        public int AutomaticallyDetectedY { get; set; }

        public int AutomaticallyDetectedSize { get; set; }

        #endregion

        public int SignalPixels { get; set; }

        public double SignalMedian { get; set; }

        public double SignalMean { get; set; }

        public double SignalSd { get; set; }

        /// <summary>
        /// Snr is not cleared by ResetResults or ResetGrid, unlike the other statistics.
        /// </summary>
        public double Snr { get; set; }

        public int Value { get; set; }

        public double NoiseMean { get; set; }

        public double NoiseMedian { get; set; }

        public int NoisePixels { get; set; }

        public double NoiseSd { get; set; }

        public double CalibratedValue { get; set; }

        /// <summary>
        /// Example: name "A1" with Value 12 and CalibratedValue 0.5 gives "A1 (Value=12, calibrated
        /// value=0.5)".
        /// </summary>
        public override string ToString()
        {
            return $"{FeatureName} (Value={Value}, calibrated value={CalibratedValue})";
        }
    }
}
