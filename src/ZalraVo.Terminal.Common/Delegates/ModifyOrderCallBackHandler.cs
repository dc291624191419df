/*
 * Callback taking one Order object and returning nothing.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void ModifyOrderCallBackHandler(Order order);
}
