/*
 * Serves as the abstract base for socket connections. Subclasses supply connecting, listening,
 * accepting, sending and receiving, each with a timed wait, and they share the socket_ field and
 * the five lists created here. The base also provides SOCKS4 and SOCKS5 handshakes that connect a
 * given socket to a proxy and then send fixed-layout headers serialised with BufferIO. A handshake
 * returns false when the proxy refuses or a step fails, or when the socket reports WouldBlock. It
 * converts other socket errors into CommunicationException. Close releases the socket if one has
 * been assigned.
 */
using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
namespace SelveRel.Net.Core
{
    internal abstract class Connection
    {
        /// <summary>
        /// Send and Receive report "would block" as -1. A Receive result of 0 means the peer closed
        /// the stream, so callers must compare against these constants rather than treating every
        /// non-positive value alike.
        /// </summary>
        public const int SendWouldBlock = -1;
        public const int ReceiveEof = 0;
        public const int ReceiveWouldBlock = -1;

        protected Connection()
        {
            connectWriteList_ = new ArrayList();
            connectErrorList_ = new ArrayList();
            acceptReadList_ = new ArrayList();
            sendWriteList_ = new ArrayList();
            receiveReadList_ = new ArrayList();
        }

        public abstract IPEndPoint LocalEndPoint { get; }
        public abstract IPEndPoint RemoteEndPoint { get; }

        protected abstract void EnsureSocket(AddressFamily addressFamily);

        public abstract bool Connect(IPAddress address, int port);
        protected abstract bool ConnectDirect(IPAddress address, int port);
        public abstract bool WaitConnected(int timeout);

        public abstract void Listen(int port);

        public abstract bool Accept(out Connection connection);
        public abstract bool WaitToAccept(int timeout);

        public abstract int Send(byte[] BufferIO, int offset, int size);
        public abstract bool WaitToSend(int timeout);

        public abstract int Receive(byte[] BufferIO, int offset, int size);
        public abstract bool WaitToReceive(int timeout);

        /// <summary>
        /// SOCKS4 carries only a four-byte IPv4 destination, so any other address family is
        /// rejected before the socket is touched.
        /// </summary>
        protected bool ConnectProxySocks4(Socket socket, IPAddress address, int port, IPAddress proxyAddress, int proxyPort, string username)
        {
            if (address.AddressFamily != AddressFamily.InterNetwork)
                throw new CommunicationException(string.Format("ProxySocks4 does not support {0}", address.AddressFamily));

            try
            {
                // The socket first connects to the proxy itself. Everything after this is the
                // SOCKS4 CONNECT request to the real destination.
                socket.Connect(proxyAddress, proxyPort);

                byte[] ip = address.GetAddressBytes();
                Socks4RequestHeader requestHeader =
                    new Socks4RequestHeader
                    {
                        vn = (byte)4,
                        cd = (byte)1,
                        dstport = IPAddress.HostToNetworkOrder((short)port),
                        dstip = ip,
                        username = username + "\0"
                    };

                // The header is 8 bytes followed by the username and a terminating NUL. For
                // username "bob", the string becomes "bob\0" and headerSize is 12: vn at 0, cd at
                // 1, port at 2–3, IPv4 address at 4–7 and the name from 8.
                int headerSize = 8 + requestHeader.username.Length;
                byte[] buffer = new byte[headerSize];
                BufferIO.Write(buffer, 0, requestHeader.vn);
                BufferIO.Write(buffer, 1, requestHeader.cd);
                // dstport holds a network-order short widened to int. The UInt16 cast keeps only
                // its low 16 bits, which drops any sign extension from that widening.
                BufferIO.Write(buffer, 2, (UInt16)requestHeader.dstport);
                BufferIO.Write(buffer, 4, requestHeader.dstip);
                BufferIO.Write(buffer, 8, requestHeader.username);

                if (socket.Send(buffer) < 0)
                    return false;

                // The reply buffer is as long as the request, but only its first eight bytes are
                // parsed.
                buffer = new byte[headerSize];
                if (socket.Receive(buffer) < 0)
                    return false;

                Socks4ResponseHeader responseHeader =
                    new Socks4ResponseHeader
                    {
                        vn = BufferIO.ReadByte(buffer, 0),
                        cd = BufferIO.ReadByte(buffer, 1),
                        dstport = BufferIO.ReadUInt16(buffer, 2),
                        dstip = BufferIO.ReadBytes(buffer, 4, 4)
                    };

                // In a SOCKS4 reply the version byte is 0, and code 90 means the request was
                // granted. Any other value is reported as a plain false.
                if (responseHeader.vn != 0)
                    return false;

                if (responseHeader.cd != 90)
                    return false;

                return true;
            }
            catch (SocketException ex)
            {
                // On a non-blocking socket WouldBlock is returned as false, so the caller can wait
                // and retry. Every other socket error becomes a CommunicationException carrying
                // the socket error's message.
                if (ex.SocketErrorCode == SocketError.WouldBlock)
                    return false;
                throw new CommunicationException(ex.Message);
            }
        }
        protected bool ConnectProxySocks5(Socket socket, IPAddress address, int port, IPAddress proxyAddress, int proxyPort, string username, string password)
        {
            // SOCKS5 can address both IPv4 and IPv6, so only those two families pass.
            if (address.AddressFamily != AddressFamily.InterNetwork && address.AddressFamily != AddressFamily.InterNetworkV6)
                throw new CommunicationException(string.Format("ProxySocks5 does not support {0}", address.AddressFamily));

            try
            {
                socket.Connect(proxyAddress, proxyPort);

                // The greeting offers exactly one authentication method, 2, which is
                // username/password.
                Socks5MethodRequestHeader methodRequestHeader =
                    new Socks5MethodRequestHeader
                    {
                        ver = (byte)5,
                        methods = (byte)1,
                        method = (byte)2
                    };

                int headerSize = 3;
                byte[] buffer = new byte[headerSize];
                BufferIO.Write(buffer, 0, methodRequestHeader.ver);
                BufferIO.Write(buffer, 1, methodRequestHeader.methods);
                BufferIO.Write(buffer, 2, methodRequestHeader.method);

                if (socket.Send(buffer) < 0)
                    return false;

                headerSize = 2;
                buffer = new byte[headerSize];
                if (socket.Receive(buffer) < 0)
                    return false;

                Socks5MethodResponseHeader methodResponseHeader =
                    new Socks5MethodResponseHeader
                    {
                        ver = BufferIO.ReadByte(buffer, 0),
                        method = BufferIO.ReadByte(buffer, 1)
                    };

                if (methodResponseHeader.ver != 5)
                    return false;

                // The proxy must pick method 2. Any other answer, including "no acceptable
                // method", ends the handshake with false.
                if (methodResponseHeader.method != 2)
                    return false;

                // Username/password sub-negotiation, version 1, layout ver, ulen, username, plen,
                // password. For user "ab" and password "xyz" the size is 3+2+3 = 8: plen sits at
                // index 4 and the password starts at 5.
                Socks5LogonRequestHeader logonRequestHeader =
                    new Socks5LogonRequestHeader
                    {
                        ver = (byte)1,
                        usernameLength = (byte)username.Length,
                        username = username,
                        passwordLength = (byte)password.Length,
                        password = password
                    };

                headerSize = 3 + logonRequestHeader.username.Length + logonRequestHeader.password.Length;
                buffer = new byte[headerSize];
                BufferIO.Write(buffer, 0, logonRequestHeader.ver);
                BufferIO.Write(buffer, 1, logonRequestHeader.usernameLength);
                BufferIO.Write(buffer, 2, logonRequestHeader.username);
                BufferIO.Write(buffer, 2 + logonRequestHeader.username.Length, logonRequestHeader.passwordLength);
                BufferIO.Write(buffer, 3 + logonRequestHeader.username.Length, logonRequestHeader.password);

                if (socket.Send(buffer) < 0)
                    return false;

                headerSize = 2;
                buffer = new byte[headerSize];
                if (socket.Receive(buffer) < 0)
                    return false;

                Socks5LogonResponseHeader logonResponseHeader =
                    new Socks5LogonResponseHeader
                    {
                        ver = BufferIO.ReadByte(buffer, 0),
                        status = BufferIO.ReadByte(buffer, 1)
                    };

                if (logonResponseHeader.ver != 1)
                    return false;

                // A status of 0 means the proxy accepted the credentials. Only then does the
                // connect request follow.
                if (logonResponseHeader.status != 0)
                    return false;

                byte[] ip = address.GetAddressBytes();
                int addrSize = ip.Length;
                // Address type 1 is IPv4 and 4 is IPv6. With 4 or 16 address bytes the request is
                // 10 or 22 bytes: four header bytes, the address, then a two-byte port.
                Socks5ConnectRequestHeader connectRequestHeader =
                    new Socks5ConnectRequestHeader
                    {
                        ver = (byte)5,
                        cmd = (byte)1,
                        rsv = (byte)0,
                        atyp = (address.AddressFamily == AddressFamily.InterNetwork) ? (byte)1 : (byte)4,
                        addr = ip,
                        port = IPAddress.HostToNetworkOrder((short)port)
                    };

                headerSize = 4 + addrSize + 2;
                buffer = new byte[headerSize];
                BufferIO.Write(buffer, 0, connectRequestHeader.ver);
                BufferIO.Write(buffer, 1, connectRequestHeader.cmd);
                BufferIO.Write(buffer, 2, connectRequestHeader.rsv);
                BufferIO.Write(buffer, 3, connectRequestHeader.atyp);
                BufferIO.Write(buffer, 4, connectRequestHeader.addr);
                BufferIO.Write(buffer, 4 + addrSize, (UInt16)connectRequestHeader.port);

                if (socket.Send(buffer) < 0)
                    return false;

                // The reply is read into a buffer the size of the request, which assumes the proxy
                // answers with the same address type. Only the version and reply code decide the
                // result; the parsed bound address and port are not checked.
                buffer = new byte[headerSize];
                if (socket.Receive(buffer) < 0)
                    return false;

                Socks5ConnectResponseHeader connectResponseHeader =
                    new Socks5ConnectResponseHeader
                    {
                        ver = BufferIO.ReadByte(buffer, 0),
                        resp = BufferIO.ReadByte(buffer, 1),
                        rsv = BufferIO.ReadByte(buffer, 2),
                        atyp = BufferIO.ReadByte(buffer, 3),
                        addr = BufferIO.ReadBytes(buffer, 4, addrSize),
                        port = BufferIO.ReadUInt16(buffer, 4 + addrSize)
                    };

                if (connectResponseHeader.ver != 5)
                    return false;

                // A reply code of 0 means the proxy opened the connection. From here the socket
                // carries traffic for the destination.
                if (connectResponseHeader.resp != 0)
                    return false;

                return true;
            }
            catch (SocketException ex)
            {
                if (ex.SocketErrorCode == SocketError.WouldBlock)
                    return false;
                throw new CommunicationException(ex.Message);
            }
        }

        /// <summary>
        /// socket_ stays null until a subclass assigns it, so closing before any socket exists does
        /// nothing.
        /// </summary>
        public virtual void Close()
        {
            if (socket_ != null)
                socket_.Close();
        }

        /// <summary>
        /// These header structs only stage values before they are written into byte buffers. Their
        /// fields follow wire order, and the int port fields hold a network-order short.
        /// </summary>
        private struct Socks4RequestHeader
        {
            // 8 + username.Length + '\0'

            // Messages
            public byte vn;
            public byte cd;
            public int dstport;
            public byte[] dstip;

            // Username
            public string username;
        }

        private struct Socks4ResponseHeader
        {
            // 8

            // Messages
            public byte vn;
            public byte cd;
            public int dstport;
            public byte[] dstip;
        }

        private struct Socks5MethodRequestHeader
        {
            // 3

            // Messages
            public byte ver;
            public byte methods;
            public byte method;
        }

        private struct Socks5MethodResponseHeader
        {
            // 2 

            // Messages
            public byte ver;
            public byte method;
        }

        private struct Socks5LogonRequestHeader
        {
            // 3 + usernameLength + passwordLength

            // Messages
            public byte ver;
            public byte usernameLength;
            public string username;
            public byte passwordLength;
            public string password;
        }

        private struct Socks5LogonResponseHeader
        {
            // 2

            // Messages
            public byte ver;
            public byte status;
        }

        /// <summary>
        /// Sized 4 + address length + 2, which is 10 bytes for IPv4 and 22 for IPv6.
        /// </summary>
        private struct Socks5ConnectRequestHeader
        {
            // Messages
            public byte ver;
            public byte cmd;
            public byte rsv;
            public byte atyp;
            public byte[] addr;
            public int port;
        }

        private struct Socks5ConnectResponseHeader
        {
            // Messages
            public byte ver;
            public byte resp;
            public byte rsv;
            public byte atyp;
            public byte[] addr;
            public int port;
        }

        /// <summary>
        /// The socket and lists are protected internal, so subclasses and other types in this
        /// assembly use them directly. The lists are created once in the constructor.
        /// </summary>
        protected internal Socket socket_;
        protected internal ArrayList connectWriteList_;
        protected internal ArrayList connectErrorList_;
        protected internal ArrayList acceptReadList_;
        protected internal ArrayList sendWriteList_;
        protected internal ArrayList receiveReadList_;
    }
}
