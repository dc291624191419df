/*
 * Helpers that update a single EasyBar in place: they fold a tick price into a bar, overwrite its
 * prices and volume from another bar, copy a companion bar's volume into TradeVolume, and check
 * whether the bar's tick-based Time falls on a given UTC date.
 */
using System;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Extensions
{
    public static class BarExtensions
    {
        /// <summary>
        /// Widens High or Low to reach price, then sets Close to it. vol is added only when
        /// positive, so the default -1 leaves Volume unchanged. Example: High 10, Low 8 and price
        /// 11 give High 11 and Close 11.
        /// </summary>
        public static EasyBar UpdatedBar(this EasyBar bar, double price, double vol = -1)
        {
            if (bar.High < price)
            {
                bar.High = price;
            }
            else if (bar.Low > price)
            {
                bar.Low = price;
            }

            if (bar.Close != price)
            {
                bar.Close = price;
            }

            if (vol > 0)
            {
                bar.Volume += vol;
            }

            return bar;
        }

        public static void UpdatedBarWithBar(this EasyBar bar, EasyBar newBar)
        {
            if (newBar == null)
            {
                return;
            }

            // Time and TradeVolume are not copied. Only the four prices and Volume are
            // overwritten.
            bar.High = newBar.High;
            bar.Low = newBar.Low;
            bar.Open = newBar.Open;
            bar.Close = newBar.Close;
            bar.Volume = newBar.Volume;
        }

        public static EasyBar UpdateTradeVolume(this EasyBar bar, EasyBar bar_L)
        {
            if (bar.TradeVolume != bar_L.Volume)
            {
                // The other bar's Volume becomes this bar's TradeVolume.
                bar.TradeVolume = bar_L.Volume;
            }

            return bar;
        }

        public static bool IsTodayBar(this EasyBar bar, DateTime utcNow)
        {
            if (bar == null)
            {
                return false;
            }

            // Time holds DateTime ticks, and only the calendar date is compared with utcNow.
            DateTime barDateTime = new(bar.Time);

            return utcNow.Date == barDateTime.Date;
        }
    }
}
