// Stand-in for the ZalraVo trading server, which is not part of this commit: starts the server on 127.0.0.1 with the data file beside it until Enter, Ctrl+C or SIGTERM.
using System;
using System.IO;

namespace ZalraVo.TradingServer
{
    public static class Program
    {
        /// <summary>
        /// ZalraVo.TradingServer [port] [data file]: the quote feed, quote store, order entry and
        /// trade capture ports are port to port+3 (the terminal's SFX defaults 5041-5044 when
        /// none is given), the bar CDN port+4.
        /// </summary>
        public static int Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 5041;
            var dataFile = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "TradingServer.json");
            using (var server = new TradingServer(dataFile))
            {
                server.Start("127.0.0.1", port);
                Console.WriteLine($"Trade server at {server.Address}: quote feed {server.QuoteFeedPort}, quote store {server.QuoteStorePort}, " +
                                  $"order entry {server.OrderEntryPort}, trade capture {server.TradeCapturePort}, bar CDN {server.CdnAddress}; Enter, Ctrl+C or SIGTERM stops it.");
                StandInStop.WaitAsync().Wait();
            }
            return 0;
        }
    }
}
