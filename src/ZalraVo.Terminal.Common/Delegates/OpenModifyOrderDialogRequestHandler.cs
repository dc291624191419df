/*
 * Handler taking an Order and an isSelectLinkOcoTab flag, returning nothing.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void OpenModifyOrderDialogRequestHandler(Order order, bool isSelectLinkOcoTab);
}
