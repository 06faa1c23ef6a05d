/*
 * Reads and writes one object of type T with BinaryFormatter. Writes log errors and rethrow them.
 * File reads turn any failure into null, while stream reads rethrow, so a failed file read is
 * logged twice.
 */
using System.IO;
using NLog;
using System.Runtime.Serialization.Formatters.Binary;

namespace Garsania.Storage
{
    public class SerializationService<T> where T : class
    {
        private readonly ILogger _logger = LogManager.GetLogger("SerializationService");

        /// <summary>
        /// With append false, the file is created or truncated. With append true, the object is
        /// written after the existing content.
        /// </summary>
        public void WriteToBinaryFile(string filePath, T objectToWrite, bool append = false)
        {
            try
            {
                using (var stream = File.Open(filePath, append ? FileMode.Append : FileMode.Create))
                {
                    var binaryFormatter = new BinaryFormatter();
                    binaryFormatter.Serialize(stream, objectToWrite);
                }
            }
            catch (System.Exception ex)
            {
                _logger.Warn("Error while saving measurement to " + filePath + ": " + ex.Message);
                _logger.Trace(ex);
                throw;
            }
        }

        public T ReadFromBinaryFile(string filePath)
        {
            try
            {
                using (var stream = File.OpenRead(filePath))
                {
                    return ReadFromStream(stream);
                }
            }
            catch (System.Exception ex)
            {
                _logger.Warn("Error while loading measurement from " + filePath + ": " + ex.Message);
                _logger.Trace(ex);
                return null;
            }
        }

        public T ReadFromStream(Stream stream)
        {
            try
            {
                // Reading goes through MeasurementSerializationBinder; writing uses no binder. If
                // the stored object is of another type, the cast throws InvalidCastException,
                // which is logged and rethrown here.
                var binaryFormatter = new BinaryFormatter { Binder = new MeasurementSerializationBinder() };
                return (T)binaryFormatter.Deserialize(stream);
            }
            catch (System.Exception ex)
            {
                _logger.Warn("Error while loading measurement from stream: " + ex.Message);
                _logger.Trace(ex);
                throw;
            }
        }
    }
}
