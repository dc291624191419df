// Stand-in for the ZalraVo FDK trading-server client, which is not part of this commit: the life of one logged-on session over its two server connections, shared by the feed and the trade session.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using ZalraVo.FDK.Common;

namespace ZalraVo.FDK.Extended
{
    internal sealed class SessionCore
    {
        private readonly string _name;
        private readonly object _sync = new object();
        private readonly List<ServerConnection> _connections = new List<ServerConnection>();
        private ConnectionStringBuilder _settings;
        private int _generation;
        private bool _started;
        private bool _stopRequested;

        /// <summary>Raised once per start when the session ends, for whatever reason.</summary>
        public event Action<LogoutReason, string> LoggedOut = delegate { };

        public event Action<string, JObject> Event = delegate { };

        public SessionCore(string name)
        {
            _name = name;
        }

        public ConnectionStringBuilder Settings => _settings ?? throw new InvalidOperationException($"The {_name} session is not initialized");

        public SessionLog Log { get; private set; }

        public int Timeout { get; set; } = 30000;

        public bool IsStarted
        {
            get
            {
                lock (_sync)
                    return _started;
            }
        }

        public long BytesReceived
        {
            get
            {
                lock (_sync)
                    return _connections.Sum(c => c.BytesReceived);
            }
        }

        public long BytesSent
        {
            get
            {
                lock (_sync)
                    return _connections.Sum(c => c.BytesSent);
            }
        }

        public void Initialize(string connectionString)
        {
            _settings = ConnectionStringBuilder.Parse(connectionString);
            Log = new SessionLog(_name, _settings);
        }

        /// <summary>
        /// Returns at once; logon runs in the background and ends in the Logon event raised by
        /// the caller's logon action, or in a logout with the reason it failed for.
        /// </summary>
        public void Start(Action<int> logon)
        {
            int generation;
            lock (_sync)
            {
                var settings = Settings;
                if (_started)
                    return;
                _started = true;
                _stopRequested = false;
                generation = ++_generation;
                _connections.Clear();
            }
            Log.State($"{_name} starting");
            Task.Run(() =>
            {
                try
                {
                    logon(generation);
                }
                catch (LoginRefusedException e)
                {
                    End(generation, e.Reason, e.Text);
                }
                catch (Exception e)
                {
                    End(generation, LogoutReason.ServerConnectionError, e.Message);
                }
            });
        }

        /// <summary>
        /// Opens a connection of the session and logs in on it. When the server asks for a
        /// one-time password, the login waits until the server has taken the code the client
        /// sends (DataTradeServer.SendTwoFactorLoginResponse), at most until the code expires.
        /// </summary>
        public ServerConnection Connect(int generation, string role, int? port, bool logMessages)
        {
            var connection = ServerConnection.Open(role, Settings, port, Timeout, Log, logMessages);
            lock (_sync)
            {
                if (generation != _generation || !_started)
                {
                    connection.Dispose();
                    throw new InvalidOperationException($"The {_name} session was stopped");
                }
                _connections.Add(connection);
            }
            var twoFactorDone = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            connection.Event += (name, message) =>
            {
                Log.Event($"{role} {name}");
                if (name == "twoFactorSuccess")
                    twoFactorDone.TrySetResult(true);
                Event(name, message);
            };
            connection.Closed += reason =>
            {
                twoFactorDone.TrySetResult(false);
                End(generation, LogoutReason.ServerConnectionError, reason);
            };

            var answer = connection.RequestRaw("login", new JObject
            {
                ["role"] = role,
                ["user"] = Settings.Username,
                ["password"] = Settings.Password,
                ["deviceId"] = Settings.DeviceId,
                ["appId"] = Settings.AppId,
                ["appSessionId"] = Settings.AppSessionId
            }, Timeout);
            if (answer["error"] is JObject error)
            {
                Enum.TryParse((string)error["reason"], out LogoutReason reason);
                throw new LoginRefusedException(reason, (string)error["text"]);
            }
            if (answer["result"] is JObject result && result["TwoFactorExpire"] != null)
            {
                var wait = (DateTime)result["TwoFactorExpire"] - DateTime.UtcNow;
                if (!twoFactorDone.Task.Wait(wait > TimeSpan.Zero ? wait : TimeSpan.Zero))
                    throw new LoginRefusedException(LogoutReason.ExpiredOTP, "The one-time password was not given in time");
                if (!twoFactorDone.Task.Result)
                    throw new InvalidOperationException($"The {_name} session was stopped");
            }
            return connection;
        }

        /// <summary>Ends the session on the client's request; nothing when it is not started.</summary>
        public void Stop()
        {
            ServerConnection first;
            int generation;
            lock (_sync)
            {
                if (!_started)
                    return;
                first = _connections.FirstOrDefault();
                generation = _generation;
                _stopRequested = true;
            }
            try
            {
                first?.Request("logout", null, Math.Min(Timeout, 5000));
            }
            catch (Exception)
            {
            }
            End(generation, LogoutReason.ApplicationRequested, null);
        }

        private void End(int generation, LogoutReason reason, string text)
        {
            ServerConnection[] connections;
            lock (_sync)
            {
                if (generation != _generation || !_started)
                    return;
                _started = false;
                connections = _connections.ToArray();
                // The server closes the connections when it answers the logout; that is still
                // the client's logout.
                if (_stopRequested)
                    (reason, text) = (LogoutReason.ApplicationRequested, "Logout requested by the client");
            }
            foreach (var connection in connections)
                connection.Close(text);
            Log.State($"{_name} logged out: {reason} {text}");
            LoggedOut(reason, text);
        }

        /// <summary>Sends a request on the connection with the given role; throws when not logged on.</summary>
        public JToken Request(string role, string op, JObject args)
        {
            ServerConnection connection;
            lock (_sync)
            {
                connection = _started ? _connections.FirstOrDefault(c => c.Role == role) : null;
            }
            if (connection == null)
                throw new InvalidOperationException($"The {_name} session is not logged on");
            return connection.Request(op, args, Timeout);
        }
    }

    internal sealed class LoginRefusedException : Exception
    {
        public LoginRefusedException(LogoutReason reason, string text) : base(text)
        {
            Reason = reason;
            Text = text;
        }

        public LogoutReason Reason { get; }

        public string Text { get; }
    }
}
