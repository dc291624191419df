/*
 * Plain settings that a client session reads when it is created. The constructors fill in working
 * defaults: a plain socket, no proxy, one connect attempt, no automatic reconnect, and logs under
 * the relative directory "Logs" with event, state and message logging off. Only the constructors
 * set these values; default(ClientSessionOptions) leaves every field zero or null.
 */
using System.Net;

namespace SelveRel.Net.Core
{
    public struct ClientSessionLogOptions
    {
        #region Constructors

        public ClientSessionLogOptions(string directory)
        {
            Directory = directory;
            Events = false;
            States = false;
            Messages = false;
        }

        #endregion

        #region Fields

        /// <summary>
        /// ClientSession combines Directory with the session name and a start-time folder, so a
        /// null Directory makes its constructor throw, and the relative default resolves against
        /// the process's current directory.
        /// </summary>
        public string Directory;
        public bool Events;
        public bool States;
        public bool Messages;

        #endregion
    }

    public struct ClientSessionOptions
    {
        #region Constructors

        public ClientSessionOptions(int connectPort)
        {
            ConnectPort = connectPort;
            ConnectionType = ConnectionType.Socket;
            ValidateClientCertificate = null;
            ServerCertificateName = "CN=*.tradeserver.example";
            ProxyType = ProxyType.None;
            ProxyAddress = null;
            ProxyPort = 0;
            Username = null;
            Password = null;
            // With these two defaults a session tries to connect once and does not try again after
            // the connection is lost.
            ConnectMaxCount = 1;
            ReconnectMaxCount = 0;
            ReconnectInterval = 10000;
            HeartbeatInterval = 30000;
            SendBufferSize = 131072;
            Log = new ClientSessionLogOptions("Logs");
        }

        #endregion

        #region Fields

        public int ConnectPort;

        public ConnectionType ConnectionType;
        public ClientCertificateValidation ValidateClientCertificate;
        public string ServerCertificateName;

        public ProxyType ProxyType;
        public IPAddress ProxyAddress;
        public int ProxyPort;
        public string Username;
        public string Password;

        /// <summary>
        /// Attempts per connect; a negative count retries until Disconnect.
        /// </summary>
        public int ConnectMaxCount;
        /// <summary>
        /// Attempts after a lost connection; 0 turns automatic reconnect off.
        /// </summary>
        public int ReconnectMaxCount;
        public int ReconnectInterval;
        public int HeartbeatInterval;
        public int SendBufferSize;
        public ClientSessionLogOptions Log;

        #endregion
    }
}
