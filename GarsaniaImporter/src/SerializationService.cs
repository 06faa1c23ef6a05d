/*
 * Deserializes a binary-formatted object of type T from a file, resolving types through a custom
 * binder. Any failure, including a cast to the wrong type, shows a warning and returns null.
 */
using Garsania.Storage;
using System;
using System.IO;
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
			var binaryFormatter = new BinaryFormatter { Binder = new MeasurementSerializationBinder() };
			return ( T ) binaryFormatter.Deserialize( stream );
		}
	}
}
