/*
 * Shows one city's exchange schedule as a row of the clock table: localized city and country text,
 * session range strings, and proportional column widths that place each session within the day.
 * The constructor stores the UTC offset, and Init builds two translucent brushes from the model
 * color and then runs CalculateRangesShift once. CalculateRangesShift fills the main, pre-market
 * and post-close properties from the TimeRange segments of each session, drawing at most two
 * segments per session while the range text spans all of them. The three list properties build
 * their header and session lines on every read. UpdateLanguage re-raises every language-dependent
 * property so that bindings fetch the strings again.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Common.BusinessObjects;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.ControlsLibrary.ClockTable.ViewModels
{
    /// <summary>
    /// The Model from ViewModelBase&lt;CityTimeZone&gt; supplies every schedule, name and color
    /// field read here. Ranges, widths and brushes are computed only during construction, and only
    /// the localized text is looked up again on each read.
    /// </summary>
    public class ClockTableItemViewModel : ViewModelBase<CityTimeZone>
    {
        #region Fields

        /// <summary>
        /// The offset that shifts each session's times before they are split and sized. It is fixed
        /// at construction and nothing recomputes the ranges, so a different offset needs a new
        /// instance.
        /// </summary>
        private TimeSpan _utcOffset;

        /// <summary>
        /// The plain combined range text for the main session. The Star variant below holds the
        /// same text plus SplitPeriodSuffix when the session splits into several ranges.
        /// </summary>
        private string _mainSessionRange;
        private string _mainSessionRangeStar;
        /// <summary>
        /// Star weights for the three columns of the first main segment: the minutes before it, the
        /// minutes inside it and the minutes after it. The "2" fields hold the second segment,
        /// which is only filled when the session splits.
        /// </summary>
        private GridLength _beforeMainSession1Width;
        private GridLength _mainSession1Width;
        private GridLength _afterMainSession1Width;
        private bool _isMainSession2Visible;
        private GridLength _beforeMainSession2Width;
        private GridLength _mainSession2Width;
        private GridLength _afterMainSession2Width;

        /// <summary>
        /// Pre-market counterparts of the main-session fields. They add a first-segment visibility
        /// flag, which stays false unless the session yields at least one range.
        /// </summary>
        private bool _isPreMarket1Visible;
        private string _preMarketRange;
        private string _preMarketRangeStar;
        private GridLength _beforePreMarket1Width;
        private GridLength _preMarket1Width;
        private GridLength _afterPreMarket1Width;
        private bool _isPreMarket2Visible;
        private GridLength _beforePreMarket2Width;
        private GridLength _preMarket2Width;
        private GridLength _afterPreMarket2Width;

        /// <summary>
        /// Post-close counterparts of the pre-market fields, with the same visibility rules.
        /// </summary>
        private bool _isPostClose1Visible;
        private string _postCloseRange;
        private string _postCloseRangeStar;
        private GridLength _beforePostClose1Width;
        private GridLength _postClose1Width;
        private GridLength _afterPostClose1Width;
        private bool _isPostClose2Visible;
        private GridLength _beforePostClose2Width;
        private GridLength _postClose2Width;
        private GridLength _afterPostClose2Width;

        /// <summary>
        /// Added to a Star range text to mark a session that splits into more than one range at
        /// this offset.
        /// </summary>
        private const string SplitPeriodSuffix = " *";

        #endregion

        #region Constructors

        /// <summary>
        /// The model's sessions are read once, during this call. Later changes to the model's
        /// sessions do not reach the widths or the range texts.
        /// </summary>
        public ClockTableItemViewModel(CityTimeZone model, TimeSpan utcOffset)
            : base(model)
        {
            _utcOffset = utcOffset;
            Init();
        }

        #endregion

        #region Private methods

        private void Init()
        {
            // Only Color1's RGB is kept. An alpha of 127 out of 255 gives about half opacity for
            // SessionBrush, and 51 gives one fifth for AdditionalSessionBrush.
            SessionBrush = new SolidColorBrush(Color.FromArgb(127, Model.Color1.R, Model.Color1.G, Model.Color1.B));
            AdditionalSessionBrush = new SolidColorBrush(Color.FromArgb(51, Model.Color1.R, Model.Color1.G, Model.Color1.B));

            CalculateRangesShift();
        }

        #endregion

        #region Properties

        /// <summary>
        /// These are plain auto-properties with no change notification. They are assigned in Init
        /// during construction, and a later assignment would not update views that are already
        /// bound.
        /// </summary>
        public Brush SessionBrush { get; set; }

        public Brush AdditionalSessionBrush { get; set; }

        #region Period

        /// <summary>
        /// Uses Model.Country as a key into the "Strings" dictionary. It yields an empty string
        /// when the key is empty, whereas City yields null, so CityCountry checks both values with
        /// IsNullOrEmpty.
        /// </summary>
        public string Country => !string.IsNullOrEmpty(Model.Country) ? LocalizeDictionary.GetLocalizedString("Strings", Model.Country, null) : string.Empty;

        public string City => string.IsNullOrEmpty(Model.City) ? null : LocalizeDictionary.GetLocalizedString("Strings", Model.City, null);

        public string FlagId => Model.FlagId;

        /// <summary>
        /// Runs from the start of the first segment to the end of the last one. This setter, like
        /// every setter below, raises PropertyChanged even when the new value equals the old one.
        /// </summary>
        public string MainSessionRange
        {
            get => _mainSessionRange;
            set
            {
                _mainSessionRange = value;
                RaisePropertyChanged(nameof(MainSessionRange));
            }
        }

        public string MainSessionRangeStar
        {
            get => _mainSessionRangeStar;
            set
            {
                _mainSessionRangeStar = value;
                RaisePropertyChanged(nameof(MainSessionRangeStar));
            }
        }

        /// <summary>
        /// Star weight of the minutes before the first main segment starts. Together with
        /// MainSession1Width and AfterMainSession1Width it splits one row in proportion to the day.
        /// </summary>
        public GridLength BeforeMainSession1Width
        {
            get => _beforeMainSession1Width;
            set
            {
                _beforeMainSession1Width = value;
                RaisePropertyChanged(nameof(BeforeMainSession1Width));
            }
        }

        public GridLength MainSession1Width
        {
            get => _mainSession1Width;
            set
            {
                _mainSession1Width = value;
                RaisePropertyChanged(nameof(MainSession1Width));
            }
        }

        public GridLength AfterMainSession1Width
        {
            get => _afterMainSession1Width;
            set
            {
                _afterMainSession1Width = value;
                RaisePropertyChanged(nameof(AfterMainSession1Width));
            }
        }

        /// <summary>
        /// Starts false and is only ever set to true, when the main session splits into two or more
        /// ranges.
        /// </summary>
        public bool IsMainSession2Visible
        {
            get => _isMainSession2Visible;
            set
            {
                _isMainSession2Visible = value;
                RaisePropertyChanged(nameof(IsMainSession2Visible));
            }
        }

        public GridLength BeforeMainSession2Width
        {
            get => _beforeMainSession2Width;
            set
            {
                _beforeMainSession2Width = value;
                RaisePropertyChanged(nameof(BeforeMainSession2Width));
            }
        }

        public GridLength MainSession2Width
        {
            get => _mainSession2Width;
            set
            {
                _mainSession2Width = value;
                RaisePropertyChanged(nameof(MainSession2Width));
            }
        }

        public GridLength AfterMainSession2Width
        {
            get => _afterMainSession2Width;
            set
            {
                _afterMainSession2Width = value;
                RaisePropertyChanged(nameof(AfterMainSession2Width));
            }
        }

        /// <summary>
        /// Becomes true once the pre-market session yields at least one range. PropertyNames and
        /// PreMarketPropertyNames use it to decide whether to add a pre-market line.
        /// </summary>
        public bool IsPreMarket1Visible
        {
            get => _isPreMarket1Visible;
            set
            {
                _isPreMarket1Visible = value;
                RaisePropertyChanged(nameof(IsPreMarket1Visible));
            }
        }

        public string PreMarketRange
        {
            get => _preMarketRange;
            set
            {
                _preMarketRange = value;
                RaisePropertyChanged(nameof(PreMarketRange));
            }
        }

        public string PreMarketRangeStar
        {
            get => _preMarketRangeStar;
            set
            {
                _preMarketRangeStar = value;
                RaisePropertyChanged(nameof(PreMarketRangeStar));
            }
        }

        public GridLength BeforePreMarket1Width
        {
            get => _beforePreMarket1Width;
            set
            {
                _beforePreMarket1Width = value;
                RaisePropertyChanged(nameof(BeforePreMarket1Width));
            }
        }

        public GridLength PreMarket1Width
        {
            get => _preMarket1Width;
            set
            {
                _preMarket1Width = value;
                RaisePropertyChanged(nameof(PreMarket1Width));
            }
        }

        public GridLength AfterPreMarket1Width
        {
            get => _afterPreMarket1Width;
            set
            {
                _afterPreMarket1Width = value;
                RaisePropertyChanged(nameof(AfterPreMarket1Width));
            }
        }

        /// <summary>
        /// Becomes true only when the pre-market session splits, and it then shows the second
        /// segment's widths.
        /// </summary>
        public bool IsPreMarket2Visible
        {
            get => _isPreMarket2Visible;
            set
            {
                _isPreMarket2Visible = value;
                RaisePropertyChanged(nameof(IsPreMarket2Visible));
            }
        }

        public GridLength BeforePreMarket2Width
        {
            get => _beforePreMarket2Width;
            set
            {
                _beforePreMarket2Width = value;
                RaisePropertyChanged(nameof(BeforePreMarket2Width));
            }
        }

        public GridLength PreMarket2Width
        {
            get => _preMarket2Width;
            set
            {
                _preMarket2Width = value;
                RaisePropertyChanged(nameof(PreMarket2Width));
            }
        }

        public GridLength AfterPreMarket2Width
        {
            get => _afterPreMarket2Width;
            set
            {
                _afterPreMarket2Width = value;
                RaisePropertyChanged(nameof(AfterPreMarket2Width));
            }
        }

        /// <summary>
        /// Becomes true once the post-close session yields at least one range. It controls the
        /// post-close lines in PropertyNames and PostClosePropertyNames.
        /// </summary>
        public bool IsPostClose1Visible
        {
            get => _isPostClose1Visible;
            set
            {
                _isPostClose1Visible = value;
                RaisePropertyChanged(nameof(IsPostClose1Visible));
            }
        }

        public string PostCloseRange
        {
            get => _postCloseRange;
            set
            {
                _postCloseRange = value;
                RaisePropertyChanged(nameof(PostCloseRange));
            }
        }

        public string PostCloseRangeStar
        {
            get => _postCloseRangeStar;
            set
            {
                _postCloseRangeStar = value;
                RaisePropertyChanged(nameof(PostCloseRangeStar));
            }
        }

        public GridLength BeforePostClose1Width
        {
            get => _beforePostClose1Width;
            set
            {
                _beforePostClose1Width = value;
                RaisePropertyChanged(nameof(BeforePostClose1Width));
            }
        }

        public GridLength PostClose1Width
        {
            get => _postClose1Width;
            set
            {
                _postClose1Width = value;
                RaisePropertyChanged(nameof(PostClose1Width));
            }
        }

        public GridLength AfterPostClose1Width
        {
            get => _afterPostClose1Width;
            set
            {
                _afterPostClose1Width = value;
                RaisePropertyChanged(nameof(AfterPostClose1Width));
            }
        }

        /// <summary>
        /// Becomes true only when the post-close session splits into two or more ranges.
        /// </summary>
        public bool IsPostClose2Visible
        {
            get => _isPostClose2Visible;
            set
            {
                _isPostClose2Visible = value;
                RaisePropertyChanged(nameof(IsPostClose2Visible));
            }
        }

        public GridLength BeforePostClose2Width
        {
            get => _beforePostClose2Width;
            set
            {
                _beforePostClose2Width = value;
                RaisePropertyChanged(nameof(BeforePostClose2Width));
            }
        }

        public GridLength PostClose2Width
        {
            get => _postClose2Width;
            set
            {
                _postClose2Width = value;
                RaisePropertyChanged(nameof(PostClose2Width));
            }
        }

        public GridLength AfterPostClose2Width
        {
            get => _afterPostClose2Width;
            set
            {
                _afterPostClose2Width = value;
                RaisePropertyChanged(nameof(AfterPostClose2Width));
            }
        }

        #endregion

        #endregion

        #region Calculations

        /// <summary>
        /// Gets columns width in GridLength according to ranges
        /// </summary>
        private void CalculateRangesShift()
        {
            // These locals are shared by the three session blocks, and timeRanges is reassigned in
            // each block. Only index 0, index 1 and the last index are read, so a split into three
            // or more ranges shows its outer bounds in the text but only two segments in the grid.
            List<TimeRange> timeRanges;
            double minutesBeforeStart, minutesInRange, minutesAfterEnd;
            string range;

            // Trade Session
            if (Model.MainSession != null)
            {
                // Shifts the session by _utcOffset and splits it into ranges. An empty list leaves
                // every main-session property at its default.
                timeRanges = TimeRange.GetTimeRangesByOffset(Model.MainSession, _utcOffset);

                if (timeRanges.Count > 0)
                {
                    // The text is built before the swap below. It therefore runs from the list's
                    // first start to its last end, no matter which segment is longer.
                    MainSessionRangeStar = range = new TimeRange(timeRanges[0].Start, timeRanges[timeRanges.Count - 1].End).ToString();
                    MainSessionRange = range;

                    if (timeRanges.Count > 1)
                    {
                        // MainSessionRange stays plain, and only the Star text carries the split
                        // marker.
                        MainSessionRangeStar += SplitPeriodSuffix;

                        // Swap order of ranges, if ranges are separated in current timezone
                        if (timeRanges[1].MinutesInRange > timeRanges[0].MinutesInRange)
                            (timeRanges[0], timeRanges[1]) = (timeRanges[1], timeRanges[0]);
                    }

                    // After the swap, index 0 holds a segment at least as long as index 1. Slot 1
                    // therefore shows the larger piece and slot 2 shows the remainder.
                    CalculateMinutesInRange(timeRanges[0], out minutesBeforeStart, out minutesInRange, out minutesAfterEnd);

                    // Star units make the three columns share the row width by minutes. Because
                    // the three weights always add up to TimeRange.MinutesInDay, the session
                    // column takes MinutesInRange / MinutesInDay of the row.
                    BeforeMainSession1Width = new GridLength(minutesBeforeStart, GridUnitType.Star);
                    MainSession1Width = new GridLength(minutesInRange, GridUnitType.Star);
                    AfterMainSession1Width = new GridLength(minutesAfterEnd, GridUnitType.Star);
                }

                // This check runs on the same, possibly swapped, list. Index 1 is the shorter
                // segment, and any ranges after it are not drawn.
                if (timeRanges.Count > 1)
                {
                    IsMainSession2Visible = true;

                    CalculateMinutesInRange(timeRanges[1], out minutesBeforeStart, out minutesInRange, out minutesAfterEnd);

                    BeforeMainSession2Width = new GridLength(minutesBeforeStart, GridUnitType.Star);
                    MainSession2Width = new GridLength(minutesInRange, GridUnitType.Star);
                    AfterMainSession2Width = new GridLength(minutesAfterEnd, GridUnitType.Star);
                }
            }

            // Pre-market Trading
            if (Model.PreMarketTrading != null)
            {
                // Same steps as the main session, except that IsPreMarket1Visible is also set
                // whenever any range exists.
                timeRanges = TimeRange.GetTimeRangesByOffset(Model.PreMarketTrading, _utcOffset);

                if (timeRanges.Count > 0)
                {
                    PreMarketRangeStar = range = new TimeRange(timeRanges[0].Start, timeRanges[timeRanges.Count - 1].End).ToString();
                    PreMarketRange = range;

                    if (timeRanges.Count > 1)
                    {
                        PreMarketRangeStar += SplitPeriodSuffix;

                        // Swap order of ranges, if ranges are separated in current timezone
                        if (timeRanges[1].MinutesInRange > timeRanges[0].MinutesInRange)
                            (timeRanges[0], timeRanges[1]) = (timeRanges[1], timeRanges[0]);
                    }

                    // This flag is set only inside the non-empty branch, so it signals that
                    // PreMarketRange holds text.
                    IsPreMarket1Visible = true;

                    CalculateMinutesInRange(timeRanges[0], out minutesBeforeStart, out minutesInRange, out minutesAfterEnd);

                    BeforePreMarket1Width = new GridLength(minutesBeforeStart, GridUnitType.Star);
                    PreMarket1Width = new GridLength(minutesInRange, GridUnitType.Star);
                    AfterPreMarket1Width = new GridLength(minutesAfterEnd, GridUnitType.Star);
                }

                if (timeRanges.Count > 1)
                {
                    IsPreMarket2Visible = true;

                    CalculateMinutesInRange(timeRanges[1], out minutesBeforeStart, out minutesInRange, out minutesAfterEnd);

                    BeforePreMarket2Width = new GridLength(minutesBeforeStart, GridUnitType.Star);
                    PreMarket2Width = new GridLength(minutesInRange, GridUnitType.Star);
                    AfterPreMarket2Width = new GridLength(minutesAfterEnd, GridUnitType.Star);
                }
            }

            // Post-close trading
            if (Model.PostCloseSession != null)
            {
                // Same steps as the pre-market block, using the post-close fields and flags.
                timeRanges = TimeRange.GetTimeRangesByOffset(Model.PostCloseSession, _utcOffset);

                if (timeRanges.Count > 0)
                {
                    PostCloseRangeStar = range = new TimeRange(timeRanges[0].Start, timeRanges[timeRanges.Count - 1].End).ToString();
                    PostCloseRange = range;

                    if (timeRanges.Count > 1)
                    {
                        PostCloseRangeStar += SplitPeriodSuffix;

                        // Swap order of ranges, if ranges are separated in current timezone
                        if (timeRanges[1].MinutesInRange > timeRanges[0].MinutesInRange)
                            (timeRanges[0], timeRanges[1]) = (timeRanges[1], timeRanges[0]);
                    }

                    IsPostClose1Visible = true;

                    CalculateMinutesInRange(timeRanges[0], out minutesBeforeStart, out minutesInRange, out minutesAfterEnd);

                    BeforePostClose1Width = new GridLength(minutesBeforeStart, GridUnitType.Star);
                    PostClose1Width = new GridLength(minutesInRange, GridUnitType.Star);
                    AfterPostClose1Width = new GridLength(minutesAfterEnd, GridUnitType.Star);
                }

                if (timeRanges.Count > 1)
                {
                    IsPostClose2Visible = true;

                    CalculateMinutesInRange(timeRanges[1], out minutesBeforeStart, out minutesInRange, out minutesAfterEnd);

                    BeforePostClose2Width = new GridLength(minutesBeforeStart, GridUnitType.Star);
                    PostClose2Width = new GridLength(minutesInRange, GridUnitType.Star);
                    AfterPostClose2Width = new GridLength(minutesAfterEnd, GridUnitType.Star);
                }
            }
        }

        /// <summary>
        /// Derives the three column weights of one segment. The after-part is computed as the
        /// remainder, so the weights always add up to TimeRange.MinutesInDay. For example, if
        /// MinutesInDay is 1440, a segment with 570 minutes before it and 390 inside leaves 480
        /// after.
        /// </summary>
        private static void CalculateMinutesInRange(TimeRange range, out double minutesBeforeStart, out double minutesInRange, out double minutesAfterEnd)
        {
            minutesBeforeStart = range.MinutesBeforeStart;
            minutesInRange = range.MinutesInRange;
            minutesAfterEnd = TimeRange.MinutesInDay - minutesBeforeStart - minutesInRange;
        }

        #endregion

        /// <summary>
        /// Gets <see cref="City"/> and <see cref="Country"/> in one row
        /// </summary>
        public string CityCountry
        {
            get
            {
                // Joins the localized names. City "Paris" and country "France" give "Paris,
                // France", a single name on its own is returned as it is, and neither name gives
                // null.
                if (!string.IsNullOrEmpty(City) && !string.IsNullOrEmpty(Country))
                {
                    return $"{City}, {Country}";
                }
                else if (!string.IsNullOrEmpty(City))
                {
                    return City;
                }
                else if (!string.IsNullOrEmpty(Country))
                {
                    return Country;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Builds a new list on every read: an exchange line first, then one line per session with
        /// a localized label and its range text. The list raises no change events itself, so
        /// UpdateLanguage must re-raise this property to refresh it.
        /// </summary>
        public System.Collections.Generic.List<string> PropertyNames
        {
            get
            {
                var _PropertyNames = new System.Collections.Generic.List<string>();

                // With OperatingMic "A" and Stock "B" the line reads "A - B". Otherwise the line
                // holds whichever value is set, and no line is added when both are empty.
                if (!string.IsNullOrEmpty(Model.OperatingMic) && !string.IsNullOrEmpty(Model.Stock))
                {
                    _PropertyNames.Add($"{Model.OperatingMic} - {Model.Stock}");
                }
                else if (!string.IsNullOrEmpty(Model.OperatingMic))
                {
                    _PropertyNames.Add(Model.OperatingMic);
                }
                else if (!string.IsNullOrEmpty(Model.Stock))
                {
                    _PropertyNames.Add(Model.Stock);
                }

                // The trade-session line depends on Model.Schedule, not on MainSession. If
                // MainSession gave no range, MainSessionRange is null, and the interpolation
                // leaves nothing after the colon.
                if (!string.IsNullOrEmpty(Model.Schedule))
                {
                    _PropertyNames.Add($"{LocalizeDictionary.GetLocalizedString("Strings", "tradeSession", null)}: {MainSessionRange}");
                }

                // IsPreMarket1Visible is true only when a pre-market range exists, so this line
                // always has range text to show.
                if (IsPreMarket1Visible)
                {
                    _PropertyNames.Add($"{LocalizeDictionary.GetLocalizedString("Strings", "preMarketTrading", null)}: {PreMarketRange}");
                }

                if (IsPostClose1Visible)
                {
                    _PropertyNames.Add($"{LocalizeDictionary.GetLocalizedString("Strings", "postCloseSession", null)}: {PostCloseRange}");
                }

                return _PropertyNames;
            }
        }

        /// <summary>
        /// Builds the same exchange line as PropertyNames followed only by the pre-market line.
        /// With neither an exchange value nor a pre-market range, the list is empty.
        /// </summary>
        public System.Collections.Generic.List<string> PreMarketPropertyNames
        {
            get
            {
                var _PreMarketPropertyNames = new System.Collections.Generic.List<string>();

                if (!string.IsNullOrEmpty(Model.OperatingMic) && !string.IsNullOrEmpty(Model.Stock))
                {
                    _PreMarketPropertyNames.Add($"{Model.OperatingMic} - {Model.Stock}");
                }
                else if (!string.IsNullOrEmpty(Model.OperatingMic))
                {
                    _PreMarketPropertyNames.Add(Model.OperatingMic);
                }
                else if (!string.IsNullOrEmpty(Model.Stock))
                {
                    _PreMarketPropertyNames.Add(Model.Stock);
                }

                if (IsPreMarket1Visible)
                {
                    _PreMarketPropertyNames.Add($"{LocalizeDictionary.GetLocalizedString("Strings", "preMarketTrading", null)}: {PreMarketRange}");
                }

                return _PreMarketPropertyNames;
            }
        }

        /// <summary>
        /// The post-close counterpart of PreMarketPropertyNames, gated by IsPostClose1Visible.
        /// </summary>
        public System.Collections.Generic.List<string> PostClosePropertyNames
        {
            get
            {
                var _PostClosePropertyNames = new System.Collections.Generic.List<string>();

                if (!string.IsNullOrEmpty(Model.OperatingMic) && !string.IsNullOrEmpty(Model.Stock))
                {
                    _PostClosePropertyNames.Add($"{Model.OperatingMic} - {Model.Stock}");
                }
                else if (!string.IsNullOrEmpty(Model.OperatingMic))
                {
                    _PostClosePropertyNames.Add(Model.OperatingMic);
                }
                else if (!string.IsNullOrEmpty(Model.Stock))
                {
                    _PostClosePropertyNames.Add(Model.Stock);
                }

                if (IsPostClose1Visible)
                {
                    _PostClosePropertyNames.Add($"{LocalizeDictionary.GetLocalizedString("Strings", "postCloseSession", null)}: {PostCloseRange}");
                }

                return _PostClosePropertyNames;
            }
        }

        #region Methods

        /// <summary>
        /// Call this after the UI language changes. These properties read LocalizeDictionary on
        /// every get, so raising them makes bindings fetch the new strings; the range texts and
        /// widths do not depend on the language and are not raised.
        /// </summary>
        public void UpdateLanguage()
        {
            RaisePropertyChanged(nameof(Country));
            RaisePropertyChanged(nameof(City));
            RaisePropertyChanged(nameof(CityCountry));
            RaisePropertyChanged(nameof(PropertyNames));
            RaisePropertyChanged(nameof(PreMarketPropertyNames));
            RaisePropertyChanged(nameof(PostClosePropertyNames));
        }

        #endregion
    }
}
