/*
 * Hosts an alert editor window with two tabs, one for a local alert and one for a server alert,
 * each backed by its own AlertEditorViewModel. When an existing alert is modified, only the tab
 * matching the alert's kind gets a view model and the other tab is hidden; otherwise both tabs are
 * built. InitViewModel wires each view model's close, test and chart-changed events back to the
 * window, which re-raises the latter two to its own subscribers. Closing the window runs Reset,
 * which unhooks those handlers and resets each view model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Interfaces;

namespace ZalraVo.Terminal.PagesCollection.Alerts
{
    public partial class AlertEditor : Window
    {
        /// <summary>
        /// Either view model may stay null: in modify mode only the one for the alert's own kind is
        /// created.
        /// </summary>
        private AlertEditorViewModel _localViewModel;
        private AlertEditorViewModel _serverViewModel;
        private IController _controller;

        public event AlertSettingsEventHandler AlertSettingsEvent;

        public event AlertModifyHandler TestAlertEvent;

        public event Action<string> ChartChangedInIndicatorAlertEvent;

        public AlertEditorViewModel LocalViewModel { get { return _localViewModel; } }

        public AlertEditorViewModel ServerViewModel { get { return _serverViewModel; } }

        public Alert Model
        {
            get
            {
                // The selected tab decides which model is returned; in modify mode the constructor
                // selects the only visible tab, so the view model read here is the one that was
                // created.
                return localAlertTabItem.IsSelected ? _localViewModel.Model : _serverViewModel.Model;
            }
        }

        public AlertEditor(IController controller, string currentProfileName, List<NevronStockPageControl> stockCharts, Alert model = null, bool isModifyAlert = false)
        {
            InitializeComponent();
            _controller = controller;

            // Modify mode needs a model; isModifyAlert true with a null model falls into the
            // create branch and gets both tabs.
            if (isModifyAlert && model != null)
            {
                if (model.IsLocalAlert)
                {
                    InitViewModel(localAlertEditor, _controller, currentProfileName, stockCharts, ref _localViewModel, model, true);

                    serverAlertTabItem.Visibility = Visibility.Collapsed;
                    localAlertTabItem.IsSelected = true;
                }
                else
                {
                    InitViewModel(serverAlertEditor, _controller, currentProfileName, stockCharts, ref _serverViewModel, model, false);

                    localAlertTabItem.Visibility = Visibility.Collapsed;
                    serverAlertTabItem.IsSelected = true;
                }
            }
            else
            {
                InitViewModel(localAlertEditor, _controller, currentProfileName, stockCharts, ref _localViewModel, model, true);

                Alert serverModel = null;
                // The server tab is built from CloneToServiceAlert's result rather than the local
                // model object; with no model passed, both tabs start from null.
                if (model != null)
                    serverModel = model.CloneToServiceAlert();

                InitViewModel(serverAlertEditor, _controller, currentProfileName, stockCharts, ref _serverViewModel, serverModel, false);
            }
        }

        /// <summary>
        /// vm is passed by ref so this one helper can assign either backing field; the callback
        /// into the control is set before the control gets the view model as its DataContext.
        /// </summary>
        private void InitViewModel(AlertEditorControl control, IController controller, string currentProfileName, List<NevronStockPageControl> stockCharts, ref AlertEditorViewModel vm, Alert model, bool isLocalAlert)
        {
            vm = new AlertEditorViewModel(controller, currentProfileName, stockCharts, model, isLocalAlert);
            vm.AlertWnd = this;
            // Every handler attached here must also be detached in Reset, or the view model would
            // keep referencing the window after it closes.
            vm.CloseAction += CloseAction;
            vm.TestAlertEvent += OnTestAlertEvent;
            vm.ChartChangedInIndicatorAlertEvent += OnChartIndicator_ChartChanged;

            // The view model asks the control for price-change text through this callback; Reset
            // clears it so the view model no longer holds the control.
            vm.GetPriceChangeDisplayTextCallBack = control.GetPriceChangeDisplayText;

            control.DataContext = vm;
        }

        private void OnTestAlertEvent(AlertEventArgs e)
        {
            TestAlertEvent?.Invoke(e);
        }

        private void OnChartIndicator_ChartChanged(string chartName)
        {
            ChartChangedInIndicatorAlertEvent?.Invoke(chartName);
        }

        /// <summary>
        /// Serves as each view model's CloseAction, so either tab can end the dialog with its
        /// result.
        /// </summary>
        private void CloseAction(bool result)
        {
            DialogResult = result;
            Close();
        }

        /// <summary>
        /// Each view model is null-checked because modify mode leaves one of them unset.
        /// </summary>
        private void Reset()
        {
            if (_localViewModel != null)
            {
                _localViewModel.CloseAction -= CloseAction;
                _localViewModel.TestAlertEvent -= OnTestAlertEvent;
                _localViewModel.ChartChangedInIndicatorAlertEvent -= OnChartIndicator_ChartChanged;
                _localViewModel.GetPriceChangeDisplayTextCallBack = null;
                _localViewModel.Reset();
            }
            if (_serverViewModel != null)
            {
                _serverViewModel.CloseAction -= CloseAction;
                _serverViewModel.TestAlertEvent -= OnTestAlertEvent;
                _serverViewModel.ChartChangedInIndicatorAlertEvent -= OnChartIndicator_ChartChanged;
                _serverViewModel.GetPriceChangeDisplayTextCallBack = null;
                _serverViewModel.Reset();
            }
        }

        private void OptionsButton_Click(object sender, RoutedEventArgs e)
        {
            // The subscriber is told whether the local tab is showing and is given the window
            // itself.
            AlertSettingsEvent?.Invoke(new AlertSettingsEventArgs(localAlertTabItem.IsSelected, this));
        }

        private void AlertEditor_OnClosing(object sender, CancelEventArgs e)
        {
            Reset();
        }

        private void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged bubbles up from nested selectors such as combo boxes inside the
            // tabs; checking Source keeps only the tab control's own switches.
            if (e.Source is TabControl)
            {
                // Only the local view model is notified, with whether its tab is now selected; the
                // null-conditional covers modify mode on a server alert, where no local view model
                // exists.
                LocalViewModel?.SendEvent_ChartIndicator_ChartChanged(localAlertTabItem.IsSelected);
            }
        }
    }
}
