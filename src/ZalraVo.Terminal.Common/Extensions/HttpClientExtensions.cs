/*
 * Builds a SocketsHttpHandler whose pooled connection lifetime and connect timeout come from
 * shared Constants values.
 */
using System.Net.Http;

namespace ZalraVo.Terminal.Common.Extensions
{
    public static class HttpClientExtensions
    {
        public static SocketsHttpHandler CreatePooledConnectionHandler()
        {
            return new SocketsHttpHandler { PooledConnectionLifetime = Constants.PooledHttpConnectionLifetime, ConnectTimeout = Constants.PooledHttpConnectTimeout };
        }
    }
}
