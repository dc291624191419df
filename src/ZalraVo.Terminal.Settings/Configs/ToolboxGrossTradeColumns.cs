/*
 * Defines the column layout of a gross trade table as sixteen ColumnInfo values, each with a
 * current width, an auto-arrange width and visibility. LoadDefaults runs from the constructor and
 * again after loading. It fills only the columns still null, so saved user settings survive and
 * columns missing from older files get defaults. SetAutoArrangeWidths resets every current width
 * to its stored auto-arrange width.
 */
using System.Runtime.Serialization;
using ZalraVo.Terminal.Common;

namespace ZalraVo.Terminal.Settings.Configs
{
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class ToolboxGrossTradeColumns : ColumnsInfo
    {
        /// <summary>
        /// Order fixes the element sequence in the serialized XML and Name is the element name, so
        /// changing either affects reading files already saved.
        /// </summary>
        [DataMember(Name = "Order", Order = 0)]
        private ColumnInfo _order;
        [DataMember(Name = "OpenTime", Order = 1)]
        private ColumnInfo _openTime;
        [DataMember(Name = "Type", Order = 2)]
        private ColumnInfo _type;
        [DataMember(Name = "Volume", Order = 3)]
        private ColumnInfo _volume;
        [DataMember(Name = "MaxVisibleVolume", Order = 4)]
        private ColumnInfo _maxVisibleVolume;
        [DataMember(Name = "Symbol", Order = 5)]
        private ColumnInfo _symbol;
        [DataMember(Name = "OpenPrice", Order = 6)]
        private ColumnInfo _openPrice;
        /// <summary>
        /// Stop-loss and take-profit columns appear here but not in the net trade layout.
        /// </summary>
        [DataMember(Name = "StopLoss", Order = 7)]
        private ColumnInfo _stopLoss;
        [DataMember(Name = "TakeProfit", Order = 8)]
        private ColumnInfo _takeProfit;
        [DataMember(Name = "CurrentPrice", Order = 9)]
        private ColumnInfo _currentPrice;
        [DataMember(Name = "GrossPL", Order = 10)]
        private ColumnInfo _grossPL;
        [DataMember(Name = "Commission", Order = 11)]
        private ColumnInfo _commission;
        [DataMember(Name = "Swap", Order = 12)]
        private ColumnInfo _swap;
        /// <summary>
        /// Serialized as NetPL, although the field and property are named for profit.
        /// </summary>
        [DataMember(Name = "NetPL", Order = 13)]
        private ColumnInfo _profit;
        [DataMember(Name = "Expiration", Order = 14)]
        private ColumnInfo _expiration;
        [DataMember(Name = "Comments", Order = 15)]
        private ColumnInfo _comments;

        public ColumnInfo Order => _order;
        public ColumnInfo OpenTime => _openTime;
        public ColumnInfo Type => _type;
        public ColumnInfo Volume => _volume;
        public ColumnInfo MaxVisibleVolume => _maxVisibleVolume;
        public ColumnInfo Symbol => _symbol;
        public ColumnInfo OpenPrice => _openPrice;
        public ColumnInfo StopLoss => _stopLoss;
        public ColumnInfo TakeProfit => _takeProfit;
        public ColumnInfo CurrentPrice => _currentPrice;
        public ColumnInfo GrossPL => _grossPL;
        public ColumnInfo Commission => _commission;
        public ColumnInfo Swap => _swap;
        public ColumnInfo Profit => _profit;
        public ColumnInfo Expiration => _expiration;
        public ColumnInfo Comments => _comments;

        /// <summary>
        /// Filling defaults here gives a directly constructed instance every column; a deserialized
        /// one relies on LoadDefaults being called again.
        /// </summary>
        public ToolboxGrossTradeColumns()
        {
            LoadDefaults();
        }

        public override void SetAutoArrangeWidths()
        {
            // Requires every field to be non-null; on a freshly deserialized object before
            // LoadDefaults, a missing column throws a NullReferenceException here.
            _order.Width = _order.AutoArrangeWidth;
            _openTime.Width = _openTime.AutoArrangeWidth;
            _type.Width = _type.AutoArrangeWidth;
            _volume.Width = _volume.AutoArrangeWidth;
            _maxVisibleVolume.Width = _maxVisibleVolume.AutoArrangeWidth;
            _symbol.Width = _symbol.AutoArrangeWidth;
            _openPrice.Width = _openPrice.AutoArrangeWidth;
            _stopLoss.Width = _stopLoss.AutoArrangeWidth;
            _takeProfit.Width = _takeProfit.AutoArrangeWidth;
            _currentPrice.Width = _currentPrice.AutoArrangeWidth;
            _grossPL.Width = _grossPL.AutoArrangeWidth;
            _commission.Width = _commission.AutoArrangeWidth;
            _swap.Width = _swap.AutoArrangeWidth;
            _profit.Width = _profit.AutoArrangeWidth;
            _expiration.Width = _expiration.AutoArrangeWidth;
            _comments.Width = _comments.AutoArrangeWidth;
        }

        internal override void LoadDefaults()
        {
            // Each default sets width and auto-arrange width to the same string, so auto-arranging
            // an untouched layout changes nothing.
            if (_order == null)
                _order = new ColumnInfo(width: "15*", autoArrangeWidth: "15*", isVisible: true);
            if (_openTime == null)
                _openTime = new ColumnInfo(width: "20*", autoArrangeWidth: "20*", isVisible: true);
            if (_type == null)
                _type = new ColumnInfo(width: "10*", autoArrangeWidth: "10*", isVisible: true);
            if (_volume == null)
                _volume = new ColumnInfo(width: "10*", autoArrangeWidth: "10*", isVisible: true);
            if (_maxVisibleVolume == null)
                _maxVisibleVolume = new ColumnInfo(width: "15*", autoArrangeWidth: "15*", isVisible: false);
            if (_symbol == null)
                _symbol = new ColumnInfo(width: "10*", autoArrangeWidth: "10*", isVisible: true);
            if (_openPrice == null)
                _openPrice = new ColumnInfo(width: "15*", autoArrangeWidth: "15*", isVisible: true);
            if (_stopLoss == null)
                _stopLoss = new ColumnInfo(width: "15*", autoArrangeWidth: "15*", isVisible: true);
            if (_takeProfit == null)
                _takeProfit = new ColumnInfo(width: "15*", autoArrangeWidth: "15*", isVisible: true);
            if (_currentPrice == null)
                _currentPrice = new ColumnInfo(width: "15*", autoArrangeWidth: "15*", isVisible: true);
            if (_grossPL == null)
                _grossPL = new ColumnInfo(width: "20*", autoArrangeWidth: "20*", isVisible: true);
            if (_commission == null)
                _commission = new ColumnInfo(width: "15*", autoArrangeWidth: "15*", isVisible: true);
            if (_swap == null)
                _swap = new ColumnInfo(width: "10*", autoArrangeWidth: "10*", isVisible: true);
            if (_profit == null)
                _profit = new ColumnInfo(width: "20*", autoArrangeWidth: "20*", isVisible: true);
            if (_expiration == null)
                _expiration = new ColumnInfo(width: "20*", autoArrangeWidth: "20*", isVisible: true);
            // Comments gets the widest default, 30, twice the 15 used for the price columns.
            if (_comments == null)
                _comments = new ColumnInfo(width: "30*", autoArrangeWidth: "30*", isVisible: true);
        }
    }
}
