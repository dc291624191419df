/*
 * Supplies one shared ITradeExecutor that accepts and discards every open, modify, close and
 * cancel request; the private constructor makes Instance the only instance.
 */
using ZalraVo.Algo.Core;
using ZalraVo.Algo.Domain;

namespace ZalraVo.Terminal.WPFNevronChart.AlgoIndicators.Providers
{
    internal class TradeExecutorStub : ITradeExecutor
    {
        internal readonly static TradeExecutorStub Instance = new TradeExecutorStub();

        private TradeExecutorStub()
        {
        }

        public void SendCancelOrder(CancelOrderRequest request)
        {
        }

        public void SendCloseOrder(CloseOrderRequest request)
        {
        }

        public void SendModifyOrder(ModifyOrderRequest request)
        {
        }

        public void SendOpenOrder(OpenOrderRequest request)
        {
        }
    }
}
