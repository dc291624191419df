/*
 * Signature for a callback that returns a symbol's high and low values.
 */
namespace ZalraVo.Terminal.PagesCollection.ModelessNewOrder.Views
{
    public delegate void GetSymbolHighLowCallBackHandler(string symbolName, out double high, out double low);
}
