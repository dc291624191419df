/*
 * Runs the alert service client, the financial data client and the mobile hub manager against an
 * HttpServicesHost. Each test instance owns a temp directory, deleted with its contents on
 * Dispose, into which tests write or copy the JSON files the host serves. Other tests start the
 * host on the shipped Data folder instead. Clients are started inside try blocks and reset in
 * finally, so they are reset even when an assertion fails. Results arrive through events and are
 * awaited with a 30-second limit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;
using ZalraVo.Terminal.AlertService;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.AlertService;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Storages;
using AlertConditions = ZalraVo.Terminal.Common.AlertService.AlertConditions;
using ZalraVo.Terminal.DataModel.Components.AlertServiceManager;
using ZalraVo.Terminal.DataModel.Components.MobileHub;
using ZalraVo.Terminal.FinancialDataService;
using ZalraVo.Terminal.FinancialDataService.BusinessObjects.CryptoData;
using ZalraVo.Terminal.HttpServices;

namespace ZalraVo.Tests
{
    public class HttpServicesTests : IDisposable
    {
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(30);
        /// <summary>
        /// A separate directory per instance, since xUnit creates a new instance for every test.
        /// </summary>
        private readonly string _root = Directory.CreateTempSubdirectory("zalravo-http-").FullName;

        public void Dispose() => Directory.Delete(_root, true);

        private static Task<HttpServicesHost> StartWithShippedData() =>
            HttpServicesHost.StartAsync(Path.Combine(AppContext.BaseDirectory, "Data"), 0);

        /// <summary>
        /// The terminal seals a saved password with DPAPI, which Linux lacks, so here the client
        /// sends an empty one: the account of the stand-in has none.
        /// </summary>
        private Task<HttpServicesHost> StartWithAccount(string login)
        {
            // The accounts file holds one account for the given login with an empty password, so a
            // login other than that one is refused.
            File.WriteAllText(Path.Combine(_root, "accounts.json"),
                "{ \"accounts\": [ { \"Server\": \"127.0.0.1\", \"Login\": \"" + login + "\", \"Password\": \"\" } ] }");
            return HttpServicesHost.StartAsync(_root, 0);
        }

        private static async Task<List<AlertDto>> StartAlertClient(AlertServiceClient client, string login)
        {
            var loginInfo = new LoginInfo { Login = login };
            loginInfo.Server.Address = "127.0.0.1";
            // The login is stored, and the AllAlertsEvent handler attached, before Start, so the
            // first alert list is not missed.
            client.StoreLogin(loginInfo);
            var alerts = new TaskCompletionSource<List<AlertDto>>();
            client.AllAlertsEvent += (sender, e) => alerts.TrySetResult(e.Alerts);
            client.Start();
            // Returns the first list raised. A refused login still raises an empty list, which the
            // refusal test relies on.
            return await alerts.Task.WaitAsync(Timeout);
        }

        [Fact]
        public async Task AlertServiceClientStaysInactiveWhenTheLoginIsRefused()
        {
            await using var host = await StartWithAccount("100001");
            var client = new AlertServiceClient(host.Address, 10);
            try
            {
                // The host knows only 100001, so logging in as 100002 is refused.
                Assert.Empty(await StartAlertClient(client, "100002"));
                Assert.False(client.State.IsActive);
            }
            finally
            {
                client.Reset();
            }
        }

        /// <summary>
        /// Each kind of alert the editor's server tab makes goes to the service as its condition
        /// and comes back as the same type and sub-condition; the service's own alert is listed at
        /// login. (Time alerts read Config.Instance, and so does the manager's display filter.)
        /// </summary>
        [Fact]
        public async Task ServerAlertsComeBackAsTheTypeTheyWereMadeAs()
        {
            // The copied alerts.json seeds the single alert the client lists at login.
            File.Copy(Path.Combine(AppContext.BaseDirectory, "Data", "alerts.json"), Path.Combine(_root, "alerts.json"));
            await using var host = await StartWithAccount("100001");
            var client = new AlertServiceClient(host.Address, 10);
            // Converts a DTO back to a client alert with empty symbols and lookups that return
            // null for every id. A null result makes the comparison below use null.
            Alert Shown(AlertDto dto) => dto.ToClientAlert(new SymbolsDataStorage(), id => null, id => null);
            // Labels an alert by its type plus the sub-condition that type uses, so two alerts
            // match only when both parts agree.
            string Kind(Alert a) => $"{a.AlertType} {a.AlertType switch { AlertType.Quotes => a.Condition.ToString(), AlertType.PriceChange => a.PriceChangeType.ToString(), AlertType.OrderStatus => a.OrderCondition.ToString(), AlertType.AccountState => a.AccountStateCondition.ToString(), _ => "" }}";
            try
            {
                var seeded = Shown(Assert.Single(await StartAlertClient(client, "100001")));
                Assert.Equal("Quotes BidLowerThan 1.05", $"{Kind(seeded)} {seeded.ConditionPrice}");

                // Replaced before each AddAlert, so the single handler always completes the
                // current alert's source.
                TaskCompletionSource<AlertDto> added = null;
                client.AlertAddedEvent += (sender, e) => added.TrySetResult(e.Alert);
                foreach (var alert in new[]
                {
                    new Alert(false) { UniqueSymbolName = "EURUSD", ConditionPrice = 1.2m },
                    new Alert(false) { UniqueSymbolName = "EURUSD", Condition = Terminal.Common.BusinessObjects.AlertConditions.SpreadHigherThan },
                    new Alert(false) { UniqueSymbolName = "EURUSD", AlertType = AlertType.PriceChange, PriceChangeType = PriceChangeType.Ask },
                    new Alert(false) { AlertType = AlertType.OrderStatus, OrderCondition = AlertOrderCondition.AnyModification },
                    new Alert(false) { AlertType = AlertType.AccountState, AccountStateCondition = AccountStateCondition.MarginLevel },
                    new Alert(false) { AlertType = AlertType.EconomicCalendarCondition },
                })
                {
                    added = new TaskCompletionSource<AlertDto>();
                    // The test waits for AlertAddedEvent before sending the next alert, so each
                    // reply is compared with the alert that caused it.
                    client.AddAlert(alert.ToAddServiceAlert(), string.Empty);
                    var back = Shown(await added.Task.WaitAsync(Timeout));
                    Assert.Equal(Kind(alert), back == null ? null : Kind(back));
                }
            }
            finally
            {
                client.Reset();
            }
        }

        [Fact]
        public async Task FinancialDataClientGetsUpcomingEarningsWithTheirSymbols()
        {
            await using var host = await StartWithShippedData();
            var client = new FinancialDataServiceClient(host.Address);
            var earnings = new TaskCompletionSource<FdsUpcomingEarningsEventArgs>();
            client.UpcomingEarningEvent += (sender, e) => earnings.TrySetResult(e);

            client.GetUpcomingEarningsBySymbols(new List<string> { "AAPL" });

            var result = await earnings.Task.WaitAsync(Timeout);
            Assert.Equal("AAPL", result.FdsUpcomingEarnings.Single().Symbol);
            Assert.Equal("Apple Inc", result.FdsSymbols.Single().Name);
        }

        /// <summary>
        /// The manager asks for the settings DefaultSettingNames names and raises them as the
        /// terminal's DefaultSettings, as at login. The shipped data is served less ChartScheme:
        /// its conversion reads ChartColorScheme, whose colours are WPF's, which don't load here.
        /// </summary>
        [Fact]
        public async Task MobileHubManagerRaisesTheDefaultSettingsTheTerminalAsksFor()
        {
            // The shipped mobilehub.json is copied less every line that contains the quoted
            // ChartScheme key.
            File.WriteAllLines(Path.Combine(_root, "mobilehub.json"),
                File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Data", "mobilehub.json")).Where(l => !l.Contains("\"ChartScheme\"")));
            await using var host = await HttpServicesHost.StartAsync(_root, 0);
            var manager = new MobileHubManager(new SymbolsDataStorage());
            var arrived = new TaskCompletionSource<DefaultSettings>();
            manager.DefaultSettingsEvent += (sender, e) => arrived.TrySetResult(e.DefaultSettings);
            // Init receives the host address and the server name before RequestDefaultSettings is
            // called.
            manager.Init(host.Address, "127.0.0.1");
            try
            {
                manager.RequestDefaultSettings("127.0.0.1", new AccountInfo { AccountId = 100001, AccountingType = AccountingType.Gross });

                var settings = await arrived.Task.WaitAsync(Timeout);
                Assert.Equal(new[] { "EURUSD", "GBPUSD", "USDJPY", "BTCUSD" }, settings.DefaultSymbolsList.Value);
                // Each setting carries a value and a Forced flag. Trade confirmation is on and
                // forced, while the H1 chart period is not forced.
                Assert.True(settings.ConfirmTradeRequests.Value && settings.ConfirmTradeRequests.Forced);
                Assert.Equal((BarPeriod.H1, false), (settings.ChartPeriod.Value, settings.ChartPeriod.Forced));
                Assert.Equal(ChartType.Candle, settings.ChartType.Value);
                // The market watch limit of 50 is read from the manager once the settings have
                // arrived.
                Assert.Equal(50, manager.MaxSymbolsCountInMarketWatch);
            }
            finally
            {
                manager.Reset();
            }
        }
    }
}
