/*
 * Handler taking AlertEventArgs when an alert is modified.
 */
namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void AlertModifyHandler(AlertEventArgs e);
}
