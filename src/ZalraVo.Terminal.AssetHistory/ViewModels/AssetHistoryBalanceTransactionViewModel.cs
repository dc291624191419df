/*
 * Turns a balance-type trade transaction into a row of the asset history grid, overriding the base
 * transaction view model. The reason and sign of the amount pick the type label. Dividends count
 * as symbol transactions: they show the symbol's name and description and keep the commission.
 * Other reasons show the transaction currency and use the signed amount as filled volume.
 * Clipboard export writes tab-separated label and value pairs.
 */
using System;
using System.Text;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.DataModel;
using StringsResources;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.AssetHistory.ViewModels
{
    internal class AssetHistoryBalanceTransactionViewModel : AssetHistoryTransactionViewModel
    {
        public AssetHistoryBalanceTransactionViewModel(TradeTransaction transaction, string assetHeader, int currencyPrecision)
            : base(transaction, assetHeader, currencyPrecision, false)
        {
        }

        public override string Side => "Balance";

        public override string Type
        {
            get
            {
                // The sign alone picks deposit or withdrawal, so a zero amount is labelled a
                // deposit.
                var common = _transaction.TransactionAmount >= 0 ? Strings.deposit : Strings.withdrawal;
                if (_transaction.Reason == TradeTransactionReason.TransferMoney)
                    return string.Format(Strings.fmtStrDepositType, common, Strings.fundsTransfer);

                // For splits the argument order is reversed, so the split label fills the first
                // slot and deposit or withdrawal the second.
                if (_transaction.Reason == TradeTransactionReason.Split)
                    return string.Format(Strings.fmtStrDepositType, Strings.split, common);

                if (_transaction.Reason == TradeTransactionReason.Dividend)
                    return string.Format(Strings.fmtStrDepositType, common, Strings.dividend);

                return common;
            }
        }

        /// <summary>
        /// If the transaction is null, the lifted comparison with null yields false, so the row
        /// reads as not a deposit.
        /// </summary>
        public bool IsDeposit => _transaction?.TransactionAmount >= 0;

        public bool IsSymbolTransaction => _transaction.Reason == TradeTransactionReason.Dividend;

        /// <summary>
        /// A dividend falls back to the raw SymbolName when no symbol object is set.
        /// </summary>
        public override string SymbolDisplayName => _transaction.Reason == TradeTransactionReason.Dividend ? _symbol?.DisplayName ?? _transaction.SymbolName : _transaction.TransactionCurrency;

        public override string SymbolDescription => _transaction.Reason == TradeTransactionReason.Dividend ? _symbol?.Description : _transaction.TransactionCurrencyDescription;

        public override string MarginCurrency => _symbol?.MarginCurrency;

        public override string ProfitCurrency => _symbol?.ProfitCurrency;

        public override decimal? RequestedVolumeDecimalValue => null;

        /// <summary>
        /// Dividends report no filled volume, while other rows convert the signed amount using
        /// CurrencyPrecision.
        /// </summary>
        public override decimal? VolumeFilledDecimalValue => _transaction.Reason == TradeTransactionReason.Dividend ? null : VolumeFilledValue.ToDecimalDigitsMoreOrEqualDefined(CurrencyPrecision);

        public override double VolumeFilledValue => _transaction.TransactionAmount;

        public override string Commission => _transaction.Reason == TradeTransactionReason.Dividend ? base.Commission : null;

        public override double? FeeDiscount => null;

        public override string FeeDiscountStr => string.Empty;

        /// <summary>
        /// Non-dividend rows always report the logo as visible, and dividends defer to the base
        /// rule.
        /// </summary>
        public override bool IsAsset2LogoVisible => !IsSymbolTransaction || base.IsAsset2LogoVisible;

        public override void AppendToClipboardString(StringBuilder sb)
        {
            // The header wording follows the lots setting, but the value written is the same
            // amount either way.
            var volumeFillerHeader = Config.Instance.Trading.IsVolumeInLots ? Strings.volumeFilled : Strings.amountFilled;

            sb.AppendFormat("{0}: {1}", Strings.order, OrderId);
            sb.AppendFormat("\t{0}: {1}", Strings.time, Date);
            sb.AppendFormat("\t{0}: {1}", Strings.type, Type);
            sb.AppendFormat("\t{0}: {1}", Strings.symbol, SymbolDisplayName);
            sb.AppendFormat("\t{0}: {1}", Strings.symbolDescription, SymbolDescription);
            sb.AppendFormat("\t{0}: {1}", volumeFillerHeader, VolumeFilledDecimalValue);
        }
    }
}
