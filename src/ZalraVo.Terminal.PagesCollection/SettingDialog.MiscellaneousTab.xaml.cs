/*
 * Loads the settings dialog's miscellaneous options from a profile and saves them back, and
 * handles the dialog's buttons, login and server editing, the update check and restart warnings
 * for storage options. Enum-backed combos show localized strings, so saving matches the selected
 * text against each enum member's localized name to recover the value. Saving writes into
 * profile.MiscellaneousConfig and calls _controller only where the shown code compares old and new
 * values or always notifies. InitializeMiscellaneousTab must run before SaveMiscellaneousTab,
 * because the combo selections and ClockPanelItems that saving reads come from it. Most event
 * handlers return early while _init is set, so filling controls in code does not write back into
 * _loginsList.
 */
using DevExpress.Xpf.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.PagesCollection.Update;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Settings.Templates;
using ZalraVo.Terminal.Misc.Helpers;
using Path = System.IO.Path;
using ZalraVo.Terminal.Misc.ViewModels;

namespace ZalraVo.Terminal.PagesCollection
{
    /// <summary>
    /// Interaction logic for SettingDialog.xaml
    /// </summary>
    public partial class SettingDialog : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Fills the tab's controls from profile. Enum combos get lists of localized strings rather
        /// than enum values, and the current value is selected by localizing it, so the stored
        /// value and the list must localize identically for the selection to appear.
        /// </summary>
        private void InitializeMiscellaneousTab(Settings.Configs.Config profile)
        {
            showAssetIconsCheckBox.IsChecked = profile.MiscellaneousConfig.ShowAssetIcons;
            showStocksAsset2IconsCheckBox.IsChecked = profile.MiscellaneousConfig.ShowStocksAsset2Icons;
            showCountryFlagsCheckBox.IsChecked = profile.MiscellaneousConfig.ShowCountryFlags;
            basicModeCheckBox.IsChecked = profile.MiscellaneousConfig.IsBasicMode;

            // Items follow Enum.GetValues order, which is the members' ascending underlying-value
            // order.
            var symbolDisplayNameModeList = new List<string>();

            foreach (var item in Enum.GetValues(typeof(SymbolDisplayNameMode)))
            {
                symbolDisplayNameModeList.Add(LocalizationHelper.Localize((Enum)item));
            }
            comboBoxSymbolDisplayNameMode.ItemsSource = symbolDisplayNameModeList;
            comboBoxSymbolDisplayNameMode.SelectedItem = LocalizationHelper.Localize(profile.MiscellaneousConfig.SymbolDisplayNameMode);

            var symbolsDoubleClickActionList = new List<string>();
            foreach (var item in Enum.GetValues(typeof(MarketWatchAction)))
            {
                symbolsDoubleClickActionList.Add(LocalizationHelper.Localize((Enum)item));
            }
            comboBoxSymbolsDoubleClickAction.ItemsSource = symbolsDoubleClickActionList;
            comboBoxSymbolsDoubleClickAction.SelectedItem = LocalizationHelper.Localize(profile.MiscellaneousConfig.SymbolsDoubleClickAction);

            // The same list instance is the ItemsSource of six combos; each keeps its own
            // SelectedItem, but any change to this list would show in all of them.
            comboBoxHeatMapDoubleClickAction.ItemsSource = symbolsDoubleClickActionList;
            comboBoxHeatMapDoubleClickAction.SelectedItem = LocalizationHelper.Localize(profile.MiscellaneousConfig.HeatMapDoubleClickAction);

            comboBoxOctDoubleClickAction.ItemsSource = symbolsDoubleClickActionList;
            comboBoxOctDoubleClickAction.SelectedItem = LocalizationHelper.Localize(profile.MiscellaneousConfig.OctDoubleClickAction);

            comboBoxPulseDoubleClickAction.ItemsSource = symbolsDoubleClickActionList;
            comboBoxPulseDoubleClickAction.SelectedItem = LocalizationHelper.Localize(profile.MiscellaneousConfig.PulseDoubleClickAction);

            comboBoxHistoryDoubleClickAction.ItemsSource = symbolsDoubleClickActionList;
            comboBoxHistoryDoubleClickAction.SelectedItem = LocalizationHelper.Localize(profile.MiscellaneousConfig.HistoryDoubleClickAction);

            comboBoxDividendsDoubleClickAction.ItemsSource = symbolsDoubleClickActionList;
            comboBoxDividendsDoubleClickAction.SelectedItem = LocalizationHelper.Localize(profile.MiscellaneousConfig.NewsDividendsDoubleClickAction);

            var tradeTabSummaryList = new List<string>();
            foreach (var item in Enum.GetValues(typeof(TradeTabAction)))
            {
                tradeTabSummaryList.Add(LocalizationHelper.Localize((Enum)item));
            }
            comboBoxTradeDoubleClickAction.ItemsSource = tradeTabSummaryList;
            comboBoxTradeDoubleClickAction.SelectedItem = LocalizationHelper.Localize(profile.MiscellaneousConfig.TradeDoubleClickAction);

            fdsShowAllSymbolsCheckBox.IsChecked = profile.MiscellaneousConfig.FdsShowAllSymbols;
            fdsShowMarketWatchSymbolsCheckBox.IsChecked = profile.MiscellaneousConfig.FdsShowMarketWatchSymbols;
            fdsShowPortfolioSymbolsCheckBox.IsChecked = profile.MiscellaneousConfig.FdsShowPortfolioSymbols;

            var paperLayoutList = new List<string>();
            foreach (var item in Enum.GetValues(typeof(PaperLayout)))
            {
                paperLayoutList.Add(LocalizationHelper.Localize((Enum)item));
            }
            comboBoxPaperLayout.ItemsSource = paperLayoutList;
            comboBoxPaperLayout.SelectedItem = LocalizationHelper.Localize(profile.MiscellaneousConfig.PaperLayout);

            // PaperSize is bound to the raw enum values, not localized strings, so SelectedItem is
            // a boxed PaperSize and saving casts it straight back.
            comboBoxPaperSize.ItemsSource = Enum.GetValues(typeof(PaperSize));
            comboBoxPaperSize.SelectedItem = profile.MiscellaneousConfig.PaperSize;  

            // Each known city becomes a checkable item, checked unless its name is in
            // HiddenCities. Title holds the localized name, which saving maps back to the
            // unlocalized City. Each call adds one item per city to ClockPanelItems.
            foreach (var location in ClockPanelConfig.GetCities())
            {
                bool checkedState = !profile.ClockPanelConfig.HiddenCities.Any(s => s == location.City);
                ClockPanelItems.Add(new MenuItemViewModel()
                {
                    Title = LocalizationHelper.Localize(location.City),
                    IsChecked = checkedState,
                    IsCheckable = true,
                    IsEnabled = true
                });
            }
        }

        /// <summary>
        /// Copies the tab's control values into profile and notifies _controller. Old values of the
        /// icon, flag and FDS options are captured before overwriting so that their controller
        /// setters or updates run only when the value actually changed.
        /// </summary>
        private void SaveMiscellaneousTab(Settings.Configs.Config profile)
        {
            var oldShowAssetIconsValue = profile.MiscellaneousConfig.ShowAssetIcons;
            // An indeterminate (null) checkbox falls back to the config's default constant.
            profile.MiscellaneousConfig.ShowAssetIcons = showAssetIconsCheckBox.IsChecked ?? MiscellaneousConfig.DefaultShowAssetIcons;
            var oldShowStocksAsset2IconsValue = profile.MiscellaneousConfig.ShowStocksAsset2Icons;
            profile.MiscellaneousConfig.ShowStocksAsset2Icons = showStocksAsset2IconsCheckBox.IsChecked ?? MiscellaneousConfig.DefaultShowStocksAsset2Icons;
            var oldShowCountryFlagsValue = profile.MiscellaneousConfig.ShowCountryFlags;
            profile.MiscellaneousConfig.ShowCountryFlags = showCountryFlagsCheckBox.IsChecked ?? MiscellaneousConfig.DefaultShowCountryFlags;
            // Basic mode is not written into profile here; it is passed to the controller on every
            // save, whether or not it changed.
            var basicMode = basicModeCheckBox.IsChecked ?? Settings.Configs.MiscellaneousConfig.DefaultIsBasicMode;

            _controller.BasicModeUpdate(basicMode);

            // Reverse lookup: each member is localized and compared with the selected string, and
            // the first match wins; if none matches, nothing is updated. SelectedItem must be
            // non-null here, or ToString throws.
            foreach (var item in Enum.GetValues(typeof(SymbolDisplayNameMode)))
            {
                var value = LocalizationHelper.Localize((Enum)item);

                if (comboBoxSymbolDisplayNameMode.SelectedItem.ToString() == value)
                {
                    _controller.UpdateSymbolDisplayNameMode((SymbolDisplayNameMode)item);
                    break;
                }
            }

            // One pass serves all six combos because they share one item list. There is no break,
            // so each combo can match a different member in the same pass; every SelectedItem must
            // be non-null.
            foreach (var item in Enum.GetValues(typeof(MarketWatchAction)))
            {
                var value = LocalizationHelper.Localize((Enum)item);

                if (comboBoxSymbolsDoubleClickAction.SelectedItem.ToString() == value)
                {
                    profile.MiscellaneousConfig.SymbolsDoubleClickAction = (MarketWatchAction)item;
                }
                if (comboBoxHeatMapDoubleClickAction.SelectedItem.ToString() == value)
                {
                    profile.MiscellaneousConfig.HeatMapDoubleClickAction = (MarketWatchAction)item;
                }
                if (comboBoxOctDoubleClickAction.SelectedItem.ToString() == value)
                {
                    profile.MiscellaneousConfig.OctDoubleClickAction = (MarketWatchAction)item;
                }
                if (comboBoxPulseDoubleClickAction.SelectedItem.ToString() == value)
                {
                    profile.MiscellaneousConfig.PulseDoubleClickAction = (MarketWatchAction)item;
                }
                if (comboBoxHistoryDoubleClickAction.SelectedItem.ToString() == value)
                {
                    profile.MiscellaneousConfig.HistoryDoubleClickAction = (MarketWatchAction)item;
                }
                if (comboBoxDividendsDoubleClickAction.SelectedItem.ToString() == value)
                {
                    profile.MiscellaneousConfig.NewsDividendsDoubleClickAction = (MarketWatchAction)item;
                }
            }

            foreach (var item in Enum.GetValues(typeof(TradeTabAction)))
            {
                var value = LocalizationHelper.Localize((Enum)item);

                if (comboBoxTradeDoubleClickAction.SelectedItem.ToString() == value)
                {
                    profile.MiscellaneousConfig.TradeDoubleClickAction = (TradeTabAction)item;
                    break;
                }
            }

            // The controller setters run only on a real change; for example, ShowAssetIcons stored
            // true and checkbox still true leaves the controller untouched.
            if (oldShowAssetIconsValue != profile.MiscellaneousConfig.ShowAssetIcons)
            {
                _controller.ShowAssetIcons = profile.MiscellaneousConfig.ShowAssetIcons;
            }

            if (oldShowStocksAsset2IconsValue != profile.MiscellaneousConfig.ShowStocksAsset2Icons)
            {
                _controller.ShowStocksAsset2Icons = profile.MiscellaneousConfig.ShowStocksAsset2Icons;
            }

            if (oldShowCountryFlagsValue != profile.MiscellaneousConfig.ShowCountryFlags)
            {
                _controller.ShowCountryFlags = profile.MiscellaneousConfig.ShowCountryFlags;
            }

            var oldFdsShowAllSymbols = profile.MiscellaneousConfig.FdsShowAllSymbols;
            // IsChecked.Value throws InvalidOperationException when the checkbox is indeterminate,
            // so these three checkboxes must hold true or false.
            profile.MiscellaneousConfig.FdsShowAllSymbols = fdsShowAllSymbolsCheckBox.IsChecked.Value;
            var oldFdsShowMarketWatchSymbols = profile.MiscellaneousConfig.FdsShowMarketWatchSymbols;
            profile.MiscellaneousConfig.FdsShowMarketWatchSymbols = fdsShowMarketWatchSymbolsCheckBox.IsChecked.Value;
            var oldFdsShowPortfolioSymbols = profile.MiscellaneousConfig.FdsShowPortfolioSymbols;
            profile.MiscellaneousConfig.FdsShowPortfolioSymbols = fdsShowPortfolioSymbolsCheckBox.IsChecked.Value;

            // Any combination of changes leads to a single FdsFilterUpdate call; for example, only
            // the portfolio flag going from false to true triggers exactly one call.
            if (oldFdsShowAllSymbols != profile.MiscellaneousConfig.FdsShowAllSymbols ||
                oldFdsShowMarketWatchSymbols != profile.MiscellaneousConfig.FdsShowMarketWatchSymbols||
                oldFdsShowPortfolioSymbols != profile.MiscellaneousConfig.FdsShowPortfolioSymbols)
            {
                _controller.FdsFilterUpdate();
            }

            foreach (var item in Enum.GetValues(typeof(PaperLayout)))
            {
                var value = LocalizationHelper.Localize((Enum)item);

                if (comboBoxPaperLayout.SelectedItem.ToString() == value)
                {
                    profile.MiscellaneousConfig.PaperLayout = (PaperLayout)item;
                    break;
                }
            }

            // The direct cast works because comboBoxPaperSize's items are the boxed PaperSize
            // values set in InitializeMiscellaneousTab.
            profile.MiscellaneousConfig.PaperSize = (PaperSize)comboBoxPaperSize.SelectedItem;

            // Unchecked items are mapped back to unlocalized city names by localizing each city
            // and comparing with the item's Title. The list is passed to the controller even when
            // empty, which is the case when every city is checked.
            var hiddenCities = new List<String>();
            var cities = ClockPanelConfig.GetCities();
            foreach (var item in ClockPanelItems)
            {
                if (!item.IsChecked)
                {
                   foreach (var city in cities)
                   {
                        if (LocalizationHelper.Localize(city.City) == item.Title)
                        {
                            hiddenCities.Add(city.City);
                            break;
                        }
                   }
                }
            }
            _controller.UpdateClockItemsVisibility(hiddenCities);
        }

        /// <summary>
        /// Checking "all symbols" forces the market watch and portfolio checkboxes on and locks
        /// them, so all three flags save as true.
        /// </summary>
        private void FdsShowAllSymbolsCheckBox_OnChecked(object sender, RoutedEventArgs e)
        {
            fdsShowMarketWatchSymbolsCheckBox.IsChecked = fdsShowPortfolioSymbolsCheckBox.IsChecked = true;
            fdsShowMarketWatchSymbolsCheckBox.IsEnabled = fdsShowPortfolioSymbolsCheckBox.IsEnabled = false;
        }

        /// <summary>
        /// Unchecking only re-enables the two checkboxes; they stay checked until the user clears
        /// them.
        /// </summary>
        private void FdsShowAllSymbolsCheckBox_OnUnchecked(object sender, RoutedEventArgs e)
        {
            fdsShowMarketWatchSymbolsCheckBox.IsEnabled = fdsShowPortfolioSymbolsCheckBox.IsEnabled = true;
        }

        /// <summary>
        /// DialogResult is set to true before the profile is saved; SaveProfile then runs and the
        /// window is closed.
        /// </summary>
        void okButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            SaveProfile();
            Close();
        }

        /// <summary>
        /// Cancel saves nothing; it only restores the one-click trading mode when the static
        /// Config.OneClickTrading no longer equals the value captured in _prevOneClickTradingMode.
        /// </summary>
        void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            if (_prevOneClickTradingMode != Settings.Configs.Config.OneClickTrading)
            {
                _controller.UpdateOneClickTradingMode(_prevOneClickTradingMode);
            }
        }

        /// <summary>
        /// Acts according to the ActiveTab string, showing a yes/no confirmation owned by and
        /// centred on this dialog for the charts and Oct tabs.
        /// </summary>
        void btnApplyToAll_Click(object sender, RoutedEventArgs e)
        {
            if (ActiveTab == "ChartsTab")
            {
                var yesNoDialog = new YesNoDialog(Settings.Configs.LocalizationHelper.Localize("areYouSureSettingsToAllCharts"), Settings.Configs.LocalizationHelper.Localize("warning"), SystemIcons.Question);
                yesNoDialog.Owner = this;
                yesNoDialog.YesNoWindow.Width = 430;
                yesNoDialog.YesNoWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                bool? result = yesNoDialog.ShowDialog();

                // Only an explicit yes continues; a null or false result leaves everything
                // unchanged.
                if (result != null && result == true)
                {
                    // The chart tab is saved into _profile first so the template passed on
                    // reflects the current controls; a clone is passed, so receivers do not share
                    // the profile's template instance.
                    SaveChartTab(_profile);
                    ApplyTemplateToAllAction?.Invoke((ChartTemplate)_profile.Chart.DefaultTemplate.Clone());
                }
            }

            if (ActiveTab == "OctTab")
            {
                var yesNoDialog = new YesNoDialog(Settings.Configs.LocalizationHelper.Localize("areYouSureSettingsToAllOct"), Settings.Configs.LocalizationHelper.Localize("warning"), SystemIcons.Question);
                yesNoDialog.Owner = this;
                yesNoDialog.YesNoWindow.Width = 430;
                yesNoDialog.YesNoWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                yesNoDialog.ShowDialog();
            }
        }

        /// <summary>
        /// Looks up the help keyword for the active tab; a missing or empty entry falls back to the
        /// general settings keyword. Any exception from opening help is caught and ignored, so the
        /// dialog stays open and usable.
        /// </summary>
        void helpButton_Click(object sender, RoutedEventArgs e)
        {
            string url = null;
            _tabItemsUrls.TryGetValue(ActiveTab, out url);
            if (string.IsNullOrEmpty(url))
                url = "zalravoTerminalSettings";

            try { Help.OpenHelpForKeyword(url); }
            catch { }
        }

        /// <summary>
        /// A chosen login pushes its server, name and password into the controls; items that are
        /// not LoginInfo are ignored.
        /// </summary>
        void logins_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_init)
                return;
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                var login = e.AddedItems[0] as LoginInfo;
                if (login != null)
                    SetLoginControlsBody(login);
            }
        }

        /// <summary>
        /// Text input, selection and key-up are three routes for server text, and each writes into
        /// the selected login entry through UpdateServerField.
        /// </summary>
        void servers_TextInput(object sender, TextCompositionEventArgs e)
        {
            if (_init)
                return;
            UpdateServerField(e.ControlText);
        }

        void servers_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_init)
                return;
            if (e.AddedItems != null && e.AddedItems.Count > 0)
                UpdateServerField(e.AddedItems[0].ToString());
        }

        void servers_KeyUp(object sender, KeyEventArgs e)
        {
            if (_init)
                return;
            // Reads servers.Text on key-up, so the value already includes the key just typed.
            UpdateServerField(servers.Text);
        }

        /// <summary>
        /// The update window is shown modally; the handler is attached only for its lifetime and
        /// detached once ShowDialog returns, relaying any requested version through this dialog's
        /// NeedUpdateToVersion event.
        /// </summary>
        void buttonUpdate_Click(object sender, RoutedEventArgs e)
        {
            CheckLatestVersion win = new CheckLatestVersion();
            win.Owner = this;
            win.IsUpdateRunning = _isUpdateRunning;
            win.NeedUpdateToVersion += OnNeedUpdateToVersion;
            win.ShowDialog();
            win.NeedUpdateToVersion -= OnNeedUpdateToVersion;
        }

        private void OnNeedUpdateToVersion(Version version)
        {
            if (NeedUpdateToVersion != null)
                NeedUpdateToVersion(version);
        }

        /// <summary>
        /// logins.SelectedIndex indexes _loginsList directly, so the combo's items and the list
        /// must stay in the same order; -1 means no selection and nothing is written.
        /// </summary>
        void UpdateServerField(string server)
        {
            if (logins.SelectedIndex != -1)
                _loginsList[logins.SelectedIndex].ServerName = server;
        }

        void UpdatePasswordField(string password)
        {
            // The changed flag is set even when no login is selected and no entry is updated.
            _passwordChanged = true;
            if (logins.SelectedIndex != -1)
                _loginsList[logins.SelectedIndex].SetPassword(password);
        }

        /// <summary>
        /// A null login makes server, login and password controls non-editable; a non-null login
        /// re-enables login and password editing, and this branch does not set servers.IsEditable.
        /// </summary>
        void SetLoginControlsBody(LoginInfo login)
        {
            if (login != null)
            {
                logins.IsEditable = passwordBox.IsEnabled = true;
                servers.Text = login.ServerName;
                servers.SelectedItem = login.ServerName;
                logins.SelectedItem = login.Login;
                passwordBox.Password = login.GetPassword();
            }
            else
                servers.IsEditable = logins.IsEditable = passwordBox.IsEnabled = false;
        }

        private void passwordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (_init)
                return;
            // Only events whose source is a PasswordBox update the stored password.
            var passwordBox = e.Source as PasswordBox;
            if (passwordBox != null)
                UpdatePasswordField(passwordBox.Password);
        }

        private void SembolBeh_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_init)
                return;

            if (sender is ComboBox)
            {
                // Symbol is enabled only when the newly chosen behaviour's text equals the
                // localized "ByDefault"; for example, picking any other entry, or an empty
                // selection, disables it. The volume combo is refreshed afterwards.
                Symbol.IsEnabled = e.AddedItems != null && e.AddedItems.Count > 0 &&
                               e.AddedItems[0].ToString() == LocalizationHelper.Localize("ByDefault");
                UpdateVolumeComboBox();
            }
        }

        private void VolumeBeh_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_init)
                return;

            if (sender is ComboBox)
            {
                UpdateVolumeComboBox();
            }
        }

        /// <summary>
        /// There is no _init guard here, so selections made while filling the dialog also write
        /// DefaultSymbol; a null or non-SymbolItem selection stores null.
        /// </summary>
        private void Symbol_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selectedSymbol = Symbol.SelectedItem as SymbolItem;
            _profile.Trading.DefaultSymbol = selectedSymbol?.UniqueName;
            UpdateVolumeComboBox();
        }

        void DbTypeSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Compares with _oldDbType and warns on every selection change that differs from it.
            // SelectedItem must be a HistoryStorageType, or the unboxing cast throws.
            if ((HistoryStorageType)StorageTypeComboBox.SelectedItem != _oldDbType)
            {
                MessageBox.Show("Storage Type was changed. You must restart application for changes to take effect.",
                    Settings.Configs.LocalizationHelper.Localize("warning"), MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void StorageIsLevel2SaveCheckBox_Click(object sender, RoutedEventArgs e)
        {
            // An indeterminate checkbox counts as false.
            bool isLevel2SaveChecked = StorageIsLevel2SaveCheckBox.IsChecked.GetValueOrDefault(false);

            // Warns on each click that leaves the value different from _oldIsLevel2Save; for
            // example, starting from false, one click (true) warns and a second click (false) does
            // not.
            if (_oldIsLevel2Save != isLevel2SaveChecked)
                MessageBox.Show("Quotes Depth was changed. You must restart application for changes to take effect.",
                    LocalizationHelper.Localize("warning"), MessageBoxButton.OK, MessageBoxImage.Warning);
        }
    }
}
