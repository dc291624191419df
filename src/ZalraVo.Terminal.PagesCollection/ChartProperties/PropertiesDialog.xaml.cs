/*
 * Hosts a chart-properties window in which the user edits a cloned chart template through a view
 * model that drives the embedded chart control. The host reads the result through ChartProps,
 * which folds the view model's histogram settings into the template on each read. Apply-to-all,
 * save and load are passed to the host through events. Histogram visibility changes are relayed
 * from the view model. Closing the window unsubscribes from the view model and disposes it.
 */
using System;
using System.ComponentModel;
using System.Windows;
using WPFLocalizeExtension.Engine;
using System.Windows.Controls;
using ZalraVo.Terminal.Settings.Templates;
using System.Collections;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common;
using System.Linq;
using ZalraVo.Terminal.WPFNevronChart.API;

namespace ZalraVo.Terminal.PagesCollection.ChartProperties
{
    /// <summary>
    /// Interaction logic for PropertiesDialog.xaml
    /// </summary>
    public partial class PropertiesDialog : Window
    {
        private readonly ChartPropertiesViewModel _vieMdl;

        public event Action<PropertiesDialog, ChartTemplate> ApplyTemplateToAllAction;
        public event Action<ChartTemplate> SaveTemplate;
        public event Func<bool, ChartTemplate> GetLoadedTemplate;
        public event Action<bool> HistogramVisibilityChanged;

        public ChartTemplate ChartProps
        {
            // Each read stores a fresh clone of the histogram settings in the template, so the
            // returned template reflects the latest histogram edits without sharing the view
            // model's instance.
            get
            {
                if (_vieMdl != null)
                {
                    _vieMdl.ChartProps.Histogram = (ChartHistogram)_vieMdl.HistogramViewMdl.HistogramProps.Clone();
                    return _vieMdl.ChartProps;
                }
                else
                {
                    return null;
                }
            }
        }

        public int ActiveTabId
        {
            get
            {
                // Finds the selected tab by a linear scan and falls back to 0 when nothing
                // matches, including when there are no tabs.
                int counter = tabCtrl.Items.Count;

                for (int i = 0; i < counter; i++)
                {
                    if (tabCtrl.SelectedItem == tabCtrl.Items[i])
                        return i;
                }

                //default
                return 0;
            }
            set
            {
                if (tabCtrl.Items.Count > 0)
                {
                    int tabIndex = 0;

                    // Out-of-range values select the first tab, so with 3 tabs a value of 5 or -1
                    // selects tab 0; with no tabs nothing changes.
                    if (value >= 0 && value < tabCtrl.Items.Count)
                        tabIndex = value;
                    tabCtrl.SelectedItem = tabCtrl.Items[tabIndex];
                }
            }
        }
        


        public PropertiesDialog(ChartTemplate cp, ChartHistogram ch, Symbol symbol, IList sourceArray, string yLabelFormat, int precision, SymbolSessionStatus symbolSessionStatus, BarPeriod periodicity, IBaseChart chart)
        {
            // Must run before the view model is built, because it creates the chart control the
            // view model receives.
            InitializeComponent();

            this.Title = LocalizeDictionary.GetLocalizedString("Strings", "properties", null) + " " + chart.DataMdl.GetTitle();

            // The template is cloned, so the caller's instance stays unchanged; edits live only in
            // the view model's copy until the host reads ChartProps.
            _vieMdl = new ChartPropertiesViewModel(_nevronChartControl, (ChartTemplate)cp.Clone(), ch, symbol, sourceArray, yLabelFormat, precision, symbolSessionStatus, periodicity, chart);
            _vieMdl.HistogramViewMdl.HistogramVisibilityChanged += OnHistogramVisibilityChanged;
            this.DataContext = _vieMdl;
        }

        public void UpdateChartAndTitle(string uniqueSymbolName, string displaySymbolName, IList sourceArray, string yLabelFormat, int precision, SymbolSessionStatus symbolSessionStatus, BarPeriod periodicity, IBaseChart chart)
        {
            this.Title = LocalizeDictionary.GetLocalizedString("Strings", "properties", null) + " " + chart.DataMdl.GetTitle();
            // Re-initialises the chart for another symbol while keeping the current template
            // edits.
            _vieMdl.InitStockChart(uniqueSymbolName, displaySymbolName, sourceArray, yLabelFormat, precision, symbolSessionStatus, periodicity, chart);
        }

        private void OnHistogramVisibilityChanged(bool isVisible)
        {
            HistogramVisibilityChanged?.Invoke(isVisible);
        }

        private void btnApplyToAll_Click(object sender, RoutedEventArgs e)
        {
            var areYouSureToAllChartsDialog = new YesNoDialog(LocalizeDictionary.GetLocalizedString("Strings", "areYouSureToAllCharts", null), LocalizeDictionary.GetLocalizedString("Strings", "warning", null), System.Drawing.SystemIcons.Question) { Owner = this };
            areYouSureToAllChartsDialog.YesNoWindow.Width = 430;
            areYouSureToAllChartsDialog.YesNoWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            var areYouSureToAllChartsResult = areYouSureToAllChartsDialog.ShowDialog();
            // A null result, as when the confirmation window is closed without a choice, is
            // treated like No.
            if (areYouSureToAllChartsResult.HasValue && areYouSureToAllChartsResult.Value)
                ApplyTemplateToAllAction?.Invoke(this, this.ChartProps);
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Cancel leaves DialogResult unset, so ShowDialog returns false there and true only
            // here.
            DialogResult = true;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Runs for OK, Cancel and the window's close box alike; the handler is detached before
            // disposal so the view model holds no reference back to this window.
            if (_vieMdl != null)
            {
                _vieMdl.HistogramViewMdl.HistogramVisibilityChanged -= OnHistogramVisibilityChanged;
                _vieMdl.Dispose();
            }
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            SaveTemplate?.Invoke(this.ChartProps);
        }

        private void btnLoad_Click(object sender, RoutedEventArgs e)
        {
            // With several subscribers, only the last handler's returned template is used; a null
            // result leaves the current settings untouched.
            var templateSettings = GetLoadedTemplate?.Invoke(false);
            if (templateSettings != null)
            {
                _vieMdl?.SetNewChartModel(templateSettings);
            }
        }
    }
}
