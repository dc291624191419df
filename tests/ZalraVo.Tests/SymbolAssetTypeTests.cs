/*
 * Checks that a symbol, given a currency provider, takes the asset type ids and the mapped asset
 * types of its margin and profit currencies, in that order, and that a share symbol then reports
 * its stock-related flags.
 */
using System.Collections.Generic;
using Xunit;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;

namespace ZalraVo.Tests
{
    public class SymbolAssetTypeTests
    {
        /// <summary>
        /// An in-memory provider keyed by currency name, where a null name yields null without a
        /// lookup.
        /// </summary>
        private class Currencies : ICurrencyProvider
        {
            private readonly Dictionary<string, Currency> _currencies = new Dictionary<string, Currency>();

            /// <summary>
            /// The mapped type is derived from the same type id, so each currency carries both
            /// forms that the symbol reads.
            /// </summary>
            public void Add(string name, string typeId) =>
                _currencies[name] = new Currency { Name = name, TypeId = typeId, MappedTypeId = typeId.GetMappedCurrencyType(true) };

            public Currency GetCurrencyOrNull(string currencyName) => currencyName == null ? null : _currencies.GetOrDefault(currencyName);
        }

        [Fact]
        public void InitCurrencies_TakesTheAssetTypesOfBothCurrencies()
        {
            var currencies = new Currencies();
            currencies.Add("AAPL", "Stocks US");
            currencies.Add("USD", "FIAT_USD");
            var symbol = new Symbol { MarginCurrency = "AAPL", ProfitCurrency = "USD", ISIN = "US0378331005" };

            symbol.InitCurrencies(currencies);

            Assert.Equal(new[] { "Stocks US", "FIAT_USD" }, symbol.AssetTypeGroups);
            Assert.Equal(new[] { "Share", "Fiat" }, symbol.MappedAssetTypeGroups);
            Assert.True(symbol.IsStock() && symbol.GetIsShowISIN() && !symbol.IsAsset2LogoRequired());
        }
    }
}
