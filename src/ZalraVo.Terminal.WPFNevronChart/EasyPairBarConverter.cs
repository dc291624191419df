/*
 * Converts lists of paired ask/bid bars into chart BarData, picking one side per bar by chart
 * price type and converting it with the configured trade time kind. ConvertAll maps every bar, and
 * ConvertLast maps only the final one; both pick the side through the GetBar extension.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalraVo.Algo.Domain;
using ZalraVo.Terminal.AlgoCommon.Extensions;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.WPFNevronChart
{
    public static class EasyPairBarConverter
    {
        public static List<BarData> ConvertAll(IList<EasyPairBar> barSource, ChartPriceType priceType, BarPeriod barPeriod)
        {
            var result = new List<BarData>();
            // Any exception is logged and swallowed, so callers get the bars converted before the
            // failure, or an empty list, never a throw.
            try
            {
                if (barSource != null)
                {
                    // Read once per call and shared by every bar in the loop.
                    var tradeTimeKind = Config.Instance.Trading.TradeTimeKind;
                    for (int i = 0; i < barSource.Count; i++)
                    {
                        var algoBarData = barSource[i].GetBar(priceType).ToAlgo(barPeriod, tradeTimeKind);
                        result.Add(algoBarData);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.UI, $"EasyPairBarConverter::ConvertAll ---> Failed to convert bars source: {ex}");
            }
            return result;
        }

        public static BarData ConvertLast(IList<EasyPairBar> barSource, ChartPriceType priceType, BarPeriod barPeriod)
        {
            if (barSource != null)
            {
                var tradeTimeKind = Config.Instance.Trading.TradeTimeKind;
                // An empty list gives null here, so the method returns null.
                var lt = barSource.LastOrDefault();
                if (lt != null)
                    return lt.GetBar(priceType).ToAlgo(barPeriod, tradeTimeKind);
            }

            return null;
        }

        public static EasyBar GetBar(this EasyPairBar pairBar, ChartPriceType priceType)
        {
            // Every price type other than Ask selects the bid bar; a null pair gives null.
            return priceType == ChartPriceType.Ask ? pairBar?.AskBar : pairBar?.BidBar;
        }
    }
}
