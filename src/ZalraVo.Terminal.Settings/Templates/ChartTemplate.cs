/*
 * Stores one chart's display settings as a data contract and manages the template files on disk.
 * New instances take their values from InitDefault. Several getters replace a missing or invalid
 * stored value with a default and write it back, so templates loaded from older or incomplete
 * files still give usable values. Clone deep-copies the nested objects, and Equals compares only
 * the display settings. The static helpers find the Templates folder under Config.DataFolder, read
 * .tpl files with DataContractXmlSerializer, and rebuild the default template file when it is
 * missing or cannot be read.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Windows;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Xml;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

namespace ZalraVo.Terminal.Settings.Templates
{
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class ChartTemplate : BaseChartTemplate,
        ICloneable, IEquatable<ChartTemplate>
    {
        #region const and static
        /// <summary>
        /// The search pattern expands to "*.tpl". GetStoredTemplateNames passes it to
        /// Directory.GetFiles.
        /// </summary>
        private const string _templateSearchPattern = "*" + TemplateExt;
        private const string _templateFolderName = "Templates";
        /// <summary>
        /// The default template file is "Green and Red.tpl" in ChartTemplateDir. GetDefaultTemplate
        /// reads it and recreates it when needed.
        /// </summary>
        private const string _defaultTemplateFileNameWithExt = "Green and Red" + TemplateExt;

        public const string TemplateExt = ".tpl";
        public const string _defaultTemplateName = "Blue and White";

        /// <summary>
        /// DefaultZoomId is the zoom step that GetZoomLabel shows as "x1", and the ZoomId getter
        /// uses it when no zoom is stored. These are public static fields rather than constants, so
        /// any code can change them at run time.
        /// </summary>
        public static int DefaultZoomId = 3;
        public static int MintZoomId = 0;
        public static int MaxZoomId = 6;
        private static BarPeriod DefaultPeriod = BarPeriod.H1;
        #endregion

        #region constructor and initialization 

        /// <summary>
        /// The initTickChart flag only decides whether the color scheme starts as a copy of
        /// TickChart or of GreenAndRed.
        /// </summary>
        public ChartTemplate(bool initTickChart = false)
        {
            InitDefault(initTickChart);
        }

        /// <summary>
        /// Resets every setting to its default. New templates start as candles at zoom 2, which
        /// GetZoomLabel shows as "x/2", with the H1 period, bid prices and no volumes. The grid,
        /// bid line, OHLC, trade levels and auto-scroll are on. Each nested object (color scheme,
        /// indicators, indicator windows, objects, histogram) is a fresh instance, so templates
        /// never share them.
        /// </summary>
        public override void InitDefault(bool initTickChart = false)
        {
            base.InitDefault(false);

            _type = ChartType.Candle;
            _shift = false;
            _autoScroll = true;
            _showOCT = false;
            _showOHLC = true;
            _showBidLine = true;
            _showAskLine = false;
            _showGrid = true;
            _showTradeLevels = true;
            _zoomId = 2;
            _showPeriodSeparators = false;
            _period = (int)DefaultPeriod;
            // The scheme is cloned from the static instance. Edits to this template then work on a
            // copy rather than on the shared scheme.
            _colorScheme = initTickChart ? (ChartColorScheme)ChartColorScheme.TickChart.Clone() : (ChartColorScheme)ChartColorScheme.GreenAndRed.Clone();
            _candlePriceType = ChartPriceType.Bid;
            _showVolumes = ChartShowVolumes.ShowNoVolumes;
            _volumeMode = ChartVolumeModes.Stacking;
            _indicators = new Indicators();
            _indicatorWindows = new IndicatorWindows();
            _objects = new BaseShapeTemplates();
            _histogram = new ChartHistogram();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Chart view type - Bar, Candle, Line. Mapping on ChartType enum
        /// </summary>
        [DataMember(Name ="Type")]
        private ChartType _type;
        public ChartType Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }

        /// <summary>
        /// Rate window shifts left on the right margin as a reservation for new bars
        /// </summary>
        [DataMember(Name = "Shift")]
        private bool _shift;
        public bool Shift
        {
            get
            {
                return _shift;
            }
            set
            {
                _shift = value;
            }
        }

        /// <summary>
        /// Specify whether the chart is to be scrolled right each time the new Tick or bar is received
        /// </summary>
        [DataMember(Name = "AutoScroll")]
        private bool _autoScroll;
        public bool AutoScroll
        {
            get
            {
                return _autoScroll;
            }
            set
            {
                _autoScroll = value;
            }
        }

        /// <summary>
        /// Specify whether the Open, Close, and Time of the last bar are being shown
        /// </summary>
        [DataMember(Name = "ShowOCT")]
        private bool _showOCT;
        public bool ShowOCT
        {
            get
            {
                return _showOCT;
            }
            set
            {
                _showOCT = value;
            }
        }

        /// <summary>
        /// Specify whether the OHLC of the last bar are being shown
        /// </summary>
        [DataMember(Name = "ShowOHLC")]
        private bool _showOHLC;
        public bool ShowOHLC
        {
            get
            {
                return _showOHLC;
            }
            set
            {
                _showOHLC = value;
            }
        }

        /// <summary>
        /// Side chart line
        /// Specify whether the Bid-price line is shown on the chart
        /// </summary>
        [DataMember(Name = "ShowBidLine")]
        private bool _showBidLine;
        public bool ShowBidLine
        {
            get
            {
                return _showBidLine;
            }
            set
            {
                _showBidLine = value;
            }
        }

        /// <summary>
        /// Side chart line
        /// Specify whether the Ask-price line is shown on the chart         
        /// </summary>
        [DataMember(Name = "ShowAskLine")]
        private bool _showAskLine;
        public bool ShowAskLine
        {
            get
            {
                return _showAskLine;
            }
            set
            {
                _showAskLine = value;
            }
        }

        /// <summary>
        /// Specify whether the chart Grid is displayed
        /// </summary>
        [DataMember(Name = "ShowGrid")]
        private bool _showGrid;
        public bool ShowGrid
        {
            get
            {
                return _showGrid;
            }
            set
            {
                _showGrid = value;
            }
        }

        /// <summary>
        /// Specify whether the  trade levels of opened orders are displayed
        /// </summary>
        [DataMember(Name = "ShowTradeLevels")]
        private bool _showTradeLevels;
        public bool ShowTradeLevels
        {
            get
            {
                return _showTradeLevels;
            }
            set
            {
                _showTradeLevels = value;
            }
        }

        /// <summary>
        /// Current chart scale
        /// </summary>
        [DataMember(Name = "ZoomId")]
        private int? _zoomId;
        /// <summary>
        /// A null stored zoom is replaced with DefaultZoomId, which is also written back. After the
        /// first read the field is never null.
        /// </summary>
        public int ZoomId
        {
            get
            {
                if (_zoomId == null)
                {
                    _zoomId = DefaultZoomId;
                }
                return (int)_zoomId;
            }
            set
            {
                _zoomId = value;
            }
        }
        /// <summary>
        /// The label is a power of two relative to DefaultZoomId. With the default of 3, zoomId 1
        /// gives factor -2 and the label "x/4", zoomId 3 gives "x1", and zoomId 5 gives "x4".
        /// </summary>
        public static string GetZoomLabel(int zoomId)
        {
            var factor = zoomId - DefaultZoomId;
            if (factor < 0)
            {
                return string.Format("x/{0}", Math.Pow(2, Math.Abs(factor)));
            }
            else
            {
                return string.Format("x{0}", Math.Pow(2, Math.Abs(factor)));
            }
        }

        [DataMember(Name = "ShowPeriodSeparators")]
        private bool? _showPeriodSeparators;
        /// <summary>
        /// A null stored value reads as false and is written back, so the field holds false from
        /// then on.
        /// </summary>
        public bool ShowPeriodSeparators
        {
            get
            {
                if (!_showPeriodSeparators.HasValue)
                {
                    _showPeriodSeparators = false;
                }

                return _showPeriodSeparators.Value;
            }
            set { _showPeriodSeparators = value; }
        }

        /// <summary>
        /// Specify the period of bars on the chart
        /// </summary>
        [DataMember(Name = "Period")]
        private int? _period;
        /// <summary>
        /// The stored int is checked against BarPeriod on every read. Both null and a number with
        /// no matching member, such as one left by a file from another build, fall back to H1, and
        /// that value is stored.
        /// </summary>
        public BarPeriod Period
        {
            get
            {
                if (_period == null || !Enum.IsDefined(typeof(BarPeriod), _period))
                {
                    _period = (int)DefaultPeriod;
                }

                return (BarPeriod)_period.Value;
            }
            set
            {
                _period = (int)value;
            }
        }

        /// <summary>
        /// Provides color details of the chart
        /// </summary>
        [DataMember(Name = "ColorScheme")]
        private ChartColorScheme _colorScheme;
        /// <summary>
        /// A template read without a color scheme gets its own copy of GreenAndRed the first time
        /// this getter runs.
        /// </summary>
        public ChartColorScheme ColorScheme
        {
            get
            {
                if (_colorScheme == null)
                {
                    _colorScheme = (ChartColorScheme)ChartColorScheme.GreenAndRed.Clone();
                }

                return _colorScheme;
            }
            set
            {
                _colorScheme = value;
            }
        }

        /// <summary>
        /// Specify the chart price type.Bid or Ask
        /// </summary>
        [DataMember(Name = "CandlePriceType")]
        private ChartPriceType _candlePriceType;
        public ChartPriceType CandlePriceType
        {
            get
            {
                return _candlePriceType;
            }
            set
            {
                _candlePriceType = value;
            }
        }

        [DataMember(Name = "ShowVolumes")]
        private ChartShowVolumes? _showVolumes;
        /// <summary>
        /// A null value reads as ShowNoVolumes but, unlike the getters above, is not written back.
        /// Equals applies the same fallback, so null and ShowNoVolumes compare equal.
        /// </summary>
        public ChartShowVolumes ShowVolumes
        {
            get
            {
                return _showVolumes ?? ChartShowVolumes.ShowNoVolumes;
            }
            set
            {
                _showVolumes = value;
            }
        }

        [DataMember(Name = "VolumeMode")]
        private ChartVolumeModes _volumeMode;
        public ChartVolumeModes VolumeMode
        {
            get
            {
                return _volumeMode;
            }
            set
            {
                _volumeMode = value;
            }
        }

        /// <summary>
        /// Stores all Indicators.
        /// </summary>
        [DataMember(Name = "Indicators")]
        private Indicators _indicators;
        public Indicators Indicators
        {
            get
            {
                return _indicators;
            }
            set
            {
                _indicators = value;
            }
        }

        [DataMember(Name = "IndicatorWindows")]
        private IndicatorWindows _indicatorWindows;
        public IndicatorWindows IndicatorWindows
        {
            get
            {
                return _indicatorWindows;
            }
            set
            {
                _indicatorWindows = value;
            }
        }

        /// <summary>
        /// Stores all Objects
        /// </summary>
        [DataMember(Name = "Objects")]
        private BaseShapeTemplates _objects;
        public BaseShapeTemplates Objects
        {
            get
            {
                return _objects;
            }
            set
            {
                _objects = value;
            }
        }

        /// <summary>
        /// Histogram data
        /// </summary>
        [DataMember(Name = "Hitogram")]
        private ChartHistogram _histogram;
        /// <summary>
        /// The backing field is serialized under the name "Hitogram". That name is the key in
        /// existing template files, so changing it would leave the histogram empty when they are
        /// loaded.
        /// </summary>
        public ChartHistogram Histogram
        {
            get
            {
                return _histogram;
            }
            set
            {
                _histogram = value;
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// The new ChartTemplate() call first runs InitDefault, and the initializer then overwrites
        /// every field. Nested objects are cloned, and a null one stays null. The nullable fields
        /// are copied raw, so a value not yet filled by a getter stays null in the copy.
        /// </summary>
        public object Clone()
        {
            return new ChartTemplate()
            {
                _type = _type,
                _shift = _shift,
                _autoScroll = _autoScroll,
                _showOCT = _showOCT,
                _showOHLC = _showOHLC,
                _showBidLine = _showBidLine,
                _showAskLine = _showAskLine,
                _showGrid = _showGrid,
                _showTradeLevels = _showTradeLevels,
                _zoomId = _zoomId,
                _showPeriodSeparators = _showPeriodSeparators,
                _period = _period,
                _colorScheme = (ChartColorScheme)_colorScheme?.Clone(),
                _candlePriceType = _candlePriceType,
                _showVolumes = _showVolumes,
                _volumeMode = _volumeMode,
                _indicators = (Indicators)_indicators?.Clone(),
                _indicatorWindows = (IndicatorWindows)_indicatorWindows?.Clone(),
                _objects = (BaseShapeTemplates)_objects?.Clone(),
                _histogram = (ChartHistogram)_histogram?.Clone()
            };
        }

        /// <summary>
        /// Only display settings are compared. _showOCT, indicators, indicator windows and objects
        /// are not compared, and a null histogram equals only another null histogram.
        /// </summary>
        public bool Equals(ChartTemplate other)
        {
            if (other == null)
            {
                return false;
            }

            // Fields are compared raw. A null _zoomId, _period or _showPeriodSeparators therefore
            // differs from its default until the matching getter has filled it in; only
            // ShowVolumes is normalized here. Color scheme and histogram are equal when both are
            // null or when the other side's Equals accepts this side's value.
            if (other._type == _type
                && other._shift == Shift
                && other._autoScroll == _autoScroll
                && other._showOHLC == _showOHLC
                && other._showBidLine == _showBidLine
                && other._showAskLine == _showAskLine
                && other._showGrid == _showGrid
                && other._showTradeLevels == _showTradeLevels
                && other._zoomId == _zoomId
                && other._showPeriodSeparators == _showPeriodSeparators
                && other._period == _period
                && ((other._colorScheme == null && _colorScheme == null)
                    || (other._colorScheme != null && other._colorScheme.Equals(_colorScheme)))
                && other._candlePriceType == _candlePriceType
                && (other._showVolumes ?? ChartShowVolumes.ShowNoVolumes) == (_showVolumes ?? ChartShowVolumes.ShowNoVolumes)
                && other._volumeMode == _volumeMode
                && ((other._histogram == null && _histogram == null)
                    || (other._histogram != null && other._histogram.Equals(_histogram))))
            {
                return true;
            }

            return false;
        }

        #endregion

        #region Static methods
        private static string ChartDefaultTemplateFileName => Path.Combine(ChartTemplateDir, _defaultTemplateFileNameWithExt);

        /// <summary>
        /// Resolves to the Templates subfolder of Config.DataFolder. It is recomputed on every
        /// access, so it follows any change to DataFolder.
        /// </summary>
        public static string ChartTemplateDir => Path.Combine(Config.DataFolder, _templateFolderName);

        public static void CreateTemplateFolder()
        {
            if (!Directory.Exists(ChartTemplateDir))
            {
                Directory.CreateDirectory(ChartTemplateDir);
            }
        }

        /// <summary>
        /// Builds the path without checking that the file exists. For example, "Night" becomes
        /// "&lt;ChartTemplateDir&gt;\Night.tpl".
        /// </summary>
        public static string GetTemplateFilePathByName(string tmplName)
        {
            string templateFileName = tmplName + TemplateExt;
            templateFileName = Path.Combine(ChartTemplateDir, templateFileName);

            return templateFileName;
        }

        /// <summary>
        /// On any exception it shows an error box titled with the application title and returns
        /// null. Callers must handle null even though a successful read that yields no object is
        /// replaced with a new template.
        /// </summary>
        public static ChartTemplate GetTemplateByFileName(string fileName)
        {
            try
            {
                ChartTemplate template = DataContractXmlSerializer<ChartTemplate>.Deserialize(fileName);
                InitTemplateFieldsIfNull(ref template);
                return template;
            }
            catch (Exception ex)
            {
                string appName = Config.ApplicationTitle;
                MessageBox.Show($"Error loading '{fileName}' template: {ex.Message}", appName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return null;
        }

        /// <summary>
        /// The parameter is passed by ref because a null template is replaced with a new one. A
        /// loaded template without a histogram gets a default histogram, so callers can use
        /// Histogram without a null check.
        /// </summary>
        private static void InitTemplateFieldsIfNull(ref ChartTemplate template)
        {
            if (template == null)
            {
                template = new ChartTemplate();
            }
            if (template.Histogram == null)
            {
                template.Histogram = new ChartHistogram();
            }
        }

        /// <summary>
        /// If the default file is missing or fails to load, a fresh template built from InitDefault
        /// is written over that path. Errors from the write are ignored, and the fresh template is
        /// returned either way. A file that loads but holds odd values is returned as it is.
        /// </summary>
        public static ChartTemplate GetDefaultTemplate()
        {
            ChartTemplate template = null;
            bool createNewTemplate = false;

            if (File.Exists(ChartDefaultTemplateFileName))
            {
                try
                {
                    template = DataContractXmlSerializer<ChartTemplate>.Deserialize(ChartDefaultTemplateFileName);
                    InitTemplateFieldsIfNull(ref template);
                }
                catch
                {
                    createNewTemplate = true;
                }
            }
            else
            {
                createNewTemplate = true;
            }

            // change default template to new one if some error occured
            if (createNewTemplate)
            {
                template = new ChartTemplate();
                try
                {
                    DataContractXmlSerializer<ChartTemplate>.Serialize(template, ChartDefaultTemplateFileName);
                }
                catch { }
            }

            return template;
        }

        /// <summary>
        /// Returns an empty array when the folder is missing. Otherwise it returns the file names
        /// without extension, sorted with the default string comparer, for example ["Blue", "Green
        /// and Red"]. The three-letter "*.tpl" pattern follows Directory.GetFiles rules, which also
        /// match longer extensions that begin with ".tpl".
        /// </summary>
        public static string[] GetStoredTemplateNames()
        {
            string[] fileNames = new string[0];
            if (Directory.Exists(ChartTemplateDir))
            {
                fileNames = Directory.GetFiles(ChartTemplateDir, _templateSearchPattern);
                for (int i = 0; i < fileNames.Length; i++)
                {
                    fileNames[i] = Path.GetFileNameWithoutExtension(fileNames[i]);
                }
                Array.Sort(fileNames);
            }
            return fileNames;
        }
        #endregion
    }
}
