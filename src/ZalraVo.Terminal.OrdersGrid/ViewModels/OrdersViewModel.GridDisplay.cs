/*
 * Drives the orders grid's trailing-stop context menu and commands, reacts to display-setting
 * changes (volume units, asset logos, profit/loss mode), and keeps the header item counts up to
 * date. Most handlers take _ordersItemsLockObj before touching _ordersItems or the trailing-stop
 * dictionaries. Setting-change handlers first queue their work on the WPF dispatcher and only then
 * take that lock. Grid work is routed to one of three service pairs (gross, net or cash), chosen
 * by the Use*Logic flags, with gross checked first. Each mode keeps its own visible-row counts,
 * and a count is copied into VisibleItemsCount or VisibleStrategyItemsCount only while its mode is
 * the active one.
 */
using System;
using DevExpress.Mvvm;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using DevExpress.Mvvm.UI.Interactions;
using Infragistics.Collections;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Core.Interfaces;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.OrdersGrid.Views;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Logger;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.OrdersGrid.ViewModels
{
    public partial class OrdersViewModel : CollectionViewModelBase<OrderViewModel>, IClipboardSupportable, ISupportServices, IQuoteSubscriber
    {
        #region TrailingStop
        /// <summary>
        /// Refreshes the trailing-stop menu for the current selection. The CanExecute results are
        /// discarded, so those calls only evaluate each command's predicate. Titles for the first,
        /// second and last menu entries are re-read from localization on every call. The check
        /// marks are then recomputed from SelectedItem.
        /// </summary>
        private void UpdateTrailingStopContextMenu()
        {
            RaisePropertyChanged("IsGrossTrailingStopEnabled");
            DeleteAllTrailingStopLevelsCommand.CanExecute(null);
            DeleteTrailingStopLevelCommand.CanExecute(null);
            SetPredefinedTrailindgStopLevelCommand.CanExecute(0);
            SetCustomTrailindgStopLevelCommand.CanExecute(null);

            _trailingStopContextMenu[0].Title = LocalizeDictionary.GetLocalizedString("Strings", "trailingStop_DeleteAll");
            _trailingStopContextMenu[1].Title = LocalizeDictionary.GetLocalizedString("Strings", "trailingStop_None");
            _trailingStopContextMenu.Last().Title = LocalizeDictionary.GetLocalizedString("Strings", "trailingStop_Custom");

            var selectedOrder = SelectedItem;
            if (selectedOrder != null)
            {
                bool isMatched = false;
                foreach (var item in _predefinedTrailindgStopLevels)
                {
                    // A preset is checked only if a level was ever set
                    // (TrailingStopLastModifiedTime is non-null) and its CommandParameter, which
                    // must be a boxed int or the cast throws, equals the order's level. Example:
                    // presets 10/20/30 and a level of 20 checks the 20 entry; a level of 25
                    // matches none.
                    item.IsChecked = selectedOrder.TrailingStopLastModifiedTime != null && (int)(item.CommandParameter) == selectedOrder.TrailingStopLevel;
                    if (item.IsChecked)
                    {
                        isMatched = true;
                    }
                }

                // The custom entry is checked only when a level is set but matches no preset, as
                // in the level-25 case; an order with no level set leaves every entry unchecked.
                _customTrailingStopLevelMenuItem.IsChecked = !isMatched && selectedOrder.TrailingStopLastModifiedTime != null;
            }
            else
            {
                foreach (var item in _predefinedTrailindgStopLevels)
                {
                    item.IsChecked = false;
                }

                _customTrailingStopLevelMenuItem.IsChecked = false;
            }
        }

        public ObservableCollection<MenuItemViewModel> TrailingStopContextMenu { get { return _trailingStopContextMenu; } }

        public DelegateCommand DeleteAllTrailingStopLevelsCommand { get { return _deleteAllTrailingStopLevelsCommand; } }
        /// <summary>
        /// Resets every order in _ordersItems, not just the selection, then empties both
        /// trailing-stop dictionaries while still holding the lock. A reset is logged only for
        /// orders whose level was non-zero.
        /// </summary>
        void OnDeleteAllTrailingStopLevelsCommand()
        {
            lock (_ordersItemsLockObj)
            {
                foreach (OrderViewModel item in _ordersItems.OfType<OrderViewModel>())
                {
                    item.TrailingStopLastModifiedTime = null;
                    if (item.TrailingStopLevel != 0)
                    {
                        item.TrailingStopLevel = 0;
                        LoggerClass.Instance.DebugFormat(LogSource.TrailingStop, "Trailing Stop Reset: OrderId {0}", item.OrderId);
                    }
                }
                ClearTrailingStopOrders();
                _trailingStopStoredTicks.Clear();
                _trailingStopPendingItems.Clear();
            }
        }

        public DelegateCommand DeleteTrailingStopLevelCommand { get { return _deleteTrailingStopLevelCommand; } }
        /// <summary>
        /// Clears trailing stops on all SelectedItems, removing each one from the tracked orders
        /// and both dictionaries. Stored ticks are keyed by the view model; pending items are keyed
        /// by OrderId.
        /// </summary>
        void OnDeleteTrailingStopLevelCommand()
        {
            lock (_ordersItemsLockObj)
            {
                foreach (OrderViewModel selectedOrderVM in SelectedItems)
                {
                    if (selectedOrderVM == null)
                        return;

                    selectedOrderVM.TrailingStopLastModifiedTime = null;
                    if (selectedOrderVM.TrailingStopLevel != 0)
                    {
                        selectedOrderVM.TrailingStopLevel = 0;
                        LoggerClass.Instance.DebugFormat(LogSource.TrailingStop, "Trailing Stop Reset: OrderId {0}", selectedOrderVM.OrderId);
                    }

                    RemoveTrailingStopOrder(selectedOrderVM);
                    if (_trailingStopStoredTicks.ContainsKey(selectedOrderVM))
                    {
                        _trailingStopStoredTicks.Remove(selectedOrderVM);
                    }
                    if (_trailingStopPendingItems.ContainsKey(selectedOrderVM.OrderId))
                    {
                        _trailingStopPendingItems.Remove(selectedOrderVM.OrderId);
                    }
                }
            }
        }

        public DelegateCommand<int> SetPredefinedTrailindgStopLevelCommand { get { return _setPredefinedTrailindgStopLevelCommand; } }
        /// <summary>
        /// Applies a preset level to SelectedItem only, even when several rows are selected. The
        /// modification time uses local DateTime.Now. After storing and registering the order, the
        /// symbol's last tick is fetched and passed to ModifyOrderByTrailingStop with true, so the
        /// stop is evaluated right away instead of waiting for the next quote.
        /// </summary>
        private void OnSetPredefinedTrailingStopLevelCommand(int value)
        {
            var selectedOrderVM = SelectedItem;
            if (selectedOrderVM == null)
                return;

            lock (_ordersItemsLockObj)
            {
                selectedOrderVM.TrailingStopLastModifiedTime = DateTime.Now;
                selectedOrderVM.TrailingStopLevel = value;
                StoreTrailingStopForPendingOrder(selectedOrderVM);
                AddTrailingStopOrder(selectedOrderVM);
                LoggerClass.Instance.DebugFormat(LogSource.TrailingStop, "Trailing Stop set: OrderId {0}, TrailingStopLevel {1}", selectedOrderVM.OrderId, selectedOrderVM.TrailingStopLevel);
                var tick = _controller.GetLastTick(selectedOrderVM.Symbol?.UniqueName);
                ModifyOrderByTrailingStop(selectedOrderVM, tick, true);
            }
        }

        public DelegateCommand SetCustomTrailindgStopLevelCommand { get { return _setCustomTrailindgStopLevelCommand; } }
        /// <summary>
        /// Nothing happens if the symbol storage has no entry for the order's symbol. The dialog is
        /// modal and owned by the main window. The lock is taken only after ShowDialog returns, so
        /// it is not held while the user edits the value.
        /// </summary>
        void OnSetCustomTrailindgStopLevelCommand()
        {
            var selectedOrderVM = SelectedItem;
            if (selectedOrderVM == null)
                return;

            var symbol = Controller.GetSymbolsDataStorage().Get(selectedOrderVM.Symbol?.UniqueName);
            if (symbol != null)
            {
                var trailingStopWindow = new TrailingStopWindow();
                trailingStopWindow.Owner = Application.Current.MainWindow;
                trailingStopWindow.Description = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "trailingStop_DescriptionTemplate"),
                    selectedOrderVM.Symbol?.DisplayName, selectedOrderVM.Amount, selectedOrderVM.PriceAsString, selectedOrderVM.TypeAsString,
                    selectedOrderVM.StopLossAsString, MinTrailingStopLevel);
                trailingStopWindow.MinTrailingStopValue = MinTrailingStopLevel;
                // The dialog starts at the order's current level when one is set and is at least
                // the minimum, otherwise at the minimum. Example: with a minimum of 5, an existing
                // level of 3 opens at 5.
                trailingStopWindow.TrailingStopValue = (selectedOrderVM.TrailingStopLastModifiedTime != null && selectedOrderVM.TrailingStopLevel >= MinTrailingStopLevel)
                    ? selectedOrderVM.TrailingStopLevel : MinTrailingStopLevel;
                bool? result = trailingStopWindow.ShowDialog();
                // A cancelled or closed dialog returns false or null and leaves the order
                // unchanged; only an explicit true applies the value, using the same steps as the
                // preset command.
                if (result.HasValue && result.Value)
                {
                    lock (_ordersItemsLockObj)
                    {
                        selectedOrderVM.TrailingStopLastModifiedTime = DateTime.Now;
                        selectedOrderVM.TrailingStopLevel = trailingStopWindow.TrailingStopValue;
                        StoreTrailingStopForPendingOrder(selectedOrderVM);
                        AddTrailingStopOrder(selectedOrderVM);
                        LoggerClass.Instance.DebugFormat(LogSource.TrailingStop, "Trailing Stop set: OrderId {0}, TrailingStopLevel {1}", selectedOrderVM.OrderId, selectedOrderVM.TrailingStopLevel);
                        var tick = _controller.GetLastTick(selectedOrderVM.Symbol?.UniqueName);
                        ModifyOrderByTrailingStop(selectedOrderVM, tick, true);
                    }
                }
            }
        }

        public bool UseTrailingStop { get { return _isTrailingStopEnabled; } }

        /// <summary>
        /// True only when trailing stops are enabled, gross logic is active and the selected order
        /// is not a Limit order. With no selection, null != Limit holds, so the result can still be
        /// true.
        /// </summary>
        public bool IsGrossTrailingStopEnabled
        {
            get
            {
                if (_isTrailingStopEnabled && UseGrossLogic && SelectedItem?.Type != OrderType.Limit)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Loops over a ToList snapshot of the items, so the collection being walked is a separate
        /// list rather than _ordersItems itself.
        /// </summary>
        public void OnOneClickTradingFlagChanged(bool isEnabled)
        {
            lock (_ordersItemsLockObj)
            {
                foreach (OrderViewModel orderVM in _ordersItems.OfType<OrderViewModel>().ToList())
                {
                    orderVM.IsOneClickTrading = isEnabled;
                }
            }
        }
        #endregion TrailingStop
        #region VolumeInLots

        /// <summary>
        /// Runs on the caller's thread, with no dispatcher hop, under the items lock. Each row's
        /// volume fields are recomputed, and net position rows also rebuild their price text. All
        /// five volume header names are then raised so the column titles re-read their configured
        /// keys.
        /// </summary>
        private void OnVolumeInLotsChanged(object sender, EventArgs eventArgs)
        {
            lock (_ordersItemsLockObj)
            {
                foreach (var _ordersItem in _ordersItems)
                {
                    _ordersItem?.UpdateVolumeFields();
                    (_ordersItem as NetPositionViewModel)?.UpdateNetCurrentPriceAsString();
                }

                RaisePropertyChanged("VolumeHeaderName");
                RaisePropertyChanged("VisibleVolumeHeaderName");
                RaisePropertyChanged("VolumeXHeaderName");
                RaisePropertyChanged("VolumeXVisibleHeaderName");
                RaisePropertyChanged("VolumeYHeaderName");
            }
        }

        /// <summary>
        /// Each header name is resolved on every read from the current Config key through
        /// LocalizeDictionary, so it follows both the configuration and the active language.
        /// </summary>
        public string VolumeHeaderName => LocalizeDictionary.GetLocalizedString("Strings", Config.Instance.Trading.VolumeStringKey);

        public string VisibleVolumeHeaderName => LocalizeDictionary.GetLocalizedString("Strings", Config.Instance.Trading.VisibleVolumeStringKey);

        public string VolumeXHeaderName => LocalizeDictionary.GetLocalizedString("Strings", Config.Instance.Trading.VolumeXStringKey);

        public string VolumeXVisibleHeaderName => LocalizeDictionary.GetLocalizedString("Strings", Config.Instance.Trading.VolumeXVisibleStringKey);

        public string VolumeYHeaderName => LocalizeDictionary.GetLocalizedString("Strings", Config.Instance.Trading.VolumeYStringKey);

        #endregion VolumeInLots

        #region AssetLogos
        /// <summary>
        /// Queues the refresh asynchronously on the UI dispatcher. If there is no Application or
        /// dispatcher, the null-conditional calls skip the work entirely. The lock is taken inside
        /// the queued action, on the UI thread.
        /// </summary>
        private void OnAssetLogosChanged(object sender, EventArgs eventArgs)
        {
            Application.Current?.Dispatcher?.BeginInvoke(() =>
            {
                lock (_ordersItemsLockObj)
                {
                    RefreshGrid();
                }
            });
        }
        #endregion
        #region Asset2Logos

        /// <summary>
        /// Refreshes the grid and then has each row update its asset logos, in that order, inside
        /// one locked block on the UI thread.
        /// </summary>
        public void OnAssetLogosVisibilityChanged(object sender, EventArgs eventArgs)
        {
            Application.Current?.Dispatcher?.BeginInvoke(() =>
            {
                lock (_ordersItemsLockObj)
                {
                    RefreshGrid();
                    foreach (var orderVm in _ordersItems)
                    {
                        orderVm?.UpdateAssetLogos();
                    }
                }
            });
        }

        /// <summary>
        /// Only the per-row second-asset logo visibility is updated; no grid refresh is requested
        /// here.
        /// </summary>
        public void OnStocksAsset2LogosVisibilityChanged(object sender, EventArgs eventArgs)
        {
            Application.Current?.Dispatcher?.BeginInvoke(() =>
            {
                lock (_ordersItemsLockObj)
                {
                    foreach (var orderVM in _ordersItems)
                    {
                        orderVM?.UpdateAsset2LogoVisibility();
                    }
                }
            });
        }
        #endregion Asset2Logos
        #region ProfitLossDisplayMode
        /// <summary>
        /// The static ProfitLossDisplayMode is set before the refresh, so rows redrawn by
        /// RefreshGrid already use the new mode. The header change is raised afterward, outside the
        /// lock.
        /// </summary>
        public void OnProfitLossDisplayModeChanged(object sender, EventArgs eventArgs)
        {
            Application.Current?.Dispatcher?.BeginInvoke(() =>
            {
                OrderViewModel.ProfitLossDisplayMode = Config.Instance.Trading.ProfitLossDisplayMode;
                lock (_ordersItemsLockObj)
                {
                    RefreshGrid();
                }

                RaisePropertyChanged("ProfitLossHeaderName");
            });
        }

        /// <summary>
        /// Picks the localization key by mode: InPoints uses grossPLInPoints, and every other mode
        /// uses grossPL.
        /// </summary>
        public string ProfitLossHeaderName =>
            LocalizeDictionary.GetLocalizedString("Strings",
                Config.Instance.Trading.ProfitLossDisplayMode == ProfitLossDisplayMode.InPoints
                    ? "grossPLInPoints"
                    : "grossPL");
        #endregion ProfitLossDisplayMode
        #region CashOrdersService

        /// <summary>
        /// Each grid service is looked up in ServiceContainer on every access. Callers use null
        /// checks or ?. because a service may not be registered for the current view.
        /// </summary>
        public ICashOrdersGridService CashOrdersService => ServiceContainer.GetService<ICashOrdersGridService>();

        #endregion CashOrdersService
        #region CashStrategyOrdersService

        public ICashStrategyOrdersGridService CashStrategyOrdersService => ServiceContainer.GetService<ICashStrategyOrdersGridService>();

        #endregion CashStrategyOrdersService
        #region GrossOrdersService

        public IGrossOrdersGridService GrossOrdersService => ServiceContainer.GetService<IGrossOrdersGridService>();

        #endregion GrossOrdersService
        #region GrossStrategyOrdersService

        public IGrossStrategyOrdersGridService GrossStrategyOrdersService => ServiceContainer.GetService<IGrossStrategyOrdersGridService>();

        #endregion GrossStrategyOrdersService
        #region NetOrdersService

        public INetOrdersGridService NetOrdersService => ServiceContainer.GetService<INetOrdersGridService>();

        #endregion NetOrdersService
        #region NetStrategyOrdersService

        public INetStrategyOrdersGridService NetStrategyOrdersService => ServiceContainer.GetService<INetStrategyOrdersGridService>();

        #endregion NetStrategyOrdersService

        #region ServiceContainer

        /// <summary>
        /// Created on first read, with this view model as the container's owner; every later read
        /// returns the same instance.
        /// </summary>
        public IServiceContainer ServiceContainer
        {
            get
            {
                if (serviceContainer == null)
                    serviceContainer = new ServiceContainer(this);
                return serviceContainer;
            }
        }

        /// <summary>
        /// The explicit ISupportServices implementation hands back the same lazily created
        /// container.
        /// </summary>
        IServiceContainer ISupportServices.ServiceContainer
        {
            get
            {
                return ServiceContainer;
            }
        }

        #endregion ServiceContainer

        /// <summary>
        /// Expands the first group level for gross or net grids only; gross wins when both flags
        /// are set, and cash mode does nothing. Exceptions are logged at debug level under the Algo
        /// source and swallowed.
        /// </summary>
        public void ExpandGroupsOnOrdersUpdate()
        {
            try
            {
                if (UseGrossLogic && GrossOrdersService != null)
                    GrossOrdersService.ExpandFirstLevelGroup();
                else if (UseNetLogic && NetOrdersService != null)
                    NetOrdersService.ExpandFirstLevelGroup();
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.Algo, ex.ToString());
            }
        }

        /// <summary>
        /// Starts a batch update on the orders and strategy-orders services of the single active
        /// mode. It is meant to be paired with EndUpdate, which branches in the same gross, net,
        /// cash order so that both calls reach the same services.
        /// </summary>
        public void BeginUpdate()
        {
            try
            {
                if (UseGrossLogic)
                {
                    GrossOrdersService?.BeginUpdateGross();
                    GrossStrategyOrdersService?.BeginUpdateGross();
                }
                else if (UseNetLogic)
                {
                    NetOrdersService?.BeginUpdateNet();
                    NetStrategyOrdersService?.BeginUpdateNet();
                }
                else if (UseCashLogic)
                {
                    CashOrdersService?.BeginUpdateCash();
                    CashStrategyOrdersService?.BeginUpdateCash();
                }
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.Algo, ex.ToString());
            }
        }

        /// <summary>
        /// Closes the batch opened by BeginUpdate on the same mode's service pair; exceptions are
        /// logged and swallowed just as in BeginUpdate.
        /// </summary>
        public void EndUpdate()
        {
            try
            {
                if (UseGrossLogic)
                {
                    GrossOrdersService?.EndUpdateGross();
                    GrossStrategyOrdersService?.EndUpdateGross();
                }
                else if (UseNetLogic)
                {
                    NetOrdersService?.EndUpdateNet();
                    NetStrategyOrdersService?.EndUpdateNet();
                }
                else if (UseCashLogic)
                {
                    CashOrdersService?.EndUpdateCash();
                    CashStrategyOrdersService?.EndUpdateCash();
                }
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.Algo, ex.ToString());
            }
        }

        /// <summary>
        /// Refreshes both grids of the active mode. Every caller shown here holds
        /// _ordersItemsLockObj while calling it, and any exception is only logged.
        /// </summary>
        private void RefreshGrid()
        {
            try
            {
                if (UseGrossLogic)
                {
                    GrossOrdersService?.RefreshGross();
                    GrossStrategyOrdersService?.RefreshGross();
                }
                else if (UseNetLogic)
                {
                    NetOrdersService?.RefreshNet();
                    NetStrategyOrdersService?.RefreshNet();
                }
                else if (UseCashLogic)
                {
                    CashOrdersService?.RefreshCash();
                    CashStrategyOrdersService?.RefreshCash();
                }
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.Algo, ex.ToString());
            }
        }

        public bool ShowUpperStr => _showUpperStr;

        /// <summary>
        /// Shows "visible/total" when some rows are filtered out and the total alone otherwise.
        /// Example: 7 of 10 gives "7/10", and 10 of 10 gives "10". A null total fails the lifted
        /// comparison and prints no number.
        /// </summary>
        public string HeaderUpperStr
        {
            get
            {
                if (_visibleItemsCount < _totalItemsCount && _totalItemsCount != null)
                    return $"{_visibleItemsCount}/{_totalItemsCount}";
                return _totalItemsCount.ToString();
            }
        }

        public string HeaderUpperStr2
        {
            get
            {
                // The strategy total is counted fresh from OrdersItems on every read; this header
                // is raised with VisibleStrategyItemsCount and with each update of the total, so a
                // strategy order that a filter hides still changes the total shown.
                int strategyCount = OrdersItems.Count(o => o != null && o.IsStrategy);
                // Example: 2 visible out of 5 strategy orders gives "2/5"; when every strategy
                // order is visible, only the visible count is shown.
                if (_visibleStrategyItemsCount < strategyCount)
                    return $"{_visibleStrategyItemsCount}/{strategyCount}";
                return _visibleStrategyItemsCount.ToString();
            }
        }

        /// <summary>
        /// Clearing the total to null always raises the header change, because the TotalItemsCount
        /// setter skips only equal non-null values.
        /// </summary>
        private void ResetTotalItemsCount()
        {
            lock (_ordersItemsLockObj)
            {
                TotalItemsCount = null;
            }
        }

        /// <summary>
        /// The total counts non-null items that are not contingent orders. HeaderUpperStr2 is
        /// raised on every call, after the lock is released, because the strategy total can change
        /// even when this count does not.
        /// </summary>
        private void UpdateTotalItemsCount()
        {
            lock (_ordersItemsLockObj)
            {
                TotalItemsCount = _ordersItems.Count(o => o != null && !o.IsContingentOrderFlag);
            }
            RaisePropertyChanged("HeaderUpperStr2");
        }

        /// <summary>
        /// Copies the active mode's stored count into VisibleItemsCount. If no mode flag is set,
        /// the value is left as it is.
        /// </summary>
        private void UpdateVisibleItemsCount()
        {
            if (UseCashLogic)
            {
                VisibleItemsCount = VisibleItemsCountForCash;
            }
            else if (UseGrossLogic)
            {
                VisibleItemsCount = VisibleItemsCountForGross;
            }
            else if (UseNetLogic)
            {
                VisibleItemsCount = VisibleItemsCountForNet;
            }
        }

        /// <summary>
        /// A non-null value equal to the current one is ignored with no notifications. Null is
        /// always stored and raised. Example: setting 10 twice notifies once; null followed by 10
        /// notifies both times.
        /// </summary>
        public int? TotalItemsCount
        {
            get { return _totalItemsCount; }
            set
            {
                if (value.HasValue)
                {
                    var newValue = value.Value;
                    if (_totalItemsCount != null && _totalItemsCount == newValue)
                        return;

                    _totalItemsCount = newValue;
                }
                else
                    _totalItemsCount = null;
                RaisePropertyChanged("TotalItemsCount");
                RaisePropertyChanged("HeaderUpperStr");
            }
        }

        /// <summary>
        /// Raises HeaderUpperStr alongside its own change, because the header text is built from
        /// this count.
        /// </summary>
        public int VisibleItemsCount
        {
            get { return _visibleItemsCount; }
            set
            {
                if (_visibleItemsCount == value)
                    return;

                _visibleItemsCount = value;
                RaisePropertyChanged("VisibleItemsCount");
                RaisePropertyChanged("HeaderUpperStr");
            }
        }

        /// <summary>
        /// The cash count is stored as given, with no group-row adjustment, and reaches
        /// VisibleItemsCount only while cash logic is active.
        /// </summary>
        public int VisibleItemsCountForCash
        {
            get { return _visibleItemsCountForCash; }
            set
            {
                if (_visibleItemsCountForCash == value)
                    return;

                _visibleItemsCountForCash = value;

                if (UseCashLogic) VisibleItemsCount = _visibleItemsCountForCash;
                RaisePropertyChanged("VisibleItemsCountForCash");
            }
        }

        public int VisibleItemsCountForGross
        {
            get { return _visibleItemsCountForGross; }
            set
            {
                // The gross grid's row count includes one group row, so one is subtracted.
                // Example: 6 rows stored as 5; 0 stays 0, so the count never goes negative.
                int count = value;
                // exclude group row
                if (count > 0)
                    count--;
                if (_visibleItemsCountForGross == count)
                    return;

                _visibleItemsCountForGross = count;

                if (UseGrossLogic) VisibleItemsCount = _visibleItemsCountForGross;
                RaisePropertyChanged("VisibleItemsCountForGross");
            }
        }

        public int VisibleItemsCountForNet
        {
            get { return _visibleItemsCountForNet; }
            set
            {
                // Same group-row adjustment as the gross count: 4 reported rows become 3. The
                // equality check runs on the adjusted value.
                int count = value;
                // exclude group row
                if (count > 0)
                    count--;
                if (_visibleItemsCountForNet == count)
                    return;

                _visibleItemsCountForNet = count;

                if (UseNetLogic) VisibleItemsCount = _visibleItemsCountForNet;
                RaisePropertyChanged("VisibleItemsCountForNet");
            }
        }

        /// <summary>
        /// Raises HeaderUpperStr2 as well, since that header compares this value with the strategy
        /// total.
        /// </summary>
        public int VisibleStrategyItemsCount
        {
            get { return _visibleStrategyItemsCount; }
            set
            {
                if (_visibleStrategyItemsCount == value)
                    return;

                _visibleStrategyItemsCount = value;
                RaisePropertyChanged("VisibleStrategyItemsCount");
                RaisePropertyChanged("HeaderUpperStr2");
            }
        }

        /// <summary>
        /// Unlike the gross and net row counts, the strategy counts for every mode are stored
        /// without a group-row adjustment.
        /// </summary>
        public int VisibleStrategyItemsCountForCash
        {
            get { return _visibleStrategyItemsCountForCash; }
            set
            {
                if (_visibleStrategyItemsCountForCash == value)
                    return;

                _visibleStrategyItemsCountForCash = value;

                if (UseCashLogic) VisibleStrategyItemsCount = _visibleStrategyItemsCountForCash;
                RaisePropertyChanged("VisibleStrategyItemsCountForCash");

            }
        }

        /// <summary>
        /// Stored and forwarded to VisibleStrategyItemsCount only while net logic is active.
        /// </summary>
        public int VisibleStrategyItemsCountForNet
        {
            get { return _visibleStrategyItemsCountForNet; }
            set
            {
                if (_visibleStrategyItemsCountForNet == value)
                    return;

                _visibleStrategyItemsCountForNet = value;

                if (UseNetLogic) VisibleStrategyItemsCount = _visibleStrategyItemsCountForNet;
                RaisePropertyChanged("VisibleStrategyItemsCountForNet");
            }
        }

        /// <summary>
        /// Stored and forwarded to VisibleStrategyItemsCount only while gross logic is active.
        /// </summary>
        public int VisibleStrategyItemsCountForGross
        {
            get { return _visibleStrategyItemsCountForGross; }
            set
            {
                if (_visibleStrategyItemsCountForGross == value)
                    return;

                _visibleStrategyItemsCountForGross = value;

                if (UseGrossLogic) VisibleStrategyItemsCount = _visibleStrategyItemsCountForGross;
                RaisePropertyChanged("VisibleStrategyItemsCountForGross");
            }
        }

        /// <summary>
        /// Chooses the description by priority: a non-zero RelatedOrderId means OCO, then a
        /// non-zero ladder id, then OTA, then OBD. A null LadderId counts as 0. Example: an order
        /// with both a related id and a ladder id is described as OCO.
        /// </summary>
        public string GetStrategyInfo(OrderViewModel orderVm)
        {
            var ladderId = orderVm.Model.LadderId ?? 0;
            if (orderVm.Model.RelatedOrderId != null && orderVm.Model.RelatedOrderId != 0)
                return GetOcoInfo(orderVm);
            else if (ladderId != 0)
                return GetLadderInfo(orderVm, ladderId);
            else if (orderVm.IsOta)
                return GetOtaInfo(orderVm);
            else if (orderVm.IsObd)
                return GetObdInfo(orderVm);
            else
                return string.Empty;
        }

        /// <summary>
        /// Links the two orders of an OTA pair by giving them a shared OcoCommonId, which always
        /// flows from the second order to the first. The first order is the one whose OrderId
        /// appears as the second order's OrderIdTriggeredBy. If the partner is not in _ordersItems
        /// yet, nothing changes. Because both roles are handled, the link is made by whichever
        /// order is processed after the other is already present.
        /// </summary>
        public void SetFirstOtaOrder(OrderViewModel orderVm)
        {
            lock (_ordersItemsLockObj)
            {
                if (orderVm.Model.IsFirstOrderInOta)
                {
                    // Looks for the second order, the one triggered by this first order, and takes
                    // its common id.
                    var secondOrderVm = _ordersItems.FirstOrDefault(o => o?.Model?.OrderIdTriggeredBy == orderVm.Model.OrderId);
                    if (secondOrderVm != null)
                    {
                        orderVm.OcoCommonId = OrderViewModel.GetOcoCommonId(secondOrderVm);
                        secondOrderVm.UpdateStrategyInfo();
                    }
                }
                else if (orderVm.Model.IsSecondOrderInOta)
                {
                    // Looks for the first order named in OrderIdTriggeredBy, copies this order's
                    // common id onto it and refreshes its strategy text.
                    var firstOrderVm = _ordersItems.FirstOrDefault(o => o?.Model?.OrderId == orderVm.Model.OrderIdTriggeredBy);
                    if (firstOrderVm != null)
                    {
                        firstOrderVm.OcoCommonId = orderVm.OcoCommonId;
                        firstOrderVm.UpdateStrategyInfo();
                    }
                }
            }
        }
    }
}
