// Stands in for the Yandex geocoder HTTP API: runs GeocoderServer on 127.0.0.1.
// Usage: Geocoder <port> [addresses.csv]
using System;
using System.Threading;

namespace Geocoder
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 5081;
			var server = new GeocoderServer(port, args.Length > 1 ? args[1] : null);
			server.Start();
			Console.WriteLine("Geocoder listening on http://127.0.0.1:" + port + "/1.x/");
			var stop = new ManualResetEvent(false);
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
			stop.WaitOne();
			server.Stop();
		}
	}
}
