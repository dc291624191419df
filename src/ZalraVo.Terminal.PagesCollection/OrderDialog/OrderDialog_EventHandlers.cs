/*
 * Delegate shapes for order dialog clicks and for changes to single order parameters: the whole
 * order with its symbol, type and side, the prices, the expiration time and the slippage. The
 * slippage type is nullable, so null is a valid argument.
 */
using System;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.PagesCollection.OrderDialog
{
    public delegate void OrdersDialogClickHandler(ButtonClickType clickType);
    public delegate void OrdersDialogClickHandler2(ButtonClickType2 clickType);

    public delegate void OrderParametersChangedHandler(Order order, Symbol Symbol);
    public delegate void OrderParameterTypeSideChangedHandler(OrderType type, OrderSide side);
    public delegate void OrderParameterPriceChangedHandler(decimal price);
    public delegate void OrderParameterStopLoseChangedHandler(decimal price);
    public delegate void OrderParameterTakeProfitChangedHandler(decimal price);
    public delegate void OrderParameterExpirationDateTimeChangedHandler(DateTime price);
    public delegate void OrderSlippageChangedHandler(decimal? slippage);
}
