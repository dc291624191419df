/*
 * Runs a SelveRel.Net.Core Server and ClientSession on the loopback address with a protocol of one
 * text message. It checks connecting, the message exchange, the version check, disconnect reasons
 * and connect retries. Listener subclasses turn each callback into a TaskCompletionSource, and
 * Wait blocks on one with a bounded timeout. StartServer stores the port it picks in the port
 * field, which ConnectClient then reads, so the server must be started first; the TLS test sets
 * port itself. Both ends log into one temporary folder, which Dispose removes after each test.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using SelveRel.Net.Core;
using Xunit;

namespace ZalraVo.Tests
{
    /// <summary>
    /// The session transport on 127.0.0.1: a core Server and a ClientSession speaking a one-message
    /// protocol. Every wait is bounded, so a session that never reports fails instead of hanging.
    /// </summary>
    public sealed class SelveRelNetCoreTests : IDisposable
    {
        private const int Timeout = 10000;

        /// <summary>
        /// Field 8 is the one that TextMessage writes with SetString and both listeners read with
        /// GetString.
        /// </summary>
        private static readonly MessageInfo Text =
            new MessageInfo(1, "Text", 16, new[] { new FieldInfo(8, "Text", FieldType.String, false, false) });

        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own log folder.
        /// </summary>
        private readonly string logDirectory = Path.Combine(Path.GetTempPath(), "selverel-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Set by StartServer or by the TLS test, and read by ConnectClient.
        /// </summary>
        private int port;

        private class ServerEvents : ServerListener
        {
            /// <summary>
            /// Each source completes once; TrySetResult ignores later events, so the first value is
            /// kept.
            /// </summary>
            public readonly TaskCompletionSource<string> Received = new TaskCompletionSource<string>();
            public readonly TaskCompletionSource<Reason> Disconnected = new TaskCompletionSource<Reason>();

            public override void OnReceive(Server server, Server.Session session, Message message)
            {
                Received.TrySetResult(message.Data.GetString(8));
                // Every message received gets a "pong" back, which the first test waits for on the
                // client.
                session.Send(TextMessage("pong"));
            }

            public override void OnDisconnect(Server server, Server.Session session, Reason reason) => Disconnected.TrySetResult(reason);
        }

        private class ClientEvents : ClientSessionListener
        {
            public readonly TaskCompletionSource<bool> Connected = new TaskCompletionSource<bool>();
            public readonly TaskCompletionSource<Reason> ConnectError = new TaskCompletionSource<Reason>();
            public readonly TaskCompletionSource<string> Received = new TaskCompletionSource<string>();
            public readonly TaskCompletionSource<Reason> Disconnected = new TaskCompletionSource<Reason>();

            public override void OnConnect(ClientSession session) => Connected.TrySetResult(true);
            public override void OnConnectError(ClientSession session, Reason reason) => ConnectError.TrySetResult(reason);
            public override void OnReceive(ClientSession session, Message message) => Received.TrySetResult(message.Data.GetString(8));
            public override void OnDisconnect(ClientSession session, Reason reason) => Disconnected.TrySetResult(reason);
        }

        [Fact]
        public void ClientAndServer_ExchangeMessages_AndTheServersDisconnectReasonReachesTheClient()
        {
            var serverEvents = new ServerEvents();
            var clientEvents = new ClientEvents();
            Server server = StartServer(NewProtocol(1, 3), serverEvents);
            ClientSession client = ConnectClient(NewProtocol(1, 5), clientEvents);

            Wait(clientEvents.Connected);
            // The client's protocol has minor version 5 and the server's has 3; after connecting,
            // the client reads 3.
            Assert.Equal(3, client.MinorVersion);
            client.Send(TextMessage("ping"));
            Assert.Equal("ping", Wait(serverEvents.Received));
            Assert.Equal("pong", Wait(clientEvents.Received));

            // The text given to the server's Disconnect is expected unchanged in the client's
            // reason.
            server.Disconnect(Reason.ServerRequest("maintenance"));
            Reason reason = Wait(clientEvents.Disconnected);
            Assert.Equal(ReasonCode.ServerRequest, reason.Code);
            Assert.Equal("maintenance", reason.Text);

            Stop(server, client);
        }

        [Fact]
        public void ServerRefusesAnotherMajorVersion_AsTheClientsConnectError()
        {
            var clientEvents = new ClientEvents();
            Server server = StartServer(NewProtocol(1, 0), new ServerEvents());
            ClientSession client = ConnectClient(NewProtocol(2, 0), clientEvents);

            Reason reason = Wait(clientEvents.ConnectError);
            Assert.Equal("Invalid protocol major version : Client 2 vs Server 1", reason.Text);
            // A refused version completes ConnectError without ever completing Connected.
            Assert.False(clientEvents.Connected.Task.IsCompleted);

            Stop(server, client);
        }

        [Fact]
        public void ServerDropsASessionThatSendsAnUnknownMessageIdOf256OrMore()
        {
            var serverEvents = new ServerEvents();
            var clientEvents = new ClientEvents();
            Server server = StartServer(NewProtocol(1, 0), serverEvents);
            ClientSession client = ConnectClient(NewProtocol(1, 0), clientEvents);
            // Id 300 is in neither protocol; the client still sends it, and the server ends the
            // session with a CommunicationError.
            var unknown = new MessageInfo(300, "Unknown", 8, new FieldInfo[0]);

            Wait(clientEvents.Connected);
            client.Send(new Message(unknown, unknown.CreateData()));

            Reason reason = Wait(serverEvents.Disconnected);
            Assert.Equal(ReasonCode.CommunicationError, reason.Code);
            Assert.Equal("Invalid message type : 300", reason.Text);
            Wait(clientEvents.Disconnected);

            Stop(server, client);
        }

        [Fact]
        public void ClientCountsAFailedSecureHandshakeAsAFailedConnectAttempt()
        {
            var clientEvents = new ClientEvents();
            // A peer that closes each connection at once fails the TLS handshake of each attempt.
            var peer = new TcpListener(IPAddress.Loopback, 0);
            peer.Start();
            port = ((IPEndPoint)peer.LocalEndpoint).Port;
            // Read with Volatile.Read because the accept loop runs on another thread.
            int accepted = 0;
            // The loop has no exit of its own; it ends when peer.Stop makes AcceptTcpClient throw.
            Task.Run(() =>
            {
                for (; ; )
                {
                    TcpClient socket = peer.AcceptTcpClient();
                    Interlocked.Increment(ref accepted);
                    socket.Close();
                }
            });
            // A secure socket with two attempts: each is accepted and then dropped, so accepted
            // reaches 2 before ConnectError.
            ClientSession client = ConnectClient(NewProtocol(1, 0), clientEvents, ConnectionType.SecureSocket, 2);

            Reason reason = Wait(clientEvents.ConnectError);
            Assert.Equal(ReasonCode.ConnectError, reason.Code);
            Assert.Equal(2, Volatile.Read(ref accepted));

            // Dispose runs on another task so that a hang fails the test after Timeout instead of
            // blocking it.
            Assert.True(Task.Run(() => client.Dispose()).Wait(Timeout), "Dispose did not end");
            peer.Stop();
        }

        public void Dispose()
        {
            try
            {
                // The log files may still be held open; an IOException on delete is ignored so it
                // does not change the test's result.
                Directory.Delete(logDirectory, true);
            }
            catch (IOException)
            {
            }
        }

        private static Protocol NewProtocol(int majorVersion, int minorVersion)
        {
            var protocol = new Protocol { Name = "Test", MajorVersion = majorVersion, MinorVersion = minorVersion };
            protocol.AddMessageInfo(Text);
            return protocol;
        }

        private static Message TextMessage(string text)
        {
            MessageData data = Text.CreateData();
            data.SetString(8, text);
            return new Message(Text, data);
        }

        /// <summary>
        /// The server takes a port number only, so a free one is found by binding port 0 first.
        /// </summary>
        private Server StartServer(Protocol protocol, ServerListener listener)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            // Server log files go to logDirectory, which Dispose deletes.
            var server = new Server("server", protocol, new ServerOptions(port) { Log = new ServerLogOptions(logDirectory) });
            server.Listener = listener;
            server.Start();
            return server;
        }

        private ClientSession ConnectClient(Protocol protocol, ClientSessionListener listener,
            ConnectionType connectionType = ConnectionType.Socket, int connectMaxCount = 1)
        {
            // ConnectMaxCount limits the connect attempts; the default of one gives a single try.
            var client = new ClientSession("client", protocol, new ClientSessionOptions(port)
                { ConnectionType = connectionType, ConnectMaxCount = connectMaxCount, Log = new ClientSessionLogOptions(logDirectory) });
            client.Listener = listener;
            client.Connect("127.0.0.1");
            return client;
        }

        private static T Wait<T>(TaskCompletionSource<T> source)
        {
            // A timeout fails this assert with a message before Result is read, since Result would
            // otherwise block.
            Assert.True(source.Task.Wait(Timeout), "No event within the timeout");
            return source.Task.Result;
        }

        /// <summary>
        /// A server whose listen loop never notices Stop would hang in Dispose; here that fails.
        /// </summary>
        private static void Stop(Server server, ClientSession client)
        {
            // The client is disposed before the server.
            Assert.True(Task.Run(() => { client.Dispose(); server.Dispose(); }).Wait(Timeout), "Dispose did not end");
        }
    }
}
