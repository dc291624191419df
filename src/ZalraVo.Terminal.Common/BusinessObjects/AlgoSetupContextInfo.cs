/*
 * Default timeframe, symbol and mapping given as setup context; plain settable properties with no
 * checks.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class AlgoSetupContextInfo
    {
        public AlgoTimeframe DefaultTimeFrame { get; set; }

        public AlgoSymbolConfig DefaultSymbol { get; set; }

        public AlgoMappingKey DefaultMapping { get; set; }
    }
}
