/*
 * Lists the states an execution report can carry for new orders, market orders, positions and
 * pending orders, each with an explicit number.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum ExecutionReportStatus
    {
        /// <summary>
        /// Unknown is 0, the value an uninitialized field of this type holds.
        /// </summary>
        Unknown = 0,
        NewOrderRejected = 1,
        NewOrderVerified = 2,
        MarketOrderAccepted = 3,
        MarketOrderFilledPartially = 4,
        PositionDone = 5,
        PositionExecuting = 6,
        PositionRejected = 7,
        PositionModifying = 8,
        PositionModified = 9,
        PositionModifyingRejected = 10,
        PositionClosing = 11,
        PositionClosed = 12,
        /// <summary>
        /// There are two partial-close members: this one names the remaining volume, and the next
        /// one (14) does not.
        /// </summary>
        PositionClosedPartialyRemainingVolume = 13,
        PositionClosedPartialy = 14,
        PositionClosingRejected = 15,
        PositionCanceling = 16,
        PositionCanceled = 17,
        PositionChargedSwap = 18,
        PositionSplit = 19,
        PendingOrderSplit = 20,
        PendingOrderPlaced = 21,
        PendingOrderExecuting = 22,
        PendingOrderTriggered = 23,
        PendingOrderTriggeredPartialy = 24,
        PendingOrderModifying = 25,
        PendingOrderModified = 26,
        PendingOrderModifyingRejected = 27,
        PendingOrderCanceling = 28,
        PendingOrderCanceled = 29,
        PendingOrderExpired = 30,
        PendingOrderActivated = 31,
        /// <summary>
        /// Numbering jumps from 31 to 35 here and continues with gaps (36, 38, 43, 45, 47, 51 to
        /// 55), so a range check against 0 to 31 would miss these members.
        /// </summary>
        ExecutionReportStatus_Cancel = 35,
        ExecutionReportStatus_CancelRejected = 36,
        ExecutionReportStatus_DoneForDay = 38,
        ExecutionReportStatus_Pending = 43,
        ExecutionReportStatus_PendingNew = 45,
        ExecutionReportStatus_Post = 47,
        ExecutionReportStatus_Restated = 51,
        ExecutionReportStatus_Stopped = 52,
        ExecutionReportStatus_Suspended = 53,
        ExecutionReportStatus_Untriggered = 54,
        ExecutionReportStatus_Zero = 55,
    }
}
