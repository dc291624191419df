/*
 * Base series contract: a name plus data refresh from a stock model or x and y sequences.
 */
using System.Collections;
using System.Collections.Generic;
using ZalraVo.Terminal.Common;

namespace ZalraVo.Terminal.WPFNevronChart.API
{
    public interface IMainSeries
    {
        string Name { get; set; }

        void Update(IStockChartDataModel stockDm);

        void Update(IEnumerable xData, IEnumerable yData);
    }
}
