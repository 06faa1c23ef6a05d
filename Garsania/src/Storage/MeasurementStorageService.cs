/*
 * Stores each measurement as a binary file in the database directory, named from its UID. Reading
 * and writing go through SerializationService. Loaded results have their highlight flags cleared
 * and their bitmap rendered before they are returned.
 */
using System.IO;
using Garsania.Data;
using Garsania.Extensions;
using Garsania.Settings;

namespace Garsania.Storage
{
    public class MeasurementStorageService : IMeasurementStorageService
    {
        private readonly IAppSettings _settings;
        private readonly SerializationService<MeasurementResult> _serializationService;

        public MeasurementStorageService(IAppSettings settings)
        {
            _settings = settings;
            _serializationService = new SerializationService<MeasurementResult>();
        }

        private string GetFilePath(int measurementId) => Path.Combine(_settings.DbDirectoryPath, GetFileName(measurementId));

        private string GetFilePath(MeasurementResult measurement) => GetFilePath(measurement.UID);

        /// <summary>
        /// The UID is zero-padded to ten digits, so 42 gives "0000000042.madx" and names of
        /// positive UIDs sort in numeric order.
        /// </summary>
        private string GetFileName(int measurementId) => measurementId.ToString().PadLeft(10, '0') + ".madx";

        public string GetFileName(MeasurementResult measurement) => GetFileName(measurement.UID);

        public MeasurementResult LoadById(int measurementId)
        {
            return LoadByFilePath(GetFilePath(measurementId));
        }

        public void DeleteById(int measurementId)
        {
            DeleteByFilePath(GetFilePath(measurementId));
        }

        /// <summary>
        /// Returns null when the file is missing or SerializationService could not read it. That
        /// service logs read errors and returns null rather than throwing.
        /// </summary>
        public MeasurementResult LoadByFilePath(string filePath)
        {
            if (File.Exists(filePath))
            {
                var measurementResult = _serializationService.ReadFromBinaryFile(filePath);

                if (measurementResult == null)
                {
                    return null;
                }

                //Reset highlighted
                if (measurementResult.AnalysisDataSet?.AnalyticData != null)
                {
                    foreach (var analyticData in measurementResult.AnalysisDataSet.AnalyticData)
                    {
                         analyticData.Highlited = false;
                    }
                }

                measurementResult.RenderBitmap(); //Fix empty measurement images

                return measurementResult;
            }

            return null;
        }

        /// <summary>
        /// A missing file is ignored rather than treated as an error.
        /// </summary>
        public void DeleteByFilePath(string filePath)
        {
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
        }

        /// <summary>
        /// Returns the path written, or null without writing when the measurement is null or its
        /// UID is zero or negative. Errors from the serializer propagate to the caller.
        /// </summary>
        public string Save(MeasurementResult measurement)
        {
            if (measurement == null || measurement.UID <= 0)
            {
                return null;
            }

            var path = GetFilePath(measurement);

            Save(path, measurement);

            return path;
        }

        /// <summary>
        /// Creates the parent directory when needed, then replaces any existing file at the path.
        /// </summary>
        public void Save(string filePath, MeasurementResult measurement)
        {
            var parentDirectory = Path.GetDirectoryName(filePath) ?? "";

            if (!Directory.Exists(parentDirectory))
            {
                Directory.CreateDirectory(parentDirectory);
            }

            _serializationService.WriteToBinaryFile(filePath, measurement);
        }
    }
}
