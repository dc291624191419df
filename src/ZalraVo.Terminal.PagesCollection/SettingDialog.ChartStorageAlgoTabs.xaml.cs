using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.PagesCollection.ChartHistogramProperties;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Settings.Templates;
using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;
using MessageBox = System.Windows.MessageBox;

namespace ZalraVo.Terminal.PagesCollection
{
    /// <summary>
    /// Chart, events, storage and algo tabs of the settings dialog, and the password button of the
    /// server tab.
    /// </summary>
    public partial class SettingDialog : Window, INotifyPropertyChanged
    {
        private const double BytesInMegabyte = 1024d * 1024d;
        private string _initialColorSchemeName;

        /// <summary>
        /// The colours edited on the colours tab; a clone of the profile's scheme until saved.
        /// </summary>
        public ChartColorScheme ChartColors
        {
            get { return _chartColors; }
            set
            {
                _chartColors = value;
                OnPropertyChanged();
            }
        }

        public ChartHistogramPropertiesViewModel HistogramViewModel
        {
            get { return _histogramViewModel; }
            set
            {
                _histogramViewModel = value;
                OnPropertyChanged();
            }
        }

        #region Charts
        private void InitializeChartTab(Config profile)
        {
            var template = profile.Chart.DefaultTemplate;

            switch (template.Type)
            {
                case ChartType.Bar: rbtnBarChart.IsChecked = true; break;
                case ChartType.Line: rbtnLineChart.IsChecked = true; break;
                case ChartType.Area: rbtnAreaChart.IsChecked = true; break;
                default: rbtnCandleSticks.IsChecked = true; break;
            }

            checkAutoScroll.IsChecked = template.AutoScroll;
            checkChartShift.IsChecked = template.Shift;
            checkShowOHLC.IsChecked = template.ShowOHLC;
            checkShowBidline.IsChecked = template.ShowBidLine;
            checkShowAskline.IsChecked = template.ShowAskLine;
            checkShowPeriodSeparators.IsChecked = template.ShowPeriodSeparators;
            checkShowGrid.IsChecked = template.ShowGrid;
            checkShowTradeLevels.IsChecked = template.ShowTradeLevels;

            // The combos hold the localized descriptions in enum order, so the selected index is
            // the position of the value in Enum.GetValues.
            _candlePriceType = template.CandlePriceType;
            FillEnumCombo(comboShowPrices, _candlePriceType);
            _showVolumes = template.ShowVolumes;
            FillEnumCombo(comboVolume, _showVolumes);
            _volumeMode = template.VolumeMode;
            FillEnumCombo(comboVolumeMode, _volumeMode);
            _period = template.Period;
            FillEnumCombo(comboPeriodicity, _period);

            _zoomId = template.ZoomId;
            zoomSlider.Minimum = ChartTemplate.MintZoomId;
            zoomSlider.Maximum = ChartTemplate.MaxZoomId;
            zoomSlider.Value = _zoomId;

            cmbScrlSens.ItemsSource = profile.Chart.ArScrollSensitivity;
            cmbScrlSens.SelectedItem = profile.Chart.ScrollSensitivity;
            cmbMaxBarsInChart.ItemsSource = profile.Chart.ArMaxBarsInChart;
            cmbMaxBarsInChart.Text = profile.Chart.MaxBarsInChart.ToString();

            spinMagnetSensitivity2.Value = profile.Objects.MagnetSensitivity;
            checkSelectObjectBySingleClick.IsChecked = profile.Objects.SelectObjectBySingleClick;
            checkColorPrint.IsChecked = profile.Chart.ColorPrint ?? false;
            checkSaveDeletedChartsToReopen.IsChecked = profile.Chart.SaveDeletedChartsToReopen;

            // A scheme that matches no preset is shown as the custom one.
            var schemeNames = ChartColorScheme.GetColorSchemeNames().ToList();
            schemeNames.Add(ChartColorScheme.CustomColorSchemeName);
            cmbColorScheme.ItemsSource = schemeNames;
            _initialColorSchemeName = ChartColorScheme.GetSchemeNameByScheme(ChartColors);
            if (string.IsNullOrEmpty(_initialColorSchemeName))
                _initialColorSchemeName = ChartColorScheme.CustomColorSchemeName;
            cmbColorScheme.SelectedItem = _initialColorSchemeName;
        }

        private void SaveChartTab(Config profile)
        {
            var template = profile.Chart.DefaultTemplate;

            if (rbtnBarChart.IsChecked == true)
                template.Type = ChartType.Bar;
            else if (rbtnLineChart.IsChecked == true)
                template.Type = ChartType.Line;
            else if (rbtnAreaChart.IsChecked == true)
                template.Type = ChartType.Area;
            else if (rbtnCandleSticks.IsChecked == true)
                template.Type = ChartType.Candle;

            template.AutoScroll = checkAutoScroll.IsChecked ?? false;
            template.Shift = checkChartShift.IsChecked ?? false;
            template.ShowOHLC = checkShowOHLC.IsChecked ?? false;
            template.ShowBidLine = checkShowBidline.IsChecked ?? false;
            template.ShowAskLine = checkShowAskline.IsChecked ?? false;
            template.ShowPeriodSeparators = checkShowPeriodSeparators.IsChecked ?? false;
            template.ShowGrid = checkShowGrid.IsChecked ?? false;
            template.ShowTradeLevels = checkShowTradeLevels.IsChecked ?? false;

            // With no selection the value loaded with the tab is kept.
            template.CandlePriceType = SelectedEnum(comboShowPrices, _candlePriceType);
            template.ShowVolumes = SelectedEnum(comboVolume, _showVolumes);
            template.VolumeMode = SelectedEnum(comboVolumeMode, _volumeMode);
            template.Period = SelectedEnum(comboPeriodicity, _period);
            template.ZoomId = (int)Math.Round(zoomSlider.Value);

            if (cmbScrlSens.SelectedItem is float scrollSensitivity)
                profile.Chart.ScrollSensitivity = scrollSensitivity;
            // Text that is not a number keeps the stored maximum.
            if (int.TryParse(cmbMaxBarsInChart.Text, out var maxBars))
                profile.Chart.MaxBarsInChart = maxBars;

            profile.Objects.MagnetSensitivity = (int)spinMagnetSensitivity2.Value;
            profile.Objects.SelectObjectBySingleClick = checkSelectObjectBySingleClick.IsChecked ?? false;
            profile.Chart.ColorPrint = checkColorPrint.IsChecked ?? false;
            profile.Chart.SaveDeletedChartsToReopen = checkSaveDeletedChartsToReopen.IsChecked ?? false;

            // Picking another preset replaces the colours; otherwise the colours edited on the
            // colours tab are kept. Both are cloned so the presets stay untouched.
            var schemeName = cmbColorScheme.SelectedItem as string;
            if (schemeName != null && schemeName != _initialColorSchemeName && schemeName != ChartColorScheme.CustomColorSchemeName)
                ChartColors = (ChartColorScheme)ChartColorScheme.GetSchemeByName(schemeName).Clone();
            template.ColorScheme = (ChartColorScheme)ChartColors.Clone();
            template.Histogram = (ChartHistogram)HistogramViewModel.HistogramProps.Clone();
        }

        private static void FillEnumCombo<T>(ComboBox combo, T value) where T : struct, Enum
        {
            var values = Enum.GetValues(typeof(T)).Cast<Enum>().ToList();
            combo.ItemsSource = values.Select(LocalizationHelper.Localize).ToList();
            combo.SelectedIndex = values.IndexOf(value);
        }

        private static T SelectedEnum<T>(ComboBox combo, T fallback) where T : struct, Enum
        {
            var values = (T[])Enum.GetValues(typeof(T));
            return combo.SelectedIndex >= 0 && combo.SelectedIndex < values.Length ? values[combo.SelectedIndex] : fallback;
        }
        #endregion

        #region Events
        private void InitializeEventsTab()
        {
            // The tab binds EnableSounds and Events of the sounds view model.
            tabItemEvents.DataContext = _settingsViewModel.SoundsViewModel;
        }

        private void SaveEventsTab()
        {
            gridEvents.CommitEdit(DataGridEditingUnit.Row, true);
            _settingsViewModel.SoundsViewModel.SaveToModel();
        }

        /// <summary>
        /// One click on an editable cell starts editing it, so a check box or sound list in the
        /// grid reacts to the first click instead of the second.
        /// </summary>
        private void DataGridCell_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var cell = sender as DataGridCell;
            if (cell == null || cell.IsEditing || cell.IsReadOnly)
                return;

            if (!cell.IsFocused)
                cell.Focus();
            if (!cell.IsSelected)
                cell.IsSelected = true;
            gridEvents.BeginEdit(e);
        }

        /// <summary>
        /// Choosing the "choose other" entry of a sound list opens a file dialog; the chosen file
        /// becomes the event's sound, and cancelling puts back the sound chosen before.
        /// </summary>
        private void ComboBox_SelectionChanged(ComboBox comboBox, SelectionChangedEventArgs e)
        {
            var eventSound = comboBox.DataContext as EventSoundViewModel;
            if (eventSound == null || e.AddedItems.Count == 0 || e.AddedItems[0] as string != EventSoundViewModel.ChooseOtherSoundPrompt)
                return;

            var previous = e.RemovedItems.Count > 0 ? e.RemovedItems[0] as string : null;
            var dialog = new OpenFileDialog
            {
                Filter = "Wave sounds (*.wav)|*.wav|All files (*.*)|*.*",
                InitialDirectory = Config.SoundsDirectory
            };

            eventSound.Sound = dialog.ShowDialog(this) == true ? dialog.FileName : previous;
            // The list is rebuilt so that a file from outside the sounds folder can be shown.
            comboBox.ItemsSource = eventSound.AvailableSounds;
            comboBox.SelectedItem = eventSound.Sound;
            e.Handled = true;
        }
        #endregion

        #region Storage
        private void InitializeHistoryTab(Config profile)
        {
            _isInitializingHistoryTab = true;
            _dictHistoryFolder = new Dictionary<string, decimal>();
            _dictLogsFolder = new Dictionary<string, decimal>();

            // The old type is taken first, so that filling the combo raises no restart warning.
            _oldDbType = profile.History.StorageType;
            StorageTypeComboBox.ItemsSource = Enum.GetValues(typeof(HistoryStorageType));
            StorageTypeComboBox.SelectedItem = _oldDbType;
            _oldIsLevel2Save = profile.History.IsLevel2Save;
            StorageIsLevel2SaveCheckBox.IsChecked = _oldIsLevel2Save;

            var historyPath = string.IsNullOrEmpty(profile.History.LocalQuoteHistoryPath) ? Config.HistoryDirectory : profile.History.LocalQuoteHistoryPath;
            StoragePath.Text = historyPath;
            textBoxHistoryDirectory.Text = historyPath;
            historySize.Text = profile.History.FolderSize.ToString();
            ShowFolderSize(historyPath, _dictHistoryFolder, historyGauge, profile.History.FolderSize);

            LogsPath.Text = Config.LogDirectory;
            logsSize.Text = profile.History.LogsFolderMaxSize.ToString();
            ShowFolderSize(Config.LogDirectory, _dictLogsFolder, logsGauge, profile.History.LogsFolderMaxSize);

            createFullDumpCheckBox.IsChecked = profile.History.CreateFullDump;
            _oldDecodeFIXLogs = profile.History.DecodeFIXLogs;
            decodeFixLogsCheckBox.IsChecked = _oldDecodeFIXLogs;
            enableQuoteFeedLogsCheckBox.IsChecked = profile.History.LogFdkQuoteFeedMessages;
            enableQuoteStoreLogsCheckBox.IsChecked = profile.History.LogFdkQuoteStoreMessages;
            enableTradingLogsCheckBox.IsChecked = profile.History.LogFdkTradingMessages;
            enableFixLogsMessageTextBlock.Visibility = Visibility.Collapsed;
            enableLogsMessageTextBlock.Visibility = Visibility.Collapsed;

            _logSeverityLevel = profile.History.LogSeverityLevel;
            comboLogSeverityLevel.ItemsSource = Enum.GetValues(typeof(LoggingLevel));
            comboLogSeverityLevel.SelectedItem = _logSeverityLevel;

            _isInitializingHistoryTab = false;
        }

        private void SaveHistoryTab(Config profile)
        {
            profile.History.StorageType = (HistoryStorageType)StorageTypeComboBox.SelectedItem;
            profile.History.IsLevel2Save = StorageIsLevel2SaveCheckBox.IsChecked ?? false;
            // A size that is not a positive number keeps the stored limit.
            if (int.TryParse(historySize.Text, out var historyMaxSize) && historyMaxSize > 0)
                profile.History.FolderSize = historyMaxSize;
            if (int.TryParse(logsSize.Text, out var logsMaxSize) && logsMaxSize > 0)
                profile.History.LogsFolderMaxSize = logsMaxSize;

            // The debug tab's folder, when shown and changed, is where quotes history goes.
            if (!string.IsNullOrEmpty(textBoxHistoryDirectory.Text) && textBoxHistoryDirectory.Text != StoragePath.Text)
                profile.History.LocalQuoteHistoryPath = textBoxHistoryDirectory.Text;

            profile.History.CreateFullDump = createFullDumpCheckBox.IsChecked ?? false;
            profile.History.DecodeFIXLogs = decodeFixLogsCheckBox.IsChecked ?? false;
            profile.History.LogFdkQuoteFeedMessages = enableQuoteFeedLogsCheckBox.IsChecked ?? false;
            profile.History.LogFdkQuoteStoreMessages = enableQuoteStoreLogsCheckBox.IsChecked ?? false;
            profile.History.LogFdkTradingMessages = enableTradingLogsCheckBox.IsChecked ?? false;
            profile.History.LogSeverityLevel = comboLogSeverityLevel.SelectedItem is LoggingLevel level ? level : _logSeverityLevel;
        }

        /// <summary>
        /// The gauge runs from zero to the size limit in megabytes and shows the space the folder
        /// takes on disk. Sizes are measured once per folder while the dialog is open.
        /// </summary>
        private void ShowFolderSize(string folder, Dictionary<string, decimal> sizes, Infragistics.Controls.Gauges.XamLinearGauge gauge, double maxSizeInMb)
        {
            if (!sizes.TryGetValue(folder, out var sizeInMb))
            {
                sizeInMb = (decimal)(GetFolderSizeOnDisk(folder) / BytesInMegabyte);
                sizes[folder] = sizeInMb;
            }

            gauge.MinimumValue = 0;
            gauge.MaximumValue = Math.Max(maxSizeInMb, 1);
            gauge.Value = Math.Min((double)sizeInMb, gauge.MaximumValue);
            gauge.ToolTip = string.Format(LocalizationHelper.Localize("folderSizeFormatInGb"), sizeInMb / 1024m, GetFreeSpaceInGb(folder));
        }

        /// <summary>
        /// Adds up the space every file takes on disk, which for compressed or sparse files is
        /// less than their length. A file or folder that can't be read counts as empty.
        /// </summary>
        private static double GetFolderSizeOnDisk(string folder)
        {
            double size = 0;
            if (!Directory.Exists(folder))
                return size;

            try
            {
                foreach (var file in Directory.EnumerateFiles(folder, "*", SearchOption.AllDirectories))
                {
                    uint low = GetCompressedFileSizeW(file, out var high);
                    // 0xFFFFFFFF is the failure value; the file's length is used then.
                    size += low == uint.MaxValue ? new FileInfo(file).Length : (double)high * 4294967296d + low;
                }
            }
            catch (Exception)
            {
            }
            return size;
        }

        private static decimal GetFreeSpaceInGb(string folder)
        {
            var root = Path.GetPathRoot(Path.GetFullPath(folder));
            if (GetDiskFreeSpaceW(root, out var sectorsPerCluster, out var bytesPerSector, out var freeClusters, out _) == 0)
                return 0;
            return (decimal)sectorsPerCluster * bytesPerSector * freeClusters / (1024m * 1024m * 1024m);
        }

        private void historySize_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_isInitializingHistoryTab)
                return;
            if (int.TryParse(historySize.Text, out var maxSize) && maxSize > 0)
                ShowFolderSize(StoragePath.Text, _dictHistoryFolder, historyGauge, maxSize);
        }

        private void logsSize_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_isInitializingHistoryTab)
                return;
            if (int.TryParse(logsSize.Text, out var maxSize) && maxSize > 0)
                ShowFolderSize(LogsPath.Text, _dictLogsFolder, logsGauge, maxSize);
        }

        private void BrowsePathButtonClick(object sender, RoutedEventArgs e)
        {
            OpenFolder(StoragePath.Text);
        }

        private void BrowseLogsPathButtonClick(object sender, RoutedEventArgs e)
        {
            OpenFolder(LogsPath.Text);
        }

        /// <summary>
        /// The history files are in use while the terminal runs, so the folder is handed to the
        /// main window, which deletes it when the terminal closes.
        /// </summary>
        private void CleanUpHistoryButtonClick(object sender, RoutedEventArgs e)
        {
            HistoryDirectoryToDeleteChanged?.Invoke(StoragePath.Text);
            MessageBox.Show(LocalizationHelper.Localize("folderWillCleanAfterRestart"), LocalizationHelper.Localize("cleanUp"), MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// Deletes the log files that are not open; the logs being written stay.
        /// </summary>
        private void CleanUpLogsButtonClick(object sender, RoutedEventArgs e)
        {
            if (Directory.Exists(LogsPath.Text))
            {
                foreach (var file in Directory.EnumerateFiles(LogsPath.Text, "*", SearchOption.AllDirectories).ToList())
                {
                    try { File.Delete(file); }
                    catch (IOException) { }
                    catch (UnauthorizedAccessException) { }
                }
            }

            _dictLogsFolder.Remove(LogsPath.Text);
            if (!int.TryParse(logsSize.Text, out var maxSize) || maxSize <= 0)
                maxSize = _profile.History.LogsFolderMaxSize;
            ShowFolderSize(LogsPath.Text, _dictLogsFolder, logsGauge, maxSize);
        }

        /// <summary>
        /// Dumps are set up when the terminal starts, so a change is marked as taking effect
        /// after a restart.
        /// </summary>
        private void CreateFullDumpCheckBox_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (_isInitializingHistoryTab)
                return;
            enableLogsMessageTextBlock.Visibility = (createFullDumpCheckBox.IsChecked ?? false) != _profile.History.CreateFullDump
                ? Visibility.Visible : Visibility.Collapsed;
        }

        private void DecodeFixLogsCheckBox_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (_isInitializingHistoryTab)
                return;
            enableFixLogsMessageTextBlock.Visibility = (decodeFixLogsCheckBox.IsChecked ?? false) != _oldDecodeFIXLogs
                ? Visibility.Visible : Visibility.Collapsed;
        }
        #endregion

        #region Algo
        private void InitializeAlgoTab(Config profile)
        {
            enableAlgoAlertsCheckBox.IsChecked = profile.AlgoConfig.IsAlgoAlertsEnabled;
            showPopupsForAlgoAlertsCheckBox.IsChecked = profile.AlgoConfig.ShowPopupsForAlgoAlerts;
            sendEmailNotificationsForAlgoAlertsCheckBox.IsChecked = profile.AlgoConfig.SendEmailNotificationsForAlgoAlerts;
            sendTelegramNotificationsForAlgoAlertsCheckBox.IsChecked = profile.AlgoConfig.SendTelegramNotificationsForAlgoAlerts;

            LegacyIndicatorsPackagesPath.Text = Config.IndicatorsDirectory;
            TerminalAlgoPackagesPath.Text = Config.AlgoPackagesDirectory;
            CommonAlgoPackagesPath.Text = profile.AlgoConfig.CommonAlgoPackagesFolder;
        }

        private void SaveAlgoTab(Config profile)
        {
            profile.AlgoConfig.IsAlgoAlertsEnabled = enableAlgoAlertsCheckBox.IsChecked ?? false;
            profile.AlgoConfig.ShowPopupsForAlgoAlerts = showPopupsForAlgoAlertsCheckBox.IsChecked ?? false;
            profile.AlgoConfig.SendEmailNotificationsForAlgoAlerts = sendEmailNotificationsForAlgoAlertsCheckBox.IsChecked ?? false;
            profile.AlgoConfig.SendTelegramNotificationsForAlgoAlerts = sendTelegramNotificationsForAlgoAlertsCheckBox.IsChecked ?? false;
            profile.AlgoConfig.CommonAlgoPackagesFolder = CommonAlgoPackagesPath.Text;
        }

        private void BrowseLegacyIndicatorsPackagesPathButtonClick(object sender, RoutedEventArgs e)
        {
            OpenFolder(LegacyIndicatorsPackagesPath.Text);
        }

        private void BrowseTerminalAlgoPackagesPathButtonClick(object sender, RoutedEventArgs e)
        {
            OpenFolder(TerminalAlgoPackagesPath.Text);
        }

        private void BrowseCommonAlgoPackagesPathButtonClick(object sender, RoutedEventArgs e)
        {
            OpenFolder(CommonAlgoPackagesPath.Text);
        }

        private void SelectCommonAlgoPackagesPathButtonClick(object sender, RoutedEventArgs e)
        {
            var dialog = new FolderBrowserDialog();
            dialog.ShowNewFolderButton = true;
            dialog.SelectedPath = CommonAlgoPackagesPath.Text;

            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                CommonAlgoPackagesPath.Text = dialog.SelectedPath;
        }
        #endregion

        /// <summary>
        /// Opens the folder in Explorer, creating it first if it is not there yet.
        /// </summary>
        private static void OpenFolder(string folder)
        {
            if (string.IsNullOrEmpty(folder))
                return;
            try
            {
                Directory.CreateDirectory(folder);
                Process.Start(new ProcessStartInfo(folder) { UseShellExecute = true });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The new password goes into the password box, which records it for the selected login
        /// and marks the password as changed.
        /// </summary>
        private void ChangePasswordButtonClick(object sender, RoutedEventArgs e)
        {
            var dialog = new ChangePasswordDialog(passwordBox.Password) { Owner = this };
            if (dialog.ShowDialog() == true)
                passwordBox.Password = dialog.Password;
        }
    }
}
