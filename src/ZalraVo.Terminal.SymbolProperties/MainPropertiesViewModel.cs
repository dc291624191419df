/*
 * Builds the localized label/value rows that describe one trading symbol's properties for a grid,
 * and copies selected rows to the clipboard as tab-separated text. GenerateProperties clears Items
 * and refills them in a fixed order. It picks which rows appear, and which labels they carry, by
 * whether the account uses cash accounting (an "assets" account) or margin. AssetLogosChanged
 * later asks each existing row to refresh its asset logos on the UI dispatcher. The copy command
 * reads SelectedItems, and its can-execute check requires at least one selected row.
 */
using DevExpress.Mvvm;
using Infragistics.Collections;
using System;
using System.Text;
using System.Windows;
using System.Windows.Media;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.DataModel.Extensions;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.SymbolProperties
{
    public class MainPropertiesViewModel : CollectionViewModelBase<PropertyViewModel>
    {
        private readonly DelegateCommand _copySelectionToClipboardCommand;

        public MainPropertiesViewModel()
        {
            // The can-execute lambda reads the selection count when it is evaluated, so the
            // command is disabled while nothing is selected.
            _copySelectionToClipboardCommand = new DelegateCommand(OnCopySelectionToClipboardCommand, () => SelectedItems.Count > 0);
        }

        /// <summary>
        /// Rebuilds the whole list from scratch, and the order of the Add calls is the display
        /// order. sprops is dereferenced throughout. accountInfo may be null: it then counts as a
        /// margin account, so margin rows appear, but leverage is skipped and the fee rows get a
        /// null balance currency.
        /// </summary>
        internal void GenerateProperties(Common.BusinessObjects.Symbol sprops, AccountInfo accountInfo)
        {
            this.Items.Clear();

            // Only Cash accounting marks an assets account. A null account gives false, so the
            // margin-style layout is used.
            bool isAssetsAccount = (accountInfo != null) && (accountInfo.AccountingType == AccountingType.Cash);

            string itemKey = LocalizeDictionary.GetLocalizedString("Strings", "symbol");
            // The symbol row carries the display name and both currencies. Logos are requested
            // when either the global setting or the symbol itself requires them.
            this.Items.Add(new PropertyViewModel(itemKey, new SymbolNameInfo(sprops.DisplayName, sprops.MarginCurrency, sprops.ProfitCurrency,
                Config.Instance.MiscellaneousConfig.ShowStocksAsset2Icons || sprops.IsAsset2LogoRequired())));
            itemKey = LocalizeDictionary.GetLocalizedString("Strings", "description");
            this.Items.Add(new PropertyViewModel(itemKey, sprops.Description));

            if (sprops.GetIsShowISIN())
            {
                itemKey = LocalizeDictionary.GetLocalizedString("Strings", "isin");
                this.Items.Add(new PropertyViewModel(itemKey, sprops.ISIN));
            }

            itemKey = LocalizeDictionary.GetLocalizedString("Strings", "trade");
            var value = sprops.GetTradeString();
            this.Items.Add(new PropertyViewModel(itemKey, value));
            itemKey = LocalizeDictionary.GetLocalizedString("Strings", "pricePrecision");
            this.Items.Add(new PropertyViewModel(itemKey, sprops.Precision));
            itemKey = LocalizeDictionary.GetLocalizedString("Strings", "contractSize");
            this.Items.Add(new PropertyViewModel(itemKey, sprops.ContractSize));

            if (!isAssetsAccount)
            {
                itemKey = LocalizeDictionary.GetLocalizedString("Strings", "marginMode");
                this.Items.Add(new PropertyViewModel(itemKey, sprops.MarginMode));
            }

            // Leverage is computed from the account, so it needs a non-null accountInfo as well as
            // a margin account.
            if (!isAssetsAccount && accountInfo != null)
            {
                itemKey = LocalizeDictionary.GetLocalizedString("Strings", "leverage");
                this.Items.Add(new PropertyViewModel(itemKey, sprops.GetLeverageString(accountInfo)));
            }

            if (!isAssetsAccount)
            {
                itemKey = LocalizeDictionary.GetLocalizedString("Strings", "marginHedged");
                // Invariant culture keeps the formatted value independent of the user's regional
                // settings.
                this.Items.Add(new PropertyViewModel(itemKey, sprops.MarginHedged.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            }

            // The margin factor appears only for the two Forex modes, and only when it differs
            // from 1. A factor of 1 adds no row; a factor of 1.5 adds one.
            if (!isAssetsAccount && (sprops.MarginMode == MarginCalculationMode.Forex || sprops.MarginMode == MarginCalculationMode.ForexNoLeverage))
            {
                if (sprops.MarginFactor != 1)
                {
                    itemKey = LocalizeDictionary.GetLocalizedString("Strings", "marginFactor");
                    this.Items.Add(new PropertyViewModel(itemKey, sprops.MarginFactor));
                }
            }

            // For margin accounts the two reduction values are labelled as margin factors. For
            // assets accounts the same values appear further down under locked-volume labels, so
            // each value shows under exactly one label.
            if (!isAssetsAccount && sprops.StopOrderMarginReduction != null)
            {
                itemKey = LocalizeDictionary.GetLocalizedString("Strings", "stopOrderMarginFactor");
                this.Items.Add(new PropertyViewModel(itemKey, sprops.StopOrderMarginReduction.Value));
            }
            if (!isAssetsAccount && sprops.HiddenLimitOrderMarginReduction != null)
            {
                itemKey = LocalizeDictionary.GetLocalizedString("Strings", "hiddenLimitOrderMarginFactor");
                this.Items.Add(new PropertyViewModel(itemKey, sprops.HiddenLimitOrderMarginReduction.Value));
            }

            // Assets accounts relabel the margin and profit currencies as the first and second
            // asset currencies; the values are the same.
            itemKey = isAssetsAccount ? LocalizeDictionary.GetLocalizedString("Strings", "assetCurrency1") : LocalizeDictionary.GetLocalizedString("Strings", "marginCurrency");
            this.Items.Add(new PropertyViewModel(itemKey, sprops.MarginCurrency));
            itemKey = isAssetsAccount ? LocalizeDictionary.GetLocalizedString("Strings", "assetCurrency2") : LocalizeDictionary.GetLocalizedString("Strings", "profitCurrency");
            this.Items.Add(new PropertyViewModel(itemKey, sprops.ProfitCurrency));

            if (isAssetsAccount)
            {
                itemKey = LocalizeDictionary.GetLocalizedString("Strings", "assetCurrency1Precision");
                this.Items.Add(new PropertyViewModel(itemKey, sprops.MarginCurrencyPrecision));
                itemKey = LocalizeDictionary.GetLocalizedString("Strings", "assetCurrency2Precision");
                this.Items.Add(new PropertyViewModel(itemKey, sprops.ProfitCurrencyPrecision));
            }

            // The label's resource key comes from trading config, so the wording of the
            // trade-amount rows can change without code changes. Volumes are converted to lot
            // quantities before formatting.
            itemKey = LocalizeDictionary.GetLocalizedString("Strings", Config.Instance.Trading.MaxTradeAmountStringKey);
            Items.Add(new PropertyViewModel(itemKey, sprops.VolumeToLotQty(sprops.MaxTradeVolume).ToString(System.Globalization.CultureInfo.InvariantCulture)));

            itemKey = LocalizeDictionary.GetLocalizedString("Strings", Config.Instance.Trading.MinTradeAmountStringKey);
            this.Items.Add(new PropertyViewModel(itemKey, sprops.VolumeToLotQty(sprops.MinTradeVolume).ToString(System.Globalization.CultureInfo.InvariantCulture)));

            itemKey = LocalizeDictionary.GetLocalizedString("Strings", "tradeAmountStep");
            this.Items.Add(new PropertyViewModel(itemKey, sprops.VolumeToLotQty(sprops.TradeAmountStep).ToString(System.Globalization.CultureInfo.InvariantCulture)));

            // Slippage is shown only when the symbol has a default slippage value.
            if (sprops.DefaultSlippage != null)
            {
                itemKey = LocalizeDictionary.GetLocalizedString("Strings", "defaultSlippage");
                this.Items.Add(new PropertyViewModel(itemKey, sprops.GetSlippageStr()));
            }

            // Shows the same reduction values as the margin-factor rows above, here for assets
            // accounts and under locked-volume labels.
            if (isAssetsAccount)
            {
                if (sprops.StopOrderMarginReduction != null)
                {
                    itemKey = LocalizeDictionary.GetLocalizedString("Strings", "stopOrderLockedVolumeFactor");
                    this.Items.Add(new PropertyViewModel(itemKey, sprops.StopOrderMarginReduction.Value));
                }
                if (sprops.HiddenLimitOrderMarginReduction != null)
                {
                    itemKey = LocalizeDictionary.GetLocalizedString("Strings", "hiddenLimitOrderLockedVolumeFactor");
                    this.Items.Add(new PropertyViewModel(itemKey, sprops.HiddenLimitOrderMarginReduction.Value));
                }
            }

            if (!isAssetsAccount)
            {
                itemKey = LocalizeDictionary.GetLocalizedString("Strings", "swapEnabled");
                // The boolean is shown as the localized yes or no string. The swap detail rows
                // follow only when swaps are enabled.
                this.Items.Add(new PropertyViewModel(itemKey, sprops.IsSwapEnabled ? LocalizeDictionary.GetLocalizedString("Strings", "yes") : LocalizeDictionary.GetLocalizedString("Strings", "no")));

                if (sprops.IsSwapEnabled)
                {
                    itemKey = LocalizeDictionary.GetLocalizedString("Strings", "swapType");
                    // The enum value's Description text serves as a key into the Strings
                    // dictionary, which yields the displayed swap type.
                    string str = sprops.SwapType.GetAttributeOfType<System.ComponentModel.DescriptionAttribute>().Description;
                    str = LocalizeDictionary.GetLocalizedString("Strings", str);
                    this.Items.Add(new PropertyViewModel(itemKey, str));

                    itemKey = LocalizeDictionary.GetLocalizedString("Strings", "swapSizeShort");
                    this.Items.Add(new PropertyViewModel(itemKey, sprops.SwapSizeShortRoundedStr()));

                    itemKey = LocalizeDictionary.GetLocalizedString("Strings", "swapSizeLong");
                    this.Items.Add(new PropertyViewModel(itemKey, sprops.SwapSizeLongRoundedStr()));

                    itemKey = LocalizeDictionary.GetLocalizedString("Strings", "tripleSwapDay");
                    this.Items.Add(new PropertyViewModel(itemKey, sprops.TripleSwapString));
                }
            }

            itemKey = LocalizeDictionary.GetLocalizedString("Strings", "feeType");
            // Commission type and charge method are localized the same way: the enum Description
            // is looked up as a resource key.
            string commType = sprops.CommissionType.GetAttributeOfType<System.ComponentModel.DescriptionAttribute>().Description;
            commType = LocalizeDictionary.GetLocalizedString("Strings", commType);
            this.Items.Add(new PropertyViewModel(itemKey, commType));

            itemKey = LocalizeDictionary.GetLocalizedString("Strings", "feeChargeMethod");
            string commChStr = sprops.CommissionChargeMethod.GetAttributeOfType<System.ComponentModel.DescriptionAttribute>().Description;
            commChStr = LocalizeDictionary.GetLocalizedString("Strings", commChStr);
            this.Items.Add(new PropertyViewModel(itemKey, commChStr));

            itemKey = LocalizeDictionary.GetLocalizedString("Strings", "takerFee");
            // CommissionToString returns the amount and reports a currency through the out
            // parameter. A null or empty currency selects the two-argument row constructor;
            // otherwise the currency is passed as a third argument.
            string resAmount = sprops.CommissionToString(sprops.CommissionValue, accountInfo?.BalanceCurrency, out string resCurr);
            if (string.IsNullOrEmpty(resCurr))
            {
                this.Items.Add(new PropertyViewModel(itemKey, resAmount));
            }
            else
            {
                this.Items.Add(new PropertyViewModel(itemKey, resAmount, resCurr));
            }

            itemKey = LocalizeDictionary.GetLocalizedString("Strings", "makerFee");
            // Same as the taker fee, but for CommissionValueForLimits. resCurr is overwritten by
            // this call.
            resAmount = sprops.CommissionToString(sprops.CommissionValueForLimits, accountInfo?.BalanceCurrency, out resCurr);
            if (string.IsNullOrEmpty(resCurr))
            {
                this.Items.Add(new PropertyViewModel(itemKey, resAmount));
            }
            else
            {
                this.Items.Add(new PropertyViewModel(itemKey, resAmount, resCurr));
            }

            // Comparing the absolute value with double.Epsilon treats zero as "no minimum". A
            // MinCommission of 0 adds no row; 0.5 adds one, with its currency if one is set.
            if(Math.Abs(sprops.MinCommission) > double.Epsilon)
            {
                itemKey = LocalizeDictionary.GetLocalizedString("Strings", "minimalFee");
                var discountCurr = sprops.MinCommissionCurrency;
                if(string.IsNullOrEmpty(discountCurr))
                {
                    this.Items.Add(new PropertyViewModel(itemKey, sprops.MinCommission));
                }
                else
                {
                    this.Items.Add(new PropertyViewModel(itemKey, sprops.MinCommission, discountCurr));
                }
            }

            // The fee discount row appears only for assets accounts with token commission enabled.
            // The label embeds the token currency when there is one. A null discount yields a null
            // value, and "p" formats as a percentage, so 0.25 becomes about "25.00 %".
            if (accountInfo?.IsTokenCommissionEnabled == true && isAssetsAccount)
            {
                itemKey = string.IsNullOrEmpty(accountInfo.TokenCommissionCurrency) ?
                    LocalizeDictionary.GetLocalizedString("Strings", "feeDiscount") :
                    string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrFeeDiscountIn"), accountInfo.TokenCommissionCurrency);
                this.Items.Add(new PropertyViewModel(itemKey, accountInfo.TokenCommissionCurrencyDiscount?.ToString("p")));
            }

            // The rebate row is skipped when the rebate is zero. Otherwise it is shown as a
            // percentage, so 0.1 becomes about "10.00 %".
            if (Math.Abs(sprops.Rebate) > double.Epsilon)
            {
                var stringValue = sprops.Rebate.ToString("p");
                itemKey = LocalizeDictionary.GetLocalizedString("Strings", "rebate");
                this.Items.Add(new PropertyViewModel(itemKey, stringValue));
            }

            itemKey = LocalizeDictionary.GetLocalizedString("Strings", "color");
            // ColorRef is treated as a packed ARGB value and turned into a WPF Color, which the
            // row holds as its value.
            Color color = ColorFromArgb(sprops.ColorRef);
            this.Items.Add(new PropertyViewModel(itemKey, color));
        }

        /// <summary>
        /// Unpacks a 32-bit value with alpha in the top byte, then red, green and blue. For
        /// example, 0x80FF0000 gives alpha 128, red 255, green 0 and blue 0.
        /// </summary>
        private static Color ColorFromArgb(uint color)
        {
            byte alpha = (byte)((color & 0xff000000) >> 24);
            byte red = (byte)((color & 0x00ff0000) >> 16);
            byte green = (byte)((color & 0x0000ff00) >> 8);
            byte blue = (byte)((color & 0x000000ff) >> 0);

            return Color.FromArgb(alpha, red, green, blue);
        }

        /// <summary>
        /// BeginInvoke queues the refresh asynchronously on the UI thread, so Items are enumerated
        /// there. If Application.Current is null, nothing happens.
        /// </summary>
        internal void AssetLogosChanged()
        {
            Application.Current?.Dispatcher.BeginInvoke(() =>
            {
                foreach (var item in Items)
                {
                    item.UpdateAssetLogos();
                }
            });
        }

        #region Clipboard

        public DelegateCommand CopySelectionToClipboardCommand
        {
            get { return _copySelectionToClipboardCommand; }
        }

        /// <summary>
        /// Any exception from Clipboard.SetText is swallowed, so a failed copy has no visible
        /// effect.
        /// </summary>
        private void OnCopySelectionToClipboardCommand()
        {
            try
            {
                Clipboard.SetText(ToClipboardString());
            }
            catch
            {
                // Ignore not successful copy to clipboard.
            }
        }

        /// <summary>
        /// Writes one "Name&lt;TAB&gt;Value" line per selected row, with line breaks only between
        /// rows and no trailing newline. Values go through AppendFormat and so use their ToString
        /// text. With no selection the result is an empty string.
        /// </summary>
        public string ToClipboardString()
        {
            StringBuilder sb = new StringBuilder();

            if (SelectedItems.Count > 0)
            {
                foreach (var item in SelectedItems)
                {
                    if (sb.Length > 0)
                        sb.AppendLine();

                    sb.AppendFormat("{0}", item.Name);
                    sb.AppendFormat("\t{0}", item.Value);
                }
            }

            return sb.ToString();
        }

        #endregion
    }
}
