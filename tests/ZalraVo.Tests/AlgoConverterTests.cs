/*
 * Checks that the converters between the terminal's objects and the Algo server's protobuf
 * messages and engine types keep their fields in both directions. A plugin config is turned into a
 * server message, encoded to bytes and parsed back before it is converted again. A symbol goes to
 * the engine and back through ISymbolInfo, and accounts go to the engine by accounting type. A
 * symbol origin with no mapping must be refused. The tests share no state.
 */
using System;
using Xunit;
using ZalraVo.Algo.Domain;
using ZalraVo.Terminal.AlgoCommon.Extensions;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using AccountInfo = ZalraVo.Terminal.Common.BusinessObjects.AccountInfo;
using PublicApi = ZalraVo.Algo.Server.PublicAPI;

namespace ZalraVo.Tests
{
    public class AlgoConverterTests
    {
        [Fact]
        public void PluginConfig_GoesToTheServerMessageAndBack()
        {
            var config = new AlgoPluginConfig
            {
                Key = new AlgoPluginKey { PackageId = "local/Bots.dll", DescriptorId = "Bots.Trend" },
                InstanceId = "Trend 1",
                Timeframe = AlgoTimeframe.D1,
                ModelTimeframe = AlgoTimeframe.M1,
                MainSymbol = new AlgoSymbolConfig { Name = "EURUSD", Origin = AlgoSymbolOrigin.Online },
                Permissions = new AlgoPluginPermissions { TradeAllowed = true },
            };

            var message = config.ToPluginConfig();
            // Encoding to bytes and parsing back checks that the fields survive the protobuf wire
            // format, not only an in-memory copy; the parsed message is then converted back to the
            // terminal type.
            var back = PublicApi.PluginConfig.Parser.ParseFrom(Google.Protobuf.MessageExtensions.ToByteArray(message)).ToAlgoPluginConfig();

            // D1 on the terminal side is expected as the server's plain D timeframe.
            Assert.Equal(PublicApi.Feed.Types.Timeframe.D, message.Timeframe);
            Assert.Equal(config.Key, back.Key);
            Assert.Equal(AlgoTimeframe.D1, back.Timeframe);
            Assert.Equal(AlgoSymbolOrigin.Online, back.MainSymbol.Origin);
            Assert.True(back.Permissions.TradeAllowed);
            Assert.Equal("Trend 1", back.InstanceId);
        }

        [Fact]
        public void SymbolOriginTheServerDoesNotKnow_IsRefused()
        {
            // An origin value the converter has no mapping for must throw ArgumentException
            // instead of passing through.
            Assert.Throws<ArgumentException>(() => ((AlgoSymbolOrigin)99).ToSymbolOrigin());
        }

        [Fact]
        public void Symbol_GoesToTheEngineAndBack_VolumesInLots()
        {
            var symbol = new Symbol
            {
                UniqueName = "XAUUSD",
                MarginCurrency = "XAU",
                ProfitCurrency = "USD",
                Precision = 2,
                ContractSize = 100,
                MinTradeVolume = 1,
                MaxTradeVolume = 50000,
                TradeAmountStep = 1,
                SlippageType = SlippageType.InPercent,
                CommissionType = ClientCommissionType.ByPip,
                MarginMode = MarginCalculationMode.Futures,
                SwapType = ClientSwapType.Points,
            };

            var info = symbol.ToAlgo();
            var back = ((ISymbolInfo)info).ToTerminal(new NoCurrencies());

            // With ContractSize 100, a minimum of 1 is expected as 1 / 100 = 0.01 lots in the
            // engine and as 1 again after the trip back; the third argument compares to 10 decimal
            // places.
            Assert.Equal(0.01, info.MinTradeVolume, 10);
            Assert.Equal(MarginInfo.Types.CalculationMode.Futures, info.Margin.Mode);
            Assert.Equal(SwapInfo.Types.Type.Points, info.Swap.Type);
            Assert.Equal("XAUUSD", back.UniqueName);
            Assert.Equal(1, back.MinTradeVolume, 10);
            Assert.Equal(50000, back.MaxTradeVolume, 10);
            Assert.Equal(SlippageType.InPercent, back.SlippageType);
            Assert.Equal(ClientCommissionType.ByPip, back.CommissionType);
            Assert.Equal(MarginCalculationMode.Futures, back.MarginMode);
            Assert.Equal(ClientSwapType.Points, back.SwapType);
        }

        [Fact]
        public void NetAccount_GoesToTheEngineWithItsBalance_CashAccountWithItsAssetsOnly()
        {
            var net = new AccountInfo { AccountingType = AccountingType.Net, Balance = 1000m, BalanceCurrency = "USD" }.ToAlgo();
            var cash = new AccountInfo { AccountingType = AccountingType.Cash, BalanceCurrency = "USD", Assets = new[] { new ClientAssetInfo { Currency = "BTC", Balance = 2 } } }.ToAlgo();

            // The net account's balance of 1000 becomes its only asset, while the cash account
            // gets just its BTC asset and no entry for its USD balance currency.
            Assert.Equal(1000, Assert.Single(net.Assets).Balance);
            Assert.Equal("BTC", Assert.Single(cash.Assets).Currency);
        }

        /// <summary>
        /// Returns null for every name, so the trip back finds no currency and the asserted fields
        /// must come through without one.
        /// </summary>
        private sealed class NoCurrencies : ICurrencyProvider
        {
            public Currency GetCurrencyOrNull(string currencyName) => null;
        }
    }
}
