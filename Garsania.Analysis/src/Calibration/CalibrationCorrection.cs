/*
 * Picks a calibration correction by barcode prefix: "02" barcodes get their region widened to the
 * left, and all others are returned unchanged. Each method changes and returns the instance it was
 * given, so callers holding the original see the change.
 */
using System;

namespace Garsania.Analysis.Calibration
{
    public static class CalibrationCorrection
    {
        public static Calibration ApplyAlex2Correction(this Calibration calibration)
        {
            // Shifting left and widening by the same 24 keeps the right edge fixed: OffsetX 100
            // and Width 500 become 76 and 524, which both end at 600.
            calibration.OffsetX -= 24;
            calibration.Width += 24;

            return calibration;
        }

        public static Calibration ApplyAlex1Correction(this Calibration calibration)
        {
            return calibration;
        }

        public static Calibration ApplyCorrection(this Calibration calibration, string barcode)
        {
            // A null barcode is treated as empty, so it takes the unchanged path.
            if ((barcode ?? "").StartsWith("02", StringComparison.OrdinalIgnoreCase))
            {
                return calibration.ApplyAlex2Correction();
            }

            return calibration.ApplyAlex1Correction();
        }
    }
}
