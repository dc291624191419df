/*
 * Handler receiving two strings, a symbol and a parameter.
 */
namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void NewOrderPressedHandler(string symbol, string parameter);
}
