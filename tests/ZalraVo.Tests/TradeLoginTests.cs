/*
 * Runs the trade session's logon against a local trading server and checks the connection states
 * that the business adapter's connection manager raises. Each test builds its manager over a
 * DataTrade pointed at the server's ports, queues the status events, and takes them one at a time
 * with a timeout. A wrong password must end in a failed connect for invalid credentials, and a
 * logout for a password or ban reason must reach Disconnected with the matching reason.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading.Tasks;
using Xunit;
using ZalraVo.FDK.Common;
using ZalraVo.FDK.Extended;
using ZalraVo.Terminal.BusinessAdapter.Fdk2;
using ZalraVo.Terminal.BusinessAdapter.FDKSource;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Tests
{
    /// <summary>
    /// The trade session's logon against the stand-in trading server, read through the business
    /// adapter's connection manager and FDK converter as the trade session joins them (the trade
    /// session itself reads Config.Instance and can't run here).
    /// </summary>
    public class TradeLoginTests : IDisposable
    {
        /// <summary>
        /// The longest wait for any one status event before the test fails.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
        private readonly TradingServer.TradingServer _server = new TradingServer.TradingServer(Path.Combine(AppContext.BaseDirectory, "TradingServer.json"));
        private readonly DataTrade _trade = new DataTrade();

        public TradeLoginTests()
        {
            // Port 0 lets the system choose a free port, and Initialize later reads the address
            // and ports back from the server.
            _server.Start("127.0.0.1", 0);
        }

        public void Dispose()
        {
            // The client goes down before the server it is connected to.
            _trade.Dispose();
            _server.Dispose();
        }

        [Fact]
        public async Task AWrongPasswordFailsTheConnectWithInvalidCredentials()
        {
            using var manager = new Fdk2ConnectionManager(new TradeSession(_trade));
            // Status events can arrive on other threads, so they are queued and taken in order
            // through Next.
            var states = new BlockingCollection<ManagerConnectionStatusEventArgs>();
            manager.ConnectionStatusEvent += (sender, e) => states.Add(e);
            _trade.Logout += (sender, e) => manager.HandleLogout(e);
            Initialize("100001", "wrong");

            // DoStart only reports that the start was accepted, and the failed logon shows up
            // afterwards as status events.
            Assert.True(await manager.DoStart());

            Assert.Equal(ConnectionState.Connecting, Next(states).State);
            var failed = Next(states);
            Assert.Equal((ConnectionState.ConnectionFailed, ConnectionStateReason.InvalidCredentials), (failed.State, failed.StateReason));
            Assert.Equal(ConnectionState.Disconnected, Next(states).State);
        }

        /// <summary>
        /// A server that logs the session out for its password or its address gives the reason
        /// the main window acts on: the change-password dialog, no reconnect, the ban message.
        /// </summary>
        [Theory]
        [InlineData(LogoutReason.ExpirePassword, ConnectionStateReason.MustChangePassword)]
        [InlineData(LogoutReason.ResetPassword, ConnectionStateReason.PasswordChanged)]
        [InlineData(LogoutReason.CancelPassword, ConnectionStateReason.PasswordChanged)]
        [InlineData(LogoutReason.ResetPasswordIPBanned, ConnectionStateReason.LoginInBanList)]
        public async Task APasswordOrBanLogoutGivesTheReasonTheTerminalReads(LogoutReason logout, ConnectionStateReason expected)
        {
            using var manager = new Fdk2ConnectionManager(new TradeSession(_trade));
            var states = new BlockingCollection<ManagerConnectionStatusEventArgs>();
            manager.ConnectionStatusEvent += (sender, e) => states.Add(e);
            Initialize("100001", "demo");
            Assert.True(await manager.DoStart());
            Assert.Equal(ConnectionState.Connecting, Next(states).State);

            // Calling HandleLogout directly plays the server's logout with the reason under test.
            manager.HandleLogout(new LogoutEventArgs { Reason = logout, Text = "Logged out" });

            ManagerConnectionStatusEventArgs disconnected;
            // States before Disconnected are skipped, since only the Disconnected event's reason
            // is checked.
            do
                disconnected = Next(states);
            while (disconnected.State != ConnectionState.Disconnected);
            Assert.Equal(expected, disconnected.StateReason);
        }

        private void Initialize(string login, string password) => Initialize(_trade, _server, login, password);

        /// <summary>
        /// Points the trade session's client at the stand-in server's order entry and trade capture.
        /// </summary>
        internal static void Initialize(DataTrade trade, TradingServer.TradingServer server, string login, string password = "demo")
        {
            // Login and password go into the connection string together with the server's address
            // and its order entry and trade capture ports.
            var settings = new ConnectionStringBuilder
            {
                Address = server.Address,
                OrderEntryPort = server.OrderEntryPort,
                TradeCapturePort = server.TradeCapturePort,
                Username = login,
                Password = password
            };
            trade.Initialize(settings.ToString(), null);
        }

        private static T Next<T>(BlockingCollection<T> items)
        {
            // TryTake with a timeout fails the test when no event comes in time, instead of
            // blocking forever.
            Assert.True(items.TryTake(out var item, Wait));
            return item;
        }

        /// <summary>
        /// Adapts the DataTrade to the start and stop that the connection manager calls, so the
        /// manager drives the real client.
        /// </summary>
        private sealed class TradeSession : IFdkStateContoller
        {
            private readonly DataTrade _trade;

            public TradeSession(DataTrade trade) => _trade = trade;

            public void Start() => _trade.Start();

            public void Stop() => _trade.Stop();
        }
    }
}
