/*
 * Presents a market-depth (level 2) model to the view: forwards the model's data through read-only
 * properties and re-raises their change notifications whenever the model reports a new tick or a
 * new aggregation level. Price-carrying commands from the view are passed on as events for a host
 * to act on. The edit commands first ask the model for the orders at that price. Reset detaches
 * the model's two events, so it should run when the view model is discarded.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.PagesCollection.ModelessNewOrder;
using ZalraVo.Terminal.PagesCollection.OrderDialog;

namespace ZalraVo.Terminal.PagesCollection.L2Control
{
    public class Level2ViewModel : ZalraVo.Terminal.Misc.ViewModels.ViewModelBase
    {
        #region VARIABLES

        /// <summary>
        /// Source of every displayed value; the constructor subscribes to its events and Reset
        /// unsubscribes them.
        /// </summary>
        private Level2Model _dm;

        /// <summary>
        /// Created once and handed by reference to the model on every tick, so the view normally
        /// binds to one collection that the model refills.
        /// </summary>
        private ObservableCollection<Level2Item> _arDepthOfMarket = new ObservableCollection<Level2Item>();
        private ICommand _increaseAggregationLevelCommand;
        private ICommand _decreaseAggregationLevelCommand;

        private ICommand _updateSelectionCommand;

        private ICommand _setBidOrderCommand;
        private ICommand _setBidWithShiftKeyCommand;
        private ICommand _sendBidOrderCommand;
        private ICommand _editBidOrderCommand;

        private ICommand _setAskOrderCommand;
        private ICommand _setAskWithShiftKeyCommand;
        private ICommand _sendAskOrderCommand;
        private ICommand _editAskOrderCommand;

        public event Action<double> SetBidOrder;
        public event Action<double> SetBidWithShiftKey;
        public event Action<double> SendBidOrder;
        public event Action<double> SetAskOrder;
        public event Action<double> SetAskWithShiftKey;
        public event Action<double> SendAskOrder;
        public event Action<List<Order>> EditOrder;
        #endregion

        #region INIT/RESET

        public Level2ViewModel(Level2Model dm)
        {
            _dm = dm;
            SubscribeToEvents();
        }

        private void SubscribeToEvents()
        {
            _dm.AggregationLevelChanged += UpdateAggLevelControls;
            _dm.LastTickUpdated += UpdateDepthOfMarket;
        }

        public void Reset()
        {
            if (_dm != null)
            {
                _dm.AggregationLevelChanged -= UpdateAggLevelControls;
                _dm.LastTickUpdated -= UpdateDepthOfMarket;
            }
        }

        #endregion

        #region COMMANDS

        public ICommand SetBidOrderCommand
        {
            get
            {
                // Each command getter builds its DelegateCommand on first access and caches it, so
                // repeated bindings share one instance.
                return _setBidOrderCommand ?? (_setBidOrderCommand = new DelegateCommand<double>(OnSetBidOrderCommand));
            }
        }

        public ICommand SetBidWithShiftKeyCommand
        {
            get
            {
                return _setBidWithShiftKeyCommand ?? (_setBidWithShiftKeyCommand = new DelegateCommand<double>(OnSetBidWithShiftKeyCommand));
            }
        }

        public ICommand SendBidOrderCommand
        {
            get
            {
                return _sendBidOrderCommand ?? (_sendBidOrderCommand = new DelegateCommand<double>(OnSendBidOrderCommand));
            }
        }

        public ICommand EditBidOrderCommand
        {
            get
            {
                return _editBidOrderCommand ?? (_editBidOrderCommand = new DelegateCommand<double>(OnEditBidOrderCommand));
            }
        }

        public ICommand SetAskOrderCommand
        {
            get
            {
                return _setAskOrderCommand ?? (_setAskOrderCommand = new DelegateCommand<double>(OnSetAskOrderCommand));
            }
        }

        public ICommand SetAskWithShiftKeyCommand
        {
            get
            {
                return _setAskWithShiftKeyCommand ?? (_setAskWithShiftKeyCommand = new DelegateCommand<double>(OnSetAskWithShiftKeyCommand));
            }
        }

        public ICommand SendAskOrderCommand
        {
            get
            {
                return _sendAskOrderCommand ?? (_sendAskOrderCommand = new DelegateCommand<double>(OnSendAskOrderCommand));
            }
        }

        public ICommand EditAskOrderCommand
        {
            get
            {
                return _editAskOrderCommand ?? (_editAskOrderCommand = new DelegateCommand<double>(OnEditAskOrderCommand));
            }
        }

        public ICommand IncreaseAggregationLevelCommand
        {
            get
            {
                return _increaseAggregationLevelCommand ?? (_increaseAggregationLevelCommand = new DelegateCommand(OnIncreaseAggregationLevelCommand));
            }
        }

        public ICommand DecreaseAggregationLevelCommand
        {
            get
            {
                return _decreaseAggregationLevelCommand ?? (_decreaseAggregationLevelCommand = new DelegateCommand(OnDecreaseAggregationLevelCommand));
            }
        }

        public ICommand UpdateSelectionCommand
        {
            get
            {
                return _updateSelectionCommand ?? (_updateSelectionCommand = new DelegateCommand(OnUpdateSelectionCommand));
            }
        }

        /// <summary>
        /// Changes the level without checking bounds; the 0..MaxAggregationLevel range is expressed
        /// only by IsIncrAggLevelEnabled and IsDecrAggLevelEnabled, which are re-raised here so the
        /// controls update at once.
        /// </summary>
        private void OnIncreaseAggregationLevelCommand()
        {
            _dm.AggregationLevel++;
            UpdateAggLevelControls();
        }

        private void OnDecreaseAggregationLevelCommand()
        {
            _dm.AggregationLevel--;
            UpdateAggLevelControls();
        }

        /// <summary>
        /// Re-raises L2TooltipRows, so the next read builds a new copy of the model's tooltip rows
        /// for the current selection.
        /// </summary>
        private void OnUpdateSelectionCommand()
        {
            UpdateL2TooltipRows();
        }

        /// <summary>
        /// Each Set/Send handler only relays the price to its event, and does nothing if no handler
        /// is attached.
        /// </summary>
        private void OnSetBidOrderCommand(double value)
        {
            SetBidOrder?.Invoke(value);
        }

        private void OnSetBidWithShiftKeyCommand(double value)
        {
            SetBidWithShiftKey?.Invoke(value);
        }

        private void OnSendBidOrderCommand(double value)
        {
            SendBidOrder?.Invoke(value);
        }

        /// <summary>
        /// Looks up the bid-side orders at the clicked price and raises EditOrder with that list,
        /// which is shared with the ask-side edit command.
        /// </summary>
        private void OnEditBidOrderCommand(double value)
        {
            var bidStarOrders = _dm.GetBidStarOrdersByPrice(value);
            EditOrder?.Invoke(bidStarOrders);
        }

        private void OnSetAskOrderCommand(double value)
        {
            SetAskOrder?.Invoke(value);
        }

        private void OnSetAskWithShiftKeyCommand(double value)
        {
            SetAskWithShiftKey?.Invoke(value);
        }

        private void OnSendAskOrderCommand(double value)
        {
            SendAskOrder?.Invoke(value);
        }

        private void OnEditAskOrderCommand(double value)
        {
            var askStarOrders = _dm.GetAskStarOrdersByPrice(value);
            EditOrder?.Invoke(askStarOrders);
        }

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Returns a new collection on every read, so the binding receives a replacement rather
        /// than item changes; a null or empty model list gives an empty collection, never null.
        /// </summary>
        public ObservableCollection<L2TooltipItem> L2TooltipRows
        {
            get
            {
                var data = _dm.L2TooltipRows;
                if (data != null && data.Count > 0)
                {
                    return new ObservableCollection<L2TooltipItem>(data);
                }
                return new ObservableCollection<L2TooltipItem>();
            }
        }

        /// <summary>
        /// Example: with MaxAggregationLevel 3, level 3 disables increase and level 0 disables
        /// decrease.
        /// </summary>
        public bool IsIncrAggLevelEnabled => _dm.AggregationLevel < _dm.MaxAggregationLevel;

        public bool IsDecrAggLevelEnabled => _dm.AggregationLevel > 0;

        public int AggregationLevel => _dm.AggregationLevel;

        public string BidVolumeSum => _dm.BidVolumeSum;

        public string AskVolumeSum => _dm.AskVolumeSum;

        public string BidVwap => _dm.BidFullVwapStr;

        public string AskVwap => _dm.AskFullVwapStr;

        public bool IsIndicativeBid => _dm.IsIndicativeBid;

        public bool IsIndicativeAsk => _dm.IsIndicativeAsk;

        /// <summary>
        /// No change notification is raised for this property, so the view sees only what happens
        /// through the collection's own notifications.
        /// </summary>
        public ObservableCollection<Level2Item> ArDepthOfMarket => _arDepthOfMarket;


        #endregion

        #region EVENTS

        /// <summary>
        /// Runs on the model's LastTickUpdated event. It refills the depth collection first so that
        /// the sums, VWAPs and indicative flags are read again after the new data is in place, then
        /// refreshes the tooltip rows.
        /// </summary>
        internal void UpdateDepthOfMarket()
        {
            // Passed by ref, so the model may fill the existing collection or assign a different
            // one to the field.
            _dm.FillDepthOfMarketCollection(ref _arDepthOfMarket);
            RaisePropertyChanged(nameof(BidVolumeSum));
            RaisePropertyChanged(nameof(AskVolumeSum));
            RaisePropertyChanged(nameof(BidVwap));
            RaisePropertyChanged(nameof(AskVwap));
            RaisePropertyChanged(nameof(IsIndicativeBid));
            RaisePropertyChanged(nameof(IsIndicativeAsk));
            UpdateL2TooltipRows();
        }

        /// <summary>
        /// Called from the model's AggregationLevelChanged event and directly from both aggregation
        /// commands.
        /// </summary>
        internal void UpdateAggLevelControls()
        {
            RaisePropertyChanged(nameof(IsIncrAggLevelEnabled));
            RaisePropertyChanged(nameof(IsDecrAggLevelEnabled));
            RaisePropertyChanged(nameof(AggregationLevel));
        }

        internal void UpdateL2TooltipRows()
        {
            RaisePropertyChanged(nameof(L2TooltipRows));
        }

        #endregion
    }
}
