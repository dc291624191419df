/*
 * Runs a trade server and an AlgoServer host on local ports and connects an AlgoServerModel
 * through a client that has the model as its handler. The first test checks account credentials
 * against the trade server, then adds an account and waits for it to reach Online. The second
 * connects with a wrong AlgoServer password and checks that the client's last error, once
 * localised, is the invalid-credentials resource string rather than the raw error. Each wait is
 * capped at ten seconds by racing the task against Task.Delay with Task.WhenAny.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Xunit;
using ZalraVo.Algo.Server;
using ZalraVo.Algo.Server.PublicAPI;
using ZalraVo.Terminal.AlgoCommon.Extensions;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.DataModel.Components.AlgoServer;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Tests
{
    /// <summary>
    /// The AlgoServer's accounts, through the terminal's own AlgoServerModel: credentials are
    /// checked on the trade server the account names, and an added account's state comes back.
    /// </summary>
    public class AlgoServerAccountTests
    {
        [Fact]
        public async Task AccountTest_ChecksTheTradeServer_AndAnAddedAccountGoesOnline()
        {
            // The trade server reads its setup from TradingServer.json in the test binaries'
            // folder; its feed port is read back from QuoteFeedPort below rather than fixed.
            using var trade = new TradingServer.TradingServer(Path.Combine(AppContext.BaseDirectory, "TradingServer.json"));
            trade.Start("127.0.0.1", 0);
            await using var algo = await AlgoServerHost.StartAsync(0, "trader", "secret");
            var (model, client) = AlgoServerUpdatesTests.Connect(algo.Port);
            // Continuations run asynchronously, so completing the task inside the model's event
            // handler does not resume the test on the thread that raises the event.
            var online = new TaskCompletionSource<AlgoAccountModel>(TaskCreationOptions.RunContinuationsAsynchronously);
            // TrySetResult lets later Online events pass without throwing once the task is already
            // completed.
            model.AccountConnectionStateChanged += a => { if (a.ConnectionState == AlgoConnectionState.Online) online.TrySetResult(a); };
            await AlgoServerUpdatesTests.Until(() => model.Accounts.Count > 0);

            var server = "127.0.0.1:" + trade.QuoteFeedPort;
            // The requests the model's account dialog sends, through the client that has the model
            // as its handler (the model's own client connects only with a Windows-protected password).
            async Task<AlgoAccountConnectionError> Test(string password) =>
                (await client.TestAccountCreds(new TestAccountCredsRequest { Server = server, UserId = "100003", Creds = new AccountCreds(password) })).ToAlgoAccountConnectionError();
            Assert.Equal(AlgoErrorCode.NoConnectionError, (await Test("demo")).Code);
            Assert.Equal(AlgoErrorCode.InvalidCredentials, (await Test("wrong")).Code);

            await client.AddAccount(new AddAccountRequest { Server = server, UserId = "100003", Creds = new AccountCreds("demo"), DisplayName = "Demo 100003" });
            Assert.True(await Task.WhenAny(online.Task, Task.Delay(10000)) == online.Task);
            Assert.Equal(server + "/100003", online.Task.Result.AccountId);
            Assert.Equal(AlgoErrorCode.NoConnectionError, online.Task.Result.LastError.Code);
            client.Disconnect();
        }

        [Fact]
        public async Task WrongAlgoServerPassword_IsTheLoginErrorTheTerminalLocalises()
        {
            await using var server = await AlgoServerHost.StartAsync(0, "trader", "secret");
            var model = new AlgoServerModel(new AlgoServerConfig { Name = "local" }, new ImmediateSyncContext(), null);
            var client = AlgoServerClient.Create(model);
            var offline = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            client.ClientStateChanged += s => { if (s == ClientStates.Offline) offline.TrySetResult(true); };

            client.Connect(new AlgoServerTests.Settings("127.0.0.1", server.Port, "trader", "wrong"));

            Assert.True(await Task.WhenAny(offline.Task, Task.Delay(10000)) == offline.Task);
            Assert.Equal(LocalizeDictionary.GetLocalizedString("Strings", "conStReasonInvalidCredentials", null), client.LastError.GetLocalizedAlgoServerLoginError());
            // The localised text must differ from the raw error, so the check above passes only
            // when the error was actually translated.
            Assert.NotEqual(client.LastError, client.LastError.GetLocalizedAlgoServerLoginError());
        }
    }
}
