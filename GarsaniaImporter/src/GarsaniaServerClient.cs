/*
 * Talks to the lab server over HTTP: it checks the API key, fetches the measurements already
 * stored there and posts local measurements as JSON. Each call builds a new HttpClient from
 * Program.AppSettings, so edits to the URL or key apply on the next request. Errors are shown in
 * message boxes instead of thrown, so callers get false, an empty list or nothing back.
 */
using Newtonsoft.Json;
using Garsania.Analysis;
using Garsania.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace GarsaniaImporter
{
	public class GarsaniaServerClient
	{
		public class MeasurementResponse
		{
			public Guid Id { get; set; }
			public string Barcode { get; set; }
		}

		public class MeasurementResponseContainer
		{
			public List<MeasurementResponse> Measurements { get; set; }
		}

		public async Task<bool> ValidateApiKey()
		{
			try
			{
				using ( var client = BuildClient() )
				{
					// Any success status on this listing counts as a valid key; rejected requests
					// and network errors both end in false.
					var response = await client.GetAsync( $"measurements?status=All" );
					if ( response.IsSuccessStatusCode )
						return true;
				}
			}
			catch ( Exception )
			{
			}

			return false;
		}

		public async Task<List<MeasurementResponse>> LoadExistingMeasurements()
		{
			var result = new List<MeasurementResponse>();

			try
			{
				using ( var client = BuildClient() )
				{
					var response = await client.GetAsync( $"measurements?status=All" );
					response.EnsureSuccessStatusCode();

					var content = await response.Content.ReadAsStringAsync();
					// Newtonsoft matches property names case-insensitively by default, so a
					// lowercase measurements key in the JSON also binds to Measurements.
					result = JsonConvert.DeserializeObject<MeasurementResponseContainer>( content ).Measurements;
				}
			}
			catch ( Exception e )
			{
				MessageBox.Show( "Unable to load measurements from server: " + e.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}

			return result;
		}

		public async Task UploadMeasurement( Measurement measurement )
		{
			try
			{
				using ( var client = BuildClient() )
				{
					// Approved results go to a separate endpoint; approval means the result has an
					// approval date.
					var response = await client.PostAsync( measurement.IsApproved ? $"measurement/approved" : $"measurement", BuildUploadContent( measurement ) );
					if ( !response.IsSuccessStatusCode )
					{
						// The response body is shown so that the server's reason for refusing the
						// upload reaches the user.
						var content = await response.Content.ReadAsStringAsync();
						MessageBox.Show( "Unable to upload measurement " + measurement.Barcode + " to server: " + Environment.NewLine + Environment.NewLine + content, "", MessageBoxButtons.OK, MessageBoxIcon.Warning );
					}
				}
			}
			catch ( Exception e )
			{
				MessageBox.Show( "Error while uploading measurement " + measurement.Barcode + " to server: " + e.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		private HttpContent BuildUploadContent( Measurement measurement )
		{
			// MapDate sends dates before 1900 as null; only the upload and approval dates are
			// converted to UTC first.
			MeasurementResult x = measurement.MeasurementResult;

			// The member names of this anonymous object become the JSON keys, so renaming one
			// changes what the server receives. The int cast truncates a feature value, e.g. 12.9
			// becomes 12, and a null pixel array is sent as null.
			var data = new
			{
				barcode = x.Barcode,

				sample_code = x.SampleCode,
				doc_info = x.DocInfo,
				info = x.Info,

				date_of_birth = MapDate( x.DateOfBirth ),
				assay_doc_code = x.PatientCode,
				assay_doc_name = x.PatientName,
				imager_serial = x.ImagerSerial,
				qc_score = x.curveCorrQC,
				qc = MapQc( x.QCResult ),
				sampling_date = MapDate( x.SamplingDate ),
				assay_date = MapDate( x.AssayDate ),
				uploaded_date = MapDate( x.MDate.ToUniversalTime() ),
				approval_date = MapDate( x.ApprovalDate.ToUniversalTime() ),

				features = x.AnalysisDataSet.AnalyticData.ToList().Select( row => new
				{
					fmc_code = row.FeatureName,
					value = ( int )row.Value,
					calibrated_value = row.CalibratedValue,
					x = row.X,
					y = row.Y,
					size = row.Size,
					snr = row.SNR,
					flag = row.Flag,
				} ),

				original_pixels = x.originalPixels == null ? null : ImageConverter.PixelsToBytes( x.originalPixels ),
				pixels = x.Pixels == null ? null : ImageConverter.PixelsToBytes( x.Pixels ),

				draw_scaling_factor = x.DrawScalingFactor,

				original_crop_x = x.originalSize.X,
				original_crop_y = x.originalSize.Y,
				original_crop_h = x.originalSize.Height,
				original_crop_w = x.originalSize.Width,

				gray_levels = 256,

				calibrated_crop_x = x.imageSize.X,
				calibrated_crop_y = x.imageSize.Y,
				calibrated_crop_h = x.imageSize.Height,
				calibrated_crop_w = x.imageSize.Width
			};

			return new StringContent( JsonConvert.SerializeObject( data ), Encoding.UTF8, "application/json" );
		}

		private DateTime? MapDate( DateTime d )
		{
			// An unset DateTime has year 1, so it falls below this limit and serializes as JSON
			// null.
			if ( d.Year < 1900 )
				return null;

			return d;
		}

		private string MapQc( string qc )
		{
			// Case-insensitive: FAIL becomes Failed, OK or Approved becomes OK, and blank or any
			// other text becomes null.
			if ( string.IsNullOrWhiteSpace( qc ) )
				return null;

			if ( "FAIL".Equals( qc, StringComparison.OrdinalIgnoreCase ) )
				return "Failed";
			if ( "OK".Equals( qc, StringComparison.OrdinalIgnoreCase ) || "Approved".Equals( qc, StringComparison.OrdinalIgnoreCase ) )
				return "OK";

			return null;
		}

		private HttpClient BuildClient()
		{
			// The key goes in an API-KEY header on every request; the base address needs a
			// trailing slash so that relative paths such as measurements are appended to it and do
			// not replace its last segment.
			return new HttpClient
			{
				BaseAddress = new Uri( Program.AppSettings.ApiUrl ),
				DefaultRequestHeaders = { { "API-KEY", Program.AppSettings.ApiKey } }
			};
		}
	}
}
