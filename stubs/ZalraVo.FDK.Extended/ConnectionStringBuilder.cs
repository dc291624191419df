// Stand-in for the ZalraVo FDK trading-server client, which is not part of this commit: the connection string that names the server, its ports, the login, the proxy and the logs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace ZalraVo.FDK.Extended
{
    /// <summary>Asked whether to accept the certificate the server shows on the given port.</summary>
    public delegate bool ClientCertificateValidation(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors, int port);

    public enum ProxyType
    {
        None,
        Socks5,
        Http
    }

    public enum OptimizationType
    {
        MinLatency,
        OrderEntry
    }

    public class ConnectionStringBuilder
    {
        public string Address { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public string DeviceId { get; set; }

        public string AppId { get; set; }

        public string AppSessionId { get; set; }

        public int? QuoteFeedPort { get; set; }

        public int? QuoteStorePort { get; set; }

        public int? OrderEntryPort { get; set; }

        public int? TradeCapturePort { get; set; }

        public string ServerCertificateName { get; set; }

        public OptimizationType OptimizationType { get; set; }

        /// <summary>How often the session reconnects by itself after a drop; 0 never.</summary>
        public int ReconnectAttempts { get; set; }

        public string LogDirectory { get; set; }

        /// <summary>Log the messages of the order entry and trade capture connections.</summary>
        public bool LogMessages { get; set; }

        public bool LogQuoteFeedMessages { get; set; }

        public bool LogQuoteStoreMessages { get; set; }

        public bool LogEvents { get; set; }

        public bool LogStates { get; set; }

        public ProxyType ProxyType { get; set; }

        public string ProxyAddress { get; set; }

        public int ProxyPort { get; set; }

        public string ProxyUsername { get; set; }

        public string ProxyPassword { get; set; }

        /// <summary>Key=value pairs separated by semicolons, values escaped.</summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            foreach (var property in typeof(ConnectionStringBuilder).GetProperties())
            {
                var value = property.GetValue(this);
                if (value == null)
                    continue;
                sb.Append(property.Name).Append('=')
                  .Append(Uri.EscapeDataString(Convert.ToString(value, CultureInfo.InvariantCulture))).Append(';');
            }
            return sb.ToString();
        }

        internal static ConnectionStringBuilder Parse(string connectionString)
        {
            var builder = new ConnectionStringBuilder();
            foreach (var pair in (connectionString ?? string.Empty).Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                var at = pair.IndexOf('=');
                var property = at > 0 ? typeof(ConnectionStringBuilder).GetProperty(pair.Substring(0, at)) : null;
                if (property == null)
                    throw new ArgumentException("Unknown connection string entry: " + pair);
                var text = Uri.UnescapeDataString(pair.Substring(at + 1));
                var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                property.SetValue(builder, type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture));
            }
            return builder;
        }
    }
}
