/*
 * Handler receiving two BusinessObjects.Order instances and returning nothing.
 */
namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void TwoOrdersRequestHandler(BusinessObjects.Order order1, BusinessObjects.Order order2);
}
