/*
 * Drives the multi-asset sell manager and the one-click trading manager against a proxy controller
 * that records each trading request and lets the test push execution reports back through the
 * handler the manager subscribed. The sell test checks that requests go out one asset at a time,
 * the next only after the previous order's final report, and that a status then names the assets
 * not sold. The reverse test checks that a gross position is closed first and the opposite market
 * order follows its fill report.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Xunit;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Requests;
using ZalraVo.Terminal.PagesCollection.SellMultipleAssets;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Tests
{
    /// <summary>
    /// A controller that takes every trading request, answers it with Success and hands out the
    /// execution report handler its subscriber gave it.
    /// </summary>
    public class TradingControllerProxy : DispatchProxy
    {
        /// <summary>
        /// Every handler passed to SubscribeOnExecutionReport is combined here, so invoking it from
        /// the test delivers a report to each subscriber.
        /// </summary>
        public ExecutionReportEventHandler Reports;
        /// <summary>
        /// The argument of each Request call that returns RequestResult, in the order sent, so
        /// tests can assert both which requests went out and their sequence.
        /// </summary>
        public readonly List<object> Requests = new List<object>();

        protected override object Invoke(MethodInfo method, object[] args)
        {
            if (method.Name == nameof(ITrading.SubscribeOnExecutionReport))
                Reports += (ExecutionReportEventHandler)args[0];
            else if (method.Name.StartsWith("Request") && method.ReturnType == typeof(RequestResult))
                Requests.Add(args[0]);

            // Value-type returns get a default instance, and void or reference returns get null,
            // so any interface member can be called with no real controller behind it.
            return method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
        }
    }

    public class SellMultipleAssetsAndOctTests
    {
        private static Symbol CreateSymbol(string baseAsset) => new Symbol { UniqueName = baseAsset + "USD", MarginCurrency = baseAsset, ProfitCurrency = "USD" };

        /// <summary>
        /// Each request carries one market sell order of volume 1 with a fresh client order id,
        /// which is what the reports below are matched on.
        /// </summary>
        private static SellAssetRequest CreateRequest(Symbol symbol) =>
            new SellAssetRequest(symbol, OrderSide.Sell, 1m, 10m, 10m, SellAssetRestriction.None,
                new[] { new NewOrderRequest { Symbol = symbol, Side = OrderSide.Sell, Type = OrderType.Market, Volume = 1m, CliendOrderId = Guid.NewGuid().ToString() } });

        private static ExecutionReport Report(string clientOrderId, OrderStatus status, ExecutionType execType, OrderType type = OrderType.Market, long orderId = 0) =>
            new ExecutionReport { ExecType = execType, Order = new Order { OrderId = orderId, ClientOrderId = clientOrderId, Type = type, Status = status } };

        [Fact]
        public void SellManager_SendsTheNextAssetOnlyAfterTheLastReportAndNamesTheFailure()
        {
            // The created object is both the IController and a TradingControllerProxy, so the cast
            // through object reaches its recorded requests and handler.
            var controller = DispatchProxy.Create<IController, TradingControllerProxy>();
            var proxy = (TradingControllerProxy)(object)controller;
            var manager = new SellMultipleAssetsManager(controller);
            string status = null;
            manager.StatusMessage += (s, e) => status = e.EventText;

            var btc = CreateRequest(CreateSymbol("BTC"));
            var eth = CreateRequest(CreateSymbol("ETH"));
            manager.SellAssets(new[] { btc, eth });
            Assert.Equal(new object[] { btc.MarketOrders[0] }, proxy.Requests);

            // A rejected final report for the BTC order releases the ETH order, and a rejection
            // alone raises no status yet.
            proxy.Reports(Report(btc.MarketOrders[0].CliendOrderId, OrderStatus.Rejected, ExecutionType.Rejected));
            Assert.Equal(new object[] { btc.MarketOrders[0], eth.MarketOrders[0] }, proxy.Requests);
            Assert.Null(status);

            // A filled order whose report has no text of its own: the text of a market fill shows
            // the volume in the unit Config holds, and Config does not load here.
            proxy.Reports(Report(eth.MarketOrders[0].CliendOrderId, OrderStatus.Filled, ExecutionType.Calculated));
            // Only after the last asset's final report does the status appear, naming BTC as the
            // asset not sold.
            Assert.Equal(String.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrSomeRequestedAssetsNotSold", null), "BTC"), status);
        }

        [Fact]
        public void OctManager_GrossReverseOpensTheOppositeOrderOnceThePositionIsClosed()
        {
            var controller = DispatchProxy.Create<IController, TradingControllerProxy>();
            var proxy = (TradingControllerProxy)(object)controller;
            var manager = new ZalraVo.Terminal.PagesCollection.OctManager.OctManager(controller);
            var position = new Order { OrderId = 5, ClientOrderId = "c5", Type = OrderType.Position, Side = OrderSide.Buy, Amount = 2m, Symbol = CreateSymbol("EUR") };

            manager.ReverseOrder(AccountingType.Gross, position);
            // The first step of a gross reverse is only a close request for the position itself.
            Assert.Equal(position, Assert.IsType<ClosePositionRequest>(Assert.Single(proxy.Requests)).Order);

            // A filled trade report for order 5 completes the close, and the manager then sends a
            // market sell of the same volume 2, opposite to the buy.
            proxy.Reports(Report("c5", OrderStatus.Filled, ExecutionType.Trade, OrderType.Position, 5));
            var reverse = Assert.IsType<NewOrderRequest>(proxy.Requests[1]);
            Assert.Equal((OrderSide.Sell, 2m, OrderType.Market), (reverse.Side, reverse.Volume, reverse.Type));
        }
    }
}
