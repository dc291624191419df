// Stand-in for the ZalraVo FDK trading-server client, which is not part of this commit: one TCP connection to a server port, carrying newline-delimited JSON requests, answers and pushed events.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using ZalraVo.FDK.Common;

namespace ZalraVo.FDK.Extended
{
    /// <summary>
    /// A request is {"id":n,"op":name,...}; its answer {"id":n,"result":...} or
    /// {"id":n,"error":{"reason":...,"text":...}}; anything the server sends unasked is
    /// {"event":name,...}. Events are raised on the reading thread in the order they arrive.
    /// </summary>
    internal sealed class ServerConnection : IDisposable
    {
        internal static readonly JsonSerializer Json = JsonSerializer.Create(new JsonSerializerSettings
        {
            Converters = { new StringEnumConverter() },
            DateTimeZoneHandling = DateTimeZoneHandling.Utc,
            NullValueHandling = NullValueHandling.Ignore
        });

        private readonly ConcurrentDictionary<long, TaskCompletionSource<JObject>> _pending = new ConcurrentDictionary<long, TaskCompletionSource<JObject>>();
        private readonly TcpClient _client;
        private readonly StreamWriter _writer;
        private readonly StreamReader _reader;
        private readonly SessionLog _log;
        private readonly bool _logMessages;
        private readonly string _name;
        private long _lastId;
        private long _bytesReceived;
        private long _bytesSent;
        private int _closed;

        public event Action<string, JObject> Event = delegate { };

        /// <summary>Raised once when the connection ends, with the reason.</summary>
        public event Action<string> Closed = delegate { };

        private ServerConnection(string name, TcpClient client, Stream stream, SessionLog log, bool logMessages)
        {
            _name = name;
            _client = client;
            _log = log;
            _logMessages = logMessages;
            _writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
            _reader = new StreamReader(stream, Encoding.UTF8);
        }

        public string Role => _name;

        public long BytesReceived => Interlocked.Read(ref _bytesReceived);

        public long BytesSent => Interlocked.Read(ref _bytesSent);

        /// <summary>Connects, through the proxy of the settings if there is one, and starts reading.</summary>
        public static ServerConnection Open(string name, ConnectionStringBuilder settings, int? port, int timeoutMs, SessionLog log, bool logMessages)
        {
            if (string.IsNullOrEmpty(settings.Address) || port == null)
                throw new InvalidOperationException($"No address or no {name} port in the connection string");

            var client = new TcpClient { NoDelay = true };
            try
            {
                var direct = settings.ProxyType == ProxyType.None;
                var task = direct ? client.ConnectAsync(settings.Address, port.Value) : client.ConnectAsync(settings.ProxyAddress, settings.ProxyPort);
                if (!task.Wait(timeoutMs))
                    throw new TimeoutException($"Connecting to {settings.Address}:{port} timed out");
                var stream = client.GetStream();
                if (!direct)
                    ProxyTunnel.Open(stream, settings, port.Value, timeoutMs);
                var connection = new ServerConnection(name, client, stream, log, logMessages);
                log.State($"{name} connected to {settings.Address}:{port}");
                new Thread(connection.ReadLoop) { IsBackground = true, Name = "FDK " + name }.Start();
                return connection;
            }
            catch
            {
                client.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Sends the request and waits for its answer; a refusal throws RejectException, or
        /// ExecutionException when the server sends the rejecting execution report.
        /// </summary>
        public JToken Request(string op, JObject args, int timeoutMs)
        {
            var result = RequestRaw(op, args, timeoutMs);
            if (result["error"] is JObject error)
            {
                if (error["report"] is JObject report)
                    throw new ExecutionException(report.ToObject<ExecutionReport>(Json));
                Enum.TryParse((string)error["reason"], out RejectReason reason);
                throw new RejectException(reason, (string)error["text"]);
            }
            return result["result"];
        }

        /// <summary>The whole answer to the request, error or result.</summary>
        public JObject RequestRaw(string op, JObject args, int timeoutMs)
        {
            var id = Interlocked.Increment(ref _lastId);
            var message = args ?? new JObject();
            message["id"] = id;
            message["op"] = op;
            var answer = new TaskCompletionSource<JObject>(TaskCreationOptions.RunContinuationsAsynchronously);
            _pending[id] = answer;
            try
            {
                Send(message);
                if (!answer.Task.Wait(timeoutMs))
                    throw new TimeoutException($"The server did not answer '{op}' within {timeoutMs} ms");
            }
            catch (AggregateException e)
            {
                throw e.InnerException;
            }
            finally
            {
                _pending.TryRemove(id, out _);
            }

            return answer.Task.Result;
        }

        public void Close(string reason)
        {
            if (Interlocked.Exchange(ref _closed, 1) != 0)
                return;
            _log.State($"{_name} closed: {reason}");
            try
            {
                _client.Dispose();
            }
            catch
            {
            }
            foreach (var pending in _pending.Values)
                pending.TrySetException(new IOException($"The {_name} connection is closed: {reason}"));
            Closed(reason);
        }

        public void Dispose() => Close("closed by the client");

        private void Send(JObject message)
        {
            var line = message.ToString(Formatting.None);
            if (_logMessages)
                _log.Message(_name + " >> " + line);
            lock (_writer)
            {
                if (_closed != 0)
                    throw new IOException($"The {_name} connection is closed");
                _writer.WriteLine(line);
            }
            Interlocked.Add(ref _bytesSent, Encoding.UTF8.GetByteCount(line) + 1);
        }

        private void ReadLoop()
        {
            var reason = "closed by the server";
            try
            {
                string line;
                while ((line = _reader.ReadLine()) != null)
                {
                    Interlocked.Add(ref _bytesReceived, Encoding.UTF8.GetByteCount(line) + 1);
                    if (_logMessages)
                        _log.Message(_name + " << " + line);
                    var message = JObject.Parse(line);
                    if (message["event"] != null)
                        RaiseEvent((string)message["event"], message);
                    else if (_pending.TryGetValue((long)message["id"], out var answer))
                        answer.TrySetResult(message);
                }
            }
            catch (Exception e)
            {
                reason = e.Message;
            }
            Close(reason);
        }

        /// <summary>A subscriber that throws is logged; the connection goes on reading.</summary>
        private void RaiseEvent(string name, JObject message)
        {
            try
            {
                Event(name, message);
            }
            catch (Exception e)
            {
                _log.Error($"{_name} {name}: a subscriber failed: {e}");
            }
        }
    }

    /// <summary>Opens a tunnel to the server through an HTTP CONNECT or SOCKS5 proxy.</summary>
    internal static class ProxyTunnel
    {
        public static void Open(Stream stream, ConnectionStringBuilder settings, int port, int timeoutMs)
        {
            stream.ReadTimeout = timeoutMs;
            if (settings.ProxyType == ProxyType.Socks5)
                OpenSocks5(stream, settings, port);
            else
                OpenHttpConnect(stream, settings, port);
            stream.ReadTimeout = Timeout.Infinite;
        }

        private static void OpenHttpConnect(Stream stream, ConnectionStringBuilder settings, int port)
        {
            var target = $"{settings.Address}:{port}";
            var request = new StringBuilder($"CONNECT {target} HTTP/1.1\r\nHost: {target}\r\n");
            if (!string.IsNullOrEmpty(settings.ProxyUsername))
                request.Append("Proxy-Authorization: Basic ")
                       .Append(Convert.ToBase64String(Encoding.UTF8.GetBytes(settings.ProxyUsername + ":" + settings.ProxyPassword))).Append("\r\n");
            request.Append("\r\n");
            var bytes = Encoding.ASCII.GetBytes(request.ToString());
            stream.Write(bytes, 0, bytes.Length);

            // The answer header ends with an empty line; read it byte by byte so that nothing of
            // the tunnelled stream is consumed.
            var header = new StringBuilder();
            while (!header.ToString().EndsWith("\r\n\r\n"))
            {
                var b = stream.ReadByte();
                if (b < 0)
                    throw new IOException("The proxy closed the connection");
                header.Append((char)b);
            }
            var status = header.ToString().Split(' ');
            if (status.Length < 2 || status[1] != "200")
                throw new IOException("The proxy refused the tunnel: " + header.ToString().Split('\r')[0]);
        }

        private static void OpenSocks5(Stream stream, ConnectionStringBuilder settings, int port)
        {
            var withLogin = !string.IsNullOrEmpty(settings.ProxyUsername);
            stream.Write(withLogin ? new byte[] { 5, 2, 0, 2 } : new byte[] { 5, 1, 0 });
            var choice = ReadExactly(stream, 2);
            if (choice[1] == 2)
            {
                var user = Encoding.UTF8.GetBytes(settings.ProxyUsername ?? string.Empty);
                var password = Encoding.UTF8.GetBytes(settings.ProxyPassword ?? string.Empty);
                var auth = new MemoryStream();
                auth.WriteByte(1);
                auth.WriteByte((byte)user.Length);
                auth.Write(user);
                auth.WriteByte((byte)password.Length);
                auth.Write(password);
                stream.Write(auth.ToArray());
                if (ReadExactly(stream, 2)[1] != 0)
                    throw new IOException("The SOCKS5 proxy refused the login");
            }
            else if (choice[1] != 0)
            {
                throw new IOException("The SOCKS5 proxy accepts none of the offered methods");
            }

            var host = Encoding.ASCII.GetBytes(settings.Address);
            var connect = new MemoryStream();
            connect.Write(new byte[] { 5, 1, 0, 3, (byte)host.Length });
            connect.Write(host);
            connect.WriteByte((byte)(port >> 8));
            connect.WriteByte((byte)port);
            stream.Write(connect.ToArray());
            var reply = ReadExactly(stream, 4);
            if (reply[1] != 0)
                throw new IOException("The SOCKS5 proxy could not connect, code " + reply[1]);
            var addressLength = reply[3] == 1 ? 4 : reply[3] == 4 ? 16 : ReadExactly(stream, 1)[0];
            ReadExactly(stream, addressLength + 2);
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            var buffer = new byte[count];
            stream.ReadExactly(buffer, 0, count);
            return buffer;
        }
    }

    /// <summary>The session's log file in the log directory, by the categories the settings enable.</summary>
    internal sealed class SessionLog
    {
        private readonly string _path;
        private readonly bool _events;
        private readonly bool _states;

        public SessionLog(string name, ConnectionStringBuilder settings)
        {
            _events = settings.LogEvents;
            _states = settings.LogStates;
            if (!string.IsNullOrEmpty(settings.LogDirectory))
            {
                Directory.CreateDirectory(settings.LogDirectory);
                _path = Path.Combine(settings.LogDirectory, name + ".log");
            }
        }

        public void Message(string text) => Write("MSG", text);

        public void Error(string text) => Write("ERR", text);

        public void Event(string text)
        {
            if (_events)
                Write("EVT", text);
        }

        public void State(string text)
        {
            if (_states)
                Write("STA", text);
        }

        private void Write(string category, string text)
        {
            if (_path == null)
                return;
            lock (this)
            {
                try
                {
                    File.AppendAllText(_path, $"{DateTime.UtcNow:yyyy-MM-dd HH:mm:ss.fff} {category} {text}\n");
                }
                catch (IOException)
                {
                }
            }
        }
    }
}
