/*
 * Handler taking one ProgressLoadingDataEventArgs object and returning nothing.
 */
namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void ProgressLoadingDataHandler(ProgressLoadingDataEventArgs e);
}
