/*
 * Declares two callback signatures that look up a net position or an order by a long id.
 */
namespace ZalraVo.Terminal.DataModel.Components.AlertServiceManager
{
    public delegate Common.BusinessObjects.NetPosition GetNetPositionByIdCallBackDelegate(long id);
    public delegate Common.BusinessObjects.Order GetOrderByIdCallBackDelegate(long id);
}
