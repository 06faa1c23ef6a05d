/*
 * Tests the separate importer program against a local lab server: uploading and listing over HTTP,
 * checking the API key, and reading .madx files written by the main program. The constructor
 * starts a server on a free loopback port and points the importer's static settings at it. Dispose
 * stops the server and removes the temporary folder. xUnit builds a new instance for each test, so
 * every test gets its own server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Garsania.Allergenius;
using Garsania.Data;
using Garsania.Settings;
using GarsaniaImporter;
using Newtonsoft.Json;
using Xunit;

namespace Garsania.Tests
{
	[Collection( "Program" )]
	public class ImporterTests : IDisposable
	{
		/// <summary>
		/// Given both to the server and to the importer settings, so requests authenticate until a
		/// test changes the key.
		/// </summary>
		private const string Key = "test-key";
		private readonly LabServer.Server _server;
		/// <summary>
		/// Created only by the .madx test, so Dispose checks that it exists before deleting it.
		/// </summary>
		private readonly string _dir = Path.Combine( Path.GetTempPath(), "importer-" + Guid.NewGuid() );

		public ImporterTests()
		{
			// Binding to port 0 lets the OS pick a free port. The listener is stopped again so the
			// server can take that port.
			var free = new TcpListener( IPAddress.Loopback, 0 );
			free.Start();
			int port = ( ( IPEndPoint )free.LocalEndpoint ).Port;
			free.Stop();

			_server = new LabServer.Server( port, Key );
			_server.Start();
			// The importer reads its URL and key from this static. The URL ends with a slash.
			GarsaniaImporter.Program.AppSettings = new GarsaniaImporter.AppSettings { ApiUrl = $"http://127.0.0.1:{port}/", ApiKey = Key };
		}

		public void Dispose()
		{
			_server.Stop();
			if ( Directory.Exists( _dir ) )
				Directory.Delete( _dir, true );
		}

		/// <summary>
		/// A minimal result: QC OK, two pixels and one tIgE row. It gets an approval date only when
		/// approved is true.
		/// </summary>
		private static MeasurementResult NewMeasurement( string barcode, bool approved )
		{
			var result = new MeasurementResult( 1f ) { Barcode = barcode, SampleCode = "S-" + barcode, QCResult = MeasurementResult.QcOk, Pixels = new ushort[] { 1, 2 } };
			if ( approved )
				result.ApprovalDate = DateTime.Now;

			// A typed row from NewAnalyticDataRow is not part of the table until
			// AddAnalyticDataRow is called.
			var row = result.AnalysisDataSet.AnalyticData.NewAnalyticDataRow();
			row.ID = 1;
			row.FeatureName = "tIgE";
			row.Value = 1234.5;
			row.CalibratedValue = 7.5;
			row.X = 10;
			row.Y = 20;
			row.Size = 14;
			row.SNR = 12;
			row.Flag = 0;
			result.AnalysisDataSet.AnalyticData.AddAnalyticDataRow( row );
			return result;
		}

		[Fact]
		public async Task UploadReachesServerAndIsListedAfter()
		{
			var client = new GarsaniaServerClient();
			// One approved and one unapproved upload, so each Single filter below finds exactly
			// one entry.
			await client.UploadMeasurement( new Measurement { MeasurementResult = NewMeasurement( "0211111131122099", true ) } );
			await client.UploadMeasurement( new Measurement { MeasurementResult = NewMeasurement( "0222222231122099", false ) } );

			var approved = _server.Measurements.Single( x => x.Approved );
			var unapproved = _server.Measurements.Single( x => !x.Approved );
			Assert.Equal( "0211111131122099", approved.Barcode );
			Assert.Equal( "S-0211111131122099", ( string )approved.Body["sample_code"] );
			Assert.Equal( "OK", ( string )approved.Body["qc"] );
			// The approved upload carries a date. The unapproved one carries null.
			Assert.NotNull( ( DateTime? )approved.Body["approval_date"] );
			Assert.Null( ( DateTime? )unapproved.Body["approval_date"] );
			Assert.Equal( "tIgE", ( string )unapproved.Body["features"][0]["fmc_code"] );
			Assert.Equal( 1234, ( int )unapproved.Body["features"][0]["value"] );
			Assert.Equal( "AQACAA==", ( string )unapproved.Body["pixels"] );

			// The listing is sorted before comparing, because the server's order is not part of
			// the test.
			var listed = await client.LoadExistingMeasurements();
			Assert.Equal( new[] { "0211111131122099", "0222222231122099" }, listed.Select( x => x.Barcode ).OrderBy( x => x ) );
		}

		[Fact]
		public async Task WrongKeyIsRefused()
		{
			var client = new GarsaniaServerClient();
			// Accepted with the key the server was started with.
			Assert.True( await client.ValidateApiKey() );

			// The same client instance picks up the changed key on its next call.
			GarsaniaImporter.Program.AppSettings.ApiKey = "wrong";
			Assert.False( await client.ValidateApiKey() );
		}

		[Fact]
		public void LoadAllReadsMadxFilesOfMainProgram()
		{
			// A measured frame as the main program stores it, with what a request for interpretation
			// leaves on it; held open for reading by another program while the importer loads.
			Directory.CreateDirectory( _dir );
			// The main program's settings file, holding only the data folder and the
			// hardcoded-camera switch.
			File.WriteAllText( Path.Combine( _dir, "settings.json" ), JsonConvert.SerializeObject( new { data_directory = _dir, use_hardcoded_camera_manager = true } ) );
			Garsania.Program.AppSettings = new AppSettingsService( Path.Combine( _dir, "settings.json" ) ).LoadSettings();
			Garsania.Program.AppSettings.LastAutoCalibrationUtc = DateTime.UtcNow;
			// The frame's measurement gets the barcode 02SMP001, which the assertions below
			// expect.
			var measured = FrameMeasurement.Measure().Measurement;
			measured.ApprovalDate = DateTime.Now;
			measured.Age = 38;
			measured.AllergeniusGender = AllergeniusGender.Female;
			measured.AllergeniusEnvironment = AllergeniusEnvironment.Pollen;
			measured.AllergeniusSymptoms = new List<AllergeniusSymptom> { new AllergeniusSymptom { Name = AllergeniusSymptomName.Asthma, Value = new List<AllergeniusSymptomValue> { AllergeniusSymptomValue.Mild } } };
			var storage = new Garsania.Storage.MeasurementStorageService( Garsania.Program.AppSettings );
			// Save returns the file's path. Its folder is where the second file and the stray
			// index are placed.
			var file = storage.Save( measured );
			var db = Path.GetDirectoryName( file );
			// A second measurement, saved under an explicit file name in the same folder.
			storage.Save( Path.Combine( db, "0000000002.madx" ), NewMeasurement( "02AB", false ) );
			// Plain text under the index's name. Only two barcodes are expected, so LoadAll must
			// leave this file out.
			File.WriteAllText( Path.Combine( db, "MADIndex.madx" ), "old index" );

			// With FileShare.Read, other opens succeed only for reading while this handle lives.
			using ( File.Open( file, FileMode.Open, FileAccess.Read, FileShare.Read ) )
			{
				var measurements = new GarsaniaImporter.MeasurementStorageService().LoadAll( db );

				Assert.Equal( new[] { "02AB", "02SMP001" }, measurements.Select( x => x.Barcode ).OrderBy( x => x ) );
				var approved = measurements.Single( x => x.Barcode == "02SMP001" );
				Assert.True( approved.IsApproved );
				// The analytic values and calibrators must survive the round trip through the
				// file.
				Assert.Equal( measured.AnalysisDataSet.AnalyticData.Select( x => x.Value ), approved.MeasurementResult.AnalysisDataSet.AnalyticData.Select( x => x.Value ) );
				Assert.Equal( measured.IgECalibrators, approved.MeasurementResult.IgECalibrators );
				Assert.Equal( AllergeniusSymptomValue.Mild, approved.MeasurementResult.AllergeniusSymptoms.Single().Value.Single() );
			}
		}
	}
}
