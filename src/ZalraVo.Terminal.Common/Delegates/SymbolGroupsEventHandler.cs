using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    /// <summary>
    /// Represents the method that will handle a symbol groups event
    /// </summary>
    /// <param name="e">The symbol groups event data</param>
    public delegate void SymbolGroupsEventHandler(SymbolGroupsEventArgs e);
}
