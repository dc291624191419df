/*
 * Drives the daily account snapshots dialog. It asks the controller for snapshots in the filter's
 * From/To range. Each reply goes to the UI dispatcher and fills only the list (gross, net or cash)
 * that matches the account's accounting type. The constructor reads that type, creates the
 * commands, subscribes to controller notifications and sends the first request; Reset removes
 * those subscriptions. The three lists share one lock between the fill methods and the lot and
 * logo refresh handlers. The loading flag and progress value together produce LoadingStr.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using DevExpress.Mvvm;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.Misc.Interfaces;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection.DailyAccountSnapshotsDialog
{
    public class DailySnapshotsViewModel : CollectionViewModelBase<GrossDailySnapshotViewModel>
    {
        /// <summary>
        /// Holds the period and the From/To range; the date properties read and write it directly,
        /// and the export event passes it on.
        /// </summary>
        private ToolboxDailyAccountSnapshotFilter _filter;
        private readonly IController _controller;
        /// <summary>
        /// Guards the three snapshot lists against being refilled while a refresh handler is
        /// iterating them.
        /// </summary>
        private readonly object _ordersItemsLockObj = new object();
        /// <summary>
        /// Read once at construction and left at its default if the controller or account info is
        /// null; it decides which list each reply fills.
        /// </summary>
        private AccountingType _accountType;
        private BindingList<GrossDailySnapshotViewModel> _grossDailySnapshots = new BindingList<GrossDailySnapshotViewModel>();
        private BindingList<NetDailySnapshotViewModel> _netDailySnapshots = new BindingList<NetDailySnapshotViewModel>();
        private BindingList<CashDailySnapshotViewModel> _cashDailySnapshots = new BindingList<CashDailySnapshotViewModel>();

        private bool _isLoadingTransaction;
        private int _progressGettingTradeTransactions;

        private readonly ICommand _getReportsByCustomPeriodCommand;
        private readonly ICommand _exportCommand;
        /// <summary>
        /// Raised with the export target string from the command parameter and the current filter.
        /// </summary>
        public event Action<string, ToolboxDailyAccountSnapshotFilter> ExportGrid;
        /// <summary>
        /// Raised on the UI thread after a reply has been placed into the matching list.
        /// </summary>
        public event Action SnapshotsLoaded;

        public BindingList<GrossDailySnapshotViewModel> GrossDailySnapshots => _grossDailySnapshots;
        public BindingList<NetDailySnapshotViewModel> NetDailySnapshots => _netDailySnapshots;
        public BindingList<CashDailySnapshotViewModel> CashDailySnapshots => _cashDailySnapshots;

        /// <summary>
        /// The account type is read before Init subscribes and requests, so it is already known
        /// when the first reply is processed.
        /// </summary>
        public DailySnapshotsViewModel(IController controller)
        {
            _controller = controller;
            DefineAccountType();

            _exportCommand = new DelegateCommand<string>(OnExportCommand);
            _getReportsByCustomPeriodCommand = new DelegateCommand(RequestSnapshots);
            
            Init();
        }

        private void DefineAccountType()
        {
            if (_controller != null)
            {
                var accountInfo = _controller.GetAccountInfo();
                if (accountInfo != null)
                    _accountType = accountInfo.AccountingType;
            }
        }

        /// <summary>
        /// Subscribes before requesting so the first reply has a handler. With no controller, the
        /// filter still exists but nothing is requested.
        /// </summary>
        private void Init()
        {
            _filter = new ToolboxDailyAccountSnapshotFilter
            {
                Period = DailyAccountSnapshotPeriod.AllSessions
            };

            if (_controller != null)
            {
                _controller.SubscribeOnDailyAccountSnapshots(OnDailyAccountSnapshots);
                _controller.SubscribeOnProgressGettingDailyAccountSnapshots(OnDailyAccountSnapshotsProgress);
                _controller.SubscribeOnVolumeInLotsChanged(OnVolumeInLotsChanged);
                _controller.SubscribeOnStocksAsset2LogosVisibilityChanged(OnStocksAsset2LogosVisibilityChanged);
                _controller.SubscribeOnAssetLogosVisibilityChanged(OnAssetLogosVisibilityChanged);
                _controller.LanguageChanged += OnControllerLanguageChanged;
            }

            RequestSnapshots();
        }

        /// <summary>
        /// Clears the loading flag, which also zeroes progress, and detaches every handler attached
        /// in Init. The lists keep their contents.
        /// </summary>
        public void Reset()
        {
            IsLoadingTransaction = false;
            if (_controller != null)
            {
                _controller.UnsubscribeOnDailyAccountSnapshots(OnDailyAccountSnapshots);
                _controller.UnsubscribeOnProgressGettingDailyAccountSnapshots(OnDailyAccountSnapshotsProgress);
                _controller.UnsubscribeOnVolumeInLotsChanged(OnVolumeInLotsChanged);
                _controller.UnsubscribeOnStocksAsset2LogosVisibilityChanged(OnStocksAsset2LogosVisibilityChanged);
                _controller.UnsubscribeOnAssetLogosVisibilityChanged(OnAssetLogosVisibilityChanged);
                _controller.LanguageChanged -= OnControllerLanguageChanged;
            }
        }

        /// <summary>
        /// Setting the loading flag also resets progress to 0. Without a controller neither the
        /// request nor the flag change happens.
        /// </summary>
        private void RequestSnapshots()
        {
            if (_controller != null)
            {
                // Only the From and To dates are sent; Period itself is not passed.
                _controller.DailyAccountSnapshotsRequest(_filter.From, _filter.To);
                IsLoadingTransaction = true;
            }
        }

        /// <summary>
        /// Work is queued with BeginInvoke because the lists are bound to the UI. An accounting
        /// type other than the three cases fills nothing, but it still clears the loading flag and
        /// raises SnapshotsLoaded.
        /// </summary>
        private void OnDailyAccountSnapshots(List<DailyAccountSnapshot> snapshots)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                switch (_accountType)
                {
                    case AccountingType.Gross:
                        FillGrossSnapshots(snapshots);
                        break;
                    case AccountingType.Net:
                        FillNetSnapshots(snapshots);
                        break;
                    case AccountingType.Cash:
                        FillCashSnapshots(snapshots);
                        break;
                }

                IsLoadingTransaction = false;
                SnapshotsLoaded?.Invoke();
            }));
        }

        /// <summary>
        /// Replaces the whole list. The account state is read once, so every snapshot gets the same
        /// deposit-currency precision.
        /// </summary>
        private void FillGrossSnapshots(List<DailyAccountSnapshot> snapshots)
        {
            lock (_ordersItemsLockObj)
            {
                _grossDailySnapshots.Clear();

                var accState = _controller.GetAccountState();
                foreach (var item in snapshots)
                {
                    _grossDailySnapshots.Add(new GrossDailySnapshotViewModel(item, accState.DepoCurrencyPrecision));
                }
            }
        }

        private void FillNetSnapshots(List<DailyAccountSnapshot> snapshots)
        {
            lock (_ordersItemsLockObj)
            {
                _netDailySnapshots.Clear();

                var accState = _controller.GetAccountState();
                foreach (var item in snapshots)
                {
                    _netDailySnapshots.Add(new NetDailySnapshotViewModel(item, accState.DepoCurrencyPrecision));
                }
            }
        }

        /// <summary>
        /// Unlike gross and net, precision here is chosen per asset from the currencies storage; a
        /// null storage falls back to default precisions inside the cash view model.
        /// </summary>
        private void FillCashSnapshots(List<DailyAccountSnapshot> snapshots)
        {
            lock (_ordersItemsLockObj)
            {
                _cashDailySnapshots.Clear();

                var currencyProvider = _controller.GetCurrenciesDataStorage();

                foreach (var item in snapshots)
                {
                    _cashDailySnapshots.Add(new CashDailySnapshotViewModel(item, currencyProvider));
                }
            }
        }

        /// <summary>
        /// Only the percentage is forwarded; setting it re-raises LoadingStr when the value
        /// changes.
        /// </summary>
        private void OnDailyAccountSnapshotsProgress(ProgressLoadingDataEventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                ProgressGettingTradeTransactions = e.Progress;
            }));
        }

        /// <summary>
        /// Refreshes lot quantities under the lock, without dispatching. Cash accounts have no lot
        /// quantities here, so nothing is done for them.
        /// </summary>
        private void OnVolumeInLotsChanged(object sender, EventArgs eventArgs)
        {
            lock (_ordersItemsLockObj)
            {
                if (IsNetAccount)
                {
                    foreach (var snapshot in NetDailySnapshots)
                        snapshot.UpdateLotsQty();
                }
                else if (IsGrossAccount)
                {
                    foreach (var snapshot in GrossDailySnapshots)
                        snapshot.UpdateLotsQty();
                }
            }
        }

        /// <summary>
        /// Only position-level second-asset logos are refreshed, and only for net and gross
        /// accounts; the null-conditionals skip the work when no application or dispatcher exists.
        /// </summary>
        public void OnStocksAsset2LogosVisibilityChanged(object sender, EventArgs eventArgs)
        {
            Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
            {
                lock (_ordersItemsLockObj)
                {
                    if (IsNetAccount)
                    {
                        foreach (var snapshot in NetDailySnapshots)
                        {
                            foreach (var position in snapshot.Positions)
                            {
                                position.UpdateAsset2LogoVisibility();
                            }
                        }
                    }
                    else if (IsGrossAccount)
                    {
                        foreach (var snapshot in GrossDailySnapshots)
                        {
                            foreach (var position in snapshot.Positions)
                            {
                                position.UpdateAsset2LogoVisibility();
                            }
                        }
                    }
                }
            }));
        }

        /// <summary>
        /// Net and gross accounts refresh logos at snapshot and position level; cash accounts
        /// refresh each asset's logos.
        /// </summary>
        public void OnAssetLogosVisibilityChanged(object sender, EventArgs eventArgs)
        {
            Application.Current?.Dispatcher.BeginInvoke(new Action(() =>
            {
                lock (_ordersItemsLockObj)
                {
                    if (IsNetAccount)
                    {
                        foreach (var snapshot in NetDailySnapshots)
                        {
                            snapshot.UpdateAssetLogos();
                            foreach (var position in snapshot.Positions)
                            {
                                position.UpdateAssetLogos();
                            }
                        }
                    }
                    else if (IsGrossAccount)
                    {
                        foreach (var snapshot in GrossDailySnapshots)
                        {
                            snapshot.UpdateAssetLogos();
                            foreach (var position in snapshot.Positions)
                            {
                                position.UpdateAssetLogos();
                            }
                        }
                    }
                    else if (IsCashAccount)
                    {
                        foreach (var snapshot in CashDailySnapshots)
                        {
                            foreach (var assetVm in snapshot.Assets)
                            {
                                assetVm.UpdateAssetLogos();
                            }
                        }
                    }
                }
            }));
        }

        public AccountingType AccountType => _accountType;
        public bool IsGrossAccount => _accountType == AccountingType.Gross;

        public bool IsNetAccount => _accountType == AccountingType.Net;

        public bool IsCashAccount => _accountType == AccountingType.Cash;

        /// <summary>
        /// SpecifyKind relabels the value as local time without shifting the clock. If the new
        /// start is after the end, the end is pulled up to match. For example, with To on the 5th,
        /// setting MinDate to the 12th sets MaxDate to the 12th; MaxDate's own check (12 &lt; 12)
        /// is false, so the two setters do not recurse. No request is sent here; the custom-period
        /// command does that.
        /// </summary>
        public DateTime MinDate
        {
            get { return _filter.From; }
            set
            {
                var date = DateTime.SpecifyKind(value, DateTimeKind.Local);
                _filter.From = date;
                if (MaxDate < date)
                    MaxDate = date;

                RaisePropertyChanged(nameof(MinDate));
                RaisePropertyChanged(nameof(MaxDate));
            }
        }

        /// <summary>
        /// Mirrors MinDate: an end date before the start pulls the start down to it, keeping From
        /// no later than To.
        /// </summary>
        public DateTime MaxDate
        {
            get { return _filter.To; }
            set
            {
                var date = DateTime.SpecifyKind(value, DateTimeKind.Local);
                _filter.To = date;
                if (date < MinDate)
                    MinDate = date;

                RaisePropertyChanged(nameof(MinDate));
                RaisePropertyChanged(nameof(MaxDate));
            }
        }

        public string DateMask => TimeCommon.XamDateTimeEditorDateMask;

        /// <summary>
        /// Rebuilt on every read, giving one localized description per enum value in declaration
        /// order. Each value needs a Description attribute, or reading its Description throws.
        /// </summary>
        public List<string> Periods
        {
            get
            {
                var list = new List<string>();
                var values = Enum.GetValues(typeof(DailyAccountSnapshotPeriod));
                foreach (var value in values)
                {
                    list.Add(LocalizeDictionary.GetLocalizedString("Strings", ((Enum)value).GetAttributeOfType<System.ComponentModel.DescriptionAttribute>().Description));
                }

                return list;
            }
        }

        /// <summary>
        /// The getter localizes the current period. The setter maps the displayed text back to an
        /// enum value by localizing each candidate and comparing. Text that matches nothing is
        /// ignored, and re-selecting the current period returns without notifying.
        /// </summary>
        public string SelectedPeriod
        {
            get { return LocalizeDictionary.GetLocalizedString("Strings", _filter.Period.GetAttributeOfType<System.ComponentModel.DescriptionAttribute>().Description); }
            set
            {
                var values = Enum.GetValues(typeof(DailyAccountSnapshotPeriod));
                foreach (DailyAccountSnapshotPeriod period in values)
                {
                    var str = LocalizeDictionary.GetLocalizedString("Strings", period.GetAttributeOfType<System.ComponentModel.DescriptionAttribute>().Description);
                    // If two periods localize to the same text, the first in declaration order
                    // wins.
                    if (str == value)
                    {
                        if (_filter.Period == period)
                            return;

                        _filter.Period = period;
                        // The custom SelectedPeriod waits for GetReportsByCustomPeriodCommand;
                        // every other period requests immediately.
                        if (_filter.Period != DailyAccountSnapshotPeriod.SelectedPeriod)
                            RequestSnapshots();

                        RaisePropertyChanged(nameof(SelectedPeriod));
                        // MinDate and MaxDate are re-raised so bindings reread the filter's dates
                        // after the period changes.
                        RaisePropertyChanged(nameof(MinDate));
                        RaisePropertyChanged(nameof(MaxDate));
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Notifies on every set, even when the value is unchanged, and restarts progress so a new
        /// load first shows the plain text.
        /// </summary>
        public bool IsLoadingTransaction
        {
            get { return _isLoadingTransaction; }
            set
            {
                ProgressGettingTradeTransactions = 0;
                _isLoadingTransaction = value;
                RaisePropertyChanged(nameof(IsLoadingTransaction));
                RaisePropertyChanged(nameof(LoadingStr));
            }
        }

        public int ProgressGettingTradeTransactions
        {
            get { return _progressGettingTradeTransactions; }
            set
            {
                if (_progressGettingTradeTransactions != value)
                {
                    _progressGettingTradeTransactions = value;
                    RaisePropertyChanged(nameof(LoadingStr));
                }
            }
        }

        /// <summary>
        /// Progress 0 gives just the localized "loading" text; progress 45 gives that text followed
        /// by " 45%".
        /// </summary>
        public string LoadingStr
        {
            get
            {
                var loadingStr = LocalizeDictionary.GetLocalizedString(@"Strings", "loading");
                if (ProgressGettingTradeTransactions == 0)
                    return loadingStr;
                return string.Format("{0} {1}%", loadingStr, ProgressGettingTradeTransactions);
            }
        }

        public ICommand GetReportsByCustomPeriodCommand => _getReportsByCustomPeriodCommand;
        public ICommand ExportCommand => _exportCommand;

        private void OnExportCommand(string exportTo)
        {
            ExportGrid?.Invoke(exportTo, _filter);
        }

        /// <summary>
        /// Re-raises only the period strings so the combo box shows the new language; LoadingStr is
        /// not re-raised here.
        /// </summary>
        private void OnControllerLanguageChanged(object sender, EventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                RaisePropertyChanged(nameof(SelectedPeriod));
                RaisePropertyChanged(nameof(Periods));
            }));
        }
    }
}
