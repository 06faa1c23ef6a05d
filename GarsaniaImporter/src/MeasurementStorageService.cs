/*
 * Reads each measurement file in one folder into Measurement wrappers, skips the index file and
 * any file that fails to load, and returns the list newest first.
 */
using Garsania.Data;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GarsaniaImporter
{
	public class MeasurementStorageService
	{
		private readonly SerializationService<MeasurementResult> _serializationService;

		public MeasurementStorageService()
		{
			_serializationService = new SerializationService<MeasurementResult>();
		}

		public List<Measurement> LoadAll( string directoryPath )
		{
			List<Measurement> measurements = new List<Measurement>();
			// Only the top folder is searched, so files in subfolders are not loaded.
			foreach ( var file in Directory.GetFiles( directoryPath, $"*.madx" ) )
			{
				if ( file.EndsWith( "MADIndex.madx" ) )
					continue;

				var measurementResult = LoadByFilePath( file );
				if ( measurementResult != null )
				{
					measurements.Add( new Measurement
					{
						MeasurementResult = measurementResult
					} );
				}
			}

			// Sort by analysis date descending
			return measurements.OrderByDescending( x => x.AnalyzedDate ).ToList();
		}

		/// <summary>
		/// Returns null when the file is missing or cannot be read; read errors have already been
		/// shown to the user by the serialization service.
		/// </summary>
		public MeasurementResult LoadByFilePath( string filePath )
		{
			if ( File.Exists( filePath ) )
			{
				var measurement = _serializationService.ReadFromBinaryFile( filePath );
				if ( measurement == null )
					return null;

				return measurement;
			}

			return null;
		}
	}
}
