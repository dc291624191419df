/*
 * Plain data carrier for one symbol entry: display and unique names, trading mode, session status,
 * status group id, group type and a portfolio flag.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.PagesCollection.ModelessNewOrder.Models
{
    public class SymbolItemModel
    {
        public string DisplayName { get; set; }
        public string UniqueName { get; set; }
        public TradingMode TradingMode { get; set; }
        public SymbolSessionStatus SessionStatus { get; set; }
        public string StatusGroupId { get; set; }
        public SymbolGroupType GroupType { get; set; }
        public bool IsPortfolioSymbol { get; set; }
    }
}
