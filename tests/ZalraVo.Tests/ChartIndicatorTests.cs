using Xunit;
using ZalraVo.Algo.Package;
using ZalraVo.Terminal.AlgoCommon.Extensions;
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
            // The mappings as AlgoAgent takes them from the engine.
            var mappings = new PackageStorage().Mappings.ToTerminal();

            var key = mappings.GetBarToDoubleMappingKeyByNameOrDefault(ChartPriceType.Average.GetBarToDoubleMappingName("High"));

            Assert.Equal("Average", key.PrimaryReduction.DescriptorId);
            Assert.Equal("High", mappings.GetBarToDoubleMappingInfo(key).DisplayName.GetSecondaryReductionName());
            Assert.Equal("Ask", mappings.GetBarToBarMappingKeyByNameOrDefault(ChartPriceType.Ask.GetBarToBarMappingName()).PrimaryReduction.DescriptorId);
        }
    }
}
