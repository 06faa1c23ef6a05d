// Stand-in for the lab server (see Server.cs).
// Start: mono LabServer.exe <api-key> [port]   (default port 5090, bound to 127.0.0.1)
using System;
using System.Threading;

namespace LabServer
{
	public static class Program
	{
		public static void Main( string[] args )
		{
			if ( args.Length < 1 )
			{
				Console.WriteLine( "Usage: LabServer.exe <api-key> [port]" );
				Environment.Exit( 1 );
			}

			int port = args.Length > 1 ? int.Parse( args[1] ) : 5090;
			new Server( port, args[0] ).Start();
			Console.WriteLine( $"Lab server stand-in on http://127.0.0.1:{port}/, accepting API key {args[0]}" );
			Thread.Sleep( Timeout.Infinite );
		}
	}
}
