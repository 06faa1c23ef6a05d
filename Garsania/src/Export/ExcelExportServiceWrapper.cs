using Garsania.Export.Excel;
using Garsania.Settings;
using Garsania.Storage;
using System;
using System.Collections.Generic;

namespace Garsania.Export
{
    public class ExcelExportServiceWrapper
    {
        private readonly IAppSettings _settings;
        private readonly IMeasurementStorageService _measurementStorage;

        public ExcelExportServiceWrapper(IAppSettings settings, IMeasurementStorageService measurementStorage)
        {
            _settings = settings;
            _measurementStorage = measurementStorage;
        }

        /// <summary>
        /// Exports measurements to Excel and saves it to the export directory.
        /// </summary>
        /// <param name="measurementIds">List of measurement IDs that should be used</param>
        /// <returns>Returns number of exported measurements</returns>
        public int ExportExcel(IEnumerable<int> measurementIds)
        {
            // The file name uses local time to the second; two exports within the same second
            // target the same path.
            var targetFilePath = System.IO.Path.Combine(_settings.ExportDirectoryPath, DateTime.Now.ToString("dd-MM-yyyy_HH-mm-ss'.xlsx'"));

            return ExportExcel(measurementIds, targetFilePath);
        }

        /// <summary>
        /// Exports measurements to Excel and saves it to the given file.
        /// </summary>
        /// <param name="measurementIds">List of measurement IDs that should be used</param>
        /// <returns>Returns number of exported measurements</returns>
        public int ExportExcel(IEnumerable<int> measurementIds, string targetFilePath)
        {
            var excelExport = new ExcelExportService();
            // Both builder flags are true here, false for ASTM.
            var measurements = new ExportableMeasurementBuilder(_measurementStorage).GetExportableMeasurements(measurementIds, true, true);

            excelExport.ExportToExcel(measurements, targetFilePath);

            return measurements.Count;
        }
    }
}
