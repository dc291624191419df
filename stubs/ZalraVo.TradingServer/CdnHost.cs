// Stand-in for the ZalraVo trading server, which is not part of this commit: the bar history CDN - plain HTTP GET of /{server}/{symbol}/{Bid|Ask}/{period}/{yyyy-MM-dd or yyyy}.json, one file per finished day (per year from D1 on).
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZalraVo.TradingServer
{
    internal sealed class CdnHost : IDisposable
    {
        private readonly TcpListener _listener;
        private readonly Func<string, string, string, DateTime, JArray> _bars;

        public CdnHost(IPAddress address, int port, Func<string, string, string, DateTime, JArray> bars)
        {
            _bars = bars;
            _listener = new TcpListener(address, port);
            _listener.Start();
            var endPoint = (IPEndPoint)_listener.LocalEndpoint;
            Address = $"http://{endPoint.Address}:{endPoint.Port}";
            Task.Run(Accept);
        }

        public string Address { get; }

        public void Dispose() => _listener.Stop();

        private async Task Accept()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await _listener.AcceptTcpClientAsync().ConfigureAwait(false);
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Serve(client));
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    var stream = client.GetStream();
                    var reader = new StreamReader(stream, Encoding.ASCII);
                    var requestLine = reader.ReadLine() ?? string.Empty;
                    while (!string.IsNullOrEmpty(reader.ReadLine()))
                    {
                    }
                    var parts = requestLine.Split(' ');
                    var body = parts.Length > 1 && parts[0] == "GET" ? Lookup(parts[1]) : null;
                    var bytes = Encoding.UTF8.GetBytes(body ?? "not found");
                    var header = $"HTTP/1.1 {(body != null ? "200 OK" : "404 Not Found")}\r\nContent-Type: application/json\r\nContent-Length: {bytes.Length}\r\nConnection: close\r\n\r\n";
                    stream.Write(Encoding.ASCII.GetBytes(header));
                    stream.Write(bytes);
                }
                catch (IOException)
                {
                }
            }
        }

        private string Lookup(string path)
        {
            var segments = Uri.UnescapeDataString(path.Split('?')[0]).Trim('/').Split('/');
            if (segments.Length != 5 || !segments[4].EndsWith(".json"))
                return null;
            var name = segments[4].Substring(0, segments[4].Length - 5);
            var format = name.Length == 4 ? "yyyy" : "yyyy-MM-dd";
            if (!DateTime.TryParseExact(name, format, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out var chunk))
                return null;
            return _bars(segments[1], segments[2], segments[3], chunk)?.ToString(Formatting.None);
        }
    }
}
