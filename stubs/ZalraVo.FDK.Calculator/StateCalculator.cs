// Stand-in for the ZalraVo FDK trading-server client, which is not part of this commit: keeps the calculator fed from the trade session's cache and the feed's ticks and reports every new account state.
using System;
using ZalraVo.FDK.Calculator.QuoteSubscription;
using ZalraVo.FDK.Extended;

namespace ZalraVo.FDK.Calculator
{
    public class StateCalculator : IDisposable
    {
        private readonly DataTrade _trade;
        private readonly DataFeed _feed;

        /// <summary>
        /// The calculator subscribes the quotes it needs through the controller and takes their
        /// ticks from the feed; the account, orders and positions come from the trade cache.
        /// </summary>
        public StateCalculator(DataTrade trade, DataFeed feed, IQuoteSubscriptionController quoteSubscription)
        {
            _trade = trade;
            _feed = feed;
            Calculator = new FinancialCalculator(quoteSubscription);
            _feed.Tick += OnTick;
            _feed.CacheInitialized += OnChanged;
            _trade.CacheInitialized += OnChanged;
            _trade.AccountInfo += OnChanged;
            _trade.ExecutionReport += OnChanged;
            _trade.PositionReport += OnChanged;
        }

        public event EventHandler<StateInfoEventArgs> StateInfoChanged = delegate { };

        public event EventHandler<ExceptionEventArgs> CalculatorException = delegate { };

        public FinancialCalculator Calculator { get; }

        public StateInfo GetState()
        {
            lock (Calculator)
                return Calculator.Calculate();
        }

        public void Dispose()
        {
            _feed.Tick -= OnTick;
            _feed.CacheInitialized -= OnChanged;
            _trade.CacheInitialized -= OnChanged;
            _trade.AccountInfo -= OnChanged;
            _trade.ExecutionReport -= OnChanged;
            _trade.PositionReport -= OnChanged;
            lock (Calculator)
                Calculator.Close();
        }

        private void OnTick(object sender, TickEventArgs e)
        {
            Recalculate(() => Calculator.OnQuote(e.Tick));
        }

        private void OnChanged(object sender, EventArgs e)
        {
            Recalculate(() =>
            {
                Calculator.Update(_trade.Cache.AccountInfo, _trade.Cache.TradeRecords, _trade.Cache.Positions, _feed.Cache.Symbols);
                return true;
            });
        }

        private void Recalculate(Func<bool> change)
        {
            try
            {
                StateInfo state;
                lock (Calculator)
                {
                    if (!change())
                        return;
                    state = Calculator.Calculate();
                    Calculator.NotifyRateSubscriptions();
                }
                StateInfoChanged(this, new StateInfoEventArgs { Information = state });
            }
            catch (Exception ex)
            {
                CalculatorException(this, new ExceptionEventArgs { Exception = ex });
            }
        }
    }
}
