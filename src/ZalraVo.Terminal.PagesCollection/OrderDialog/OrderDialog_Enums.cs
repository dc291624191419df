/*
 * Button identifiers for the order dialog. ButtonClickType covers the dialog, modify, delete,
 * reverse and OCO unlink actions, and ButtonClickType2 covers buy and sell buttons by order kind.
 * Values are implicit, so reordering members renumbers them.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.PagesCollection.OrderDialog
{
    public enum ButtonClickType
    {
        CancelButton,
        OkButton,
        PrintButton,
        CloseOrderButton,
        MarketModify,
        PendingModify,
        PendingDelete,
        PositionReverse,
        UnlinkOco,
        UnlinkOcoAndDelete
    }

    public enum ButtonClickType2
    {
        SellButton,
        BuyButton,
        BuyLimitButton,
        SellLimitButton,
        BuyStopButton,
        SellStopButton,
        BuyStopLimitButton,
        SellStopLimitButton
    }
}
