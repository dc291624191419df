/*
 * Copies settings between the dialog's controls and a Config profile for the trading, server/news
 * and updates tabs, and passes several of them to _controller. Many combo boxes show localized
 * text, so a save maps the choice back to an enum value by comparing SelectedItem.ToString() with
 * LocalizeDictionary strings looked up by resource key. InitializeServerTab fills the server and
 * news controls and resets the change flags. SaveServerTab writes the profile and raises those
 * flags when a news setting differs, and callers read the flags through the read-only properties.
 * Stop level, profit/loss mode and slippage are sent to the controller only when they change; most
 * other trading options are sent on every save.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Printing;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text.Json.Nodes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.PagesCollection.ProxyDialog;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;
using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;
using MessageBox = System.Windows.MessageBox;

namespace ZalraVo.Terminal.PagesCollection
{
    /// <summary>
    /// Interaction logic for SettingDialog.xaml
    /// </summary>
    public partial class SettingDialog : INotifyPropertyChanged
    {
        /// <summary>
        /// Writes the trading tab into profile.Trading. Each combo checked here must have a
        /// selected item, because ToString is called on it directly. When no branch or loop
        /// iteration matches the displayed text, the old profile value is kept.
        /// </summary>
        private void SaveTradingTab(Config profile)
        {
            if (LocalizeDictionary.GetLocalizedString("Strings", "Automatic") == SymbolBeh.SelectedItem.ToString())
                profile.Trading.SymbolUsage = SymbolUsage.Automatic;
            else if (LocalizeDictionary.GetLocalizedString("Strings", "LastUsed") == SymbolBeh.SelectedItem.ToString())
                profile.Trading.SymbolUsage = SymbolUsage.LastUsed;
            else if (LocalizeDictionary.GetLocalizedString("Strings", "ByDefault") == SymbolBeh.SelectedItem.ToString())
                profile.Trading.SymbolUsage = SymbolUsage.ByDefault;

            // When the selection is not a SymbolItem, including no selection, the cast yields null
            // and DefaultSymbol is cleared to null.
            var selectedSymbol = Symbol.SelectedItem as SymbolItem;
            profile.Trading.DefaultSymbol = selectedSymbol?.UniqueName;

            if (LocalizeDictionary.GetLocalizedString("Strings", "LastUsed") == VolumeBeh.SelectedItem.ToString())
                profile.Trading.VolumeUsage = VolumeUsage.LastUsed;
            else if (LocalizeDictionary.GetLocalizedString("Strings", "ByDefault") == VolumeBeh.SelectedItem.ToString())
                profile.Trading.VolumeUsage = VolumeUsage.ByDefault;

            // The spin editor's current value, bounds and increment become the default, minimum,
            // maximum and step volume in lots.
            profile.Trading.DefaultVolumeInLots = (double)Volume2.Value;
            profile.Trading.MinTradeVolumeInLots = (double)Volume2.MinValue;
            profile.Trading.MaxTradeVolumeInLots = (double)Volume2.MaxValue;
            profile.Trading.StepVolumeInLots = (double)Volume2.Increment;
            // The precision comes from the numeric mask with its "F" removed, e.g. mask "F2"
            // becomes "2" and gives precision 2. A mask that does not parse after the removal
            // leaves VolumeStepPrecision unchanged.
            if (int.TryParse(Volume2.Mask.Replace("F", string.Empty), out var volumeStepPrecision))
                profile.Trading.VolumeStepPrecision = volumeStepPrecision;

            // The previous value is kept so that the controller is told about the stop level type
            // only when the selection changed it.
            var stopLevelType = profile.Trading.StopLevelType;
            if (LocalizeDictionary.GetLocalizedString("Strings", "InPrice") == StopLevelsBeh.SelectedItem.ToString())
                profile.Trading.StopLevelType = StopLevelType.InPrice;
            else if (LocalizeDictionary.GetLocalizedString("Strings", "InPoints") == StopLevelsBeh.SelectedItem.ToString())
                profile.Trading.StopLevelType = StopLevelType.InPoints;
            else if (LocalizeDictionary.GetLocalizedString("Strings", "InProfit") == StopLevelsBeh.SelectedItem.ToString())
                profile.Trading.StopLevelType = StopLevelType.InProfit;

            if (stopLevelType != profile.Trading.StopLevelType)
                _controller.StopLevelType = profile.Trading.StopLevelType;

            // Each enum value is matched through its DescriptionAttribute text, which is used as
            // the localization key. The first value whose localized text equals the combo's text
            // wins.
            var profitLossMode = profile.Trading.ProfitLossDisplayMode;
            foreach (var displayMode in (ProfitLossDisplayMode[])Enum.GetValues(typeof(ProfitLossDisplayMode)))
            {
                if (comboPnLDisplayMode.SelectedItem.ToString() == LocalizeDictionary.GetLocalizedString("Strings", displayMode.GetAttributeOfType<DescriptionAttribute>().Description))
                {
                    profile.Trading.ProfitLossDisplayMode = displayMode;
                    break;
                }
            }
            // The controller is updated only when the mode differs from the one stored before this
            // save.
            if (profitLossMode != profile.Trading.ProfitLossDisplayMode)
            {
                _controller.UpdateProfitLossDisplayMode(profile.Trading.ProfitLossDisplayMode);
            }


            profile.Trading.DepthOfBook = (int)Maximumdepth2.Value;
            profile.Trading.IsTradingEnable = isTradingEnabled.IsChecked ?? false;
            profile.Trading.ShowTradeNotification = isShowTradeNotification.IsChecked ?? false;

            profile.Trading.TpSlPips = (int)TpSlPips2.Value;

            // Index 0 of the lot/quantity combo passes true. Any other index, including -1 for no
            // selection, passes false.
            var isLotChanged = comboVolumeLotQty.SelectedIndex == 0;
            _controller.ChangeLotQtyModeByUser(isLotChanged);

            // These two checkboxes fall back to true when IsChecked is null. The other checkboxes
            // in this method fall back to false.
            _controller.UpdateShowMyLimitOrdersInL2(isShowMyLimitsInL2CheckBox.IsChecked ?? true);
            _controller.UpdateShowVolumesOfMyLimitOrdersInL2(isShowVolumesOfMyLimitsInL2CheckBox.IsChecked ?? true);

            // Local time is the fallback when the combo holds no TradeTimeKindItem.
            var selectedTimeKind = TradeTimeKind.Local;
            var tradeTimeKindItem = comboTimeKind.SelectedItem as TradeTimeKindItem;
            if (tradeTimeKindItem != null)
            {
                selectedTimeKind = tradeTimeKindItem.TimeKind;
            }
            // The time zone combo's text is passed whatever time kind is chosen, so
            // comboBoxTimeZone must also have a selection.
            _controller.UpdateTradeTimeKind(selectedTimeKind, comboBoxTimeZone.SelectedItem.ToString());
            // The displayed text of the one-click trading combo is turned into a mode by
            // StringToOctMode before it reaches the controller.
            _controller.UpdateOneClickTradingMode(StringToOctMode(comboOneClickTrading.SelectedItem.ToString()));

            // The enum member names serve as localization keys. The matching name is parsed back
            // to the enum, so the combo text must equal the localized string exactly.
            foreach (var item in Enum.GetNames(typeof(HistogramTypes)))
            {
                if (comboHistogramItems.SelectedItem.ToString() == LocalizeDictionary.GetLocalizedString("Strings", item))
                {
                    profile.Trading.HistogramType = (HistogramTypes)Enum.Parse(typeof(HistogramTypes), item);
                    break;
                }
            }
            foreach (var item in Enum.GetNames(typeof(HistogramAlignments)))
            {
                if (comboHistogramAlignment.SelectedItem.ToString() == LocalizeDictionary.GetLocalizedString("Strings", item))
                {
                    profile.Trading.HistogramAlignment = (HistogramAlignments)Enum.Parse(typeof(HistogramAlignments), item);
                    break;
                }
            }
            // Both histogram settings go to the controller on every save, whether or not either
            // one changed.
            _controller.UpdateHistogramOptions(profile.Trading.HistogramType, profile.Trading.HistogramAlignment);

            // The old slippage type is captured before the lookup loop so the controller property
            // is set only on a real change.
            var oldSlippageType = profile.Trading.SlippageType;
            foreach (var item in Enum.GetNames(typeof(SlippageType)))
            {
                if (comboSlippageType.SelectedItem.ToString() == LocalizeDictionary.GetLocalizedString("Strings", item))
                {
                    profile.Trading.SlippageType = (SlippageType)Enum.Parse(typeof(SlippageType), item);
                    break;
                }
            }
            if (oldSlippageType != profile.Trading.SlippageType)
                _controller.SlippageType = profile.Trading.SlippageType;

            // TnS
            foreach (var item in Enum.GetNames(typeof(TnsHistogramMode)))
            {
                if (comboTnSHistogramItems.SelectedItem.ToString() == LocalizeDictionary.GetLocalizedString("Strings", item))
                {
                    profile.Trading.TnsHistogramMode = (TnsHistogramMode)Enum.Parse(typeof(TnsHistogramMode), item);
                    break;
                }
            }
            profile.Trading.MaxTnSItemsCount = (int)MaxTnSItemsCount2.Value;
            profile.Trading.ShowTnSAsset2Volume = isShowAsset2VolumeInTnS.IsChecked ?? false;
            // Time-and-sales settings are pushed to the controller unconditionally after all three
            // are stored in the profile.
            _controller.UpdateTnSSettings(profile.Trading.TnsHistogramMode, profile.Trading.MaxTnSItemsCount, profile.Trading.ShowTnSAsset2Volume);
        }

        /// <summary>
        /// Each of these bindable flags raises PropertyChanged with its own name when set, even
        /// when the value is the same.
        /// </summary>
        public bool IsConfirmClosing
        {
            get
            {
                return _isConfirmClosing;
            }
            set
            {
                _isConfirmClosing = value;
                OnPropertyChanged("IsConfirmClosing");
            }
        }
        /// <summary>
        /// OpenProxyConfigCommand uses this value as its can-execute condition.
        /// </summary>
        public bool IsProxyEnabled
        {
            get
            {
                return _isProxyEnabled;
            }
            set
            {
                _isProxyEnabled = value;
                OnPropertyChanged("IsProxyEnabled");
            }
        }
        public bool IsLiveNewsAnalyticsEnabled
        {
            get
            {
                return _isLiveNewsAnalyticsEnabled;
            }
            set
            {
                _isLiveNewsAnalyticsEnabled = value;
                OnPropertyChanged("IsLiveNewsAnalyticsEnabled");
            }
        }
        public bool IsEconomicCalendarEnabled
        {
            get
            {
                return _isEconomicCalendarEnabled;
            }
            set
            {
                _isEconomicCalendarEnabled = value;
                OnPropertyChanged("IsEconomicCalendarEnabled");
            }
        }
        /// <summary>
        /// Set to true only by SaveServerTab and reset to false by InitializeServerTab, so after a
        /// save it reports whether the news update period changed.
        /// </summary>
        public bool NewsUpdatePeriodChanged
        {
            get { return _newsUpdatePeriodChanged; }
        }
        /// <summary>
        /// True after SaveServerTab when the live news analytics switch or either news language
        /// differed from the profile.
        /// </summary>
        public bool NewsAndAnalyticsSettingsChanged
        {
            get { return _newsAndAnalyticsSettingsChanged; }
        }
        /// <summary>
        /// True after SaveServerTab when the economic calendar switch or its language differed from
        /// the profile.
        /// </summary>
        public bool EconomicCalendarSettingsChanged
        {
            get { return _economicCalendarSettingsChanged; }
        }

        /// <summary>
        /// The command is created on first access and the same instance is returned afterwards.
        /// </summary>
        public ICommand OpenProxyConfigCommand
        {
            get
            {
                if (_openProxyConfigCommand == null)
                    _openProxyConfigCommand = new DelegateCommand(OnOpenProxyConfigCommand, () => IsProxyEnabled);
                return _openProxyConfigCommand;
            }
        }

        /// <summary>
        /// Opens the proxy settings as a modal dialog owned by this window and blocks until it
        /// closes.
        /// </summary>
        private void OnOpenProxyConfigCommand()
        {
            var window = new ProxySettingsDialog();
            window.Owner = this;
            window.ShowDialog();
        }

        /// <summary>
        /// Fills the server and news controls from the profile. _init is true while the controls
        /// are populated and is set back to false at the end.
        /// </summary>
        private void InitializeServerTab(Config profile)
        {
            _init = true;
            _passwordChanged = false;

            // The ItemsSource is a List<string> of unique server names. SaveServerTab casts it
            // back to that type.
            servers.ItemsSource = profile.Connection.GetUniqueTradeServersList().Select(ts => ts.Name).ToList(); ;

            // ToList makes a separate list for the logins combo, so the combo does not hold the
            // profile's own collection.
            _loginsList = profile.Connection.AccountLogins.ToList();
            logins.ItemsSource = _loginsList;
            IsConfirmClosing = profile.Connection.IsConfirmClosing;
            IsProxyEnabled = profile.Connection.IsProxyEnabled;

            enableAutoLogon.IsChecked = profile.Connection.IsAutoLogOn;
            runAtStartup.IsChecked = Config.Instance.IsRunAtStartup;
            // The last used account is looked up through the _profile field. When it has a Login,
            // its position in AccountLogins is selected and the login controls are filled even if
            // no index matches.
            LoginInfo curLogin = _profile.Connection.GetLoginInformation(_profile.Connection.LastUsedAccountId);
            if (curLogin != null && curLogin.Login != null)
            {
                int curLoginIndex = profile.Connection.AccountLogins.FindIndex(i => i.Id == curLogin.Id);
                if (curLoginIndex != -1) //get current login 
                    logins.SelectedIndex = curLoginIndex;
                SetLoginControlsBody(curLogin);
            }

            // News
            _newsUpdatePeriodChanged = false;
            // All three change flags start false each time the tab is initialized, so only the
            // next save can raise them.
            _newsAndAnalyticsSettingsChanged = false;
            _economicCalendarSettingsChanged = false;

            // The news update period spin is limited to 1 to 1000 minutes. The bounds are set
            // before the stored value is assigned.
            double minUpdateNewsPeriod = 1d;
            double maxUpdateNewsPeriod = 1000d;
            IsLiveNewsAnalyticsEnabled = profile.NewsConfig.EnableLiveNewsAnalytics;
            IsEconomicCalendarEnabled = profile.NewsConfig.EnableEconomicCalendar;

            spinNewsUpdatePeriod2.MinValue = (decimal)minUpdateNewsPeriod;
            spinNewsUpdatePeriod2.MaxValue = (decimal)maxUpdateNewsPeriod;
            spinNewsUpdatePeriod2.Value = profile.NewsConfig.UpdateNewsPeriodInMinutes;

            // Each language pair becomes a NewsLanguageItem. The saved language is matched by
            // LanguageName, with a fallback to the first item, or to null when the list is empty.
            var liveNewsAnalyticLanguages = Config.GetLiveNewsAnalyticsLanguages().Select(pair =>
            {
                return new NewsLanguageItem(pair.Key, pair.Value);
            }).ToList();
            comboBoxLiveNewsAnalyticsLanguage.ItemsSource = liveNewsAnalyticLanguages;
            comboBoxLiveNewsAnalyticsLanguage.SelectedItem =
                liveNewsAnalyticLanguages.FirstOrDefault(
                    item => item.LanguageName == profile.NewsConfig.LiveNewsAnalyticsLanguage.LanguageName) ??
                liveNewsAnalyticLanguages.FirstOrDefault();

            // Constants.UseCryptoPanicNews picks both the language list and which saved language
            // is matched. SaveServerTab writes the choice back to the field chosen by the same
            // flag.
            var liveCryptoNewsLanguages = (Constants.UseCryptoPanicNews ? Config.GetCryptoPanicNewsLanguages() : Config.GetLiveNewsAnalyticsLanguages()).Select(pair =>
            {
                return new NewsLanguageItem(pair.Key, pair.Value);
            }).ToList();
            comboBoxLiveCryptoNewsLanguage.ItemsSource = liveCryptoNewsLanguages;
            comboBoxLiveCryptoNewsLanguage.SelectedItem =
                liveCryptoNewsLanguages.FirstOrDefault(
                    item => item.LanguageName == (Constants.UseCryptoPanicNews ? profile.NewsConfig.CryptoPanicNewsLanguage.LanguageName : profile.NewsConfig.LiveCryptoNewsLanguage.LanguageName)) ??
                liveCryptoNewsLanguages.FirstOrDefault();

            var economicCalendarLanguages = Config.GetEconomicCalendarLanguages().Select(pair =>
            {
                return new NewsLanguageItem(pair.Key, pair.Value);
            }).ToList();
            coboBoxEconomicCalendarLanguage.ItemsSource = economicCalendarLanguages;
            coboBoxEconomicCalendarLanguage.SelectedItem =
                economicCalendarLanguages.FirstOrDefault(
                    item => item.LanguageName == profile.NewsConfig.EconomicCalendarLanguage.LanguageName) ??
                economicCalendarLanguages.FirstOrDefault();
            _init = false;
        }
        /// <summary>
        /// Writes the server tab into profile.Connection and profile.NewsConfig. A news setting
        /// that differs from the stored one sets its change flag before being overwritten; flags
        /// already set stay set.
        /// </summary>
        private void SaveServerTab(Config profile)
        {
            // The cast assumes ItemsSource is still the List<string> set by InitializeServerTab.
            // Any text typed into the server combo is then added as a separate entry.
            profile.Connection.UpdateServersList((List<string>)servers.ItemsSource);

            if (servers.Text != null)
            {
                profile.Connection.UpdateServersList(new string[] { servers.Text });
            }

            // Only LoginInfo entries are written back; other items in the combo are skipped.
            foreach (var item in logins.Items)
            {
                if (item is LoginInfo)
                    profile.Connection.UpdateLoginInformation((LoginInfo)item);
            }
            // default server
            if (logins.SelectedItem != null)
            {
                if (logins.SelectedItem is LoginInfo login)
                {
                    profile.Connection.LastUsedAccountId = login.Id;
                    profile.Connection.SetLastUsedAccountIdByServerName(login.ServerName, login.Id);
                }
            }
            profile.Connection.IsConfirmClosing = IsConfirmClosing;
            // The proxy switch goes through the controller, while the autologon and
            // confirm-closing settings are written to the profile directly.
            _controller.UpdateProxyEnabled(IsProxyEnabled);
            profile.Connection.IsAutoLogOn = enableAutoLogon.IsChecked ?? false;
            // Run at startup is stored on Config.Instance rather than on the profile passed in.
            Config.Instance.IsRunAtStartup = runAtStartup.IsChecked ?? false;

            // News
            profile.Connection.SelectedNewsLanguages.Clear();

            // The spin value is rounded to whole minutes with halves going to the even number,
            // e.g. 2.5 becomes 2 and 3.5 becomes 4. The result is compared before it is stored.
            var newUpdateNewsPeriod = (int)Math.Round(spinNewsUpdatePeriod2.Value);
            if (profile.NewsConfig.UpdateNewsPeriodInMinutes != newUpdateNewsPeriod)
            {
                _newsUpdatePeriodChanged = true;
            }
            profile.NewsConfig.UpdateNewsPeriodInMinutes = newUpdateNewsPeriod;

            if (profile.NewsConfig.EnableLiveNewsAnalytics != IsLiveNewsAnalyticsEnabled)
            {
                _newsAndAnalyticsSettingsChanged = true;
            }
            profile.NewsConfig.EnableLiveNewsAnalytics = IsLiveNewsAnalyticsEnabled;

            if (profile.NewsConfig.EnableEconomicCalendar != IsEconomicCalendarEnabled)
            {
                _economicCalendarSettingsChanged = true;
            }
            profile.NewsConfig.EnableEconomicCalendar = IsEconomicCalendarEnabled;

            // With no NewsLanguageItem selected, both the name and the culture of the new
            // NewsLanguage are null. The Equals comparison then decides whether the flag is
            // raised.
            var newsLanguageItem = comboBoxLiveNewsAnalyticsLanguage.SelectedItem as NewsLanguageItem;
            var liveNewsAnalyticsLanguage = new NewsLanguage()
            {
                LanguageName = newsLanguageItem?.LanguageName,
                Culture = newsLanguageItem?.Culture,
            };
            if (!profile.NewsConfig.LiveNewsAnalyticsLanguage.Equals(liveNewsAnalyticsLanguage))
            {
                _newsAndAnalyticsSettingsChanged = true;
            }
            profile.NewsConfig.LiveNewsAnalyticsLanguage = liveNewsAnalyticsLanguage;

            // The crypto news language is built the same way. It is compared with and stored into
            // the CryptoPanic field or the live crypto field, depending on
            // Constants.UseCryptoPanicNews.
            var cryptoNewsLanguageItem = comboBoxLiveCryptoNewsLanguage.SelectedItem as NewsLanguageItem;
            var liveCryptoNewsLanguage = new NewsLanguage()
            {
                LanguageName = cryptoNewsLanguageItem?.LanguageName,
                Culture = cryptoNewsLanguageItem?.Culture,
            };
            if (Constants.UseCryptoPanicNews)
            {
                if (!profile.NewsConfig.CryptoPanicNewsLanguage.Equals(liveCryptoNewsLanguage))
                {
                    _newsAndAnalyticsSettingsChanged = true;
                }
                profile.NewsConfig.CryptoPanicNewsLanguage = liveCryptoNewsLanguage;
            }
            else
            {
                if (!profile.NewsConfig.LiveCryptoNewsLanguage.Equals(liveCryptoNewsLanguage))
                {
                    _newsAndAnalyticsSettingsChanged = true;
                }
                profile.NewsConfig.LiveCryptoNewsLanguage = liveCryptoNewsLanguage;
            }


            var calendarLanguageItem = coboBoxEconomicCalendarLanguage.SelectedItem as NewsLanguageItem;
            var economicCalendarLanguage = new NewsLanguage()
            {
                LanguageName = calendarLanguageItem?.LanguageName,
                Culture = calendarLanguageItem?.Culture,
            };
            if (!profile.NewsConfig.EconomicCalendarLanguage.Equals(economicCalendarLanguage))
            {
                _economicCalendarSettingsChanged = true;
            }
            profile.NewsConfig.EconomicCalendarLanguage = economicCalendarLanguage;
        }

        private void InitializeDebugTab(Config profile)
        {
        }
        private void SaveDebugTab(Config profile)
        {
        }

        /// <summary>
        /// The folder browser starts at Config.HistoryDirectory. The text box changes only when the
        /// user confirms with OK; cancelling keeps the old text.
        /// </summary>
        private void buttonBroswe_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new FolderBrowserDialog();
            dialog.ShowNewFolderButton = true;
            dialog.SelectedPath = Config.HistoryDirectory;
            dialog.Description = "Select a folder to store files with a history of quotations";

            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                textBoxHistoryDirectory.Text = dialog.SelectedPath;
            }
        }

        /// <summary>
        /// The checking period combo's index is the enum's integer value, so the item order must
        /// match the order of UpdatesCheckingPeriod.
        /// </summary>
        private void InitializeUpdatesTab(Config profile)
        {
            AutoUpdate.IsChecked = profile.Updates.IsAutoUpdate;
            NotifyButChooseWhenUpdate.IsChecked = profile.Updates.IsNotifyButChooseWhenUpdate;
            CheckingPeriod.SelectedIndex = (int)profile.Updates.CheckingPeriod;
        }

        /// <summary>
        /// IsChecked == true treats an unset checkbox as false. The selected index is cast straight
        /// back to UpdatesCheckingPeriod.
        /// </summary>
        private void SaveUpdatesTab(Config profile)
        {
            profile.Updates.IsAutoUpdate = AutoUpdate.IsChecked == true;
            profile.Updates.IsNotifyButChooseWhenUpdate = NotifyButChooseWhenUpdate.IsChecked == true;
            profile.Updates.CheckingPeriod = (UpdatesCheckingPeriod)CheckingPeriod.SelectedIndex;
        }
    }
}
