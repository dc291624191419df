using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xunit;
using ZalraVo.Algo.Server;
using ZalraVo.Algo.Server.PublicAPI;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.DataModel.Components.AlgoServer;

namespace ZalraVo.Tests
{
    /// <summary>
    /// The algo server model against the stand-in AlgoServer: the update actions it raises are
    /// the ones the servers tree (022 AlgoServerViewModel) handles, and bot files go to the
    /// folders the files dialog offers.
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
                await Until(() => Has(bots, UpdateAction.Add) && Has(accounts, UpdateAction.Add));
                var account = model.Accounts.Values.Single();
                var bot = model.Bots.Values.Single();

                await model.ChangeAccountAsync(account.AccountId, "secret", "Renamed");
                await Until(() => Has(accounts, UpdateAction.Change));
                await model.ChangeBotConfigAsync(bot.InstanceId, bot.Info.Config);
                await Until(() => Has(bots, UpdateAction.Change));
                await model.RemoveBotAsync(bot.InstanceId);
                await Until(() => Has(bots, UpdateAction.Remove));

                Assert.Equal(new[] { UpdateAction.RemoveAll, UpdateAction.Add, UpdateAction.Change }, accounts);
                Assert.Equal(new[] { UpdateAction.RemoveAll, UpdateAction.Add, UpdateAction.Change, UpdateAction.Remove }, bots);
                Assert.Equal("Renamed", model.Accounts.Values.Single().DisplayName);
                Assert.Empty(model.Bots);
            }
            finally
            {
                client.Disconnect();
            }
        }

        [Fact]
        public async Task BotFiles_GoToEachFolderTheFilesDialogOffers()
        {
            await using var server = await AlgoServerHost.StartAsync(0, "trader", "secret");
            var bots = new List<UpdateAction>();
            var (model, client) = Connect(server.Port);
            model.AlgoBotUpdated += e => { lock (bots) bots.Add(e.Action); };
            var file = Path.GetTempFileName();
            try
            {
                await Until(() => Has(bots, UpdateAction.Add));
                var botId = model.Bots.Values.Single().InstanceId;
                File.WriteAllText(file, "data");

                // The files dialog lists every folder id; each one reaches the server and comes back
                // as itself, holding only the file sent to it.
                foreach (AlgoPluginFolderId folder in Enum.GetValues(typeof(AlgoPluginFolderId)))
                    await model.UploadBotFileAsync(botId, folder, folder + ".txt", file);
                foreach (AlgoPluginFolderId folder in Enum.GetValues(typeof(AlgoPluginFolderId)))
                {
                    var info = await model.GetBotFolderInfoAsync(botId, folder);
                    Assert.Equal(folder, info.FolderId);
                    Assert.Equal(folder + ".txt", Assert.Single(info.Files).Name);
                }
            }
            finally
            {
                client.Disconnect();
                File.Delete(file);
            }
        }

        internal static (AlgoServerModel, IAlgoServerClient) Connect(int port)
        {
            var config = new AlgoServerConfig { Name = "local", ServerAddress = "127.0.0.1", Port = (ushort)port, Login = "trader" };
            var model = new AlgoServerModel(config, new ImmediateSyncContext(), null);
            // The model's own client, which its requests go through; it is handed the session
            // settings as the model's connection manager does (the saved password is protected with
            // a Windows-only API, so the manager itself cannot connect here).
            var client = (IAlgoServerClient)typeof(AlgoServerModel).GetField("_protocolClient", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(model);
            client.Connect(new AlgoServerTests.Settings(config.ServerAddress, port, "trader", "secret"));
            return (model, client);
        }

        private static bool Has(List<UpdateAction> actions, UpdateAction action)
        {
            lock (actions)
                return actions.Contains(action);
        }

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
