using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Garsania.Data;
using GarsaniaImporter;
using Xunit;

namespace Garsania.Tests
{
	public class ImporterTests : IDisposable
	{
		private const string Key = "test-key";
		private readonly LabServer.Server _server;
		private readonly string _dir = Path.Combine( Path.GetTempPath(), "importer-" + Guid.NewGuid() );

		public ImporterTests()
		{
			var free = new TcpListener( IPAddress.Loopback, 0 );
			free.Start();
			int port = ( ( IPEndPoint )free.LocalEndpoint ).Port;
			free.Stop();

			_server = new LabServer.Server( port, Key );
			_server.Start();
			GarsaniaImporter.Program.AppSettings = new GarsaniaImporter.AppSettings { ApiUrl = $"http://127.0.0.1:{port}/", ApiKey = Key };
		}

		public void Dispose()
		{
			_server.Stop();
			if ( Directory.Exists( _dir ) )
				Directory.Delete( _dir, true );
		}

		private static MeasurementResult NewMeasurement( string barcode, bool approved )
		{
			var result = new MeasurementResult( 1f ) { Barcode = barcode, SampleCode = "S-" + barcode, QCResult = MeasurementResult.QcOk, Pixels = new ushort[] { 1, 2 } };
			if ( approved )
				result.ApprovalDate = DateTime.Now;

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
			await client.UploadMeasurement( new Measurement { MeasurementResult = NewMeasurement( "0211111131122099", true ) } );
			await client.UploadMeasurement( new Measurement { MeasurementResult = NewMeasurement( "0222222231122099", false ) } );

			var approved = _server.Measurements.Single( x => x.Approved );
			var unapproved = _server.Measurements.Single( x => !x.Approved );
			Assert.Equal( "0211111131122099", approved.Barcode );
			Assert.Equal( "S-0211111131122099", ( string )approved.Body["sample_code"] );
			Assert.Equal( "OK", ( string )approved.Body["qc"] );
			Assert.NotNull( ( DateTime? )approved.Body["approval_date"] );
			Assert.Null( ( DateTime? )unapproved.Body["approval_date"] );
			Assert.Equal( "tIgE", ( string )unapproved.Body["features"][0]["fmc_code"] );
			Assert.Equal( 1234, ( int )unapproved.Body["features"][0]["value"] );
			Assert.Equal( "AQACAA==", ( string )unapproved.Body["pixels"] );

			var listed = await client.LoadExistingMeasurements();
			Assert.Equal( new[] { "0211111131122099", "0222222231122099" }, listed.Select( x => x.Barcode ).OrderBy( x => x ) );
		}

		[Fact]
		public async Task WrongKeyIsRefused()
		{
			var client = new GarsaniaServerClient();
			Assert.True( await client.ValidateApiKey() );

			GarsaniaImporter.Program.AppSettings.ApiKey = "wrong";
			Assert.False( await client.ValidateApiKey() );
		}

		[Fact]
		public void LoadAllReadsMadxFilesOfMainProgram()
		{
			var storage = new Garsania.Storage.MeasurementStorageService( null );
			storage.Save( Path.Combine( _dir, "0000000001.madx" ), NewMeasurement( "0233333331122099", true ) );
			storage.Save( Path.Combine( _dir, "0000000002.madx" ), NewMeasurement( "02AB", false ) );
			File.WriteAllText( Path.Combine( _dir, "MADIndex.madx" ), "old index" );

			var measurements = new GarsaniaImporter.MeasurementStorageService().LoadAll( _dir );

			Assert.Equal( new[] { "02333333", "02AB" }, measurements.Select( x => x.Barcode ).OrderBy( x => x ) );
			var approved = measurements.Single( x => x.Barcode == "02333333" );
			Assert.True( approved.IsApproved );
			Assert.Equal( 1234.5, approved.MeasurementResult.AnalysisDataSet.AnalyticData.Single().Value );
		}
	}
}
