/*
 * Reads a barcode from an 8-bit grayscale image with ZXing and validates the text. ValidateBarcode
 * runs its checks in a fixed order. The length check comes first and ends validation if it fails.
 * Then comes expiry, read from characters 8 to 15, and then the caller's duplicate callback.
 * Errors accumulate unless stopAfterFirstError returns at the first one.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using ZXing;

namespace Garsania.Analysis.Barcode
{
    public class BarcodeService
    {
        private readonly ILogger<BarcodeService> _logger;

        public BarcodeService(ILogger<BarcodeService> logger)
        {
            _logger = logger;
        }

        /// <summary>
        ///     Returns the barcode. Returns null if no barcode is found.
        /// </summary>
        /// <returns>The barcode. Returns null if no barcode is found.</returns>
        /// <param name="image">Image.</param>
        /// <param name="width">Width.</param>
        /// <param name="height">Height.</param>
        public string GetBarcode(byte[] image, int width, int height)
        {
            // AutoRotate and TryInverted make the reader also try rotated and light-on-dark
            // versions of the image.
            var reader = new BarcodeReader
            {
                AutoRotate = true,
                TryInverted = true,
            };
            // Gray8 means one byte per pixel, so image should hold width * height bytes. A failed
            // decode yields null through the null-conditional chain.
            var barcode = reader.Decode(image, width, height, RGBLuminanceSource.BitmapFormat.Gray8)?.ToString().Trim();
            if (string.IsNullOrWhiteSpace(barcode))
            {
                return null;
            }

            return barcode;
        }

        /// <summary>
        /// Returns an empty list when the barcode passes every enabled check.
        /// </summary>
        public IList<AnalysisError> ValidateBarcode(string barcode, Func<bool> warnOnDuplicateCallback, bool warnOnExpiry, bool stopAfterFirstError = false)
        {
            var errors = ValidateBarcodeLength(barcode, true);
            if (errors.Count > 0)
            {
                return errors;
            }

            // Using index 8-15 looks into the date info; the length check above makes sure it is there.
            if (warnOnExpiry && DateTime.TryParseExact(barcode.Substring(8, 8), "ddMMyyyy", null,
                    System.Globalization.DateTimeStyles.None, out var barcodeDate) &&
                DateTime.UtcNow > barcodeDate.Date)
            {
                // The date parses as midnight, so a barcode counts as expired from the start of
                // its printed day (UTC). A date that does not parse as ddMMyyyy adds no error.
                _logger.LogWarning("Barcode is expired.");
                errors.Add(AnalysisError.BarcodeExpired);
                if (stopAfterFirstError)
                {
                    return errors;
                }
            }

            // The callback is only invoked when the earlier checks did not stop validation. A null
            // callback skips the duplicate check.
            if (warnOnDuplicateCallback != null && warnOnDuplicateCallback())
            {
                _logger.LogWarning("Barcode is a duplicate.");
                errors.Add(AnalysisError.BarcodeIsDuplicate);
                if (stopAfterFirstError)
                {
                    return errors;
                }
            }

            return errors;
        }

        /// <summary>
        /// Adds at most one error. writeToLog only controls logging, not the result.
        /// </summary>
        public IList<AnalysisError> ValidateBarcodeLength(string barcode, bool writeToLog)
        {
            var errors = new List<AnalysisError>();
            if (string.IsNullOrWhiteSpace(barcode))
            {
                if (writeToLog)
                {
                    _logger.LogWarning("No barcode detected.");
                }
                errors.Add(AnalysisError.NoBarcodeDetected);
                return errors;
            }

            // Sixteen characters cover the date read by ValidateBarcode at index 8 with length 8,
            // ending at index 15.
            if (barcode.Length < 16)
            {
                if (writeToLog)
                {
                    _logger.LogWarning("Invalid barcode. '" + barcode + "' is too short, requires at least 16 characters.");
                }
                errors.Add(AnalysisError.BarcodeTooShort);
                return errors;
            }

            return errors;
        }
    }
}
