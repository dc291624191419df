// Stand-in for the ZalraVo update service, which is not part of this commit: it serves a folder of versions on 127.0.0.1 until Enter, Ctrl+C or SIGTERM.
using System;
using System.IO;

namespace ZalraVo.Update.UpdateService
{
    public static class Program
    {
        /// <summary>
        /// ZalraVo.Update.UpdateService &lt;folder&gt; [port]: the folder holds
        /// &lt;application type&gt;/&lt;version&gt;/files; the port defaults to the terminal's 5005.
        /// The certificate is the self-signed one of the HTTP services stand-in, kept beside the
        /// program; the terminal checks its chain, so the .cer must be trusted on that machine.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("Usage: ZalraVo.Update.UpdateService <folder> [port]");
                return 1;
            }
            var port = args.Length > 1 ? int.Parse(args[1]) : 5005;
            var pfxPath = Path.Combine(AppContext.BaseDirectory, "UpdateService.pfx");
            var certificate = Terminal.HttpServices.Program.LoadOrCreateCertificate(pfxPath);
            using (var host = new SoapHost(new UpdateService(args[0]), "127.0.0.1", port, "/ZalraVo/UpdateService", certificate))
            {
                Console.WriteLine("Update service at " + host.Address + "; Enter, Ctrl+C or SIGTERM stops it.");
                Console.WriteLine("TLS certificate: " + Path.ChangeExtension(pfxPath, ".cer"));
                StandInStop.WaitAsync().Wait();
            }
            return 0;
        }
    }
}
