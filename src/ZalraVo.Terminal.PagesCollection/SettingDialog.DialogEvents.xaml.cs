/*
 * Handles the settings window's events: one-click trading mode changes, default volume edits,
 * time-zone selection, help keywords on tab changes, and wiring for the alert-service email and
 * Telegram controls. Loaded subscribes the button handlers and controller callbacks, then requests
 * the service alert settings, and Closing removes the same handlers. The subscribe and unsubscribe
 * lists must therefore stay paired. The shared _init flag makes the trading combo handler ignore
 * the SelectionChanged it raises itself when it writes the resulting mode back.
 */
using DevExpress.Xpf.Editors;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.ControlsLibrary;
using ZalraVo.Terminal.DataModel;
using ZalraVo.Terminal.Misc;
using ZalraVo.Terminal.Misc.Helpers;
using ZalraVo.Terminal.PagesCollection.Annotations;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;

using InfoBox = System.Windows.MessageBox;
using MouseButtons = System.Windows.Forms.MouseButtons;

namespace ZalraVo.Terminal.PagesCollection
{
	public partial class SettingDialog : Window, INotifyPropertyChanged
	{
		private void comboOneClickTrading_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// When _init is true the change is ignored; the handler sets it around its own
			// SelectedItem write so that the nested SelectionChanged returns here.
			if (_init)
				return;
			var combobox = sender as ComboBox;
			// This is the localized display string of the confirmation mode; it is compared below
			// against the combo's text and selected item.
			string useMouse = LocalizeDictionary.GetLocalizedString("Strings", "confirmTradeRequest", (CultureInfo)null);
			
			// Work is done only when the selection differs from the configured mode's string, so
			// picking the mode already in force does nothing.
			if (combobox != null && combobox.SelectedItem as string != OctModeToString(Config.OneClickTrading))
			{
				_init = true;
				OneClickTradingModes octMode;
				// The disclaimer path is taken only when the combo text equals the confirmation
				// string, the newly selected item is another mode, and the current login has not
				// accepted the agreement; otherwise the selected string is converted and applied
				// directly.
				if (combobox.Text == useMouse && combobox.SelectedItem as string != useMouse && Config.Instance.TradingState.IsUserAcceptedAgreement(_controller.GetCurrentLogin()) == false)
				{
					// The dialog gets the requested mode and this window as owner; ShowDialog
					// blocks until it closes, so octMode is decided from its final flags.
					OctDisclaimerDialog octDialog = new OctDisclaimerDialog(StringToOctMode(combobox.SelectedItem as string)) { Owner = this };
					octDialog.ShowDialog();
					
					// Closing the disclaimer without choosing OCT or DCT gives confirmTradeRequest,
					// which is written back to the combo box and sent to the controller, so trading is
					// not switched to the requested mode.
					if (octDialog.IsOctSelected)
						octMode = OneClickTradingModes.oneClickTrading;
					else if (octDialog.IsDctSelected)
						octMode = OneClickTradingModes.doubleClickTrading;
					else
						octMode = OneClickTradingModes.confirmTradeRequest;
						
					// Acceptance is stored only when a trading mode was chosen and "don't ask
					// again" was ticked, so a declined or plain acceptance shows the disclaimer
					// again next time.
					if ((octDialog.IsOctSelected || octDialog.IsDctSelected) && octDialog.IsDontAskAgain)
						_profile.TradingState.AddAcceptedAgreementUser(_controller.GetCurrentLogin());
				}
				else
				{
					octMode = StringToOctMode(combobox.SelectedItem as string);
				}
				// Writing the final mode back makes the combo show what was actually applied, for
				// example confirmTradeRequest after the disclaimer was dismissed; this raises
				// SelectionChanged again, which returns early because _init is still true.
				combobox.SelectedItem = OctModeToString(octMode);
				_controller.UpdateOneClickTradingMode(octMode);
				// Cleared only after the controller update, so later user selections are handled
				// again.
				_init = false;
			}
		}

		private void Volume2_OnEditValueChanged(object sender, EditValueChangedEventArgs e)
		{
			// The editor's value is cast to double and kept in the field; nothing else is updated
			// here.
			defaultVolumeInLots = (double)Volume2.Value;
		}

		/// <summary>
		/// The setter raises change notifications for this property and for IsCustomTimeZone, which
		/// is derived from it; without the second notification, bindings to IsCustomTimeZone would
		/// keep a stale value. Equal values raise nothing.
		/// </summary>
		public int TimeKindSelectedIndex
		{
			get => _timeKindSelectedIndex;
			set
			{
				if (_timeKindSelectedIndex != value)
				{
					_timeKindSelectedIndex = value;
					OnPropertyChanged();
					OnPropertyChanged(nameof(IsCustomTimeZone));
				}
			}
		}

		/// <summary>
		/// Only index 3 counts as custom; for example, index 2 gives false and index 3 gives true.
		/// </summary>
		public bool IsCustomTimeZone => TimeKindSelectedIndex == 3;

		public event PropertyChangedEventHandler PropertyChanged;

		[NotifyPropertyChangedInvocator]
		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			// The null-conditional call avoids an exception when no binding has subscribed yet.
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// The Apply to all button is visible only for OctTab and ChartsTab and collapsed for every
		/// other tab; visibility is touched only when the tab name actually changes.
		/// </summary>
		private string ActiveTab
        {
            get => _activeTab;
            set
            {
                if (_activeTab != value)
                {
                    _activeTab = value;
                    if (_activeTab == "OctTab" || _activeTab == "ChartsTab")
                        applyToAllButton.Visibility = Visibility.Visible;
                    else
                        applyToAllButton.Visibility = Visibility.Collapsed;
                }
            }
        }

		private void tabControl1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged bubbles up from selectors inside the tabs, such as combo boxes;
            // only events whose source is a TabControl are processed.
            if (e.Source is TabControl)
            {
                string webUrl = null;
                // The selected tab's name sets ActiveTab and looks up its help keyword. For
                // ChartsTab, the keyword of the selected inner chart tab replaces it, and if no
                // inner tab is selected the outer keyword is kept.
                foreach (TabItem tabitem in tabControl1.Items)
                {

                    if (tabitem.IsSelected)
                    {
                        ActiveTab = tabitem.Name;
                        _tabItemsUrls.TryGetValue(tabitem.Name, out webUrl);
                        if (tabitem.Name == "ChartsTab")
                        {
                            if (!(chartsTabCtrl.SelectedItem is TabItem selectedChartTab))
                                break;

                            // If the inner tab has no entry, TryGetValue leaves webUrl null, so
                            // the general settings keyword below is used instead of the ChartsTab
                            // one.
                            _chartTabItemsUrls.TryGetValue(selectedChartTab.Name, out webUrl);
                        }

                        break;
                    }
                }
                // This fallback covers tabs without a mapped keyword and empty mappings.
                if (String.IsNullOrEmpty(webUrl))
                    webUrl = "zalravoTerminalSettings";

                Help.SetKeyword(OptionsWindow, webUrl);
                // Marking the event handled stops it from bubbling further to ancestors.
                e.Handled = true;
            }
        }

		private void ChartsTabCtrl_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.Source is TabControl)
            {
                string webUrl = null;

                foreach (TabItem tabitem in chartsTabCtrl.Items)
                {
                    if (tabitem.IsSelected)
                    {
                        _chartTabItemsUrls.TryGetValue(tabitem.Name, out webUrl);
                        break;
                    }
                }

                // Unlike the outer handler, there is no fallback here: an inner tab without a
                // keyword leaves the current help keyword unchanged.
                if (!String.IsNullOrEmpty(webUrl))
                    Help.SetKeyword(OptionsWindow, webUrl);

                // Marking the event handled keeps it from reaching tabControl1_SelectionChanged,
                // which would otherwise process this same event from the inner TabControl.
                e.Handled = true;
            }
        }

        #region Alert Service

        /// <summary>
        /// Subscriptions are made before the settings request, so the controller callbacks are
        /// attached when the response arrives.
        /// </summary>
        private void SettingDialog_OnLoaded(object sender, EventArgs e)
        {
            SubscribeToEvents();
            InitNotificationEmailControls();
            InitNotificationTelegramControls();
            RequestServiceAlertSettings();
        }

        /// <summary>
        /// Both Telegram panels share the chat-id and help-link handlers, while each panel has its
        /// own test handler.
        /// </summary>
        private void SubscribeToEvents()
        {
            LocalEmailSettings.btnTestEmail.Click += BtnTestLocalEmail_OnClick;
            ServiceEmailSettings.btnTestEmail.Click += BtnTestServiceEmail_OnClick;
            ServiceEmailSettings.btnModifyEmail.Click += BtnModifyServiceEmail_OnClick;
            ServiceEmailSettings.btnDeleteEmail.Click += BtnDeleteServiceEmail_OnClick;

            LocalTelegramSettings.BtnTestTelegramClick += BtnTestTelegram_OnClick;
            LocalTelegramSettings.BtnGetTelegramChatIdClick += BtnGetTelegramChatId_OnClick;
            LocalTelegramSettings.linkHelp.Click += TelegramHelpLink_OnClick;

            ServiceTelegramSettings.BtnTestTelegramClick += BtnTestServiceTelegram_OnClick;
            ServiceTelegramSettings.btnModifyTelegram.Click += BtnModifyServiceTelegram_OnClick;
            ServiceTelegramSettings.btnDeleteTelegram.Click += BtnDeleteServiceTelegram_OnClick;
            ServiceTelegramSettings.BtnGetTelegramChatIdClick += BtnGetTelegramChatId_OnClick;
            ServiceTelegramSettings.linkHelp.Click += TelegramHelpLink_OnClick;

            ServiceEnableNotificationSettings.ModifyServerAlertUserSettings += ServiceEnableNotificationSettings_OnModifyClick;

            _controller.SubscribeOnServiceAlertsEmailSettingsUpdate(OnServiceAlertsEmailSettingsUpdated);
            _controller.SubscribeOnServiceAlertsEmailModifiedUpdate(OnServiceAlertsEmailSettingsModified);
            _controller.SubscribeOnServiceAlertsEmailDeletedUpdate(OnServiceAlertsEmailSettingsDeleted);
            _controller.SubscribeOnServiceAlertsEmailTestedUpdate(OnServiceAlertsEmailSettingsTested);

            _controller.SubscribeOnServiceAlertsTelegramSettingsUpdate(OnServiceAlertsTelegramSettingsUpdated);
            _controller.SubscribeOnServiceAlertsTelegramModifiedUpdate(OnServiceAlertsTelegramSettingsModified);
            _controller.SubscribeOnServiceAlertsTelegramDeletedUpdate(OnServiceAlertsTelegramSettingsDeleted);
            _controller.SubscribeOnServiceAlertsTelegramTestedUpdate(OnServiceAlertsTelegramSettingsTested);

            _controller.SubscribeOnServiceAlertsUserSettingsUpdate(OnServiceAlertsUserSettingsUpdated);
            _controller.SubscribeOnServiceAlertsUserModifiedUpdate(OnServiceAlertsUserSettingsModified);

            _controller.SubscribeOnAlertServiceAvailabilityChanged(OnAlertServiceAvailabilityChanged);
        }

        /// <summary>
        /// This mirrors SubscribeToEvents entry for entry, using the same method groups; a removal
        /// that is missed here would leave the controller calling into a closed dialog.
        /// </summary>
        private void UnsubscribeOfEvents()
        {
            LocalEmailSettings.btnTestEmail.Click -= BtnTestLocalEmail_OnClick;
            ServiceEmailSettings.btnTestEmail.Click -= BtnTestServiceEmail_OnClick;
            ServiceEmailSettings.btnModifyEmail.Click -= BtnModifyServiceEmail_OnClick;
            ServiceEmailSettings.btnDeleteEmail.Click -= BtnDeleteServiceEmail_OnClick;

            LocalTelegramSettings.BtnTestTelegramClick -= BtnTestTelegram_OnClick;
            LocalTelegramSettings.BtnGetTelegramChatIdClick -= BtnGetTelegramChatId_OnClick;
            LocalTelegramSettings.linkHelp.Click -= TelegramHelpLink_OnClick;

            ServiceTelegramSettings.BtnTestTelegramClick -= BtnTestServiceTelegram_OnClick;
            ServiceTelegramSettings.btnModifyTelegram.Click -= BtnModifyServiceTelegram_OnClick;
            ServiceTelegramSettings.btnDeleteTelegram.Click -= BtnDeleteServiceTelegram_OnClick;
            ServiceTelegramSettings.BtnGetTelegramChatIdClick -= BtnGetTelegramChatId_OnClick; 
            ServiceTelegramSettings.linkHelp.Click -= TelegramHelpLink_OnClick;

            ServiceEnableNotificationSettings.ModifyServerAlertUserSettings -= ServiceEnableNotificationSettings_OnModifyClick;

            _controller.UnsubscribeOnServiceAlertsEmailSettingsUpdate(OnServiceAlertsEmailSettingsUpdated);
            _controller.UnsubscribeOnServiceAlertsEmailModifiedUpdate(OnServiceAlertsEmailSettingsModified);
            _controller.UnsubscribeOnServiceAlertsEmailDeletedUpdate(OnServiceAlertsEmailSettingsDeleted);
            _controller.UnsubscribeOnServiceAlertsEmailTestedUpdate(OnServiceAlertsEmailSettingsTested);

            _controller.UnsubscribeOnServiceAlertsTelegramSettingsUpdate(OnServiceAlertsTelegramSettingsUpdated);
            _controller.UnsubscribeOnServiceAlertsTelegramModifiedUpdate(OnServiceAlertsTelegramSettingsModified);
            _controller.UnsubscribeOnServiceAlertsTelegramDeletedUpdate(OnServiceAlertsTelegramSettingsDeleted);
            _controller.UnsubscribeOnServiceAlertsTelegramTestedUpdate(OnServiceAlertsTelegramSettingsTested);

            _controller.UnsubscribeOnServiceAlertsUserSettingsUpdate(OnServiceAlertsUserSettingsUpdated);
            _controller.UnsubscribeOnServiceAlertsUserModifiedUpdate(OnServiceAlertsUserSettingsModified);

            _controller.UnsubscribeOnAlertServiceAvailabilityChanged(OnAlertServiceAvailabilityChanged);
        }

        /// <summary>
        /// The fixed email buttons are shown; their Click handlers were attached in
        /// SubscribeToEvents.
        /// </summary>
        private void InitNotificationEmailControls()
        {
            LocalEmailSettings.btnTestEmail.Visibility = System.Windows.Visibility.Visible;

            ServiceEmailSettings.btnModifyEmail.Visibility = System.Windows.Visibility.Visible;
            ServiceEmailSettings.btnDeleteEmail.Visibility = System.Windows.Visibility.Visible;
        }

        private void InitNotificationTelegramControls()
        {
            LocalTelegramSettings.btnTestTelegram.Visibility = System.Windows.Visibility.Visible;

            ServiceTelegramSettings.btnModifyTelegram.Visibility = System.Windows.Visibility.Visible;
            ServiceTelegramSettings.btnDeleteTelegram.Visibility = System.Windows.Visibility.Visible;

            // This runs after the fixed Visible assignments above, so its decision about the test
            // buttons is the one that takes effect.
            DefineAlertServiceTestButtonsVisibility();
        }
        
        #endregion

        /// <summary>
        /// Unsubscribing here pairs with SettingDialog_OnLoaded, so each Loaded subscription is
        /// released when the window closes.
        /// </summary>
        private void SettingDialog_OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            UnsubscribeOfEvents();
        }
    }
}
