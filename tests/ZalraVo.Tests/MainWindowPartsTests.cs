using System;
using System.Collections.Generic;
using System.Reflection;
using Xunit;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.Common.Requests;
using ZalraVo.Terminal.Common.Storages;
using ZalraVo.Terminal.PulseTreeMap.ViewModels;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Tests
{
    /// <summary>
    /// A controller that holds the symbols, records the bar history requests and hands out the
    /// history handler its subscriber gave it.
    /// </summary>
    public class BarsHistoryControllerProxy : DispatchProxy
    {
        public readonly SymbolsDataStorage Symbols = new SymbolsDataStorage();
        public readonly List<(List<string> Symbols, BarPeriod Period, string RequestId)> Requests = new List<(List<string>, BarPeriod, string)>();
        public EasyBarsHistoryBySymbolsHandler History;

        protected override object Invoke(MethodInfo method, object[] args)
        {
            if (method.Name == nameof(IStorages.GetSymbolsDataStorage))
                return Symbols;
            if (method.Name == nameof(IFeeding.SubscribeOnBarsHistoryBySymbolsEvent))
                History += (EasyBarsHistoryBySymbolsHandler)args[0];
            else if (method.Name == nameof(IFeedingData.RequestBarsHistoryBySymbols))
                Requests.Add(((List<string>)args[0], (BarPeriod)args[2], (string)args[5]));

            return method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
        }

        public void Reply(string requestId, string symbol, params EasyBar[] bars)
        {
            var report = new EasyBarsReportBySymbols { Request = new Request("BarsHistory") { RequestId = requestId } };
            report.BarsBySymbols[symbol] = new List<EasyBar>(bars);
            History(new BarsHistoryBySymbolsEventArgs { Report = report });
        }
    }

    public class MainWindowPartsTests
    {
        // The bar `offset` periods away from the one now in progress.
        private static EasyBar Bar(BarPeriod period, DateTime utcNow, int offset, double close) =>
            new EasyBar(BarPerodOperations.DateAdd(period, BarPerodOperations.GetPeriodStartTime(period, utcNow), offset).Ticks, close);

        [Fact]
        public void PulseTile_ChangeIsAgainstTheCloseOfTheLastEndedBarOfTheSelectedPeriod()
        {
            var controller = DispatchProxy.Create<IController, BarsHistoryControllerProxy>();
            var feed = (BarsHistoryControllerProxy)(object)controller;
            feed.Symbols.Put("EURUSD", new Symbol { UniqueName = "EURUSD" });
            var map = new PulseTreeMapViewModel(controller);

            // The default period, one minute, asks for the minute bars of the new tile.
            map.UpdateSymbols(new HashSet<string> { "EURUSD" }, false);
            var tile = Assert.Single(map.Items);
            tile.BestBid = 105;
            var minute = Assert.Single(feed.Requests);
            Assert.Equal(("EURUSD", BarPeriod.M1), (Assert.Single(minute.Symbols), minute.Period));
            Assert.Equal(string.Empty, tile.ChangeBidStr);

            var now = DateTime.UtcNow;
            feed.Reply(minute.RequestId, "EURUSD", Bar(BarPeriod.M1, now, -2, 90), Bar(BarPeriod.M1, now, -1, 100));
            Assert.Equal("+5.00%", tile.ChangeBidStr);

            // Another period asks for its own bars; a reply to someone else's request is not
            // taken, and the hour still in progress has no close.
            map.Period = PulsePeriod.H1;
            var hour = feed.Requests[1];
            Assert.Equal(BarPeriod.H1, hour.Period);
            feed.Reply("another request", "EURUSD", Bar(BarPeriod.H1, now, -1, 50));
            Assert.Equal(string.Empty, tile.ChangeBidStr);
            feed.Reply(hour.RequestId, "EURUSD", Bar(BarPeriod.H1, now, -1, 150), Bar(BarPeriod.H1, now, 0, 104));
            Assert.Equal("-30.00%", tile.ChangeBidStr);

            // The daily close comes with the program's own daily request; the pulse asks for none.
            map.Period = PulsePeriod.D1;
            Assert.Equal(2, feed.Requests.Count);
            map.UpdateDailyCloseBidValues(new Dictionary<string, EasyBar> { ["EURUSD"] = new EasyBar(0, 100) });
            Assert.Equal("+5.00%", tile.ChangeBidStr);

            map.Period = PulsePeriod.W1;
            Assert.Equal(BarPeriod.W1, feed.Requests[2].Period);
            Assert.Equal(string.Empty, tile.ChangeBidStr);
        }
    }
}
