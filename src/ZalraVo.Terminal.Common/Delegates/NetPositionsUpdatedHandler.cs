/*
 * Handler taking one NetPositionsUpdatedEventArgs object and returning nothing.
 */
namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void NetPositionsUpdatedHandler(NetPositionsUpdatedEventArgs e);
}
