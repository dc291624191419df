/*
 * Shows a dialog with daily account snapshot grids for one accounting type (gross, net or cash)
 * and exports the active grid to a report. The constructor builds the view model and hooks its
 * export and loaded events, then initializes the XAML, sets the date limits and subscribes to
 * connection status updates. The grid in use is chosen on each access from the view model's
 * AccountType. The window closes itself when the connection drops, and closing unhooks every
 * subscription and resets and releases the view model.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Printing;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.ControlsLibrary.ExtendedControls;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.PagesCollection.DailyAccountSnapshotsDialog;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection
{
    /// <summary>
    /// Interaction logic for DailySnapshotsDialog.xaml
    /// </summary>
    public partial class DailySnapshotsDialog : Window
    {
        /// <summary>
        /// Set to null on closing, so handlers that run later must cope with a missing view model.
        /// </summary>
        private DailySnapshotsViewModel _vm;
        private readonly IController _controller;

        private TableView ActiveTableView
        {
            get
            {
                if (_vm == null)
                    return GrossGridTableView;

                // Any value other than Net or Cash, including Gross, uses the gross grid.
                return _vm.AccountType switch
                {
                    AccountingType.Net => NetGridTableView,
                    AccountingType.Cash => CashGridTableView,
                    _ => GrossGridTableView
                };
            }
        }
        
        private TableView SecondaryTableView
        {
            get
            {
                // With no view model, `_vm?.AccountType` is null, which falls to the default arm
                // and yields null, so callers must null-check.
                return _vm?.AccountType switch
                {
                    AccountingType.Cash => CashAssetTableView,
                    AccountingType.Net => NetPositionTableView,
                    AccountingType.Gross => GrossPositionTableView,
                    _ => null
                };
            }
        }

        public DailySnapshotsDialog(IController controller)
        {
            _controller = controller;
            // The view model events are hooked before InitializeComponent, so a load that finishes
            // early still reaches VmOnSnapshotsLoaded.
            _vm = new DailySnapshotsViewModel(controller);
            _vm.ExportGrid += VmOnExportGrid;
            _vm.SnapshotsLoaded += VmOnSnapshotsLoaded;

            InitializeComponent();
            InitFromToDatesWithMinMaxInclusive();
            _controller.SubscribeOnConnectionStatusUpdate(OnConnectionStatusUpdate);
            // DataContext is assigned last, after the view model is hooked up and the editor
            // limits are set.
            DataContext = _vm;
        }

        private void InitFromToDatesWithMinMaxInclusive()
        {
            // The start-date editor may go up to now, and the end-date editor up to one day ahead.
            // Both limits use the time the dialog was opened and are not refreshed.
            InitEditorWithMinMaxInclusive("MinDateTimeEditorStyle", DateTimeRangeToNow.MinDateTime, DateTime.Now);
            InitEditorWithMinMaxInclusive("MaxDateTimeEditorStyle", DateTimeRangeToNow.MinDateTime, DateTime.Now.AddDays(1));
        }

        private void InitEditorWithMinMaxInclusive(string resourceKey, DateTime minInclusive, DateTime maxInclusive)
        {
            // Edits the constraint object held by the first setter of the named style. If the
            // resource is missing or shaped differently, nothing is changed and no error is
            // raised.
            if (Resources[resourceKey] is Style fromStyle && fromStyle.Setters.Count > 0 && fromStyle.Setters[0] is Setter fromSetter
                && fromSetter.Value is Infragistics.Windows.Editors.ValueConstraint fromConstraint)
            {
                fromConstraint.MinInclusive = minInclusive;
                fromConstraint.MaxInclusive = maxInclusive;
            }
        }

        private void VmOnExportGrid(string exportToStr, ToolboxDailyAccountSnapshotFilter filter)
        {
            if (_controller == null)
                return;

            var login = _controller.GetCurrentLogin();
            var accountInfo = _controller.GetAccountInfo();
            var tradeServerInfo = _controller.GetTradeServerInfo();
            // Enum.Parse throws if the string does not name an ExportTo member.
            var exportTo = (Misc.Reports.ExportTo)Enum.Parse(typeof(Misc.Reports.ExportTo), exportToStr);

            // Only the grid for the current accounting type is exported; the secondary position or
            // asset grid is not. The `using` disposes the link on every return path, including the
            // early exit below.
            using var link = new PrintableControlLink(ActiveTableView);
            var path = Misc.Reports.DevExpressGridControlReport.GetFilePath(exportTo, GetReportFileName(login, accountInfo, filter));

            // An empty path from GetFilePath ends the export without writing anything.
            if (string.IsNullOrEmpty(path))
                return;

            link.Landscape = true;
            link.ReportHeaderTemplate = this.Resources["ReportHeaderTemplate"] as DataTemplate;
            link.ReportHeaderData = new DailySnapshotsReportHeaderData(exportTo, accountInfo, login, tradeServerInfo, filter);
            Misc.Reports.DevExpressGridControlReport.ExportGridControl(exportTo, path, link);
        }

        private static string GetReportFileName(LoginInfo loginInfo, AccountInfo accountInfo, ToolboxDailyAccountSnapshotFilter filter)
        {
            // The name is built as the localized report word, then the account id, or the login
            // when the id is default, then the filter's ToString. Example: id 0 and login "demo"
            // give "<report>_demo_<filter>". If both are empty, no middle part is added.
            var report = LocalizeDictionary.GetLocalizedString("Strings", "endOfDayReport", null);

            if (accountInfo.AccountId != default)
                report += "_" + accountInfo.AccountId;
            else if (!string.IsNullOrEmpty(loginInfo.Login))
                report += "_" + loginInfo.Login;

            report += "_" + filter;
			return report;
        }

        private void VmOnSnapshotsLoaded()
        {
            // Column fitting is queued on the window's dispatcher so it runs on the UI thread
            // after the current work. The getters read `_vm` at run time, so after closing the
            // active view falls back to gross and the secondary view is skipped.
            Dispatcher.BeginInvoke(() =>
            {
                ActiveTableView.BestFitColumns();
                SecondaryTableView?.BestFitColumns();
            }, System.Windows.Threading.DispatcherPriority.Normal);
        }

        private void Reset()
        {
            // Unsubscribing needs the same method group that was passed to the subscribe call in
            // the constructor.
            if (_controller != null)
                _controller.UnsubscribeOnConnectionStatusUpdate(OnConnectionStatusUpdate);
            if (_vm != null)
            {
                _vm.ExportGrid -= VmOnExportGrid;
                _vm.SnapshotsLoaded -= VmOnSnapshotsLoaded;
            }
        }

        private void OnConnectionStatusUpdate(object sender, ConnectionStatusEventArgs e)
        {
            // Marshals to the UI thread before Close. Close raises Closing, which then runs the
            // cleanup.
            Dispatcher.BeginInvoke(() =>
            {
                if (e.State is ConnectionState.Reconnecting or ConnectionState.Offline or ConnectionState.ConnectionFailed)
                    Close();
            }, System.Windows.Threading.DispatcherPriority.Normal, null);
        }

        private void DailySnapshotsDialog_OnClosing(object sender, CancelEventArgs e)
        {
            // Reset must run before `_vm` is nulled, because it needs the view model to detach the
            // event handlers.
            Reset();
            if (_vm != null)
            {
                _vm.Reset();
                _vm = null;
            }
        }

        private void GrossGrid_OnCustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // Only MarginLevel and Timestamp are replaced; all other columns keep the grid's
            // default text.
            if (e.Row is GrossDailySnapshotViewModel g)
            {
                switch (e.Column.FieldName)
                {
                    case "MarginLevel":
                        e.DisplayText = g.MarginLevelAsString;
                        break;
                    case "Timestamp":
                        e.DisplayText = g.Timestamp.ToString(TimeCommon.DateOutputFormat);
                        break;
                }
            }
        }

        private void GrossPosition_OnCustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // Rows are formatted only when they are NetPositionViewModel instances; any other row
            // type keeps the default text for every column.
            if (e.Row is NetPositionViewModel pm)
            {
                switch (e.Column.FieldName)
                {
                    case "SettlementPrice":
                        e.DisplayText = pm.SettlementPriceAsString;
                        break;
                    case "CurrentBestPrice":
                        e.DisplayText = pm.CurrentBestPriceAsString;
                        break;
                    case "Amount":
                        e.DisplayText = pm.AmountAsString;
                        break;
                    case "PosCreated":
                        e.DisplayText = pm.PosCreatedAsString;
                        break;
                    case "PosModified":
                        e.DisplayText = pm.PosModifiedAsString;
                        break;
                }
            }
        }

        private void NetPosition_OnCustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // Covers fewer columns than the gross position handler: only settlement price, amount
            // and modification time.
            if (e.Row is NetPositionViewModel pm)
            {
                switch (e.Column.FieldName)
                {
                    case "SettlementPrice":
                        e.DisplayText = pm.SettlementPriceAsString;
                        break;
                    case "Amount":
                        e.DisplayText = pm.AmountAsString;
                        break;
                    case "PosModified":
                        e.DisplayText = pm.PosModifiedAsString;
                        break;
                }
            }
        }

        private void CashGrid_OnCustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // Cash and net snapshots format only Timestamp, using the same date format as the
            // gross grid.
            if (e.Row is CashDailySnapshotViewModel g)
            {
                switch (e.Column.FieldName)
                {
                    case "Timestamp":
                        e.DisplayText = g.Timestamp.ToString(TimeCommon.DateOutputFormat);
                        break;
                }
            }
        }

        private void NetGrid_OnCustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.Row is NetDailySnapshotViewModel g)
            {
                switch (e.Column.FieldName)
                {
                    case "Timestamp":
                        e.DisplayText = g.Timestamp.ToString(TimeCommon.DateOutputFormat);
                        break;
                }
            }
        }
    }
}
