/*
 * Handler taking one Split; SplitsEventHandler is the list form.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void SplitEventHandler(Split split);
}
