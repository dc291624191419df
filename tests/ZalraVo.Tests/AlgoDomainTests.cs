using Google.Protobuf;
using Xunit;
using ZalraVo.Algo.Domain;

namespace ZalraVo.Tests
{
    public class AlgoDomainTests
    {
        [Fact]
        public void ExecReport_RoundTripsWithGeneratedOrderInside()
        {
            // OrderExecReport and ContingentOrderTrigger are first-commit classes; OrderInfo is
            // generated from runtime.trade.proto and linked to the first commit's descriptor.
            var report = new OrderExecReport
            {
                ResultCode = OrderExecReport.Types.CmdResultCode.Ok,
                ExecAction = OrderExecReport.Types.ExecAction.Opened,
                OrderCopy = new OrderInfo
                {
                    Id = "17",
                    Symbol = "EURUSD",
                    Type = OrderInfo.Types.Type.Limit,
                    Price = 1.0842,
                    Options = OrderOptions.ImmediateOrCancel | OrderOptions.MaxVisibleAmount,
                    OtoTrigger = new ContingentOrderTrigger { TriggerTimeTicks = 638400000000000000 },
                },
            };

            var parsed = OrderExecReport.Parser.ParseFrom(report.ToByteArray());

            Assert.Equal(report, parsed);
            Assert.Equal(OrderOptions.ImmediateOrCancel | OrderOptions.MaxVisibleAmount, parsed.OrderCopy.Options);
            Assert.Equal(new UtcTicks(638400000000000000), parsed.OrderCopy.OtoTrigger.TriggerTime);
            Assert.Contains("\"orderCopy\": { \"id\": \"17\"", parsed.ToString());
        }

        [Fact]
        public void AccountId_SplitsAtTheLastSeparator()
        {
            Assert.True(AccountId.TryUnpack(AccountId.Pack("trade.example/live", "100234"), out var account));
            Assert.Equal("trade.example/live", account.Server);
            Assert.Equal("100234", account.UserId);

            Assert.False(AccountId.TryUnpack("100234", out account));
            Assert.Null(account);
        }
    }
}
