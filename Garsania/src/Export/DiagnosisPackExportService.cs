using NLog;
using Garsania.Settings;
using Garsania.Storage;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace Garsania.Export
{
    public class DiagnosisPackExportService
    {
        private readonly IAppSettings _settings;
        private readonly IMeasurementStorageService _measurementStorage;
        private readonly ILogger _logger = LogManager.GetLogger("DiagnosisPackExportService");

        public DiagnosisPackExportService(IAppSettings settings, IMeasurementStorageService measurementStorage)
        {
            _settings = settings;
            _measurementStorage = measurementStorage;
        }

        public string ExportDiagnosisPack(IEnumerable<int> measurementIds)
        {
            // The name uses local time to the millisecond, so two packs in one second get paths
            // of their own.
            var targetFilePath = Path.Combine(_settings.ExportDirectoryPath, DateTime.Now.ToString("dd-MM-yyyy_HH-mm-ss-fff_'diagnosis-pack.zip'"));

            ExportDiagnosisPack(measurementIds, targetFilePath);

            return targetFilePath;
        }

        public void ExportDiagnosisPack(IEnumerable<int> measurementIds, string targetFilePath)
        {
            // A unique GUID folder keeps concurrent packs apart. It is deleted once the pack is
            // zipped, or when collecting or zipping fails.
            var tmpDirectoryPath = Path.Combine(_settings.TempDirectoryPath, Guid.NewGuid().ToString());
            _logger.Trace("Collecting files for diagnosis pack in '" + tmpDirectoryPath + "'.");
            try
            {
                // Copy logfiles
                var fromLogDir = _settings.LogDirectoryPath;
                var toLogDir = Path.Combine(tmpDirectoryPath, "Logs");
                new CopyFilesToDirectoryService().CopyFiles(fromLogDir, toLogDir, true, true);
                _logger.Trace($"Copied logs from '{fromLogDir}' to '{toLogDir}'.");

                // Copy measurements (but remove patient data)
                var measurementPackDirectory = Path.Combine(tmpDirectoryPath, "Measurements");

                // A null list exports logs only.
                measurementIds = measurementIds ?? new int[] { };
                foreach (var measurementId in measurementIds)
                {
                    // Only the copy saved into the pack is blanked: name, patient ID, birth date and
                    // free-text info are cleared; other fields are kept as stored.
                    var measurement = _measurementStorage.LoadById(measurementId);
                    measurement.PatientName = "";
                    measurement.PatientCode = "";
                    measurement.Info = "";
                    measurement.DateOfBirth = DateTime.MinValue;
                    var fromMeasurementFile = Path.Combine(measurementPackDirectory, _measurementStorage.GetFileName(measurement));
                    _measurementStorage.Save(fromMeasurementFile, measurement);

                    _logger.Trace($"Removed patient data and copied measurement '{measurementId}' to '{fromMeasurementFile}'.");
                }

                // The pack timestamp is UTC, while the file name uses local time.
                File.WriteAllText(Path.Combine(tmpDirectoryPath, "info.txt"), $"Diagnosis pack generated on {DateTime.UtcNow} (UTC).");

                // With includeBaseDirectory false, the zip root holds Logs, Measurements and info.txt
                // directly. The export folder is made when missing, as the other exports do.
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(targetFilePath)));
                ZipFile.CreateFromDirectory(tmpDirectoryPath, targetFilePath, CompressionLevel.Optimal, false);
            }
            finally
            {
                if (Directory.Exists(tmpDirectoryPath))
                    Directory.Delete(tmpDirectoryPath, true);
            }
        }
    }
}
