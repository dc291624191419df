/*
 * Connects this settings window to its compiled XAML by hand. InitializeComponent loads the XAML
 * into this instance, copies every named element into a field by looking it up by name, and then
 * calls AttachLayoutEvents to subscribe the window's handlers. The order matters because lookups
 * only succeed after the load, and subscriptions need the fields already filled. NewsLanguageItem
 * is a small data holder that pairs a resource key with a culture and a display string for the
 * news language choices.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

using ZalraVo.Terminal.ControlsLibrary.ExtendedControls;
using ZalraVo.Terminal.PagesCollection.SettingsDialog;

namespace ZalraVo.Terminal.PagesCollection
{
    public partial class SettingDialog : Window, INotifyPropertyChanged
    {
        #region Named elements

        /// <summary>
        /// Set to the window itself at the start of InitializeComponent, so the Loaded and Closing
        /// subscriptions go through the same field pattern as every other named element.
        /// </summary>
        internal SettingDialog OptionsWindow;
        /// <summary>
        /// Each field below stays null until InitializeComponent runs and is filled by looking up
        /// its own field name, so a field name must match the x:Name in the XAML exactly, including
        /// case; otherwise the field stays null.
        /// </summary>
        internal TabControl tabControl1;
        internal TabItem tabItem1;
        internal TextBlock textBlock2;
        internal ComboBox logins;
        internal TextBlock textBlock5;
        internal PasswordBox passwordBox;
        internal Button button5;
        internal TextBlock textBlock1;
        internal ComboBox servers;
        internal CheckBox enableAutoLogon;
        internal CheckBox runAtStartup;
        internal CheckBox enableConfirmation;
        internal CheckBox enableProxy;
        internal Button button6;
        internal TextBlock textBlock27;
        internal ComboBox comboTimeKind;
        internal ComboBox comboBoxTimeZone;
        internal CheckBox enableLiveNewsAnalytics;
        internal CheckBox enableEconomicCalendar;
        internal TextBlock textBlockLiveNewsAnalyticsLanguage;
        internal ComboBox comboBoxLiveNewsAnalyticsLanguage;
        internal TextBlock textBlockLiveCryptoNewsLanguage;
        internal ComboBox comboBoxLiveCryptoNewsLanguage;
        internal TextBlock textBlockEconomicCalendarLanguage;
        internal ComboBox coboBoxEconomicCalendarLanguage;
        internal TextBlock textBlockNewsUpdatePeriod;
        internal SpinEditEx spinNewsUpdatePeriod2;
        internal TabItem ChartsTab;
        internal TabControl chartsTabCtrl;
        internal TabItem chartCommon;
        internal RadioButton rbtnBarChart;
        internal RadioButton rbtnCandleSticks;
        internal RadioButton rbtnLineChart;
        internal RadioButton rbtnAreaChart;
        internal GroupBox groupBox1;
        internal CheckBox checkAutoScroll;
        internal CheckBox checkChartShift;
        internal CheckBox checkShowOHLC;
        internal CheckBox checkShowBidline;
        internal CheckBox checkShowAskline;
        internal CheckBox checkShowPeriodSeparators;
        internal CheckBox checkShowGrid;
        internal CheckBox checkShowTradeLevels;
        internal ComboBox comboShowPrices;
        internal ComboBox comboVolume;
        internal ComboBox comboVolumeMode;
        internal ComboBox comboPeriodicity;
        internal Slider zoomSlider;
        internal TextBlock txtBlockScrlSens;
        internal ComboBox cmbScrlSens;
        internal ZalraVo.Terminal.ControlsLibrary.SimpleNumericComboBox.SimpleNumericComboBox cmbMaxBarsInChart;
        internal TextBlock textBlock4;
        internal SpinEditEx spinMagnetSensitivity2;
        internal CheckBox checkSelectObjectBySingleClick;
        internal CheckBox checkColorPrint;
        internal CheckBox checkSaveDeletedChartsToReopen;
        internal TabItem chartColors;
        internal ComboBox cmbColorScheme;
        internal TabItem chartHistogram;
        internal TabItem TradeTab;
        internal ComboBox SymbolBeh;
        internal ComboBox Symbol;
        internal TextBlock textBlock8;
        internal TextBlock textBlock9;
        internal ComboBox VolumeBeh;
        internal SpinEditEx Volume2;
        internal ComboBox comboVolumeLotQty;
        internal ComboBox StopLevelsBeh;
        internal TextBlock textBlock11;
        internal TextBlock textBlock28;
        internal ComboBox comboOneClickTrading;
        internal TextBlock textBlock24;
        internal SpinEditEx TpSlPips2;
        internal TextBlock textBlockSlippageType;
        internal ComboBox comboSlippageType;
        internal TextBlock textBlockPnLDisplayMode;
        internal ComboBox comboPnLDisplayMode;
        internal CheckBox isShowTradeNotification;
        internal CheckBox isTradingEnabled;
        internal TextBlock textBlock23;
        internal SpinEditEx Maximumdepth2;
        internal ComboBox comboHistogramItems;
        internal ComboBox comboHistogramAlignment;
        internal TextBlock subscriptionNameTextBlock;
        internal TextBlock subscriptionInfoTextBlock;
        internal CheckBox isShowMyLimitsInL2CheckBox;
        internal CheckBox isShowVolumesOfMyLimitsInL2CheckBox;
        internal ComboBox comboTnSHistogramItems;
        internal SpinEditEx MaxTnSItemsCount2;
        internal CheckBox isShowAsset2VolumeInTnS;
        internal TabItem StorageTab;
        internal GroupBox StorageHistoryGroupBox;
        internal ComboBox StorageTypeComboBox;
        internal TextBox StoragePath;
        internal Button browseStoragePathButton;
        internal Infragistics.Controls.Schedules.Primitives.SimpleNumericTextBox historySize;
        internal Infragistics.Controls.Gauges.XamLinearGauge historyGauge;
        internal Button CleanUpHistory;
        internal CheckBox createFullDumpCheckBox;
        internal CheckBox decodeFixLogsCheckBox;
        internal TextBlock enableFixLogsMessageTextBlock;
        internal CheckBox enableQuoteFeedLogsCheckBox;
        internal CheckBox enableQuoteStoreLogsCheckBox;
        internal CheckBox enableTradingLogsCheckBox;
        internal TextBlock enableLogsMessageTextBlock;
        internal ComboBox comboLogSeverityLevel;
        internal TextBox LogsPath;
        internal Button browseLogsPathButton;
        internal Infragistics.Controls.Schedules.Primitives.SimpleNumericTextBox logsSize;
        internal Infragistics.Controls.Gauges.XamLinearGauge logsGauge;
        internal Button CleanUpLogs;
        internal CheckBox StorageIsLevel2SaveCheckBox;
        internal TabItem UpdatesTab;
        internal TextBox textBoxUpdateAppID;
        internal CheckBox AutoUpdate;
        internal CheckBox NotifyButChooseWhenUpdate;
        internal ComboBox CheckingPeriod;
        internal Button buttonUpdate;
        internal TabItem tabDebug;
        internal TextBlock tbFdkVersion;
        internal TextBlock tbTraderProtVersion;
        internal TextBlock tbUsedProtVersion;
        internal CheckBox checkBoxSimulationMode;
        internal TextBlock textBlock25;
        internal TextBox textBoxHistoryDirectory;
        internal Button buttonBrowse;
        internal TabItem ObjectsTab;
        internal CheckBox checkBox7;
        internal CheckBox checkBox8;
        internal CheckBox checkBox9;
        internal CheckBox checkBox10;
        internal CheckBox checkBox13;
        internal CheckBox checkBox12;
        internal CheckBox checkBox14;
        internal CheckBox checkBox15;
        internal CheckBox checkBox16;
        internal TabItem PublishTab;
        internal Grid grid4;
        internal CheckBox checkBox17;
        internal TextBlock textBlock16;
        internal TextBlock textBlock17;
        internal TextBlock textBlock18;
        internal TextBlock textBlock19;
        internal TextBlock textBlock20;
        internal Button button8;
        internal TextBox textBox9;
        internal TextBox textBox10;
        internal TextBox textBox11;
        internal TextBox textBox12;
        internal TextBox textBox13;
        internal CheckBox checkBox18;
        internal StackPanel stackPanel3;
        internal TextBlock textBlock21;
        internal ComboBox comboBox4;
        internal TextBlock textBlock22;
        internal TabItem tabItemEvents;
        internal DataGrid gridEvents;
        internal TabItem NotificationsTab;
        internal TabControl notificationTabCtrl;
        internal TabItem LocalAlertCommunicationTabItem;
        internal EmailSettingControl LocalEmailSettings;
        internal TelegramSettingControl LocalTelegramSettings;
        internal TabItem ServerAlertCommunicationTabItem;
        internal EmailSettingControl ServiceEmailSettings;
        internal TelegramSettingControl ServiceTelegramSettings;
        internal TabItem LocalAlertNotificationsTabItem;
        internal EnableNotificationsControl LocalEnableNotificationSettings;
        internal TabItem ServerAlertNotificationsTabItem;
        internal EnableNotificationsControl ServiceEnableNotificationSettings;
        internal TabItem AlgoTab;
        internal CheckBox enableAlgoAlertsCheckBox;
        internal CheckBox showPopupsForAlgoAlertsCheckBox;
        internal CheckBox sendEmailNotificationsForAlgoAlertsCheckBox;
        internal CheckBox sendTelegramNotificationsForAlgoAlertsCheckBox;
        internal TextBox LegacyIndicatorsPackagesPath;
        internal Button browseLegacyIndicatorsPackagesPathButton;
        internal TextBox TerminalAlgoPackagesPath;
        internal Button browseTerminalAlgoPackagesPathButton;
        internal TextBox CommonAlgoPackagesPath;
        internal Button SelectCommonAlgoPackagesPathButton;
        internal Button browseCommonAlgoPackagesPathButton;
        internal TabItem MiscellaneousTab;
        internal CheckBox showAssetIconsCheckBox;
        internal CheckBox showStocksAsset2IconsCheckBox;
        internal CheckBox showCountryFlagsCheckBox;
        internal CheckBox fdsShowAllSymbolsCheckBox;
        internal CheckBox fdsShowMarketWatchSymbolsCheckBox;
        internal CheckBox fdsShowPortfolioSymbolsCheckBox;
        internal TextBlock textBlockSymbolsDoubleClickAction;
        internal ComboBox comboBoxSymbolsDoubleClickAction;
        internal TextBlock textBlockHeatMapDoubleClickAction;
        internal ComboBox comboBoxHeatMapDoubleClickAction;
        internal TextBlock textBlockOctDoubleClickAction;
        internal ComboBox comboBoxOctDoubleClickAction;
        internal TextBlock textBlockPulseDoubleClickAction;
        internal ComboBox comboBoxPulseDoubleClickAction;
        internal TextBlock textBlockTradeDoubleClickAction;
        internal ComboBox comboBoxTradeDoubleClickAction;
        internal TextBlock textBlockHistoryDoubleClickAction;
        internal ComboBox comboBoxHistoryDoubleClickAction;
        internal TextBlock textBlockDividendsDoubleClickAction;
        internal ComboBox comboBoxDividendsDoubleClickAction;
        internal CheckBox basicModeCheckBox;
        internal ComboBox comboBoxSymbolDisplayNameMode;
        internal ComboBox comboBoxPaperLayout;
        internal ComboBox comboBoxPaperSize;
        internal StackPanel stackPanel1;
        internal Button applyToAllButton;
        internal Button okButton;
        internal Button cancelButton;
        internal Button helpButton;

        #endregion

        #region Layout

        /// <summary>
        /// FindName returns null for an unknown name, and the "as" cast turns a type mismatch into
        /// null as well, so neither case throws here. A wrong name or type only shows up later,
        /// when AttachLayoutEvents or another member dereferences the field and throws a
        /// NullReferenceException.
        /// </summary>
        private T Find<T>(string name) where T : class
        {
            return FindName(name) as T;
        }

        /// <summary>
        /// Assigning OptionsWindow first and loading the XAML second is required: LoadComponent
        /// builds the element tree into this instance and registers its names in the window's
        /// namescope, which is what Find searches. AttachLayoutEvents is called last, so every
        /// field it touches has already been looked up.
        /// </summary>
        private void InitializeComponent()
        {
            OptionsWindow = this;
            Application.LoadComponent(this, new System.Uri("/ZalraVo.Terminal.PagesCollection;component/settingdialog.xaml", System.UriKind.Relative));

            tabControl1 = Find<TabControl>(nameof(tabControl1));
            tabItem1 = Find<TabItem>(nameof(tabItem1));
            textBlock2 = Find<TextBlock>(nameof(textBlock2));
            logins = Find<ComboBox>(nameof(logins));
            textBlock5 = Find<TextBlock>(nameof(textBlock5));
            passwordBox = Find<PasswordBox>(nameof(passwordBox));
            button5 = Find<Button>(nameof(button5));
            textBlock1 = Find<TextBlock>(nameof(textBlock1));
            servers = Find<ComboBox>(nameof(servers));
            enableAutoLogon = Find<CheckBox>(nameof(enableAutoLogon));
            runAtStartup = Find<CheckBox>(nameof(runAtStartup));
            enableConfirmation = Find<CheckBox>(nameof(enableConfirmation));
            enableProxy = Find<CheckBox>(nameof(enableProxy));
            button6 = Find<Button>(nameof(button6));
            textBlock27 = Find<TextBlock>(nameof(textBlock27));
            comboTimeKind = Find<ComboBox>(nameof(comboTimeKind));
            comboBoxTimeZone = Find<ComboBox>(nameof(comboBoxTimeZone));
            enableLiveNewsAnalytics = Find<CheckBox>(nameof(enableLiveNewsAnalytics));
            enableEconomicCalendar = Find<CheckBox>(nameof(enableEconomicCalendar));
            textBlockLiveNewsAnalyticsLanguage = Find<TextBlock>(nameof(textBlockLiveNewsAnalyticsLanguage));
            comboBoxLiveNewsAnalyticsLanguage = Find<ComboBox>(nameof(comboBoxLiveNewsAnalyticsLanguage));
            textBlockLiveCryptoNewsLanguage = Find<TextBlock>(nameof(textBlockLiveCryptoNewsLanguage));
            comboBoxLiveCryptoNewsLanguage = Find<ComboBox>(nameof(comboBoxLiveCryptoNewsLanguage));
            textBlockEconomicCalendarLanguage = Find<TextBlock>(nameof(textBlockEconomicCalendarLanguage));
            coboBoxEconomicCalendarLanguage = Find<ComboBox>(nameof(coboBoxEconomicCalendarLanguage));
            textBlockNewsUpdatePeriod = Find<TextBlock>(nameof(textBlockNewsUpdatePeriod));
            spinNewsUpdatePeriod2 = Find<SpinEditEx>(nameof(spinNewsUpdatePeriod2));
            ChartsTab = Find<TabItem>(nameof(ChartsTab));
            chartsTabCtrl = Find<TabControl>(nameof(chartsTabCtrl));
            chartCommon = Find<TabItem>(nameof(chartCommon));
            rbtnBarChart = Find<RadioButton>(nameof(rbtnBarChart));
            rbtnCandleSticks = Find<RadioButton>(nameof(rbtnCandleSticks));
            rbtnLineChart = Find<RadioButton>(nameof(rbtnLineChart));
            rbtnAreaChart = Find<RadioButton>(nameof(rbtnAreaChart));
            groupBox1 = Find<GroupBox>(nameof(groupBox1));
            checkAutoScroll = Find<CheckBox>(nameof(checkAutoScroll));
            checkChartShift = Find<CheckBox>(nameof(checkChartShift));
            checkShowOHLC = Find<CheckBox>(nameof(checkShowOHLC));
            checkShowBidline = Find<CheckBox>(nameof(checkShowBidline));
            checkShowAskline = Find<CheckBox>(nameof(checkShowAskline));
            checkShowPeriodSeparators = Find<CheckBox>(nameof(checkShowPeriodSeparators));
            checkShowGrid = Find<CheckBox>(nameof(checkShowGrid));
            checkShowTradeLevels = Find<CheckBox>(nameof(checkShowTradeLevels));
            comboShowPrices = Find<ComboBox>(nameof(comboShowPrices));
            comboVolume = Find<ComboBox>(nameof(comboVolume));
            comboVolumeMode = Find<ComboBox>(nameof(comboVolumeMode));
            comboPeriodicity = Find<ComboBox>(nameof(comboPeriodicity));
            zoomSlider = Find<Slider>(nameof(zoomSlider));
            txtBlockScrlSens = Find<TextBlock>(nameof(txtBlockScrlSens));
            cmbScrlSens = Find<ComboBox>(nameof(cmbScrlSens));
            cmbMaxBarsInChart = Find<ZalraVo.Terminal.ControlsLibrary.SimpleNumericComboBox.SimpleNumericComboBox>(nameof(cmbMaxBarsInChart));
            textBlock4 = Find<TextBlock>(nameof(textBlock4));
            spinMagnetSensitivity2 = Find<SpinEditEx>(nameof(spinMagnetSensitivity2));
            checkSelectObjectBySingleClick = Find<CheckBox>(nameof(checkSelectObjectBySingleClick));
            checkColorPrint = Find<CheckBox>(nameof(checkColorPrint));
            checkSaveDeletedChartsToReopen = Find<CheckBox>(nameof(checkSaveDeletedChartsToReopen));
            chartColors = Find<TabItem>(nameof(chartColors));
            cmbColorScheme = Find<ComboBox>(nameof(cmbColorScheme));
            chartHistogram = Find<TabItem>(nameof(chartHistogram));
            TradeTab = Find<TabItem>(nameof(TradeTab));
            SymbolBeh = Find<ComboBox>(nameof(SymbolBeh));
            Symbol = Find<ComboBox>(nameof(Symbol));
            textBlock8 = Find<TextBlock>(nameof(textBlock8));
            textBlock9 = Find<TextBlock>(nameof(textBlock9));
            VolumeBeh = Find<ComboBox>(nameof(VolumeBeh));
            Volume2 = Find<SpinEditEx>(nameof(Volume2));
            comboVolumeLotQty = Find<ComboBox>(nameof(comboVolumeLotQty));
            StopLevelsBeh = Find<ComboBox>(nameof(StopLevelsBeh));
            textBlock11 = Find<TextBlock>(nameof(textBlock11));
            textBlock28 = Find<TextBlock>(nameof(textBlock28));
            comboOneClickTrading = Find<ComboBox>(nameof(comboOneClickTrading));
            textBlock24 = Find<TextBlock>(nameof(textBlock24));
            TpSlPips2 = Find<SpinEditEx>(nameof(TpSlPips2));
            textBlockSlippageType = Find<TextBlock>(nameof(textBlockSlippageType));
            comboSlippageType = Find<ComboBox>(nameof(comboSlippageType));
            textBlockPnLDisplayMode = Find<TextBlock>(nameof(textBlockPnLDisplayMode));
            comboPnLDisplayMode = Find<ComboBox>(nameof(comboPnLDisplayMode));
            isShowTradeNotification = Find<CheckBox>(nameof(isShowTradeNotification));
            isTradingEnabled = Find<CheckBox>(nameof(isTradingEnabled));
            textBlock23 = Find<TextBlock>(nameof(textBlock23));
            Maximumdepth2 = Find<SpinEditEx>(nameof(Maximumdepth2));
            comboHistogramItems = Find<ComboBox>(nameof(comboHistogramItems));
            comboHistogramAlignment = Find<ComboBox>(nameof(comboHistogramAlignment));
            subscriptionNameTextBlock = Find<TextBlock>(nameof(subscriptionNameTextBlock));
            subscriptionInfoTextBlock = Find<TextBlock>(nameof(subscriptionInfoTextBlock));
            isShowMyLimitsInL2CheckBox = Find<CheckBox>(nameof(isShowMyLimitsInL2CheckBox));
            isShowVolumesOfMyLimitsInL2CheckBox = Find<CheckBox>(nameof(isShowVolumesOfMyLimitsInL2CheckBox));
            comboTnSHistogramItems = Find<ComboBox>(nameof(comboTnSHistogramItems));
            MaxTnSItemsCount2 = Find<SpinEditEx>(nameof(MaxTnSItemsCount2));
            isShowAsset2VolumeInTnS = Find<CheckBox>(nameof(isShowAsset2VolumeInTnS));
            StorageTab = Find<TabItem>(nameof(StorageTab));
            StorageHistoryGroupBox = Find<GroupBox>(nameof(StorageHistoryGroupBox));
            StorageTypeComboBox = Find<ComboBox>(nameof(StorageTypeComboBox));
            StoragePath = Find<TextBox>(nameof(StoragePath));
            browseStoragePathButton = Find<Button>(nameof(browseStoragePathButton));
            historySize = Find<Infragistics.Controls.Schedules.Primitives.SimpleNumericTextBox>(nameof(historySize));
            historyGauge = Find<Infragistics.Controls.Gauges.XamLinearGauge>(nameof(historyGauge));
            CleanUpHistory = Find<Button>(nameof(CleanUpHistory));
            createFullDumpCheckBox = Find<CheckBox>(nameof(createFullDumpCheckBox));
            decodeFixLogsCheckBox = Find<CheckBox>(nameof(decodeFixLogsCheckBox));
            enableFixLogsMessageTextBlock = Find<TextBlock>(nameof(enableFixLogsMessageTextBlock));
            enableQuoteFeedLogsCheckBox = Find<CheckBox>(nameof(enableQuoteFeedLogsCheckBox));
            enableQuoteStoreLogsCheckBox = Find<CheckBox>(nameof(enableQuoteStoreLogsCheckBox));
            enableTradingLogsCheckBox = Find<CheckBox>(nameof(enableTradingLogsCheckBox));
            enableLogsMessageTextBlock = Find<TextBlock>(nameof(enableLogsMessageTextBlock));
            comboLogSeverityLevel = Find<ComboBox>(nameof(comboLogSeverityLevel));
            LogsPath = Find<TextBox>(nameof(LogsPath));
            browseLogsPathButton = Find<Button>(nameof(browseLogsPathButton));
            logsSize = Find<Infragistics.Controls.Schedules.Primitives.SimpleNumericTextBox>(nameof(logsSize));
            logsGauge = Find<Infragistics.Controls.Gauges.XamLinearGauge>(nameof(logsGauge));
            CleanUpLogs = Find<Button>(nameof(CleanUpLogs));
            StorageIsLevel2SaveCheckBox = Find<CheckBox>(nameof(StorageIsLevel2SaveCheckBox));
            UpdatesTab = Find<TabItem>(nameof(UpdatesTab));
            textBoxUpdateAppID = Find<TextBox>(nameof(textBoxUpdateAppID));
            AutoUpdate = Find<CheckBox>(nameof(AutoUpdate));
            NotifyButChooseWhenUpdate = Find<CheckBox>(nameof(NotifyButChooseWhenUpdate));
            CheckingPeriod = Find<ComboBox>(nameof(CheckingPeriod));
            buttonUpdate = Find<Button>(nameof(buttonUpdate));
            tabDebug = Find<TabItem>(nameof(tabDebug));
            tbFdkVersion = Find<TextBlock>(nameof(tbFdkVersion));
            tbTraderProtVersion = Find<TextBlock>(nameof(tbTraderProtVersion));
            tbUsedProtVersion = Find<TextBlock>(nameof(tbUsedProtVersion));
            checkBoxSimulationMode = Find<CheckBox>(nameof(checkBoxSimulationMode));
            textBlock25 = Find<TextBlock>(nameof(textBlock25));
            textBoxHistoryDirectory = Find<TextBox>(nameof(textBoxHistoryDirectory));
            buttonBrowse = Find<Button>(nameof(buttonBrowse));
            ObjectsTab = Find<TabItem>(nameof(ObjectsTab));
            checkBox7 = Find<CheckBox>(nameof(checkBox7));
            checkBox8 = Find<CheckBox>(nameof(checkBox8));
            checkBox9 = Find<CheckBox>(nameof(checkBox9));
            checkBox10 = Find<CheckBox>(nameof(checkBox10));
            checkBox13 = Find<CheckBox>(nameof(checkBox13));
            checkBox12 = Find<CheckBox>(nameof(checkBox12));
            checkBox14 = Find<CheckBox>(nameof(checkBox14));
            checkBox15 = Find<CheckBox>(nameof(checkBox15));
            checkBox16 = Find<CheckBox>(nameof(checkBox16));
            PublishTab = Find<TabItem>(nameof(PublishTab));
            grid4 = Find<Grid>(nameof(grid4));
            checkBox17 = Find<CheckBox>(nameof(checkBox17));
            textBlock16 = Find<TextBlock>(nameof(textBlock16));
            textBlock17 = Find<TextBlock>(nameof(textBlock17));
            textBlock18 = Find<TextBlock>(nameof(textBlock18));
            textBlock19 = Find<TextBlock>(nameof(textBlock19));
            textBlock20 = Find<TextBlock>(nameof(textBlock20));
            button8 = Find<Button>(nameof(button8));
            textBox9 = Find<TextBox>(nameof(textBox9));
            textBox10 = Find<TextBox>(nameof(textBox10));
            textBox11 = Find<TextBox>(nameof(textBox11));
            textBox12 = Find<TextBox>(nameof(textBox12));
            textBox13 = Find<TextBox>(nameof(textBox13));
            checkBox18 = Find<CheckBox>(nameof(checkBox18));
            stackPanel3 = Find<StackPanel>(nameof(stackPanel3));
            textBlock21 = Find<TextBlock>(nameof(textBlock21));
            comboBox4 = Find<ComboBox>(nameof(comboBox4));
            textBlock22 = Find<TextBlock>(nameof(textBlock22));
            tabItemEvents = Find<TabItem>(nameof(tabItemEvents));
            gridEvents = Find<DataGrid>(nameof(gridEvents));
            NotificationsTab = Find<TabItem>(nameof(NotificationsTab));
            notificationTabCtrl = Find<TabControl>(nameof(notificationTabCtrl));
            LocalAlertCommunicationTabItem = Find<TabItem>(nameof(LocalAlertCommunicationTabItem));
            LocalEmailSettings = Find<EmailSettingControl>(nameof(LocalEmailSettings));
            LocalTelegramSettings = Find<TelegramSettingControl>(nameof(LocalTelegramSettings));
            ServerAlertCommunicationTabItem = Find<TabItem>(nameof(ServerAlertCommunicationTabItem));
            ServiceEmailSettings = Find<EmailSettingControl>(nameof(ServiceEmailSettings));
            ServiceTelegramSettings = Find<TelegramSettingControl>(nameof(ServiceTelegramSettings));
            LocalAlertNotificationsTabItem = Find<TabItem>(nameof(LocalAlertNotificationsTabItem));
            LocalEnableNotificationSettings = Find<EnableNotificationsControl>(nameof(LocalEnableNotificationSettings));
            ServerAlertNotificationsTabItem = Find<TabItem>(nameof(ServerAlertNotificationsTabItem));
            ServiceEnableNotificationSettings = Find<EnableNotificationsControl>(nameof(ServiceEnableNotificationSettings));
            AlgoTab = Find<TabItem>(nameof(AlgoTab));
            enableAlgoAlertsCheckBox = Find<CheckBox>(nameof(enableAlgoAlertsCheckBox));
            showPopupsForAlgoAlertsCheckBox = Find<CheckBox>(nameof(showPopupsForAlgoAlertsCheckBox));
            sendEmailNotificationsForAlgoAlertsCheckBox = Find<CheckBox>(nameof(sendEmailNotificationsForAlgoAlertsCheckBox));
            sendTelegramNotificationsForAlgoAlertsCheckBox = Find<CheckBox>(nameof(sendTelegramNotificationsForAlgoAlertsCheckBox));
            LegacyIndicatorsPackagesPath = Find<TextBox>(nameof(LegacyIndicatorsPackagesPath));
            browseLegacyIndicatorsPackagesPathButton = Find<Button>(nameof(browseLegacyIndicatorsPackagesPathButton));
            TerminalAlgoPackagesPath = Find<TextBox>(nameof(TerminalAlgoPackagesPath));
            browseTerminalAlgoPackagesPathButton = Find<Button>(nameof(browseTerminalAlgoPackagesPathButton));
            CommonAlgoPackagesPath = Find<TextBox>(nameof(CommonAlgoPackagesPath));
            SelectCommonAlgoPackagesPathButton = Find<Button>(nameof(SelectCommonAlgoPackagesPathButton));
            browseCommonAlgoPackagesPathButton = Find<Button>(nameof(browseCommonAlgoPackagesPathButton));
            MiscellaneousTab = Find<TabItem>(nameof(MiscellaneousTab));
            showAssetIconsCheckBox = Find<CheckBox>(nameof(showAssetIconsCheckBox));
            showStocksAsset2IconsCheckBox = Find<CheckBox>(nameof(showStocksAsset2IconsCheckBox));
            showCountryFlagsCheckBox = Find<CheckBox>(nameof(showCountryFlagsCheckBox));
            fdsShowAllSymbolsCheckBox = Find<CheckBox>(nameof(fdsShowAllSymbolsCheckBox));
            fdsShowMarketWatchSymbolsCheckBox = Find<CheckBox>(nameof(fdsShowMarketWatchSymbolsCheckBox));
            fdsShowPortfolioSymbolsCheckBox = Find<CheckBox>(nameof(fdsShowPortfolioSymbolsCheckBox));
            textBlockSymbolsDoubleClickAction = Find<TextBlock>(nameof(textBlockSymbolsDoubleClickAction));
            comboBoxSymbolsDoubleClickAction = Find<ComboBox>(nameof(comboBoxSymbolsDoubleClickAction));
            textBlockHeatMapDoubleClickAction = Find<TextBlock>(nameof(textBlockHeatMapDoubleClickAction));
            comboBoxHeatMapDoubleClickAction = Find<ComboBox>(nameof(comboBoxHeatMapDoubleClickAction));
            textBlockOctDoubleClickAction = Find<TextBlock>(nameof(textBlockOctDoubleClickAction));
            comboBoxOctDoubleClickAction = Find<ComboBox>(nameof(comboBoxOctDoubleClickAction));
            textBlockPulseDoubleClickAction = Find<TextBlock>(nameof(textBlockPulseDoubleClickAction));
            comboBoxPulseDoubleClickAction = Find<ComboBox>(nameof(comboBoxPulseDoubleClickAction));
            textBlockTradeDoubleClickAction = Find<TextBlock>(nameof(textBlockTradeDoubleClickAction));
            comboBoxTradeDoubleClickAction = Find<ComboBox>(nameof(comboBoxTradeDoubleClickAction));
            textBlockHistoryDoubleClickAction = Find<TextBlock>(nameof(textBlockHistoryDoubleClickAction));
            comboBoxHistoryDoubleClickAction = Find<ComboBox>(nameof(comboBoxHistoryDoubleClickAction));
            textBlockDividendsDoubleClickAction = Find<TextBlock>(nameof(textBlockDividendsDoubleClickAction));
            comboBoxDividendsDoubleClickAction = Find<ComboBox>(nameof(comboBoxDividendsDoubleClickAction));
            basicModeCheckBox = Find<CheckBox>(nameof(basicModeCheckBox));
            comboBoxSymbolDisplayNameMode = Find<ComboBox>(nameof(comboBoxSymbolDisplayNameMode));
            comboBoxPaperLayout = Find<ComboBox>(nameof(comboBoxPaperLayout));
            comboBoxPaperSize = Find<ComboBox>(nameof(comboBoxPaperSize));
            stackPanel1 = Find<StackPanel>(nameof(stackPanel1));
            applyToAllButton = Find<Button>(nameof(applyToAllButton));
            okButton = Find<Button>(nameof(okButton));
            cancelButton = Find<Button>(nameof(cancelButton));
            helpButton = Find<Button>(nameof(helpButton));

            AttachLayoutEvents();
        }

        /// <summary>
        /// Every line dereferences a field, so a named element missing from the XAML makes this
        /// method throw at the first subscription that uses it, leaving later handlers unattached.
        /// </summary>
        private void AttachLayoutEvents()
        {
            // These go through OptionsWindow, which is this window, so the handlers react to the
            // dialog's own load and close; Closing is the point where a handler could cancel the
            // close.
            OptionsWindow.Loaded += SettingDialog_OnLoaded;
            OptionsWindow.Closing += SettingDialog_OnClosing;
            tabControl1.SelectionChanged += tabControl1_SelectionChanged;
            logins.SelectionChanged += logins_SelectionChanged;
            passwordBox.PasswordChanged += passwordBox_PasswordChanged;
            button5.Click += ChangePasswordButtonClick;
            // The server box gets three handlers, so typed text, key releases and list selection
            // each reach code separately.
            servers.TextInput += servers_TextInput;
            servers.SelectionChanged += servers_SelectionChanged;
            servers.KeyUp += servers_KeyUp;
            chartsTabCtrl.SelectionChanged += ChartsTabCtrl_OnSelectionChanged;
            SymbolBeh.SelectionChanged += SembolBeh_SelectionChanged;
            Symbol.SelectionChanged += Symbol_SelectionChanged;
            VolumeBeh.SelectionChanged += VolumeBeh_SelectionChanged;
            Volume2.EditValueChanged += Volume2_OnEditValueChanged;
            comboOneClickTrading.SelectionChanged += comboOneClickTrading_SelectionChanged;
            StorageTypeComboBox.SelectionChanged += DbTypeSelectionChanged;
            browseStoragePathButton.Click += BrowsePathButtonClick;
            historySize.TextChanged += historySize_TextChanged;
            CleanUpHistory.Click += CleanUpHistoryButtonClick;
            // Checked and Unchecked share one handler, so the handler runs for both transitions
            // and must read IsChecked itself to tell them apart; the same pattern is used for
            // decodeFixLogsCheckBox below.
            createFullDumpCheckBox.Checked += CreateFullDumpCheckBox_CheckedChanged;
            createFullDumpCheckBox.Unchecked += CreateFullDumpCheckBox_CheckedChanged;
            decodeFixLogsCheckBox.Checked += DecodeFixLogsCheckBox_CheckedChanged;
            decodeFixLogsCheckBox.Unchecked += DecodeFixLogsCheckBox_CheckedChanged;
            browseLogsPathButton.Click += BrowseLogsPathButtonClick;
            logsSize.TextChanged += logsSize_TextChanged;
            CleanUpLogs.Click += CleanUpLogsButtonClick;
            // Click is raised only by user interaction, not by setting IsChecked in code, so
            // loading saved values into this box does not run the handler, unlike the Checked and
            // Unchecked pairs above.
            StorageIsLevel2SaveCheckBox.Click += StorageIsLevel2SaveCheckBox_Click;
            buttonUpdate.Click += buttonUpdate_Click;
            buttonBrowse.Click += buttonBroswe_Click;

            // The EventSetter gives every DataGridCell in gridEvents the
            // PreviewMouseLeftButtonDown handler. Because it is a tunneling event, the handler
            // runs before the cell and its content handle the press. Assigning CellStyle replaces
            // any cell style the XAML may have set on this grid.
            var cellStyle = new Style(typeof(DataGridCell));
            var cellSetter = new EventSetter();
            cellSetter.Event = UIElement.PreviewMouseLeftButtonDownEvent;
            cellSetter.Handler = new MouseButtonEventHandler(DataGridCell_PreviewMouseLeftButtonDown);
            cellStyle.Setters.Add(cellSetter);
            gridEvents.CellStyle = cellStyle;
            // Registering on the grid catches SelectionChanged as it bubbles up from any Selector
            // inside it, including combo boxes in cells and the grid's own row selection;
            // GridEvents_ComboBoxSelectionChanged does the filtering.
            gridEvents.AddHandler(Selector.SelectionChangedEvent, new SelectionChangedEventHandler(GridEvents_ComboBoxSelectionChanged));

            // The common algo packages path has both a Select button and a Browse button, each
            // with its own handler.
            browseLegacyIndicatorsPackagesPathButton.Click += BrowseLegacyIndicatorsPackagesPathButtonClick;
            browseTerminalAlgoPackagesPathButton.Click += BrowseTerminalAlgoPackagesPathButtonClick;
            SelectCommonAlgoPackagesPathButton.Click += SelectCommonAlgoPackagesPathButtonClick;
            browseCommonAlgoPackagesPathButton.Click += BrowseCommonAlgoPackagesPathButtonClick;
            // Unlike the shared handlers above, this box uses separate handlers for checking and
            // unchecking.
            fdsShowAllSymbolsCheckBox.Checked += FdsShowAllSymbolsCheckBox_OnChecked;
            fdsShowAllSymbolsCheckBox.Unchecked += FdsShowAllSymbolsCheckBox_OnUnchecked;
            applyToAllButton.Click += btnApplyToAll_Click;
            okButton.Click += okButton_Click;
            cancelButton.Click += cancelButton_Click;
            helpButton.Click += helpButton_Click;
        }

        /// <summary>
        /// Only events whose OriginalSource is a ComboBox are forwarded, so row selection changes
        /// from gridEvents itself are dropped. Example: a user picks a value in a combo box inside
        /// a cell, OriginalSource is that combo box, and ComboBox_SelectionChanged receives it with
        /// the same event arguments.
        /// </summary>
        private void GridEvents_ComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.OriginalSource is ComboBox comboBox)
                ComboBox_SelectionChanged(comboBox, e);
        }

        #endregion
    }

    /// <summary>
    /// The parameterless constructor leaves all three properties null; the second constructor fills
    /// them from a language item.
    /// </summary>
    public class NewsLanguageItem
    {
        public string Culture { get; set; }
        public string LanguageName { get; set; }
        public string LanguageDisplayString { get; set; }

        public NewsLanguageItem()
        {
        }

        /// <summary>
        /// LanguageName is always set. When languageItem is null, Culture and LanguageDisplayString
        /// stay null, so bindings that show the display string would show nothing for that item.
        /// </summary>
        public NewsLanguageItem(string languageName, Common.BusinessObjects.LanguageItem languageItem)
        {
            LanguageName = languageName;
            if (languageItem != null)
            {
                Culture = languageItem.Culture;
                // The display string is the language code, a " | " separator, and then the value
                // stored under the LanguageName key in the "Strings" resource dictionary,
                // localized into the item's own culture rather than the UI culture. For example,
                // an item whose code is "de" gives "de | " followed by that entry as localized for
                // German. The CultureInfo constructor throws for a null or unrecognized culture
                // name, so a bad Culture fails the whole construction.
                LanguageDisplayString = $"{languageItem.LanguageCode} | {WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", LanguageName, new System.Globalization.CultureInfo(languageItem.Culture))}";
            }
        }
    }
}
