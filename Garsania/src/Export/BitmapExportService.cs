/*
 * Writes one BMP file per measurement into a directory and returns how many files it wrote. The
 * image is the measurement's stored bitmap, or one built from its raw pixels. The overload without
 * a directory takes it from settings. The other overload checks the directory and creates it if
 * needed, then for each id loads the measurement, forces a 256-step grayscale palette and saves
 * the file under a name that ExportFilenameGeneratorService fills from the configured template.
 */
using System.IO;

namespace Garsania.Export
{
    using Settings;
    using Storage;
    using System.Collections.Generic;
    using System.Drawing.Imaging;
    using System.Linq;

    public class BitmapExportService
    { 
        private readonly IAppSettings _settings;
        private readonly IMeasurementStorageService _measurementStorageService;
        private readonly ExportFilenameGeneratorService _filenameGenerator;

        public BitmapExportService(IAppSettings settings, IMeasurementStorageService measurementStorageService, ExportFilenameGeneratorService filenameGenerator)
        {
            _settings = settings;
            _measurementStorageService = measurementStorageService;
            _filenameGenerator = filenameGenerator;
        }

        public int ExportBitmap(IEnumerable<int> measurementIds)
        {
            return ExportBitmap(measurementIds, _settings.ExportDirectoryPath);
        }

        /// <summary>
        /// Exports measurement images in BMP format
        /// </summary>
        /// <param name="measurementIds"></param>
        /// <param name="targetDirectory"></param>
        /// <returns>Returns the number of successfully written BMP images</returns>
        public int ExportBitmap(IEnumerable<int> measurementIds, string targetDirectory)
        {
            if (string.IsNullOrEmpty(targetDirectory))
            {
                throw new System.ArgumentException("Target directory must not be empty.", nameof(targetDirectory));
            }

            if (!Directory.Exists(targetDirectory))
            {
                Directory.CreateDirectory(targetDirectory);
            }

            int count = 0;

            // A null id list exports nothing and returns zero.
            measurementIds = measurementIds ?? Enumerable.Empty<int>();
            foreach (var id in measurementIds)
            {
                var measurement = _measurementStorageService.LoadById(id);
                // A missing bitmap is rebuilt from width, height and pixel data, and is kept on
                // the loaded measurement object.
                if (measurement.Bitmap == null)
                {
                    measurement.Bitmap = Garsania.Pylon.ImageConverter.ConvertToBitmap(measurement.imageSize.Width, measurement.imageSize.Height, measurement.Pixels);
                }

                // Only measurements that end up with a bitmap are saved and counted; if conversion
                // also yields null, the id is skipped without notice.
                if (measurement.Bitmap != null)
                {
                    var p = measurement.Bitmap.Palette;
                    // Entry i becomes the gray color (i, i, i), so pixel index 0 shows black and
                    // 255 white, whatever palette the bitmap had before.
                    for (int i = 0; i <= 255; i++)
                    {
                        p.Entries[i] = System.Drawing.Color.FromArgb(i, i, i);
                    }
                    // The edited palette is assigned back so the bitmap takes the new entries.
                    measurement.Bitmap.Palette = p;

                    // The file name is the filled template plus ".bmp"; with the default template,
                    // a measurement with UID 42 is written as 0000000042.bmp.
                    measurement.Bitmap.Save(Path.Combine(targetDirectory, _filenameGenerator.FillTemplate(_settings.ExportFilenameTemplate, measurement) + ".bmp"), ImageFormat.Bmp);
                    count++;
                }
            }

            return count;
        }

    }
}
