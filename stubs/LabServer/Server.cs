// Stand-in for the lab server that GarsaniaImporter's GarsaniaServerClient talks to: header API-KEY,
// GET measurements?status=All, POST measurement and POST measurement/approved. Keeps what it receives in memory.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace LabServer
{
	public class Server
	{
		public class StoredMeasurement
		{
			public Guid Id { get; set; }
			public string Barcode { get; set; }
			public bool Approved { get; set; }
			public JObject Body { get; set; }
		}

		private readonly HttpListener _listener = new HttpListener();
		private readonly string _apiKey;

		public List<StoredMeasurement> Measurements { get; } = new List<StoredMeasurement>();

		public Server( int port, string apiKey )
		{
			_apiKey = apiKey;
			_listener.Prefixes.Add( $"http://127.0.0.1:{port}/" );
		}

		public void Start()
		{
			_listener.Start();
			new Thread( Serve ) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			_listener.Close();
		}

		private void Serve()
		{
			while ( _listener.IsListening )
			{
				HttpListenerContext context;
				try
				{
					context = _listener.GetContext();
				}
				catch ( Exception )
				{
					return;
				}

				int status;
				string answer;
				try
				{
					status = Handle( context.Request, out answer );
				}
				catch ( Exception e )
				{
					status = 400;
					answer = "Bad request: " + e.Message;
				}

				Console.WriteLine( $"{context.Request.HttpMethod} {context.Request.Url.PathAndQuery} -> {status}" );
				byte[] bytes = Encoding.UTF8.GetBytes( answer );
				context.Response.StatusCode = status;
				context.Response.ContentType = answer.StartsWith( "{" ) ? "application/json" : "text/plain";
				context.Response.OutputStream.Write( bytes, 0, bytes.Length );
				context.Response.Close();
			}
		}

		private int Handle( HttpListenerRequest request, out string answer )
		{
			if ( request.Headers["API-KEY"] != _apiKey )
			{
				answer = "Invalid API key";
				return 401;
			}

			string path = request.Url.AbsolutePath.TrimEnd( '/' );
			if ( request.HttpMethod == "GET" && path.EndsWith( "/measurements" ) )
			{
				if ( request.QueryString["status"] != "All" )
				{
					answer = "This stand-in answers only status=All";
					return 400;
				}

				lock ( Measurements )
					answer = JsonConvert.SerializeObject( new { Measurements = Measurements.Select( x => new { x.Id, x.Barcode } ) } );
				return 200;
			}

			bool approved = path.EndsWith( "/measurement/approved" );
			if ( request.HttpMethod == "POST" && ( approved || path.EndsWith( "/measurement" ) ) )
			{
				JObject body;
				using ( var reader = new StreamReader( request.InputStream, Encoding.UTF8 ) )
					body = JObject.Parse( reader.ReadToEnd() );

				string barcode = ( string )body["barcode"];
				if ( string.IsNullOrWhiteSpace( barcode ) )
				{
					answer = "barcode is missing";
					return 400;
				}

				var stored = new StoredMeasurement { Id = Guid.NewGuid(), Barcode = barcode, Approved = approved, Body = body };
				lock ( Measurements )
					Measurements.Add( stored );
				answer = JsonConvert.SerializeObject( new { stored.Id, stored.Barcode } );
				return 200;
			}

			answer = "Not found";
			return 404;
		}
	}
}
