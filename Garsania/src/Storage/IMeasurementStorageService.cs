/*
 * Loads measurements by numeric id and saves them. Saving either chooses its own path and returns
 * a string, or writes to a path given by the caller.
 */
using Garsania.Data;

namespace Garsania.Storage
{

    /// <summary>
    /// Garsania storage service interface.
    /// </summary>
    public interface IMeasurementStorageService
    {
        MeasurementResult LoadById(int measurementId);
        string Save(MeasurementResult measurement);
        void Save(string filePath, MeasurementResult measurement);
        string GetFileName(MeasurementResult measurement);
    }
}
