/*
 * Holds a calculated snapshot of an account: money totals, plus lookup tables of orders by id, net
 * positions by symbol and assets by currency. The Set methods replace a table from a sequence, and
 * the Get methods return null for a missing table or key instead of throwing. SetAssetsCurrencies
 * runs after SetAssets and fills display metadata into the assets already stored. The two check
 * methods answer trading questions from the asset table.
 */
using System.Collections.Generic;
using System.Linq;
using ZalraVo.Terminal.Common.Extensions;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class AccountState
	{
		public bool IsCalculatedSuccessfully { get; set; }
		public double Balance { get; set; }
		public double Equity { get; set; }
		public double Margin { get; set; }
		public double FreeMargin { get; set; }
		public double MarginLevel { get; set; }
		public double Commission { get; set; }
		public double Rebate { get; set; }
		public double Swap { get; set; }
		public double Profit { get; set; }
		public string DepoCurrencyName { get; set; }
		public int DepoCurrencyPrecision { get; set; }
		/// <summary>
		/// Sums the four result parts: commission -2, swap -1, rebate 0.5 and profit 10 give 7.5.
		/// </summary>
		public double NetPL => Commission + Swap + Rebate + Profit;
		public string CashBalanceCurrency { get; set; }
		public decimal? UsedOverdraft { get; set; }
		public Dictionary<long, AccountStateOrder> Orders { get; private set; }
		public Dictionary<string, AccountStatePosition> NetPositions { get; private set; }
		public Dictionary<string, Asset> Assets { get; private set; }

		/// <summary>
		/// A null sequence leaves the current table in place. ToDictionary throws if two orders
		/// share an OrderId.
		/// </summary>
		public void SetOrders(IEnumerable<AccountStateOrder> orders)
		{
			if (orders != null)
				Orders = orders.ToDictionary(o => o.OrderId);
		}

		public AccountStateOrder GetOrder(long orderId)
		{
			if (Orders == null || !Orders.ContainsKey(orderId))
				return null;

			return Orders[orderId];
		}

		/// <summary>
		/// Skips null entries and entries with no symbol name. Dictionary.Add throws on a duplicate
		/// symbol name, and in that case the table is not replaced.
		/// </summary>
		public void SetNetPositions(IEnumerable<AccountStatePosition> netPositions)
		{
			if (netPositions != null)
			{
				var netPositionsDictionary = new Dictionary<string, AccountStatePosition>();

				foreach (var netPosition in netPositions)
				{
					if (netPosition != null && !string.IsNullOrEmpty(netPosition.UniqueSymbolName))
						netPositionsDictionary.Add(netPosition.UniqueSymbolName, netPosition);
				}

				NetPositions = netPositionsDictionary;
			}
		}

		public AccountStatePosition GetNetPosition(string symbol)
		{
			if (NetPositions == null || !NetPositions.ContainsKey(symbol))
				return null;

			return NetPositions[symbol];
		}

		/// <summary>
		/// Keys the table by each asset's Currency, so a repeated currency throws.
		/// </summary>
		public void SetAssets(IEnumerable<Asset> assets)
		{
			Assets = assets.ToDictionary(a => a.Currency);
		}

		/// <summary>
		/// A currency found in the map supplies its precision, sort order, description and types.
		/// Otherwise the asset falls back to the default precision for its code, sort order 1, its
		/// own code as description, and the default currency type.
		/// </summary>
		public void SetAssetsCurrencies(Dictionary<string, Currency> currencies)
		{
			if (Assets != null)
            {
				foreach (var asset in Assets)
                {
					Currency currency;

					if (currencies != null && currencies.TryGetValue(asset.Key, out currency))
                    {
						asset.Value.CurrencyPrecision = currency.Precision;
						asset.Value.CurrencySortOrder = currency.SortOrder;
						asset.Value.CurrencyDescription = currency.Description;
						asset.Value.CurrencyType = currency.TypeId;
						asset.Value.MappedCurrencyType = currency.MappedTypeId;
					}
					else
                    {
						asset.Value.CurrencyPrecision = Currency.GetDefaultPrecisionByCurrency(asset.Key);
						asset.Value.CurrencySortOrder = 1;
						asset.Value.CurrencyDescription = asset.Key;
						asset.Value.CurrencyType = CurrencyTypeRelatedExtensions.DefaultCurrencyType;
						asset.Value.MappedCurrencyType = CurrencyTypeRelatedExtensions.DefaultCurrencyType;
					}
                }
            }
        }

		public Asset GetAsset(string asset)
		{
			if (Assets == null || !Assets.ContainsKey(asset))
				return null;

			return Assets[asset];
		}

		/// <summary>
		/// Zeroes the totals and empties the tables while keeping the same dictionary instances.
		/// The currency name, precision and calculation flag stay as they are.
		/// </summary>
		public void Reset()
		{
			Balance = 0;
			Equity = 0;
			Margin = 0;
			FreeMargin = 0;
			MarginLevel = 0;
			Commission = 0;
			Rebate = 0;
			Swap = 0;
			Profit = 0;
			Orders?.Clear();
			NetPositions?.Clear();
			if (Assets?.Count > 0)
				Assets.Clear();
		}

		public override string ToString()
		{
			return string.Format("Balance={0} {1}, Equity={2}, Margin={3}, FreeMargin={4}, MarginLevel={5}, Commission={6}, Rebate={7}, Swap={8}, Profit = {9}",
				Balance, DepoCurrencyName, Equity, Margin, FreeMargin, MarginLevel, Commission, Rebate, Swap, Profit);
		}

		/// <summary>
		/// Non-cash accounts always pass. Cash accounts pass when overdraft is enabled, or else
		/// when at least one asset has a Volume above zero.
		/// </summary>
		public bool IsPositiveBalance(bool isCashAccount, bool isOverdraftEnabled)
        {
			var result = false;

			if (isCashAccount)
            {
				if (isOverdraftEnabled)
					result = true;

				else if (Assets != null)
                {
					if (Assets.Any(asset => asset.Value.Volume > 0))
						result = true;
				}
            }
			else
				result = true;

			return result;
        }

		/// <summary>
		/// A buy spends the profit currency, so 2 units at price 1.5 need 3 available. A sell
		/// spends the margin currency and needs the volume itself. The first asset in that currency
		/// decides the answer, and no matching asset gives false.
		/// </summary>
		public bool IsAssetExistOrEnoughMoney(Symbol symbol, OrderSide orderSide, decimal price, decimal volume)
        {
			if (Assets == null)
				return false;

			string currency;
			decimal volumeToCheck;

			if (orderSide == OrderSide.Buy)
			{
				currency = symbol.ProfitCurrency;
				volumeToCheck = volume * price;
			}
			else
			{
				currency = symbol.MarginCurrency;
				volumeToCheck = volume;
			}

			foreach (var asset in Assets)
			{
				if (asset.Value.Currency == currency)
					return (decimal)asset.Value.AvailableVolume >= volumeToCheck;
			}

			return false;
        }

		/// <summary>
		/// Starts with empty tables and IsCalculatedSuccessfully false, for use before any
		/// calculation has run.
		/// </summary>
		public static AccountState CreateDefault()
        {
			return new AccountState
			{
				IsCalculatedSuccessfully = false,
				Assets  = new Dictionary<string, Asset>(),
				Orders = new Dictionary<long, AccountStateOrder>(),
				NetPositions = new Dictionary<string, AccountStatePosition>(),
			};
        }
    }

	public class AccountStateOrder
	{
		public long OrderId { get; set; }
		public decimal? Profit { get; set; }
		public decimal? Margin { get; set; }
		public decimal? BestBidPrice { get; set; }
		public decimal? BestAskPrice { get; set; }
	}

	public class AccountStatePosition
	{
		public string UniqueSymbolName { get; set; }
		public double? Profit { get; set; }
		public double? Margin { get; set; }
		public decimal? BestBidPrice { get; set; }
		public decimal? BestAskPrice { get; set; }
	}
}
