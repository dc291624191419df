using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using DevExpress.Mvvm;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Interfaces;

namespace ZalraVo.Terminal.PulseTreeMap.ViewModels
{
    /// <summary>
    /// The pulse tree map: one tile per visible symbol, coloured by the change of its bid against
    /// the close of the selected period. Each tile keeps its values per period, indexed by
    /// PeriodId, so switching the period only re-reads them.
    /// </summary>
    public class PulseTreeMapViewModel : ViewModelBase
    {
        /// <summary>
        /// One slot per PulsePeriod member; PeriodId is the member's value.
        /// </summary>
        public static readonly int PeriodCount = Enum.GetValues(typeof(PulsePeriod)).Length;

        /// <summary>
        /// The currency the tiles' turnover is shown in.
        /// </summary>
        public static readonly string RateToAsset = "USD";

        private readonly IController _controller;
        private readonly object _itemsLocker = new object();
        private readonly ThrottleActionHelper<object> _maxChangeUpdateHelper;
        private ObservableCollection<PulseItemViewModel> _items = new ObservableCollection<PulseItemViewModel>();
        // The view's default period; the view sets Period again from its toolbar.
        private PulsePeriod _period = PulsePeriod._1Min;
        private readonly SynchronizationContext _uiContext;
        private string _symbolSelected;
        private bool _isAnySymbolHidden;
        private bool _isFavoritesSymbolGroup = true;
        private double _positiveMaxChange;
        private double _negativeMaxChange;
        // The close requests not answered yet, and the period each one asked for.
        private readonly Dictionary<string, PulsePeriod> _closeRequests = new Dictionary<string, PulsePeriod>();
        // The start of the bar in progress when the selected period's closes were last asked for.
        private DateTime _closesRequestedFor;

        public event SymbolSelectedEventHandler SymbolSelectedChanged = (b, d) => { };

        public PulseTreeMapViewModel(IController controller)
        {
            _controller = controller;
            // Created on the view's thread, where the colours must be repainted.
            _uiContext = SynchronizationContext.Current;
            _maxChangeUpdateHelper = new ThrottleActionHelper<object>(TimeSpan.FromMilliseconds(1000), DoMaxChangeUpdate);
            _controller.SubscribeOnBarsHistoryBySymbolsEvent(OnBarsHistoryReceived);
        }

        #region Properties

        public GetCloseBidCallBackHandler GetDailyCloseBidCallBack { get; set; }

        /// <summary>
        /// Repaints the tiles and the gauge after the change range moved.
        /// </summary>
        public Action RefreshColors { get; set; }

        /// <summary>
        /// The terminal's time in its trade time kind, in which the feed reads a bar request's
        /// start and gives intraday bar times; UTC until the window sets it.
        /// </summary>
        public Func<DateTime> GetNowCallBack { get; set; }

        public ICommand TicksChartMenuClickedCommand { get; set; }
        public ICommand StockChartMenuClickedCommand { get; set; }
        public ICommand TnSMenuClickedCommand { get; set; }
        public ICommand QuotesAlertClickedCommand { get; set; }
        public ICommand AdvancedBookMenuClickedCommand { get; set; }
        public ICommand NewOrderMenuClickedCommand { get; set; }
        public ICommand SymbolPropertiesMenuClickedCommand { get; set; }
        public ICommand HideSymbolMenuClickedCommand { get; set; }
        public ICommand CommonContextMenuClickedCommand { get; set; }
        public ICommand HideSymbolCommand { get; set; }

        public ObservableCollection<PulseItemViewModel> Items
        {
            get { return _items; }
            private set
            {
                _items = value;
                RaisePropertyChanged(nameof(Items));
            }
        }

        public PulsePeriod Period
        {
            get { return _period; }
            set
            {
                if (_period == value)
                    return;
                _period = value;
                RaisePropertyChanged(nameof(Period));
                RaisePropertyChanged(nameof(PeriodId));

                lock (_itemsLocker)
                {
                    foreach (var item in Items)
                    {
                        item.RefreshVolume();
                        item.RefreshChangeBid();
                    }
                }
                UpdateMaxChange();
                RequestCloseBids(true);
            }
        }

        public int PeriodId => (int)_period;

        public double PositiveMaxChange => _positiveMaxChange;

        public double NegativeMaxChange => _negativeMaxChange;

        public double AbsMaxChange => Math.Max(Math.Abs(_positiveMaxChange), Math.Abs(_negativeMaxChange));

        public string SymbolSelected
        {
            get { return _symbolSelected; }
            set
            {
                if (_symbolSelected == value)
                    return;
                _symbolSelected = value;
                if (!string.IsNullOrEmpty(value))
                    SymbolSelectedChanged?.Invoke(this, new SymbolNameEventArgs { SymbolName = value });
                RaisePropertyChanged(nameof(SymbolSelected));
            }
        }

        public bool IsAnySymbolHidden
        {
            get { return _isAnySymbolHidden; }
            set
            {
                if (_isAnySymbolHidden == value)
                    return;
                _isAnySymbolHidden = value;
                RaisePropertyChanged(nameof(IsAnySymbolHidden));
            }
        }

        public bool IsFavoritesSymbolGroup
        {
            get { return _isFavoritesSymbolGroup; }
            set
            {
                if (_isFavoritesSymbolGroup == value)
                    return;
                _isFavoritesSymbolGroup = value;
                RaisePropertyChanged(nameof(IsFavoritesSymbolGroup));
            }
        }

        #endregion

        #region Methods

        public AccountInfo GetAccountInfo()
        {
            return _controller.GetAccountInfo();
        }

        public SessionInfo GetTradeSessionInfo()
        {
            return _controller.GetTradeSessionInfo()?.LatestSessionInfo;
        }

        /// <summary>
        /// Tiles of symbols still shown are kept with their values; new ones start from the last
        /// tick and the daily close, and the close of the selected period is asked for.
        /// </summary>
        public void UpdateSymbols(IReadOnlySet<string> uniqueSymbolNames, bool isAnySymbolHidden)
        {
            lock (_itemsLocker)
            {
                var items = new ObservableCollection<PulseItemViewModel>();
                foreach (var uniqueSymbolName in uniqueSymbolNames)
                {
                    var item = Items.FirstOrDefault(i => i.Symbol?.UniqueName == uniqueSymbolName) ?? CreateItem(uniqueSymbolName);
                    if (item != null)
                        items.Add(item);
                }
                foreach (var item in Items)
                {
                    if (!uniqueSymbolNames.Contains(item.Symbol?.UniqueName))
                        item.Reset();
                }
                Items = items;
            }
            IsAnySymbolHidden = isAnySymbolHidden;
            UpdateMaxChange();
            RequestCloseBids(true);
        }

        public void OnNewTick(FeedTick tick)
        {
            if (tick == null)
                return;

            lock (_itemsLocker)
            {
                foreach (var item in Items)
                {
                    if (item.Symbol?.UniqueName == tick.Symbol)
                    {
                        item.UpdateBestBid(tick);
                        item.RefreshChangeBid();
                    }
                }
            }
            UpdateMaxChange();
            RequestCloseBids(false);
        }

        public void UpdateDailyCloseBidValues(IReadOnlyDictionary<string, EasyBar> closeBarsBySymbol)
        {
            lock (_itemsLocker)
            {
                foreach (var item in Items)
                {
                    if (item.Symbol?.UniqueName != null && closeBarsBySymbol.TryGetValue(item.Symbol.UniqueName, out var bar))
                    {
                        item.UpdateCloseBid(bar, (int)PulsePeriod.D1);
                        item.RefreshChangeBid();
                    }
                }
            }
            UpdateMaxChange();
        }

        /// <summary>
        /// Yesterday's close no longer applies, and the day's turnover starts again from zero.
        /// </summary>
        public void HandleNewDayEvent()
        {
            lock (_itemsLocker)
            {
                foreach (var item in Items)
                {
                    item.ClearCloseBid((int)PulsePeriod.D1);
                    item.ClearTradeVolume((int)PulsePeriod.D1);
                    item.RefreshChangeBid();
                }
            }
            UpdateMaxChange();
        }

        /// <summary>
        /// Reads symbol, last tick and daily close again for every tile, e.g. after a reconnect.
        /// </summary>
        public void ReloadAllVisibleSymbolItems()
        {
            lock (_itemsLocker)
            {
                foreach (var item in Items)
                    LoadItem(item, item.Symbol?.UniqueName);
            }
            UpdateMaxChange();
            RequestCloseBids(true);
        }

        public void Reset()
        {
            lock (_itemsLocker)
            {
                foreach (var item in Items)
                    item.Reset();
                Items = new ObservableCollection<PulseItemViewModel>();
            }
            SymbolSelected = null;
            UpdateMaxChange();
        }

        public void UpdateLanguage()
        {
            lock (_itemsLocker)
            {
                foreach (var item in Items)
                {
                    item.RefreshSymbolProperties();
                    item.RefreshVolume();
                }
            }
        }

        private PulseItemViewModel CreateItem(string uniqueSymbolName)
        {
            var item = new PulseItemViewModel { ModelSource = this };
            LoadItem(item, uniqueSymbolName);
            return item.Symbol == null ? null : item;
        }

        private void LoadItem(PulseItemViewModel item, string uniqueSymbolName)
        {
            if (string.IsNullOrEmpty(uniqueSymbolName))
                return;

            item.Symbol = _controller.GetSymbolsDataStorage().Get(uniqueSymbolName, true);
            item.LastName = _controller.GetLastSymbolName(uniqueSymbolName, true);
            item.UpdateBestBid(_controller.GetLastTick(uniqueSymbolName));
            if (GetDailyCloseBidCallBack != null)
                item.UpdateCloseBid(GetDailyCloseBidCallBack(uniqueSymbolName), (int)PulsePeriod.D1);
            item.RefreshSymbolProperties();
            item.RefreshChangeBid();
        }

        /// <summary>
        /// Asks for the last closed bar of the selected period, for every tile, when the tiles or
        /// the period changed or the bar in progress has moved on since the last request. The D1
        /// closes come with the program's daily close request.
        /// </summary>
        private void RequestCloseBids(bool isTilesOrPeriodChanged)
        {
            if (_period == PulsePeriod.D1)
                return;

            var barPeriod = _period.ToBarPeriod();
            var now = GetNowCallBack?.Invoke() ?? DateTime.UtcNow;
            var barStart = BarPerodOperations.GetPeriodStartTime(barPeriod, now);
            if (!isTilesOrPeriodChanged && barStart == _closesRequestedFor)
                return;

            List<string> symbols;
            lock (_itemsLocker)
                symbols = Items.Where(i => i.Symbol != null).Select(i => i.Symbol.UniqueName).ToList();
            if (symbols.Count == 0)
                return;

            _closesRequestedFor = barStart;
            var requestId = Guid.NewGuid().ToString();
            // Stored before the request goes out, so the reply always finds it.
            lock (_closeRequests)
                _closeRequests[requestId] = _period;
            // The last two bars up to now: the bar in progress, if there is one, and the one
            // before it.
            _controller.RequestBarsHistoryBySymbols(symbols, PriceType.Bid, barPeriod, now, -2, requestId);
        }

        /// <summary>
        /// Replies to other requests are left to their senders. Each tile takes the close of the
        /// last bar that has ended; a bar still in progress has no close yet.
        /// </summary>
        private void OnBarsHistoryReceived(BarsHistoryBySymbolsEventArgs e)
        {
            PulsePeriod period;
            lock (_closeRequests)
            {
                if (!_closeRequests.Remove(e.Report.Request.RequestId, out period))
                    return;
            }

            var barPeriod = period.ToBarPeriod();
            var nowTicks = (GetNowCallBack?.Invoke() ?? DateTime.UtcNow).Ticks;
            lock (_itemsLocker)
            {
                foreach (var item in Items)
                {
                    if (item.Symbol?.UniqueName == null || !e.Report.BarsBySymbols.TryGetValue(item.Symbol.UniqueName, out var bars) || bars == null)
                        continue;
                    var closedBar = bars.LastOrDefault(b => b != null && barPeriod.GetPeriodEndTimeInTicks(b.Time) <= nowTicks);
                    if (closedBar == null)
                        continue;
                    item.UpdateCloseBid(closedBar, (int)period);
                    item.RefreshChangeBid();
                }
            }
            UpdateMaxChange();
        }

        private void UpdateMaxChange()
        {
            _maxChangeUpdateHelper?.Invoke(DateTime.UtcNow);
        }

        /// <summary>
        /// The colour scale spans the largest rise and the largest fall of the tiles with a known
        /// change.
        /// </summary>
        private void DoMaxChangeUpdate(object args)
        {
            double positive = 0, negative = 0;
            lock (_itemsLocker)
            {
                foreach (var item in Items)
                {
                    var change = item.ChangeBid;
                    if (double.IsNaN(change))
                        continue;
                    positive = Math.Max(positive, change);
                    negative = Math.Min(negative, change);
                }
            }
            _positiveMaxChange = positive;
            _negativeMaxChange = negative;
            RaisePropertyChanged(nameof(PositiveMaxChange));
            RaisePropertyChanged(nameof(NegativeMaxChange));
            RaisePropertyChanged(nameof(AbsMaxChange));

            var refreshColors = RefreshColors;
            if (refreshColors == null)
                return;
            if (_uiContext != null)
                _uiContext.Post(_ => refreshColors(), null);
            else
                refreshColors();
        }

        #endregion
    }
}
