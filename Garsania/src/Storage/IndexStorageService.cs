/*
 * Keeps index.json, a summary of the stored measurements, in the database directory. LoadIndex
 * reads the file and falls back to GetRepairedIndex when it is missing, empty or unreadable.
 * GetRepairedIndex rebuilds the list by loading every ".madx" measurement through
 * MeasurementStorageService, then saves it, so the next load finds a file. SynchronizeAndSaveIndex
 * refreshes one entry and saves. Every entry is filled by one shared mapping from
 * MeasurementResult.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using NLog;
using Garsania.Data;
using Garsania.Settings;

namespace Garsania.Storage
{
    public class IndexStorageService
    {
        private readonly IAppSettings _settings;
        private readonly MeasurementStorageService _measurementStorage;
        private readonly ILogger _logger = LogManager.GetLogger("IndexStorageService");

        public IndexStorageService(IAppSettings settings)
        {
            _settings = settings;
            _measurementStorage = new MeasurementStorageService(settings);
        }

        private string IndexFilePath => Path.Combine(_settings.DbDirectoryPath, "index.json");

        /// <summary>
        /// Never returns null: each failure path, including JSON errors, ends in a rebuilt index.
        /// The rebuild itself rethrows if the database directory cannot be created.
        /// </summary>
        public DataIndex LoadIndex()
        {
            if (!File.Exists(IndexFilePath))
            {
                _logger.Trace("No index found, using repaired index instead.");
                return GetRepairedIndex();
            }

            try
            {
                var indexContent = File.ReadAllText(IndexFilePath);
                var index = JsonConvert.DeserializeObject<DataIndex>(indexContent);

                // An empty file reads as null; it is repaired like an unreadable one.
                return index ?? GetRepairedIndex();
            }
            catch (Exception ex)
            {
                _logger.Error("Unable to load index, using repaired index instead: " + ex.Message);
                return GetRepairedIndex();
            }
        }

        /// <summary>
        /// Approved entries get status 2 before writing, so the stored status matches IsApproved;
        /// unapproved entries keep whatever status they have. Write errors are logged and
        /// swallowed, so callers get no sign that saving failed. A null index writes nothing.
        /// </summary>
        public void SaveIndex(DataIndex index)
        {
            if (index == null)
            {
                return;
            }

            //Copy approved state
            foreach (var measurement in index.Measurements)
            {
                if (measurement.IsApproved)
                {
                    measurement.Status = 2;
                }
            }

            //Save index
            try
            {
                var parentDirectory = Path.GetDirectoryName(IndexFilePath) ?? "";

                if (!Directory.Exists(parentDirectory))
                {
                    Directory.CreateDirectory(parentDirectory);
                }

                File.WriteAllText(IndexFilePath, JsonConvert.SerializeObject(index, Formatting.Indented));
                _logger.Trace("Index saved");
            }
            catch (Exception ex)
            {
                _logger.Error("Unable to save index: " + ex.Message);
            }
        }

        /// <summary>
        /// Copies the measurement's current fields into the entry with the same Id, then saves the
        /// whole index. Nothing is saved when the measurement is null or has no entry in the index.
        /// New measurements are not added here.
        /// </summary>
        public void SynchronizeAndSaveIndex(DataIndex index, MeasurementResult measurement)
        {
            if (measurement == null)
            {
                return;
            }

            var measurementOverview = index.Measurements.FirstOrDefault(x => x.Id == measurement.UID);

            if (measurementOverview == null)
            {
                return;
            }

            UpdateOverviewFromMeasurement(measurementOverview, measurement);
            SaveIndex(index);
        }

        /// <summary>
        /// A failure to create the database directory is logged as fatal and rethrown. A failure to
        /// read a single file only drops that file. Files for which LoadByFilePath returns null are
        /// skipped without a log entry.
        /// </summary>
        public DataIndex GetRepairedIndex()
        {
            var index = new DataIndex { Measurements = new System.Collections.Generic.List<MeasurementOverview>() };

            if (!Directory.Exists(_settings.DbDirectoryPath))
            {
                _logger.Trace("Creating database directory " + _settings.DbDirectoryPath + ", because it does not exist ...");

                try
                {
                    Directory.CreateDirectory(_settings.DbDirectoryPath);
                }
                catch (Exception ex)
                {
                    _logger.Fatal("Unable to create database directory " + _settings.DbDirectoryPath + ": " + ex.Message);
                    throw;
                }
            }

            var measurementFileNames = Directory.GetFiles(_settings.DbDirectoryPath, "*.madx", SearchOption.TopDirectoryOnly);

            foreach (var measurementFileName in measurementFileNames)
            {
                // "MADIndex.madx" matches the search pattern but is left out of the measurements.
                if (measurementFileName.EndsWith("MADIndex.madx"))
                {
                    continue;
                }

                try
                {
                    var measurement = _measurementStorage.LoadByFilePath(measurementFileName);

                    if (measurement == null)
                    {
                        continue;
                    }

                    index.Measurements.Add(CreateOverviewFromMeasurement(measurement));
                }
                catch (Exception ex)
                {
                    _logger.Warn("Unable to read measurement from '" + measurementFileName + "' while repairing the index database. This measurement will be ignored: " + ex.Message);
                }
            }

            SaveIndex(index);

            return index;
        }

        /// <summary>
        /// Dates in 2010 or earlier are stored as null. For example, an unset DateTime of
        /// 0001-01-01 has Year 1 and becomes null, while 2015-03-02 is kept. Status is 2 for
        /// approved and 1 otherwise.
        /// </summary>
        private static void UpdateOverviewFromMeasurement(MeasurementOverview measurementOverview, MeasurementResult measurement)
        {
            measurementOverview.Id = measurement.UID;
            measurementOverview.IsApproved = measurement.Approved;
            measurementOverview.Barcode = measurement.Barcode;
            measurementOverview.SamplingDate = measurement.SamplingDate.Year > 2010 ? measurement.SamplingDate : (DateTime?)null;
            measurementOverview.AssayDate = measurement.AssayDate.Year > 2010 ? measurement.AssayDate : (DateTime?)null;
            measurementOverview.TestingDate = measurement.TestingDate.Year > 2010 ? measurement.TestingDate : (DateTime?)null;
            measurementOverview.ApprovalDate = measurement.ApprovalDate.Year > 2010 ? measurement.ApprovalDate : (DateTime?)null;
            measurementOverview.DateOfBirth = measurement.DateOfBirth;
            measurementOverview.Info = measurement.Info;
            measurementOverview.PatientName = measurement.PatientName;
            measurementOverview.SampleId = measurement.SampleCode;
            measurementOverview.Qc = measurement.QCResult;
            measurementOverview.Operator = measurement.Operator;
            measurementOverview.Status = measurement.Approved ? 2 : 1;
            measurementOverview.HasAllergeniusData = measurement.HasAllergeniusData;
        }

        /// <summary>
        /// Builds a new entry with the same mapping that SynchronizeAndSaveIndex uses to refresh
        /// existing ones.
        /// </summary>
        public static MeasurementOverview CreateOverviewFromMeasurement(MeasurementResult measurement)
        {
            var measurementOverview = new MeasurementOverview();
            UpdateOverviewFromMeasurement(measurementOverview, measurement);
            return measurementOverview;
        }
    }
}
