// Stand-in for H.Pipes.AccessControl, which no registry serves: creates the server's pipes with the given access rules (Windows only).
using System.IO.Pipes;

namespace H.Pipes.AccessControl
{
    public static class PipeServerExtensions
    {
        public static void AddAccessRules<T>(this PipeServer<T> server, params PipeAccessRule[] rules)
        {
            var security = new PipeSecurity();
            foreach (PipeAccessRule rule in rules)
                security.AddAccessRule(rule);
            server.CreatePipeStreamFunc = name => NamedPipeServerStreamAcl.Create(
                name, PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous, 0, 0, security);
        }
    }
}
