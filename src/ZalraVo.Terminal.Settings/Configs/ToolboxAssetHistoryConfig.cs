/*
 * Holds the saved layout of the asset-history toolbox grid and its auto-scroll switch as a data
 * contract. ToolboxAssetHistoryConfig owns a ToolboxAssetHistoryColumns set through the inherited
 * Columns property. Each class's constructor runs its own LoadDefaults, and the config's
 * LoadDefaults creates the set when it is null and then asks the set to fill its own gaps. Each
 * column lives in a private field that the serializer reads and writes under its Name, and the
 * public properties are read-only views of those fields. LoadDefaults replaces only null columns,
 * so stored columns survive it and it can run again at any time.
 */
using System.Runtime.Serialization;


namespace ZalraVo.Terminal.Settings.Configs
{
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class ToolboxAssetHistoryColumns : ColumnsInfo
    {
        /// <summary>
        /// The Name strings, not the field names, are the keys in stored settings, so renaming a
        /// field is harmless but changing a Name stops stored data from matching that column. Order
        /// sets the element order on write; it runs 0 to 18 here and does not follow the order of
        /// the properties or of LoadDefaults.
        /// </summary>
        [DataMember(Name = "Order", Order = 0)]
        private ColumnInfo _order;

        [DataMember(Name = "OpenTime", Order = 1)]
        private ColumnInfo _openTime;

        [DataMember(Name = "Type", Order = 2)]
        private ColumnInfo _type;

        [DataMember(Name = "TrxType", Order = 3)]
        private ColumnInfo _trxType;

        [DataMember(Name = "Symbol", Order = 4)]
        private ColumnInfo _symbol;

        [DataMember(Name = "VolumeRequested", Order = 5)]
        private ColumnInfo _volumeRequested;

        [DataMember(Name = "MaxVisibleVolume", Order = 6)]
        private ColumnInfo _maxVisibleVolume;

        [DataMember(Name = "RateXYRequested", Order = 7)]
        private ColumnInfo _rateXYRequested;

        [DataMember(Name = "FillTime", Order = 8)]
        private ColumnInfo _fillTime;

        [DataMember(Name = "VolumeFilled", Order = 9)]
        private ColumnInfo _volumeFilled;

        [DataMember(Name = "RateXYFilled", Order = 10)]
        private ColumnInfo _rateXYFilled;

        [DataMember(Name = "RemainingSize", Order = 11)]
        private ColumnInfo _remainingSize;

        [DataMember(Name = "Commission", Order = 12)]
        private ColumnInfo _commission;

        [DataMember(Name = "Asset1", Order = 13)]
        private ColumnInfo _asset1;

        [DataMember(Name = "Asset2", Order = 14)]
        private ColumnInfo _asset2;

        [DataMember(Name = "Comments", Order = 15)]
        private ColumnInfo _comments;

        [DataMember(Name = "Expiration", Order = 16)]
        private ColumnInfo _expiration;

        [DataMember(Name = "ActionIdSize", Order = 17)]
        private ColumnInfo _actionIdSize;

        [DataMember(Name = "LimitPrice", Order = 18)]
        private ColumnInfo _limitPrice;

        /// <summary>
        /// There are no setters; callers get the ColumnInfo instance itself and change its Width or
        /// other settings in place.
        /// </summary>
        public ColumnInfo Order { get { return _order; } }
        public ColumnInfo ActionIdSize => _actionIdSize;
        public ColumnInfo OpenTime { get { return _openTime; } }
        public ColumnInfo Type { get { return _type; } }
        public ColumnInfo TrxType { get { return _trxType; } }
        public ColumnInfo Symbol { get { return _symbol; } }
        public ColumnInfo VolumeRequested { get { return _volumeRequested; } }
        public ColumnInfo MaxVisibleVolume => _maxVisibleVolume;
        public ColumnInfo RateXYRequested { get { return _rateXYRequested; } }
        public ColumnInfo LimitPrice => _limitPrice;
        public ColumnInfo FillTime { get { return _fillTime; } }
        public ColumnInfo VolumeFilled { get { return _volumeFilled; } }
        public ColumnInfo RateXYFilled { get { return _rateXYFilled; } }
        public ColumnInfo RemainingSize { get { return _remainingSize; } }
        public ColumnInfo Commission { get { return _commission; } }
        public ColumnInfo Asset1 { get { return _asset1; } }
        public ColumnInfo Asset2 { get { return _asset2; } }
        public ColumnInfo Expiration { get { return _expiration; } }
        public ColumnInfo Comments { get { return _comments; } }


        public ToolboxAssetHistoryColumns()
        {
            LoadDefaults();
        }


        /// <summary>
        /// Copies AutoArrangeWidth into Width for all 19 columns. Fields are dereferenced without
        /// null checks, so every column must already be set, which LoadDefaults ensures.
        /// </summary>
        public override void SetAutoArrangeWidths()
        {
            _order.Width = _order.AutoArrangeWidth;
            _actionIdSize.Width = _actionIdSize.AutoArrangeWidth;
            _openTime.Width = _openTime.AutoArrangeWidth;
            _type.Width = _type.AutoArrangeWidth;
            _trxType.Width = _trxType.AutoArrangeWidth;
            _symbol.Width = _symbol.AutoArrangeWidth;
            _volumeRequested.Width = _volumeRequested.AutoArrangeWidth;
            _maxVisibleVolume.Width = _maxVisibleVolume.AutoArrangeWidth;
            _rateXYRequested.Width = _rateXYRequested.AutoArrangeWidth;
            _limitPrice.Width = _limitPrice.AutoArrangeWidth;
            _fillTime.Width = _fillTime.AutoArrangeWidth;
            _volumeFilled.Width = _volumeFilled.AutoArrangeWidth;
            _rateXYFilled.Width = _rateXYFilled.AutoArrangeWidth;
            _remainingSize.Width = _remainingSize.AutoArrangeWidth;
            _commission.Width = _commission.AutoArrangeWidth;
            _asset1.Width = _asset1.AutoArrangeWidth;
            _asset2.Width = _asset2.AutoArrangeWidth;
            _comments.Width = _comments.AutoArrangeWidth;
            _expiration.Width = _expiration.AutoArrangeWidth;
        }


        /// <summary>
        /// Creates only the columns that are still null, so a column read from stored settings
        /// keeps its values and a second call changes nothing. Each entry passes the same star
        /// string twice. The flag is false for ActionIdSize, MaxVisibleVolume, LimitPrice and
        /// Expiration and true for the other 15, and Comments gets the largest string, 30*.
        /// </summary>
        internal override void LoadDefaults()
        {
            if (_order == null)
            {
                _order = new ColumnInfo("10*", "10*", true);
            }


            if (_actionIdSize == null)
            {
                _actionIdSize = new ColumnInfo("10*", "10*", false);
            }


            if (_openTime == null)
            {
                _openTime = new ColumnInfo("20*", "20*", true);
            }


            if (_type == null)
            {
                _type = new ColumnInfo("10*", "10*", true);
            }


            if (_trxType == null)
            {
                _trxType = new ColumnInfo("10*", "10*", true);
            }


            if (_symbol == null)
            {
                _symbol = new ColumnInfo("10*", "10*", true);
            }


            if (_volumeRequested == null)
            {
                _volumeRequested = new ColumnInfo("15*", "15*", true);
            }


            if (_maxVisibleVolume == null)
            {
                _maxVisibleVolume = new ColumnInfo("20*", "20*", false);
            }


            if (_rateXYRequested == null)
            {
                _rateXYRequested = new ColumnInfo("15*", "15*", true);
            }


            if (_limitPrice == null)
            {
                _limitPrice = new ColumnInfo("15*", "15*", false);
            }


            if (_fillTime == null)
            {
                _fillTime = new ColumnInfo("20*", "20*", true);
            }


            if (_volumeFilled == null)
            {
                _volumeFilled = new ColumnInfo("15*", "15*", true);
            }


            if (_rateXYFilled == null)
            {
                _rateXYFilled = new ColumnInfo("10*", "10*", true);
            }


            if (_remainingSize == null)
            {
                _remainingSize = new ColumnInfo("15*", "15*", true);
            }


            if (_commission == null)
            {
                _commission = new ColumnInfo("10*", "10*", true);
            }


            if (_asset1 == null)
            {
                _asset1 = new ColumnInfo("10*", "10*", true);
            }


            if (_asset2 == null)
            {
                _asset2 = new ColumnInfo("10*", "10*", true);
            }


            if (_comments == null)
            {
                _comments = new ColumnInfo("30*", "30*", true);
            }


            if (_expiration == null)
            {
                _expiration = new ColumnInfo("20*", "20*", false);
            }
        }
    }

    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class ToolboxAssetHistoryConfig : GridConfig
    {
        /// <summary>
        /// Stored under the key AutoScroll; the true default comes only from the constructor, since
        /// an unassigned bool field is false.
        /// </summary>
        [DataMember(Name = "AutoScroll")]
        private bool _autoScroll;

        public bool AutoScroll
        {
            get { return _autoScroll; }
            set { _autoScroll = value; }
        }

        public ToolboxAssetHistoryConfig()
        {
            _autoScroll = true;

            LoadDefaults();
        }


        /// <summary>
        /// A newly made ToolboxAssetHistoryColumns has already filled every column in its
        /// constructor, so the following call then changes nothing. When Columns came from stored
        /// settings, the call adds only the columns missing there.
        /// </summary>
        internal override void LoadDefaults()
        {
            if (Columns == null)
            {
                Columns = new ToolboxAssetHistoryColumns();
            }


            Columns.LoadDefaults();
        }
    }
}
