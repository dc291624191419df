/*
 * Keeps a bindable list of alert rows in step with a controller's local and service alert change
 * notifications. Those notifications are queued onto the UI dispatcher, and the shared list is
 * read and written under one lock object. Setting Controller unsubscribes from the previous
 * controller and subscribes to the new one. A reset notification clears only the local or only the
 * service subset of rows. Most table commands do no work of their own and raise events for the
 * owner to handle. Item counts feed a header string that shows visible rows against total rows.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using DevExpress.Mvvm;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Core.Interfaces;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.AlertsGrid.ViewModels
{
    public class AlertsViewModel : CollectionViewModelBase<AlertViewModel>, IClipboardSupportable
    {
        #region Grid

        /// <summary>
        /// Each event starts with an empty delegate, so the raising code can call it without a null
        /// check; create, export and import pass null as the event arguments.
        /// </summary>
        public event EventHandler CreateAlertEvent = delegate { };
        public event AlertModifyHandler DeleteAlertEvent = delegate { };
        public event AlertModifyHandler ModifyAlertEvent = delegate { };

        public event AlertModifyHandler EnableOnOffAlertEvent = delegate { };

        public event EventHandler ExportAlertsEvent = delegate { };
        public event EventHandler ImportAlertsEvent = delegate { };
        public bool ShowUpperStr { get; } = true;

        private readonly ToolboxAlertsConfigViewModel _toolboxConfigInfo;

        public ToolboxAlertsConfigViewModel ToolboxConfigInfo => _toolboxConfigInfo;

        /// <summary>
        /// Modify, delete and enable/disable share CanModifyExecute, copy needs any selection, and
        /// export needs at least one row.
        /// </summary>
        public AlertsViewModel()
        {
            _createAlertCommand = new DelegateCommand(OnCreateAlertCommand);
            _modifyAlertCommand = new DelegateCommand(OnModifyAlertCommand, CanModifyExecute);
            _deleteAlertCommand = new DelegateCommand(OnDeleteAlertCommand, CanModifyExecute);
            _enableOnOffAlertCommand = new DelegateCommand(OnEnableOnOffAlertCommand, CanModifyExecute);

            _changeGridLinesVisibilityCommand = new DelegateCommand(OnChangeGridLinesVisibilityCommand);
            _copySelectionToClipboardCommand = new DelegateCommand(OnCopySelectionToClipboardCommand, () => SelectedItem != null);
            _exportAlertsCommand = new DelegateCommand(OnExportAlertsCommand, CanExportExecute);
            _importAlertsCommand = new DelegateCommand(OnImportAlertsCommand);

            _toolboxConfigInfo = new ToolboxAlertsConfigViewModel(Config.Instance.ToolBox.Alerts);
        }

        /// <summary>
        /// True only when a row is selected and that row carries a model.
        /// </summary>
        private bool CanModifyExecute()
        {
            return SelectedItem?.Model != null;
        }

        private bool CanExportExecute()
        {
            // Takes the list lock because dispatcher callbacks and controller handlers change the
            // list under the same lock.
            lock (_alertsItemsLockObj)
                return _alertsItems.Count > 0;
        }

        /// <summary>
        /// Work is queued with BeginInvoke so the list bound to the grid is changed on the UI
        /// thread. A Reset here removes only rows whose model is local, leaving service rows in
        /// place.
        /// </summary>
        private void OnLocalAlertsUpdate(NotifyCollectionChangedEventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(() =>
            {
                if (e.Action == NotifyCollectionChangedAction.Reset)
                {
                    ClearItems(true);
                    return;
                }

                OnAlertsUpdate(e);
            });
        }

        /// <summary>
        /// Same path as the local handler, but a Reset removes only rows whose model is not local.
        /// </summary>
        private void OnServiceAlertsUpdate(NotifyCollectionChangedEventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(() =>
            {
                if (e.Action == NotifyCollectionChangedAction.Reset)
                {
                    ClearItems(false);
                    return;
                }

                OnAlertsUpdate(e);
            });
        }

        /// <summary>
        /// Add wraps each new alert in a row stamped with the current profile name. Remove and
        /// Replace match existing rows by AlertGuid and skip alerts with no matching row. Replace
        /// leaves the count unchanged, so it does not refresh TotalItemsCount. Move and Reset do
        /// nothing here, because callers handle Reset before this method runs.
        /// </summary>
        private void OnAlertsUpdate(NotifyCollectionChangedEventArgs e)
        {
            lock (_alertsItemsLockObj)
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                    {
                        foreach (Alert newItem in e.NewItems)
                        {
                            AlertViewModel viewModelNewItem = new AlertViewModel(newItem) { CurrentProfileName = _currentProfileName };
                            UpdateAlertViewModel(ref viewModelNewItem);
                            _alertsItems.Add(viewModelNewItem);
                        }
                        UpdateTotalItemsCount();
                        break;
                    }

                    case NotifyCollectionChangedAction.Remove:
                    {
                        foreach (Alert deleteItem in e.OldItems)
                        {
                            // If two rows share a GUID, only the first match is removed.
                            AlertViewModel searchCurrentViewModelItem = _alertsItems.FirstOrDefault(a => a.Model.AlertGuid == deleteItem.AlertGuid);

                            if (searchCurrentViewModelItem != null)
                                _alertsItems.Remove(searchCurrentViewModelItem);
                        }
                        UpdateTotalItemsCount();
                        break;
                    }

                    case NotifyCollectionChangedAction.Replace:
                    {
                        foreach (var inputItem in e.NewItems)
                        {
                            Alert inputAlert = inputItem as Alert;

                            AlertViewModel searchCurrentViewModelItem = _alertsItems.FirstOrDefault(a => a.Model.AlertGuid == inputAlert.AlertGuid);

                            if (searchCurrentViewModelItem != null)
                            {
                                // The existing row object keeps its place in the list, and only
                                // its model is swapped before its fields are refreshed.
                                searchCurrentViewModelItem.Model = inputAlert;
                                UpdateAlertViewModel(ref searchCurrentViewModelItem);
                                searchCurrentViewModelItem.UpdateAllFields();
                            }
                        }

                        break;
                    }
                }
            }
        }

        private void ClearItems(bool isLocalAlert)
        {
            lock (_alertsItemsLockObj)
            {
                // ToList takes a snapshot first, because removing from the list while the Where
                // query enumerates it would break the enumeration. For example, with 3 local and 2
                // service rows, a local reset leaves 2 rows and TotalItemsCount becomes 2.
                foreach (var item in _alertsItems.Where(x => x.Model.IsLocalAlert == isLocalAlert).ToList())
                    _alertsItems.Remove(item);

                UpdateTotalItemsCount();
            }
        }

        /// <summary>
        /// Only quote alerts get a symbol, looked up by UniqueSymbolName in the controller's symbol
        /// storage, so Controller must already be set when rows are added.
        /// </summary>
        private void UpdateAlertViewModel(ref AlertViewModel alertVm)
        {
            if (alertVm.Model.IsQuoteAlert())
            {
                alertVm.QuotesSymbol = Controller.GetSymbolsDataStorage().Get(alertVm.Model.UniqueSymbolName, true);
            }
        }

        #endregion

        #region Tbl Commands

        private readonly DelegateCommand _createAlertCommand;
        public DelegateCommand CreateAlertCommand => _createAlertCommand;

        private void OnCreateAlertCommand()
        {
            CreateAlertEvent(this, null);
        }

        private readonly DelegateCommand _modifyAlertCommand;
        public DelegateCommand ModifyAlertCommand => _modifyAlertCommand;

        private void OnModifyAlertCommand()
        {
            // The selection is checked again because the handler can run without a fresh
            // CanExecute query.
            if (SelectedItem?.Model != null)
                ModifyAlertEvent(new AlertEventArgs() { Alert = SelectedItem.Model });
        }

        private readonly DelegateCommand _deleteAlertCommand;
        public DelegateCommand DeleteAlertCommand => _deleteAlertCommand;

        private void OnDeleteAlertCommand()
        {
            if (SelectedItem?.Model != null)
                DeleteAlertEvent(new AlertEventArgs() { Alert = SelectedItem.Model});
        }

        private readonly DelegateCommand _enableOnOffAlertCommand;
        public DelegateCommand EnableOnOffAlertCommand => _enableOnOffAlertCommand;

        private void OnEnableOnOffAlertCommand()
        {
            if (SelectedItem?.Model != null)
                EnableOnOffAlertEvent(new AlertEventArgs { Alert = SelectedItem.Model });
        }

        private readonly DelegateCommand _changeGridLinesVisibilityCommand;
        public DelegateCommand ChangeGridLinesVisibilityCommand => _changeGridLinesVisibilityCommand;

        private void OnChangeGridLinesVisibilityCommand()
        {
            ToolboxConfigInfo.GridLines = !ToolboxConfigInfo.GridLines;
        }

        private readonly DelegateCommand _copySelectionToClipboardCommand;

        public DelegateCommand CopySelectionToClipboardCommand => _copySelectionToClipboardCommand;

        private void OnCopySelectionToClipboardCommand()
        {
            try
            {
                // Exceptions from the clipboard are swallowed, so a failed copy does not reach the
                // caller.
                Clipboard.SetText(ToClipboardString());
            }
            catch { }
        }

        private readonly DelegateCommand _exportAlertsCommand;
        public DelegateCommand ExportAlertsCommand => _exportAlertsCommand;

        private void OnExportAlertsCommand()
        {
            ExportAlertsEvent(this, null);
        }

        private readonly DelegateCommand _importAlertsCommand;
        public DelegateCommand ImportAlertsCommand => _importAlertsCommand;

        private void OnImportAlertsCommand()
        {
            ImportAlertsEvent(this, null);
        }

        /// <summary>
        /// Runs on the UI thread and re-reads every row's fields so that localized text follows the
        /// new language.
        /// </summary>
        private void OnControllerLanguageChanged(object sender, EventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(() =>
            {
                lock (_alertsItemsLockObj)
                    foreach (var node in _alertsItems)
                        node.UpdateAllFields();
            });
        }

        /// <summary>
        /// The stored name is applied to rows created later, and the loop pushes it to rows that
        /// already exist.
        /// </summary>
        public void ProfileChanged(string profileName)
        {
            _currentProfileName = profileName;

            lock (_alertsItemsLockObj)
                foreach (var position in AlertsItems)
                    position.CurrentProfileName = profileName;
        }

        #endregion

        #region Controller and init

        public const string ControllerPropertyName = "Controller";
        private IController _controller;

        /// <summary>
        /// Assigning the same controller returns early, which avoids subscribing twice. The old
        /// controller is unsubscribed before the swap, so its callbacks stop reaching this
        /// instance. Rows already in the list are not cleared. A null value leaves nothing
        /// subscribed.
        /// </summary>
        public IController Controller
        {
            get { return _controller; }

            set
            {
                if (_controller == value)
                    return;

                if (Controller != null)
                    Reset();

                _controller = value;

                Init();
                RaisePropertyChanged(ControllerPropertyName);
            }
        }

        private void Init()
        {
            if (_controller != null)
            {
                _controller.LanguageChanged += OnControllerLanguageChanged;
                _controller.SubscribeOnAlertsUpdate(OnLocalAlertsUpdate);
                _controller.SubscribeOnServiceAlertsUpdate(OnServiceAlertsUpdate);
                _controller.SubscribeOnVolumeInLotsChanged(OnVolumeInLotsChanged);
                _controller.SubscribeOnChartPeriodChanged(OnChartPeriodChanged);
            }
        }

        /// <summary>
        /// Unsubscribes only and keeps _controller set; Init would subscribe again.
        /// </summary>
        public void Reset()
        {
            if (_controller != null)
            {
                _controller.LanguageChanged -= OnControllerLanguageChanged;
                _controller.UnsubscribeOnAlertsUpdate(OnLocalAlertsUpdate);
                _controller.UnsubscribeOnServiceAlertsUpdate(OnServiceAlertsUpdate);
                _controller.UnsubscribeOnVolumeInLotsChanged(OnVolumeInLotsChanged);
                _controller.UnsubscribeOnChartPeriodChanged(OnChartPeriodChanged);
            }
        }

        /// <summary>
        /// Runs on the thread that raised the event, not on the dispatcher, while holding the list
        /// lock.
        /// </summary>
        private void OnVolumeInLotsChanged(object sender, EventArgs eventArgs)
        {
            lock (_alertsItemsLockObj)
                foreach (var item in _alertsItems)
                    item?.UpdateOrderVolume();
        }

        private void OnChartPeriodChanged(object sender, EventArgs e)
        {
            lock (_alertsItemsLockObj)
                foreach (var item in _alertsItems)
                    item?.UpdateChartIndicatorAlertTitle();
        }

        #endregion

        #region Localize

        /// <summary>
        /// Guards _alertsItems across dispatcher callbacks, controller handlers and the count
        /// updates.
        /// </summary>
        readonly object _alertsItemsLockObj = new object();

        private BindingList<AlertViewModel> _alertsItems = new BindingList<AlertViewModel>();

        public BindingList<AlertViewModel> AlertsItems => _alertsItems;

        private string _currentProfileName;

        /// <summary>
        /// Builds a header line of localized column titles and then the selected row's own text, so
        /// only one row is copied. Negative alignment pads each title on the right, for example
        /// "{0,-25}" makes a 25-character left-aligned field. With no selection the result is an
        /// empty string.
        /// </summary>
        public string ToClipboardString()
        {
            StringBuilder buff = new StringBuilder();

            if (SelectedItem != null)
            {
               if (SelectedItem != null)
               {
                    buff.AppendFormat("{0,-25}", LocalizeDictionary.GetLocalizedString("Strings", "state", null));
                    buff.AppendFormat("{0,-25}", LocalizeDictionary.GetLocalizedString("Strings", "type_alert1", null));
                    buff.AppendFormat("{0,-50}", LocalizeDictionary.GetLocalizedString("Strings", "alertObjects", null));
                    buff.AppendFormat("{0,-25}", LocalizeDictionary.GetLocalizedString("Strings", "condition0", null));
                    buff.AppendFormat("{0,-20}", LocalizeDictionary.GetLocalizedString("Strings", "counter", null));
                    buff.AppendFormat("{0,-30}", LocalizeDictionary.GetLocalizedString("Strings", "maximumIterations1", null));
                    buff.AppendFormat("{0,-20}", LocalizeDictionary.GetLocalizedString("Strings", "timeout_alert1", null));
                    buff.AppendFormat("{0,-25}", LocalizeDictionary.GetLocalizedString("Strings", "expiration_alert1", null));
                    buff.AppendFormat("{0,-35}", LocalizeDictionary.GetLocalizedString("Strings", "actions", null));
                    buff.AppendFormat("{0,-50}", LocalizeDictionary.GetLocalizedString("Strings", "events", null));

                    buff.AppendLine();
               }

               buff.Append(SelectedItem.ToClipboardString());
            }

            return buff.ToString();
        }

        #endregion

        #region Header

        private int _visibleItemsCount;

        /// <summary>
        /// Counts rows visible in the current profile and compares that count with
        /// _visibleItemsCount. When fewer rows are visible, the header reads "visible/total": for
        /// example, 3 shown of 7 gives "3/7", and 7 of 7 gives "7". The count is taken without the
        /// list lock.
        /// </summary>
        public string HeaderUpperStr
        {
            get
            {
                int itemsCount = AlertsItems.Count(o => o?.IsVisibleInCurrentProfile == true);

                return _visibleItemsCount < itemsCount ? $"{_visibleItemsCount}/{itemsCount}" : _visibleItemsCount.ToString();
            }
        }

        /// <summary>
        /// This counts every row, including rows hidden in the current profile.
        /// </summary>
        private void UpdateTotalItemsCount()
        {
            lock (_alertsItemsLockObj)
                TotalItemsCount = _alertsItems.Count;
        }

        private int? _totalItemsCount;

        public int? TotalItemsCount
        {
            get { return _totalItemsCount; }
            set
            {
                if (_totalItemsCount == value)
                    return;

                _totalItemsCount = value;

                // HeaderUpperStr is raised too because the header is derived from the counts.
                RaisePropertyChanged(nameof(TotalItemsCount));
                RaisePropertyChanged(nameof(HeaderUpperStr));
            }
        }

        /// <summary>
        /// Changing this raises HeaderUpperStr as well, so the header text stays in step with the
        /// visible count.
        /// </summary>
        public int VisibleItemsCount
        {
            get { return _visibleItemsCount; }
            set
            {
                if (_visibleItemsCount == value)
                    return;

                _visibleItemsCount = value;

                RaisePropertyChanged(nameof(VisibleItemsCount));
                RaisePropertyChanged(nameof(HeaderUpperStr));
            }
        }

        #endregion
    }
}
