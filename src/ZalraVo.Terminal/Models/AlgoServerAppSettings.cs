/*
 * Plain settings classes that carry the algo server's admin login and password and the port it
 * listens on.
 */
namespace ZalraVo.Terminal.Models;

internal class AlgoServerAppSettings
{
    public AlgoServerCredentials Credentials { get; set; }
    public AlgoServerProtocolSettings Protocol { get; set; }
}

internal class AlgoServerCredentials
{
    public string AdminLogin { get; set; }
    public string AdminPassword { get; set; }
}

internal class AlgoServerProtocolSettings
{
    public ushort ListeningPort { get; set; }
}
