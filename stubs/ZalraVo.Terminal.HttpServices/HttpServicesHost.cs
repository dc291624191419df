// Stand-in for the ZalraVo HTTP services, which are not part of this commit: one host on 127.0.0.1 that serves the routes of all of them from the data files of one folder.
using System;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Logging;

namespace ZalraVo.Terminal.HttpServices
{
    /// <summary>
    /// Serves the alert service, financial data, mobile hub, crypto data, push notification,
    /// account funding and news routes on one port of 127.0.0.1 (port 0 takes a free one), and the
    /// same routes over TLS on a second port when a certificate is given.
    /// </summary>
    public sealed class HttpServicesHost : IAsyncDisposable
    {
        private readonly WebApplication _app;

        private HttpServicesHost(WebApplication app)
        {
            _app = app;
            Address = app.Urls.First(u => u.StartsWith("http:"));
            TlsAddress = app.Urls.FirstOrDefault(u => u.StartsWith("https:"));
        }

        /// <summary>
        /// http://127.0.0.1:port, the base address of every service.
        /// </summary>
        public string Address { get; }

        public string TlsAddress { get; }

        public static async Task<HttpServicesHost> StartAsync(string dataFolder, int port, int tlsPort = 0, X509Certificate2 certificate = null)
        {
            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.ConfigureKestrel(options =>
            {
                options.Listen(IPAddress.Loopback, port);
                if (certificate != null)
                    options.Listen(IPAddress.Loopback, tlsPort, listen => listen.UseHttps(certificate));
            });
            var app = builder.Build();

            var data = new DataFolder(dataFolder);
            var accounts = new Accounts(data);
            AlertService.Map(app, data, accounts);
            FinancialDataService.Map(app, data);
            MobileHubService.Map(app, data);
            CryptoDataService.Map(app, data);
            PushNotificationsService.Map(app, accounts);
            AccountFundingService.Map(app, data);
            NewsService.Map(app, data);

            await app.StartAsync();
            return new HttpServicesHost(app);
        }

        public async ValueTask DisposeAsync()
        {
            await _app.StopAsync();
            await _app.DisposeAsync();
        }
    }
}
