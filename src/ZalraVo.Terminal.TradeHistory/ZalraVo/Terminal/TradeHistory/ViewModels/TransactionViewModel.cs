/*
 * Defines an abstract base for transaction entries that exposes many virtual transaction values,
 * which concrete subclasses override as needed. A member that is not overridden returns its type's
 * default: null for strings, nullable numbers and Symbol, zero for plain numbers, and
 * DateTime.MinValue for dates. Clipboard text comes from ToClipboardString, which creates a buffer
 * and hands the content to each subclass's AppendToClipboardString.
 */
using System;
using System.Text;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Core.Interfaces;
using ZalraVo.Terminal.Misc.ViewModels;

namespace ZalraVo.Terminal.TradeHistory.ViewModels
{
    /// <summary>
    /// Being abstract, this class cannot be created directly, and every concrete subclass must
    /// implement AppendToClipboardString.
    /// </summary>
    public abstract class TransactionViewModel : ViewModelBase, IClipboardSupportable
    {
        protected TransactionViewModel()
        {
        }

        /// <summary>
        /// Subclasses write their own text into the builder they are given. ToClipboardString
        /// produces nothing beyond this, so an implementation that appends nothing yields an empty
        /// string.
        /// </summary>
        public abstract void AppendToClipboardString(StringBuilder sb);

        /// <summary>
        /// These getter-only auto-properties are never assigned, because the constructor is empty.
        /// Unless a subclass overrides one, it keeps its default value for the object's whole
        /// lifetime.
        /// </summary>
        public virtual string TradeTransactionId { get; }
        public virtual string OrderId { get; }
        public virtual string ParentId { get; }
        public virtual DateTime DateValue { get; }
        public virtual string Type { get; }
        public virtual string TrxType { get; }
        public virtual Symbol Symbol { get; }
        public virtual string SymbolUniqueName { get; }
        public virtual string SymbolDisplayName { get; }
        public virtual string SymbolDescription { get; }
        public virtual string SymbolIsin { get; }
        public virtual string MarginCurrency { get; }
        public virtual string ProfitCurrency { get; }
        public virtual decimal? RequestedVolumeDecimalValue { get; }
        public virtual decimal? RequestedPriceDecimalValue { get; }
        public virtual decimal? AmountDecimalValue { get; }
        public virtual decimal? PriceDecimalValue { get; }
        public virtual decimal? StopLossDecimalValue { get; }
        public virtual int ActionId { get; }
        public virtual decimal? TakeProfitDecimalValue { get; }
        public virtual DateTime PositionClosedValue { get; }
        public virtual decimal? PositionLastAmountDecimalValue { get; }
        public virtual decimal? PositionClosePriceDecimalValue { get; }
        public virtual decimal? PositionLeavesAmountDecimalValue { get; }
        public virtual decimal GrossPLDecimalValue { get; }
        public virtual string Commission { get; }
        public virtual decimal? CommissionDecimalValue { get; }
        public virtual double? FeeDiscount { get; }
        public virtual string FeeDiscountStr { get; }
        public virtual string Rebate { get; }
        public virtual decimal? RebateDecimalValue { get; }
        public virtual decimal? SwapDecimalValue { get; }
        public virtual decimal TaxDecimalValue { get; }
        public virtual decimal? FeeDecimalValue { get; }
        public virtual decimal ProfitDecimalValue { get; }
        public virtual decimal Asset1DecimalValue { get; }
        public virtual decimal Asset2DecimalValue { get; }
        public virtual decimal? PositionPriceDecimalValue { get; }
        public virtual decimal? PositionVolumeDecimalValue { get; }
        public virtual string PosRemainingSide { get; }
        public virtual string Comment { get; }
        public virtual int Precision { get; }
        public virtual string PriceFormat { get; }
        /// <summary>
        /// IsAlwaysVisible, SplitRatio and DividendGrossRate have setters, unlike most members
        /// here, so outside code can change them after construction.
        /// </summary>
        public virtual bool IsAlwaysVisible { get; set; }
        public virtual bool IsAsset2LogoVisible { get; }
        public virtual bool IsDividendTransaction { get; }
        public virtual string CommissionCurrency { get; }
        public virtual object ExpirationTime { get; }
        public virtual decimal? MaxVisibleVolumeDecimalValue { get; }
        public virtual decimal? LimitPriceDecimalValue { get; }
        public virtual double? Slippage { get; }
        public virtual double? SplitRatio { get; set; }
        public virtual double? DividendGrossRate { get; set; }


        /// <summary>
        /// The body is empty, so calling this on a subclass that does not override it leaves every
        /// value, including Symbol, unchanged.
        /// </summary>
        public virtual void UpdateSymbol(Symbol symbol)
        {

        }


        /// <summary>
        /// A new builder is created on each call, so repeated calls do not carry over text from
        /// earlier ones. The result is exactly what the subclass appended.
        /// </summary>
        public string ToClipboardString()
        {
            StringBuilder sb = new StringBuilder();
            AppendToClipboardString(sb);

            return sb.ToString();
        }

    }
}
