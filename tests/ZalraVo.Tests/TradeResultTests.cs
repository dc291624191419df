using System;
using System.Reflection;
using Xunit;
using ZalraVo.Terminal.BusinessAdapter;
using ZalraVo.Terminal.BusinessAdapter.Fdk2;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Requests;
using ZalraVo.Terminal.DataModel.Extensions;
using Fdk = ZalraVo.FDK.Common;

namespace ZalraVo.Tests
{
    public class TradeResultTests
    {
        private static ExecutionReport Convert(Fdk.ExecutionType execution, Fdk.OrderStatus status, Fdk.OrderType type, Fdk.RejectReason reason = Fdk.RejectReason.None) =>
            new Fdk.ExecutionReport
            {
                OrderId = "7", ClientOrderId = "c7", Symbol = "EURUSD", OrderType = type, InitialOrderType = type,
                ExecutionType = execution, OrderStatus = status, RejectReason = reason
            }.ToClientExecutionReport(new TradingData());

        [Fact]
        public void ServerReports_GiveTheStatusesTheTerminalReads()
        {
            Assert.Equal(ExecutionReportStatus.MarketOrderAccepted, Convert(Fdk.ExecutionType.Filled, Fdk.OrderStatus.Filled, Fdk.OrderType.Market).Status);
            Assert.Equal(ExecutionReportStatus.NewOrderVerified, Convert(Fdk.ExecutionType.New, Fdk.OrderStatus.New, Fdk.OrderType.Limit).Status);
            Assert.Equal(ExecutionReportStatus.PendingOrderTriggeredPartialy, Convert(Fdk.ExecutionType.PartialFill, Fdk.OrderStatus.PartiallyFilled, Fdk.OrderType.Limit).Status);
            Assert.Equal(ExecutionReportStatus.PendingOrderModifyingRejected, Convert(Fdk.ExecutionType.ReplaceRejected, Fdk.OrderStatus.Calculated, Fdk.OrderType.Stop).Status);

            var rejected = Convert(Fdk.ExecutionType.Rejected, Fdk.OrderStatus.Rejected, Fdk.OrderType.Market, Fdk.RejectReason.NoMoney);
            Assert.Equal((ExecutionReportStatus.NewOrderRejected, OrderRejectReason.NotEnoughMoney), (rejected.Status, rejected.RejectReason));
            Assert.True(rejected.IsInsufficientFundsError());
            Assert.Equal(OrderRejectReason.TradeSessionIsClosed, Convert(Fdk.ExecutionType.Rejected, Fdk.OrderStatus.Rejected, Fdk.OrderType.Limit, Fdk.RejectReason.MarketClosed).RejectReason);
        }

        [Fact]
        public void ContingentTriggers_GoToTheFdkTriggerAndBack_SoAnOrderByDateWaitsForItsTime()
        {
            Assert.Equal(Fdk.ContingentOrderTriggerType.OnOpen, ((ContingentOrderTriggerType?)ContingentOrderTriggerType.OnTime).ToFdkContingentOrderTriggerType());
            foreach (var trigger in new[] { ContingentOrderTriggerType.OnTime, ContingentOrderTriggerType.OnPendingOrderExpired, ContingentOrderTriggerType.OnPendingOrderPartiallyFilled })
                Assert.Equal(trigger, ((ContingentOrderTriggerType?)trigger).ToFdkContingentOrderTriggerType().ToClientContingentOrderTriggerType());
            Assert.Null(((ContingentOrderTriggerType?)ContingentOrderTriggerType.ContingentOcoLeg2).ToFdkContingentOrderTriggerType());

            var report = new Fdk.ExecutionReport { Symbol = "EURUSD", OrderType = Fdk.OrderType.Stop, ContingentOrderFlag = true, TriggerType = Fdk.ContingentOrderTriggerType.OnOpen };
            Assert.True(report.ToClientOrder(new TradingData()).IsObd);
        }
    }
}
