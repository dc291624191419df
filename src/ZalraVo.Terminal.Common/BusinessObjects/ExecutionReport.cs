/*
 * Turns one execution event into a single status the terminal can act on, using the order's kind,
 * its Status and the event's ExecType. The Status property runs an ordered list of rules:
 * new-order rules first, then market-order, position and pending-order rules, then ExecType-only
 * rules, and finally Unknown. Every read of Status recomputes it from Order, so Order must be
 * filled in before Status is used. ToString builds a one-line text for diagnostics.
 * GetRejectReasonDescription builds the reject message a user sees, choosing between the server's
 * Text and a localized description of RejectReason.
 */
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Serialization;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// With DataContract on the class, the data contract serializer writes only members marked
    /// DataMember: ExecType, FilledAmount and Order. RejectReason, Balance, Assets, Text, RequestId
    /// and ClientOrderId are lost on a round trip through that serializer.
    /// </summary>
    [DataContract]
    public class ExecutionReport
    {
        [DataMember]
        public ExecutionType ExecType { get; set; }

        /// <summary>
        /// Nullable, so a report can carry no fill amount. Status never reads it.
        /// </summary>
        [DataMember]
        public decimal? FilledAmount { get; set; }

        /// <summary>
        /// Status and ToString both read this. Status dereferences it on its first rule.
        /// </summary>
        [DataMember]
        public Order Order { get; set; }

        public OrderRejectReason RejectReason { get; set; }

        public double? Balance { get; set; }

        public ClientAssetInfo[] Assets { get; set; }

        /// <summary>
        /// Used by GetRejectReasonDescription as the preferred message for Other and None, and as a
        /// fallback when the enum lookup fails. ToString also prints it.
        /// </summary>
        public string Text { get; set; }

        public string RequestId { get; set; }

        public string ClientOrderId { get; set; }

        /// <summary>
        /// Checks run top to bottom and the first match wins, so order matters where states
        /// overlap. Reads Order without a null check, so Order must be set before Status is read.
        /// </summary>
        public ExecutionReportStatus Status
        {
            // Nothing is cached. A change to Order or ExecType after one read gives a different
            // result on the next read.
            get
            {
                // New Order Rejected
                if (!Order.IsPosition && Order.Status == OrderStatus.Rejected && ExecType == ExecutionType.Rejected)
                {
                    // The two new-order rules exclude positions but not pending orders. A pending
                    // order with status New and ExecType New therefore returns NewOrderVerified
                    // before any pending rule is reached.
                    return ExecutionReportStatus.NewOrderRejected;
                }

                // New Order Verified
                if (!Order.IsPosition && Order.Status == OrderStatus.New && ExecType == ExecutionType.New)
                {
                    return ExecutionReportStatus.NewOrderVerified;
                }

                // Market Order Accepted
                if (Order.Type == OrderType.Market && Order.Status == OrderStatus.Filled && ExecType == ExecutionType.Trade)
                {
                    // The market rules do not exclude positions. A market-type position that is
                    // Filled with ExecType Trade returns MarketOrderAccepted here, not
                    // PositionClosed further down.
                    return ExecutionReportStatus.MarketOrderAccepted;
                }

                // Market Order Filled Partialy
                if (Order.Type == OrderType.Market && Order.Status == OrderStatus.PartiallyFilled && ExecType == ExecutionType.Trade)
                {
                    return ExecutionReportStatus.MarketOrderFilledPartially;
                }

                // Position Done
                if (Order.IsPosition && Order.Status == OrderStatus.Calculated && ExecType == ExecutionType.Calculated)
                {
                    // The position rules check both Order.Status and ExecType. The same ExecType
                    // gives different results by status: ExecType Calculated gives PositionDone
                    // when the order is Calculated and PositionExecuting when it is Executing.
                    return ExecutionReportStatus.PositionDone;
                }

                // Position Executing
                if (Order.IsPosition && Order.Status == OrderStatus.Executing && ExecType == ExecutionType.Calculated)
                {
                    return ExecutionReportStatus.PositionExecuting;
                }

                // Position Modifying
                if (Order.IsPosition && Order.Status == OrderStatus.PendingReplace && ExecType == ExecutionType.PendingReplace)
                {
                    return ExecutionReportStatus.PositionModifying;
                }

                // Position Modified
                if (Order.IsPosition && Order.Status == OrderStatus.Calculated && ExecType == ExecutionType.Replace)
                {
                    return ExecutionReportStatus.PositionModified;
                }

                // Position PositionModifyRejected 
                if (Order.IsPosition && Order.Status == OrderStatus.Calculated && ExecType == ExecutionType.Rejected)
                {
                    // A rejected change to a position (order still Calculated) and the rejection
                    // of the position itself (order Rejected) both return PositionRejected. Status
                    // alone cannot tell them apart.
                    return ExecutionReportStatus.PositionRejected;
                }

                // Position Rejected
                if (Order.IsPosition && Order.Status == OrderStatus.Rejected && ExecType == ExecutionType.Rejected)
                {
                    return ExecutionReportStatus.PositionRejected;
                }

                // Position ClosedPartialyRemainingVolume
                if (Order.IsPosition && Order.Status == OrderStatus.Calculated && ExecType == ExecutionType.Trade)
                {
                    // With ExecType Trade, a position's order status picks the result: Calculated
                    // gives PositionClosedPartialyRemainingVolume, PartiallyFilled gives
                    // PositionClosedPartialy, and Filled gives PositionClosed.
                    return ExecutionReportStatus.PositionClosedPartialyRemainingVolume;
                }

                // Position ClosedPartialy
                if (Order.IsPosition && Order.Status == OrderStatus.PartiallyFilled && ExecType == ExecutionType.Trade)
                {
                    return ExecutionReportStatus.PositionClosedPartialy;
                }

                // Position Closing
                if (Order.IsPosition && Order.Status == OrderStatus.PendingClose && ExecType == ExecutionType.PendingClose)
                {
                    return ExecutionReportStatus.PositionClosing;
                }

                // Position Closed
                if (Order.IsPosition && Order.Status == OrderStatus.Filled && ExecType == ExecutionType.Trade)
                {
                    return ExecutionReportStatus.PositionClosed;
                }

                // Position Canceling
                if (Order.IsPosition && Order.Status == OrderStatus.PendingCancel && ExecType == ExecutionType.PendingCancel)
                {
                    return ExecutionReportStatus.PositionCanceling;
                }

                // Position Canceled
                if (Order.IsPosition && Order.Status == OrderStatus.Canceled && ExecType == ExecutionType.Canceled)
                {
                    return ExecutionReportStatus.PositionCanceled;
                }

                // PositionSplit
                if (Order.IsPosition && ExecType == ExecutionType.Split)
                {
                    // Split and swap-charge rules match on ExecType alone, whatever the order
                    // status.
                    return ExecutionReportStatus.PositionSplit;
                }

                // PositionChargedSwap
                if (Order.IsPosition && ExecType == ExecutionType.ChargedSwap)
                {
                    return ExecutionReportStatus.PositionChargedSwap;
                }

                // PendingOrderPlaced
                if (Order.IsPending || Order.IsObd || Order.IsSecondOrderInOta)
                {
                    // Each pending block accepts an order flagged IsPending, IsObd or
                    // IsSecondOrderInOta. The inner check then pairs one order status with one
                    // ExecType.
                    if (Order.Status == OrderStatus.Calculated && ExecType == ExecutionType.Calculated)
                    {
                        return ExecutionReportStatus.PendingOrderPlaced;
                    }
                }

                // PendingOrderExecuting
                if (Order.IsPending || Order.IsObd || Order.IsSecondOrderInOta)
                {
                    if (Order.Status == OrderStatus.Executing && ExecType == ExecutionType.Calculated)
                    {
                        return ExecutionReportStatus.PendingOrderExecuting;
                    }
                }

                // PendingOrderTriggered
                if (Order.IsPending || Order.IsObd || Order.IsSecondOrderInOta)
                {   
                    if (Order.Status == OrderStatus.Filled && ExecType == ExecutionType.Trade)
                    {
                        return ExecutionReportStatus.PendingOrderTriggered;
                    }
                }

                // PendingOrderTriggeredPartialy
                if (Order.IsPending || Order.IsObd || Order.IsSecondOrderInOta)
                {
                    if (Order.Status == OrderStatus.PartiallyFilled && ExecType == ExecutionType.Trade)
                    {
                        return ExecutionReportStatus.PendingOrderTriggeredPartialy;
                    }
                }

                // PendingOrderTriggeredPartialy
                if (Order.IsPending || Order.IsObd || Order.IsSecondOrderInOta)
                {
                    // Calculated with Trade returns the same PendingOrderTriggeredPartialy as
                    // PartiallyFilled with Trade above. The position rules, by contrast, return
                    // two different values for these two cases.
                    if (Order.Status == OrderStatus.Calculated && ExecType == ExecutionType.Trade)
                    {
                        return ExecutionReportStatus.PendingOrderTriggeredPartialy;
                    }
                }

                // PendingOrderModifying
                if (Order.IsPending || Order.IsObd || Order.IsSecondOrderInOta)
                {
                    if (Order.Status == OrderStatus.PendingReplace && ExecType == ExecutionType.PendingReplace)
                    {
                        return ExecutionReportStatus.PendingOrderModifying;
                    }
                }

                // PendingOrderModified
                if (Order.IsPending || Order.IsObd || Order.IsSecondOrderInOta)
                {
                    if (Order.Status == OrderStatus.Calculated && ExecType == ExecutionType.Replace)
                    {
                        return ExecutionReportStatus.PendingOrderModified;
                    }
                }

                // PendingOrderModifyingRejected
                if (Order.IsPending || Order.IsObd || Order.IsSecondOrderInOta)
                {
                    if (Order.Status == OrderStatus.Calculated && ExecType == ExecutionType.Rejected)
                    {
                        return ExecutionReportStatus.PendingOrderModifyingRejected;
                    }
                }

                // PendingOrderCanceling
                if (Order.IsPending || Order.IsObd || Order.IsSecondOrderInOta)
                {
                    if (Order.Status == OrderStatus.PendingCancel && ExecType == ExecutionType.PendingCancel)
                    {
                        return ExecutionReportStatus.PendingOrderCanceling;
                    }
                }

                // PendingOrderCanceled
                if (Order.IsPending || Order.IsObd || Order.IsSecondOrderInOta)
                {
                    if (Order.Status == OrderStatus.Canceled && ExecType == ExecutionType.Canceled)
                    {
                        return ExecutionReportStatus.PendingOrderCanceled;
                    }
                }

                // PendingOrderExpired
                if (Order.IsPending || Order.IsObd || Order.IsSecondOrderInOta)
                {
                    if (Order.Status == OrderStatus.Expired && ExecType == ExecutionType.Expired)
                    {
                        return ExecutionReportStatus.PendingOrderExpired;
                    }
                }

                // PendingOrderActivated 
                if (Order.IsPending || Order.IsObd || Order.IsSecondOrderInOta)
                {
                    // Activated status counts only when it comes with ExecType Trade.
                    if (Order.Status == OrderStatus.Activated && ExecType == ExecutionType.Trade)
                    {
                        return ExecutionReportStatus.PendingOrderActivated;
                    }
                }

                // PendingOrderSplit
                if (Order.IsPending && ExecType == ExecutionType.Split)
                {
                    // Only IsPending qualifies here. An Obd or second-in-Ota order with ExecType
                    // Split matches none of the later rules and returns Unknown.
                    return ExecutionReportStatus.PendingOrderSplit;
                }

                // DoneForDay
                if (ExecType == ExecutionType.DoneForDay)
                {
                    // This rule and the Stopped rule match on ExecType alone and run after every
                    // order-specific rule. Any kind of order can end up here.
                    return ExecutionReportStatus.ExecutionReportStatus_DoneForDay;
                }

                // Stopped
                if (ExecType == ExecutionType.Stopped)
                {
                    return ExecutionReportStatus.ExecutionReportStatus_Stopped;
                }

                // Unknown
                return ExecutionReportStatus.Unknown;
            }
        }

        /// <summary>
        /// Braces are doubled in the format string so the order text appears wrapped in literal
        /// braces.
        /// </summary>
        public override string ToString()
        {
            // Enum values print by name. A null Text or Order prints as empty text, because
            // string.Format treats null arguments that way.
            return string.Format("ExecType = {0}, RejectReason = {1}, Text = {2}, Order = {{{3}}}",
                ExecType, RejectReason, Text, Order);
        }

        /// <summary>
        /// For Other or None, the server text is preferred over the enum description. One known
        /// text prefix is swapped for a localized string; any other text is shown as is.
        /// </summary>
        public static string GetRejectReasonDescription(ExecutionReport execReport)
        {
            // For any reason other than these two, Text is skipped at first and used only if the
            // description lookup below throws.
            if (execReport.RejectReason == OrderRejectReason.Other || execReport.RejectReason == OrderRejectReason.None)
            {
                if (!string.IsNullOrEmpty(execReport.Text))
                {
                    // This is a prefix match, so a message with a symbol name appended still maps
                    // to the single localized string, and the symbol part is not shown.
                    if (execReport.Text.StartsWith("Trade session is closed for symbol"))
                        return
                            LocalizeDictionary.GetLocalizedString("Strings", "tradeSessionIsClosedForSymbol", (CultureInfo)null);
                    // When Text is null or empty, the Other and None reasons fall through to the
                    // description lookup.
                    return execReport.Text;
                }
            }

            // The enum lookup can throw, for example when the value has no Description attribute;
            // the fallback is the server text, then the enum name.
            try
            {
                // The Description attribute's value is used as a resource key in the "Strings"
                // dictionary, not shown directly.
                var enumDescription = EnumHelper.GetAttributeOfType<DescriptionAttribute>(execReport.RejectReason).Description;
                // A null culture asks the localizer for its current culture.
                return LocalizeDictionary.GetLocalizedString("Strings", enumDescription, (CultureInfo)null);
            }
            catch
            {
                // This catch has no filter, so any exception from the attribute lookup or from
                // localization ends up here.
                if (!string.IsNullOrEmpty(execReport.Text))
                    return execReport.Text;
                // The last resort is the enum member's name. For example, a value with no usable
                // description and no Text returns its name as written in the enum.
                return execReport.RejectReason.ToString();
            }
        }
    }
}
