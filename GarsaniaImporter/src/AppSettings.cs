/*
 * Holds the importer's server address, API key and data folder, read from and written to one fixed
 * JSON file with Newtonsoft.Json. Load returns the property defaults when the file is absent and
 * ends the process if the file exists but cannot be read or parsed; Save reports a failure and
 * carries on.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using System.Windows.Forms;

namespace GarsaniaImporter
{
	public class AppSettings
	{
		[JsonProperty("api_url")]
		public string ApiUrl { get; set; } = "https://api.lab-service.example/";

		[JsonProperty("api_key")]
		public string ApiKey { get; set; } = "";

		[JsonProperty("data_directory")]
		public string DataDirectory { get; set; } = @"c:\Garsania\DB";

		public static AppSettings Load()
		{
			var f = new FileInfo( @"c:\garsania\garsania-importer-settings.json" );
			if ( f.Exists )
			{
				try
				{
					return JsonConvert.DeserializeObject<AppSettings>( File.ReadAllText( f.FullName ) );
				}
				catch ( Exception e )
				{
					MessageBox.Show( "Unable to load settings file " + f.FullName + ": " + e.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error );
					// Environment.Exit does not return, so a broken settings file never falls
					// through to the defaults below.
					Environment.Exit( -1 );
				}
			}

			return new AppSettings();
		}

		public void Save()
		{
			var f = new FileInfo( @"c:\garsania\garsania-importer-settings.json" );
			try
			{
				File.WriteAllText( f.FullName, JsonConvert.SerializeObject( this, Newtonsoft.Json.Formatting.Indented ) );
			}
			catch ( Exception e )
			{
				MessageBox.Show( "Unable to save settings file " + f.FullName + ": " + e.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}
	}
}
