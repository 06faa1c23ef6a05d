/*
 * Exports measurements to a single CSV summary file: ExportableMeasurementBuilder turns the ids
 * into export records, which are handed to the CSV writer. The short overload derives a
 * time-stamped file name in the configured export directory.
 */
using System.Collections.Generic;
using System.IO;
using Garsania.Storage;

namespace Garsania.Export
{
    public class CsvExportServiceWrapper
    {
        private readonly Settings.IAppSettings _settings;
        private readonly IMeasurementStorageService _measurementStorage;

        public CsvExportServiceWrapper(Settings.IAppSettings settings, IMeasurementStorageService measurementStorage)
        {
            _settings = settings;
            _measurementStorage = measurementStorage;
        }

        public int ExportCsv(IEnumerable<int> measurementIds)
        {
            // The quoted part of the format is literal text, so the name reads
            // day-month-year_hour-minute-second_summary.csv in local time; two exports within the
            // same second get the same name.
            string path = Path.Combine(_settings.ExportDirectoryPath, System.DateTime.Now.ToString("dd-MM-yyyy_HH-mm-ss_'summary.csv'"));

            return ExportCsv(measurementIds, path);
        }

        /// <summary>
        /// Exports a list of measurements to a CSV file.
        /// </summary>
        /// <param name="measurementIds">Measurement ID list</param>
        /// <param name="targetFilePath">Full file path.</param>
        /// <returns>Returns the number of measurements written to CSV.</returns>
        public int ExportCsv(IEnumerable<int> measurementIds, string targetFilePath)
        {
            var csvExportService = new Csv.CsvExportService();

            var builder = new ExportableMeasurementBuilder(_measurementStorage);
            // Research-only spots are kept, and total IgE values stay unrounded with no less-than
            // sign.
            var exportableMeasurements = builder.GetExportableMeasurements(measurementIds, includeResearchOnlySpots: true, roundTotalIge: false);
            csvExportService.ExportToCsv(exportableMeasurements, targetFilePath);
            // The builder adds one record per id, so this equals the number of ids given, or zero
            // for a null list.
            return exportableMeasurements.Count;
        }
    }
}
