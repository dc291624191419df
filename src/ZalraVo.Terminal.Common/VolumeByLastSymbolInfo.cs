/*
 * Tracks the time range of trade volumes already held for one symbol and works out what still
 * needs requesting. GetTimeRangeForRequestAndCorrectFromTo compares that range with a source
 * range, returns an anchor time and a negative bar count, then stores the source range.
 */
using System;

namespace ZalraVo.Terminal.Common
{
    public class VolumeByLastSymbolInfo
    {
        public string SymbolName { get; set; }
        public bool IsShowTradeVolumes { get; set; }
        public DateTime? From { get; set; }
        public DateTime? To { get; set; }

        /// <summary>
        /// Needs both a symbol name and trade volumes switched on.
        /// </summary>
        public bool CanRequest => !string.IsNullOrEmpty(SymbolName) && IsShowTradeVolumes;

        public VolumeByLastSymbolInfo()
        {
            Reset();
        }

        public void Reset()
        {
            SymbolName = string.Empty;
            IsShowTradeVolumes = false;
            From = null;
            To = null;
        }

        public void CorrectFromTo(DateTime minDate, DateTime maxDate)
        {
            // Keeps the earlier of From and minDate, and below it the later of To and maxDate.
            if (!From.HasValue || From > minDate)
                From = minDate;

            if (!To.HasValue || To < maxDate)
                To = maxDate;
        }

        public bool GetTimeRangeForRequestAndCorrectFromTo(BarPeriod period, DateTime sourceFrom, DateTime sourceTo, int sourceCount, out DateTime timePoint, out int count)
        {
            var needLoad = true;
            // With no stored range, or a source range wider on both sides, all sourceCount bars
            // are requested, anchored one bar past sourceTo.
            if (!From.HasValue || !To.HasValue || (sourceFrom < From && To < sourceTo))
            {
                timePoint = BarPerodOperations.DateAdd(period, sourceTo, 1);
                count = -sourceCount;
            }
            else if (sourceFrom < From)
            {
                // Only the gap before From is requested, anchored one bar earlier.
                timePoint = BarPerodOperations.DateAdd(period, From.Value, -1);
                count = -(int)BarPerodOperations.DateDiff(period, sourceFrom, From.Value);
            }
            else if (To < sourceTo)
            {
                timePoint = BarPerodOperations.DateAdd(period, sourceTo, 1);
                count = -(int)BarPerodOperations.DateDiff(period, To.Value, sourceTo);
            }
            else
            {
                timePoint = sourceTo;
                count = 0;
                needLoad = false;
            }

            // The stored range becomes the source range even when nothing is loaded.
            From = sourceFrom;
            To = sourceTo;

            return needLoad;
        }
    }
}
