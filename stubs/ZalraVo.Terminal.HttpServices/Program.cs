// Stand-in for the ZalraVo HTTP services, which are not part of this commit: serves them on 127.0.0.1 until Enter, Ctrl+C or SIGTERM.
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace ZalraVo.Terminal.HttpServices
{
    public static class Program
    {
        /// <summary>
        /// ZalraVo.Terminal.HttpServices [port] [tls port]: http on the port (5080 by default) and
        /// https on the tls port (5443 by default), with the data files of the Data folder beside
        /// the program.
        /// </summary>
        public static async Task<int> Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 5080;
            var tlsPort = args.Length > 1 ? int.Parse(args[1]) : 5443;
            var dataFolder = Path.Combine(AppContext.BaseDirectory, "Data");
            var certificate = LoadOrCreateCertificate(Path.Combine(AppContext.BaseDirectory, "HttpServices.pfx"));

            await using (var host = await HttpServicesHost.StartAsync(dataFolder, port, tlsPort, certificate))
            {
                Console.WriteLine($"HTTP services at {host.Address} and {host.TlsAddress}, data from {dataFolder}; Enter, Ctrl+C or SIGTERM stops them.");
                Console.WriteLine($"TLS certificate: {Path.ChangeExtension(Path.Combine(AppContext.BaseDirectory, "HttpServices.pfx"), ".cer")}");
                await StandInStop.WaitAsync();
            }
            return 0;
        }

        /// <summary>
        /// A self-signed certificate for 127.0.0.1 and localhost, made on the first start and kept
        /// beside the program with its .cer, which a client can be told to trust. Its subject names the
        /// stand-in and is its own, so that no other certificate made here is taken for its issuer.
        /// </summary>
        public static X509Certificate2 LoadOrCreateCertificate(string pfxPath)
        {
            if (!File.Exists(pfxPath))
            {
                using var key = RSA.Create(2048);
                var request = new CertificateRequest($"CN=127.0.0.1, OU={Path.GetFileNameWithoutExtension(pfxPath)} stand-in {Guid.NewGuid():N}", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                var names = new SubjectAlternativeNameBuilder();
                names.AddIpAddress(IPAddress.Loopback);
                names.AddDnsName("localhost");
                request.CertificateExtensions.Add(names.Build());
                using var certificate = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(5));
                File.WriteAllBytes(pfxPath, certificate.Export(X509ContentType.Pfx));
                File.WriteAllBytes(Path.ChangeExtension(pfxPath, ".cer"), certificate.Export(X509ContentType.Cert));
            }
            return X509CertificateLoader.LoadPkcs12FromFile(pfxPath, null);
        }
    }
}
