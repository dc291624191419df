/*
 * Connects a model to a local AlgoServer host. It then changes the account, changes the bot's
 * config and removes the bot through the client, recording every update action the model raises.
 * The event handlers and Has share each list's lock, because events can arrive on other threads
 * while the test polls. Connect and Until are also used by the account tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xunit;
using ZalraVo.Algo.Server;
using ZalraVo.Algo.Server.PublicAPI;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.AlgoCommon.Extensions;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.DataModel.Components.AlgoServer;

namespace ZalraVo.Tests
{
    /// <summary>
    /// The algo server model against the stand-in AlgoServer: the update actions it raises are
    /// the ones the servers tree (ZalraVo.Terminal.AlgoServers AlgoServerViewModel) handles.
    /// </summary>
    public class AlgoServerUpdatesTests
    {
        [Fact]
        public async Task Model_ReportsAccountsAndBots_UnderTheActionsTheServersTreeHandles()
        {
            await using var server = await AlgoServerHost.StartAsync(0, "trader", "secret");
            var (model, client) = Connect(server.Port);
            var accounts = new List<UpdateAction>();
            var bots = new List<UpdateAction>();
            model.AlgoAccountUpdated += e => { lock (accounts) accounts.Add(e.Action); };
            model.AlgoBotUpdated += e => { lock (bots) bots.Add(e.Action); };
            try
            {
                // Both lists must hold an Add before the single account and the single bot are
                // read from the model.
                await Until(() => Has(bots, UpdateAction.Add) && Has(accounts, UpdateAction.Add));
                var account = model.Accounts.Values.Single();
                var bot = model.Bots.Values.Single();

                await client.ChangeAccount(new ChangeAccountRequest { AccountId = account.AccountId, Creds = new AccountCreds("secret"), DisplayName = "Renamed" });
                await Until(() => Has(accounts, UpdateAction.Change));
                // The bot's own config is sent back unchanged, and the model still reports this as
                // a Change.
                await client.ChangePluginConfig(new ChangePluginConfigRequest(bot.InstanceId, bot.Info.Config.ToPluginConfig()));
                await Until(() => Has(bots, UpdateAction.Change));
                await client.RemovePlugin(new RemovePluginRequest(bot.InstanceId, false, false));
                await Until(() => Has(bots, UpdateAction.Remove));

                // The exact sequences are asserted, including the RemoveAll raised before the
                // first Add, so an extra or repeated action fails the test.
                Assert.Equal(new[] { UpdateAction.RemoveAll, UpdateAction.Add, UpdateAction.Change }, accounts);
                Assert.Equal(new[] { UpdateAction.RemoveAll, UpdateAction.Add, UpdateAction.Change, UpdateAction.Remove }, bots);
                Assert.Equal("Renamed", model.Accounts.Values.Single().DisplayName);
                Assert.Empty(model.Bots);
            }
            finally
            {
                // Disconnecting in finally also runs when an assertion or a timeout fails, and it
                // happens before await using disposes the host.
                client.Disconnect();
            }
        }

        /// <summary>
        /// Returns the model together with a client that has already been told to connect. The
        /// callers then wait for the model's state with Until rather than for the connection
        /// itself.
        /// </summary>
        internal static (AlgoServerModel, IAlgoServerClient) Connect(int port)
        {
            var config = new AlgoServerConfig { Name = "local", ServerAddress = "127.0.0.1", Port = (ushort)port, Login = "trader" };
            var model = new AlgoServerModel(config, new ImmediateSyncContext(), null);
            // A client with the model as its event handler, as the model makes its own, handed the
            // session settings as the model's connection manager does (the saved password is
            // protected with a Windows-only API, so the manager itself cannot connect here).
            var client = AlgoServerClient.Create(model);
            client.Connect(new AlgoServerTests.Settings(config.ServerAddress, port, "trader", "secret"));
            return (model, client);
        }

        private static bool Has(List<UpdateAction> actions, UpdateAction action)
        {
            lock (actions)
                return actions.Contains(action);
        }

        /// <summary>
        /// Polls every 50 ms and fails once 10000 ms of waiting have passed, which is after 200
        /// delays with the condition still false. A condition that is already true returns with no
        /// delay.
        /// </summary>
        internal static async Task Until(Func<bool> condition)
        {
            for (var waited = 0; !condition(); waited += 50)
            {
                Assert.True(waited < 10000, "The model raised no such update");
                await Task.Delay(50);
            }
        }
    }
}
