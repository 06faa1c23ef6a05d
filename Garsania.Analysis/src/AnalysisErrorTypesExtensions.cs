/*
 * Classifies an analysis result, held as a nullable AnalysisError, into a success, warning or
 * error state, and turns it into display text. Null means success. A present value is a warning
 * only for the two barcode cases checked in IsWarningState, and an error otherwise, so the three
 * states never overlap.
 */
namespace Garsania.Analysis
{
    public static class AnalysisErrorTypesExtensions
    {
        /// <summary>
        /// A null value is neither a warning nor an error; it is the success state reported by
        /// IsSuccessState.
        /// </summary>
        public static bool IsErrorState(this AnalysisError? type)
        {
            return type != null && IsErrorState(type.Value);
        }

        /// <summary>
        /// Defined as the complement of IsWarningState, so every value not listed there counts as
        /// an error, including values GetText has no text for.
        /// </summary>
        public static bool IsErrorState(this AnalysisError type)
        {
            return !IsWarningState(type);
        }

        public static bool IsWarningState(this AnalysisError? type)
        {
            return type != null && IsWarningState(type.Value);
        }

        public static bool IsWarningState(this AnalysisError type)
        {
            return type == AnalysisError.BarcodeIsDuplicate ||
                   type == AnalysisError.BarcodeExpired;
        }
        
        public static bool IsSuccessState(this AnalysisError? type)
        {
            return type == null;
        }

        public static string GetText(this AnalysisError type)
        {
            switch (type)
            {
                case AnalysisError.NoBarcodeDetected:
                    return "No ALEX barcode detected.";
                case AnalysisError.BarcodeTooShort:
                    return "ALEX barcode too short.";
                case AnalysisError.BarcodeIsDuplicate:
                    return "ALEX barcode was scanned more than once.";
                case AnalysisError.BarcodeExpired:
                    return "ALEX is expired.";
                case AnalysisError.NoArrayDefinitionFound:
                    return "No definition found.";
                case AnalysisError.CalibrationStringEmpty:
                    return "ALEX calibration is empty.";
                case AnalysisError.CalibrationStringEstMarkerMissing:
                    return "ALEX calibration is missing EST markers.";
                case AnalysisError.CalibrationStringInvalidLength:
                    return "ALEX calibration has invalid length.";
                case AnalysisError.CalibrationStringCannotBeParsed:
                    return "ALEX calibration cannot be parsed.";
                // Values without a case fall through to a message carrying the enum name instead
                // of throwing.
                default:
                    return $"Unknown analysis error {type}";
            }
        }

        /// <summary>
        /// Null (success) yields an empty string, so callers can show the text without first
        /// checking for success.
        /// </summary>
        public static string GetText(this AnalysisError? type)
        {
            return type == null ? "" : GetText(type.Value);
        }
    }
}
