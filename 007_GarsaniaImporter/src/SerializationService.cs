using Garsania.Allergenius;
using Garsania.Data;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace GarsaniaImporter
{
	public class SerializationService<T> where T : class
	{
		public T ReadFromBinaryFile( string filePath )
		{
			try
			{
				using ( FileStream fs = File.OpenRead( filePath ) )
				{
					return ReadFromStream( fs );
				}
			}
			catch ( Exception e )
			{
				MessageBox.Show( $"Unable to load {filePath}: " + e.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
				return null;
			}
		}

		private T ReadFromStream( Stream stream )
		{
			var binaryFormatter = new BinaryFormatter { Binder = new MeasurementBinder() };
			return ( T ) binaryFormatter.Deserialize( stream );
		}

		/// <summary>
		/// Builds only the types a stored measurement holds; a file naming any other type is refused.
		/// </summary>
		private class MeasurementBinder : SerializationBinder
		{
			private static readonly Type[] AllowedTypes =
			{
				typeof( MeasurementResult ), typeof( AnalysisDataSet ), typeof( ActionMode ), typeof( DrawingMode ),
				typeof( Point ), typeof( PointF ), typeof( Rectangle ), typeof( RectangleF ), typeof( Version ),
				typeof( AllergeniusGender ), typeof( AllergeniusEnvironment ), typeof( AllergeniusSymptom ), typeof( AllergeniusSymptomName ), typeof( AllergeniusSymptomValue ),
				typeof( Garsania.Api.ReportResponse ), typeof( Garsania.Api.ReportResponse.ReportPart ), typeof( Garsania.Api.ReportResponse.SubReportPart ),
				typeof( Garsania.Api.RequestGender ), typeof( Garsania.Api.RequestEnvironment ), typeof( Garsania.Api.ReportRequest.RequestPatient.RequestSymptom ),
				typeof( Garsania.Api.RequestSymptomName ), typeof( Garsania.Api.RequestSymptomValue ),
			};

			public override Type BindToType( string assemblyName, string typeName )
			{
				var type = Type.GetType( typeName + ", " + assemblyName );
				if ( type == null || !IsAllowed( type ) )
					throw new SerializationException( $"The type {typeName} does not belong in a measurement file." );

				return type;
			}

			// Lists and arrays of the measurement's own types, as its collection fields hold them.
			private static bool IsAllowed( Type type ) =>
				AllowedTypes.Contains( type )
				|| ( type.IsArray && IsAllowed( type.GetElementType() ) )
				|| ( type.IsGenericType && type.GetGenericTypeDefinition() == typeof( List<> ) && IsAllowed( type.GetGenericArguments()[0] ) );
		}
	}
}
