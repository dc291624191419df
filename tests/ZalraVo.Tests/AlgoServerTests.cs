using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using ZalraVo.Algo.Server;
using ZalraVo.Algo.Server.PublicAPI;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.DataModel.Components.AlgoServer;

namespace ZalraVo.Tests
{
    public class AlgoServerTests
    {
        [Fact]
        public async Task ModelListsTheServersAccountsAndBots()
        {
            await using var server = await AlgoServerHost.StartAsync(0, "trader", "secret");
            var config = new AlgoServerConfig { Name = "local", ServerAddress = "127.0.0.1", Port = (ushort)server.Port, Login = "trader" };
            var model = new AlgoServerModel(config, new ImmediateSyncContext(), null);
            var botsArrived = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            model.AlgoBotUpdated += e => { if (e.Action == UpdateAction.Add) botsArrived.TrySetResult(true); };

            // The model is the client's event handler, as it makes itself; the session settings are
            // what its connection manager hands the client.
            var client = AlgoServerClient.Create(model);
            client.Connect(new Settings(config.ServerAddress, server.Port, "trader", "secret"));

            Assert.True(await Task.WhenAny(botsArrived.Task, Task.Delay(10000)) == botsArrived.Task, client.LastError);
            var account = Assert.Single(model.Accounts.Values);
            Assert.Equal("Demo 100001", account.DisplayName);
            Assert.Equal("localhost", account.Server);
            var bot = Assert.Single(model.Bots.Values);
            Assert.Equal("Moving Average Bot 1", bot.InstanceId);
            Assert.Equal(AlgoPluginState.Stopped, bot.Info.State);
            Assert.Contains(model.Plugins.Values, p => p.Descriptor.DisplayName == "Bollinger Bands");
            client.Disconnect();
        }

        internal sealed class Settings : IClientSessionSettings
        {
            public Settings(string address, int port, string login, string password)
            {
                ServerAddress = address;
                ServerPort = port;
                Login = login;
                Password = password;
            }

            public string ServerAddress { get; }
            public int ServerPort { get; }
            public string Login { get; }
            public string Password { get; }
            public string LogDirectory => null;
            public bool LogMessages => false;
        }
    }

    /// <summary>
    /// Runs everything at once on the caller's thread, in place of the WPF dispatcher.
    /// </summary>
    internal sealed class ImmediateSyncContext : ISyncContext
    {
        private readonly object _sync = new object();

        public void Invoke(Action syncAction) { lock (_sync) syncAction(); }
        public void Invoke<T>(Action<T> syncAction, T args) { lock (_sync) syncAction(args); }
        public T Invoke<T>(Func<T> syncFunc) { lock (_sync) return syncFunc(); }
        public TOut Invoke<TIn, TOut>(Func<TIn, TOut> syncFunc, TIn args) { lock (_sync) return syncFunc(args); }
        public void Send(Action asyncAction) => Task.Run(() => Invoke(asyncAction));
        public void VerifySyncContext() { }
    }
}
