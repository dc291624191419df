/*
 * Drives a local AlgoServerHost through an AlgoServerClient tied to an AlgoServerModel, then
 * checks what the model ends up holding. Each test starts its own host on port 0 and gives the
 * bound port to Connect. It then waits on model conditions with Until instead of fixed delays;
 * both helpers come in through the static using of AlgoServerUpdatesTests. The tests cover a bot's
 * state, status and log across a start and a stop, a one-time code asked for through the model's
 * callback, and a status dialog that must ignore the removal of another bot.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xunit;
using ZalraVo.Algo.Server;
using ZalraVo.Algo.Server.PublicAPI;
using ZalraVo.Terminal.AlgoCommon.Extensions;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.DataModel.Components.AlgoServer;
using ZalraVo.Terminal.PagesCollection.Algo.Status;
using Settings = ZalraVo.Tests.AlgoServerTests.Settings;
using static ZalraVo.Tests.AlgoServerUpdatesTests;

namespace ZalraVo.Tests
{
    /// <summary>
    /// A bot on the stand-in AlgoServer as the ZalraVo.Terminal.DataModel.Components model sees it: its state, status and log, and the
    /// second factor of a login.
    /// </summary>
    public class AlgoServerBotTests
    {
        private const string BotId = "Moving Average Bot 1";

        [Fact]
        public async Task StartedAndStoppedBot_ReachTheModelWithStatusAndLog()
        {
            // Port 0 lets the host pick a free port, and server.Port returns the bound one; await
            // using disposes the host when the test ends, even after a failed assert.
            await using var server = await AlgoServerHost.StartAsync(0, "trader", "secret");
            var (model, client) = Connect(server.Port);
            // The bot list arrives after connecting, so the bot is read only once the model holds
            // it.
            await Until(() => model.Bots.ContainsKey(BotId));
            var bot = model.Bots[BotId];

            // Both subscriptions come before the start so that the status and log updates it
            // causes reach bot.Status and bot.Logs.
            await client.SubscribeToPluginStatus(new PluginStatusSubscribeRequest { PluginId = BotId });
            await client.SubscribeToPluginLogs(new PluginLogsSubscribeRequest { PluginId = BotId });
            await client.StartPlugin(new StartPluginRequest { PluginId = BotId });
            // All three must hold at once: the state comes from the bot update, the status from
            // the status subscription and the message from the log subscription.
            await Until(() => bot.Info.State == AlgoPluginState.Running && bot.Status == "Running" && bot.Logs.Any(l => l.Message == "Bot started"));

            // Status is unsubscribed before the stop, so the status stays at Running while the
            // state moves to Stopped; the assert below depends on this order.
            await client.UnsubscribeToPluginStatus(new PluginStatusUnsubscribeRequest { PluginId = BotId });
            await client.StopPlugin(new StopPluginRequest { PluginId = BotId });
            await Until(() => bot.Info.State == AlgoPluginState.Stopped && bot.Logs.Any(l => l.Message == "Bot stopped"));
            Assert.Equal("Running", bot.Status);
            client.Disconnect();
        }

        [Theory]
        [InlineData("246810", ClientStates.Online)]
        [InlineData("135791", ClientStates.Offline)]
        public async Task OneTimeCode_IsAskedThroughTheModelAndChecked(string code, ClientStates expected)
        {
            // The fourth argument turns on the second factor with this code; the theory passes one
            // matching code and one other.
            await using var server = await AlgoServerHost.StartAsync(0, "trader", "secret", "246810");
            string askedFor = null;
            var model = new AlgoServerModel(new AlgoServerConfig { Name = "local", Login = "trader" }, new ImmediateSyncContext(), (name, login) => { askedFor = login; return Task.FromResult(code); });
            var client = AlgoServerClient.Create(model);
            var settled = new TaskCompletionSource<ClientStates>(TaskCreationOptions.RunContinuationsAsynchronously);
            // Only Online or Offline settles the result, so the states in between are passed over;
            // TrySetResult keeps the first settled state.
            client.ClientStateChanged += s => { if (s == ClientStates.Online || s == ClientStates.Offline) settled.TrySetResult(s); };

            client.Connect(new Settings("127.0.0.1", server.Port, "trader", "secret"));

            // If neither state arrives within ten seconds, the assert fails instead of the test
            // hanging.
            Assert.True(await Task.WhenAny(settled.Task, Task.Delay(10000)) == settled.Task);
            Assert.Equal(expected, settled.Task.Result);
            Assert.Equal("trader", askedFor);
            // The wrong code must end Offline with Only2FAFailed set, and the right one Online
            // with it clear.
            Assert.Equal(expected == ClientStates.Offline, client.Only2FAFailed);
            client.Disconnect();
        }

        [Fact]
        public async Task StatusDialog_ClosesOnlyWhenItsOwnBotIsRemoved()
        {
            await using var server = await AlgoServerHost.StartAsync(0, "trader", "secret");
            var (model, client) = Connect(server.Port);
            await Until(() => model.Bots.ContainsKey(BotId));
            // The second bot copies the first bot's configuration and account, changing only the
            // instance id.
            var config = model.Bots[BotId].Info.Config.ToPluginConfig();
            config.InstanceId = "Moving Average Bot 2";
            await client.AddPlugin(new AddPluginRequest { AccountId = model.Bots[BotId].Info.AccountId, Config = config });
            await Until(() => model.Bots.ContainsKey("Moving Average Bot 2"));
            var closed = 0;
            var removed = 0;
            var dialog = new AlgoBotStatusDialogViewModel(model, BotId);
            dialog.CloseEvent += (s, e) => closed++;
            // Raised after the dialog's own handler, which subscribed first.
            model.AlgoBotUpdated += e => { if (e.Action == UpdateAction.Remove) removed++; };

            await client.RemovePlugin(new RemovePluginRequest("Moving Average Bot 2", false, false));
            // Counting the removal in this handler shows that the dialog's handler has already
            // seen it, so closed can be checked right after.
            await Until(() => removed == 1);
            Assert.Equal(0, closed);
            await client.RemovePlugin(new RemovePluginRequest(BotId, false, false));
            await Until(() => closed == 1);
            client.Disconnect();
        }
    }
}
