// Stand-in for the ZalraVo AlgoServer, which is not part of this commit: the program that serves the AlgoServer public API on 127.0.0.1.
using System;
using System.Threading.Tasks;

namespace ZalraVo.Algo.Server
{
    public static class Program
    {
        /// <summary>
        /// --port N (0 picks a free one) --login L --password P [--otp C] (the login then asks for
        /// the one-time code C too)
        /// </summary>
        public static async Task<int> Main(string[] args)
        {
            string Arg(string name) => Array.IndexOf(args, name) is var i && i >= 0 && i + 1 < args.Length ? args[i + 1] : null;

            var login = Arg("--login");
            var password = Arg("--password");
            if (string.IsNullOrEmpty(login) || string.IsNullOrEmpty(password) || !int.TryParse(Arg("--port") ?? "0", out var port))
            {
                Console.Error.WriteLine("Usage: ZalraVo.Algo.Server --port <port> --login <login> --password <password> [--otp <code>]");
                return 2;
            }

            await using (var host = await AlgoServerHost.StartAsync(port, login, password, Arg("--otp")))
            {
                Console.WriteLine($"AlgoServer stand-in listening on 127.0.0.1:{host.Port}; Enter, Ctrl+C or SIGTERM stops it");
                await StandInStop.WaitAsync();
            }
            return 0;
        }
    }
}
