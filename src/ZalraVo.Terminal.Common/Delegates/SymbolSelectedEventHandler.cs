/*
 * Handler with the sender-plus-args shape, taking SymbolNameEventArgs.
 */
namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void SymbolSelectedEventHandler(object sender, SymbolNameEventArgs e);
}
