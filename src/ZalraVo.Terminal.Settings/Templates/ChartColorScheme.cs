/*
 * Holds a serializable set of chart colors. Each color is stored as a hexadecimal ARGB string and
 * exposed two ways: raw through string properties, and parsed through WPF Color properties. A
 * Color getter parses the stored string; when the string is missing or cannot be parsed, it uses
 * the field of the same name in the GreenAndRed preset. Color setters write the string back
 * through ColorToArgbStr. Static presets are built with those setters, and the ColorSchemes array
 * lists six of them for lookup by name or by color content. Clone fills empty fields from
 * GreenAndRed, and Equals compares colors but never names.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Media;

namespace ZalraVo.Terminal.Settings.Templates
{
    /// <summary>
    /// Serialization goes through the private fields below, not the properties. The contract
    /// namespace and each DataMember Name form the stored format, so renaming one leaves that field
    /// null when older data loads, and its Color getter then returns GreenAndRed's color.
    /// </summary>
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class ChartColorScheme : ICloneable, IEquatable<ChartColorScheme>
    {
        /// <summary>
        /// Display name only. Equals ignores it, so two schemes with different names but the same
        /// colors compare equal.
        /// </summary>
        [DataMember(Name = "Name")]
        private string _name;

        /// <summary>
        /// Each color field holds a hex ARGB string such as FF800000 (alpha FF, red 80, green 00,
        /// blue 00). Null means unset, which the Color getters and Clone replace with GreenAndRed's
        /// value.
        /// </summary>
        [DataMember(Name = "Background")]
        private string _background;

        [DataMember(Name = "Foreground")]
        private string _foreground;

        [DataMember(Name = "GridLine")]
        private string _gridLine;

        [DataMember(Name = "AxisBackground")]
        private string _axisBackground;

        [DataMember(Name = "AxisForeground")]
        private string _axisForeground;

        [DataMember(Name = "GridBorder")]
        private string _gridBorder;

        [DataMember(Name = "BarUp")]
        private string _barUp;

        [DataMember(Name = "BarDown")]
        private string _barDown;

        [DataMember(Name = "HiLow")]
        private string _hiLow;

        [DataMember(Name = "BullCandle")]
        private string _bullCandle;

        [DataMember(Name = "BearCandle")]
        private string _bearCandle;

        [DataMember(Name = "LineChart")]
        private string _lineChart;

        [DataMember(Name = "AskLineChart")]
        private string _askLineChart;

        /// <summary>
        /// Area and the two volume fields below are the only colors that Equals lets be null on
        /// either side without a mismatch.
        /// </summary>
        [DataMember(Name = "Area")]
        private string _area;

        [DataMember(Name = "BuyVolumes")]
        private string _buyVolumes;

        [DataMember(Name = "SellVolumes")]
        private string _sellVolumes;

        [DataMember(Name = "BidLine")]
        private string _bidLine;

        [DataMember(Name = "AskLine")]
        private string _askLine;

        [DataMember(Name = "LastAskLine")]
        private string _lastAskLine;

        [DataMember(Name = "LastBidLine")]
        private string _lastBidLine;

        [DataMember(Name = "StopLevels")]
        private string _stopLevels;

        [DataMember(Name = "LimitLevels")]
        private string _limitLevels;

        [DataMember(Name = "MarketLevels")]
        private string _marketLevels;

        /// <summary>
        /// The string properties read and write the raw field with no validation, so any text can
        /// be stored. A value that is not valid hex only shows up later, as the fallback color from
        /// the matching Color getter.
        /// </summary>
        public string Name { get { return _name; } set { _name = value; } }
        public string Background { get { return _background; } set { _background = value; } }
        public string Foreground { get { return _foreground; } set { _foreground = value; } }
        public string GridLine { get { return _gridLine; } set { _gridLine = value; } }
        public string AxisBackground { get { return _axisBackground; } set { _axisBackground = value; } }
        public string AxisForeground { get { return _axisForeground; } set { _axisForeground = value; } }
        public string GridBorder { get { return _gridBorder; } set { _gridBorder = value; } }
        public string BarUp { get { return _barUp; } set { _barUp = value; } }
        public string BarDown { get { return _barDown; } set { _barDown = value; } }
        public string HiLow { get { return _hiLow; } set { _hiLow = value; } }
        public string BullCandle { get { return _bullCandle; } set { _bullCandle = value; } }
        public string BearCandle { get { return _bearCandle; } set { _bearCandle = value; } }
        public string LineChart { get { return _lineChart; } set { _lineChart = value; } }
        public string AskLineChart { get { return _askLineChart; } set { _askLineChart = value; } }
        public string Area { get { return _area; } set { _area = value; } }
        public string BuyVolumes { get { return _buyVolumes; } set { _buyVolumes = value; } }
        public string SellVolumes { get { return _sellVolumes; } set { _sellVolumes = value; } }
        public string BidLine { get { return _bidLine; } set { _bidLine = value; } }
        public string AskLine { get { return _askLine; } set { _askLine = value; } }
        public string LastAskLine { get { return _lastAskLine; } set { _lastAskLine = value; } }
        public string LastBidLine { get { return _lastBidLine; } set { _lastBidLine = value; } }
        public string StopLevels { get { return _stopLevels; } set { _stopLevels = value; } }
        public string LimitLevels { get { return _limitLevels; } set { _limitLevels = value; } }
        public string MarketLevels { get { return _marketLevels; } set { _marketLevels = value; } }

        /// <summary>
        /// The getter returns GreenAndRed's background when the stored string is null or does not
        /// parse. That fallback dereferences GreenAndRed, so it throws NullReferenceException if it
        /// runs during static initialization before GreenAndRed is assigned. The setter stores, for
        /// example, Color.FromArgb(255, 68, 68, 68) as FF444444.
        /// </summary>
        public Color BackgroundColor { get { return ArgbStrToColor(_background)??ArgbStrToColor(GreenAndRed._background).Value; } set { _background = ColorToArgbStr(value); } }
        /// <summary>
        /// Every Color property from here down follows the same pattern as BackgroundColor. The
        /// getter parses its own field and falls back to GreenAndRed's field of the same name; the
        /// setter stores ColorToArgbStr output.
        /// </summary>
        public Color ForegroundColor { get { return ArgbStrToColor(_foreground) ?? ArgbStrToColor(GreenAndRed._foreground).Value; } set { _foreground = ColorToArgbStr(value); } }
        public Color GridLineColor { get { return ArgbStrToColor(_gridLine) ?? ArgbStrToColor(GreenAndRed._gridLine).Value; } set { _gridLine = ColorToArgbStr(value); } }
        public Color AxisBackgroundColor { get { return ArgbStrToColor(_axisBackground) ?? ArgbStrToColor(GreenAndRed._axisBackground).Value; } set { _axisBackground = ColorToArgbStr(value); } }
        public Color AxisForegroundColor { get { return ArgbStrToColor(_axisForeground) ?? ArgbStrToColor(GreenAndRed._axisForeground).Value; } set { _axisForeground = ColorToArgbStr(value); } }
        public Color GridBorderColor { get { return ArgbStrToColor(_gridBorder) ?? ArgbStrToColor(GreenAndRed._gridBorder).Value; } set { _gridBorder = ColorToArgbStr(value); } }
        public Color BarUpColor { get { return ArgbStrToColor(_barUp) ?? ArgbStrToColor(GreenAndRed._barUp).Value; } set { _barUp = ColorToArgbStr(value); } }
        public Color BarDownColor { get { return ArgbStrToColor(_barDown) ?? ArgbStrToColor(GreenAndRed._barDown).Value; } set { _barDown = ColorToArgbStr(value); } }
        public Color HiLowColor { get { return ArgbStrToColor(_hiLow) ?? ArgbStrToColor(GreenAndRed._hiLow).Value; } set { _hiLow = ColorToArgbStr(value); } }
        public Color BullCandleColor { get { return ArgbStrToColor(_bullCandle) ?? ArgbStrToColor(GreenAndRed._bullCandle).Value; } set { _bullCandle = ColorToArgbStr(value); } }
        public Color BearCandleColor { get { return ArgbStrToColor(_bearCandle) ?? ArgbStrToColor(GreenAndRed._bearCandle).Value; } set { _bearCandle = ColorToArgbStr(value); } }
        public Color LineChartColor { get { return ArgbStrToColor(_lineChart) ?? ArgbStrToColor(GreenAndRed._lineChart).Value; } set { _lineChart = ColorToArgbStr(value); } }
        public Color AskLineChartColor { get { return ArgbStrToColor(_askLineChart) ?? ArgbStrToColor(GreenAndRed._askLineChart).Value; } set { _askLineChart = ColorToArgbStr(value); } }
        public Color AreaColor { get { return ArgbStrToColor(_area) ?? ArgbStrToColor(GreenAndRed._area).Value; } set { _area = ColorToArgbStr(value); } }
        public Color BuyVolumesColor { get { return ArgbStrToColor(_buyVolumes) ?? ArgbStrToColor(GreenAndRed._buyVolumes).Value; } set { _buyVolumes = ColorToArgbStr(value); } }
        public Color SellVolumesColor { get { return ArgbStrToColor(_sellVolumes) ?? ArgbStrToColor(GreenAndRed._sellVolumes).Value; } set { _sellVolumes = ColorToArgbStr(value); } }
        public Color BidLineColor { get { return ArgbStrToColor(_bidLine) ?? ArgbStrToColor(GreenAndRed._bidLine).Value; } set { _bidLine = ColorToArgbStr(value); } }
        public Color AskLineColor { get { return ArgbStrToColor(_askLine) ?? ArgbStrToColor(GreenAndRed._askLine).Value; } set { _askLine = ColorToArgbStr(value); } }
        public Color LastAskLineColor { get { return ArgbStrToColor(_lastAskLine) ?? ArgbStrToColor(GreenAndRed._lastAskLine).Value; } set { _lastAskLine = ColorToArgbStr(value); } }
        public Color LastBidLineColor { get { return ArgbStrToColor(_lastBidLine) ?? ArgbStrToColor(GreenAndRed._lastBidLine).Value; } set { _lastBidLine = ColorToArgbStr(value); } }
        public Color StopLevelsColor { get { return ArgbStrToColor(_stopLevels) ?? ArgbStrToColor(GreenAndRed._stopLevels).Value; } set { _stopLevels = ColorToArgbStr(value); } }
        public Color LimitLevelsColor { get { return ArgbStrToColor(_limitLevels) ?? ArgbStrToColor(GreenAndRed._limitLevels).Value; } set { _limitLevels = ColorToArgbStr(value); } }
        public Color MarketLevelsColor { get { return ArgbStrToColor(_marketLevels) ?? ArgbStrToColor(GreenAndRed._marketLevels).Value; } set { _marketLevels = ColorToArgbStr(value); } }

        /// <summary>
        /// Leaves every field null, so a fresh scheme shows all GreenAndRed colors through its
        /// Color getters until fields are assigned.
        /// </summary>
        public ChartColorScheme()
        {            
        }

        /// <summary>
        /// Returns a fully populated copy. Each null color field is replaced by GreenAndRed's
        /// value, while non-null fields are copied as they are, even when they do not parse.
        /// Because of this filling, a clone can fail Equals against its source: a scheme with a
        /// null _background clones to one holding GreenAndRed's background string.
        /// </summary>
        public object Clone()
        {
            // The object initializer can assign private fields because it runs inside the class.
            // _name is the only field copied without a fallback, so a null name stays null in the
            // copy.
            return new ChartColorScheme
            {
                _name = Name,
                _background = this._background ?? ChartColorScheme.GreenAndRed._background,
                _foreground = this._foreground ?? ChartColorScheme.GreenAndRed._foreground,
                _gridLine = this._gridLine ?? ChartColorScheme.GreenAndRed._gridLine,
                _axisBackground = this._axisBackground ?? ChartColorScheme.GreenAndRed._axisBackground,
                _axisForeground = this._axisForeground ?? ChartColorScheme.GreenAndRed._axisForeground,
                _gridBorder = this._gridBorder ?? ChartColorScheme.GreenAndRed._gridBorder,
                _barUp = this._barUp ?? ChartColorScheme.GreenAndRed._barUp,
                _barDown = this._barDown ?? ChartColorScheme.GreenAndRed._barDown,
                _hiLow = this._hiLow ?? ChartColorScheme.GreenAndRed._hiLow,
                _bullCandle = this._bullCandle ?? ChartColorScheme.GreenAndRed._bullCandle,
                _bearCandle = this._bearCandle ?? ChartColorScheme.GreenAndRed._bearCandle,
                _lineChart = this._lineChart ?? ChartColorScheme.GreenAndRed._lineChart,
                _askLineChart = this._askLineChart ?? ChartColorScheme.GreenAndRed._askLineChart,
                _area = this._area ?? ChartColorScheme.GreenAndRed._area,
                _buyVolumes = this._buyVolumes ?? ChartColorScheme.GreenAndRed._buyVolumes,
                _sellVolumes = this._sellVolumes ?? ChartColorScheme.GreenAndRed._sellVolumes,
                _bidLine = this._bidLine ?? ChartColorScheme.GreenAndRed._bidLine,
                _askLine = this._askLine ?? ChartColorScheme.GreenAndRed._askLine,
                _lastAskLine = this._lastAskLine ?? ChartColorScheme.GreenAndRed._lastAskLine,
                _lastBidLine = this._lastBidLine ?? ChartColorScheme.GreenAndRed._lastBidLine,
                _stopLevels = this._stopLevels ?? ChartColorScheme.GreenAndRed._stopLevels,
                _limitLevels = this._limitLevels ?? ChartColorScheme.GreenAndRed._limitLevels,
                _marketLevels = this._marketLevels ?? ChartColorScheme.GreenAndRed._marketLevels,
            };
        }

        /// <summary>
        /// Compares the stored strings with ordinal string equality, so the same color written with
        /// a different case or with different leading zeros counts as different; ff000000 and
        /// FF000000 do not match.
        /// </summary>
        public bool Equals(ChartColorScheme other)
        {
            // A null argument is simply unequal; it does not throw.
            if (other == null)
                return false;
            // Most fields must match exactly, and null matches only null. Area, BuyVolumes and
            // SellVolumes match whenever either side is null, so a scheme with those three unset
            // still equals any preset whose other colors agree.
            return other._background == _background &&
                   other._foreground == _foreground &&
                   other._gridLine == _gridLine &&
                   other._axisBackground == _axisBackground &&
                   other._axisForeground == _axisForeground &&
                   other._gridBorder == _gridBorder &&
                   other._barUp == _barUp &&
                   other._barDown == _barDown &&
                   other._hiLow == _hiLow &&
                   other._bullCandle == _bullCandle &&
                   other._bearCandle == _bearCandle &&
                   other._lineChart == _lineChart &&
                   other._askLineChart == _askLineChart &&
                   (other._area == null || _area == null || (other._area == _area)) &&
                   (other._buyVolumes == null || _buyVolumes == null || (other._buyVolumes == _buyVolumes)) &&
                   (other._sellVolumes == null || _sellVolumes == null || (other._sellVolumes == _sellVolumes)) &&
                   other._bidLine == _bidLine &&
                   other._askLine == _askLine &&
                   other._lastAskLine == _lastAskLine &&
                   other._lastBidLine == _lastBidLine &&
                   other._stopLevels == _stopLevels &&
                   other._limitLevels == _limitLevels &&
                   other._marketLevels == _marketLevels;
        }

        /// <summary>
        /// Parses the string as a hexadecimal unsigned integer and splits it, from the high byte
        /// down, into alpha, red, green and blue. Any parse failure is caught and returned as null,
        /// which the Color getters treat as unset. Failures include null, empty or non-hex text,
        /// and more than eight significant hex digits, which overflow uint.
        /// </summary>
        private static Color? ArgbStrToColor(string color)
        {
            try
            {
                // Missing high digits read as zero: FF parses to 0x000000FF, which gives alpha 0,
                // red 0, green 0 and blue 255, a fully transparent blue.
                var c = uint.Parse(color, System.Globalization.NumberStyles.HexNumber);
                // Each byte is masked and then shifted down. For FF800000 this gives a = 0xFF
                // (255), r = 0x80 (128), g = 0 and b = 0.
                byte a = (byte)((c & 0xFF000000) >> 24);
                byte r = (byte)((c & 0x00FF0000) >> 16);
                byte g = (byte)((c & 0x0000FF00) >> 8);
                byte b = (byte)((c & 0x000000FF));
                return Color.FromArgb(a, r, g, b);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Packs the four channels into one uint in alpha, red, green, blue order, the inverse of
        /// ArgbStrToColor.
        /// </summary>
        private static string ColorToArgbStr(Color color)
        {
            uint r = color.A;
            uint w = (uint)color.R;
            uint s = (uint)color.G;
            uint u = (uint)color.B;
            uint v = r << 24 | w << 16 | s << 8 | u;
            // The X format writes uppercase hex with no zero padding. Opaque colors therefore
            // always give eight digits, so 255, 68, 68, 68 becomes FF444444. A color with alpha 0
            // loses its leading zeros, but ArgbStrToColor still reads that shorter string back to
            // the same color.
            return v.ToString("X");
        }

        /// <summary>
        /// The presets are shared static instances built through the Color setters, so their fields
        /// hold ColorToArgbStr output. The setters never read GreenAndRed, which lets presets
        /// declared above it initialize without touching it.
        /// </summary>
        public static readonly ChartColorScheme YellowOnBlack = new ChartColorScheme
        {
            Name = "Yellow on Black",
            BackgroundColor = Colors.Black,
            ForegroundColor = Colors.White,
            GridLineColor = Colors.LightSlateGray,
            AxisBackgroundColor = Colors.Black,
            AxisForegroundColor = Color.FromArgb(255, 68, 68, 68),
            GridBorderColor = Color.FromArgb(255, 68, 68, 68),
            BarUpColor = Colors.Yellow,
            BarDownColor = Colors.Yellow,
            HiLowColor = Colors.Yellow,
            BullCandleColor = Colors.Black,
            BearCandleColor = Colors.White,
            LineChartColor = Colors.Yellow,
            AskLineChartColor = Colors.Red,
            AreaColor = Colors.Aqua,
            BuyVolumesColor = Colors.LimeGreen,
            SellVolumesColor = Colors.Red,
            BidLineColor = Colors.LightSlateGray,
            AskLineColor = Colors.Red,
            LastAskLineColor = Colors.Red,
            LastBidLineColor = Colors.LightSlateGray,
            StopLevelsColor = Colors.Red,
            LimitLevelsColor = Colors.Green,
            MarketLevelsColor = Colors.Green,
        };

        /// <summary>
        /// Same as YellowOnBlack except for a DarkSlateGray grid line and Lime wherever that preset
        /// uses Yellow.
        /// </summary>
        public static readonly ChartColorScheme GreenOnBlack = new ChartColorScheme
        {
            Name = "Green on Black",
            BackgroundColor = Colors.Black,
            ForegroundColor = Colors.White,
            GridLineColor = Colors.DarkSlateGray,
            AxisBackgroundColor = Colors.Black,
            AxisForegroundColor = Color.FromArgb(255, 68, 68, 68),
            GridBorderColor = Color.FromArgb(255, 68, 68, 68),
            BarUpColor = Colors.Lime,
            BarDownColor = Colors.Lime,
            HiLowColor = Colors.Lime,
            BullCandleColor = Colors.Black,
            BearCandleColor = Colors.White,
            LineChartColor = Colors.Lime,
            AskLineChartColor = Colors.Red,
            AreaColor = Colors.Aqua,
            BuyVolumesColor = Colors.LimeGreen,
            SellVolumesColor = Colors.Red,
            BidLineColor = Colors.LightSlateGray,
            AskLineColor = Colors.Red,
            LastAskLineColor = Colors.Red,
            LastBidLineColor = Colors.LightSlateGray,
            StopLevelsColor = Colors.Red,
            LimitLevelsColor = Colors.Green,
            MarketLevelsColor = Colors.Green,
        };

        /// <summary>
        /// Same as GreenOnBlack except for the dark gray background and axis background.
        /// </summary>
        public static readonly ChartColorScheme GreenOnGray = new ChartColorScheme
        {
            Name = "Green on Gray",
            BackgroundColor = Color.FromArgb(255, 47, 47, 47),
            ForegroundColor = Colors.White,
            GridLineColor = Colors.DarkSlateGray,
            AxisBackgroundColor = Color.FromArgb(255, 38, 38, 38),
            AxisForegroundColor = Color.FromArgb(255, 68, 68, 68),
            GridBorderColor = Color.FromArgb(255, 68, 68, 68),
            BarUpColor = Colors.Lime,
            BarDownColor = Colors.Lime,
            HiLowColor = Colors.Lime,
            BullCandleColor = Colors.Black,
            BearCandleColor = Colors.White,
            LineChartColor = Colors.Lime,
            AskLineChartColor = Colors.Red,
            AreaColor = Colors.Aqua,
            BuyVolumesColor = Colors.LimeGreen,
            SellVolumesColor = Colors.Red,
            BidLineColor = Colors.LightSlateGray,
            AskLineColor = Colors.Red,
            LastAskLineColor = Colors.Red,
            LastBidLineColor = Colors.LightSlateGray,
            StopLevelsColor = Colors.Red,
            LimitLevelsColor = Colors.Green,
            MarketLevelsColor = Colors.Green,
        };

        /// <summary>
        /// A light scheme. Unlike the dark presets, it uses Silver for all four bid and ask lines
        /// and OrangeRed for stop levels.
        /// </summary>
        public static readonly ChartColorScheme BlackOnWhite = new ChartColorScheme
        {
            Name = "Black on White",
            BackgroundColor = Colors.White,
            ForegroundColor = Colors.Black,
            GridLineColor = Colors.Silver,
            AxisBackgroundColor = Colors.White,
            AxisForegroundColor = Color.FromArgb(255, 68, 68, 68),
            GridBorderColor = Color.FromArgb(255, 68, 68, 68),
            BarUpColor = Colors.Black,
            BarDownColor = Colors.Black,
            HiLowColor = Colors.Black,
            BullCandleColor = Colors.White,
            BearCandleColor = Colors.Black,
            LineChartColor = Colors.Black,
            AskLineChartColor = Colors.Red,
            AreaColor = Colors.Aqua,
            BuyVolumesColor = Colors.Green,
            SellVolumesColor = Colors.Red,
            BidLineColor = Colors.Silver,
            AskLineColor = Colors.Silver,
            LastAskLineColor = Colors.Silver,
            LastBidLineColor = Colors.Silver,
            StopLevelsColor = Colors.OrangeRed,
            LimitLevelsColor = Colors.Green,
            MarketLevelsColor = Colors.Green,
        };

        /// <summary>
        /// Its Name is Blue and White, so GetSchemeByName and GetColorSchemeNames know it only by
        /// that text. BullCandle uses FromRgb, which sets alpha to 255, so it stores the same
        /// eight-digit form as the FromArgb entries.
        /// </summary>
        public static readonly ChartColorScheme DefaultGray = new ChartColorScheme
        {
            Name = "Blue and White",
            BackgroundColor = Color.FromArgb(255, 240, 240, 240),
            ForegroundColor = Color.FromArgb(255, 76, 75, 77),
            GridLineColor = Color.FromArgb(255, 199, 199, 199),
            AxisBackgroundColor = Color.FromArgb(255, 215, 212, 211),
            AxisForegroundColor = Color.FromArgb(255, 68, 68, 68),
            GridBorderColor = Color.FromArgb(255, 68, 68, 68),
            BarUpColor = Color.FromArgb(255, 96, 96, 96),
            BarDownColor = Color.FromArgb(255, 54, 55, 109),
            HiLowColor = Color.FromArgb(255, 96, 96, 96),
            BullCandleColor = Color.FromRgb(255, 255, 255),
            BearCandleColor = Color.FromArgb(255, 170, 170, 255),
            LineChartColor = Color.FromArgb(255, 96, 96, 96),
            AskLineChartColor = Colors.Red,
            AreaColor = Colors.Aqua,
            BuyVolumesColor = Colors.Green,
            SellVolumesColor = Colors.Red,
            BidLineColor = Color.FromArgb(255, 238, 102, 0),
            AskLineColor = Color.FromArgb(255, 130, 130, 210),
            LastAskLineColor = Colors.Red,
            LastBidLineColor = Colors.Silver,
            StopLevelsColor = Colors.OrangeRed,
            LimitLevelsColor = Colors.Green,
            MarketLevelsColor = Colors.Green,
        };

        /// <summary>
        /// Source of the fallback for every Color getter and for Clone, and what GetSchemeByName
        /// returns for an unknown name. All of its color fields are set here through Color setters,
        /// so they hold parseable hex and the .Value in the getters' fallback succeeds while they
        /// keep such values.
        /// </summary>
        public static readonly ChartColorScheme GreenAndRed = new ChartColorScheme
        {
            Name = "Green and Red",
            BackgroundColor = Colors.WhiteSmoke,
            ForegroundColor = Colors.DimGray,
            GridLineColor = Colors.Lavender,
            AxisBackgroundColor = Colors.Gainsboro,
            AxisForegroundColor = Color.FromArgb(255, 68, 68, 68),
            GridBorderColor = Color.FromArgb(255, 68, 68, 68),
            BarUpColor = Colors.DarkGreen,
            BarDownColor = Colors.Firebrick,
            HiLowColor = Colors.DimGray,
            BullCandleColor = Colors.LimeGreen,
            BearCandleColor = Colors.Tomato,
            LineChartColor = Colors.ForestGreen,
            AskLineChartColor = Colors.Red,
            AreaColor = Colors.Aqua,
            BuyVolumesColor = Colors.ForestGreen,
            SellVolumesColor = Colors.Red,
            BidLineColor = Colors.Silver,
            AskLineColor = Colors.Red,
            LastAskLineColor = Colors.Red,
            LastBidLineColor = Colors.Silver,
            StopLevelsColor = Colors.Firebrick,
            LimitLevelsColor = Colors.Green,
            MarketLevelsColor = Colors.Green,
        };
        

        /// <summary>
        /// Shares the name Green and Red with GreenAndRed and differs from it only in BidLine,
        /// which is SlateGray instead of Silver. It is not in ColorSchemes, so the name lookups
        /// below never return it.
        /// </summary>
        public static readonly ChartColorScheme TickChart = new ChartColorScheme
        {
            Name = "Green and Red",
            BackgroundColor = Colors.WhiteSmoke,
            ForegroundColor = Colors.DimGray,
            GridLineColor = Colors.Lavender,
            AxisBackgroundColor = Colors.Gainsboro,
            AxisForegroundColor = Color.FromArgb(255, 68, 68, 68),
            GridBorderColor = Color.FromArgb(255, 68, 68, 68),
            BarUpColor = Colors.DarkGreen,
            BarDownColor = Colors.Firebrick,
            HiLowColor = Colors.DimGray,
            BullCandleColor = Colors.LimeGreen,
            BearCandleColor = Colors.Tomato,
            LineChartColor = Colors.ForestGreen,
            AskLineChartColor = Colors.Red,
            AreaColor = Colors.Aqua,
            BuyVolumesColor = Colors.ForestGreen,
            SellVolumesColor = Colors.Red,
            BidLineColor = Colors.SlateGray,
            AskLineColor = Colors.Red,
            LastAskLineColor = Colors.Red,
            LastBidLineColor = Colors.Silver,
            StopLevelsColor = Colors.Firebrick,
            LimitLevelsColor = Colors.Green,
            MarketLevelsColor = Colors.Green,
        };

        /// <summary>
        /// Set mostly through the raw string properties, so its values are stored exactly as
        /// written. It has no Name and no LimitLevels, so those stay null and LimitLevelsColor
        /// falls back to GreenAndRed's value. Like TickChart, it is absent from ColorSchemes.
        /// </summary>
        public static readonly ChartColorScheme SeldaLinDiablo = new ChartColorScheme
        {
            Background = "FF800000",
            Foreground = "FFFFFFFF",
            GridLine = "FF000000",
            AxisBackground = "FFA52A2A",
            AxisForeground = "FF444444",
            GridBorder = "FF444444",
            BarUp = "FFFF0000",
            BarDown = "FFFF6347",
            HiLow = "FFFF0000",
            BullCandle = "FF000000",
            BearCandle = "FFFF4500",
            LineChart = "FFFF6347",
            AskLineChartColor = Colors.Red,
            AreaColor = Colors.Aqua,
            BuyVolumes = "FF000000",
            SellVolumes = "FFFF0000",
            BidLine = "FFEE6600",
            AskLine = "FF8282D2",
            LastAskLine = "FFFF0000",
            LastBidLine = "FF778899",
            StopLevels = "FFFF0000",
            MarketLevels = "FFFF6347",
        };

        /// <summary>
        /// Order matters: GetColorSchemeNames returns names in this order, and
        /// GetSchemeNameByScheme returns the first match. The array must stay below every preset it
        /// lists, because static fields initialize in textual order and an earlier position would
        /// capture null entries.
        /// </summary>
        public static ChartColorScheme[] ColorSchemes = { GreenAndRed, GreenOnBlack, GreenOnGray, YellowOnBlack, BlackOnWhite, DefaultGray };

        /// <summary>
        /// Maps each listed preset to its Name in array order, so the result starts with Green and
        /// Red and ends with Blue and White.
        /// </summary>
        public static string[] GetColorSchemeNames()
        {
            return ColorSchemes.Select(scheme => scheme.Name).ToArray();
        }

        /// <summary>
        /// Finds the listed preset whose colors equal inputScheme's by Equals, so names are
        /// ignored, and returns string.Empty when none match. inputScheme must not be null, because
        /// Equals is called on it. For example, a clone of GreenOnGray yields Green on Gray, while
        /// TickChart yields an empty string because its BidLine matches no listed preset.
        /// </summary>
        public static string GetSchemeNameByScheme(ChartColorScheme inputScheme)
        {
            foreach(ChartColorScheme scheme in ColorSchemes)
            {
                if (inputScheme.Equals(scheme))
                    return scheme.Name;
            }
            return string.Empty;
        }

        /// <summary>
        /// Matches Name exactly and case-sensitively; unknown or null names fall back to
        /// GreenAndRed. The result is the shared preset itself, so changing its colors through a
        /// setter changes that preset for every other user; Clone gives an independent copy.
        /// </summary>
        public static ChartColorScheme GetSchemeByName(string name)
        {
            foreach (ChartColorScheme scheme in ColorSchemes)
            {
                if (scheme.Name == name)
                    return scheme;
            }
            return GreenAndRed;
        }

        /// <summary>
        /// This text is not among the preset names, so GetSchemeByName("Custom") returns
        /// GreenAndRed.
        /// </summary>
        public static string CustomColorSchemeName = "Custom";
    }
}
