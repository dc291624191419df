/*
 * Turns an FDK state calculator into account state, asset and profit rates, conversion-rate
 * subscriptions and margin checks for the terminal. Initialize builds the StateCalculator from the
 * feed and trade sources and starts a timer. Calculator state changes go through
 * ProcessNewStateInfo, which raises AccountStateInfoEvent at once and keeps the newest snapshot
 * under a lock. The timer tick takes that snapshot, stops itself and queues
 * AccountStateUpdatedEvent, and AccountStateIsUpdatedInUI starts it again. Every call into the
 * FinancialCalculator locks on the calculator instance. A cash balance currency is applied to the
 * calculator once it is initialized, or deferred until then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Timers;
using ZalraVo.FDK.Calculator;
using ZalraVo.FDK.Calculator.ConversionRateSubscription;
using ZalraVo.FDK.Calculator.QuoteSubscription;
using ZalraVo.FDK.Calculator.Validation;
using ZalraVo.FDK.Extended;
using ZalraVo.Terminal.BusinessAdapter.Fdk2;
using ZalraVo.Terminal.BusinessAdapter.FDKSource;
using ZalraVo.Terminal.BusinessAdapter.FDKSource.ConversionRateSubscription;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Requests;
using ZalraVo.Terminal.Logger;
using ModifyOrderRequest = ZalraVo.Terminal.Common.Requests.ModifyOrderRequest;
using NewOrderRequest = ZalraVo.Terminal.Common.Requests.NewOrderRequest;

namespace ZalraVo.Terminal.BusinessAdapter
{
    /// <summary>
    /// Calculator interoperability: ZalraVo.FDK.Calculator.dll | ZalraVo.BusinessAdapter.Fdk2
    /// </summary>
    internal class Fdk2AccountState : IAccountState, IDisposable
    {
        /// <summary>
        /// Shared result that every margin check returns while no calculator exists; it is reused,
        /// not allocated on each call.
        /// </summary>
        private static readonly TradeRequestValidationResult CalculatorNotReadyValidationResult = new TradeRequestValidationResult(ValidationResults.NotReady, "Calculator is not ready");
        /// <summary>
        /// Ok result with an empty message, returned when the calculator's validation call finishes
        /// without throwing.
        /// </summary>
        private static readonly TradeRequestValidationResult SuccessfulValidationResult = new TradeRequestValidationResult(ValidationResults.Ok, "");

        /// <summary>
        /// Both events start with empty handlers, so they can be raised with no null check even
        /// when nobody has subscribed.
        /// </summary>
        public event EventHandler<AccountStateUpdatedEventArgs> AccountStateUpdatedEvent = (a, b) => { };
        public event EventHandler<AccountStateInfoEventArgs> AccountStateInfoEvent = (a, b) => { };

        /// <summary>
        /// Null until Initialize receives usable sources, and replaced on each such call; most
        /// methods treat null as "not ready".
        /// </summary>
        private StateCalculator _stateCalc;
        private readonly TradingData _tradingData;
        private readonly CalculatorQuoteSubscriptionController _subscriptionController;
        private String _cashBalanceCurrency;

        /// <summary>
        /// AccountStateUpdatedEvent handlers are queued here by the timer callback instead of being
        /// invoked directly inside it.
        /// </summary>
        private readonly TaskSequencer _taskSequencer = new TaskSequencer();
        /// <summary>
        /// Last args handed to the sequencer; GetAccountState falls back to its AccountState when
        /// reading from the calculator fails.
        /// </summary>
        private AccountStateUpdatedEventArgs _latestAccState;

        /// <summary>
        /// Throttles update events: it stops after publishing a snapshot and runs again only after
        /// AccountStateIsUpdatedInUI.
        /// </summary>
        private System.Timers.Timer _accStateTimer;

        /// <summary>
        /// Written by ProcessNewStateInfo and taken, then cleared, by the timer tick under
        /// _latestStateLocker; null means nothing new to publish.
        /// </summary>
        private AccountState _latestState;
        private AccountEntryStatus _latestStatus;
        private String[] _unknownSymbols;
        private object _latestStateLocker = new Object();
        /// <summary>
        /// Serializes tick bodies, because System.Timers.Timer raises Elapsed on thread-pool
        /// threads and callbacks can overlap.
        /// </summary>
        private object _timerBodyLocker = new Object();

        /// <summary>
        /// Starts as Calculated, so an initial Calculated status logs nothing and the first entry
        /// logged is a move away from Calculated.
        /// </summary>
        private AccountEntryStatus _previousStatus = AccountEntryStatus.Calculated;
        /// <summary>
        /// Set when a cash currency could not be applied because the calculator was missing or not
        /// initialized; ProcessNewStateInfo retries once a state reports that it is initialized.
        /// </summary>
        private bool _isUpdateCashBalanceCurrencyWhenInitialized = false;

        /// <summary>
        /// Only stores dependencies; the calculator and the timer are created later by Initialize.
        /// </summary>
        public Fdk2AccountState(TradingData tradingData, CalculatorQuoteSubscriptionController subscriptionController)
        {
            _tradingData = tradingData;
            _subscriptionController = subscriptionController;
        }

        /// <summary>
        /// The sources arrive as object and are cast with "as". A repeated call replaces the
        /// calculator, but the timer is created only once, and it is started even when the casts
        /// fail.
        /// </summary>
        public void Initialize(object feed, object trade)
        {
            var dataFeed = feed as DataFeed;
            var dataTrade = trade as DataTrade;
            // If either source is not the expected FDK type, no calculator is created.
            if ((dataFeed != null) && (dataTrade != null))
            {
                // Handlers are detached before disposal so the old calculator can no longer raise
                // events into this instance.
                if (_stateCalc != null)
                {
                    _stateCalc.CalculatorException -= OnCalculatorException;
                    _stateCalc.StateInfoChanged -= OnStateInfoChanged;
                    _stateCalc.Dispose();
                }
                _stateCalc = new StateCalculator(dataTrade, dataFeed, _subscriptionController);
                _stateCalc.StateInfoChanged += OnStateInfoChanged;
                _stateCalc.CalculatorException += OnCalculatorException;
            }

            if (_accStateTimer == null)
            {
                _accStateTimer = new System.Timers.Timer();
                _accStateTimer.Elapsed += AccStateTimerOnTick;
                // System.Timers.Timer reads Interval in milliseconds.
                _accStateTimer.Interval = Constants.AccountStateUpdateInterval;
                _accStateTimer.Start();
            }
        }

        /// <summary>
        /// Called after the UI has used the last update, so the next snapshot can be published; a
        /// timer that is already running is left alone.
        /// </summary>
        public void AccountStateIsUpdatedInUI()
        {
            if (!_accStateTimer.Enabled)
                _accStateTimer.Start();
        }

        private void OnStateInfoChanged(object sender, StateInfoEventArgs e)
        {
            ProcessNewStateInfo(e.Information);
        }

        /// <summary>
        /// Reached from the calculator event, RaiseAccountStateUpdate and
        /// UpdateCashBalanceCurrency. A snapshot the timer has not yet taken is overwritten, so
        /// only the newest one is published, while AccountStateInfoEvent fires on the caller's
        /// thread for every state.
        /// </summary>
        private void ProcessNewStateInfo(StateInfo newStateInfo)
        {
            if (newStateInfo == null)
                return;

            var accountState = Fdk2Converter.ToAccountState(newStateInfo, _tradingData);

            // Paired with the lock in the timer tick, so state, status and unknown symbols are
            // always read back as one consistent set.
            lock (_latestStateLocker)
            {
                _latestState = accountState;
                _latestStatus = newStateInfo.Status;
                _unknownSymbols = newStateInfo.UnknownSymbols;
            }

            var args = new AccountStateInfoEventArgs { AccountState = accountState };
            AccountStateInfoEvent(this, args);

            // The flag is cleared before the retry; UpdateCashBalanceCurrency calls back into this
            // method, and with the flag already false that nested call does not retry again.
            if (_isUpdateCashBalanceCurrencyWhenInitialized && newStateInfo.IsCalculatorInitialized)
            {
                _isUpdateCashBalanceCurrencyWhenInitialized = false;
                UpdateCashBalanceCurrency();
            }
        }

        /// <summary>
        /// Takes and clears the snapshot. With none, the timer keeps running and checks again on
        /// the next interval. With one, the timer stops until the UI confirms. For example, three
        /// state changes within one interval produce a single event carrying the third.
        /// </summary>
        private void AccStateTimerOnTick(object sender, ElapsedEventArgs e)
        {
            AccountState accState;
            AccountEntryStatus accStatus;
            string[] unknSymbols;
            lock (_latestStateLocker)
            {
                accState = _latestState;
                accStatus = _latestStatus;
                unknSymbols = _unknownSymbols;

                _latestState = null;
                _unknownSymbols = null;
            }

            if (accState == null)
                return;

            // Stops before publishing, so no second event is raised until
            // AccountStateIsUpdatedInUI restarts the timer.
            _accStateTimer.Stop();

            lock (_timerBodyLocker)
            {
                // LoggingIfError also updates _previousStatus, so it runs inside the body lock.
                var isSuccess = LoggingIfError(accStatus, unknSymbols);

                var args = new AccountStateUpdatedEventArgs { AccountState = accState, IsSuccess = isSuccess };
                _latestAccState = args;

                // The args travel through the sequencer as object and are cast back before the
                // event is raised.
                _taskSequencer.Enqueue(o => AccountStateUpdatedEvent(this, o as AccountStateUpdatedEventArgs), args);
            }
        }

        private void OnCalculatorException(object sender, ExceptionEventArgs e)
        {
        }

        /// <summary>
        /// Setting the currency tries to apply it to the calculator at once; a value set before the
        /// calculator is ready is applied later by ProcessNewStateInfo.
        /// </summary>
        public string CashBalanceCurrency
        {
            get { return _cashBalanceCurrency; }
            set
            {
                _cashBalanceCurrency = value;
                UpdateCashBalanceCurrency();
            }
        }

        /// <summary>
        /// Reads a fresh state from the calculator. On any exception, including when no calculator
        /// exists yet, it logs and returns the last published state, or null if none has been
        /// published.
        /// </summary>
        public AccountState GetAccountState()
        {
            try
            {
                return Fdk2Converter.ToAccountState(_stateCalc.GetState(), _tradingData);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Error(LogSource.BusinessAdapter, "Error getting account state: " + ex.Message);
                return _latestAccState?.AccountState;
            }
        }

        /// <summary>
        /// Reads state only when a calculator exists and reports itself initialized, under the
        /// calculator lock. Processing happens after the lock is released, and exceptions are
        /// dropped.
        /// </summary>
        public void RaiseAccountStateUpdate()
        {
            try
            {
                StateInfo state = null;
                var calc = _stateCalc?.Calculator;
                if (calc != null)
                    lock (calc)
                        if (calc.IsInitialized)
                            state = _stateCalc.GetState();

                if (state != null)
                    ProcessNewStateInfo(state);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fills Rate, and for Gross or Net accounts also Profit, in place on each item; a null
        /// result from the calculator becomes 0.0. Cash accounts get Rate only. Profit uses
        /// ConvertXToZ or ConvertYToZ depending on the item's flag.
        /// </summary>
        public void GetAssetRates(IEnumerable<AssetRate> assets)
        {
            try
            {
                if (_stateCalc != null && assets != null && _tradingData?.AccountInfo != null &&
                    _tradingData.AccountInfo.AccountingType == AccountingType.Cash)
                {
                    // When the calculator is null the method returns here, so existing rates are
                    // kept rather than zeroed.
                    FinancialCalculator calc = _stateCalc.Calculator;
                    if (calc == null)
                        return;

                    // Holding the lock across the whole loop keeps other calls from this class off
                    // the calculator until every item is filled.
                    lock (calc)
                    {
                        foreach (AssetRate assetRate in assets)
                        {
                            assetRate.Rate = calc.CalculateAssetRate(assetRate.Volume, assetRate.Currency,
                                assetRate.RateToAsset) ?? 0.0;
                        }
                    }

                    return;
                }

                if (_stateCalc != null && assets != null)
                {
                    if (_tradingData?.AccountInfo != null)
                    {
                        if (_tradingData.AccountInfo.AccountingType == AccountingType.Gross ||
                            _tradingData.AccountInfo.AccountingType == AccountingType.Net)
                        {
                            FinancialCalculator calc = _stateCalc.Calculator;
                            if (calc == null)
                                return;

                            lock (calc)
                            {
                                foreach (AssetRate assetRate in assets)
                                {
                                    if (assetRate.CalculateProfit)
                                    {
                                        if (assetRate.ConvertXToZ)
                                            assetRate.Profit = calc.ConvertXToZ(assetRate.Volume,
                                                assetRate.UniqueSymbolName, assetRate.RateToAsset) ?? 0.0;
                                        else
                                            assetRate.Profit = calc.ConvertYToZ(assetRate.Volume,
                                                assetRate.UniqueSymbolName, assetRate.RateToAsset) ?? 0.0;
                                    }

                                    assetRate.Rate = calc.CalculateAssetRate(assetRate.Volume, assetRate.Currency,
                                        assetRate.RateToAsset) ?? 0.0;
                                }
                            }

                            return;
                        }
                    }
                }

                // Reached when there is no state calculator, no account info or an accounting type
                // other than Cash, Gross or Net: every Rate is set to 0.0.
                if (assets != null)
                    foreach (AssetRate assetRate in assets)
                        assetRate.Rate = 0.0;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Each valid request gets an AssetConversionRateSubscriptionImpl whose handler receives
        /// rate updates and which keeps its token for unsubscribing. Invalid or failing requests
        /// are logged and skipped, so three requests where the second has an empty ToCurrency
        /// return two subscriptions. The requests are enumerated twice, once by Count and once by
        /// the loop.
        /// </summary>
        public IEnumerable<IAssetConversionRateSubscription> SubscribeOnAssetConversionRateUpdates(
            IEnumerable<AssetConversionRateSubscriptionRequest> requests)
        {
            if (requests == null)
                return Array.Empty<IAssetConversionRateSubscription>();

            FinancialCalculator calc = _stateCalc?.Calculator;
            if (calc == null)
                return Array.Empty<IAssetConversionRateSubscription>();

            try
            {
                List<AssetConversionRateSubscriptionImpl> assetRateSubscriptions =
                    new List<AssetConversionRateSubscriptionImpl>(requests.Count());
                lock (calc)
                {
                    // Every subscription in this call is made between this call and
                    // EndQuoteSubscriprionAggregation, while the calculator lock is held.
                    calc.StartQuoteSubscriprionAggregation();

                    try
                    {
                        foreach (AssetConversionRateSubscriptionRequest request in requests)
                        {
                            try
                            {
                                if (String.IsNullOrEmpty(request?.FromCurrency) ||
                                    String.IsNullOrEmpty(request?.ToCurrency))
                                {
                                    LoggerClass.Instance.DebugFormat(LogSource.Scheduler,
                                        "Failed to subscribe on asset conversion rate updates (from '{0}' to '{1}')",
                                        request?.FromCurrency, request?.ToCurrency);
                                    continue;
                                }

                                AssetConversionRateSubscriptionImpl assetRateSubscription =
                                    new AssetConversionRateSubscriptionImpl(request);

                                // The request's rate type is converted to the calculator's complex
                                // rate type before subscribing.
                                IConversionRateSubscriptionToken subscroptionToken =
                                    calc.SubscribeOnAssetRateUpdates(
                                        assetRateSubscription.HandleConversionRateUpdate,
                                        request.FromCurrency, request.ToCurrency,
                                        Fdk2Converter.ToComplexRateType(request.RateType));
                                assetRateSubscription.SetSubscriptionToken(subscroptionToken);
                                assetRateSubscriptions.Add(assetRateSubscription);
                            }
                            catch (Exception ex)
                            {
                                LoggerClass.Instance.ErrorFormat(LogSource.Scheduler,
                                    "Failed to subscribe on asset conversion rate updates (from '{0}' to '{1}'): {2}",
                                    request?.FromCurrency, request?.ToCurrency, ex);
                            }
                        }
                    }
                    catch
                    {
                    }

                    // Reached even if enumerating the requests throws, because the catch above
                    // handles it.
                    calc.EndQuoteSubscriprionAggregation();
                }

                return assetRateSubscriptions;
            }
            catch
            {
                return Array.Empty<IAssetConversionRateSubscription>();
            }
        }

        /// <summary>
        /// Works like the asset version, but a request needs SymbolName and DepositCurrency and
        /// passes no rate type.
        /// </summary>
        public IEnumerable<IProfitConversionRateSubscription>
            SubscribeOnProfitConversionRateUpdates(IEnumerable<ProfitConversionRateSubscriptionRequest> requests)
        {
            if (requests == null)
                return Array.Empty<IProfitConversionRateSubscription>();

            FinancialCalculator calc = _stateCalc?.Calculator;
            if (calc == null)
                return Array.Empty<IProfitConversionRateSubscription>();

            try
            {
                List<ProfitConversionRateSubscriptionImpl> profitRateSubscriptions =
                    new List<ProfitConversionRateSubscriptionImpl>(requests.Count());
                lock (calc)
                {
                    calc.StartQuoteSubscriprionAggregation();

                    try
                    {
                        foreach (ProfitConversionRateSubscriptionRequest request in requests)
                        {
                            try
                            {
                                if (String.IsNullOrEmpty(request?.SymbolName) ||
                                    String.IsNullOrEmpty(request?.DepositCurrency))
                                {
                                    LoggerClass.Instance.DebugFormat(LogSource.Scheduler,
                                        "Failed to subscribe on profit conversion rate updates (Symbol='{0}', DepositCurrency='{1}')",
                                        request?.SymbolName, request?.DepositCurrency);
                                    continue;
                                }

                                ProfitConversionRateSubscriptionImpl profitRateSubscription =
                                    new ProfitConversionRateSubscriptionImpl(request);

                                IConversionRateSubscriptionToken subscroptionToken =
                                    calc.SubscribeOnProfitConversionRateUpdates(
                                        profitRateSubscription.HandleConversionRateUpdate,
                                        request.SymbolName, request.DepositCurrency);
                                profitRateSubscription.SetSubscriptionToken(subscroptionToken);
                                profitRateSubscriptions.Add(profitRateSubscription);
                            }
                            catch (Exception ex)
                            {
                                LoggerClass.Instance.ErrorFormat(LogSource.Scheduler,
                                    "Failed to subscribe on profit conversion rate updates (Symbol='{0}', DepositCurrency='{1}'): {2}",
                                    request?.SymbolName, request?.DepositCurrency, ex);
                            }
                        }
                    }
                    catch
                    {
                    }

                    // Reached even when the loop throws, because the catch above handles it.
                    calc.EndQuoteSubscriprionAggregation();
                }

                return profitRateSubscriptions;
            }
            catch
            {
                return Array.Empty<IProfitConversionRateSubscription>();
            }
        }

        /// <summary>
        /// Tokens that are not IConversionRateSubscriptionToken are ignored, and a failure on one
        /// token is logged without stopping the others. All removals happen within one aggregation
        /// bracket under the calculator lock.
        /// </summary>
        public void UnsubscribeOnConversionRateUpdates(IEnumerable<object> subscriptionTokens)
        {
            FinancialCalculator calc = _stateCalc?.Calculator;
            if (calc == null)
                return;

            try
            {
                lock (calc)
                {
                    calc.StartQuoteSubscriprionAggregation();

                    try
                    {
                        foreach (object subscriptionToken in subscriptionTokens)
                        {
                            try
                            {
                                if (subscriptionToken is IConversionRateSubscriptionToken calcSubscriptionToken)
                                    calc.UnsubscribeOnConversionRateUpdates(calcSubscriptionToken);
                            }
                            catch (Exception ex)
                            {
                                LoggerClass.Instance.ErrorFormat(LogSource.Scheduler,
                                    "Failed to unsubscribe on conversion rate updates: {0}", ex);
                            }
                        }
                    }
                    catch
                    {
                    }

                    calc.EndQuoteSubscriprionAggregation();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns NotReady without a calculator. Otherwise a throw from the calculator is mapped
        /// to a result, while the conversion sits outside the try, so its exceptions reach the
        /// caller.
        /// </summary>
        public TradeRequestValidationResult ValidateNewOrderMargin(NewOrderRequest request)
        {
            var calc = _stateCalc?.Calculator;
            if (calc == null)
                return CalculatorNotReadyValidationResult;

            lock (calc)
            {
                var fdkNewOrderRequest = request.ToCalculatorRequest();
                try
                {
                    calc.ValidateNewOrderMargin(fdkNewOrderRequest);
                }
                catch (Exception ex)
                {
                    return HandleValidationException(ex);
                }
            }

            return SuccessfulValidationResult;
        }

        /// <summary>
        /// The whole list is checked in one calculator call, so a single result covers all orders
        /// and the first exception decides it.
        /// </summary>
        public TradeRequestValidationResult ValidateNewOrdersMargin(List<NewOrderRequest> requests)
        {
            var calc = _stateCalc?.Calculator;
            if (calc == null)
                return CalculatorNotReadyValidationResult;

            lock (calc)
            {
                var fdkNewOrderRequestList = new List<ZalraVo.FDK.Calculator.Validation.NewOrderRequest>();
                foreach (var request in requests)
                {
                    fdkNewOrderRequestList.Add(request.ToCalculatorRequest());
                }

                try
                {
                    calc.ValidateNewOrdersMargin(fdkNewOrderRequestList);
                }
                catch (Exception ex)
                {
                    return HandleValidationException(ex);
                }
            }

            return SuccessfulValidationResult;
        }

        /// <summary>
        /// Picks which prices to send from the order type: StopLimit sends both, Stop only the stop
        /// price, and any other type only the limit price. For example, a Stop order with NewPrice
        /// 1.2 and NewStopPrice 1.1 is validated with Price null and StopPrice 1.1.
        /// </summary>
        public TradeRequestValidationResult ValidateModifyOrderMargin(ModifyOrderRequest request)
        {
            var calc = _stateCalc?.Calculator;
            if (calc == null)
                return CalculatorNotReadyValidationResult;

            lock (calc)
            {
                decimal? price, stopPrice;
                switch (request.Type)
                {
                    case OrderType.StopLimit:
                        price = request.NewPrice;
                        stopPrice = request.NewStopPrice;
                        break;
                    case OrderType.Stop:
                        price = null;
                        stopPrice = request.NewStopPrice;
                        break;
                    default:
                        price = request.NewPrice;
                        stopPrice = null;
                        break;
                }

                // A missing OrderId becomes a null string id.
                var modifyOrder = new ZalraVo.FDK.Calculator.Validation.ModifyOrderRequest
                {
                    OrderId = request.OrderId.HasValue ? request.OrderId.Value.ToString() : null,
                    AmountChange = request.VolumeChange,
                    MaxVisibleAmount = request.NewMaxVisibleVolume,
                    Price = price,
                    StopPrice = stopPrice,
                    Slippage = request.NewSlippage
                };

                try
                {
                    calc.ValidateModifyOrderMargin(modifyOrder);
                }
                catch (Exception ex)
                {
                    return HandleValidationException(ex);
                }
            }

            return SuccessfulValidationResult;
        }

        /// <summary>
        /// Cases are tested top to bottom, so if one of these exception types derives from another,
        /// the earlier case wins. Any other exception gives Unknown with its message.
        /// </summary>
        private TradeRequestValidationResult HandleValidationException(Exception ex)
        {
            switch (ex)
            {
                case MarketConfigurationException mcException:
                    return new TradeRequestValidationResult(ValidationResults.Misconfiguration, mcException.Message);
                case NotEnoughMoneyException nemException:
                    return new TradeRequestValidationResult(ValidationResults.NotEnoughMoney, nemException.Message);
                case OffCrossQuoteException ocqException:
                    return new TradeRequestValidationResult(ValidationResults.OffCrossQuote, ocqException.Message);
                case OffQuoteException oqException:
                    return new TradeRequestValidationResult(ValidationResults.OffQuote, oqException.Message);
                case NotInitializedException niException:
                    return new TradeRequestValidationResult(ValidationResults.NotReady, niException.Message);
                default:
                    return new TradeRequestValidationResult(ValidationResults.Unknown, ex.Message);
            }
        }

        /// <summary>
        /// Acts only for cash accounts with a non-empty currency; otherwise the deferral flag is
        /// left as it is. Without a calculator, or before it is initialized, the currency is
        /// deferred. When it is applied, the new state is read inside the lock and processed after
        /// the lock is released.
        /// </summary>
        private void UpdateCashBalanceCurrency()
        {
            try
            {
                var currency = CashBalanceCurrency;
                StateInfo stateInfo = null;
                if (_tradingData != null && _tradingData.AccountInfo != null &&
                    _tradingData.AccountInfo.AccountingType == AccountingType.Cash && !string.IsNullOrEmpty(currency))
                {
                    var calc = _stateCalc?.Calculator;
                    if (calc == null)
                    {
                        _isUpdateCashBalanceCurrencyWhenInitialized = true;
                        return;
                    }
                    lock (calc)
                    {
                        if (calc.IsInitialized)
                        {
                            _isUpdateCashBalanceCurrencyWhenInitialized = false;
                            calc.SetCashAccountBalanceCurrency(currency);
                            // The state is read right after the currency changes, so the published
                            // values reflect the new currency.
                            stateInfo = _stateCalc.GetState();
                        }
                        else
                        {
                            _isUpdateCashBalanceCurrencyWhenInitialized = true;
                        }
                    }
                }

                if (stateInfo != null)
                {
                    ProcessNewStateInfo(stateInfo);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Logs only when the status changes and returns true only for Calculated. For example,
        /// Calculated followed by another status logs a failure with any unknown symbols; the same
        /// status again logs nothing; a return to Calculated logs the previous status.
        /// </summary>
        private bool LoggingIfError(AccountEntryStatus latestStatus, string[] unknownSymbols)
        {
            if (_previousStatus != latestStatus)
            {
                var sb = new StringBuilder();
                if (latestStatus == AccountEntryStatus.Calculated)
                {
                    sb.AppendFormat("FdkAccountState::OnFinancialInfoChanged: Financial Information, status is changed to Calculated. Previous status = {0}",
                        _previousStatus);
                }
                else
                {
                    sb.AppendFormat("FdkAccountState::OnFinancialInfoChanged: Can't calculate Financial Information, status = {0}",
                        latestStatus);

                    if (unknownSymbols != null && unknownSymbols.Length > 0)
                    {
                        sb.AppendFormat("{0}UnknownSymbols:", Environment.NewLine);
                        foreach (var symbol in unknownSymbols)
                            sb.AppendFormat(" {0}", symbol);
                    }
                }

                // Updating the previous status here keeps a repeated status from being logged
                // again.
                _previousStatus = latestStatus;
                LoggerClass.Instance.Debug(LogSource.Scheduler, sb.ToString());
            }

            return latestStatus == AccountEntryStatus.Calculated;
        }

        /// <summary>
        /// A second call returns at once. The first detaches and disposes the calculator and stops
        /// the timer, detaching its handler so no later tick reaches this instance.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
                return;

            if (_stateCalc != null) 
            { 
                _stateCalc.CalculatorException -= OnCalculatorException; 
                _stateCalc.StateInfoChanged -= OnStateInfoChanged;
                _stateCalc.Dispose();
            }
            if (_accStateTimer != null)
            {
                _accStateTimer.Stop();
                _accStateTimer.Elapsed -= AccStateTimerOnTick;
            }
            _accStateTimer = null;
            _latestState = null;
            _unknownSymbols = null;

            _disposed = true;
        }

        /// <summary>
        /// Set at the end of Dispose and checked at its start.
        /// </summary>
        private bool _disposed;
    }
}
