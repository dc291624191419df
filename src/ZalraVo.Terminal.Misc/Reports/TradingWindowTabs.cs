/*
 * Names the trading window's tabs and callback signatures for switching to a tab, returning a bool
 * result.
 */
namespace ZalraVo.Terminal.Misc.Reports
{
    public enum TradingWindowTabs
    {
        Assets, Orders, History, AssetsHistory, TriggerHistory, Alerts, AlgoServerAlerts, News
    }

    public delegate bool SelectOrdersOrAssetsTabCallBackHandler(bool isOrdersTab);
    public delegate bool SelectTradingWindowTabCallBackHandler(TradingWindowTabs tradingWindowTab);
}
