/*
 * Defines the column layout of a net trade table. It is built like the gross layout but has
 * fourteen columns and no stop-loss or take-profit columns. LoadDefaults runs from the constructor
 * and again after loading, and it fills only null columns, so saved settings persist.
 * SetAutoArrangeWidths copies each stored auto-arrange width back into the current width.
 */
using System.Runtime.Serialization;
using ZalraVo.Terminal.Common;

namespace ZalraVo.Terminal.Settings.Configs
{
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class ToolboxNetTradeColumns : ColumnsInfo
    {
        /// <summary>
        /// Order values run from 0 to 13 without gaps, and element names match the gross layout for
        /// shared columns, so the two files read alike.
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
        [DataMember(Name = "CurrentPrice", Order = 7)]
        private ColumnInfo _currentPrice;
        [DataMember(Name = "GrossPL", Order = 8)]
        private ColumnInfo _grossPL;
        [DataMember(Name = "Commission", Order = 9)]
        private ColumnInfo _commission;
        [DataMember(Name = "Swap", Order = 10)]
        private ColumnInfo _swap;
        /// <summary>
        /// As in the gross layout, the NetPL element feeds the profit field.
        /// </summary>
        [DataMember(Name = "NetPL", Order = 11)]
        private ColumnInfo _profit;
        [DataMember(Name = "Expiration", Order = 12)]
        private ColumnInfo _expiration;
        [DataMember(Name = "Comments", Order = 13)]
        private ColumnInfo _comments;

        public ColumnInfo Order => _order;
        public ColumnInfo OpenTime => _openTime;
        public ColumnInfo Type => _type;
        public ColumnInfo Volume => _volume;
        public ColumnInfo Symbol => _symbol;
        public ColumnInfo OpenPrice => _openPrice;
        public ColumnInfo CurrentPrice => _currentPrice;
        public ColumnInfo GrossPL => _grossPL;
        /// <summary>
        /// Property order differs from the serialized order, where MaxVisibleVolume is fifth at
        /// Order 4; only the DataMember Order decides the file layout.
        /// </summary>
        public ColumnInfo MaxVisibleVolume => _maxVisibleVolume;
        public ColumnInfo Commission => _commission;
        public ColumnInfo Swap => _swap;
        public ColumnInfo Profit => _profit;
        public ColumnInfo Expiration => _expiration;
        public ColumnInfo Comments => _comments;

        /// <summary>
        /// Defaults are filled here for direct construction; deserialized instances need
        /// LoadDefaults called again to fill any missing columns.
        /// </summary>
        public ToolboxNetTradeColumns()
        {
            LoadDefaults();
        }

        public override void SetAutoArrangeWidths()
        {
            // Every field must be non-null; a deserialized instance that has not yet run
            // LoadDefaults throws at its first missing column.
            _order.Width = _order.AutoArrangeWidth;
            _openTime.Width = _openTime.AutoArrangeWidth;
            _type.Width = _type.AutoArrangeWidth;
            _volume.Width = _volume.AutoArrangeWidth;
            _symbol.Width = _symbol.AutoArrangeWidth;
            _openPrice.Width = _openPrice.AutoArrangeWidth;
            _currentPrice.Width = _currentPrice.AutoArrangeWidth;
            _grossPL.Width = _grossPL.AutoArrangeWidth;
            _maxVisibleVolume.Width = _maxVisibleVolume.AutoArrangeWidth;
            _commission.Width = _commission.AutoArrangeWidth;
            _swap.Width = _swap.AutoArrangeWidth;
            _profit.Width = _profit.AutoArrangeWidth;
            _expiration.Width = _expiration.AutoArrangeWidth;
            _comments.Width = _comments.AutoArrangeWidth;
        }

        internal override void LoadDefaults()
        {
            // Width and auto-arrange width start equal, so auto-arranging an untouched layout
            // leaves it unchanged.
            if (_order == null)
                _order = new ColumnInfo(width: "10*", autoArrangeWidth: "10*", isVisible: true);
            if (_openTime == null)
                _openTime = new ColumnInfo(width: "10*", autoArrangeWidth: "10*", isVisible: true);
            if (_type == null)
                _type = new ColumnInfo(width: "10*", autoArrangeWidth: "10*", isVisible: true);
            if (_volume == null)
                _volume = new ColumnInfo(width: "15*", autoArrangeWidth: "15*", isVisible: true);
            if (_symbol == null)
                _symbol = new ColumnInfo(width: "10*", autoArrangeWidth: "10*", isVisible: true);
            if (_openPrice == null)
                _openPrice = new ColumnInfo(width: "15*", autoArrangeWidth: "15*", isVisible: true);
            if (_currentPrice == null)
                _currentPrice = new ColumnInfo(width: "15*", autoArrangeWidth: "15*", isVisible: true);
            if (_grossPL == null)
                _grossPL = new ColumnInfo(width: "10*", autoArrangeWidth: "10*", isVisible: true);
            // MaxVisibleVolume is the only column hidden by default; the other thirteen start
            // visible.
            if (_maxVisibleVolume == null)
                _maxVisibleVolume = new ColumnInfo(width: "15*", autoArrangeWidth: "15*", isVisible: false);
            if (_commission == null)
                _commission = new ColumnInfo(width: "10*", autoArrangeWidth: "10*", isVisible: true);
            if (_swap == null)
                _swap = new ColumnInfo(width: "10*", autoArrangeWidth: "10*", isVisible: true);
            if (_profit == null)
                _profit = new ColumnInfo(width: "10*", autoArrangeWidth: "10*", isVisible: true);
            if (_expiration == null)
                _expiration = new ColumnInfo(width: "10*", autoArrangeWidth: "10*", isVisible: true);
            // Comments gets the widest default, 25, against 10 or 15 for every other column.
            if (_comments == null)
                _comments = new ColumnInfo(width: "25*", autoArrangeWidth: "25*", isVisible: true);
        }
    }
}
