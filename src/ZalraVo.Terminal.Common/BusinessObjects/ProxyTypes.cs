/*
 * Proxy protocols, with Socks5 as value 0 ahead of Socks4.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum ProxyTypes
    {
        Socks5, Socks4, Http
    }
}
