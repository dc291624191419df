/*
 * Callback that maps a symbol name to a double result.
 */
namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate double GetCloseBidCallBackHandler(string symbolName);
}
