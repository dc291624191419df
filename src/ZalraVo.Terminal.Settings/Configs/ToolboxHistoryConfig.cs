/*
 * Holds the saved state of the history toolbox grid: a thirty-column layout, an auto-scroll switch
 * and a filter that picks the time range of history to request. ToolboxHistoryConfig owns a
 * ToolboxHistoryColumns set through the inherited Columns property and a ToolboxHistoryFilter; its
 * LoadDefaults creates whichever is null and has the column set fill its own null columns. The
 * filter stores the period and the user's from/to dates converted with TimeKindToUtc, and reads
 * the dates back with UtcToTimeKind under the session's current time kind. For periods other than
 * SelectedPeriod it derives both ends from the period and a request instant. GetRangeForRequest
 * captures that instant first, then reads the range, so its outputs agree.
 */
using System;
using System.Runtime.Serialization;
using ZalraVo.Terminal.Common;

namespace ZalraVo.Terminal.Settings.Configs
{
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class ToolboxHistoryColumns : ColumnsInfo
    {
        /// <summary>
        /// Name values are the stored keys, and Order 0 to 29 fixes the write order, which differs
        /// from the order of the properties and of LoadDefaults.
        /// </summary>
        [DataMember(Name = "Order", Order = 0)]
        private ColumnInfo _order;

        [DataMember(Name = "OpenTime", Order = 1)]
        private ColumnInfo _openTime;

        [DataMember(Name = "Type", Order = 2)]
        private ColumnInfo _type;

        [DataMember(Name = "TrxType", Order = 3)]
        private ColumnInfo _trxType;

        [DataMember(Name = "Volume", Order = 4)]
        private ColumnInfo _volume;

        [DataMember(Name = "Symbol", Order = 5)]
        private ColumnInfo _symbol;

        [DataMember(Name = "OpenPrice", Order = 6)]
        private ColumnInfo _openPrice;

        [DataMember(Name = "StopLoss", Order = 7)]
        private ColumnInfo _stopLoss;

        [DataMember(Name = "TakeProfit", Order = 8)]
        private ColumnInfo _takeProfit;

        [DataMember(Name = "CloseTime", Order = 9)]
        private ColumnInfo _closeTime;

        [DataMember(Name = "CloseSize", Order = 10)]
        private ColumnInfo _closeSize;

        [DataMember(Name = "ClosePrice", Order = 11)]
        private ColumnInfo _closePrice;

        [DataMember(Name = "RemainingSize", Order = 12)]
        private ColumnInfo _remainingSize;

        [DataMember(Name = "ActionIdSize", Order = 13)]
        private ColumnInfo _actionIdSize;

        [DataMember(Name = "GrossPL", Order = 14)]
        private ColumnInfo _grossPL;

        [DataMember(Name = "Commission", Order = 15)]
        private ColumnInfo _commission;

        [DataMember(Name = "Swap", Order = 16)]
        private ColumnInfo _swap;

        /// <summary>
        /// The field is _profit and the property Profit, but the stored key is NetPL. Changing that
        /// Name would stop settings written with NetPL from matching this column.
        /// </summary>
        [DataMember(Name = "NetPL", Order = 17)]
        private ColumnInfo _profit;

        [DataMember(Name = "Asset1", Order = 18)]
        private ColumnInfo _asset1;

        [DataMember(Name = "Asset2", Order = 19)]
        private ColumnInfo _asset2;

        [DataMember(Name = "Comments", Order = 20)]
        private ColumnInfo _comments;

        [DataMember(Name = "CommissionCurrency", Order = 21)]
        private ColumnInfo _commissionCurrency;

        [DataMember(Name = "Expiration", Order = 22)]
        private ColumnInfo _expiration;

        [DataMember(Name = "RequestedVolume", Order = 23)]
        private ColumnInfo _requestedVolume;

        [DataMember(Name = "RequestedPrice", Order = 24)]
        private ColumnInfo _requestedPrice;

        [DataMember(Name = "PositionPrice", Order = 25)]
        private ColumnInfo _positionPrice;

        [DataMember(Name = "PositionVolume", Order = 26)]
        private ColumnInfo _positionVolume;

        [DataMember(Name = "PosRemainingSide", Order = 27)]
        private ColumnInfo _posRemainingSide;

        [DataMember(Name = "MaxVisibleVolume", Order = 28)]
        private ColumnInfo _maxVisibleVolume;

        [DataMember(Name = "LimitPrice", Order = 29)]
        private ColumnInfo _limitPrice;

        public ColumnInfo Order { get { return _order; } }
        public ColumnInfo OpenTime { get { return _openTime; } }
        public ColumnInfo Type { get { return _type; } }
        public ColumnInfo TrxType { get { return _trxType; } }
        public ColumnInfo Volume { get { return _volume; } }
        public ColumnInfo Symbol { get { return _symbol; } }
        public ColumnInfo OpenPrice { get { return _openPrice; } }
        public ColumnInfo LimitPrice => _limitPrice;
        public ColumnInfo StopLoss { get { return _stopLoss; } }
        public ColumnInfo TakeProfit { get { return _takeProfit; } }
        public ColumnInfo CloseTime { get { return _closeTime; } }
        public ColumnInfo CloseSize { get { return _closeSize; } }
        public ColumnInfo ClosePrice { get { return _closePrice; } }
        public ColumnInfo RemainingSize { get { return _remainingSize; } }
        public ColumnInfo ActionIdSize { get { return _actionIdSize; } }
        public ColumnInfo GrossPL { get { return _grossPL; } }
        public ColumnInfo Commission { get { return _commission; } }
        public ColumnInfo CommissionCurrency { get { return _commissionCurrency; } }
        public ColumnInfo Swap { get { return _swap; } }
        public ColumnInfo Profit { get { return _profit; } }
        public ColumnInfo Asset1 { get { return _asset1; } }
        public ColumnInfo Asset2 { get { return _asset2; } }
        public ColumnInfo Expiration { get { return _expiration; } }
        public ColumnInfo Comments { get { return _comments; } }
        public ColumnInfo RequestedVolume { get { return _requestedVolume; } }
        public ColumnInfo RequestedPrice { get { return _requestedPrice; } }
        public ColumnInfo PositionPrice { get { return _positionPrice; } }
        public ColumnInfo PositionVolume { get { return _positionVolume; } }
        public ColumnInfo PosRemainingSide { get { return _posRemainingSide; } }
        public ColumnInfo MaxVisibleVolume { get { return _maxVisibleVolume; } }


        public ToolboxHistoryColumns()
        {
            LoadDefaults();
        }


        /// <summary>
        /// Sets each listed column's Width from its AutoArrangeWidth; the fields are dereferenced
        /// without null checks, so LoadDefaults must have run first.
        /// </summary>
        public override void SetAutoArrangeWidths()
        {
            _order.Width = _order.AutoArrangeWidth;
            _openTime.Width = _openTime.AutoArrangeWidth;
            _type.Width = _type.AutoArrangeWidth;
            _trxType.Width = _trxType.AutoArrangeWidth;
            _volume.Width = _volume.AutoArrangeWidth;
            _symbol.Width = _symbol.AutoArrangeWidth;
            _openPrice.Width = _openPrice.AutoArrangeWidth;
            _limitPrice.Width = _limitPrice.AutoArrangeWidth;
            _stopLoss.Width = _stopLoss.AutoArrangeWidth;
            _takeProfit.Width = _takeProfit.AutoArrangeWidth;
            _closeTime.Width = _closeTime.AutoArrangeWidth;
            _closeSize.Width = _closeSize.AutoArrangeWidth;
            _closePrice.Width = _closePrice.AutoArrangeWidth;
            _remainingSize.Width = _remainingSize.AutoArrangeWidth;
            _actionIdSize.Width = _actionIdSize.AutoArrangeWidth;
            _grossPL.Width = _grossPL.AutoArrangeWidth;
            _commission.Width = _commission.AutoArrangeWidth;
            _swap.Width = _swap.AutoArrangeWidth;
            _profit.Width = _profit.AutoArrangeWidth;
            _asset1.Width = _asset1.AutoArrangeWidth;
            _asset2.Width = _asset2.AutoArrangeWidth;
            _comments.Width = _comments.AutoArrangeWidth;
            _expiration.Width = _expiration.AutoArrangeWidth;
            _requestedVolume.Width = _requestedVolume.AutoArrangeWidth;
            _requestedPrice.Width = _requestedPrice.AutoArrangeWidth;
            _positionVolume.Width = _positionVolume.AutoArrangeWidth;
            _positionPrice.Width = _positionPrice.AutoArrangeWidth;
            _posRemainingSide.Width = _posRemainingSide.AutoArrangeWidth;
            _maxVisibleVolume.Width = _maxVisibleVolume.AutoArrangeWidth;
        }


        /// <summary>
        /// Creates only null columns, so stored ones keep their values. The flag is false for
        /// LimitPrice, ActionIdSize, Expiration, RequestedVolume, RequestedPrice, PositionVolume,
        /// PositionPrice, PosRemainingSide and MaxVisibleVolume, and true for the other 21.
        /// CommissionCurrency gets the smallest string, 5*, and Comments the largest, 30*.
        /// </summary>
        internal override void LoadDefaults()
        {
            if (_order == null)
            {
                _order = new ColumnInfo("10*", "10*", true);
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


            if (_volume == null)
            {
                _volume = new ColumnInfo("15*", "15*", true);
            }


            if (_symbol == null)
            {
                _symbol = new ColumnInfo("10*", "10*", true);
            }


            if (_openPrice == null)
            {
                _openPrice = new ColumnInfo("15*", "15*", true);
            }


            if (_limitPrice == null)
            {
                _limitPrice = new ColumnInfo("15*", "15*", false);
            }


            if (_stopLoss == null)
            {
                _stopLoss = new ColumnInfo("10*", "10*", true);
            }


            if (_takeProfit == null)
            {
                _takeProfit = new ColumnInfo("10*", "10*", true);
            }


            if (_closeTime == null)
            {
                _closeTime = new ColumnInfo("20*", "20*", true);
            }


            if (_closeSize == null)
            {
                _closeSize = new ColumnInfo("15*", "15*", true);
            }


            if (_closePrice == null)
            {
                _closePrice = new ColumnInfo("10*", "10*", true);
            }


            if (_remainingSize == null)
            {
                _remainingSize = new ColumnInfo("15*", "15*", true);
            }


            if (_actionIdSize == null)
            {
                _actionIdSize = new ColumnInfo("15*", "15*", false);
            }


            if (_grossPL == null)
            {
                _grossPL = new ColumnInfo("10*", "10*", true);
            }


            if (_commission == null)
            {
                _commission = new ColumnInfo("10*", "10*", true);
            }


            if (_commissionCurrency == null)
            {
                _commissionCurrency = new ColumnInfo("5*", "5*", true);
            }


            if (_swap == null)
            {
                _swap = new ColumnInfo("10*", "10*", true);
            }


            if (_profit == null)
            {
                _profit = new ColumnInfo("10*", "10*", true);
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


            if (_requestedVolume == null)
            {
                _requestedVolume = new ColumnInfo("15*", "15*", false);
            }


            if (_requestedPrice == null)
            {
                _requestedPrice = new ColumnInfo("15*", "15*", false);
            }


            if (_positionVolume == null)
            {
                _positionVolume = new ColumnInfo("15*", "15*", false);
            }


            if (_positionPrice == null)
            {
                _positionPrice = new ColumnInfo("15*", "15*", false);
            }


            if (_posRemainingSide == null)
            {
                _posRemainingSide = new ColumnInfo("10*", "10*", false);
            }


            if (_maxVisibleVolume == null)
            {
                _maxVisibleVolume = new ColumnInfo("15*", "15*", false);
            }
        }
    }

    /// <summary>
    /// Only Period, From and To are data members. SkipCanceledOrders and the request instant live
    /// only in memory and are not written with the settings.
    /// </summary>
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class ToolboxHistoryFilter
    {
        [DataMember(Name = "Period")]
        private HistoryPeriod _period;

        /// <summary>
        /// _from and _to hold what the From and To setters stored; they are read only while Period
        /// is SelectedPeriod but are kept for every period.
        /// </summary>
        [DataMember(Name = "From")]
        private DateTime? _from;

        [DataMember(Name = "To")]
        private DateTime? _to;

        /// <summary>
        /// Null until first read or set; it is not a data member, so it starts null in every new or
        /// reloaded filter.
        /// </summary>
        private bool? _skipCanceledOrders;

        /// <summary>
        /// The captured request instant; while it is null, RequestDate reads the current time on
        /// every access.
        /// </summary>
        private DateTime? _requestDateInUtc;

        public HistoryPeriod Period
        {
            get { return _period; }
            set { _period = value; }
        }

        public bool SkipCanceledOrders
        {
            get
            {
                // The first read of an unset value stores true, so the default is true and this
                // getter itself writes the field.
                if (!_skipCanceledOrders.HasValue)
                    _skipCanceledOrders = true;

                return _skipCanceledOrders.Value;
            }
            set { _skipCanceledOrders = value; }
        }

        /// <summary>
        /// The instant that period-based From, To and IsSubscribeToNotifications measure against.
        /// Config.CurrentSessionTimeKind is read at each access, so a read converts with the kind
        /// current at that moment, not the kind used when storing.
        /// </summary>
        private DateTime RequestDate
        {
            get
            {
                if (_requestDateInUtc.HasValue)
                    return _requestDateInUtc.Value.UtcToTimeKind(Config.CurrentSessionTimeKind);

                return TimeCommon.Now(Config.CurrentSessionTimeKind);
            }
            set
            {
                _requestDateInUtc = value.TimeKindToUtc(Config.CurrentSessionTimeKind);
            }
        }

        public DateTime? From
        {
            get
            {
                // For SelectedPeriod this returns the stored user date converted back, or null
                // when none is stored. For any other period it returns Period.GetBeginning of
                // RequestDate, so the result moves with the request instant.
                if (Period == HistoryPeriod.SelectedPeriod)
                    return _from?.UtcToTimeKind(Config.CurrentSessionTimeKind);

                return Period.GetBeginning(RequestDate);
            }
            // Stores the value whatever Period is; it only shows through once Period is
            // SelectedPeriod. A null value stays null through the null-conditional.
            set { _from = value?.TimeKindToUtc(Config.CurrentSessionTimeKind); }
        }

        public DateTime? To
        {
            get
            {
                // Mirrors From, using Period.GetEnding for periods other than SelectedPeriod.
                if (Period == HistoryPeriod.SelectedPeriod)
                    return _to?.UtcToTimeKind(Config.CurrentSessionTimeKind);

                return Period.GetEnding(RequestDate);
            }
            set { _to = value?.TimeKindToUtc(Config.CurrentSessionTimeKind); }
        }

        public bool IsSubscribeToNotifications
        {
            get
            {
                // For SelectedPeriod, the result is true when the range has no end or its end is
                // not before the request instant. With RequestDate 14:00, a To of 13:59 gives
                // false, while a To of 14:00 or no To gives true. Other periods answer through
                // GetIsSubscribeToNotifications.
                if (Period == HistoryPeriod.SelectedPeriod)
                {
                    // To is read once so the null check and the comparison use the same value. If
                    // no request instant was captured, RequestDate reads the clock at the
                    // comparison.
                    var localTo = To;
                    return !localTo.HasValue || localTo.Value >= RequestDate;
                }

                return Period.GetIsSubscribeToNotifications();
            }
        }


        /// <summary>
        /// Sets RequestDate to now before anything else, so From, To and IsSubscribeToNotifications
        /// all measure against one instant instead of each taking its own clock reading. The
        /// captured instant stays stored, so later reads of From and To keep using it until the
        /// next call.
        /// </summary>
        public void GetRangeForRequest(out DateTime? from, out DateTime? to, out bool isSubscribeToNotifications)
        {
            RequestDate = TimeCommon.Now(Config.CurrentSessionTimeKind);

            // These defaults are returned unchanged for LastHour: no bounds and subscription on.
            // Every other period, SelectedPeriod included, takes the property values.
            from = null;
            to = null;
            isSubscribeToNotifications = true;

            if (Period != HistoryPeriod.LastHour)
            {
                from = From;
                to = To;
                isSubscribeToNotifications = IsSubscribeToNotifications;
            }
        }
    }

    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class ToolboxHistoryConfig : GridConfig
    {
        [DataMember(Name = "AutoScroll")]
        private bool _autoScroll;

        [DataMember(Name = "Filter")]
        private ToolboxHistoryFilter _filter;

        public bool AutoScroll
        {
            get { return _autoScroll; }
            set { _autoScroll = value; }
        }

        /// <summary>
        /// There is no setter, so callers change the period and dates on the instance held here,
        /// and those changes are written with the config.
        /// </summary>
        public ToolboxHistoryFilter Filter => _filter;

        /// <summary>
        /// The field defaults apply only to fresh instances; deserialization skips constructors, so
        /// a file without AutoScroll leaves it false; a missing Filter is filled by LoadDefaults.
        /// </summary>
        public ToolboxHistoryConfig()
        {
            _autoScroll = true;
            _filter = new ToolboxHistoryFilter();

            LoadDefaults();
        }


        /// <summary>
        /// Creates Columns when it is null and has them fill any null columns, then gives the
        /// config a new filter if it has none. A new filter starts with HistoryPeriod's default
        /// value and no dates.
        /// </summary>
        internal override void LoadDefaults()
        {
            if (Columns == null)
            {
                Columns = new ToolboxHistoryColumns();
            }


            Columns.LoadDefaults();

            if (_filter == null)
            {
                _filter = new ToolboxHistoryFilter();
            }
        }
    }
}
