/*
 * Holds an algo account's id, its symbol configs and one default symbol config.
 */
using System.Collections.Generic;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class AlgoAccountMetadataInfo
    {
        public string AccountId { get; set; }

        public List<AlgoSymbolConfig> Symbols { get; set; }

        public AlgoSymbolConfig DefaultSymbol { get; set; }
    }
}
