/*
 * Names the requesting module; Unknown comes first, so it is the default value 0.
 */
namespace ZalraVo.Terminal.Common.Requests
{
	public enum ModuleNameEnum
	{
		Unknown,
		MarketWatch,
		NewOrderDialog,
		ModifyOrderDialog,
		SellMultipleAssetsDialog,
		TickChart,
		StockChart,
		AlgoIndicators,
		FdkCalculator,
		AlertManager,
		AlertEditorControl,
		TnS,
		Pulse,
		Orders,
		DefaultSubscription,
		OCT,
	}
}
