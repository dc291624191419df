/*
 * Provides the histogram settings editor as a user control. Every setting except one is a WPF
 * dependency property, so a hosting page can bind to it, and the XAML inside the control binds to
 * the same values through the control itself. The constructor sets only histogramPropertiesGrid's
 * data context to the control. The control's own inherited data context stays with the hosting
 * page. MaxRequestVolumeLabel is the one ordinary field-backed property, and it falls back to a
 * localized resource string.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using ZalraVo.Terminal.Common.BusinessObjects;
using WpfLocalizeExtensionEngine = WPFLocalizeExtension.Engine.LocalizeDictionary;
namespace ZalraVo.Terminal.PagesCollection.ChartHistogramProperties
{
    /// <summary>
    /// Interaction logic for ChartHistogramProperties.xaml
    /// </summary>
    public partial class ChartHistogramProperties : UserControl
    {
        /// <summary>
        /// None of these registrations pass metadata. An unset property therefore reads as null for
        /// the list and the strings, false for the bool, 0 for the doubles, and a Color with all
        /// four channels zero (fully transparent) for the colors. The name given to Register has to
        /// match the wrapper property; nameof keeps the two in step if the wrapper is renamed.
        /// </summary>
        public static readonly DependencyProperty comboboxListProperty = DependencyProperty.Register(
            nameof(comboboxList), typeof(List<string>), typeof(ChartHistogramProperties));

        public static readonly DependencyProperty isShowHistogramProperty = DependencyProperty.Register(
            nameof(isShowHistogram), typeof(bool), typeof(ChartHistogramProperties));

        public static readonly DependencyProperty realVolumesProperty = DependencyProperty.Register(
            nameof(realVolumes), typeof(string), typeof(ChartHistogramProperties));

        public static readonly DependencyProperty maxRequestVolumeProperty = DependencyProperty.Register(
            nameof(maxRequestVolume), typeof(double), typeof(ChartHistogramProperties));

        public static readonly DependencyProperty histoBarSizeInPercProperty = DependencyProperty.Register(
            nameof(histoBarSizeInPerc), typeof(double), typeof(ChartHistogramProperties));

        public static readonly DependencyProperty histoBarThicknessInPixelProperty = DependencyProperty.Register(
            nameof(histoBarThicknessInPixel), typeof(double), typeof(ChartHistogramProperties));

        public static readonly DependencyProperty bindToChartShiftProperty = DependencyProperty.Register(
            nameof(bindToChartShift), typeof(string), typeof(ChartHistogramProperties));

        public static readonly DependencyProperty askColorProperty = DependencyProperty.Register(
            nameof(askColor), typeof(Color), typeof(ChartHistogramProperties));

        public static readonly DependencyProperty askSumColorProperty = DependencyProperty.Register(
            nameof(askSumColor), typeof(Color), typeof(ChartHistogramProperties));

        public static readonly DependencyProperty bidColorProperty = DependencyProperty.Register(
            nameof(bidColor), typeof(Color), typeof(ChartHistogramProperties));

        public static readonly DependencyProperty bidSumColorProperty = DependencyProperty.Register(
            nameof(bidSumColor), typeof(Color), typeof(ChartHistogramProperties));

        public static readonly DependencyProperty scaleColorProperty = DependencyProperty.Register(
            nameof(scaleColor), typeof(Color), typeof(ChartHistogramProperties));

        public static readonly DependencyProperty sumScaleColorProperty = DependencyProperty.Register(
            nameof(sumScaleColor), typeof(Color), typeof(ChartHistogramProperties));

        public static readonly DependencyProperty histogramTranspProperty = DependencyProperty.Register(
            nameof(histogramTransp), typeof(double), typeof(ChartHistogramProperties));

        /// <summary>
        /// This is the override text for the max-request-volume label. Null or empty means the
        /// localized default is shown instead.
        /// </summary>
        private string _maxRequestVolumeLabel;

        public ChartHistogramProperties()
        {
            InitializeComponent();
            // This must follow InitializeComponent, which creates histogramPropertiesGrid from the
            // XAML. Only the grid gets this control as its data context, so bindings inside it
            // reach the dependency properties below. Bindings set on the control by the hosting
            // page still resolve against the page's inherited context.
            histogramPropertiesGrid.DataContext = this;
        }

        /// <summary>
        /// This is a plain CLR property without change notification. Assigning it after the grid
        /// has bound does not refresh the displayed text.
        /// </summary>
        public string MaxRequestVolumeLabel
        {
            get
            {
                if (!string.IsNullOrEmpty(_maxRequestVolumeLabel))
                    return _maxRequestVolumeLabel;
                // The lookup runs on every read under key "maxRequestVolume" in "Strings". Setting
                // the override to null or "" therefore restores the default.
                return WpfLocalizeExtensionEngine.GetLocalizedString("Strings", "maxRequestVolume", null);
            }
            set
            {
                _maxRequestVolumeLabel = value;
            } }

        /// <summary>
        /// WPF bindings, styles and animations call GetValue and SetValue directly and bypass these
        /// wrappers. Any logic added to a setter here would not run when the value comes from XAML.
        /// </summary>
        public List<string> comboboxList
        {
            get
            {
                return (List<string>)GetValue(comboboxListProperty);
            }
            set
            {
                SetValue(comboboxListProperty, value);
            }
        }

        public bool isShowHistogram
        {
            get
            {
                // The unboxing cast is safe even if the property was never set, because the
                // default for a bool dependency property is false rather than null.
                return (bool)GetValue(isShowHistogramProperty);
            }
            set
            {
                SetValue(isShowHistogramProperty, value);
            }
        }

        public string realVolumes
        {
            get
            {
                return (string)GetValue(realVolumesProperty);
            }
            set
            {
                SetValue(realVolumesProperty, value);
            }
        }

        public double maxRequestVolume
        {
            get
            {
                return (double)GetValue(maxRequestVolumeProperty);
            }
            set
            {
                SetValue(maxRequestVolumeProperty, value);
            }
        }

        /// <summary>
        /// No coercion or validation callback is registered, so any double, including negative
        /// values or NaN, is stored exactly as given.
        /// </summary>
        public double histoBarSizeInPerc
        {
            get
            {
                return (double)GetValue(histoBarSizeInPercProperty);
            }
            set
            {
                SetValue(histoBarSizeInPercProperty, value);
            }
        }
        
        public double histoBarThicknessInPixel
        {
            get
            {
                return (double)GetValue(histoBarThicknessInPixelProperty);
            }
            set
            {
                SetValue(histoBarThicknessInPixelProperty, value);
            }
        }

        public string bindToChartShift
        {
            get
            {
                return (string)GetValue(bindToChartShiftProperty);
            }
            set
            {
                SetValue(bindToChartShiftProperty, value);
            }
        }

        /// <summary>
        /// An unset color is transparent rather than black, because its alpha channel defaults to
        /// zero.
        /// </summary>
        public Color askColor
        {
            get
            {
                return (Color)GetValue(askColorProperty);
            }
            set
            {
                SetValue(askColorProperty, value);
            }
        }

        public Color askSumColor
        {
            get
            {
                return (Color)GetValue(askSumColorProperty);
            }
            set
            {
                SetValue(askSumColorProperty, value);
            }
        }

        public Color bidColor
        {
            get
            {
                return (Color)GetValue(bidColorProperty);
            }
            set
            {
                SetValue(bidColorProperty, value);
            }
        }

        public Color bidSumColor
        {
            get
            {
                return (Color)GetValue(bidSumColorProperty);
            }
            set
            {
                SetValue(bidSumColorProperty, value);
            }
        }

        public Color scaleColor
        {
            get
            {
                return (Color)GetValue(scaleColorProperty);
            }
            set
            {
                SetValue(scaleColorProperty, value);
            }
        }

        public Color sumScaleColor
        {
            get
            {
                return (Color)GetValue(sumScaleColorProperty);
            }
            set
            {
                SetValue(sumScaleColorProperty, value);
            }
        }

        /// <summary>
        /// As with the other doubles, nothing clamps this value to a range.
        /// </summary>
        public double histogramTransp
        {
            get
            {
                return (double)GetValue(histogramTranspProperty);
            }
            set
            {
                SetValue(histogramTranspProperty, value);
            }
        }
    }
}
