/*
 * Writes measurement images to disk for inspection. For each measurement it saves the full image
 * twice, once as converted and once with a grayscale palette, then saves a small crop around every
 * analytic spot from each of the two. Files are named from the first eight characters of the
 * barcode, the spot's feature name and flag, and an orig or gray suffix. Progress and per-spot
 * failures go to the NLog logger, and the file count appears only in the log.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.IO;
using NLog;
using Garsania.Data;
using Garsania.Pylon;
using Garsania.Settings;
using Garsania.Storage;

namespace Garsania.Export
{
    public class SpotExportService
    {
        private readonly IAppSettings _settings;
        private readonly IMeasurementStorageService _measurementStorageService;
        private readonly ILogger _logger = LogManager.GetLogger("SpotExportService");

        public SpotExportService(IAppSettings settings, IMeasurementStorageService measurementStorageService)
        {
            _settings = settings;
            _measurementStorageService = measurementStorageService;
        }

        public void ExportSpots(IEnumerable<int> measurementIds)
        {
            ExportSpots(measurementIds, _settings.ExportDirectoryPath);
        }

        public void ExportSpots(IEnumerable<int> measurementIds, string targetDirectory)
        {
            if (string.IsNullOrEmpty(targetDirectory))
            {
                throw new ArgumentException("Target directory must not be empty.", nameof(targetDirectory));
            }

            if (!Directory.Exists(targetDirectory))
            {
                Directory.CreateDirectory(targetDirectory);
            }

            // The ids are materialized once, so counting them for the log does not enumerate the
            // caller's sequence a second time.
            var ids = (measurementIds ?? Enumerable.Empty<int>()).ToList();

            _logger.Info($"Exporting spots of {ids.Count()} measurements to \"{targetDirectory}\" ...");

            int count = 0;
            foreach (var id in ids)
            {
                var measurement = _measurementStorageService.LoadById(id);
                // Both full bitmaps are disposed at the end of each measurement's iteration. The
                // barcode must have at least eight characters; loading, conversion and the
                // full-image saves sit outside the try, so an exception there leaves the method
                // and ends the export.
                using var bmp = Garsania.Pylon.ImageConverter.ConvertToBitmap(measurement.imageSize.Width, measurement.imageSize.Height, measurement.Pixels);
                bmp.Save(Path.Combine(targetDirectory, measurement.Barcode.Substring(0, 8) + $"_full_orig.bmp"), ImageFormat.Bmp);

                // A second conversion keeps the palette change away from the bitmap that is saved
                // and cropped as orig.
                using var bmpBrightness = Garsania.Pylon.ImageConverter.ConvertToBitmap(measurement.imageSize.Width, measurement.imageSize.Height, measurement.Pixels);
                var p = bmpBrightness.Palette;
                for (int i = 0; i <= 255; i++)
                {
                    p.Entries[i] = Color.FromArgb(i, i, i);
                }
                bmpBrightness.Palette = p;
                bmpBrightness.Save(Path.Combine(targetDirectory, measurement.Barcode.Substring(0, 8) + $"_full_gray.bmp"), ImageFormat.Bmp);

                foreach (var row in measurement.AnalysisDataSet.AnalyticData)
                {
                    try
                    { 
                        // The crop is the spot's square of side Size around (X, Y), scaled by
                        // DrawScalingFactor and widened by 2 pixels on every side: X=100, Size=20
                        // and a factor of 2 give left = ceil(90*2) - 2 = 178 and width = 20*2 + 4
                        // = 44.
                        int left = (int)Math.Ceiling((double)((row.X - row.Size / 2) * measurement.DrawScalingFactor)) - 2;
                        int top = (int)Math.Ceiling((double)((row.Y - row.Size / 2) * measurement.DrawScalingFactor)) - 2;
                        int width = (int)(row.Size * measurement.DrawScalingFactor) + 4;
                        int height = (int)(row.Size * measurement.DrawScalingFactor) + 4;

                        using var croppedUnscaled = new Bitmap(width, height);
                        using (var g = Graphics.FromImage(croppedUnscaled))
                        {
                            // The source rectangle is drawn one-to-one into a bitmap of the same
                            // size, which copies that region.
                            g.DrawImage(bmp, new Rectangle(0, 0, croppedUnscaled.Width, croppedUnscaled.Height),
                                new Rectangle(left, top, width, height),
                                GraphicsUnit.Pixel);
                        }
                        // The flag is written by its FeatureFlag name; two rows with the same
                        // feature name and flag map to the same file name.
                        croppedUnscaled.Save(Path.Combine(targetDirectory, $"{measurement.Barcode.Substring(0, 8)}_{row.FeatureName}_{(FeatureFlag)row.Flag}_orig.bmp"), ImageFormat.Bmp);
                        // The count tallies files, not spots; if the gray save fails after the
                        // orig save, that spot adds only one.
                        count++;

                        using var croppedBrightness = new Bitmap(width, height);
                        using (var g = Graphics.FromImage(croppedBrightness))
                        {
                            g.DrawImage(bmpBrightness, new Rectangle(0, 0, croppedBrightness.Width, croppedBrightness.Height),
                                new Rectangle(left, top, width, height),
                                GraphicsUnit.Pixel);
                        }
                        croppedBrightness.Save(Path.Combine(targetDirectory, $"{measurement.Barcode.Substring(0, 8)}_{row.FeatureName}_{(FeatureFlag)row.Flag}_gray.bmp"), ImageFormat.Bmp);
                        count++;
                    }
                    catch (Exception ex)
                    {
                        // A failed spot is logged and skipped, so the remaining spots and
                        // measurements are still exported.
                        _logger.Error($"Unable to export spot {row.FeatureName} on measurement {measurement.UID}: {ex.Message}");
                    }
                }
            }

            _logger.Info($"{count} files created, two for each spot. The files are named using the following naming scheme: <barcode>_<allergen>_<featureflag>_<gray|orig>.bmp");
        }
    }
}
