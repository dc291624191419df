/*
 * Converts calculator state snapshots into client-side account objects. ToAccountState copies the
 * nullable totals as plain values, using each type's default when a total is missing. It then maps
 * orders, positions and assets, pricing orders and positions against the snapshot's own quotes.
 * Last, it attaches currency metadata taken from the trading data. ToComplexRateType maps the
 * conversion rate type onto the calculator's subscription enum.
 */
using System.Collections.Generic;
using System.Linq;
using ZalraVo.FDK.Calculator;
using ZalraVo.FDK.Common;
using ZalraVo.FDK.Extended;
using ZalraVo.Terminal.BusinessAdapter.Fdk2;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using Asset = ZalraVo.Terminal.Common.BusinessObjects.Asset;
using ConversionRateSubscription = ZalraVo.FDK.Calculator.ConversionRateSubscription;


namespace ZalraVo.Terminal.BusinessAdapter.Fdk2
{
	internal static partial class Fdk2Converter
	{
		/// <summary>
		/// One static monitor shared by every ToAccountState call, so conversions run one at a time
		/// across all threads.
		/// </summary>
		private static object _accStateLocker = new object();

		public static AccountState ToAccountState(this StateInfo fi, TradingData tradingData)
		{
			lock (_accStateLocker)
			{
				// Without account info the deposit currency is an empty string, and that name is
				// then used for the precision lookup.
				var depoCurrency = tradingData?.AccountInfo == null ? string.Empty : tradingData.AccountInfo.BalanceCurrency;
				var state = new AccountState
				{
					IsCalculatedSuccessfully = fi.Status == AccountEntryStatus.Calculated,

					Balance = fi.Balance.GetValueOrDefault(),
					Equity = fi.Equity.GetValueOrDefault(),
					Margin = fi.Margin.GetValueOrDefault(),
					FreeMargin = fi.FreeMargin.GetValueOrDefault(),
					MarginLevel = fi.MarginLevel.GetValueOrDefault(),
					Commission = fi.Commission.GetValueOrDefault(),
					Rebate = fi.Rebate.GetValueOrDefault(),
					Swap = fi.Swap.GetValueOrDefault(),
					Profit = fi.Profit.GetValueOrDefault(),

					DepoCurrencyName = depoCurrency,
					DepoCurrencyPrecision = tradingData == null
						? Currency.GetDefaultPrecisionByCurrency(depoCurrency)
						: tradingData.GetPrecisionByCurrency(depoCurrency),
					CashBalanceCurrency = fi.CashBalanceCurrency,
					UsedOverdraft = fi.UsedOverdraft,
				};

				state.SetOrders(fi.TradeRecords.Select(tr => tr.ToClientAccountStateOrder(fi.Quotes)));
				state.SetNetPositions(fi.Positions.Select(pos => pos.ToClientAccountStatePosition(fi.Quotes)));
				
				// Assets are built after the state initializer so that they reuse its already
				// computed deposit precision.
				state.SetAssets(fi.Assets.Values.Select(a => a.ToClientAsset(state.DepoCurrencyPrecision)));

				// Any exception while attaching currencies is swallowed, and the state is still
				// returned without them.
				try
				{
					if (tradingData != null)
						lock (tradingData)
						{
							state.SetAssetsCurrencies(tradingData.Currencies);
						}
				}
				catch
				{
				}

				return state;
			}
		}

		public static Asset ToClientAsset(this FDK.Calculator.Asset asset, int depoCurrencyPrecision)
		{
			return new Asset
			{
				Currency = asset.Currency,
				DepositCurrency = asset.DepositCurrency.GetValueOrDefault(),
				DepoCurrencyPrecision = depoCurrencyPrecision,
				Rate = asset.Rate.GetValueOrDefault(),
				Volume = asset.Volume.GetValueOrDefault(),
				LockedVolume = asset.LockedVolume.GetValueOrDefault(),
			};
		}

		public static ConversionRateSubscription.ComplexRateType ToComplexRateType(this ConversionRateType type)
		{
			switch (type)
			{
				case ConversionRateType.Mid:
					return ConversionRateSubscription.ComplexRateType.Mid;
				case ConversionRateType.BidAsk:
					return ConversionRateSubscription.ComplexRateType.BidAsk;
				// Any value other than Mid or BidAsk falls back to Mid.
				default:
					return ConversionRateSubscription.ComplexRateType.Mid;
			}
		}
	}
}
