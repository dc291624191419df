/*
 * Option structs for a server and its logging, whose constructors fill every field with a default
 * so only the port or the log directory must be given.
 */
using System.Security.Cryptography.X509Certificates;

namespace SelveRel.Net.Core
{
    public struct ServerLogOptions
    {
        #region Constructors

        /// <summary>
        /// All three logging flags start off; only the directory is set.
        /// </summary>
        public ServerLogOptions(string directory)
        {
            Directory = directory;
            Events = false;
            States = false;
            Messages = false;
        }

        #endregion

        #region Fields

        public string Directory;
        public bool Events;
        public bool States;
        public bool Messages;

        #endregion
    }

    public struct ServerOptions
    {
        #region Constructors

        /// <summary>
        /// Defaults: plain socket connection, no certificate, up to 1000 sessions on one session
        /// thread, latency optimization, and logs under "Logs".
        /// </summary>
        public ServerOptions(int listeningPort)
        {
            ListeningPort = listeningPort;
            ConnectionType = ConnectionType.Socket;
            Certificate = null;
            SessionMaxCount = 1000;
            SessionThreadCount = 1;
            HeartbeatInterval = 30000;
            // 131072 bytes is 128 KiB.
            SendBufferSize = 131072;
            OptimizationType = OptimizationType.Latency;
            Log = new ServerLogOptions("Logs");
            DisconnectTimeout = 30000;
        }

        #endregion

        #region Fields

        public int ListeningPort;

        public ConnectionType ConnectionType;
        public X509Certificate2 Certificate;

        public int SessionMaxCount;
        public int SessionThreadCount;
        public int HeartbeatInterval;
        public int SendBufferSize;
        public OptimizationType OptimizationType;
        public ServerLogOptions Log;
        public int DisconnectTimeout;

        #endregion
    }
}
