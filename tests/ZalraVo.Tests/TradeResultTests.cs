/*
 * Checks how the business adapter converts FDK server reports into the terminal's objects:
 * execution reports into statuses and reject reasons, net position reports into executions with
 * push events, and contingent triggers to and from the FDK form. Each case builds a minimal FDK
 * object, converts it with an empty TradingData, and asserts only the fields the terminal reads.
 */
using System;
using Xunit;
using ZalraVo.Terminal.BusinessAdapter;
using ZalraVo.Terminal.BusinessAdapter.Fdk2;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.DataModel.Extensions;
using Fdk = ZalraVo.FDK.Common;

namespace ZalraVo.Tests
{
    public class TradeResultTests
    {
        /// <summary>
        /// Builds a report with fixed ids and the same type as both order type and initial type, so
        /// only the execution type, status, order type and reject reason vary between cases.
        /// </summary>
        private static ExecutionReport Convert(Fdk.ExecutionType execution, Fdk.OrderStatus status, Fdk.OrderType type, Fdk.RejectReason reason = Fdk.RejectReason.None) =>
            new Fdk.ExecutionReport
            {
                OrderId = "7", ClientOrderId = "c7", Symbol = "EURUSD", OrderType = type, InitialOrderType = type,
                ExecutionType = execution, OrderStatus = status, RejectReason = reason
            }.ToClientExecutionReport(new TradingData());

        [Fact]
        public void ServerReports_GiveTheStatusesTheTerminalReads()
        {
            // A filled market order reads as accepted, while a new limit order reads as verified.
            Assert.Equal(ExecutionReportStatus.MarketOrderAccepted, Convert(Fdk.ExecutionType.Filled, Fdk.OrderStatus.Filled, Fdk.OrderType.Market).Status);
            Assert.Equal(ExecutionReportStatus.NewOrderVerified, Convert(Fdk.ExecutionType.New, Fdk.OrderStatus.New, Fdk.OrderType.Limit).Status);
            // A partial fill of a limit order is a partly triggered pending order, and a rejected
            // replace of a stop is a rejected modification.
            Assert.Equal(ExecutionReportStatus.PendingOrderTriggeredPartialy, Convert(Fdk.ExecutionType.PartialFill, Fdk.OrderStatus.PartiallyFilled, Fdk.OrderType.Limit).Status);
            Assert.Equal(ExecutionReportStatus.PendingOrderModifyingRejected, Convert(Fdk.ExecutionType.ReplaceRejected, Fdk.OrderStatus.Calculated, Fdk.OrderType.Stop).Status);

            var rejected = Convert(Fdk.ExecutionType.Rejected, Fdk.OrderStatus.Rejected, Fdk.OrderType.Market, Fdk.RejectReason.NoMoney);
            // The FDK NoMoney reason becomes NotEnoughMoney, which the terminal treats as an
            // insufficient funds error.
            Assert.Equal((ExecutionReportStatus.NewOrderRejected, OrderRejectReason.NotEnoughMoney), (rejected.Status, rejected.RejectReason));
            Assert.True(rejected.IsInsufficientFundsError());
            Assert.Equal(OrderRejectReason.TradeSessionIsClosed, Convert(Fdk.ExecutionType.Rejected, Fdk.OrderStatus.Rejected, Fdk.OrderType.Limit, Fdk.RejectReason.MarketClosed).RejectReason);
            // An immediate-or-cancel order done for the day or stopped: the notices the data model raises.
            Assert.Equal(ExecutionReportStatus.ExecutionReportStatus_DoneForDay, Convert(Fdk.ExecutionType.DoneForDay, Fdk.OrderStatus.DoneForDay, Fdk.OrderType.Limit).Status);
            Assert.Equal(ExecutionReportStatus.ExecutionReportStatus_Stopped, Convert(Fdk.ExecutionType.Stopped, Fdk.OrderStatus.Stopped, Fdk.OrderType.Limit).Status);
        }

        /// <summary>
        /// A net position's reports, as ZalraVo.Terminal.BusinessAdapter converts them, are the executions the data model
        /// notifies of, with their push events: a change that opens it, a removal when it closes
        /// (the texts read the volume unit from Config).
        /// </summary>
        [Fact]
        public void NetPositionReports_AreExecutionsWithTheirPushEvents()
        {
            // Wraps a report for position 3 with the given report type and buy amount into the
            // update event with the given action.
            NetPositionsUpdatedEventArgs Update(Fdk.PosReportType type, double buy, UpdateAction action) => new NetPositionsUpdatedEventArgs(
                new NetPositionReportEventArgs { Report = new Fdk.Position { PosId = "3", Symbol = "EURUSD", BuyAmount = buy, BuyPrice = 1.1, PosReportType = type }.ToClientNetPositionReport(null, new TradingData(), TradeTimeKind.UTC, 0) }, action);

            // A forward report with 2000 bought, raised as a change, counts as opening, while a
            // zero report raised as a removal counts as closing.
            var moved = Update(Fdk.PosReportType.Forward, 2000, UpdateAction.Change);
            var closed = Update(Fdk.PosReportType.Zero, 0, UpdateAction.Remove);

            Assert.True(moved.IsOrderExecution());
            Assert.True(closed.IsOrderExecution());
            Assert.Equal(PushNotificationEventType.OrderCreated, moved.ToPushNotificationEventInfo().EventType);
            Assert.Equal(PushNotificationEventType.OrderClosed, closed.ToPushNotificationEventInfo().EventType);
        }

        [Fact]
        public void ContingentTriggers_GoToTheFdkTriggerAndBack_SoAnOrderByDateWaitsForItsTime()
        {
            // OnTime goes out as the FDK OnOpen trigger, and the loop shows that it comes back as
            // OnTime.
            Assert.Equal(Fdk.ContingentOrderTriggerType.OnOpen, ((ContingentOrderTriggerType?)ContingentOrderTriggerType.OnTime).ToFdkContingentOrderTriggerType());
            foreach (var trigger in new[] { ContingentOrderTriggerType.OnTime, ContingentOrderTriggerType.OnPendingOrderExpired, ContingentOrderTriggerType.OnPendingOrderPartiallyFilled })
                Assert.Equal(trigger, ((ContingentOrderTriggerType?)trigger).ToFdkContingentOrderTriggerType().ToClientContingentOrderTriggerType());
            // An OCO leg has no FDK trigger, so it converts to null.
            Assert.Null(((ContingentOrderTriggerType?)ContingentOrderTriggerType.ContingentOcoLeg2).ToFdkContingentOrderTriggerType());

            // A contingent stop with the OnOpen trigger must convert to a client order with IsObd
            // set.
            var report = new Fdk.ExecutionReport { Symbol = "EURUSD", OrderType = Fdk.OrderType.Stop, ContingentOrderFlag = true, TriggerType = Fdk.ContingentOrderTriggerType.OnOpen };
            Assert.True(report.ToClientOrder(new TradingData()).IsObd);
        }
    }
}
