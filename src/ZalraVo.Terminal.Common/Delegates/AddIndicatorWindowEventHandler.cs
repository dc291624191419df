/*
 * Handler taking AddIndicatorWindowEventArgs when an indicator window is added.
 */
namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void AddIndicatorWindowEventHandler(AddIndicatorWindowEventArgs e);
}
