/*
 * Keeps a client-side cache of one account's orders, net positions, portfolio symbols and account
 * info, fed by the business adapter's trade and account-state events, and re-publishes the changes
 * as its own events. Init attaches to an adapter after Reset has detached any earlier one, and
 * Reset clears every cache and sends RemoveAll and empty-state notifications. Mass order and
 * position reports are diffed against the cache under the write lock into Remove, Change and Add
 * batches, with OTA linking added for orders, and the batches are then raised on the WPF
 * dispatcher. Trade transactions and contingent trigger reports go through buffers: when a buffer
 * refuses a direct push the item is stored, and a timer loop later sleeps, delivers what was
 * collected as one batch and repeats while batches keep coming. One recursive ReaderWriterLockSlim
 * guards the shared collections and the account info.
 */
using ZalraVo.Terminal.BusinessAdapter;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.Common.Requests;
using ZalraVo.Terminal.Logger;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace ZalraVo.Terminal.DataModel.Components.TraidingData
{
    /// <summary>
    /// The lock members at the end are public, and AccountOrders and NetPositions return the live
    /// collections rather than copies, so outside readers see changes made here under the write
    /// lock.
    /// </summary>
    public class AccountTradingData: ILockableObject
    {

        /// <summary>
        /// Raised with the previous and current AccountInfo by EmitUpdateAccountEvent,
        /// synchronously on the thread that changed the account.
        /// </summary>
        public event AccountInfoUpdatedHandler AccountInfoUpdatedEvent;
        /// <summary>
        /// Raised by EmitMarginCallEvent, which drops a level equal to the last one it reported.
        /// </summary>
        public event MarginCallHandler MarginCallEvent;
        /// <summary>
        /// Receives a list of batches in the order Remove, Change, Add, then an optional OTA Change
        /// batch, raised on the dispatcher thread.
        /// </summary>
        public event AccountOrdersUpdatedHandler AccountOrdersUpdatedEvent;
        public event AccountPositionsUpdatedHandler AccountPositionsUpdatedEvent;
        public event AccountOrderPropertiesChangedEventHandler AccountOrderPropertyChanged;
        public event TradeTransactionsUpdatedHandler TradeTransactionsUpdatedEvent;
        /// <summary>
        /// Raised both for mass events passed straight through and for buffered batches delivered
        /// by TradeTransactionsIsUpdatedInUi.
        /// </summary>
        public event MassAddTradeTransactionsUpdatedHandler MassAddTradeTransactionsUpdatedEvent;
        public event ProgressLoadingDataHandler ProgressGettingTradeTransactionsUpdatedEvent;
        /// <summary>
        /// Raised by the flush loop when the history buffer reports a stop request; that round
        /// delivers no batch and the loop ends.
        /// </summary>
        public event EventHandler StopHistoryUpdatingEvent;

        public event ContingentOrderTriggerReportUpdatedHandler ContingentOrderTriggerReportUpdatedEvent;
        public event MassContingentOrderTriggerReportsHandler MassContingentOrderTriggerReportEvent;
        public event EventHandler StopTriggerHistoryUpdatingEvent;

        /// <summary>
        /// Raised directly on the thread that delivered a single position report, not through the
        /// dispatcher.
        /// </summary>
        public event NetPositionsUpdatedHandler NetPositionsUpdatedEvent;
        /// <summary>
        /// Raised with the raw report for the first mass position report after construction or
        /// ClearNetPositions.
        /// </summary>
        public event MassNetPositionReportEventHandler MassNetPositionReportEvent;

        public event AccountStateUpdatedHandler AccountStateUpdatedEvent;
        public event AccountStateInfoHandler AccountStateInfoEvent;

        /// <summary>
        /// Raised with the raw report for the first mass order report after construction or
        /// ClearOrders.
        /// </summary>
        public event MassOrdersStatusReportEventHandler MassOrdersStatusReportEvent;

        /// <summary>
        /// Listeners receive a copy of the symbol set, taken while the write lock was held.
        /// </summary>
        public event PortfolioSymbolsEventHandler PortfolioSymbolsUpdatedEvent;

        /// <summary>
        /// SupportsRecursion lets a thread that already holds the write lock take the read or write
        /// lock again; for example, a handler of the RemoveAll events raised inside
        /// ClearTradeTransactions can read Account without an exception.
        /// </summary>
        private readonly ReaderWriterLockSlim _locker = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);       
        /// <summary>
        /// Keyed by OrderId, so AccountOrders enumerates in ascending id order.
        /// </summary>
        private readonly SortedList<long, Order> _accountOrders = new SortedList<long, Order>();
        /// <summary>
        /// Maps the id of the first order of an OTA pair to the id of its second order, taken from
        /// the second order's OrderIdTriggeredBy in ModifyOtaOrders.
        /// </summary>
        private readonly Dictionary<long, long> _otaOrdersFirstToSecond = new Dictionary<long, long>();
        /// <summary>
        /// A name is added when a mass report adds an order or position with that symbol. A mass
        /// order report drops it when no cached order has the symbol, and a mass position report
        /// drops it when no cached position has it; neither checks the other collection.
        /// </summary>
        private readonly HashSet<string> _portfolioSymbols = new HashSet<string>();

        /// <summary>
        /// Read and cleared on the dispatcher thread after a mass report; ClearOrders sets it again
        /// so the next mass report counts as the first.
        /// </summary>
        private bool _isFirstMassReport = true;
        /// <summary>
        /// Same role as _isFirstMassReport for mass position reports, set again by
        /// ClearNetPositions.
        /// </summary>
        private bool _isFirstMassPositionReport = true;
        private AccountInfo _accountInfo = new AccountInfo();
        /// <summary>
        /// Passed as the previous value beside _accountInfo when AccountInfoUpdatedEvent is raised.
        /// </summary>
        private AccountInfo _prevAccountInfo = new AccountInfo();
        /// <summary>
        /// Decides whether a trade transaction goes straight to the UI or is held for the next
        /// flush round.
        /// </summary>
        private HistoryBuffer _historyBuffer = new HistoryBuffer();
        private TriggerHistoryBuffer _triggerHistoryBuffer = new TriggerHistoryBuffer();
        /// <summary>
        /// Keyed by symbol UniqueName, so the cache holds one net position per symbol.
        /// </summary>
        private Dictionary<string, NetPosition> _netPositions = new Dictionary<string, NetPosition>();
        private IBusinessAdapter _businessAdapter;
        /// <summary>
        /// Last level passed to MarginCallEvent, used to drop repeats of the same level.
        /// </summary>
        private AccountInfoLevel _lastLevelNotofied;

        public AccountTradingData()
        {
        }

        /// <summary>
        /// Reset runs first so that calling Init again with another adapter does not leave handlers
        /// attached to the old one; on the first call _businessAdapter is null and Reset does
        /// nothing.
        /// </summary>
        internal void Init(IBusinessAdapter businessAdapter)
        {
            Reset();
            _businessAdapter = businessAdapter;
            _businessAdapter.Trade.ExecutionReportEvent += Trading_ExecutionReportEvent;
            _businessAdapter.Trade.OrdersStatusReportEvent += Trading_MassStatusReportEvent;
            _businessAdapter.Trade.AccountInfoEvent += Trading_AccountInfoEvent;
            _businessAdapter.Trade.TradeTransactionEvent += Trading_TradeTransactionEvent;
            _businessAdapter.Trade.MassTradeTransactionEvent += MassTrading_TradeTransactionEvent;
            _businessAdapter.Trade.ProgressGettingTradeTransactionsEvent += ProgressGetting_TradeTransactionsEvent;
            _businessAdapter.Trade.ContingentOrderTriggerReportEvent += Trading_ContingentOrderTriggerReportEvent;
            _businessAdapter.Trade.MassContingentOrderTriggerReportEvent += Trading_MassContingentOrderTriggerReportEvent;
            _businessAdapter.Trade.NetPositionReportEvent += Trading_NetPositionReportEvent;
            _businessAdapter.Trade.MassNetPositionReportEvent += Trading_MassNetPositionReportEvent;
            _businessAdapter.Trade.BalanceNotificationEvent += Trading_BalanceNotificationEvent;
            _businessAdapter.Trade.TradeNotificationEvent += Trading_TradeNotificationEvent;
            _businessAdapter.AccountState.AccountStateUpdatedEvent += OnAccountStateUpdatedEvent;
            _businessAdapter.AccountState.AccountStateInfoEvent += OnAccountStateInfoEvent;
        }

        /// <summary>
        /// Acts only while an adapter is attached, so a second Reset in a row is a no-op. It
        /// detaches every handler Init added, then clears orders, positions, symbols and the
        /// account state and trade history.
        /// </summary>
        internal void Reset()
        {
            if (_businessAdapter != null)
            {
                _businessAdapter.Trade.ExecutionReportEvent -= Trading_ExecutionReportEvent;
                _businessAdapter.Trade.OrdersStatusReportEvent -= Trading_MassStatusReportEvent;
                _businessAdapter.Trade.AccountInfoEvent -= Trading_AccountInfoEvent;
                _businessAdapter.Trade.TradeTransactionEvent -= Trading_TradeTransactionEvent;
                _businessAdapter.Trade.MassTradeTransactionEvent -= MassTrading_TradeTransactionEvent;
                _businessAdapter.Trade.ProgressGettingTradeTransactionsEvent -= ProgressGetting_TradeTransactionsEvent;
                _businessAdapter.Trade.ContingentOrderTriggerReportEvent -= Trading_ContingentOrderTriggerReportEvent;
                _businessAdapter.Trade.MassContingentOrderTriggerReportEvent -= Trading_MassContingentOrderTriggerReportEvent;
                _businessAdapter.Trade.NetPositionReportEvent -= Trading_NetPositionReportEvent;
                _businessAdapter.Trade.MassNetPositionReportEvent -= Trading_MassNetPositionReportEvent;
                _businessAdapter.Trade.BalanceNotificationEvent -= Trading_BalanceNotificationEvent;
                _businessAdapter.Trade.TradeNotificationEvent -= Trading_TradeNotificationEvent;
                _businessAdapter.AccountState.AccountStateUpdatedEvent -= OnAccountStateUpdatedEvent;
                _businessAdapter.AccountState.AccountStateInfoEvent -= OnAccountStateInfoEvent;

                // Nulled before the clears: the dispatcher callbacks they queue call into
                // _businessAdapter with ?., so when they run they find null, or the next adapter
                // if Init has run since.
                _businessAdapter = null;
                ClearOrders();
                ClearNetPositions();
                ClearPortfolioSymbols();

                // Pushes a default AccountState with IsSuccess false through the same dispatcher
                // path as adapter updates, so listeners receive an empty account.
                SendEmptyAccountStateUpdate();
                // Unlike the clears above, this one raises its RemoveAll events synchronously on
                // the thread calling Reset.
                ClearTradeTransactions();
            }          
        }

        /// <summary>
        /// Like the other account-state pass-throughs below, this does nothing while no adapter or
        /// AccountState is present.
        /// </summary>
        public void UpdateCashBalanceCurrency(string currency)
        {
            if (_businessAdapter != null && _businessAdapter.AccountState != null)
            {
                _businessAdapter.AccountState.CashBalanceCurrency = currency;
            }
        }

        public void RaiseAccountStateUpdate()
        {
            if (_businessAdapter != null && _businessAdapter.AccountState != null)
            {
                _businessAdapter.AccountState.RaiseAccountStateUpdate();
            }
        }

        /// <summary>
        /// Returns null while no adapter is attached, so callers must handle a missing state.
        /// </summary>
        public AccountState GetAccountState()
        {
            if (_businessAdapter != null && _businessAdapter.AccountState != null)
            {
                return _businessAdapter.AccountState.GetAccountState();
            }
            return null;
        }

        public void GetAssetRates(IEnumerable<AssetRate> assets)
        {
            if (_businessAdapter != null && _businessAdapter.AccountState != null)
            {
                _businessAdapter.AccountState.GetAssetRates(assets);
            }
        }

        /// <summary>
        /// Without an adapter an empty sequence is returned rather than null, so callers can
        /// enumerate the result directly.
        /// </summary>
        public IEnumerable<IAssetConversionRateSubscription> SubscribeOnAssetConversionRateUpdates(IEnumerable<AssetConversionRateSubscriptionRequest> requests)
        {
            if (_businessAdapter != null && _businessAdapter.AccountState != null)
            {
                return _businessAdapter.AccountState.SubscribeOnAssetConversionRateUpdates(requests);
            }
            return Array.Empty<IAssetConversionRateSubscription>();
        }
        public IEnumerable<IProfitConversionRateSubscription> SubscribeOnProfitConversionRateUpdates(IEnumerable<ProfitConversionRateSubscriptionRequest> requests)
        {
            if (_businessAdapter != null && _businessAdapter.AccountState != null)
            {
                return _businessAdapter.AccountState.SubscribeOnProfitConversionRateUpdates(requests);
            }
            return Array.Empty<IProfitConversionRateSubscription>();
        }

        public void UnsubscribeOnConversionRateUpdates(IEnumerable<object> subscriptionTokens)
        {
            if (_businessAdapter != null && _businessAdapter.AccountState != null)
            {
                _businessAdapter.AccountState.UnsubscribeOnConversionRateUpdates(subscriptionTokens);
            }
        }

        /// <summary>
        /// Returns null for an id not in the cache.
        /// </summary>
        public Order GetOrderData(long orderId)
        {
            Order res;
            if (_accountOrders.TryGetValue(orderId, out res))
                return res;
            return null;
        }

        /// <summary>
        /// The Values view of the sorted list, ordered by OrderId and reflecting later changes to
        /// the cache.
        /// </summary>
        public IEnumerable<Order> AccountOrders
        {
            get { return _accountOrders.Values; }
        }

        public IDictionary<string, NetPosition> NetPositions
        {
            get { return _netPositions; }
        }

        /// <summary>
        /// Replaces both the previous and the current info, then raises AccountInfoUpdatedEvent on
        /// the adapter's thread.
        /// </summary>
        private void Trading_AccountInfoEvent(object sender, AccountInfoEventArgs e)
        {
            Logger.LoggerClass.Instance.DebugFormat(LogSource.AccountDataManager, "Received Account info: {0}.", e.AccountInfo);
            SetAccount(e.PrevAccountInfo, e.AccountInfo);
        }

        /// <summary>
        /// The diff runs on the adapter's thread under the write lock, and only the events are
        /// queued to the dispatcher. Example: cache {1, 2} and a report of {2, 3} where order 2
        /// differs gives Remove[1], Change[2], Add[3].
        /// </summary>
        private void Trading_MassStatusReportEvent(object sender, OrdersStatusReportEventArgs e)
        {
            var lstArgs = HandleOrders(e.Report.ExecReports, out var isPortfolioSymbolsUpdated, out var portfolioSymbols);
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // A report that changes nothing gives an empty list, so no order event is raised,
                // but the first-report event and the later steps still run.
                if (lstArgs.Count > 0)
                {
                    Logger.LoggerClass.Instance.DebugFormat(LogSource.AccountDataManager, "Received MassOrderStatusReport for {0} orders.", e.Report.TotalNunberReports);
                    EmitUpdateOrdersEvent(lstArgs);
                }
                if (_isFirstMassReport)
                {
                    MassOrdersStatusReportEvent?.Invoke(e.Report);
                    _isFirstMassReport = false;
                }
                // Its exceptions are swallowed so the portfolio-symbol event below still runs.
                try 
                {
                    _businessAdapter?.Trade?.MassOrdersIsUpdatedInUI();
                } catch { }
                try 
                {
                    // portfolioSymbols was copied under the lock during the diff, so it reflects
                    // the cache at diff time, not at dispatch time.
                    if (isPortfolioSymbolsUpdated)
                    {
                        EmitPortfolioSymbolsEvent(portfolioSymbols);
                    }
                } catch { }
            }));
        }

        /// <summary>
        /// The orders are copied before clearing so the RemoveAll event can still list what was
        /// removed. The event is queued on the dispatcher after the lock is released.
        /// </summary>
        public void ClearOrders()
        {
            WriteLock();
            var ordersToDelete = _accountOrders.Values.ToList();
            _accountOrders.Clear();
            // The OTA map is cleared with the orders, and _isFirstMassReport is set so the next
            // mass report raises MassOrdersStatusReportEvent again.
            _otaOrdersFirstToSecond.Clear();
            _isFirstMassReport = true;
            WriteUnlock();
            var args = new ItemsUpdatedEventArgs<Order>(Common.UpdateAction.RemoveAll, ordersToDelete);
            var lst = new List<ItemsUpdatedEventArgs<Order>> { args };
            Application.Current.Dispatcher.BeginInvoke(new Action(() => EmitUpdateOrdersEvent(lst)));
        }

        private void ClearPortfolioSymbols()
        {
            WriteLock();
            _portfolioSymbols.Clear();
            WriteUnlock();
            // Listeners receive a new empty set rather than the cleared field.
            Application.Current.Dispatcher.BeginInvoke(new Action(() => EmitPortfolioSymbolsEvent(new HashSet<string>())));
        }

        /// <summary>
        /// Same pattern as ClearOrders: positions are copied for the RemoveAll batch, the flag is
        /// set again, and the event is queued after the lock is released.
        /// </summary>
        public void ClearNetPositions()
        {
            WriteLock();
            var posToDelete = _netPositions.Values.ToList();
            _netPositions.Clear();
            _isFirstMassPositionReport = true;
            WriteUnlock();
            var args = new ItemsUpdatedEventArgs<NetPosition>(Common.UpdateAction.RemoveAll, posToDelete);
            var lst = new List<ItemsUpdatedEventArgs<NetPosition>>() { args };
            Application.Current.Dispatcher.BeginInvoke(new Action(() => AccountPositionsUpdatedEvent?.Invoke(lst)));
        }

        /// <summary>
        /// A null report, a null order or an order id of 0 is logged at debug level and dropped.
        /// </summary>
        private void Trading_ExecutionReportEvent(object sender, ExecutionReportEventArgs e)
        {
            if (e == null || e.ExecReport == null)
            {
                Logger.LoggerClass.Instance.DebugFormat(LogSource.AccountDataManager, "Null execution report received");
                return;
            }
            var postedOrder = e.ExecReport.Order;
            if (postedOrder == null || postedOrder.OrderId == 0)
            {
                Logger.LoggerClass.Instance.DebugFormat(LogSource.AccountDataManager, "Received order with id #0: {0} (No orders notification)", e.ExecReport);
                return;
            }
        }

        /// <summary>
        /// When the buffer accepts a direct push, the transaction is raised as an Add on the
        /// dispatcher and a flush round is started. Otherwise it is stored until the next flush
        /// round delivers it in a batch.
        /// </summary>
        private void Trading_TradeTransactionEvent(object sender, TradeTransactionEventArgs e)
        {
            if (_historyBuffer.IsCanPushTradeTransaction())
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() => 
                    {
                        try
                        {
                            TradeTransactionsUpdatedEvent?.Invoke(
                            new TradeTransactionUpdatedEventArgs()
                            {
                                Action = Common.UpdateAction.Add,
                                Transaction = e.Transaction
                            });
                        }
                        catch { }
                        finally
                        {
                            // In finally so that a flush round is started even when a listener
                            // throws.
                            TradeTransactionsIsUpdatedInUi();
                        }
                    }));
            }
            else 
            {
                _historyBuffer.AddSimpleTransactionToBuffer(e.Transaction);
            }
        }

        /// <summary>
        /// The mass path asks the buffer with true and, when refused, stores the whole transaction
        /// list.
        /// </summary>
        private void MassTrading_TradeTransactionEvent(object sender, MassTradeTransactionEventArgs e)
        {
            if (_historyBuffer.IsCanPushTradeTransaction(true))
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            MassAddTradeTransactionsUpdatedEvent?.Invoke(e);
                        }
                        catch { }
                        finally
                        {
                            TradeTransactionsIsUpdatedInUi();
                        }
                    }));
            }
            else
            {
                _historyBuffer.AddMasseTransactionToBuffer(e.Transactions);
            }
        }

        /// <summary>
        /// Each call starts a task that sleeps for MassOrderRequestTimerInterval, which
        /// Thread.Sleep takes as milliseconds, and then collects on the dispatcher. A stop request
        /// raises StopHistoryUpdatingEvent and ends the loop. A non-empty batch is raised and
        /// schedules another round, and an empty batch ends the loop until the next direct push
        /// starts it again.
        /// </summary>
        private void TradeTransactionsIsUpdatedInUi()
        {
            Task.Factory.StartNew(() =>
                {
                    Thread.Sleep((int)ZalraVo.Terminal.BusinessAdapter.Constants.MassOrderRequestTimerInterval);
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            bool isStopHistoryRequest;
                            // Items that reached the buffer during the sleep come back here as one
                            // batch.
                            var tradeTransactionsToNotify = _historyBuffer.GetCollectedTransactions(out isStopHistoryRequest);
                            if (isStopHistoryRequest)
                            {
                                StopHistoryUpdatingEvent?.Invoke(this, new EventArgs());
                            }
                            else if (tradeTransactionsToNotify.Count > 0)
                            {
                                try
                                {
                                    var args = new MassTradeTransactionEventArgs();
                                    args.Transactions = tradeTransactionsToNotify;
                                    MassAddTradeTransactionsUpdatedEvent?.Invoke(args);
                                }
                                catch { }
                                finally
                                {
                                    // Scheduling again only after a non-empty batch keeps the loop
                                    // running while items keep arriving and lets it stop once the
                                    // buffer is empty.
                                    TradeTransactionsIsUpdatedInUi();
                                }
                            }
                        }));
                });
        }

        /// <summary>
        /// Forwarded synchronously on the adapter's thread.
        /// </summary>
        private void ProgressGetting_TradeTransactionsEvent(object sender, ProgressLoadingDataEventArgs e)
        {
            ProgressGettingTradeTransactionsUpdatedEvent?.Invoke(e);
        }
        /// <summary>
        /// Same push-or-buffer scheme as trade transactions, using the trigger buffer. When
        /// Application.Current or its Dispatcher is null, the report is neither raised nor buffered
        /// and no flush round starts.
        /// </summary>
        private void Trading_ContingentOrderTriggerReportEvent(object sender, ContingentOrderTriggerReportEventArgs e)
        {
            if (_triggerHistoryBuffer.IsCanPushReport())
            {
                Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        ContingentOrderTriggerReportUpdatedEvent?.Invoke(
                        new ContingentOrderTriggerReportUpdatedEventArgs()
                        {
                            Action = Common.UpdateAction.Add,
                            Report = e.Report
                        });
                    }
                    catch { }
                    finally
                    {
                        ContingentOrderTriggerReportsIsUpdatedInUi();
                    }
                }));
            }
            else
            {
                _triggerHistoryBuffer.AddSimpleReportToBuffer(e.Report);
            }
        }

        /// <summary>
        /// Mass variant: asks the trigger buffer with true and stores the whole report list when
        /// refused.
        /// </summary>
        private void Trading_MassContingentOrderTriggerReportEvent(object sender, MassContingentOrderTriggerReportEventArgs e)
        {
            if (_triggerHistoryBuffer.IsCanPushReport(true))
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            MassContingentOrderTriggerReportEvent?.Invoke(e);
                        }
                        catch { }
                        finally
                        {
                            ContingentOrderTriggerReportsIsUpdatedInUi();
                        }
                    }));
            }
            else
            {
                _triggerHistoryBuffer.AddMassReportsToBuffer(e.Reports);
            }
        }

        /// <summary>
        /// Same sleep-collect-repeat loop as TradeTransactionsIsUpdatedInUi, for trigger reports,
        /// raising StopTriggerHistoryUpdatingEvent on a stop request.
        /// </summary>
        private void ContingentOrderTriggerReportsIsUpdatedInUi()
        {
            Task.Factory.StartNew(() =>
                {
                    Thread.Sleep((int)ZalraVo.Terminal.BusinessAdapter.Constants.MassOrderRequestTimerInterval);
                    Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
                        {
                            bool isStopHistoryRequest;
                            var reportsToNotify = _triggerHistoryBuffer.GetCollectedReports(out isStopHistoryRequest);
                            if (isStopHistoryRequest)
                            {
                                StopTriggerHistoryUpdatingEvent?.Invoke(this, new EventArgs());
                            }
                            else if (reportsToNotify.Count > 0)
                            {
                                try
                                {
                                    var args = new MassContingentOrderTriggerReportEventArgs();
                                    args.Reports.AddRange(reportsToNotify);
                                    MassContingentOrderTriggerReportEvent?.Invoke(args);
                                }
                                catch { }
                                finally
                                {
                                    ContingentOrderTriggerReportsIsUpdatedInUi();
                                }
                            }
                        }));
                });
        }

        private void Trading_NetPositionReportEvent(object sender, NetPositionReportEventArgs e)
        {
            // An empty position is reported as a Remove. Any other position is reported as a
            // Change. This path does not touch _netPositions or _portfolioSymbols.
            var action = e.Report.Position.IsEmpty ? Common.UpdateAction.Remove : Common.UpdateAction.Change;
            // Raised on the thread that delivered the report, not through the dispatcher used by
            // the mass path.
            NetPositionsUpdatedEvent?.Invoke(new NetPositionsUpdatedEventArgs(e, action, null));
        }

        /// <summary>
        /// Unlike the order path, the first-report event here is raised before the position update
        /// batches.
        /// </summary>
        private void Trading_MassNetPositionReportEvent(object sender, MassNetPositionReportEventArgs e)
        {
            var lstPos = HandlePositions(e.Positions, out var isPortfolioSymbolsUpdated, out var portfolioSymbols);
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (_isFirstMassPositionReport)
                {
                    MassNetPositionReportEvent?.Invoke(e);
                    _isFirstMassPositionReport = false;
                }

                if (lstPos.Count > 0)
                {
                    // e.Positions?.Count keeps the log call from throwing when the list is null.
                    Logger.LoggerClass.Instance.DebugFormat(LogSource.AccountDataManager, "Received MassNetPositionReportEvent for {0} net positions.", e.Positions?.Count);
                    AccountPositionsUpdatedEvent?.Invoke(lstPos);
                }
                try
                {
                    _businessAdapter?.Trade?.MassNetPositionsIsUpdatedInUI();
                }
                catch { }
                try
                {
                    if (isPortfolioSymbolsUpdated)
                    {
                        EmitPortfolioSymbolsEvent(portfolioSymbols);
                    }
                }
                catch { }
            }));
        }

        /// <summary>
        /// The steps run in a fixed order under the write lock. Example: cache {A, B} and a report
        /// with A changed, B empty and C new gives Remove[B], Change[A], Add[C]. Because empty
        /// positions are deleted or skipped, an empty position is never added or kept.
        /// </summary>
        private List<ItemsUpdatedEventArgs<NetPosition>> HandlePositions(List<NetPositionReport> positionReports,
            out bool isPortfolioSymbolsChanged, out HashSet<string> portfolioSymbols)
        {
            var lst = new List<ItemsUpdatedEventArgs<NetPosition>>();
            isPortfolioSymbolsChanged = false;
            WriteLock();
            var positionsToDelete = GetPositionsToDelete(positionReports);

            if (positionsToDelete != null)
                lst.Add(positionsToDelete);

            var positionsToModify = GetPositionsToModify(positionReports);
            if (positionsToModify != null)
                lst.Add(positionsToModify);

            var positionsToAdd = GetPositionsToAdd(positionReports);
            if (positionsToAdd != null)
                lst.Add(positionsToAdd);

            // Deleted positions are already gone from _netPositions, so a symbol is dropped only
            // when no remaining position has that UniqueName.
            if (positionsToDelete != null)
            {
                foreach (var position in positionsToDelete.NewItems)
                {
                    var poss = _netPositions.FirstOrDefault(o => o.Value.Symbol.UniqueName == position.Symbol.UniqueName).Value;
                    if (poss == null && _portfolioSymbols.Contains(position.Symbol.UniqueName))
                    {
                        _portfolioSymbols.Remove(position.Symbol.UniqueName);
                        isPortfolioSymbolsChanged = true;
                    }
                }
            }
            if (positionsToAdd != null)
            {
                foreach (var newPos in positionsToAdd.NewItems)
                {
                    if (!_portfolioSymbols.Contains(newPos.Symbol.UniqueName)) 
                    {
                        _portfolioSymbols.Add(newPos.Symbol.UniqueName);
                        isPortfolioSymbolsChanged = true;
                    }
                }
            }
            // A copy is taken so the dispatcher callback and listeners do not share the live set.
            portfolioSymbols = new HashSet<string>(_portfolioSymbols);
            
            WriteUnlock();

            return lst;
        }

        /// <summary>
        /// The report is treated as a full snapshot: a cached symbol is removed when the report has
        /// no entry for it or its entry is empty, so an empty report removes every position. Keys
        /// are collected first because a Dictionary cannot be changed while it is enumerated.
        /// </summary>
        private ItemsUpdatedEventArgs<NetPosition> GetPositionsToDelete(List<NetPositionReport> positionReports)
        {
            var posToDeleteList = new List<string>();
            foreach (var pos in _netPositions)
            {
                var posReport = positionReports.FirstOrDefault(p => p.Position.Symbol.UniqueName == pos.Key);

                if (posReport == null || posReport.Position.IsEmpty)
                    posToDeleteList.Add(pos.Key);
            }
            if (posToDeleteList.Count > 0)
            {
                var posToDelete = new List<NetPosition>();
                foreach (var posUniqueName in posToDeleteList)
                {
                    posToDelete.Add(_netPositions[posUniqueName]);
                    _netPositions.Remove(posUniqueName);
                }

                return new ItemsUpdatedEventArgs<NetPosition>(Common.UpdateAction.Remove, posToDelete);
            }

            return null;
        }

        /// <summary>
        /// NetPosition.Equals decides what changed. A changed, non-empty reported position replaces
        /// the cached object, and the old object goes into OldItems at the same index as the new
        /// one.
        /// </summary>
        private ItemsUpdatedEventArgs<NetPosition> GetPositionsToModify(List<NetPositionReport> positionReports)
        {
            var posToModifyList = new List<NetPosition>();
            var oldPosList = new List<NetPosition>();
            foreach (var position in positionReports)
            {
                NetPosition posToModify;
                _netPositions.TryGetValue(position.Position.Symbol.UniqueName, out posToModify);
                if (posToModify != null && !posToModify.Equals(position.Position) && !position.Position.IsEmpty)
                {
                    posToModifyList.Add(position.Position);
                    oldPosList.Add(posToModify);
                    _netPositions[position.Position.Symbol.UniqueName] = position.Position;
                }
            }
            if (posToModifyList.Count > 0)
            {
                return new ItemsUpdatedEventArgs<NetPosition>(Common.UpdateAction.Change, posToModifyList, oldPosList);
            }

            return null;
        }

        /// <summary>
        /// Adds non-empty positions whose symbol is not cached; a symbol repeated in one report is
        /// added once, because the second entry finds the first already stored.
        /// </summary>
        private ItemsUpdatedEventArgs<NetPosition> GetPositionsToAdd(List<NetPositionReport> positionReports)
        {
            var posToAddList = new List<NetPosition>();
            foreach (var position in positionReports)
            {
                NetPosition posToAdd;
                _netPositions.TryGetValue(position.Position.Symbol.UniqueName, out posToAdd);
                if (posToAdd == null && !position.Position.IsEmpty)
                {
                    _netPositions.Add(position.Position.Symbol.UniqueName, position.Position);

                    posToAddList.Add(position.Position);
                }
            }

            if (posToAddList.Count > 0)
            {
                return new ItemsUpdatedEventArgs<NetPosition>(Common.UpdateAction.Add, posToAddList);
            }

            return null;
        }

        /// <summary>
        /// The balance is updated in place on the cached AccountInfo, so the event carries the same
        /// _prevAccountInfo as the last SetAccount.
        /// </summary>
        private void Trading_BalanceNotificationEvent(object sender, BalanceNotificationEventArgs e)
        {
            WriteLock();
            _accountInfo.UpdateBalance(e.Info.TransactionCurrency, e.Info.Balance);
            WriteUnlock();
            EmitUpdateAccountEvent();
        }

        /// <summary>
        /// Updates the margin level state under the lock without raising any event.
        /// </summary>
        private void Trading_TradeNotificationEvent(object sender, TradeNotificationEventArgs e)
        {
            WriteLock();
            _accountInfo.UpdateMarginLevelState(e.Info.Type);
            WriteUnlock();
        }

        /// <summary>
        /// Any exception is swallowed so that Reset can go on to ClearTradeTransactions.
        /// </summary>
        private void SendEmptyAccountStateUpdate()
        {
            try
            {
                var args = new AccountStateUpdatedEventArgs();
                args.IsSuccess = false;
                args.AccountState = ZalraVo.Terminal.Common.BusinessObjects.AccountState.CreateDefault();
                OnAccountStateUpdatedEvent(this, args);
            }
            catch { }
        }

        /// <summary>
        /// The adapter's AccountStateIsUpdatedInUI is called in finally even when a listener
        /// throws; the listener's exception still leaves the dispatcher callback after that call.
        /// </summary>
        private void OnAccountStateUpdatedEvent(object sender, AccountStateUpdatedEventArgs e)
        {
            Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
            {
                try
                {
                    if (AccountStateUpdatedEvent != null && e != null)
                    {
                        AccountStateUpdatedEvent(e);
                    }
                }
                finally 
                {
                    try
                    {
                        _businessAdapter?.AccountState?.AccountStateIsUpdatedInUI();
                    }
                    catch { }
                }                
            }));
        }

        /// <summary>
        /// Forwarded synchronously on the adapter's thread.
        /// </summary>
        private void OnAccountStateInfoEvent(object sender, AccountStateInfoEventArgs e)
        {
            if (AccountStateInfoEvent != null && e != null)
            {
                AccountStateInfoEvent(e);
            }
        }

        /// <summary>
        /// The write lock is released in finally, so a throwing step leaves no lock held, though
        /// the cache may already be partly updated. The steps run in order: delete, modify and add
        /// diffs, OTA linking, amount copying, then portfolio symbols.
        /// </summary>
        private List<ItemsUpdatedEventArgs<Order>> HandleOrders(ExecutionReport[] execReports, out bool isPortfolioSymbolsChanged, out HashSet<string> portfolioSymbols)
        {
            var lst = new List<ItemsUpdatedEventArgs<Order>>();
            isPortfolioSymbolsChanged = false;
            WriteLock();
            try
            {
            var ltd = GetOrdersToDelete(execReports);
            if (ltd != null)
                lst.Add(ltd);

            var ltm = GetOrdersToModify(execReports);
            if (ltm != null)
                lst.Add(ltm);

            var lta = GetOrdersToAdd(execReports);
            if (lta != null)
                lst.Add(lta);

            // OTA linking runs after the three diffs because it needs their delete, modify and add
            // lists. Any first order whose flag it flips is reported as an extra Change entry
            // after the Add entry.
            var otaOrdersToModify = ModifyOtaOrders(ltd, ltm, lta);
            if (otaOrdersToModify != null)
                lst.Add(otaOrdersToModify);
            // Runs after the diffs so that first orders added by this same report are already in
            // the cache to copy from.
            AssignSecondOrderInOtaAmount(execReports);

            // Deleted orders are already out of _accountOrders, so a symbol is dropped only when
            // no remaining order uses it.
            if (ltd != null)
            {
                foreach (var order in ltd.NewItems)
                {
                    var ords = _accountOrders.FirstOrDefault(o => o.Value.Symbol.UniqueName == order.Symbol.UniqueName).Value;
                    if (ords == null && _portfolioSymbols.Contains(order.Symbol.UniqueName))
                    {
                        _portfolioSymbols.Remove(order.Symbol.UniqueName);
                        isPortfolioSymbolsChanged = true;
                    }
                }
            }
            if (lta != null)
            {
                foreach (var newOrder in lta.NewItems)
                {
                    if (!_portfolioSymbols.Contains(newOrder.Symbol.UniqueName)) 
                    {
                        _portfolioSymbols.Add(newOrder.Symbol.UniqueName);
                        isPortfolioSymbolsChanged = true;
                    }
                }
            }
            portfolioSymbols = new HashSet<string>(_portfolioSymbols);
            }
            finally
            {
                WriteUnlock();
            }

            return lst;
        }

        /// <summary>
        /// Presence in the report is enough to keep an order; every cached id missing from the
        /// report is removed. Example: cache {5, 7} and a report of {7} gives Remove[5]. Ids are
        /// collected first because the SortedList cannot be changed while it is enumerated.
        /// </summary>
        private ItemsUpdatedEventArgs<Order> GetOrdersToDelete(ExecutionReport[] execReports)
        {
            var ordersToDeleteList = new List<long>();
            foreach (var accOrder in _accountOrders)
            {
                if (execReports.FirstOrDefault(o => o.Order.OrderId == accOrder.Key) == null)
                {
                    ordersToDeleteList.Add(accOrder.Key);
                }
            }
            if (ordersToDeleteList.Count > 0)
            {
                var ordersToDelete = new List<Order>();
                foreach (var orderId in ordersToDeleteList)
                {
                    ordersToDelete.Add(_accountOrders[orderId]);
                    _accountOrders.Remove(orderId);
                }

                return new ItemsUpdatedEventArgs<Order>(Common.UpdateAction.Remove, ordersToDelete);
            }

            return null;
        }

        /// <summary>
        /// Order.Equals decides what changed. When a reported order differs, it replaces the cached
        /// object, and the old object goes into OldItems at the same index.
        /// </summary>
        private ItemsUpdatedEventArgs<Order> GetOrdersToModify(ExecutionReport[] execReports)
        {
            var ordersToModifyList = new List<Order>();
            var oldOrdersList = new List<Order>();
            foreach (var er in execReports)
            {
                Order orderToModify;
                _accountOrders.TryGetValue(er.Order.OrderId, out orderToModify);
                if (orderToModify != null && !orderToModify.Equals(er.Order))
                {
                    ordersToModifyList.Add(er.Order);
                    oldOrdersList.Add(orderToModify);
                    _accountOrders[er.Order.OrderId] = er.Order;
                }
            }
            if (ordersToModifyList.Count > 0)
            {
                return new ItemsUpdatedEventArgs<Order>(Common.UpdateAction.Change, ordersToModifyList, oldOrdersList);
            }

            return null;
        }

        /// <summary>
        /// Adds reported orders whose id is not cached; a repeated id in one report is added once,
        /// because the second entry finds the first already stored.
        /// </summary>
        private ItemsUpdatedEventArgs<Order> GetOrdersToAdd(ExecutionReport[] execReports)
        {
            var ordersToAddList = new List<Order>();
            foreach (var er in execReports)
            {
                Order orderToAdd;
                _accountOrders.TryGetValue(er.Order.OrderId, out orderToAdd);
                if (orderToAdd == null)
                {
                    _accountOrders.Add(er.Order.OrderId, er.Order);

                    ordersToAddList.Add(er.Order);
                }
            }

            if (ordersToAddList.Count > 0)
            {
                return new ItemsUpdatedEventArgs<Order>(Common.UpdateAction.Add, ordersToAddList);
            }

            return null;
        }

        /// <summary>
        /// Keeps _otaOrdersFirstToSecond and the IsFirstOrderInOta flags in step with second
        /// orders' OrderIdTriggeredBy. Deleted second orders unlink their first order, added ones
        /// link it, and modified ones whose trigger id changed are relinked. Example: a report adds
        /// order 11 as a second order triggered by cached order 10, which is not yet flagged; then
        /// map[10] = 11, order 10 is flagged and reported as Change.
        /// </summary>
        private ItemsUpdatedEventArgs<Order> ModifyOtaOrders(ItemsUpdatedEventArgs<Order> argsToDelete, ItemsUpdatedEventArgs<Order> argsToModify, ItemsUpdatedEventArgs<Order> argsToAdd)
        {
            var ordersToModifyList = new List<Order>();
            var oldOrdersList = new List<Order>();

            if (argsToDelete != null)
            {
                foreach (var deletedOrder in argsToDelete.NewItems)
                {
                    if (deletedOrder.IsSecondOrderInOta)
                    {
                        // A second order is expected to carry OrderIdTriggeredBy; .Value throws
                        // InvalidOperationException when it is null.
                        long orderId = deletedOrder.OrderIdTriggeredBy.Value;

                        if (_otaOrdersFirstToSecond.ContainsKey(orderId))
                        {
                            _otaOrdersFirstToSecond.Remove(orderId);
                        }

                        // The lookup runs after GetOrdersToDelete, so a first order deleted in the
                        // same report is not found and nothing is reported for it.
                        _accountOrders.TryGetValue(orderId, out var firstOrder);
                        if (firstOrder != null && firstOrder.IsFirstOrderInOta)
                        {
                            firstOrder.IsFirstOrderInOta = false;
                            // The same object goes into both the new and the old list, so the
                            // Change entry lets listeners see the flag change, but OldItems does
                            // not hold the previous state.
                            ordersToModifyList.Add(firstOrder);
                            oldOrdersList.Add(firstOrder);
                        }
                    }
                }
            }

            if (argsToAdd != null)
            {
                foreach (var newOrder in argsToAdd.NewItems)
                {
                    if (newOrder.IsSecondOrderInOta)
                    {
                        long orderId = newOrder.OrderIdTriggeredBy.Value;

                        if (_otaOrdersFirstToSecond.ContainsKey(orderId))
                        {
                            _otaOrdersFirstToSecond[orderId] = newOrder.OrderId;
                        }
                        else
                        {
                            _otaOrdersFirstToSecond.Add(orderId, newOrder.OrderId);
                        }

                        _accountOrders.TryGetValue(orderId, out var firstOrder);
                        if (firstOrder != null && !firstOrder.IsFirstOrderInOta)
                        {
                            firstOrder.IsFirstOrderInOta = true;
                            ordersToModifyList.Add(firstOrder);
                            oldOrdersList.Add(firstOrder);
                        }
                    }
                }

                // Runs after all added second orders are mapped, so any added order whose id the
                // map already holds is flagged, for example a first order re-added while its
                // second order is still linked. This flag goes out with the Add batch, not as a
                // separate Change.
                foreach (var newOrder in argsToAdd.NewItems)
                {
                    if (!newOrder.IsSecondOrderInOta && _otaOrdersFirstToSecond.ContainsKey(newOrder.OrderId))
                    {
                        newOrder.IsFirstOrderInOta = true;
                    }
                }
            }

            if (argsToModify != null)
            {
                // The two lists are built together in GetOrdersToModify, so the pair at index i is
                // the old and new state of the same order.
                for (int i = 0; i < Math.Min(argsToModify.OldItems.Count, argsToModify.NewItems.Count); i++)
                {
                    var oldOrder = argsToModify.OldItems[i];
                    var newOrder = argsToModify.NewItems[i];
                    // Only a change of trigger id relinks; otherwise the existing link stands.
                    if (oldOrder.OrderIdTriggeredBy != newOrder.OrderIdTriggeredBy)
                    {
                        if (oldOrder.IsSecondOrderInOta)
                        {
                            long orderId = oldOrder.OrderIdTriggeredBy.Value;

                            if (_otaOrdersFirstToSecond.ContainsKey(orderId))
                            {
                                _otaOrdersFirstToSecond.Remove(orderId);
                            }

                            _accountOrders.TryGetValue(orderId, out var firstOrder);
                            if (firstOrder != null && firstOrder.IsFirstOrderInOta)
                            {
                                firstOrder.IsFirstOrderInOta = false;
                                // A first order that is itself in this modify batch already has a
                                // Change entry, so it is not reported a second time.
                                if (!argsToModify.NewItems.Contains(firstOrder))
                                {
                                    ordersToModifyList.Add(firstOrder);
                                    oldOrdersList.Add(firstOrder);
                                }
                            }
                        }

                        if (newOrder.IsSecondOrderInOta)
                        {
                            long orderId = newOrder.OrderIdTriggeredBy.Value;

                            // The indexer adds the entry or overwrites an older second-order id.
                            _otaOrdersFirstToSecond[orderId] = newOrder.OrderId;

                            _accountOrders.TryGetValue(orderId, out var firstOrder);
                            if (firstOrder != null && !firstOrder.IsFirstOrderInOta)
                            {
                                firstOrder.IsFirstOrderInOta = true;
                                if (!argsToModify.NewItems.Contains(firstOrder))
                                {
                                    ordersToModifyList.Add(firstOrder);
                                    oldOrdersList.Add(firstOrder);
                                }
                            }
                        }
                    }
                }
                // The cached objects were replaced by the report's objects, so a modified order
                // that the map lists as a first order has its flag set on the new object.
                foreach (var newOrder in argsToModify.NewItems)
                {
                    if (_otaOrdersFirstToSecond.ContainsKey(newOrder.OrderId))
                    {
                        newOrder.IsFirstOrderInOta = true;
                    }
                }
            }

            if (ordersToModifyList.Count > 0)
            {
                return new ItemsUpdatedEventArgs<Order>(Common.UpdateAction.Change, ordersToModifyList, oldOrdersList);
            }

            return null;
        }

        /// <summary>
        /// For a reported second order, its Amount is taken from the cached first order. For a
        /// reported OTA order that is not a second order, the cached order it triggers gets its
        /// Amount. Example: first order 10 reported with Amount 5 and cached order 11 triggered by
        /// 10 gives 11.Amount = 5. These are the objects already placed in the batches, so
        /// listeners see the copied amounts when the dispatcher runs.
        /// </summary>
        private void AssignSecondOrderInOtaAmount(ExecutionReport[] execReports)
        {
            foreach (var er1 in execReports)
            {
                if (er1.Order.IsOta)
                {
                    if (er1.Order.IsSecondOrderInOta)
                    {
                        _accountOrders.TryGetValue(er1.Order.OrderIdTriggeredBy.Value, out var firstOrder);

                        if (firstOrder != null)
                        {
                            er1.Order.Amount = firstOrder.Amount;
                        }                        
                    }
                    else
                    {
                        // Scans every cached order and updates only the first match.
                        var secondOrder = _accountOrders.FirstOrDefault(o => o.Value.OrderIdTriggeredBy == er1.Order.OrderId).Value;

                        if (secondOrder != null)
                        {
                            secondOrder.Amount = er1.Order.Amount;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a Clone taken under the read lock rather than the cached instance.
        /// </summary>
        public AccountInfo Account
        {
            get 
            {
                ReadLock();
                var clone = _accountInfo.Clone();
                ReadUnlock();
                return clone;
            }
        }

        /// <summary>
        /// Only the references are swapped under the lock. Passing false updates the cache without
        /// raising an event; otherwise the event is raised on the caller's thread after the lock is
        /// released.
        /// </summary>
        public void SetAccount(AccountInfo prevAccountInfo, AccountInfo accountInfo, bool isEmitUpdateAccountEvent = true)
        {
            WriteLock();
            _prevAccountInfo = prevAccountInfo;
            _accountInfo = accountInfo;
            WriteUnlock();

            if (isEmitUpdateAccountEvent)
            {
                EmitUpdateAccountEvent();
            }
        }

        /// <summary>
        /// Does nothing when there is no listener or when _accountInfo is null, which SetAccount
        /// allows.
        /// </summary>
        private void EmitUpdateAccountEvent()
        {
            if (_accountInfo != null && AccountInfoUpdatedEvent != null)
            {
                AccountInfoUpdatedEvent(_prevAccountInfo, _accountInfo);
            }
        }

        private void EmitUpdateOrdersEvent(List<ItemsUpdatedEventArgs<Order>> e)
        {
            AccountOrdersUpdatedEvent?.Invoke(e);
        }

        private void EmitPortfolioSymbolsEvent(HashSet<string> portfolioSymbols)
        {
            PortfolioSymbolsUpdatedEvent?.Invoke(portfolioSymbols);
        }

        /// <summary>
        /// The assignment inside the call records the level before the handler runs, so calling
        /// this twice with the same level raises the event once.
        /// </summary>
        private void EmitMarginCallEvent(AccountInfoLevel level)
        {
            if (_accountInfo != null && MarginCallEvent != null && _lastLevelNotofied != level)
            {
                Logger.LoggerClass.Instance.DebugFormat(LogSource.AccountDataManager, "EmitMarginCallEvent({0})", level);
                if (MarginCallEvent != null)
                    MarginCallEvent(_lastLevelNotofied = level, _accountInfo);
            }
        }

        /// <summary>
        /// Pending items in both buffers are discarded, then listeners are told to drop what they
        /// show.
        /// </summary>
        public void ClearTradeTransactions()
        {
            WriteLock();
            _historyBuffer.Clear();
            _triggerHistoryBuffer.Clear();
            // These RemoveAll events are raised synchronously while the write lock is held, on
            // whatever thread calls this method.
            TradeTransactionsUpdatedEvent?.Invoke(new TradeTransactionUpdatedEventArgs() { Action = Common.UpdateAction.RemoveAll });
            ContingentOrderTriggerReportUpdatedEvent?.Invoke(new ContingentOrderTriggerReportUpdatedEventArgs() { Action = Common.UpdateAction.RemoveAll });
            WriteUnlock();
        }

        /// <summary>
        /// The empty list is returned only when the adapter call throws; with no adapter or Trade,
        /// the ?. chain sets res to null.
        /// </summary>
        public IEnumerable<Order> GetCacheOrders()
        {
            IEnumerable<Order> res = new List<Order>();
            try
            {
                res = _businessAdapter?.Trade?.GetCacheOrders();
            }
            catch { }
            return res;
        }

        public IEnumerable<NetPosition> GetCachePositions()
        {
            IEnumerable<NetPosition> res = new List<NetPosition>();
            try
            {
                res = _businessAdapter?.Trade?.GetCachePositions();
            }
            catch { }
            return res;
        }

        /// <summary>
        /// Returns true when the cached position for symbolName, a UniqueName key, is on the
        /// opposite side with Volume at least the given volume; equal volume also counts. Example:
        /// a cached Sell position of 10 and a Buy of 4 gives true, while a Buy of 12 gives false.
        /// </summary>
        public bool HasOpositeNetPositionOfGreaterVolume(string symbolName, OrderSide side, decimal volume)
        {
            ReadLock();
            var res = false;
            try
            {
                if (!string.IsNullOrEmpty(symbolName))
                {
                    NetPosition posSameSymbol;
                    if (_netPositions.TryGetValue(symbolName, out posSameSymbol))
                    {
                        var opositeSide = side == OrderSide.Buy ? OrderSide.Sell : OrderSide.Buy;
                        res = posSameSymbol.Side == opositeSide && (decimal)posSameSymbol.Volume >= volume;
                    }
                }
            }
            finally
            {
                ReadUnlock();
            }
            return res;
        }

        /// <summary>
        /// Returns a copy made under the read lock.
        /// </summary>
        public HashSet<string> GetPortfolioSymbols() 
        {
            ReadLock();
            try
            {
                return new HashSet<string>(_portfolioSymbols);
            }
            finally
            {
                ReadUnlock();
            }
        }
        #region IReaderWriterLock members

        /// <summary>
        /// Waits without a timeout; every call must be matched by ReadUnlock.
        /// </summary>
        public void ReadLock()
        {
            _locker.TryEnterReadLock(Timeout.Infinite);
        }

        public void ReadUnlock()
        {
            _locker.ExitReadLock();
        }

        /// <summary>
        /// Returns false at once when the lock cannot be taken; on true the caller holds a read
        /// lock and must call ReadUnlock.
        /// </summary>
        public bool TryReadLock()
        {
            return _locker.TryEnterReadLock(0);
        }

        /// <summary>
        /// Same call as TryReadLock, so a true result means the read lock is now held and must be
        /// released.
        /// </summary>
        public bool IsReadLocked()
        {
            return _locker.TryEnterReadLock(0);
        }

        /// <summary>
        /// Waits without a timeout; with recursion, each call must be paired with its own
        /// WriteUnlock.
        /// </summary>
        public void WriteLock()
        {
            _locker.TryEnterWriteLock(Timeout.Infinite);
        }

        /// <summary>
        /// ExitWriteLock throws SynchronizationLockException when the calling thread does not hold
        /// the write lock.
        /// </summary>
        public void WriteUnlock()
        {
            _locker.ExitWriteLock();
        }

        public bool TryWriteLock()
        {
            return _locker.TryEnterWriteLock(0);
        }

        /// <summary>
        /// Same call as TryWriteLock, so a true result means the write lock is now held and must be
        /// released.
        /// </summary>
        public bool IsWriteLocked()
        {
            return _locker.TryEnterWriteLock(0);
        }

        #endregion
    }
}
