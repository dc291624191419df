/*
 * Presents IPO data in three layers. IpoViewModel wraps one IPO record: it treats zero prices and
 * returns as missing, formats prices, percentages, volumes and dates as text, and maps a numeric
 * rating to a localized label. IpoDetailsViewModel takes one IpoViewModel and builds localized
 * label/value rows for the values that are present. It passes those rows to a
 * ClipboardCollectionViewModel, which holds them and copies the selected ones to the system
 * clipboard. Labels are resolved when the rows are built, so a language change goes through
 * IpoDetailsViewModel.UpdateLanguage, which rebuilds them.
 */
using System;
using System.Collections.Generic;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Core.Interfaces;
using ZalraVo.Terminal.Misc.ViewModels;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.Core.ViewModels
{
    public class IpoViewModel : ViewModelBase<IpoV2>, IClipboardSupportable
    {
        public IpoViewModel(IpoV2 model)
            : base(model)
        {
        }

        /// <summary>
        /// The model's Symbol may be null. Each symbol-derived property then yields null, and
        /// IsSymbolExist becomes false.
        /// </summary>
        public string SymbolName => Model.Symbol?.DisplayName;

        public string SymbolUniqueName => Model.Symbol?.UniqueName;

        public string SymbolMarginCurrency => Model.Symbol?.MarginCurrency;

        public string SymbolProfitCurrency => Model.Symbol?.ProfitCurrency;

        public bool IsSymbolExist => !string.IsNullOrEmpty(SymbolName);

        public string CompanyName => Model.CompanyName;

        public string Market => Model.Exchange;

        public DateTime? OfferingDate => Model.OfferingDate;

        /// <summary>
        /// Date strings here are null rather than empty when the date is missing.
        /// StringBuilder.Append ignores a null string, so the clipboard field is simply blank.
        /// </summary>
        public string OfferingDateAsString => OfferingDate == null ? null : OfferingDate.Value.ToString(TimeCommon.DateTimeOutputFormat);

        /// <summary>
        /// A zero offer price is treated as not reported and becomes null. This blanks
        /// OfferPriceAsString and makes IpoDetailsViewModel skip the offer price row. The same
        /// zero-to-null rule applies to the range bounds, return, first-day close and current
        /// price.
        /// </summary>
        public double? OfferPrice => Model.OfferPrice == 0 ? null : Model.OfferPrice;

        public string OfferPriceAsString => FormatPriceAsString(OfferPrice);

        public double? PriceRangeHigh => Model.PriceRangeHigh == 0 ? null : Model.PriceRangeHigh;

        public string PriceRangeHighAsString => FormatPriceAsString(PriceRangeHigh);

        public double? PriceRangeLow => Model.PriceRangeLow == 0 ? null : Model.PriceRangeLow;

        public string PriceRangeLowAsString => FormatPriceAsString(PriceRangeLow);

        public double? Return => Model.Return == 0 ? null : Model.Return;

        /// <summary>
        /// Adds a trailing percent sign; a zero or missing return gives an empty string.
        /// </summary>
        public string ReturnAsString => FormatPercentAsString(Return);

        /// <summary>
        /// Shares and volume come from model helpers and are not zero-filtered here, so only a null
        /// from the helper hides their detail rows.
        /// </summary>
        public double? Shares => Model.GetSharesInMillions();

        public string SharesAsString => FormatVolume(Shares);

        public double? Volume => Model.GetVolumeInMillions();

        public string VolumeAsString => FormatVolume(Volume);

        public string Industry => Model.Industry;

        public string Status => Model.Status;

        public double? FirstDayClose => Model.FirstDayClose == 0 ? null : Model.FirstDayClose;

        public string FirstDayCloseAsString => FormatPriceAsString(FirstDayClose);

        public double? CurrentPrice => Model.CurrentPrice == 0 ? null : Model.CurrentPrice;

        public string CurrentPriceAsString => FormatPriceAsString(CurrentPrice);

        public DateTime? FiledDate => Model.FiledDate;

        public string FiledDateAsString => FiledDate == null ? null : FiledDate.Value.ToString(TimeCommon.DateTimeOutputFormat);

        public DateTime? LockupPeriod => Model.LockupPeriod;

        public string LockupPeriodAsString => LockupPeriod == null ? null : LockupPeriod.Value.ToString(TimeCommon.DateTimeOutputFormat);

        public DateTime? QuietPeriod => Model.QuietPeriod;

        public string QuietPeriodAsString => QuietPeriod == null ? null : QuietPeriod.Value.ToString(TimeCommon.DateTimeOutputFormat);

        public DateTime? Modified => Model.Modified;

        public string ModifiedAsString => Modified == null ? null : Modified.Value.ToString(TimeCommon.DateTimeOutputFormat);

        public string Managers => Model.Managers;

        /// <summary>
        /// Maps rating codes 0 through 5 to localized labels, looked up on every read so the text
        /// follows the current UI language. Any other code yields an empty string, which also drops
        /// the rating row from the details list.
        /// </summary>
        public string Rating
        {
            get
            {
                switch (Model.Rating)
                {
                    case 0:
                        return LocalizeDictionary.GetLocalizedString("Strings", "noRating");
                    case 1:
                        return LocalizeDictionary.GetLocalizedString("Strings", "flatRating");
                    case 2:
                        return LocalizeDictionary.GetLocalizedString("Strings", "okRating");
                    case 3:
                        return LocalizeDictionary.GetLocalizedString("Strings", "goodRating");
                    case 4:
                        return LocalizeDictionary.GetLocalizedString("Strings", "hotRating");
                    case 5:
                        return LocalizeDictionary.GetLocalizedString("Strings", "moonshotRating");
                }

                return string.Empty;
            }
        }

        public string DealType => Model.DealType;

        /// <summary>
        /// Builds one tab-separated line of ten fields in a fixed order: symbol, company, market,
        /// offering date, offer price, low, high, return, shares and volume. A missing value leaves
        /// an empty field between tabs, which keeps columns aligned when pasted.
        /// </summary>
        public string ToClipboardString()
        {
            var output = new System.Text.StringBuilder();
            output.Append(SymbolName);
            output.Append("\t");
            output.Append(CompanyName);
            output.Append("\t");
            output.Append(Market);
            output.Append("\t");
            output.Append(OfferingDateAsString);
            output.Append("\t");
            output.Append(OfferPriceAsString);
            output.Append("\t");
            output.Append(PriceRangeLowAsString);
            output.Append("\t");
            output.Append(PriceRangeHighAsString);
            output.Append("\t");
            output.Append(ReturnAsString);
            output.Append("\t");
            output.Append(SharesAsString);
            output.Append("\t");
            output.Append(VolumeAsString);

            return output.ToString();
        }

        /// <summary>
        /// Rating is the only property here whose text depends on the UI language, so it alone is
        /// re-announced to bindings after a language switch.
        /// </summary>
        public void UpdateLanguage()
        {
            RaisePropertyChanged(nameof(Rating));
        }

        /// <summary>
        /// Passes 2 to ToDecimalDigitsMoreOrEqualDefined and writes the result with the invariant
        /// culture, so the decimal separator does not follow the user's locale. Null gives an empty
        /// string.
        /// </summary>
        private static string FormatPriceAsString(double? value) =>
            value?.ToDecimalDigitsMoreOrEqualDefined(2).ToString(System.Globalization.CultureInfo.InvariantCulture) ?? string.Empty;

        private static string FormatPercentAsString(double? value) =>
            value == null ? string.Empty : value.Value.ToDecimalDigitsMoreOrEqualDefined(0).ToString(System.Globalization.CultureInfo.InvariantCulture) + "%";

        /// <summary>
        /// Uses the same conversion with 0 and the invariant culture, without a percent sign.
        /// </summary>
        private static string FormatVolume(double? value) =>
            value == null ? string.Empty : value.Value.ToDecimalDigitsMoreOrEqualDefined(0).ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Holds label/value rows for a grid and exposes a command that copies the selected rows. The
    /// command can execute only while at least one row is selected.
    /// </summary>
    public class ClipboardCollectionViewModel : CollectionViewModelBase<PropertyRow>
    {
        private readonly DevExpress.Mvvm.DelegateCommand _copySelectionToClipboardCommand;

        public ClipboardCollectionViewModel(IEnumerable<PropertyRow> rows)
            : base()
        {
            // The can-execute predicate reads SelectedItems at evaluation time, so it reflects
            // whatever is selected when the command state is queried.
            _copySelectionToClipboardCommand = new DevExpress.Mvvm.DelegateCommand(OnCopySelectionToClipboardCommand, () => SelectedItems.Count > 0);
            Items.AddRange(rows);
        }

        /// <summary>
        /// Refills the existing Items collection instead of assigning a new one, so views bound to
        /// Items keep the same instance.
        /// </summary>
        public void Update(IEnumerable<PropertyRow> rows)
        {
            Items.Clear();
            Items.AddRange(rows);
        }

        public DevExpress.Mvvm.DelegateCommand CopySelectionToClipboardCommand
        {
            get
            {
                return _copySelectionToClipboardCommand;
            }
        }

        /// <summary>
        /// Any exception from setting the clipboard text is discarded. A failed copy leaves the
        /// clipboard as it was, and nothing reaches the UI.
        /// </summary>
        private void OnCopySelectionToClipboardCommand()
        {
            try
            {
                System.Windows.Clipboard.SetText(ToClipboardString());
            }
            catch
            {
            }
        }

        /// <summary>
        /// Each selected row becomes its Name, a tab, then its Value, and rows are joined by line
        /// breaks. A newline is added before every row once the builder is non-empty; since each
        /// row appends at least a tab, this means every row except the first. For example, rows
        /// (Symbol, ABC) and (Industry, Tech) give "Symbol\tABC", a newline, then "Industry\tTech".
        /// With no selection the result is an empty string.
        /// </summary>
        public string ToClipboardString()
        {
            var output = new System.Text.StringBuilder();
            if (SelectedItems.Count > 0)
            {
                foreach (var item in SelectedItems)
                {
                    if (output.Length > 0)
                    {
                        output.AppendLine();
                    }

                    output.AppendFormat("{0}", item.Name);
                    output.AppendFormat("\t{0}", item.Value);
                }
            }

            return output.ToString();
        }
    }

    public class IpoDetailsViewModel : ViewModelBase, IHeader
    {
        /// <summary>
        /// Chooses between the upcoming and recent IPO wording in Title and Header, and is fixed at
        /// construction.
        /// </summary>
        private bool IsUpcoming { get; }

        private IpoViewModel BaseViewModel { get; }

        public ClipboardCollectionViewModel PropertiesViewModel { get; }

        public string CompanyName => BaseViewModel.CompanyName;

        public string Title => $"{LocalizeDictionary.GetLocalizedString("Strings", IsUpcoming ? "upcomingIPO" : "recentIPO")}: {BaseViewModel.SymbolName}";

        public string Header => $"{BaseViewModel.SymbolName}, {LocalizeDictionary.GetLocalizedString("Strings", IsUpcoming ? "upcomingIPO" : "recentIPO")}";

        /// <summary>
        /// Builds the property rows once from the wrapped IpoViewModel. Later they are rebuilt only
        /// through UpdateLanguage.
        /// </summary>
        public IpoDetailsViewModel(IpoViewModel vm, bool isUpcoming)
        {
            IsUpcoming = isUpcoming;
            BaseViewModel = vm;
            var properties = GenerateProperties(vm);
            PropertiesViewModel = new ClipboardCollectionViewModel(properties);
        }

        /// <summary>
        /// Adds a row only for a present value: a string must be non-empty and a nullable value
        /// non-null. Because IpoViewModel maps zero prices and returns to null, those rows are left
        /// out too. The order of the checks below fixes the order of the rows.
        /// </summary>
        private static List<PropertyRow> GenerateProperties(IpoViewModel vm)
        {
            var properites = new List<PropertyRow>();

            if (!string.IsNullOrEmpty(vm.SymbolName))
                properites.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "symbol"), vm.SymbolName, PropertyRowType.String));

            if (!string.IsNullOrEmpty(vm.Industry))
                properites.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "industry"), vm.Industry, PropertyRowType.String));

            if (!string.IsNullOrEmpty(vm.Market))
                properites.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "exchangeMarket"), vm.Market, PropertyRowType.String));

            if (!string.IsNullOrEmpty(vm.Managers))
                properites.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "managers"), vm.Managers, PropertyRowType.String));

            if (!string.IsNullOrEmpty(vm.Rating))
                properites.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "rating"), vm.Rating, PropertyRowType.String));

            if (vm.OfferingDate != null)
                properites.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "offeringDate"), vm.OfferingDateAsString, PropertyRowType.String));

            if (!string.IsNullOrEmpty(vm.DealType))
                properites.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "dealType"), vm.DealType, PropertyRowType.String));

            // Status is listed only when its text differs from DealType, so identical deal type
            // and status text appears once.
            if (!string.IsNullOrEmpty(vm.Status) && vm.Status != vm.DealType)
                properites.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "status"), vm.Status, PropertyRowType.String));

            if (vm.FiledDate != null)
                properites.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "dateFiled"), vm.FiledDateAsString, PropertyRowType.String));

            if (vm.LockupPeriod != null)
                properites.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "lockupPeriod"), vm.LockupPeriodAsString, PropertyRowType.String));

            if (vm.QuietPeriod != null)
                properites.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "quietPeriod"), vm.QuietPeriodAsString, PropertyRowType.String));

            if (vm.OfferPrice != null)
                properites.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "offerPrice"), vm.OfferPriceAsString, PropertyRowType.String));

            if (vm.PriceRangeLow != null)
                properites.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "lowPrice"), vm.PriceRangeLowAsString, PropertyRowType.String));

            if (vm.PriceRangeHigh != null)
                properites.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "highPrice"), vm.PriceRangeHighAsString, PropertyRowType.String));

            if (vm.FirstDayClose != null)
                properites.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "firstDayClose"), vm.FirstDayCloseAsString, PropertyRowType.String));

            if (vm.CurrentPrice != null)
                properites.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "price"), vm.CurrentPriceAsString, PropertyRowType.String));

            if (vm.Return != null)
                properites.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "return"), vm.ReturnAsString, PropertyRowType.String));

            if (vm.Shares != null)
                properites.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "sharesInMillions"), vm.SharesAsString, PropertyRowType.String));

            if (vm.Volume != null)
                properites.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "volumeInMillions"), vm.VolumeAsString, PropertyRowType.String));

            if (vm.Modified != null)
                properites.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "modified"), vm.ModifiedAsString, PropertyRowType.String));

            return properites;
        }

        /// <summary>
        /// Title and Header are recomputed on read, so change notifications are enough for them.
        /// Row labels are fixed when the rows are created, so the whole list is regenerated and
        /// loaded into the existing collection.
        /// </summary>
        public void UpdateLanguage()
        {
            RaisePropertyChanged(nameof(Title));
            RaisePropertyChanged(nameof(Header));

            var properties = GenerateProperties(BaseViewModel);
            PropertiesViewModel.Update(properties);
        }
    }
}
