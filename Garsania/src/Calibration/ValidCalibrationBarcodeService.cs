/*
 * Classifies a barcode for calibration as Valid if it starts with 30, Blocked if it starts with
 * 30AAA, 30AAB or 30AAC, and Invalid otherwise.
 */
using System.Linq;

namespace Garsania.Calibration
{
    public static class ValidCalibrationBarcodeService
    {
        public enum ResultTypes
        {
            Valid,
            Invalid,
            Blocked,
        }

        public static ResultTypes IsBarcodeForCalibration(string barcode)
        {
            // A null barcode becomes empty and so returns Invalid. Lower-casing means the later
            // prefix checks must ignore case.
            barcode = (barcode ?? "").ToLower();
            if (!barcode.StartsWith("30"))
            {
                return ResultTypes.Invalid;
            }

            // This comparison ignores case, so it still matches the lower-cased barcode.
            if (new[] { "30AAA", "30AAB", "30AAC" }.Any(x => barcode.StartsWith(x, System.StringComparison.OrdinalIgnoreCase)))
            {
                return ResultTypes.Blocked;
            }

            return ResultTypes.Valid;
        }
    }
}
