/*
 * Maps terminal storage enums and objects to the storage API's types and back. Enum mappings fall
 * back to a default for unknown values. History ranges are shifted from the configured trade time
 * kind to UTC. Symbol and series-key conversions return null for null input.
 */
using System;
using ZalraVo.Algo.Domain;
using static ZalraVo.Algo.Domain.Feed.Types;
using static ZalraVo.Algo.Domain.SymbolConfig.Types;
using ZalraVo.Terminal.AlgoCommon.Extensions;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Interfaces.FeedStorage;
using ZalraVo.Terminal.Settings.Configs;
using FolderOptions = ZalraVo.Terminal.Common.BusinessObjects.FeedStorageFolderOptions;
using FileExtensions = ZalraVo.Terminal.Common.BusinessObjects.StorageSeriesFileExtensionsOptions;
using AlgoFileExtensions = ZalraVo.FeedStorage.Api.SeriesFileExtensionsOptions;
using AlgoFolderOptions = ZalraVo.FeedStorage.Api.StorageFolderOptions;

namespace ZalraVo.Terminal.FeedStorage.Extensions
{
    internal static class Converter
    {
        /// <summary>
        /// Values outside the three known options fall back to YearMonth, the same as the explicit
        /// YearMonth case.
        /// </summary>
        public static AlgoFolderOptions ToAlgo(this FolderOptions options)
        {
            switch (options)
            {
                case FolderOptions.SingleFolder: return AlgoFolderOptions.SingleFolder;
                case FolderOptions.Year: return AlgoFolderOptions.Year;
                case FolderOptions.YearMonth: return AlgoFolderOptions.YearMonth;
                default: return AlgoFolderOptions.YearMonth;
            }
        }

        /// <summary>
        /// Anything other than Txt, including unknown values, maps to Csv.
        /// </summary>
        public static AlgoFileExtensions ToAlgo(this FileExtensions options)
        {
            switch (options)
            {
                case FileExtensions.Csv: return AlgoFileExtensions.Csv;
                case FileExtensions.Txt: return AlgoFileExtensions.Txt;
                default: return AlgoFileExtensions.Csv;
            }
        }

        /// <summary>
        /// A null info gives (null, null). Each end that is present is converted from the trade
        /// time kind to UTC on its own, so one side can stay null while the other has a value.
        /// </summary>
        public static (DateTime?, DateTime?) ToAlgo(this HistoryInfo info)
        {
            var from = info?.AvailableFrom;
            if (from != null)
            {
                @from = TimeCommon.TimeKindToUtc(@from.Value, Config.Instance.Trading.TradeTimeKind);
            }

            var to = info?.AvailableTo;
            if (to != null)
            {
                to = TimeCommon.TimeKindToUtc(to.Value, Config.Instance.Trading.TradeTimeKind);
            }

            return (@from, to);
        }

        /// <summary>
        /// For the Online origin, the provider's symbol with the same name is preferred. If there
        /// is none, or for any other origin, the symbol is converted from the given info using the
        /// currency provider.
        /// </summary>
        public static Symbol GetOnlineSymbolOrConvert(this ISymbolInfo si, SymbolOrigin origin, ISymbolProvider symbolProvider, ICurrencyProvider currencyProvider)
        {
            if (si == null)
            {
                return null;
            }

            if (origin == SymbolOrigin.Online && si != null)
            {
                var onlineSymbol = symbolProvider.GetSymbolOrNull(si.Name);
                if (onlineSymbol != null)
                {
                    return onlineSymbol;
                }
            }

            return si.ToTerminal(currencyProvider);
        }

        /// <summary>
        /// Each part of the key is converted separately; a missing market side stays null rather
        /// than taking a default.
        /// </summary>
        public static IFeedSeriesKey ToTerminal(this ZalraVo.FeedStorage.Api.ISeriesKey seriesKey)
        {
            if (seriesKey == null)
            {
                return null;
            }
            string symbol = seriesKey.Symbol;
            AlgoTimeframe timeFrame = seriesKey.TimeFrame.ToTerminal();
            PriceType? marketSide = seriesKey.MarketSide != null ? seriesKey.MarketSide.Value.ToTerminal() : (PriceType?)null;
            AlgoSymbolOrigin algoOrigin = seriesKey.Origin.ToTerminal();
            return new FeedSeriesKey(symbol, timeFrame, marketSide, algoOrigin);
        }
    }
}
