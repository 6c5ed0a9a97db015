// Stands in for the taxi company's dispatch API: starts the replacement server on 127.0.0.1.
using System;
using System.Globalization;
using System.Threading;

namespace TaxiDispatch
{
    public static class Program
    {
        /// <summary>
        /// DispatchServer PORT [DRIVER_DELAY_SECONDS] [STATUS_STEP_SECONDS] [FILE]
        /// FILE keeps the accounts and orders between runs; without it they live in memory only.
        /// </summary>
        public static int Main(string[] args)
        {
            int port;
            if (args.Length == 0 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: DispatchServer PORT [DRIVER_DELAY_SECONDS] [STATUS_STEP_SECONDS] [FILE]");
                return 1;
            }
            double delay = args.Length > 1 ? double.Parse(args[1], CultureInfo.InvariantCulture) : 30;
            double step = args.Length > 2 ? double.Parse(args[2], CultureInfo.InvariantCulture) : 15;
            string file = args.Length > 3 ? args[3] : null;

            DispatchServer server = new DispatchServer(port, Console.Out, TimeSpan.FromSeconds(delay), TimeSpan.FromSeconds(step), file);
            server.Start();
            Console.WriteLine("Dispatch API stand-in listening on {0} (Ctrl+C stops)", server.Url);

            ManualResetEventSlim stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            stop.Wait();
            server.Stop();
            return 0;
        }
    }
}
