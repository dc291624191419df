/*
 * Tracks one order and re-checks it against each quote tick it is given, raising
 * ValidationChangedEvent on a task-pool thread. An event is raised when the state differs from the
 * last one seen, on every missing-quote result, or when the caller forces it. UpdateQuotes runs
 * the full market checks; UpdateQuotesIoc runs only the field checks for stop and limit orders.
 * SetOrder swaps the order under the same lock that validation takes, so a tick never validates a
 * half-replaced order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.DataModel.Components.Validation
{
    public class NotifyOrderValidation
    {
        private Order _order = null;
        private object _sync = new object();
        private OrderValidationState _lastState = OrderValidationState.OK;

        private Dictionary<string, FeedTick> _lastQuotes = new Dictionary<string, FeedTick>();

        /// <summary>
        /// Starts with an empty handler so the validators can invoke it without a null check;
        /// subscribers run on a task-pool thread, not on the caller's thread.
        /// </summary>
        public event EventHandler<OrderValidationChangedEventArgs> ValidationChangedEvent = (a, b) => { };

        public NotifyOrderValidation(Order order)
        {
            SetOrder(order);
        }

        private void OnOrderPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Reads _order only inside the lock and passes no account info. OutOfQuotes is reported on
        /// every call, even when unchanged, so subscribers keep hearing that quotes are missing.
        /// </summary>
        private void Validate(FeedTick lastTick, bool sendValidationEventAnyway = false)
        {
            OrderValidationState state;

            lock (_sync)
            {
                if (lastTick == null)
                {
                    state = OrderValidationState.OutOfQuotes;
                }
                else
                {
                    state = OrderValidation.Validate(_order, null, lastTick);
                }
            }

            // Example: last state OK, new state OK, not forced means no event; a new TakerFeePrice
            // raises an event and becomes the stored state.
            if (state != _lastState || state == OrderValidationState.OutOfQuotes || sendValidationEventAnyway)
            {
                _lastState = state;

                // The task captures the local state, so it reports the value computed here even if
                // a later call changes _lastState first.
                Task.Factory.StartNew(() => ValidationChangedEvent(this, new OrderValidationChangedEventArgs { State = state }));
            }
        }

        /// <summary>
        /// Stop and limit orders get only the field checks through
        /// ValidateWithoutAdditionalRestrictions, with no bid/ask comparisons; other types get the
        /// full Validate.
        /// </summary>
        private void ValidateIoc(FeedTick lastTick, bool sendValidationEventAnyway = false)
        {
            OrderValidationState state;

            lock (_sync)
            {
                if (lastTick == null)
                {
                    state = OrderValidationState.OutOfQuotes;
                }
                else if (_order.Type == OrderType.Stop || _order.Type == OrderType.Limit)
                {
                    state = OrderValidation.ValidateWithoutAdditionalRestrictions(_order, lastTick);
                }
                else
                {
                    state = OrderValidation.Validate(_order, null, lastTick);
                }
            }

            if (state != _lastState || state == OrderValidationState.OutOfQuotes || sendValidationEventAnyway)
            {
                _lastState = state;

                Task.Factory.StartNew(() => ValidationChangedEvent(this, new OrderValidationChangedEventArgs { State = state }));
            }
        }

        /// <summary>
        /// Detaches from the previous order before replacing it, so the old order no longer calls
        /// back. A null order is accepted, and after that both update methods do nothing.
        /// </summary>
        public void SetOrder(Order order)
        {
            lock (_sync)
            {
                if (_order != null && _order is INotifyPropertyChanged)
                {
                    (_order as INotifyPropertyChanged).PropertyChanged -= OnOrderPropertyChanged;
                }

                _order = order;

                if (_order is INotifyPropertyChanged) (_order as INotifyPropertyChanged).PropertyChanged += OnOrderPropertyChanged;
            }
        }

        /// <summary>
        /// With no order set, no event is raised, even when forced.
        /// </summary>
        public void UpdateQuotes(FeedTick tick, bool sendValidationEventAnyway = false)
        {
            if (_order != null)
                Validate(tick, sendValidationEventAnyway);
        }

        public void UpdateQuotesIoc(FeedTick tick, bool sendValidationEventAnyway = false)
        {
            if (_order != null)
                ValidateIoc(tick, sendValidationEventAnyway);
        }
    }
}
