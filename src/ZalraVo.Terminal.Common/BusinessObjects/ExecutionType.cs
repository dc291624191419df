/*
 * Lists kinds of execution, with None at -1 below New at 0. The numbers skip from 12 to 15 and
 * then to 22.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum ExecutionType
    {
        None = -1,
        New = 0,
        Trade = 1,
        Expired = 2,
        Canceled = 3,
        PendingCancel = 4,
        Rejected = 5,
        Calculated = 6,
        PendingReplace = 7,
        Replace = 8,
        OrderStatus = 9,
        PendingClose = 10,
        Split = 11,
        ChargedSwap = 12,
        DoneForDay = 15,
        Stopped = 22,
    }
}
