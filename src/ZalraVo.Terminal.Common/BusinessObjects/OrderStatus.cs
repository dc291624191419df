namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// None is -1 so zero stays New.
    /// </summary>
    public enum OrderStatus
    {
        None = -1,
        New = 0, //order is new
        Calculated = 1, //order has been received and validated by the server; applied to pending orders
        Filled = 2, //order has been completely filled
        PartiallyFilled = 3, //order has been partially filled
        Canceled = 4, //order has been canceled
        PendingCancel = 5, //order is pending cancellation request
        Rejected = 6, //order has been rejected 
        Expired = 7, //order has expired
        PendingReplace = 8, //order is pending replacement request
        Done = 9, //market order has been done
        PendingClose = 10, //position is pending close request
        Activated = 11, //pending order has been activated
        Executing = 12, //order or position is going to be changed
        DoneForDay = 14,
        GtcRenewed = 15,
        PendingNew = 19,
        Stopped = 22,
    }
}
