using System.Collections.Generic;
using Xunit;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.WPFNevronChart;

namespace ZalraVo.Tests
{
    /// <summary>
    /// A chart indicator's input is bound to the server mapping named after the chart's price type.
    /// </summary>
    public class ChartIndicatorTests
    {
        [Fact]
        public void InputMappingFollowsThePriceTypeAndReadsBackItsReduction()
        {
            var bidClose = new AlgoMappingKey(null, null);
            var averageClose = new AlgoMappingKey(null, new AlgoReductionKey());
            var mappings = new AlgoMappingCollectionInfo
            {
                BarToDoubleMappings = new List<AlgoMappingInfo> { new AlgoMappingInfo("Bid.Close", bidClose), new AlgoMappingInfo("Average.Close", averageClose) },
                DefaultBarToDoubleMapping = new AlgoMappingInfo("Bid.Close", bidClose),
            };

            var key = mappings.GetBarToDoubleMappingKeyByNameOrDefault(ChartPriceType.Typical.GetBarToDoubleMappingName("Close"));

            Assert.Same(averageClose, key);
            Assert.Equal("Close", mappings.GetBarToDoubleMappingInfo(key).DisplayName.GetSecondaryReductionName());
        }
    }
}
