using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using CsvHelper;
using CsvHelper.Configuration;
using NLog;
using Garsania.Data;
using Garsania.Settings;
using Garsania.Storage;

namespace Garsania.Import
{
    /// <summary>
    /// Reads sample information from the CSV files in the import folder. The files follow
    /// Files/Import/Import-Template.csv: a header row naming the columns, then one row per
    /// barcode, separated by the list separator of the current culture (the separator the
    /// template is given when it is copied there).
    /// </summary>
    public class BarcodeInfoImportService
    {
        private readonly IAppSettings _appSettings;
        private readonly ILogger _logger = LogManager.GetLogger("BarcodeInfoImportService");

        /// <summary>
        /// Last write time of each file already imported. A new instance is made on every timer
        /// tick, so this is kept for the whole process; after a restart every file counts as new
        /// once.
        /// </summary>
        private static readonly Dictionary<string, DateTime> ImportedFiles = new Dictionary<string, DateTime>(StringComparer.OrdinalIgnoreCase);

        public BarcodeInfoImportService(IAppSettings appSettings)
        {
            _appSettings = appSettings;
        }

        /// <summary>
        /// Returns the sample information for the barcode, or null. Where several rows match, the
        /// last row of the most recently written file wins.
        /// </summary>
        public BarcodeInfo FindMatchingBarcodeInfo(string barcode)
        {
            if (string.IsNullOrWhiteSpace(barcode))
            {
                return null;
            }

            return GetImportFiles()
                .SelectMany(x => ReadFile(x.FullName) ?? Enumerable.Empty<BarcodeInfo>())
                .LastOrDefault(x => IsMatch(x, barcode));
        }

        /// <summary>
        /// Reads the files that are new or changed since they were last imported and fills the
        /// empty fields of each unapproved measurement whose barcode they name. Each measurement
        /// that changes is saved and handed to onMeasurementUpdated.
        /// </summary>
        public void ImportAllAndUpdateMeasurements(IList<MeasurementOverview> measurements, Action<MeasurementResult> onMeasurementUpdated)
        {
            var barcodeInfos = new List<BarcodeInfo>();
            foreach (var file in GetImportFiles())
            {
                if (ImportedFiles.TryGetValue(file.FullName, out var lastWriteTime) && lastWriteTime == file.LastWriteTimeUtc)
                {
                    continue;
                }

                // A file that cannot be read (still being written, for example) is tried again on
                // the next call.
                var rows = ReadFile(file.FullName);
                if (rows == null)
                {
                    continue;
                }

                _logger.Trace($"Importing sample information from '{file.FullName}' ...");
                barcodeInfos.AddRange(rows);
                ImportedFiles[file.FullName] = file.LastWriteTimeUtc;
            }

            if (!barcodeInfos.Any())
            {
                return;
            }

            var storage = new MeasurementStorageService(_appSettings);
            foreach (var overview in measurements.Where(x => !x.IsApproved).ToList())
            {
                var barcodeInfo = barcodeInfos.LastOrDefault(x => IsMatch(x, overview.Barcode));
                if (barcodeInfo == null)
                {
                    continue;
                }

                var measurement = storage.LoadById(overview.Id);
                if (measurement == null || measurement.Approved || !FillEmptyFields(measurement, barcodeInfo))
                {
                    continue;
                }

                storage.Save(measurement);
                _logger.Info($"Sample information of measurement {measurement.UID} imported for barcode '{barcodeInfo.Barcode}'.");
                onMeasurementUpdated?.Invoke(measurement);
            }
        }

        /// <summary>
        /// Sets only the fields the measurement leaves empty, the same ones SampleInfoForm fills
        /// from an import. Returns true if anything changed.
        /// </summary>
        private static bool FillEmptyFields(MeasurementResult measurement, BarcodeInfo barcodeInfo)
        {
            var changed = false;
            if (string.IsNullOrWhiteSpace(measurement.PatientName) && !string.IsNullOrWhiteSpace(barcodeInfo.PatientName))
            {
                measurement.PatientName = barcodeInfo.PatientName;
                changed = true;
            }

            if (string.IsNullOrWhiteSpace(measurement.PatientCode) && !string.IsNullOrWhiteSpace(barcodeInfo.PatientId))
            {
                measurement.PatientCode = barcodeInfo.PatientId;
                changed = true;
            }

            if (string.IsNullOrWhiteSpace(measurement.SampleCode) && !string.IsNullOrWhiteSpace(barcodeInfo.SampleId))
            {
                measurement.SampleCode = barcodeInfo.SampleId;
                changed = true;
            }

            if (string.IsNullOrWhiteSpace(measurement.DocInfo) && !string.IsNullOrWhiteSpace(barcodeInfo.ReferringPhysician))
            {
                measurement.DocInfo = barcodeInfo.ReferringPhysician;
                changed = true;
            }

            // A birth date on or before 1901-01-01 counts as unset, as in SampleInfoForm.
            if (measurement.DateOfBirth <= new DateTime(1901, 1, 1) && barcodeInfo.DateOfBirth != null)
            {
                measurement.DateOfBirth = barcodeInfo.DateOfBirth.Value;
                changed = true;
            }

            if (!measurement.HasSamplingDate && barcodeInfo.SamplingDate != null)
            {
                measurement.SamplingDate = barcodeInfo.SamplingDate.Value;
                changed = true;
            }

            return changed;
        }

        /// <summary>
        /// The measurement barcode may be longer than the one in the file (the label shows its
        /// first characters), so the file's barcode must start it, as in the duplicate check.
        /// </summary>
        private static bool IsMatch(BarcodeInfo barcodeInfo, string barcode)
        {
            return !string.IsNullOrWhiteSpace(barcodeInfo.Barcode) && barcode != null
                && barcode.StartsWith(barcodeInfo.Barcode.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        private IEnumerable<FileInfo> GetImportFiles()
        {
            if (!Directory.Exists(_appSettings.ImportDirectoryPath))
            {
                return Enumerable.Empty<FileInfo>();
            }

            return new DirectoryInfo(_appSettings.ImportDirectoryPath).GetFiles("*.csv").OrderBy(x => x.LastWriteTimeUtc).ToList();
        }

        /// <summary>
        /// Returns the rows of one file, or null when it cannot be read. Columns are found by the
        /// header names (in any order and case); dates are read in the current culture.
        /// </summary>
        private List<BarcodeInfo> ReadFile(string path)
        {
            try
            {
                var configuration = new Configuration
                {
                    Delimiter = CultureInfo.CurrentCulture.TextInfo.ListSeparator,
                    PrepareHeaderForMatch = (header, index) => header.Trim().ToLowerInvariant(),
                    MissingFieldFound = null,
                };
                using (var reader = new StreamReader(path))
                using (var csv = new CsvReader(reader, configuration))
                {
                    var result = new List<BarcodeInfo>();
                    if (!csv.Read() || !csv.ReadHeader())
                    {
                        return result;
                    }

                    string Field(string name)
                    {
                        return csv.TryGetField<string>(name, out var value) && !string.IsNullOrWhiteSpace(value) ? value.Trim() : null;
                    }

                    DateTime? DateField(string name)
                    {
                        return DateTime.TryParse(Field(name), CultureInfo.CurrentCulture, DateTimeStyles.None, out var date) ? date : (DateTime?)null;
                    }

                    while (csv.Read())
                    {
                        var barcodeInfo = new BarcodeInfo
                        {
                            Barcode = Field(nameof(BarcodeInfo.Barcode)),
                            SampleId = Field(nameof(BarcodeInfo.SampleId)),
                            PatientName = Field(nameof(BarcodeInfo.PatientName)),
                            PatientId = Field(nameof(BarcodeInfo.PatientId)),
                            DateOfBirth = DateField(nameof(BarcodeInfo.DateOfBirth)),
                            SamplingDate = DateField(nameof(BarcodeInfo.SamplingDate)),
                            ReferringPhysician = Field(nameof(BarcodeInfo.ReferringPhysician)),
                        };
                        if (barcodeInfo.Barcode != null)
                        {
                            result.Add(barcodeInfo);
                        }
                    }

                    return result;
                }
            }
            catch (Exception ex)
            {
                _logger.Warn($"Unable to read import file '{path}': {ex.Message}");
                return null;
            }
        }
    }
}
