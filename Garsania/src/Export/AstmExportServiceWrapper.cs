using Garsania.Export.Astm;
using Garsania.Settings;
using Garsania.Storage;
using System;
using System.Collections.Generic;

namespace Garsania.Export
{
    public class AstmExportServiceWrapper
    {
        private readonly IAppSettings _settings;
        private readonly IMeasurementStorageService _measurementStorage;

        public AstmExportServiceWrapper(IAppSettings settings, IMeasurementStorageService measurementStorage)
        {
            _settings = settings;
            _measurementStorage = measurementStorage;
        }

        /// <summary>
        /// Exports measurements to ASTM and saves it to the export directory.
        /// </summary>
        /// <param name="measurementIds">List of measurement IDs that should be used</param>
        /// <returns>Returns number of exported measurements</returns>
        public int ExportAstm(IEnumerable<int> measurementIds)
        {
            // The file name uses local time to the second; two exports within the same second
            // target the same path.
            var targetFilePath = System.IO.Path.Combine(_settings.ExportDirectoryPath, DateTime.Now.ToString("dd-MM-yyyy_HH-mm-ss'.astm'"));

            return ExportAstm(measurementIds, targetFilePath);
        }

        /// <summary>
        /// Exports measurements to ASTM and saves it to the given file.
        /// </summary>
        /// <param name="measurementIds">List of measurement IDs that should be used</param>
        /// <returns>Returns number of exported measurements</returns>
        public int ExportAstm(IEnumerable<int> measurementIds, string targetFilePath)
        {
            var astmExport = new AstmExportService();
            var measurements = new ExportableMeasurementBuilder(_measurementStorage).GetExportableMeasurements(measurementIds, false, false);

            astmExport.ExportToAstm(measurements, targetFilePath);

            // Counts measurements returned by the builder, which may differ from the number of IDs
            // requested.
            return measurements.Count;
        }
    }
}
