/*
 * Fills the trading tab of the settings dialog from a Config profile and keeps the volume
 * spinner's range in step with the chosen symbol behaviour. InitializeTradingTab raises the _init
 * flag, starts an asynchronous subscription lookup, then loads each combo box with localized enum
 * labels and selects the label for the profile's current value, so selections are matched by
 * localized text rather than by enum value. UpdateVolumeComboBox reads the volume and symbol
 * combos filled earlier in that pass plus the defaultVolumeInLots field, so it has to run after
 * they are set, and it behaves differently while _init is raised. OctModeToString and
 * StringToOctMode convert one-click trading modes to and from their localized labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.DataModel.Extensions;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection
{
    public partial class SettingDialog : Window
    {
        #region Trading fields
        /// <summary>
        /// Populates the tab's controls from profile; besides reading it, this may rewrite
        /// profile.Trading.DefaultSymbol when the stored default is not among the last received
        /// symbols.
        /// </summary>
        private void InitializeTradingTab(Config profile)
        {
            // verifLimit is the lower bound of 1 shared by the book depth and time-and-sales count
            // spinners; maxTnsCountLimit caps the time-and-sales count at 250.
            const int verifLimit = 1;
            const int maxTnsCountLimit = 250;  

            /////_____	Symbol & Volume & StopLevels Default Settings_____/////

            _init = true;

            // The lookup is not awaited, so the subscription text blocks fill in later while the
            // rest of this method carries on.
            UpdateSubscriptionInfo();

            var arrSymbolBeh = Enum.GetValues(typeof(SymbolUsage));
            var symbolBehStr = new System.Collections.Generic.List<string>();
            foreach (var symb in arrSymbolBeh)
                symbolBehStr.Add(LocalizeDictionary.GetLocalizedString("Strings", symb.ToString()));
            SymbolBeh.ItemsSource = symbolBehStr;
            // The profile's enum value is turned into the same localized label used in the list,
            // so SelectedItem finds its entry by string equality.
            SymbolBeh.SelectedItem = LocalizeDictionary.GetLocalizedString("Strings", profile.Trading.SymbolUsage.ToString());

            var symbols = profile.TradingState.LastGotSymbols;
            var symbolList = symbols.Select(uniqueSymbolName =>
            {
                // The display name falls back to the unique name when storage yields no symbol for
                // it.
                var symbol = _controller.GetSymbolsDataStorage().Get(uniqueSymbolName, true);
                return new SymbolItem(uniqueSymbolName, symbol?.DisplayName ?? uniqueSymbolName);
            }).ToList();
            Symbol.ItemsSource = symbolList;

            var defaultSymbol = profile.Trading.DefaultSymbol;
            // A default that is missing from the non-empty list is replaced by a neighbour; the
            // search below assumes the list is sorted ascending, case-insensitively in the current
            // culture.
            if (symbols != null && symbols.Count > 0 && !symbols.Contains(defaultSymbol))
            {
                // When even the first symbol sorts after the missing default, that first symbol is
                // taken, e.g. list [AUDUSD, EURUSD] with default AAA gives AUDUSD.
                if (string.Compare(symbols[0], defaultSymbol, StringComparison.CurrentCultureIgnoreCase) == 1)
                {
                    defaultSymbol = symbols[0];
                }
                else
                {
                    // Takes the first symbol sorting after the default whose predecessor sorts
                    // before it, else the last one: for [AUDUSD, EURUSD, GBPUSD] a default of
                    // CHFJPY stops at i = 1 giving EURUSD, while ZZZ runs to i = 2 and gives
                    // GBPUSD.
                    for (int i = 1; i < symbols.Count; i++)
                    {
                        if (string.Compare(symbols[i - 1], defaultSymbol, StringComparison.CurrentCultureIgnoreCase) == -1 &&
                            string.Compare(symbols[i], defaultSymbol, StringComparison.CurrentCultureIgnoreCase) == 1
                            || i == symbols.Count - 1)
                        {
                            defaultSymbol = symbols[i];
                            break;
                        }
                    }
                }

                // The replacement is stored back into the profile, so the dialog and the profile
                // agree on the default symbol.
                profile.Trading.DefaultSymbol = defaultSymbol;
            }

            // FirstOrDefault leaves the combo without a selection when no item carries the
            // default's unique name, for example when the list is empty.
            Symbol.SelectedItem = symbolList.FirstOrDefault(item => item.UniqueName == defaultSymbol);
            // The symbol picker is only usable when symbol usage is ByDefault; this reads the
            // _profile field rather than the profile argument.
            Symbol.IsEnabled = SymbolUsage.ByDefault == _profile.Trading.SymbolUsage ? true : false;

            var arrVolBeh = Enum.GetValues(typeof(VolumeUsage));
            var volBehStr = new System.Collections.Generic.List<string>();
            foreach (var vol in arrVolBeh)
                volBehStr.Add(LocalizeDictionary.GetLocalizedString("Strings", vol.ToString()));
            VolumeBeh.ItemsSource = volBehStr;
            VolumeBeh.SelectedItem = LocalizeDictionary.GetLocalizedString("Strings", profile.Trading.VolumeUsage.ToString());
            // The field must be set before UpdateVolumeComboBox, which rounds it to the chosen
            // symbol's volume precision when filling the spinner.
            defaultVolumeInLots = _profile.Trading.DefaultVolumeInLots;
            UpdateVolumeComboBox();

            var arrStopLvlBeh = Enum.GetValues(typeof(StopLevelType));
            var stopLevlBehStr = new System.Collections.Generic.List<string>();

            foreach (var stopLvl in arrStopLvlBeh)
                stopLevlBehStr.Add(LocalizeDictionary.GetLocalizedString("Strings", stopLvl.ToString()));

            StopLevelsBeh.ItemsSource = stopLevlBehStr;
            StopLevelsBeh.SelectedItem = LocalizeDictionary.GetLocalizedString("Strings", profile.Trading.StopLevelType.ToString());


            var pnLDispModeList = new System.Collections.Generic.List<string>();

            foreach (var pnLDispMode in Enum.GetValues(typeof(ProfitLossDisplayMode)))
                pnLDispModeList.Add(LocalizeDictionary.GetLocalizedString("Strings", ((ProfitLossDisplayMode)pnLDispMode).GetAttributeOfType<System.ComponentModel.DescriptionAttribute>().Description));

            comboPnLDisplayMode.ItemsSource = pnLDispModeList;
            comboPnLDisplayMode.SelectedItem = LocalizeDictionary.GetLocalizedString("Strings", profile.Trading.ProfitLossDisplayMode.GetAttributeOfType<System.ComponentModel.DescriptionAttribute>().Description);

            ///Maximum depth&Trading settings
            Maximumdepth2.MaxValue = (decimal)profile.Trading.MaxDepthOfBook;
            // The depth spinner runs from 1 up to the profile's MaxDepthOfBook.
            Maximumdepth2.MinValue = verifLimit;
            Maximumdepth2.Value = (decimal)profile.Trading.DepthOfBook;
            isTradingEnabled.IsChecked = profile.Trading.IsTradingEnable;

            TpSlPips2.Value = (decimal)profile.Trading.TpSlPips;
            isShowTradeNotification.IsChecked = profile.Trading.ShowTradeNotification;
            // Index 0 of the unit combo stands for lots and index 1 for quantity.
            comboVolumeLotQty.SelectedIndex = profile.Trading.IsVolumeInLots ? 0 : 1;
            isShowMyLimitsInL2CheckBox.IsChecked = profile.Trading.IsShowMyLimitOrdersInL2;
            isShowVolumesOfMyLimitsInL2CheckBox.IsChecked = profile.Trading.IsShowVolumesOfMyLimitOrdersInL2;

            List<TradeTimeKindItem> tradeTimeKindItems = new List<TradeTimeKindItem>();
            var fmtStrTimeKindWithOffset = LocalizeDictionary.GetLocalizedString("Strings", "fmtStrTimeKindWithOffset");

            foreach (var tradeTimeKind in Enum.GetValues(typeof(TradeTimeKind)))
            {
                var strTradeTimeKind = LocalizeDictionary.GetLocalizedString("Strings", tradeTimeKind.ToString());
                string str;
                switch((TradeTimeKind)tradeTimeKind)
                {
                    case TradeTimeKind.Local:
                        // The offset is taken at the current instant, so it reflects daylight
                        // saving time in effect now.
                        TimeSpan offsetToUtcClientTime = TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow);
                        str = string.Format(fmtStrTimeKindWithOffset, strTradeTimeKind, TimeCommon.OffsetToHhMmString(offsetToUtcClientTime));
                        break;
                    case TradeTimeKind.Server:
                        var tradeSessionInfo = _controller.GetTradeSessionInfo()?.LatestSessionInfo;
                        // The server offset, given in hours, is shown only while the latest
                        // session is open; otherwise the plain label is used.
                        if (tradeSessionInfo != null && tradeSessionInfo.Status == SessionStatus.Open)
                            str = string.Format(fmtStrTimeKindWithOffset, strTradeTimeKind, TimeCommon.OffsetToHhMmString(TimeSpan.FromHours(tradeSessionInfo.ServerTimeZoneOffset)));
                        else
                            str = strTradeTimeKind;
                        break;
                    default:
                        str = strTradeTimeKind;
                        break;
                }

                tradeTimeKindItems.Add(new TradeTimeKindItem { TimeKind = (TradeTimeKind)tradeTimeKind, DisplayString = str });
            }

            comboTimeKind.ItemsSource = tradeTimeKindItems;
            comboTimeKind.SelectedItem = tradeTimeKindItems.FirstOrDefault(
                item => item.TimeKind == profile.Trading.TradeTimeKind);

            // The time zone combo is bound to names, so the profile's display name selects an
            // entry by string equality.
            comboBoxTimeZone.ItemsSource = TradingConfig.GetTimeZoneNames();
            comboBoxTimeZone.SelectedItem = profile.Trading.TimeZoneDisplayName;

            ///One click trading
            _prevOneClickTradingMode = Config.OneClickTrading;
            var enums = Enum.GetValues(typeof(OneClickTradingModes));
            var modesStr = new System.Collections.Generic.List<string>();
            foreach (var mode in enums)
                modesStr.Add(LocalizeDictionary.GetLocalizedString("Strings", mode.ToString()));
            comboOneClickTrading.ItemsSource = modesStr;
            comboOneClickTrading.SelectedItem = OctModeToString(Config.OneClickTrading);

            var histogramItems = new System.Collections.Generic.List<string>();
            foreach (var item in (Enum.GetNames(typeof(HistogramTypes))))
                histogramItems.Add(LocalizeDictionary.GetLocalizedString("Strings", item));
            comboHistogramItems.ItemsSource = histogramItems;
            comboHistogramItems.SelectedItem = LocalizeDictionary.GetLocalizedString("Strings", profile.Trading.HistogramType.ToString());

            var histogramAlignment = new System.Collections.Generic.List<string>();
            foreach (var item in (Enum.GetNames(typeof(HistogramAlignments))))
                histogramAlignment.Add(LocalizeDictionary.GetLocalizedString("Strings", item));
            comboHistogramAlignment.ItemsSource = histogramAlignment;
            comboHistogramAlignment.SelectedItem = LocalizeDictionary.GetLocalizedString("Strings", profile.Trading.HistogramAlignment .ToString());

            var slippageList = new System.Collections.Generic.List<string>();
            foreach (var item in (Enum.GetNames(typeof(SlippageType))))
                slippageList.Add(LocalizeDictionary.GetLocalizedString("Strings", item));
            comboSlippageType.ItemsSource = slippageList;
            comboSlippageType.SelectedItem = LocalizeDictionary.GetLocalizedString("Strings", profile.Trading.SlippageType.ToString());


            var listAsset2Volume = new System.Collections.Generic.List<string>();
            foreach (var item in Enum.GetNames(typeof(TnsHistogramMode)))
                listAsset2Volume.Add(LocalizeDictionary.GetLocalizedString("Strings", item));
            comboTnSHistogramItems.ItemsSource = listAsset2Volume;
            comboTnSHistogramItems.SelectedItem = LocalizeDictionary.GetLocalizedString("Strings", profile.Trading.TnsHistogramMode.ToString());

            MaxTnSItemsCount2.MinValue = verifLimit;
            // The time-and-sales count spinner is limited to the range 1 to 250.
            MaxTnSItemsCount2.MaxValue = maxTnsCountLimit;
            MaxTnSItemsCount2.Value = (decimal)profile.Trading.MaxTnSItemsCount;
            isShowAsset2VolumeInTnS.IsChecked = profile.Trading.ShowTnSAsset2Volume;
            // Lowering the flag ends the initialization pass; UpdateVolumeComboBox reads it to
            // decide whether to return early.
            _init = false;
        }

        /// <summary>
        /// Shows the subscription name and its used depth out of the depth limit once the
        /// asynchronous lookup returns a non-null result.
        /// </summary>
        private void UpdateSubscriptionInfo()
        {
            _controller.GetSubscriptionInfoAsync().ContinueWith(resultTask =>
            {
                if (resultTask.IsCompleted && resultTask.Result != null)
                {
                    var info = resultTask.Result;
                    // The continuation need not run on the UI thread, so the text block writes are
                    // marshalled through the window's Dispatcher.
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        subscriptionNameTextBlock.Text = info.Name;
                        subscriptionInfoTextBlock.Text = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrValueOutOfTotal"), info.UsedDepth, info.DepthLimit);
                    }));
                }
            });
        }

        /// <summary>
        /// Sets the volume spinner's minimum, maximum, step, display mask and value in lots, taken
        /// from one symbol or from all stored symbols depending on the symbol behaviour combo.
        /// </summary>
        private void UpdateVolumeComboBox()
        {
            var smbsStorage = _controller.GetSymbolsDataStorage();
            Common.BusinessObjects.Symbol mostPrecise = null;
            double max = 0;

            // Before the volume combo has a selection, the profile's enum name is used as the
            // comparison text.
            string volumeUsage = VolumeBeh.SelectedItem != null
                ? VolumeBeh.SelectedItem.ToString()
                : _profile.Trading.VolumeUsage.ToString();

            if (volumeUsage == LocalizeDictionary.GetLocalizedString("Strings", "LastUsed"))
            {
                Volume2.IsEnabled = false;
                // With LastUsed the spinner is disabled; outside initialization its limits are
                // left unchanged, while during initialization they are still filled in.
                if(_init == false)
                    return;
            }
            else
            {
                Volume2.IsEnabled = true;
            }

            // With ByDefault only the selected symbol sets precision and maximum; if none is
            // selected, mostPrecise stays null and the profile's lot limits apply.
            if (SymbolBeh.SelectedItem.ToString() == LocalizeDictionary.GetLocalizedString("Strings", "ByDefault"))
            {
                var symbol = Symbol.SelectedItem as SymbolItem;
                if (symbol != null)
                {
                    mostPrecise = smbsStorage.Get(symbol.UniqueName, true);
                    max = mostPrecise.VolumeToLotQty(mostPrecise.MaxTradeVolume);
                }
            }
            else
            {
                int prc = 0;
                foreach (Common.BusinessObjects.Symbol symbol in smbsStorage.Values)
                {
                    // The strict comparison keeps the first symbol of the highest volume step
                    // precision, and symbols with precision 0 are never picked; the maximum,
                    // however, is the largest over every symbol.
                    if (symbol.VolumeStepPrecision() > prc)
                    {
                        prc = symbol.VolumeStepPrecision();
                        mostPrecise = symbol;
                    }
                    double symbolMax = symbol.VolumeToLotQty(symbol.MaxTradeVolume);
                    if (symbolMax > max)
                        max = symbolMax;
                }
            }

            // With a symbol found, minimum and step come from that symbol while the maximum may
            // come from another symbol in the all-symbols case.
            if (mostPrecise != null)
            {
                Volume2.MinValue = mostPrecise.VolumeToLotQty((decimal)mostPrecise.MinTradeVolume);
                Volume2.MaxValue = (decimal)max;
                Volume2.Increment = mostPrecise.VolumeToLotQty((decimal)mostPrecise.TradeAmountStep);
                // The default is rounded to the step precision, e.g. 1.2345 lots with precision 2
                // becomes 1.23, and the mask F2 shows two decimals.
                Volume2.Value = (decimal)Math.Round(defaultVolumeInLots, mostPrecise.VolumeStepPrecision());
                Volume2.Mask = "F" + mostPrecise.VolumeStepPrecision();
            }
            else
            {
                // Fallback when no symbol supplies precision: every spinner setting comes from the
                // profile's stored lot values.
                Volume2.MinValue = (decimal)_profile.Trading.MinTradeVolumeInLots;
                Volume2.MaxValue = (decimal)_profile.Trading.MaxTradeVolumeInLots;
                Volume2.Increment = (decimal)_profile.Trading.StepVolumeInLots;
                Volume2.Mask = "F" + _profile.Trading.VolumeStepPrecision;
                Volume2.Value = (decimal)_profile.Trading.DefaultVolumeInLots;
            }
        }

        /// <summary>
        /// Gives the localized label keyed by the mode's enum name; StringToOctMode performs the
        /// reverse lookup.
        /// </summary>
        private static string OctModeToString(OneClickTradingModes mode)
        {
            return LocalizeDictionary.GetLocalizedString("Strings", mode.ToString());
        }

        /// <summary>
        /// Reverses the localized one-click trading label. Any text that matches neither known
        /// label maps to doubleClickTrading, the third mode.
        /// </summary>
        private static OneClickTradingModes StringToOctMode(string str)
        {
            if (LocalizeDictionary.GetLocalizedString("Strings", "confirmTradeRequest") == str)
                return OneClickTradingModes.confirmTradeRequest;
            if (LocalizeDictionary.GetLocalizedString("Strings", "oneClickTrading") == str)
                return OneClickTradingModes.oneClickTrading;
            return OneClickTradingModes.doubleClickTrading;
        }
        #endregion
    }
}
