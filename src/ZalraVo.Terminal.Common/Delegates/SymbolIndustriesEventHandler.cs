/*
 * Handler receiving two flags, isExchangeUpdated and isIndustryUpdated, returning nothing.
 */
namespace ZalraVo.Terminal.Common.Delegates { 
    public delegate void SymbolIndustriesEventHandler(bool isExchangeUpdated, bool isIndustryUpdated);
}
