/*
 * Public settings and codes shared by sessions and servers, plus internal contracts for a client
 * session implementation, a completion queue that accepts operations, and pool factories whose
 * items can be stopped. SessionBase stores ReasonCode values for disconnect events, and
 * SocketConnection reads ProxyType to decide how to connect. FieldType tags kinds of message
 * fields, and ConnectionType and OptimizationType are plain option values.
 */
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace SelveRel.Net.Core
{
    public struct ClientSessionStatistics {
        public int ReconnectCount;
        public long SendDataSize;
        public long ReceiveDataSize;
    }

    public struct ServerStatistics {
        public int SendDataSize;
        public int ReceiveDataSize;
    }

    /// <summary>
    /// Codes are grouped by hundreds: 1–3 on the client side, 101–102 on the server side, and
    /// 201–205 for connection and protocol failures. SessionBase turns a stored code into a Reason
    /// with Reason.FromCode when it dispatches a disconnect.
    /// </summary>
    public enum ReasonCode {
        Unknown            = 0,
        ClientRequest      = 1,
        ClientError        = 2,
        ClientDispose      = 3,
        ServerRequest      = 101,
        ServerError        = 102,
        ConnectError       = 201,
        CommunicationError = 202,
        VersionMismatch    = 203,
        UnexpectedMessage  = 204,
        Timeout            = 205,
    };
    
    /// <summary>
    /// The tags run from 0x00 to 0x12 with no gaps.
    /// </summary>
    public enum FieldType {
        Bool    = 0x00,
        Char    = 0x01,
        UChar   = 0x02,
        Byte    = 0x03,
        SByte   = 0x04,
        Short   = 0x05,
        UShort  = 0x06,
        Int     = 0x07,
        UInt    = 0x08,
        Long    = 0x09,
        ULong   = 0x0A,
        Double  = 0x0B,
        DateTime= 0x0C,
        String  = 0x0D,
        UString = 0x0E,
        Bytes   = 0x0F,
        Enum    = 0x10,
        Set     = 0x11,
        Group   = 0x12,
    };

    public enum ConnectionType {
        Socket       = 0x00000000,
        SecureSocket = 0x00000001
    };
    
    public enum OptimizationType {
        Latency     = 0,
        Throughput  = 1,
        Throughput2 = 2
    };

    /// <summary>
    /// With Socks4 or Socks5, SocketConnection opens its socket to the proxy address and connects
    /// through it. With None, it connects straight to the target.
    /// </summary>
    public enum ProxyType {
        None       = 0x00000000,
        Socks4     = 0x00000001,
        Socks5     = 0x00000002
    }

    /// <summary>
    /// Takes the same parameters and returns the same result as .NET's
    /// RemoteCertificateValidationCallback.
    /// </summary>
    public delegate bool ClientCertificateValidation( object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors );
    

    internal interface IClientSessionImpl : System.IDisposable {
        // Properties
        string                  Name          { get; }
        System.Guid             Guid          { get; }
        ClientSessionListener   Listener      { get; set; }
        object                  Data          { get; set; }
        bool                    Reconnect     { get; set; }
        bool                    LogEvents     { get; set; }
        bool                    LogStates     { get; set; }
        bool                    LogMessages   { get; set; }
        int                     ServerMajorVersion { get; }
        int                     ServerMinorVersion { get; }
        int                     MajorVersion  { get; }
        int                     MinorVersion  { get; }
        System.Guid             ServerGuid    { get; }
        IPEndPoint              ServerEndPoint{ get; }
        int                     SendDataLevel { get; }
        ClientSessionStatistics Statistics    { get; }


        // Work with Connection & Messages
        void Connect(string address);
        bool Disconnect(Reason reason);
        void Join();
        void Send(Message message);
    }

    /// <summary>
    /// WorkerCompletionQueue implements this: an operation pushed here later has Complete called on
    /// one of its worker threads.
    /// </summary>
    internal interface ICompletionQueue {
        void PushOperation( Operation operation );
    }

    /// <summary>
    /// Create receives the worker count. WorkerCompletionQueue.Factory returns a queue already
    /// opened with that many threads, and IPoolItem.Stop closes it.
    /// </summary>
    internal interface IPoolFactory<T> where T: IPoolItem {
        T Create(int workerCnt);
    }

    internal interface IPoolItem {
        void Stop();
    }
}
