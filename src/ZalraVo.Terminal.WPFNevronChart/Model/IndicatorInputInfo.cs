/*
 * Describes one indicator input: id, name, error code, the type name of its data series and the
 * chosen reduction. The two Is properties sort the input by exact comparison of type names.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    public class IndicatorInputInfo
    {
        public string Id { get; set; }
        public string Name{ get; set; }
        public AlgoPropertyErrorCode ErrorCode { get; set; }

        public string DataSeriesBaseType { get; set; }
        public string Reduction { get; set; }

        public bool IsBarToDoubleReduction
        {
            get
            {
                // Ordinal string comparison, so any other spelling or a null type counts as not a
                // double series.
                return DataSeriesBaseType == "System.Double";
            }
        }
        public bool IsBarToBarReduction
        {
            get
            {
                return DataSeriesBaseType == "ZalraVo.Algo.Api.Bar";
            }
        }

        /// <summary>
        /// Picks the reduction "Close" for double series and an empty string otherwise, including
        /// bar-to-bar and unknown types.
        /// </summary>
        public void InitDefault()
        {
            if (IsBarToDoubleReduction)
            {
                Reduction = "Close";
            }
            else
            {
                Reduction = string.Empty;
            }
        }
    }

}
