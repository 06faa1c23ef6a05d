/*
 * Reads expected calibration values from a barcode string, and turns captured images (one per
 * exposure) into per-exposure spot readings. ParseBarcode returns an ExposureExpectedValues or
 * null. CalculateValues runs the injected AnalysisService once per image and wraps each result's
 * spots with that image's exposure key. The two outputs are independent here; ExposureResult takes
 * one of each to score an exposure.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
using Garsania.Analysis.Analysis;

namespace Garsania.Analysis.Calibration.Exposure
{
	public class ExposureCalibrationService
	{
		private readonly ILogger<ExposureCalibrationService> _logger;
		private readonly AnalysisService _analysis;

		public ExposureCalibrationService(ILogger<ExposureCalibrationService> logger, AnalysisService analysis)
		{
			_logger = logger;
			_analysis = analysis;
		}

		public ExposureExpectedValues ParseBarcode(string barcode)
		{
			_logger.LogTrace($"Trying to parse '{barcode}' for exposure expected values ...");

			// The pattern needs fourteen '|' around thirteen fields, each starting with a digit,
			// and it may sit anywhere in the string. Because .* is greedy and also matches '|', a
			// group can absorb neighbouring fields; double.Parse then throws and null is returned.
			// A null barcode throws from Regex.Match, outside the try.
			var match =
				Regex.Match(barcode, @"\|(\d.*)\|(\d.*)\|(\d.*)\|(\d.*)\|(\d.*)\|(\d.*)\|(\d.*)\|(\d.*)\|(\d.*)\|(\d.*)\|(\d.*)\|(\d.*)\|(\d.*)\|",
					RegexOptions.IgnoreCase);
			if (!match.Success)
			{
				_logger.LogTrace($"No match found.");
				return null;
			}

			// Junk will throw; ignore that
			try
			{
				_logger.LogTrace($"Match found.");
				// Group order in the barcode is Column0 to Column9, then TopRow, BottomRow and
				// Sum. The invariant culture makes '.' the decimal separator on any machine.
				return new ExposureExpectedValues
				{
					Column0 = double.Parse(match.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture),
					Column1 = double.Parse(match.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture),
					Column2 = double.Parse(match.Groups[3].Value, System.Globalization.CultureInfo.InvariantCulture),
					Column3 = double.Parse(match.Groups[4].Value, System.Globalization.CultureInfo.InvariantCulture),
					Column4 = double.Parse(match.Groups[5].Value, System.Globalization.CultureInfo.InvariantCulture),
					Column5 = double.Parse(match.Groups[6].Value, System.Globalization.CultureInfo.InvariantCulture),
					Column6 = double.Parse(match.Groups[7].Value, System.Globalization.CultureInfo.InvariantCulture),
					Column7 = double.Parse(match.Groups[8].Value, System.Globalization.CultureInfo.InvariantCulture),
					Column8 = double.Parse(match.Groups[9].Value, System.Globalization.CultureInfo.InvariantCulture),
					Column9 = double.Parse(match.Groups[10].Value, System.Globalization.CultureInfo.InvariantCulture),
					TopRow = double.Parse(match.Groups[11].Value, System.Globalization.CultureInfo.InvariantCulture),
					BottomRow = double.Parse(match.Groups[12].Value, System.Globalization.CultureInfo.InvariantCulture),
					Sum = double.Parse(match.Groups[13].Value, System.Globalization.CultureInfo.InvariantCulture),
				};
			}
			catch (Exception ex)
			{
				_logger.LogWarning($"Unable to parse '{barcode}' for test configuration: " + ex.Message);
				return null;
			}
		}

		/// <summary>
		/// Analyses each image in turn and blocks on the asynchronous analysis, so an exception
		/// from any image surfaces directly and the results gathered so far are lost. The
		/// dictionary key becomes the exposure, and the list follows the dictionary's enumeration
		/// order. No sanity check is applied to the spots here.
		/// </summary>
		public List<ExposureValues> CalculateValues(string barcode, IDictionary<int, ushort[]> images, int width, int height)
		{
			_logger.LogTrace($"Calculating spot values from {images.Count} different exposure values ...");

			List<ExposureValues> results = new List<ExposureValues>();

			foreach (var kvp in images)
			{
				var analysisResult = _analysis.RunAnalysis(kvp.Value, width, height, barcode).GetAwaiter().GetResult();
				results.Add(new ExposureValues(kvp.Key, analysisResult.Spots));
			}

			return results;
		}
	}
}
