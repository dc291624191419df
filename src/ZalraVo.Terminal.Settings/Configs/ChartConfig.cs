/*
 * Holds persisted settings for charts and for a world-clock panel, plus a fixed list of exchange
 * cities with their trading sessions. Both config classes are data contracts: their private fields
 * are the serialized state, and public properties wrap those fields, with several of them
 * substituting or clamping a value on read. ChartConfig relies on LoadDefaults to fill fields that
 * loaded data left null, because the MaxBarsInChart setter and the scroll-sensitivity default both
 * index into arrays that LoadDefaults restores. ClockPanelConfig builds its visible city list by
 * filtering GetCities against the hidden city names, which default to a static list matched by
 * City.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Settings.Templates;

namespace ZalraVo.Terminal.Settings.Configs
{
    /// <summary>
    /// Serialized as a data contract, so only members marked DataMember are stored, each under the
    /// Name in its attribute. Those names, not the field names, must stay stable for saved settings
    /// to load.
    /// </summary>
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class ChartConfig : BaseConfig
    {
        /// <summary>
        /// Used for MaxBarsInChart by the constructor and by LoadDefaults. It is one of the entries
        /// of _defaultArMaxBarsInChart, so it already lies inside the setter's clamp range.
        /// </summary>
        private const int _defaultMaxBarsInChart = 50000;
        private const BarPeriod _defaultPeriod = BarPeriod.H1;
        /// <summary>
        /// These choice lists are shared by reference. Every instance built or repaired from these
        /// defaults points at the same array, so writing an element through ArScrollSensitivity or
        /// ArMaxBarsInChart changes it for all of those instances.
        /// </summary>
        private static readonly float[] _defaultArScrollSensitivity = new[] { 1f, 1.5f, 2f, 2.5f, 3f };
        /// <summary>
        /// Must stay in ascending order, because the MaxBarsInChart setter uses the first entry as
        /// the lower bound and the last entry as the upper bound.
        /// </summary>
        private static readonly int[] _defaultArMaxBarsInChart = new[] { 2000, 5000, 20000, 50000, 100000, 250000 };

        public const int MaxIndicatorWindowsCount = 5;

        /// <summary>
        /// Nullable so that a value missing from loaded data can be told apart from a real one and
        /// then filled by LoadDefaults.
        /// </summary>
        [DataMember(Name = "ScreenShotSize")]
        private Size? _screenShotSize;

        [DataMember(Name = "ArScrollSensitivity")]
        private float[] _arScrollSensitivity;

        /// <summary>
        /// The constructor and LoadDefaults start this at the first entry of the choice array,
        /// which is 1f with the defaults.
        /// </summary>
        [DataMember(Name = "ScrollSensitivity")]
        private float? _scrollSensitivity;

        [DataMember(Name = "ColorPrint")]
        private bool? _colorPrint;

        [DataMember(Name = "PrinterName")]
        private string _printerName;

        [DataMember(Name = "PageSettingsLandscape")]
        private bool? _pageSettingsLandscape;

        /// <summary>
        /// A plain enum with no null state. The constructor sets Bid, and LoadDefaults leaves a
        /// loaded value as it is.
        /// </summary>
        [DataMember(Name = "PriceTypeBar")]
        private PriceType _priceTypeBar;
        [DataMember(Name = "ChartPropertiesActiveTabId")]
        private int _chartPropertiesActiveTabId;

        [DataMember(Name = "DefaultTemplate")]
        private ChartTemplate _defaultTemplate;

        /// <summary>
        /// Options from which the bar limit is chosen. MaxBarsInChart clamps writes into the range
        /// spanned by the first and last entries.
        /// </summary>
        [DataMember(Name = "ArMaxBarsInChart")]
        private int[] _arMaxBarsInChart;

        [DataMember(Name = "MaxBarsInChart")]
        private int? _maxBarsInChart;

        /// <summary>
        /// Read through StartStepOfInitialDataRequest, which limits the result to 1 through 3
        /// without changing the stored value.
        /// </summary>
        [DataMember(Name = "StartStepOfInitialDataRequest")]
        private int? _startStepOfInitialDataRequest;
        
        [DataMember(Name = "SaveDeletedChartsToReopen")]
        private bool? _saveDeletedChartsToReopen;


      
        /// <summary>
        /// These wrappers pass nullable fields through unchanged, so a reader sees null when
        /// LoadDefaults has not run on loaded data.
        /// </summary>
        public Size? ScreenShotSize { get { return _screenShotSize; } set { _screenShotSize = value; } }
        public float[] ArScrollSensitivity { get { return _arScrollSensitivity; } set { _arScrollSensitivity = value; } }
        public float? ScrollSensitivity { get { return _scrollSensitivity; } set { _scrollSensitivity = value; } }
        public bool? ColorPrint { get { return _colorPrint; } set { _colorPrint = value; } }
        public string PrinterName { get { return _printerName; } set { _printerName = value; } }
        public bool? PageSettingsLandscape { get { return _pageSettingsLandscape; } set { _pageSettingsLandscape = value; } }
        public PriceType PriceTypeBar { get { return _priceTypeBar; } set { _priceTypeBar = value; } }
        public int ChartPropertiesActiveTabId { get { return _chartPropertiesActiveTabId; } set { _chartPropertiesActiveTabId = value; } }
        /// <summary>
        /// Read-only, so the template is created by the constructor or by LoadDefaults and is then
        /// changed in place rather than replaced.
        /// </summary>
        public ChartTemplate DefaultTemplate
        {
            get
            {
                return _defaultTemplate;
            }
        }

        public int[] ArMaxBarsInChart { get { return _arMaxBarsInChart; } set { _arMaxBarsInChart = value; } }

        /// <summary>
        /// The getter and setter apply different limits. Reads raise a missing or small value to
        /// 10, while writes clamp to the range of ArMaxBarsInChart.
        /// </summary>
        public int MaxBarsInChart
        {
            get
            {
                // A missing value, or one below 10, is written back as 10, so the field itself is
                // corrected on first read. For example, a stored 3 reads as 10 and stays 10.
                if(!_maxBarsInChart.HasValue || _maxBarsInChart < 10)
                    _maxBarsInChart = 10;

                return _maxBarsInChart.Value;
            }
            set
            {
                int maxBarsCount = value;
                // Clamps into the first and last entries of ArMaxBarsInChart without snapping to
                // an entry. With the defaults, 100 becomes 2000, 300000 becomes 250000 and 7000
                // stays 7000. A null or empty array makes these lookups throw, so the array must
                // be set first.
                maxBarsCount = Math.Max(maxBarsCount, ArMaxBarsInChart[0]);
                maxBarsCount = Math.Min(maxBarsCount, ArMaxBarsInChart[ArMaxBarsInChart.Length-1]);
                _maxBarsInChart = maxBarsCount;
            }
        }
        
        /// <summary>
        /// Defaults to true, and the getter stores that default in the field the first time it
        /// finds the value missing.
        /// </summary>
        public bool SaveDeletedChartsToReopen
        {
            get
            {
                if(!_saveDeletedChartsToReopen.HasValue)
                    _saveDeletedChartsToReopen = true;

                return _saveDeletedChartsToReopen.Value;
            }
            set { _saveDeletedChartsToReopen = value; }
        }

        /// <summary>
        /// Has no setter, so the value can only come from the constructor, from LoadDefaults or
        /// from loaded data.
        /// </summary>
        public int StartStepOfInitialDataRequest
        {
            get
            {
                // Clamps to 1 through 3 on read only. Null or 0 gives 1, 5 gives 3, and 2 stays 2.
                if(!_startStepOfInitialDataRequest.HasValue || _startStepOfInitialDataRequest < 1)
                    return 1;
				  
                if(_startStepOfInitialDataRequest > 3)
                    return 3;

                return _startStepOfInitialDataRequest.Value;
            }
        }

        /// <summary>
        /// Sets every default directly. DataContractSerializer does not run constructors, so loaded
        /// instances get their defaults from LoadDefaults instead.
        /// </summary>
        public ChartConfig()
        {
            _screenShotSize = new Size(800, 600);
            _arScrollSensitivity = _defaultArScrollSensitivity;
            // Reads from the array assigned on the line above, so these two lines must stay in
            // this order.
            _scrollSensitivity = _arScrollSensitivity[0];
            _colorPrint = false;
            _printerName = String.Empty;
            _pageSettingsLandscape = false;
            _arMaxBarsInChart = _defaultArMaxBarsInChart;
            _maxBarsInChart = _defaultMaxBarsInChart;
            _defaultTemplate = new ChartTemplate(false);
            _startStepOfInitialDataRequest = 1;
            _priceTypeBar = PriceType.Bid;
            _saveDeletedChartsToReopen = true;
        }

        /// <summary>
        /// Fills only what is missing after loading and keeps stored values. It does not clamp, so
        /// an out-of-range MaxBarsInChart stays stored until the getter or setter adjusts it.
        /// </summary>
        internal override void LoadDefaults()
        {
            if (!_screenShotSize.HasValue) _screenShotSize = new Size(800, 600);
            // Restores the shared default array only when none was loaded. A loaded array is kept
            // even if its entries differ from the defaults.
            if (_arScrollSensitivity == null) _arScrollSensitivity = _defaultArScrollSensitivity;
            // Runs after the array is restored on the line above, so index 0 exists when the
            // defaults are in use.
            if (!_scrollSensitivity.HasValue) _scrollSensitivity = _arScrollSensitivity[0];
            if (!_colorPrint.HasValue) _colorPrint = false;
            if (!_pageSettingsLandscape.HasValue) _pageSettingsLandscape = false;
            if (_arMaxBarsInChart == null) _arMaxBarsInChart = _defaultArMaxBarsInChart;
            if (!_maxBarsInChart.HasValue) _maxBarsInChart = _defaultMaxBarsInChart;

            // A missing template is rebuilt whole. An existing template is patched part by part,
            // so its stored colour scheme, indicators and objects are kept while only null
            // sub-objects are replaced.
            if (_defaultTemplate == null)
                _defaultTemplate = new ChartTemplate(false);
            else
            {
                if(_defaultTemplate.ColorScheme==null)
                    _defaultTemplate.ColorScheme = new ChartColorScheme();

                if (_defaultTemplate.IndicatorWindows == null)
                    _defaultTemplate.IndicatorWindows = new IndicatorWindows();

                if (_defaultTemplate.Indicators == null)
                    _defaultTemplate.Indicators = new Templates.Indicators();

                if (_defaultTemplate.Objects == null)
                    _defaultTemplate.Objects = new Templates.ShapeTemplates.BaseShapeTemplates();

                if (_defaultTemplate.Histogram == null)
                    _defaultTemplate.Histogram = new ChartHistogram();
            }

            // Only null is replaced here. A loaded value outside 1 through 3 is left for the
            // StartStepOfInitialDataRequest getter to clamp.
            if(!_startStepOfInitialDataRequest.HasValue)
                _startStepOfInitialDataRequest = 1;

            if (!_saveDeletedChartsToReopen.HasValue)
                _saveDeletedChartsToReopen = true;
        }
    }

    /// <summary>
    /// Data contract for the clock panel. The empty constructor leaves every field at its type
    /// default, and the getters below turn those defaults into usable values on first read.
    /// </summary>
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class ClockPanelConfig : UIControlConfig
    {
        [DataMember(Name = "HiddenCities")]
        private string[] _hiddenCities;
        
        [DataMember(Name = "ClockTableDialogWidth")]
        private double _clockTableDialogWidth;

        [DataMember(Name = "ClockTableDialogHeight")]
        private double _clockTableDialogHeight;

        [DataMember(Name = "ClockTableDialogLeft")]
        private double? _clockTableDialogLeft;
        
        [DataMember(Name = "ClockTableDialogTop")]
        private double? _clockTableDialogTop;
        
        [DataMember(Name = "IsShowSelectedOnlyInClockTable")]
        private bool? _isShowSelectedOnlyInClockTable;
        
        [DataMember(Name = "TimeKindSelectedIndex")]
        private int? _timeKindSelectedIndex;


        public ClockPanelConfig() { }

        /// <summary>
        /// Returns a copy, because the getter converts the stored array with ToList. Editing the
        /// returned list has no effect until it is assigned back. A field that was never set starts
        /// from a copy of _defaultHiddenCities.
        /// </summary>
        public List<string> HiddenCities { get { if (_hiddenCities == null) _hiddenCities = _defaultHiddenCities.ToArray(); return _hiddenCities.ToList(); } set { _hiddenCities = value.ToArray(); } }
        
        /// <summary>
        /// Rebuilt on each read in GetCities order, dropping any city whose name appears in the
        /// hidden list held by Config.Instance.ClockPanelConfig. With the default hidden list, 6 of
        /// the 22 entries remain: Tokyo, HongKong, Frankfurt, London, Moscow and NewYork.
        /// </summary>
        public List<string> VisibleCities
        {
            get  {var visibleCities = new List<string>();
                // GetCities builds a new list on each call, and each HiddenCities read makes a
                // fresh copy, so the filter always works on snapshots.
                foreach (var city in GetCities())
                    if(Config.Instance.ClockPanelConfig.HiddenCities.Any(s => s==city.City))
                        continue;
                        else visibleCities.Add(city.City);
                return visibleCities;
            }
        }

        public double ClockTableDialogWidth
        {
            get
            {
                // Values below the minimum, including the 0 of a field that was never set, are
                // replaced and the replacement is stored. With a minimum and default of 800, a
                // width of 500 becomes 800.
                if (this._clockTableDialogWidth < ClockTableDialogMintWidth) this._clockTableDialogWidth = ClockTableDialogDefaultWidth;

                return this._clockTableDialogWidth;
            }
            set
            {
                this._clockTableDialogWidth = value;
            }
        }

        public double ClockTableDialogHeight
        {
            get
            {
                // Height uses a minimum lower than its default, so 150 becomes 600 while 300 is
                // kept.
                if (this._clockTableDialogHeight < ClockTableDialogMintHeight) this._clockTableDialogHeight = ClockTableDialogDefaultHeight;

                return this._clockTableDialogHeight;
            }
            set
            {
                this._clockTableDialogHeight = value;
            }
        }

        /// <summary>
        /// Left and Top have no default and are returned unchanged, so callers get null until a
        /// position is stored.
        /// </summary>
        public double? ClockTableDialogLeft
        {
            get
            {
                return this._clockTableDialogLeft;}
            set { this._clockTableDialogLeft = value; }
        }

        public double? ClockTableDialogTop
        {
            get { return this._clockTableDialogTop; }
            set { this._clockTableDialogTop = value; }
        }

        /// <summary>
        /// A missing value reads as false, and that false is stored back in the field.
        /// </summary>
        public bool IsShowSelectedOnlyInClockTable
        {
            get
            {
                if(!_isShowSelectedOnlyInClockTable.HasValue)
                    _isShowSelectedOnlyInClockTable = false;

                return _isShowSelectedOnlyInClockTable.Value;
            }
            set { _isShowSelectedOnlyInClockTable = value; }
        }

        public int TimeKindSelectedIndex
        {
            get
            {
                // The valid range runs from the smallest to the largest numeric value of
                // TradeTimeKind. A missing value, or one outside that range, is reset to 0 and
                // stored. The check needs only that the value lies between those two values, not
                // that it is a declared member.
                if (!_timeKindSelectedIndex.HasValue || _timeKindSelectedIndex > Enum.GetValues(typeof(TradeTimeKind)).Cast<int>().Max() || _timeKindSelectedIndex < Enum.GetValues(typeof(TradeTimeKind)).Cast<int>().Min())
                    _timeKindSelectedIndex = 0;

                return _timeKindSelectedIndex.Value;
            }
            set { _timeKindSelectedIndex = value; }
        }

        /// <summary>
        /// These keys serve both as the City names of the pseudo entries in GetCities and as
        /// entries of the default hidden list.
        /// </summary>
        public static string ServerTimeZoneKey = "Server";
        public static string LocalTimeZoneKey = "Local";
        public static string UtcTimeZoneKey = "UTC";

        /// <summary>
        /// Static field initializers run in source order, so the three keys above are already set
        /// when this list is built. Moving this list above them would put nulls in it.
        /// </summary>
        private static List<string> _defaultHiddenCities = new List<string>()
        {
            "Sydney",
            "Seoul",
            "Shanghai",
            "Singapore",
            "Mumbai",
            "Dubai",
            "Riyadh",
            "Johannesburg",
            "Zurich",
            "Amsterdam",
            UtcTimeZoneKey,
            "SaoPaulo",
            "Toronto",
            "Chicago",
            LocalTimeZoneKey,
            ServerTimeZoneKey
        };

        /// <summary>
        /// The width minimum and default are equal, so any width that is too small resets to
        /// exactly the minimum.
        /// </summary>
        public static double ClockTableDialogDefaultWidth = 800;
        public static double ClockTableDialogMintWidth = 800;
        private static double ClockTableDialogDefaultHeight = 600;
        public static double ClockTableDialogMintHeight = 200;
        
        /// <summary>
        /// Creates a new list and new entries on every call, so callers may change the result
        /// freely. The entry order here is the order VisibleCities returns.
        /// </summary>
        public static List<CityTimeZone> GetCities()
        {
            // Exchange entries carry a Schedule text with matching TimeRange values, but some omit
            // PreMarketTrading or PostCloseSession. The UTC, Local and Server pseudo entries set
            // none of the three ranges. Their TimeZone comes from TimeZoneInfo.StandardName, read
            // when this method runs.
            return new List<CityTimeZone>
            {
                new CityTimeZone
                {
                    // Times are TimeSpans from midnight, and some ranges end at 24:00, which is a
                    // TimeSpan of one whole day. The NewYork and Chicago post-close ranges end at
                    // 1:00, before their 21:00 start, so code reading a TimeRange has to handle a
                    // range that wraps past midnight.
                    Country = "Australia",
                    City = "Sydney",
                    Stock = "Australian Stock Exchange",
                    OperatingMic = "XASX", Schedule = "00:00 - 06:00", MainSession = new TimeRange(new TimeSpan(0), new TimeSpan(6, 0, 0)),
                    PreMarketTrading = new TimeRange(new TimeSpan(21, 0, 0), new TimeSpan(24, 0, 0)),
                    PostCloseSession = new TimeRange(new TimeSpan(6, 12, 0), new TimeSpan(8, 50, 0)), TimeZone = "AUS Eastern Standard Time",
                    FlagId = "flag_aud_48x28r", Color1 = Color.FromRgb(48, 166, 219)
                },
                new CityTimeZone { Country = "Japan",
                    City = "Tokyo",
                    Stock = "Tokyo Stock Exchange",
                    OperatingMic = "XJP",
                    Schedule = "00:00 - 06:00",
                    MainSession = new TimeRange(new TimeSpan(0), new TimeSpan(6, 0, 0)),
                    TimeZone = "Tokyo Standard Time",
                    FlagId = "flag_jpy_48x28r",
                    Color1 = Color.FromRgb(225, 88, 21)
                },
                new CityTimeZone
                {
                    Country = "SouthKorea",
                    City = "Seoul",
                    Stock = "Korea Exchange",
                    OperatingMic = "XKOS",
                    Schedule = "00:00 - 06:30",
                    MainSession = new TimeRange(new TimeSpan(0), new TimeSpan(6, 30, 0)),
                    PreMarketTrading = new TimeRange(new TimeSpan(23, 0, 0), new TimeSpan(24, 0, 0)),
                    PostCloseSession = new TimeRange(new TimeSpan(6, 40, 0), new TimeSpan(9, 0, 0)),
                    TimeZone = "Korea Standard Time",
                    FlagId = "flag_krw_48x28r",
                    Color1 = Color.FromRgb(0, 180, 214)
                },
                new CityTimeZone { Country = "Singapore",
                    City = "Singapore",
                    Stock = "Singapore Exchange",
                    OperatingMic = "XSES",
                    Schedule = "01:00 - 09:00",
                    MainSession = new TimeRange(new TimeSpan(1, 0, 0), new TimeSpan(9, 0, 0)),
                    PostCloseSession = new TimeRange(new TimeSpan(9, 6, 0), new TimeSpan(9, 16, 0)),
                    TimeZone = "Singapore Standard Time",
                    FlagId = "flag_sgd_48x28r",
                    Color1 = Color.FromRgb(185, 219, 88)
                },
                new CityTimeZone
                {
                    Country = "China",
                    City = "Shanghai",
                    Stock = "Shanghai Stock Exchange/China Financial Futures Exchange",
                    OperatingMic = "XSHG",
                    Schedule = "01:30 - 7:00",
                    MainSession = new TimeRange(new TimeSpan(1, 30, 0), new TimeSpan(7, 0, 0)),
                    PreMarketTrading = new TimeRange(new TimeSpan(1,15,0), new TimeSpan(1,25,0)),
                    PostCloseSession = new TimeRange(new TimeSpan(7, 0, 0), new TimeSpan(7,30,0)),
                    TimeZone = "China Standard Time",
                    FlagId = "flag_cnh_48x28r",
                    Color1 = Color.FromRgb(208, 82, 82)
                },
                new CityTimeZone
                {
                    Country = "China",
                    City = "HongKong",
                    Stock = "Hong Kong Stock Exchange",
                    OperatingMic = "XHKG",
                    Schedule = "01:30 - *08:00 / 08:08 - 08:10",
                    MainSession = new TimeRange(new TimeSpan(1, 30, 0), new TimeSpan(8, 10, 0)),
                    PreMarketTrading = new TimeRange(new TimeSpan(1,0,0), new TimeSpan(1,30,0)),
                    TimeZone = "China Standard Time",
                    FlagId = "flag_hkd_48x28r",
                    Color1 = Color.FromRgb(94, 151, 188)
                },
                new CityTimeZone
                {
                    Country = "India",
                    City = "Mumbai",
                    Stock = "National Stock Exchange of India",
                    OperatingMic = "XNSE",
                    Schedule = "03:45 - 10:00",
                    MainSession = new TimeRange(new TimeSpan(3, 45, 0), new TimeSpan(10, 0, 0)),
                    TimeZone = "India Standard Time",
                    FlagId = "flag_inr_48x28r",
                    Color1 = Color.FromRgb(242, 185, 39)
                },
                new CityTimeZone
                {
                    Country = "UnitedArabEmirates",
                    City = "Dubai",
                    Stock = "Dubai Financial Market",
                    OperatingMic = "XDFM",
                    Schedule = "06:00 - 9:45",
                    MainSession = new TimeRange(new TimeSpan(6, 0, 0), new TimeSpan(9, 45, 0)),
                    PreMarketTrading = new TimeRange(new TimeSpan(5, 30, 0), new TimeSpan(6, 0, 0)),
                    PostCloseSession = new TimeRange(new TimeSpan(9,55,0), new TimeSpan(10, 0, 0)),
                    TimeZone = "Arabian Standard Time",
                    FlagId = "flag_aed_48x28r",
                    Color1 = Color.FromRgb(148, 184, 255)
                },
                new CityTimeZone
                {
                    Country = "SaudiArabia",
                    City = "Riyadh",
                    Stock = "Tadawul",
                    OperatingMic = "TASI",
                    Schedule = "07:00 - 12:00",
                    MainSession = new TimeRange(new TimeSpan(7, 0, 0), new TimeSpan(12, 0, 0)),
                    TimeZone = "Arab Standard Time",
                    FlagId = "flag_sar_48x28r",
                    Color1 = Color.FromRgb(94, 151, 188)
                },
                new CityTimeZone
                {
                    Country = "SouthAfrica",
                    City = "Johannesburg",
                    Stock = "JSE Limited",
                    OperatingMic = "JSE",
                    Schedule = "07:00 - 15:00",
                    MainSession = new TimeRange(new TimeSpan(7, 0, 0), new TimeSpan(15, 0, 0)),
                    TimeZone = "South Africa Standard Time",
                    FlagId = "flag_zar_48x28r",
                    Color1 = Color.FromRgb(216, 229, 235)
                },
                new CityTimeZone
                {
                    Country = "GermanyEU",
                    City = "Frankfurt",
                    Stock = "Frankfurt Stock Exchange",
                    OperatingMic = "XFRA",
                    Schedule = "07:00 - 21:00",
                    MainSession = new TimeRange(new TimeSpan(7, 0, 0), new TimeSpan(21, 0, 0)),
                    TimeZone = "Central Europe Standard Time",
                    FlagId = "flag_de_48x28r",
                    Color1 = Color.FromRgb(159, 185, 30)
                },
                new CityTimeZone
                {
                    Country = "Switzerland",
                    City = "Zurich",
                    Stock = "SIX Swiss Exchange/BX Swiss",
                    OperatingMic = "XSWX/XBRN",
                    Schedule = "08:00 - 16:30",
                    MainSession = new TimeRange(new TimeSpan(8, 0, 0), new TimeSpan(16, 30, 0)),
                    PostCloseSession = new TimeRange(new TimeSpan(17, 15, 0), new TimeSpan(21, 0, 0)),
                    TimeZone = "Central Europe Standard Time",
                    FlagId = "flag_chf_48x28r",
                    Color1 = Color.FromRgb(255, 91, 70)
                },
                new CityTimeZone
                {
                    Country = "NetherlandsEU",
                    City = "Amsterdam",
                    Stock = "Euronext NV",
                    OperatingMic = "XAMS",
                    Schedule = "08:00 - 16:30",
                    MainSession = new TimeRange(new TimeSpan(8, 0, 0), new TimeSpan(16, 30, 0)),
                    PostCloseSession = new TimeRange(new TimeSpan(16, 34, 0), new TimeSpan(16,40,0)),
                    TimeZone = "W. Europe Standard Time",
                    FlagId = "flag_nl_48x28r",
                    Color1 = Color.FromRgb(14, 196, 169)
                },
                new CityTimeZone
                {
                    Country = "England",
                    City = "London",
                    Stock = "London Stock Exchange/London Metal Exchange",
                    OperatingMic = "XLON/XLME",
                    Schedule = "08:00 - 17:00",
                    MainSession = new TimeRange(new TimeSpan(8, 0, 0), new TimeSpan(17, 0, 0)),
                    PreMarketTrading = new TimeRange(new TimeSpan(5,5,0), new TimeSpan(7,50,0)),
                    PostCloseSession = new TimeRange(new TimeSpan(17, 0, 0), new TimeSpan(17,15,0)),
                    TimeZone = "GMT Standard Time",
                    FlagId = "flag_gbp_48x28r",
                    Color1 = Color.FromRgb(151, 151, 151)
                },
                new CityTimeZone
                {
                    Country = "Russia",
                    City = "Moscow",
                    Stock = "Moscow Exchange/Moscow Energy Exchange",
                    OperatingMic = "MOEX/RPDX",
                    Schedule = "09:50 - 19:00",
                    MainSession = new TimeRange(new TimeSpan(9, 50, 0), new TimeSpan(19, 0, 0)),
                    PreMarketTrading = new TimeRange(new TimeSpan(7, 0, 0), new TimeSpan(9,50,0)),
                    PostCloseSession = new TimeRange(new TimeSpan(19, 0, 0), new TimeSpan(23,50,0)),
                    TimeZone = "Russian Standard Time",
                    FlagId = "flag_rub_48x28r",
                    Color1 = Color.FromRgb(243, 82, 2)
                },
                new CityTimeZone {Country = "", City = UtcTimeZoneKey, Stock = "", OperatingMic = "", Schedule = "", TimeZone = TimeZoneInfo.Utc.StandardName},
                new CityTimeZone
                {
                    Country = "Brazil",
                    City = "SaoPaulo",
                    Stock = "B3",
                    OperatingMic = "BVMF",
                    Schedule = "12:00 - 21:00",
                    MainSession = new TimeRange(new TimeSpan(12, 0, 0), new TimeSpan(21, 0, 0)),
                    PostCloseSession = new TimeRange(new TimeSpan(21, 30, 0), new TimeSpan(22, 0, 0)),
                    TimeZone = "E. South America Standard Time",
                    FlagId = "flag_brl_48x28r",
                    Color1 = Color.FromRgb(69, 155, 47)
                },
                new CityTimeZone
                {
                    Country = "UnitedStates",
                    City = "NewYork",
                    Stock = "ICE/AMEX/NASDAQ/NYSE",
                    OperatingMic = "XNYS/XNAS",
                    Schedule = "24 hours / 14:30 - 21:00 / 14:30 - 21:00",
                    MainSession = new TimeRange(new TimeSpan(14, 30, 0), new TimeSpan(21, 0, 0)),
                    PreMarketTrading = new TimeRange(new TimeSpan(9,0,0), new TimeSpan(14,30,0)),
                    PostCloseSession = new TimeRange(new TimeSpan(21,0,0), new TimeSpan(1, 0, 0)),
                    TimeZone = "Eastern Standard Time",
                    FlagId = "flag_usd_48x28r",
                    Color1 = Color.FromRgb(88, 188, 249)
                },
                new CityTimeZone
                {
                    Country = "Canada",
                    City = "Toronto",
                    Stock = "TMX",
                    OperatingMic = "XTSE",
                    Schedule = "14:30 - 21:00",
                    MainSession = new TimeRange(new TimeSpan(14, 30, 0), new TimeSpan(21, 0, 0)),
                    PostCloseSession = new TimeRange(new TimeSpan(21, 15, 0), new TimeSpan(22, 0, 0)),
                    TimeZone = "Eastern Standard Time",
                    FlagId = "flag_cad_48x28r",
                    Color1 = Color.FromRgb(88,136,229)
                },
                new CityTimeZone
                {
                    Country = "UnitedStates",
                    City = "Chicago",
                    Stock = "CHX/CME Group/CBOE",
                    OperatingMic = "XCME",
                    Schedule = "14:30-21:00",
                    MainSession = new TimeRange(new TimeSpan(14, 30, 0), new TimeSpan(21, 0, 0)),
                    PreMarketTrading = new TimeRange(new TimeSpan(13, 30, 0), new TimeSpan(14, 30, 0)),
                    PostCloseSession = new TimeRange(new TimeSpan(21, 0, 0), new TimeSpan(1, 0, 0)),
                    TimeZone = "Central Standard Time",
                    FlagId = "flag_usd_48x28r",
                    Color1 = Color.FromRgb(68, 232, 234)
                },
                new CityTimeZone {Country = "", City = LocalTimeZoneKey, Stock = "", OperatingMic = "", Schedule = "",  TimeZone = TimeZoneInfo.Local.StandardName},
                new CityTimeZone {Country = "", City = ServerTimeZoneKey, Stock = "", OperatingMic = "", Schedule = "", TimeZone = TimeZoneInfo.Utc.StandardName}
            };
        }
    }

    /// <summary>
    /// Plain data record for one clock panel entry with no behaviour. City is the value matched
    /// against the hidden city names.
    /// </summary>
    public class CityTimeZone
    {
        public string Country { get; set; }
        public string City { get; set; }
        public string Stock { get; set; }
        public string OperatingMic { get; set; }

        public string Schedule { get; set; }
        /// <summary>
        /// Any of the three session ranges may be left unset, and the pseudo time zone entries set
        /// none of them.
        /// </summary>
        public TimeRange MainSession { get; set; }
        public TimeRange PreMarketTrading { get; set; }
        public TimeRange PostCloseSession { get; set; }
        /// <summary>
        /// Holds either a fixed Windows time zone name or, for the UTC, Local and Server entries, a
        /// StandardName taken from TimeZoneInfo.
        /// </summary>
        public string TimeZone { get; set; }
        public string FlagId { get; set; }
        public Color Color1 { get; set; }
    }
}
