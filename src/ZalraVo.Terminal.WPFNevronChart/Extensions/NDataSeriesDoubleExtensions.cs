/*
 * Fills a Nevron double series from any sequence. A typed sequence of doubles is handled here by
 * clearing the series and appending each value. Any other sequence is passed to the series' own
 * FillFromEnumerable.
 */
using System.Collections;
using System.Collections.Generic;

namespace ZalraVo.Terminal.WPFNevronChart.Extensions
{
    public static class NDataSeriesDoubleExtensions
    {

        public static void FillDoubleSeriesFromEnumerable(this Nevron.Chart.NDataSeriesDouble series, IEnumerable values)
        {
            IEnumerable<double> dvalues = values as IEnumerable<double>;
            if (dvalues != null)
            {
                series.Clear();
                foreach (double val in dvalues)
                {
                    series.Add(val);
                }
                return;
            }
            series.FillFromEnumerable(values);
        }
    }
}
