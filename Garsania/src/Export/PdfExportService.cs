/*
 * Renders each approved measurement as a PDF report in a target directory and returns how many
 * files were written. The short overload passes the configured export directory to the main one.
 * The main overload checks and creates the directory, then loads, checks and renders the
 * measurements one at a time, each inside its own try block.
 */
using NLog;
using Garsania.Export;
using Garsania.Reporting;
using Garsania.Settings;
using Garsania.Storage;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Garsania.Export
{
    /// <summary>
    /// Writes one PDF report per approved measurement.
    /// </summary>
    public class PdfExportService
    {
        private readonly IAppSettings _settings;
        private readonly IMeasurementStorageService _measurementStorageService;
        private readonly ExportFilenameGeneratorService _filenameGenerator;
        private readonly ILogger _logger = LogManager.GetLogger("PdfExportService");

        public PdfExportService(IAppSettings settings, IMeasurementStorageService measurementStorageService, ExportFilenameGeneratorService filenameGenerator)
        {
            _settings = settings;
            _measurementStorageService = measurementStorageService;
            _filenameGenerator = filenameGenerator;
        }

        /// <summary>
        /// An empty export directory setting reaches the overload's check and throws
        /// ArgumentException.
        /// </summary>
        public int ExportPdf(IEnumerable<int> measurementIds)
        {
            return ExportPdf(measurementIds, _settings.ExportDirectoryPath);
        }

        /// <summary>
        /// Returns the number of PDFs written. A failing measurement is logged and skipped;
        /// unapproved ones are skipped without a log entry.
        /// </summary>
        public int ExportPdf(IEnumerable<int> measurementIds, string targetDirectory)
        {
            // The check runs before any ID is read, so an empty path throws even for an empty ID
            // list.
            if (string.IsNullOrEmpty(targetDirectory))
            {
                throw new ArgumentException("Target directory must not be empty.", nameof(targetDirectory));
            }
            if (!Directory.Exists(targetDirectory))
            {
                Directory.CreateDirectory(targetDirectory);
            }

            int createdFiles = 0;
            // A null ID list is treated as empty and returns 0.
            measurementIds = measurementIds ?? Enumerable.Empty<int>();
            foreach (var id in measurementIds)
            {
                // Loading is inside the try, so an ID that fails to load is logged and does not
                // stop the loop.
                try
                {
                    var measurement = _measurementStorageService.LoadById(id);
                    if (measurement.Approved)
                    {
                        // Same name template as the TIFF export; an existing file of the same name
                        // is a target for overwrite.
                        string path = Path.Combine(targetDirectory, _filenameGenerator.FillTemplate(_settings.ExportFilenameTemplate, measurement) + ".pdf");

                        // A new report generator is built for each measurement from the current
                        // settings.
                        var reportGenerator = new ReportGeneratorService(_settings);
                        reportGenerator.RenderToPdfFile(measurement, path);

                        // Counted only after RenderToPdfFile returns; a throw there skips the
                        // increment.
                        createdFiles++;
                    }
                }
                catch (Exception ex)
                {
                    // Only the exception message is logged, without the measurement ID.
                    _logger.Error("Unable to create PDF file: " + ex.Message);
                }
            }

            return createdFiles;
        }

    }
}
