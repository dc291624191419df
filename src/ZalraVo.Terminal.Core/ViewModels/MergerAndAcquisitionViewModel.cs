/*
 * Wraps one merger or acquisition event for list and detail display, reading every value from the
 * model. It adds formatted date and price text, a localized title and tab header, and a
 * tab-separated line for copying. Whether the event is still upcoming is decided by the model
 * against the current time each time that property is read.
 */
using System;
using System.Text;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Core.Interfaces;
using ZalraVo.Terminal.Misc.ViewModels;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.Core.ViewModels
{
    public class MergerAndAcquisitionViewModel : ViewModelBase<MergerAndAcquisition>, IClipboardSupportable, IHeader
    {
        public MergerAndAcquisitionViewModel(MergerAndAcquisition model)
            : base(model)
        {
        }

        public DateTime? AnnounceDate => Model.AnnounceDate;

        /// <summary>
        /// A missing date gives null rather than an empty string. StringBuilder.Append skips a null
        /// string, so the clipboard field stays blank.
        /// </summary>
        public string AnnounceDateAsString => AnnounceDate == null ? null : AnnounceDate.Value.ToString(TimeCommon.DateTimeOutputFormat);

        public string EventId => Model.EventId;

        public string ActionType => Model.ActionType;

        public string ActionStatus => Model.ActionStatus;

        public string AcquirerSymbolName => Model.AcquirerSymbol?.DisplayName;

        public string AcquirerUniqueSymbolName => Model.AcquirerSymbol?.UniqueName;

        public string AcquirerSymbolMarginCurrency => Model.AcquirerSymbol?.MarginCurrency;

        public string AcquirerSymbolProfitCurrency => Model.AcquirerSymbol?.ProfitCurrency;

        public string TargetSymbolName => Model.TargetSymbol?.DisplayName;

        public string TargetUniqueSymbolName => Model.TargetSymbol?.UniqueName;

        public string TargetSymbolMarginCurrency => Model.TargetSymbol?.MarginCurrency;

        public string TargetSymbolProfitCurrency => Model.TargetSymbol?.ProfitCurrency;

        public DateTime? CloseDate => Model.CloseDate;

        public string CloseDateAsString => CloseDate == null ? null : CloseDate.Value.ToString(TimeCommon.DateTimeOutputFormat);

        public DateTime? Updated => Model.Updated;

        public string UpdatedAsString => Updated == null ? null : Updated.Value.ToString(TimeCommon.DateTimeOutputFormat);

        public double? PurchasePricePerShare => Model.PurchasePricePerShare;

        /// <summary>
        /// Decimal places come from the currency's precision; for example, precision 2 turns 12.5
        /// into "12.50", and the invariant culture keeps a dot separator. PricePerShareCurrency is
        /// read without a null check here and in the two properties below, so the model must supply
        /// a currency object.
        /// </summary>
        public string PurchasePricePerShareAsString => PurchasePricePerShare == null ? string.Empty : ((double)PurchasePricePerShare).ToString($"F{Model.PricePerShareCurrency.Precision}", System.Globalization.CultureInfo.InvariantCulture);

        public string PricePerShareCurrency => Model.PricePerShareCurrency.Name;

        public bool IsPricePerShareCurrencyExist => !string.IsNullOrEmpty(Model.PricePerShareCurrency.Name);

        public string NewsReferences => Model.NewsReferences;

        /// <summary>
        /// Current time is taken in the time kind set in the trading configuration. The result can
        /// change between reads as time passes.
        /// </summary>
        public bool IsUpcoming => Model.IsUpcoming(TimeCommon.Now(Settings.Configs.Config.Instance.Trading.TradeTimeKind));

        /// <summary>
        /// A company id of zero is exposed as null, meaning no id; the same holds for
        /// TargetCompanyId.
        /// </summary>
        public long? AcquirerCompanyId => Model.AcquirerCompanyId == 0 ? null : Model.AcquirerCompanyId;

        public string AcquirerName => Model.AcquirerName;

        public long? TargetCompanyId => Model.TargetCompanyId == 0 ? null : Model.TargetCompanyId;

        public string TargetName => Model.TargetName;

        public string Key => Model.Key;

        public string Subkey => Model.Subkey;

        public string ActionNotes => Model.ActionNotes;

        /// <summary>
        /// A null symbol name renders as empty in the interpolated text, leaving only the
        /// separators. For example, a missing target symbol gives a title ending in "ABC - ".
        /// </summary>
        public string Title => $"{LocalizeDictionary.GetLocalizedString("Strings", "mergersAndAcquisitions")}: {AcquirerSymbolName} - {TargetSymbolName}";

        public string Header => $"{AcquirerSymbolName} - {TargetSymbolName}, {LocalizeDictionary.GetLocalizedString("Strings", "mergersAndAcquisitions")}";

        /// <summary>
        /// Writes ten tab-separated fields in a fixed order. The price field is the raw nullable
        /// number passed through Append(object), so it uses default number formatting in the
        /// current culture rather than the currency precision used by
        /// PurchasePricePerShareAsString. A null price leaves the field empty.
        /// </summary>
        public string ToClipboardString()
        {
            var output = new StringBuilder();
            output.Append(AnnounceDateAsString);
            output.Append("\t");
            output.Append(EventId);
            output.Append("\t");
            output.Append(ActionType);
            output.Append("\t");
            output.Append(ActionStatus);
            output.Append("\t");
            output.Append(AcquirerSymbolName);
            output.Append("\t");
            output.Append(TargetSymbolName);
            output.Append("\t");
            output.Append(CloseDateAsString);
            output.Append("\t");
            output.Append(PurchasePricePerShare);
            output.Append("\t");
            output.Append(PricePerShareCurrency);
            output.Append("\t");
            output.Append(NewsReferences);

            return output.ToString();
        }
    }
}
