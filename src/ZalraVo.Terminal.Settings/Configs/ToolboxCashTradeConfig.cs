/*
 * Holds the saved layout of the cash-trade toolbox grid as a data contract of twelve columns.
 * ToolboxCashTradeConfig creates a ToolboxCashTradeColumns set when its inherited Columns is null
 * and then has the set fill any null column through LoadDefaults, which each constructor also
 * runs. Columns are private serialized fields keyed by their Name values and exposed through
 * read-only properties. SetAutoArrangeWidths resets each column's Width from its AutoArrangeWidth.
 */
using System.Runtime.Serialization;


namespace ZalraVo.Terminal.Settings.Configs
{
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class ToolboxCashTradeColumns : ColumnsInfo
    {
        /// <summary>
        /// The Name values are the keys in stored settings, so changing one stops stored data from
        /// matching that column. Order, 0 to 11 here, fixes the order in which the twelve columns
        /// are written.
        /// </summary>
        [DataMember(Name = "Order", Order = 0)]
        private ColumnInfo _order;

        [DataMember(Name = "OpenTime", Order = 1)]
        private ColumnInfo _openTime;

        [DataMember(Name = "Type", Order = 2)]
        private ColumnInfo _type;

        [DataMember(Name = "Symbol", Order = 3)]
        private ColumnInfo _symbol;

        [DataMember(Name = "VolumeX", Order = 4)]
        private ColumnInfo _volumeX;

        [DataMember(Name = "VolumeXVisible", Order = 5)]
        private ColumnInfo _volumeXVisible;

        [DataMember(Name = "VolumeY", Order = 6)]
        private ColumnInfo _volumeY;

        [DataMember(Name = "RateXY", Order = 7)]
        private ColumnInfo _rateXY;

        [DataMember(Name = "Commission", Order = 8)]
        private ColumnInfo _commission;

        [DataMember(Name = "LockedVolume", Order = 9)]
        private ColumnInfo _lockedVolume;

        [DataMember(Name = "Expiration", Order = 10)]
        private ColumnInfo _expiration;

        [DataMember(Name = "Comments", Order = 11)]
        private ColumnInfo _comments;


        public ColumnInfo Order { get { return _order; } }
        public ColumnInfo OpenTime { get { return _openTime; } }
        public ColumnInfo Type { get { return _type; } }
        public ColumnInfo Symbol { get { return _symbol; } }
        public ColumnInfo VolumeX { get { return _volumeX; } }
        public ColumnInfo VolumeXVisible { get { return _volumeXVisible; } }
        public ColumnInfo VolumeY { get { return _volumeY; } }
        public ColumnInfo RateXY { get { return _rateXY; } }
        public ColumnInfo Commission { get { return _commission; } }
        public ColumnInfo LockedVolume { get { return _lockedVolume; } }
        public ColumnInfo Expiration { get { return _expiration; } }
        public ColumnInfo Comments { get { return _comments; } }


        /// <summary>
        /// Running LoadDefaults here means a new set starts with all twelve columns present.
        /// </summary>
        public ToolboxCashTradeColumns()
        {
            LoadDefaults();
        }


        /// <summary>
        /// Dereferences all twelve fields without null checks, relying on LoadDefaults having set
        /// each one.
        /// </summary>
        public override void SetAutoArrangeWidths()
        {
            _order.Width = _order.AutoArrangeWidth;
            _openTime.Width = _openTime.AutoArrangeWidth;
            _type.Width = _type.AutoArrangeWidth;
            _symbol.Width = _symbol.AutoArrangeWidth;
            _volumeX.Width = _volumeX.AutoArrangeWidth;
            _volumeXVisible.Width = _volumeXVisible.AutoArrangeWidth;
            _volumeY.Width = _volumeY.AutoArrangeWidth;
            _rateXY.Width = _rateXY.AutoArrangeWidth;
            _commission.Width = _commission.AutoArrangeWidth;
            _lockedVolume.Width = _lockedVolume.AutoArrangeWidth;
            _expiration.Width = _expiration.AutoArrangeWidth;
            _comments.Width = _comments.AutoArrangeWidth;
        }


        /// <summary>
        /// Fills only null columns, so stored columns keep their values and repeated calls change
        /// nothing. VolumeXVisible is the only column created with a false flag. Unlike the
        /// asset-history and history sets, Expiration gets true here. Each entry repeats one star
        /// string twice.
        /// </summary>
        internal override void LoadDefaults()
        {
            if (_order == null)
            {
                _order = new ColumnInfo("15*", "15*", true);
            }


            if (_openTime == null)
            {
                _openTime = new ColumnInfo("20*", "20*", true);
            }


            if (_type == null)
            {
                _type = new ColumnInfo("10*", "10*", true);
            }


            if (_symbol == null)
            {
                _symbol = new ColumnInfo("10*", "10*", true);
            }


            if (_volumeX == null)
            {
                _volumeX = new ColumnInfo("15*", "15*", true);
            }


            if (_volumeXVisible == null)
            {
                _volumeXVisible = new ColumnInfo("20*", "20*", false);
            }


            if (_volumeY == null)
            {
                _volumeY = new ColumnInfo("15*", "15*", true);
            }


            if (_rateXY == null)
            {
                _rateXY = new ColumnInfo("15*", "15*", true);
            }

            if (_commission == null)
            {
                _commission = new ColumnInfo("15*", "15*", true);
            }


            if (_lockedVolume == null)
            {
                _lockedVolume = new ColumnInfo("15*", "15*", true);
            }


            if (_expiration == null)
            {
                _expiration = new ColumnInfo("20*", "20*", true);
            }


            if (_comments == null)
            {
                _comments = new ColumnInfo("30*", "30*", true);
            }
        }
    }

    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class ToolboxCashTradeConfig : GridConfig
    {
        public ToolboxCashTradeConfig()
        {
            LoadDefaults();
        }


        /// <summary>
        /// A new ToolboxCashTradeColumns fills itself in its constructor, so the following call
        /// matters only when Columns already existed, such as one read from stored settings. In
        /// that case it adds the columns that are absent.
        /// </summary>
        internal override void LoadDefaults()
        {
            if (Columns == null)
            {
                Columns = new ToolboxCashTradeColumns();
            }


            Columns.LoadDefaults();
        }
    }
}
