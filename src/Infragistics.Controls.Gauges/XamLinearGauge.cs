using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Infragistics.Controls.Gauges.VisualData;

namespace Infragistics.Controls.Gauges
{
    /// <summary>
    /// A linear scale that contains a needle pointer, and therefore behaves like a thermometer into which additional attributes have been added to provide clarity regarding the actual value of a measure.
    /// </summary>
    /// <remarks>
    /// <para class="body">
    /// <b>Deprecation Note:</b> The shape or design of this control may change significantly in an upcoming release.<br/>
    /// Please consider this in scenarios in which stability of the design is important.
    /// </para>
    /// <para class="body">
    /// Linear Gauge creates Linear-shaped gauge consists of scale and several ranges with different colors, scale can has one or several needles
    /// that are pointers on the scale presenting how much gauge is filled with color.
    /// It has linear orientation and background images are used to present different scales
    /// (there are horizonatal and vertical presentation). Needles can be customized as for shape as for appearance and behavior.
    /// </para>
    /// </remarks>
    [Widget(WidgetModule.LinearGauge)]
    [MainWidget(WidgetModule.LinearGauge)]
    [WidgetModule(WidgetModule.LinearGauge)]
    [XamWrapperWidget(XamWrapperWidget.XamLinearGauge)]
    [XamiOSWidget(XamiOSWidget.LinearGaugeView)]
    [XamAndroidWidget(XamAndroidWidget.LinearGaugeView)]
    [UwpWidget(UwpWidget.XamLinearGauge)]
    [XamiOSTreatAsDouble]
    [WidgetElement]
    [XamWrapper]
    [WidgetDependencyProperty]
    [WFWidget("UltraLinearGauge", IsLicensed = true)]
    [WfWidgetDescription(true)]
    [LicenseProvider(typeof(Infragistics.Windows.Licensing.UltraLicenseProvider))]
    [Infragistics.Windows.Licensing.UltraLicense("XamLinearGauge", Infragistics.Windows.Licensing.UltraLicenseAttribute.WpfProductType.DataVisualization)]
    [System.Windows.TemplatePart(Name="Root", Type=typeof(UIElement))]
    [System.Windows.TemplatePart(Name="RootCanvas", Type=typeof(Canvas))]
    public class XamLinearGauge : Control
    {
        #region Member Variables

        private List<Point> _needleBoundingPoints;
        private Rect _needleBoundingRect;
        private Size _titlesSize;
        private Size _labelsSize;
        private Rect _viewport;
        private Rect _scaleViewport;
        private Rect _backingViewport;
        private double _actualMaximumValue = 100d;
        private Size _lastSize = new Size(double.NaN, double.NaN);
        private Size _drawingSize = new Size(double.NaN, double.NaN);
        private List<TextBlock> _displayedLabels = new List<TextBlock>();
        private List<TextBlock> _displayedTitles = new List<TextBlock>();
        private List<Path> _displayedTicks = new List<Path>();
        private List<Path> _displayedRanges = new List<Path>();
        private double _pixelScalingRatio = double.NaN;
        private double _actualPixelScalingRatio = 1d;

        #endregion //Member Variables

        #region Lifecycle
        /// <summary>
        /// Initializes a new instance of XamLinearGauge.
        /// </summary>
        public XamLinearGauge()
        {
            this._pixelScalingRatio = double.NaN;
            this._actualPixelScalingRatio = 1.0d;

            // The view is created and initialised before the pools below, because they bind to its
            // methods.
            View = new XamLinearGaugeView(this);
            View.OnInit();
            _viewport = Rect.Empty;
            _scaleViewport = Rect.Empty;
            _backingViewport = Rect.Empty;

            PreviousFrame = new LinearGaugeFrame();
            NextFrame = new LinearGaugeFrame();
            CurrentFrame = new LinearGaugeFrame();
            Ranges = new LinearGraphRangeCollection();
            // Start dirty so the first arrange prepares all frames.
            IsDirty = true;

            // The animator runs from 0 to 1 over TransitionDuration milliseconds. A duration of 0
            // means ShouldAnimate is false and changes render immediately.
            Animator = new Infragistics.DoubleAnimator(0.0, 1.0, TransitionDuration);
            Animator.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(Animator_PropertyChanged);

            DefaultStyleKey = typeof(XamLinearGauge);

            Infragistics.Windows.Utilities.ValidateLicense(typeof(XamLinearGauge), this);

            // Each pool creates, activates, deactivates and destroys its elements through the
            // view. Ticks and MinorTicks share the same path callbacks.
            RangeShapes = new Infragistics.StackPool<Path>()
            {
                Activate = View.RangePathActivate,
                Deactivate = View.RangePathDeactivate,
                Destroy = View.RangePathDestroy,
                Create = View.RangePathCreate
            };

            Ticks = new Infragistics.StackPool<Path>()
            {
                Activate = View.PathActivate,
                Deactivate = View.PathDeactivate,
                Destroy = View.PathDestroy,
                Create = View.PathCreate
            };

            MinorTicks = new Infragistics.StackPool<Path>()
            {
                Activate = View.PathActivate,
                Deactivate = View.PathDeactivate,
                Destroy = View.PathDestroy,
                Create = View.PathCreate
            };

            Labels = new Infragistics.StackPool<TextBlock>()
            {
                Activate = View.LabelActivate,
                Deactivate = View.LabelDeactivate,
                Destroy = View.LabelDestroy,
                Create = View.LabelCreate
            };
            
            Titles = new Infragistics.StackPool<TextBlock>()
            {
                Activate = View.TitleActivate,
                Deactivate = View.TitleDeactivate,
                Destroy = View.TitleDestroy,
                Create = View.TitleCreate
            };
        }

        static XamLinearGauge()
        {
            Infragistics.Themes.ThemeManager.RegisterControl(typeof(XamLinearGauge));
        }
        #endregion //Life-Cycle

        #region Animation Support

        /// <summary>
        /// Specifies the Animator class used to synchronize the animations to run within the given parameters.
        /// </summary>
        protected internal Infragistics.DoubleAnimator Animator
        {
            get;
            set;
        }

        [Unowned]
        private void Animator_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Progress is copied through the property setter so that every animator tick triggers
            // the render in the property-change handler.
            TransitionProgress = Animator.TransitionProgress;
        }

        /// <summary>
        /// Specifies if the animation should be run in order to have smooth transition from one value to another.
        /// </summary>
        public bool Animating { get { return Animator.AnimationActive(); } }

        internal const string TransitionProgressPropertyName = "TransitionProgress";
        private double _transitionProgress;

        /// <summary>
        /// Specifies the TransitionProgress to use for the animation if any is present in this instance.
        /// </summary>
        /// <remarks>
        /// This value is set from 0-1 in order to provide smooth transition from one value to another, if the animation is active, otherwise it is set at 1.
        /// </remarks>
        public double TransitionProgress
        {
            get { return _transitionProgress; }
            private set { double oldValue = _transitionProgress; _transitionProgress = value; OnPropertyChanged(TransitionProgressPropertyName, oldValue, _transitionProgress); }
        }

        private void StartAnimation()
        {
            // The backing field is written directly, so resetting progress does not fire a redraw
            // before the animator restarts.
            _transitionProgress = 0.0;
            // Stopping first restarts a transition that is already running from its beginning.
            Animator.Stop();
            Animator.Start();
        }

        /// <summary>
        /// Specifies if the transition will be run based on the TransitionDuration specified.
        /// </summary>
        private bool ShouldAnimate { get { return TransitionDuration > 0; } }
        #endregion //Animation Support

        #region Events

        /// <summary>
        /// Occurs when a major tick mark is labelled.
        /// </summary>
        public event FormatLinearGraphLabelHandler FormatLabel;

        /// <summary>
        /// Occurs when the tick mark labels are drawn, allowing the labels to be moved or resized before they are actually rendered.
        /// </summary>
        public event AlignLinearGraphLabelHandler AlignLabel;

        /// <summary>
        /// Occurs when the value of the needle has changed.
        /// </summary>
        [WFSuppressWidgetMember]
        [WidgetHighFrequencyEvent]
        public event DoubleValueChangedEventHandler ValueChanged;

        #endregion //Events

        #region Frames

        /// <summary>
        /// Gets or sets the LinearGaugeFrame representing the current previous renderable frame of the linear scale.
        /// </summary>
        /// <remarks>
        /// The LinearGaugeFrame is used to render the scale parts in order to synchronize all the properties needed to render them in two consecutive frames.
        /// </remarks>
        protected LinearGaugeFrame PreviousFrame { get; set; }

        /// <summary>
        /// Gets or sets the LinearGaugeFrame representing the current next renderable frame of the linear scale.
        /// </summary>
        /// <remarks>
        /// The LinearGaugeFrame is used to render the scale parts in order to synchronize all the properties needed to render them in two consecutive frames.
        /// </remarks>
        protected LinearGaugeFrame NextFrame { get; set; }

        /// <summary>
        /// Gets or sets the LinearGaugeFrame representing the current renderable frame of the linear scale.
        /// </summary>
        /// <remarks>
        /// The LinearGaugeFrame is used to render the scale parts in order to synchronize all the properties needed to render them in two consecutive frames.
        /// </remarks>
        protected LinearGaugeFrame CurrentFrame { get; set; }

        /// <summary>
        /// Gets or sets the LinearGraphScaler instance used to scale each value of the scale to its proper position.
        /// </summary>
        protected LinearGraphScaler Scaler { get; set; }
        #endregion //Frames

        #region UI Attachment

        [DontObfuscate]
        internal void OnDetachedFromUI()
        {
            View.OnDetachedFromUI();
        }

        [DontObfuscate]
        internal void OnAttachedToUI()
        {
            View.OnAttachedToUI();
        }

        #endregion //UI Attachment

        #region Core Properties

        #region Orientation

        /// <summary>
        /// Returns the dependency property object that represents the Orientation property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="Orientation"/>
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register(OrientationPropertyName, typeof(LinearScaleOrientation), typeof(XamLinearGauge), new PropertyMetadata(LinearScaleOrientation.Horizontal, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(OrientationPropertyName, e.OldValue, e.NewValue)));
        internal const string OrientationPropertyName = "Orientation";

        /// <summary>
        /// Specifies the Orientation of the Gauge. The gauge can either be Horizontal or Vertical.
        /// </summary>
        /// <remarks>
        /// Both Titles and Labels symetrically arrange depending on the type of orientation.
        /// Example: A Horizontal scale's Labels will be on the Top and Titles on the Bottom, while a Vertical scales Labels will be on the left and the Titles on the right.
        /// </remarks>
        [WidgetDefaultString("horizontal")]
        [XamiOSEnumName("IGLinearScaleOrientation")]
        public LinearScaleOrientation Orientation
        {
            get
            {
                return (LinearScaleOrientation)GetValue(OrientationProperty);
            }
            set
            {
                SetValue(OrientationProperty, value);
            }
        }
        
        #endregion //Orientation

        #region Ranges

        /// <summary>
        /// Returns the dependency property object that represents the Ranges property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="Ranges"/>
        public static readonly DependencyProperty RangesProperty = DependencyProperty.Register(RangesPropertyName, typeof(LinearGraphRangeCollection), typeof(XamLinearGauge), new PropertyMetadata(null, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(RangesPropertyName, e.OldValue, e.NewValue)));
        internal const string RangesPropertyName = "Ranges";

        /// <summary>
        /// Specifies the ranges that will be rendered on the linear scale.
        /// </summary>
        /// <remarks>
        /// XamLinearRange objects are used to setup all the properties needed to render the section of the scale between the start and end Values, like
        /// fill colors, strokes, outline colors, inner and outer extents.
        /// </remarks>
        [SuppressWidgetMember]
        [DontObfuscate]
        [JsonAPITreatAsCollection]
        public LinearGraphRangeCollection Ranges
        {
            get
            {
                return (LinearGraphRangeCollection)GetValue(RangesProperty);
            }
            set
            {
                SetValue(RangesProperty, value);
            }
        }

        /// <summary>
        /// Returns the dependency property object that represents the RangeBrushes property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="RangeBrushes"/>
        public static readonly DependencyProperty RangeBrushesProperty = DependencyProperty.Register(RangeBrushesPropertyName, typeof(BrushCollection), typeof(XamLinearGauge), new PropertyMetadata(null, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(RangeBrushesPropertyName, e.OldValue, e.NewValue)));
        internal const string RangeBrushesPropertyName = "RangeBrushes";

        /// <summary>
        /// Specifies the Fill Colors for the ranges in the XamLinearGauge, if a range itself doesn't specify its own Color.
        /// </summary>
        /// <remarks>
        /// This property is part of the Default Style and can be overriden at virtually any time.
        /// Default style colors provide two fill values that are then applied and alternated when not all the ranges have an existing color.
        /// To avoid the default look of the ranges, you can either change the default style colors at run-time, or explicitly set the color for each range in the XamLinearGauge.
        /// </remarks>
        [WFSuppressWidgetMember]
        [XamWrapperCreateDefaultValue]
        public BrushCollection RangeBrushes
        {
            get
            {
                return (BrushCollection)GetValue(RangeBrushesProperty);
            }
            set
            {
                SetValue(RangeBrushesProperty, value);
            }
        }

        /// <summary>
        /// Returns the dependency property object that represents the RangeOutlines property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="RangeOutlines"/>
        public static readonly DependencyProperty RangeOutlinesProperty = DependencyProperty.Register(RangeOutlinesPropertyName, typeof(BrushCollection), typeof(XamLinearGauge), new PropertyMetadata(null, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(RangeOutlinesPropertyName, e.OldValue, e.NewValue)));
        internal const string RangeOutlinesPropertyName = "RangeOutlines";

        /// <summary>
        /// Specifies the Outline Colors for the ranges in the XamLinearGauge, if a range itself doesn't specify its own Outline Color.
        /// </summary>
        /// <remarks>
        /// This property is part of the Default Style and can be overriden at virtually any time.
        /// Default style colors provide two outline values that are then applied and alternated when not all the ranges have an existing color.
        /// To avoid the default look of the ranges, you can either change the default style colors at run-time, or explicitly set the outline color for each range in the XamLinearGauge.
        /// </remarks>
        [WFSuppressWidgetMember]
        [XamWrapperCreateDefaultValue]
        public BrushCollection RangeOutlines
        {
            get
            {
                return (BrushCollection)GetValue(RangeOutlinesProperty);
            }
            set
            {
                SetValue(RangeOutlinesProperty, value);
            }
        }
        #endregion //Ranges

        #region Minimum and Maximum Properties

        /// <summary>
        /// Returns the dependency property object that represents the MinimumValue property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="MinimumValue"/>
        public static readonly DependencyProperty MinimumValueProperty = DependencyProperty.Register(MinimumValuePropertyName, typeof(double), typeof(XamLinearGauge), new PropertyMetadata(0.0, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(MinimumValuePropertyName, e.OldValue, e.NewValue)));
        internal const string MinimumValuePropertyName = "MinimumValue";

        private double _actualMinimumValue;
        /// <summary>
        /// Specifies the minimum value possible for the linear scale of the XamLinearGauge.
        /// </summary>
        public double MinimumValue
        {
            get { return (double)GetValue(MinimumValueProperty); }
            set { SetValue(MinimumValueProperty, value); }
        }

        /// <summary>
        /// Gets the actual at which the minimum value is calculated.
        /// </summary>
        /// <remarks>
        /// The ActualMinimumValue property gets the actual value at which the minimum value is shown on the scale.
        /// </remarks>
        [TSTwoWayProperty(true, null, null, true)]
        public double ActualMinimumValue 
        { 
            get { return _actualMinimumValue; } 
            internal set { _actualMinimumValue = value; }
        }

        /// <summary>
        /// Returns the dependency property object that represents the MaximumValue property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="MaximumValue"/>
        public static readonly DependencyProperty MaximumValueProperty = DependencyProperty.Register(MaximumValuePropertyName, typeof(double), typeof(XamLinearGauge), new PropertyMetadata(100.0, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(MaximumValuePropertyName, e.OldValue, e.NewValue)));
        internal const string MaximumValuePropertyName = "MaximumValue";

        /// <summary>
        /// Specifies the maximum value possible for the linear scale of the XamLinearGauge.
        /// </summary>
        [WidgetDefaultNumber(100.0)]
        public double MaximumValue
        {
            get { return (double)GetValue(MaximumValueProperty); }
            set { SetValue(MaximumValueProperty, value); }
        }

        /// <summary>
        /// Gets the actual at which the maximum value is calculated.
        /// </summary>
        /// <remarks>
        /// The ActualMaximumValue property gets the actual value at which the maximum value is shown on the scale.
        /// </remarks>
        [TSTwoWayProperty(true, null, null, true)]
        public double ActualMaximumValue 
        { 
            get { return _actualMaximumValue; }
            internal set { _actualMaximumValue = value; }
        }

        #endregion //Minimum and Maximum Properties

        #region Needle



        /// <summary>
        /// Returns the dependency property object that represents the Value property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="Value"/>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(ValuePropertyName, typeof(double), typeof(XamLinearGauge), new PropertyMetadata(double.NaN, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(ValuePropertyName, e.OldValue, e.NewValue)));
        internal const string ValuePropertyName = "Value";

        /// <summary>
        /// Specifies the value possible for the linear scale of the XamLinearGauge.
        /// </summary>
        [XamTwoWayProperty(true)]
        [TSTwoWayProperty(true, "ValueChanged", "NewValue", true)]
        [WidgetDefaultNumber(double.NaN)]
        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }


        /// <summary>
        /// Returns the dependency property object that represents the NeedleShape property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="NeedleShape"/>
        public static readonly DependencyProperty NeedleShapeProperty = DependencyProperty.Register(NeedleShapePropertyName, typeof(LinearGraphNeedleShape), typeof(XamLinearGauge), new PropertyMetadata(LinearGraphNeedleShape.Needle, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(NeedleShapePropertyName, e.OldValue, e.NewValue)));
        internal const string NeedleShapePropertyName = "NeedleShape";

        /// <summary>
        /// Specifies the Shape that is used to render the needle onto the linear scale based on the enumeration values specified in LinearNeedleShape.
        /// </summary>
        [WidgetDefaultString("needle")]
        public LinearGraphNeedleShape NeedleShape
        {
            get { return (LinearGraphNeedleShape)GetValue(NeedleShapeProperty); }
            set { SetValue(NeedleShapeProperty, value); }
        }


        /// <summary>
        /// Returns the dependency property object that represents the NeedleName property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="NeedleName"/>
        public static readonly DependencyProperty NeedleNameProperty = DependencyProperty.Register(NeedleNamePropertyName, typeof(string), typeof(XamLinearGauge), new PropertyMetadata(null, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(NeedleNamePropertyName, e.OldValue, e.NewValue)));
        internal const string NeedleNamePropertyName = "NeedleName";

        /// <summary>
        /// Specifies the name of the Needle.
        /// </summary>
        public string NeedleName
        {
            get { return (string)GetValue(NeedleNameProperty); }
            set { SetValue(NeedleNameProperty, value); }
        }



        /// <summary>
        /// Returns the dependency property object that represents the RangeInnerExtent property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="RangeInnerExtent"/>
        public static readonly DependencyProperty RangeInnerExtentProperty = DependencyProperty.Register(RangeInnerExtentPropertyName, typeof(double), typeof(XamLinearGauge), new PropertyMetadata(0.05, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(RangeInnerExtentPropertyName, e.OldValue, e.NewValue)));
        internal const string RangeInnerExtentPropertyName = "RangeInnerExtent";

        /// <summary>
        /// Specifies the Distance the ranges should be from the inside edge of the scale.
        /// </summary>
        /// <remarks>
        /// Defines the offset of the Inside, or left, of the Trench, Ranges, or Needle on the Linear Scale.
        /// The RangeInnerExtent or RangeOuterExtent will be overridden by the Inner or Outer extents defined based
        /// on the appearance of the needle selected.
        /// </remarks>
        [WidgetDefaultNumber(0.05)]
        public double RangeInnerExtent
        {
            get { return (double)GetValue(RangeInnerExtentProperty); }
            set { SetValue(RangeInnerExtentProperty, value); }
        }



        /// <summary>
        /// Returns the dependency property object that represents the ScaleInnerExtent property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="ScaleInnerExtent"/>
        public static readonly DependencyProperty ScaleInnerExtentProperty = DependencyProperty.Register(ScaleInnerExtentPropertyName, typeof(double), typeof(XamLinearGauge), new PropertyMetadata(0.05, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(ScaleInnerExtentPropertyName, e.OldValue, e.NewValue)));
        internal const string ScaleInnerExtentPropertyName = "ScaleInnerExtent";

        /// <summary>
        /// Specifies the Distance the Scale should be from the inside edge of the scale.
        /// </summary>
        /// <remarks>
        /// Defines the offset of the Inside, or left, of the Trench, Ranges, or Needle on the Linear Scale.
        /// The RangeInnerExtent or RangeOuterExtent will be overridden by the Inner or Outer extents defined based
        /// on the appearance of the needle selected.
        /// </remarks>
        [WidgetDefaultNumber(0.05)]
        public double ScaleInnerExtent
        {
            get { return (double)GetValue(ScaleInnerExtentProperty); }
            set { SetValue(ScaleInnerExtentProperty, value); }
        }



        /// <summary>
        /// Returns the dependency property object that represents the RangeOuterExtent property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="RangeOuterExtent"/>
        public static readonly DependencyProperty RangeOuterExtentProperty = DependencyProperty.Register(RangeOuterExtentPropertyName, typeof(double), typeof(XamLinearGauge), new PropertyMetadata(0.65, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(RangeOuterExtentPropertyName, e.OldValue, e.NewValue)));
        internal const string RangeOuterExtentPropertyName = "RangeOuterExtent";

        /// <summary>
        /// Specifies the Distance the ranges should be from the outside edge of the scale.
        /// </summary>
        /// <remarks>
        /// Defines the offset of the Outside, or right, of the Trench, Ranges, or Needle on the Linear Scale.
        /// The RangeInnerExtent or RangeOuterExtent will be overridden by the Inner or Outer extents defined based
        /// on the appearance of the needle selected.
        /// </remarks>
        [WidgetDefaultNumber(0.65)]
        public double RangeOuterExtent
        {
            get { return (double)GetValue(RangeOuterExtentProperty); }
            set { SetValue(RangeOuterExtentProperty, value); }
        }



        /// <summary>
        /// Returns the dependency property object that represents the ScaleOuterExtent property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="ScaleOuterExtent"/>
        public static readonly DependencyProperty ScaleOuterExtentProperty = DependencyProperty.Register(ScaleOuterExtentPropertyName, typeof(double), typeof(XamLinearGauge), new PropertyMetadata(0.65, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(ScaleOuterExtentPropertyName, e.OldValue, e.NewValue)));
        internal const string ScaleOuterExtentPropertyName = "ScaleOuterExtent";

        /// <summary>
        /// Specifies the Distance the Scale should be from the outside edge of the scale.
        /// </summary>
        /// <remarks>
        /// Defines the offset of the Outside, or right, of the Trench, Ranges, or Needle on the Linear Scale.
        /// The RangeInnerExtent or RangeOuterExtent will be overridden by the Inner or Outer extents defined based
        /// on the appearance of the needle selected.
        /// </remarks>
        [WidgetDefaultNumber(0.65)]
        public double ScaleOuterExtent
        {
            get { return (double)GetValue(ScaleOuterExtentProperty); }
            set { SetValue(ScaleOuterExtentProperty, value); }
        }



        /// <summary>
        /// Returns the dependency property object that represents the NeedleInnerExtent property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="NeedleInnerExtent"/>
        public static readonly DependencyProperty NeedleInnerExtentProperty = DependencyProperty.Register(NeedleInnerExtentPropertyName, typeof(double), typeof(XamLinearGauge), new PropertyMetadata(double.NaN, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(NeedleInnerExtentPropertyName, e.OldValue, e.NewValue)));
        internal const string NeedleInnerExtentPropertyName = "NeedleInnerExtent";

        /// <summary>
        /// Specifies the distance the needle should be from the inside edge of the scale.
        /// </summary>
        /// <remarks>
        /// Defines the offset of the Inside, or left, of the Needle or Wedge on the Linear Scale.
        /// </remarks>
        [WidgetDefaultNumber(double.NaN)]
        public double NeedleInnerExtent
        {
            get { return (double)GetValue(NeedleInnerExtentProperty); }
            set { SetValue(NeedleInnerExtentProperty, value); }
        }



        /// <summary>
        /// Returns the dependency property object that represents the NeedleOuterExtent property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="NeedleOuterExtent"/>
        public static readonly DependencyProperty NeedleOuterExtentProperty = DependencyProperty.Register(NeedleOuterExtentPropertyName, typeof(double), typeof(XamLinearGauge), new PropertyMetadata(double.NaN, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(NeedleOuterExtentPropertyName, e.OldValue, e.NewValue)));
        internal const string NeedleOuterExtentPropertyName = "NeedleOuterExtent";

        /// <summary>
        /// Specifies the distance the needle should be from the outside edge of the scale.
        /// </summary>
        /// <remarks>
        /// Defines the offset of the Outside, or right, of the Needle or Wedge on the Linear Scale.
        /// </remarks>
        [WidgetDefaultNumber(double.NaN)]
        public double NeedleOuterExtent
        {
            get { return (double)GetValue(NeedleOuterExtentProperty); }
            set { SetValue(NeedleOuterExtentProperty, value); }
        }



        /// <summary>
        /// Returns the dependency property object that represents the NeedleInnerBaseWidth property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="NeedleInnerBaseWidth"/>
        public static readonly DependencyProperty NeedleInnerBaseWidthProperty = DependencyProperty.Register(NeedleInnerBaseWidthPropertyName, typeof(double), typeof(XamLinearGauge), new PropertyMetadata(double.NaN, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(NeedleInnerBaseWidthPropertyName, e.OldValue, e.NewValue)));
        internal const string NeedleInnerBaseWidthPropertyName = "NeedleInnerBaseWidth";

        /// <summary>
        /// Specifies the width of the base of the needle.
        /// </summary>
        /// <remarks>
        /// Defines the base width at the left hand base of the Wedge Needle shape. This property will not be used on the Needle shape.
        /// </remarks>
        [WidgetDefaultNumber(double.NaN)]
        public double NeedleInnerBaseWidth
        {
            get { return (double)GetValue(NeedleInnerBaseWidthProperty); }
            set { SetValue(NeedleInnerBaseWidthProperty, value); }
        }



        /// <summary>
        /// Returns the dependency property object that represents the NeedleOuterBaseWidth property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="NeedleOuterBaseWidth"/>
        public static readonly DependencyProperty NeedleOuterBaseWidthProperty = DependencyProperty.Register(NeedleOuterBaseWidthPropertyName, typeof(double), typeof(XamLinearGauge), new PropertyMetadata(double.NaN, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(NeedleOuterBaseWidthPropertyName, e.OldValue, e.NewValue)));
        internal const string NeedleOuterBaseWidthPropertyName = "NeedleOuterBaseWidth";

        /// <summary>
        /// Specifies the Width of the base of the needle.
        /// </summary>
        /// <remarks>
        /// Defines the base width at the right hand base of the Wedge Needle shape. This property will not be used on the Needle shape.
        /// </remarks>
        [WidgetDefaultNumber(double.NaN)]
        public double NeedleOuterBaseWidth
        {
            get { return (double)GetValue(NeedleOuterBaseWidthProperty); }
            set { SetValue(NeedleOuterBaseWidthProperty, value); }
        }



        /// <summary>
        /// Returns the dependency property object that represents the NeedleInnerPointWidth property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="NeedleInnerPointWidth"/>
        public static readonly DependencyProperty NeedleInnerPointWidthProperty = DependencyProperty.Register(NeedleInnerPointWidthPropertyName, typeof(double), typeof(XamLinearGauge), new PropertyMetadata(double.NaN, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(NeedleInnerPointWidthPropertyName, e.OldValue, e.NewValue)));
        internal const string NeedleInnerPointWidthPropertyName = "NeedleInnerPointWidth";

        /// <summary>
        /// Specifies the width of the point (or tip) of the needle.
        /// </summary>
        /// <remarks>
        /// Defines the width at the top end of the left hand side of the Wedge Needle shape.
        /// </remarks>
        [WidgetDefaultNumber(double.NaN)]
        public double NeedleInnerPointWidth
        {
            get { return (double)GetValue(NeedleInnerPointWidthProperty); }
            set { SetValue(NeedleInnerPointWidthProperty, value); }
        }



        /// <summary>
        /// Returns the dependency property object that represents the NeedleOuterPointWidth property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="NeedleOuterPointWidth"/>
        public static readonly DependencyProperty NeedleOuterPointWidthProperty = DependencyProperty.Register(NeedleOuterPointWidthPropertyName, typeof(double), typeof(XamLinearGauge), new PropertyMetadata(double.NaN, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(NeedleOuterPointWidthPropertyName, e.OldValue, e.NewValue)));
        internal const string NeedleOuterPointWidthPropertyName = "NeedleOuterPointWidth";

        /// <summary>
        /// Specifies the Width of the point (or tip) of the needle.
        /// </summary>
        /// <remarks>
        /// Defines the width at the top end of the right hand side of the Wedge Needle shape.
        /// </remarks>
        [WidgetDefaultNumber(double.NaN)]
        public double NeedleOuterPointWidth
        {
            get { return (double)GetValue(NeedleOuterPointWidthProperty); }
            set { SetValue(NeedleOuterPointWidthProperty, value); }
        }



        /// <summary>
        /// Returns the dependency property object that represents the NeedleInnerPointExtent property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="NeedleInnerPointExtent"/>
        public static readonly DependencyProperty NeedleInnerPointExtentProperty = DependencyProperty.Register(NeedleInnerPointExtentPropertyName, typeof(double), typeof(XamLinearGauge), new PropertyMetadata(double.NaN, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(NeedleInnerPointExtentPropertyName, e.OldValue, e.NewValue)));
        internal const string NeedleInnerPointExtentPropertyName = "NeedleInnerPointExtent";

        /// <summary>
        /// Specifies the Distance the Point or Tip of the Needle should be from the inside edge of the linear view.
        /// </summary>
        /// <remarks>
        /// Defines the offset of the Inside, or left, of the Point, or Tip, of the Needle on the Linear Scale.
        /// </remarks>
        [WidgetDefaultNumber(double.NaN)]
        public double NeedleInnerPointExtent
        {
            get { return (double)GetValue(NeedleInnerPointExtentProperty); }
            set { SetValue(NeedleInnerPointExtentProperty, value); }
        }



        /// <summary>
        /// Returns the dependency property object that represents the NeedleOuterPointExtent property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="NeedleOuterPointExtent"/>
        public static readonly DependencyProperty NeedleOuterPointExtentProperty = DependencyProperty.Register(NeedleOuterPointExtentPropertyName, typeof(double), typeof(XamLinearGauge), new PropertyMetadata(double.NaN, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(NeedleOuterPointExtentPropertyName, e.OldValue, e.NewValue)));
        internal const string NeedleOuterPointExtentPropertyName = "NeedleOuterPointExtent";

        /// <summary>
        /// Specifies the Distance the Point or Tip of the Needle should be from the outside edge of the linear view.
        /// </summary>
        /// <remarks>
        /// Defines the offset of the Outside, or right, of the Point, or Tip, of the Needle on the Linear Scale.
        /// </remarks>
        [WidgetDefaultNumber(double.NaN)]
        public double NeedleOuterPointExtent
        {
            get { return (double)GetValue(NeedleOuterPointExtentProperty); }
            set { SetValue(NeedleOuterPointExtentProperty, value); }
        }
        #endregion //Needle

        #region Ticks and Labels

        #region Interval and Tick Count

        /// <summary>
        /// Returns the dependency property object that represents the Interval property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="Interval"/>
        public static readonly DependencyProperty IntervalProperty = DependencyProperty.Register(IntervalPropertyName, typeof(double), typeof(XamLinearGauge), new PropertyMetadata(double.NaN, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(IntervalPropertyName, e.OldValue, e.NewValue)));
        internal const string IntervalPropertyName = "Interval";

        /// <summary>
        /// Specifies how far apart each tick on the XamLinearGauge will be drawn.
        /// </summary>
        /// <remarks>
        /// The Interval of the XamLinearGauge is based off the MinimumValue and MaximumValue of the XamLinearGauge.
        /// For example, if the MinimumValue is 0, and the MaximumValue is 100, then the default interval for the ticks will be 100-0/10=10.
        /// </remarks>
        [WidgetDefaultNumber(double.NaN)]
        public double Interval
        {
            get { return (double)GetValue(IntervalProperty); }
            set { SetValue(IntervalProperty, value); }
        }



        /// <summary>
        /// Returns the dependency property object that represents the TicksPostInitial property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="TicksPostInitial"/>
        public static readonly DependencyProperty TicksPostInitialProperty = DependencyProperty.Register(TicksPostInitialPropertyName, typeof(double), typeof(XamLinearGauge), new PropertyMetadata(0.0, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(TicksPostInitialPropertyName, e.OldValue, e.NewValue)));
        internal const string TicksPostInitialPropertyName = "TicksPostInitial";

        /// <summary>
        /// Specifies how many pixels of empty space will be on the scale starting from the MinimumValue.
        /// </summary>
        public double TicksPostInitial
        {
            get { return (double)GetValue(TicksPostInitialProperty); }
            set { SetValue(TicksPostInitialProperty, value); }
        }



        /// <summary>
        /// Returns the dependency property object that represents the TicksPreTerminal property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="TicksPreTerminal"/>
        public static readonly DependencyProperty TicksPreTerminalProperty = DependencyProperty.Register(TicksPreTerminalPropertyName, typeof(double), typeof(XamLinearGauge), new PropertyMetadata(0.0, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(TicksPreTerminalPropertyName, e.OldValue, e.NewValue)));
        internal const string TicksPreTerminalPropertyName = "TicksPreTerminal";

        /// <summary>
        /// Specifies how many pixels of empty space will be on the scale ending from the MaximumValue.
        /// </summary>
        public double TicksPreTerminal
        {
            get { return (double)GetValue(TicksPreTerminalProperty); }
            set { SetValue(TicksPreTerminalProperty, value); }
        }


        /// <summary>
        /// Returns the dependency property object that represents the LabelInterval property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="LabelInterval"/>
        public static readonly DependencyProperty LabelIntervalProperty = DependencyProperty.Register(LabelIntervalPropertyName, typeof(double), typeof(XamLinearGauge), new PropertyMetadata(double.NaN, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(LabelIntervalPropertyName, e.OldValue, e.NewValue)));
        internal const string LabelIntervalPropertyName = "LabelInterval";

        /// <summary>
        /// Specifies how much of a Value step for the labels to be put on the scale.
        /// </summary>
        /// <remarks>
        /// Examples: If your MinimumValue was 0 and your MaximumValue was 100 with an Interval of 10, using a LabelInterval of 10 would draw labels at 0, 10, 20, 30, 40, .. 100. If the LabelInterval was 20, then the labels would go 0, 20, 40, 60, 80 and 100.
        /// </remarks>
        [WidgetDefaultNumber(double.NaN)]
        public double LabelInterval
        {
            get { return (double)GetValue(LabelIntervalProperty); }
            set { SetValue(LabelIntervalProperty, value); }
        }


        /// <summary>
        /// Returns the dependency property object that represents the LabelExtent property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="LabelExtent"/>
        public static readonly DependencyProperty LabelExtentProperty = DependencyProperty.Register(LabelExtentPropertyName, typeof(double), typeof(XamLinearGauge), new PropertyMetadata(0.0, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(LabelExtentPropertyName, e.OldValue, e.NewValue)));
        internal const string LabelExtentPropertyName = "LabelExtent";

        /// <summary>
        /// Specifies the distance from the scale that the labels will be drawn.
        /// </summary>
        public double LabelExtent
        {
            get { return (double)GetValue(LabelExtentProperty); }
            set { SetValue(LabelExtentProperty, value); }
        }

        /// <summary>
        /// Returns the dependency property object that represents the LabelsPostInitial property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="LabelsPostInitial"/>
        public static readonly DependencyProperty LabelsPostInitialProperty = DependencyProperty.Register(LabelsPostInitialPropertyName, typeof(double), typeof(XamLinearGauge), new PropertyMetadata(0.0, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(LabelsPostInitialPropertyName, e.OldValue, e.NewValue)));
        internal const string LabelsPostInitialPropertyName = "LabelsPostInitial";

        /// <summary>
        /// Specifies how many pixels of empty space will be before the labels drawn on the scale starting from the MinimumValue.
        /// </summary>
        public double LabelsPostInitial
        {
            get { return (double)GetValue(LabelsPostInitialProperty); }
            set { SetValue(LabelsPostInitialProperty, value); }
        }

        /// <summary>
        /// Returns the dependency property object that represents the LabelsPreTerminal property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="LabelsPreTerminal"/>
        public static readonly DependencyProperty LabelsPreTerminalProperty = DependencyProperty.Register(LabelsPreTerminalPropertyName, typeof(double), typeof(XamLinearGauge), new PropertyMetadata(0.0, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(LabelsPreTerminalPropertyName, e.OldValue, e.NewValue)));
        internal const string LabelsPreTerminalPropertyName = "LabelsPreTerminal";

        /// <summary>
        /// Specifies how many pixels of empty space will be before the labels drawn on the scale ending from the MaximumValue.
        /// </summary>
        public double LabelsPreTerminal
        {
            get { return (double)GetValue(LabelsPreTerminalProperty); }
            set { SetValue(LabelsPreTerminalProperty, value); }
        }


        /// <summary>
        /// Returns the dependency property object that represents the MinorTickCount property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="MinorTickCount"/>
        public static readonly DependencyProperty MinorTickCountProperty = DependencyProperty.Register(MinorTickCountPropertyName, typeof(double), typeof(XamLinearGauge), new PropertyMetadata(4.0, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(MinorTickCountPropertyName, e.OldValue, e.NewValue)));
        internal const string MinorTickCountPropertyName = "MinorTickCount";

        /// <summary>
        /// Specifies the number of minor ticks to place on the scale between the major ticks.
        /// </summary>
        [WidgetDefaultNumber(4)]
        public double MinorTickCount
        {
            get { return (double)GetValue(MinorTickCountProperty); }
            set { SetValue(MinorTickCountProperty, value); }
        }

        #endregion //Interval and Tick Count

        #region Rendering Control for Ticks

        /// <summary>
        /// Returns the dependency property object that represents the TickStartExtent property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="TickStartExtent"/>
        public static readonly DependencyProperty TickStartExtentProperty = DependencyProperty.Register(TickStartExtentPropertyName, typeof(double), typeof(XamLinearGauge), new PropertyMetadata(0.05, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(TickStartExtentPropertyName, e.OldValue, e.NewValue)));
        internal const string TickStartExtentPropertyName = "TickStartExtent";

        /// <summary>
        /// Specifies how far the ticks are drawn from the start of the scale towards the end of the scale, where 0 is at the start and 1 is at the end.
        /// </summary>
        [WidgetDefaultNumber(0.05)]
        public double TickStartExtent
        {
            get { return (double)GetValue(TickStartExtentProperty); }
            set { SetValue(TickStartExtentProperty, value); }
        }



        /// <summary>
        /// Returns the dependency property object that represents the TickEndExtent property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="TickEndExtent"/>
        public static readonly DependencyProperty TickEndExtentProperty = DependencyProperty.Register(TickEndExtentPropertyName, typeof(double), typeof(XamLinearGauge), new PropertyMetadata(0.65, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(TickEndExtentPropertyName, e.OldValue, e.NewValue)));
        internal const string TickEndExtentPropertyName = "TickEndExtent";

        /// <summary>
        /// Specifies how far the ticks are drawn from the end of the scale towards the start of the scale, where 0 is at the start and 1 is at the end.
        /// </summary>
        [WidgetDefaultNumber(0.65)]
        public double TickEndExtent
        {
            get { return (double)GetValue(TickEndExtentProperty); }
            set { SetValue(TickEndExtentProperty, value); }
        }



        /// <summary>
        /// Returns the dependency property object that represents the TickStrokeThickness property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="TickStrokeThickness"/>
        public static readonly DependencyProperty TickStrokeThicknessProperty = DependencyProperty.Register(TickStrokeThicknessPropertyName, typeof(double), typeof(XamLinearGauge), new PropertyMetadata(2.0, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(TickStrokeThicknessPropertyName, e.OldValue, e.NewValue)));
        internal const string TickStrokeThicknessPropertyName = "TickStrokeThickness";

        /// <summary>
        /// Specifies the thickness of the tick marks at each interval along the scale (like the hour marks in a clock).
        /// </summary>
        [WidgetDefaultNumber(2)]
        [TreatAsDP]
        public double TickStrokeThickness
        {
            get { return (double)GetValue(TickStrokeThicknessProperty); }
            set { SetValue(TickStrokeThicknessProperty, value); }
        }



        /// <summary>
        /// Returns the dependency property object that represents the TickBrush property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="TickBrush"/>
        public static readonly DependencyProperty TickBrushProperty = DependencyProperty.Register(TickBrushPropertyName, typeof(Brush), typeof(XamLinearGauge), new PropertyMetadata(null, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(TickBrushPropertyName, e.OldValue, e.NewValue)));
        internal const string TickBrushPropertyName = "TickBrush";

        /// <summary>
        /// Specifies the Color of the Major ticks of the XamLinearGauge.
        /// </summary>
        public Brush TickBrush
        {
            get { return (Brush)GetValue(TickBrushProperty); }
            set { SetValue(TickBrushProperty, value); }
        }



        /// <summary>
        /// Returns the dependency property object that represents the FontBrush property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="FontBrush"/>
        public static readonly DependencyProperty FontBrushProperty = DependencyProperty.Register(FontBrushPropertyName, typeof(Brush), typeof(XamLinearGauge), new PropertyMetadata(null, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(FontBrushPropertyName, e.OldValue, e.NewValue)));
        internal const string FontBrushPropertyName = "FontBrush";

        /// <summary>
        /// Specifies the Font Color for the labels along the scale of the XamLinearGauge.
        /// </summary>
        public Brush FontBrush
        {
            get { return (Brush)GetValue(FontBrushProperty); }
            set { SetValue(FontBrushProperty, value); }
        }
        #endregion //Rendering Control for Ticks

        #region Rendering Control for Needles

        /// <summary>
        /// Returns the dependency property object that represents the NeedleBreadth property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="NeedleBreadth"/>
        public static readonly DependencyProperty NeedleBreadthProperty = DependencyProperty.Register(NeedleBreadthPropertyName, typeof(double), typeof(XamLinearGauge), new PropertyMetadata(6.0, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(NeedleBreadthPropertyName, e.OldValue, e.NewValue)));
        internal const string NeedleBreadthPropertyName = "NeedleBreadth";

        /// <summary>
        /// Specifies the width of the needle on the scale.
        /// </summary>
        /// <remarks>
        /// This property is used ONLY on the Needle Shape. The other available shapes for the needle of the XamLinearGauge use the host of NeedleInnerBaseWidth, NeedleInnerPointWidth,
        /// NeedleOuterBaseWidth, and NeedleOuterPointWidth properties to specify the width of the needle shape being shown.
        /// </remarks>
        [WidgetDefaultNumber(6)]
        [TreatAsDP]
        public double NeedleBreadth
        {
            get { return (double)GetValue(NeedleBreadthProperty); }
            set { SetValue(NeedleBreadthProperty, value); }
        }



        /// <summary>
        /// Returns the dependency property object that represents the NeedleBrush property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="NeedleBrush"/>
        public static readonly DependencyProperty NeedleBrushProperty = DependencyProperty.Register(NeedleBrushPropertyName, typeof(Brush), typeof(XamLinearGauge), new PropertyMetadata(null, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(NeedleBrushPropertyName, e.OldValue, e.NewValue)));
        internal const string NeedleBrushPropertyName = "NeedleBrush";

        /// <summary>
        /// Specifies the Fill Color for the Needle, if the linear shape is not NeedleShape.None.
        /// </summary>
        public Brush NeedleBrush
        {
            get { return (Brush)GetValue(NeedleBrushProperty); }
            set { SetValue(NeedleBrushProperty, value); }
        }



        /// <summary>
        /// Returns the dependency property object that represents the NeedleOutline property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="NeedleOutline"/>
        public static readonly DependencyProperty NeedleOutlineProperty = DependencyProperty.Register(NeedleOutlinePropertyName, typeof(Brush), typeof(XamLinearGauge), new PropertyMetadata(null, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(NeedleOutlinePropertyName, e.OldValue, e.NewValue)));
        internal const string NeedleOutlinePropertyName = "NeedleOutline";

        /// <summary>
        /// Specifies the outline color for the needle of the XamLinearGauge.
        /// </summary>
        public Brush NeedleOutline
        {
            get { return (Brush)GetValue(NeedleOutlineProperty); }
            set { SetValue(NeedleOutlineProperty, value); }
        }



        /// <summary>
        /// Returns the dependency property object that represents the NeedleStrokeThickness property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="NeedleStrokeThickness"/>
        public static readonly DependencyProperty NeedleStrokeThicknessProperty = DependencyProperty.Register(NeedleStrokeThicknessPropertyName, typeof(double), typeof(XamLinearGauge), new PropertyMetadata(1.0, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(NeedleStrokeThicknessPropertyName, e.OldValue, e.NewValue)));
        internal const string NeedleStrokeThicknessPropertyName = "NeedleStrokeThickness";

        /// <summary>
        /// Specifies the stroke thickness of the needle.
        /// </summary>
        [WidgetDefaultNumber(1)]
        [TreatAsDP]
        public double NeedleStrokeThickness
        {
            get { return (double)GetValue(NeedleStrokeThicknessProperty); }
            set { SetValue(NeedleStrokeThicknessProperty, value); }
        }
        #endregion //Rendering Control for Needles

        #region Rendering Control for Minor Ticks

        /// <summary>
        /// Returns the dependency property object that represents the MinorTickStartExtent property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="MinorTickStartExtent"/>
        public static readonly DependencyProperty MinorTickStartExtentProperty = DependencyProperty.Register(MinorTickStartExtentPropertyName, typeof(double), typeof(XamLinearGauge), new PropertyMetadata(0.05, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(MinorTickStartExtentPropertyName, e.OldValue, e.NewValue)));
        internal const string MinorTickStartExtentPropertyName = "MinorTickStartExtent";

        /// <summary>
        /// Specifies how far the minor ticks should be drawn from the start of the scale towards the end of the scale, where 0 is at the start and 1 is at the end.
        /// </summary>
        [WidgetDefaultNumber(0.05)]
        public double MinorTickStartExtent
        {
            get { return (double)GetValue(MinorTickStartExtentProperty); }
            set { SetValue(MinorTickStartExtentProperty, value); }
        }



        /// <summary>
        /// Returns the dependency property object that represents the MinorTickEndExtent property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="MinorTickEndExtent"/>
        public static readonly DependencyProperty MinorTickEndExtentProperty = DependencyProperty.Register(MinorTickEndExtentPropertyName, typeof(double), typeof(XamLinearGauge), new PropertyMetadata(0.35, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(MinorTickEndExtentPropertyName, e.OldValue, e.NewValue)));
        internal const string MinorTickEndExtentPropertyName = "MinorTickEndExtent";

        /// <summary>
        /// Specifies how far the minor ticks should be drawn from the end of the scale towards the start of the scale, where 0 is at the start and 1 is at the end.
        /// </summary>
        [WidgetDefaultNumber(0.35)]
        public double MinorTickEndExtent
        {
            get { return (double)GetValue(MinorTickEndExtentProperty); }
            set { SetValue(MinorTickEndExtentProperty, value); }
        }



        /// <summary>
        /// Returns the dependency property object that represents the MinorTickStrokeThickness property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="MinorTickStrokeThickness"/>
        public static readonly DependencyProperty MinorTickStrokeThicknessProperty = DependencyProperty.Register(MinorTickStrokeThicknessPropertyName, typeof(double), typeof(XamLinearGauge), new PropertyMetadata(1.0, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(MinorTickStrokeThicknessPropertyName, e.OldValue, e.NewValue)));
        internal const string MinorTickStrokeThicknessPropertyName = "MinorTickStrokeThickness";

        /// <summary>
        /// Specifies the stroke thickness of the minor ticks on the XamLinearGauge.
        /// </summary>
        [WidgetDefaultNumber(1)]
        [TreatAsDP]
        public double MinorTickStrokeThickness
        {
            get { return (double)GetValue(MinorTickStrokeThicknessProperty); }
            set { SetValue(MinorTickStrokeThicknessProperty, value); }
        }



        /// <summary>
        /// Returns the dependency property object that represents the MinorTickBrush property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="MinorTickBrush"/>
        public static readonly DependencyProperty MinorTickBrushProperty = DependencyProperty.Register(MinorTickBrushPropertyName, typeof(Brush), typeof(XamLinearGauge), new PropertyMetadata(null, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(MinorTickBrushPropertyName, e.OldValue, e.NewValue)));
        internal const string MinorTickBrushPropertyName = "MinorTickBrush";

        /// <summary>
        /// Specifies the Color of the Minor ticks of the XamLinearGauge.
        /// </summary>
        public Brush MinorTickBrush
        {
            get { return (Brush)GetValue(MinorTickBrushProperty); }
            set { SetValue(MinorTickBrushProperty, value); }
        }

        #endregion //Rendering Control for Minor Ticks

        #region Rendering Control for Backing

        /// <summary>
        /// Returns the dependency property object that represents the IsScaleInverted property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="IsScaleInverted"/>
        public static readonly DependencyProperty IsScaleInvertedProperty = DependencyProperty.Register(IsScaleInvertedPropertyName, typeof(bool), typeof(XamLinearGauge), new PropertyMetadata(false, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(IsScaleInvertedPropertyName, e.OldValue, e.NewValue)));
        internal const string IsScaleInvertedPropertyName = "IsScaleInverted";

        /// <summary>
        /// Specifies whether the scale values should be flipped on the XamLinearGauge.
        /// </summary>
        /// <remarks>
        /// Example: If your MinimumValue was 0 and your MaximumValue was 100, then the ticks/labels/ranges would be set:
        /// for a Horizontal left-to-right scale, left is min and right is max, otherwise max is left and min it right.
        /// For a Vertical down-to-up scale, bottom is min and top is max, otherwise max is on the bottom and min is on the top.
        ///</remarks>
        [WidgetDefaultBoolean(false)]
        public bool IsScaleInverted
        {
            get { return (bool)GetValue(IsScaleInvertedProperty); }
            set { SetValue(IsScaleInvertedProperty, value); }
        }



        /// <summary>
        /// Returns the dependency property object that represents the BackingBrush property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="BackingBrush"/>
        public static readonly DependencyProperty BackingBrushProperty = DependencyProperty.Register(BackingBrushPropertyName, typeof(Brush), typeof(XamLinearGauge), new PropertyMetadata(null, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(BackingBrushPropertyName, e.OldValue, e.NewValue)));
        internal const string BackingBrushPropertyName = "BackingBrush";

        /// <summary>
        /// Specifies the fill color for the background between the inner edge and outer edge of the single rail trench on the XamLinearGauge.
        /// </summary>
        public Brush BackingBrush
        {
            get { return (Brush)GetValue(BackingBrushProperty); }
            set { SetValue(BackingBrushProperty, value); }
        }



        /// <summary>
        /// Returns the dependency property object that represents the BackingOutline property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="BackingOutline"/>
        public static readonly DependencyProperty BackingOutlineProperty = DependencyProperty.Register(BackingOutlinePropertyName, typeof(Brush), typeof(XamLinearGauge), new PropertyMetadata(null, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(BackingOutlinePropertyName, e.OldValue, e.NewValue)));
        internal const string BackingOutlinePropertyName = "BackingOutline";

        /// <summary>
        /// Specifies the outline color of the single rail trench on the XamLinearGauge.
        /// </summary>
        public Brush BackingOutline
        {
            get { return (Brush)GetValue(BackingOutlineProperty); }
            set { SetValue(BackingOutlineProperty, value); }
        }



        /// <summary>
        /// Returns the dependency property object that represents the BackingStrokeThickness property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="BackingStrokeThickness"/>
        public static readonly DependencyProperty BackingStrokeThicknessProperty = DependencyProperty.Register(BackingStrokeThicknessPropertyName, typeof(double), typeof(XamLinearGauge), new PropertyMetadata(2.0, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(BackingStrokeThicknessPropertyName, e.OldValue, e.NewValue)));
        internal const string BackingStrokeThicknessPropertyName = "BackingStrokeThickness";

        /// <summary>
        /// Specifies the stroke thickness of the outline of the single rail trench on the XamLinearGauge.
        /// </summary>
        [WidgetDefaultNumber(2)]
        [TreatAsDP]
        public double BackingStrokeThickness
        {
            get { return (double)GetValue(BackingStrokeThicknessProperty); }
            set { SetValue(BackingStrokeThicknessProperty, value); }
        }



        /// <summary>
        /// Returns the dependency property object that represents the BackingInnerExtent property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="BackingInnerExtent"/>
        public static readonly DependencyProperty BackingInnerExtentProperty = DependencyProperty.Register(BackingInnerExtentPropertyName, typeof(double), typeof(XamLinearGauge), new PropertyMetadata(0.0, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(BackingInnerExtentPropertyName, e.OldValue, e.NewValue)));
        internal const string BackingInnerExtentPropertyName = "BackingInnerExtent";

        /// <summary>
        /// Specifies how wide the trench is from inside edge towards the inside and outside edge.
        /// </summary>
        public double BackingInnerExtent
        {
            get { return (double)GetValue(BackingInnerExtentProperty); }
            set { SetValue(BackingInnerExtentProperty, value); }
        }



        /// <summary>
        /// Returns the dependency property object that represents the BackingOuterExtent property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="BackingOuterExtent"/>
        public static readonly DependencyProperty BackingOuterExtentProperty = DependencyProperty.Register(BackingOuterExtentPropertyName, typeof(double), typeof(XamLinearGauge), new PropertyMetadata(1.0, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(BackingOuterExtentPropertyName, e.OldValue, e.NewValue)));
        internal const string BackingOuterExtentPropertyName = "BackingOuterExtent";

        /// <summary>
        /// Specifies how wide the trench is from outside edge towards the inside and outside edge.
        /// </summary>
        [WidgetDefaultNumber(1)]
        public double BackingOuterExtent
        {
            get { return (double)GetValue(BackingOuterExtentProperty); }
            set { SetValue(BackingOuterExtentProperty, value); }
        }

        #endregion //Rendering Control for Backing

        #region Rendering Control for Scale

        /// <summary>
        /// Returns the dependency property object that represents the ScaleStartExtent property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="ScaleStartExtent"/>
        public static readonly DependencyProperty ScaleStartExtentProperty = DependencyProperty.Register(ScaleStartExtentPropertyName, typeof(double), typeof(XamLinearGauge), new PropertyMetadata(0.05, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(ScaleStartExtentPropertyName, e.OldValue, e.NewValue)));
        internal const string ScaleStartExtentPropertyName = "ScaleStartExtent";

        /// <summary>
        /// Specifies the distance from the start edge of the view that the starting point of the scale should be located.
        /// </summary>
        /// <remarks>
        /// Used to determine the starting point of the linear gauge's scale, which in turn determines how big of a distance the linear gauge has to render.
        /// </remarks>
        [WidgetDefaultNumber(0.05)]
        public double ScaleStartExtent
        {
            get { return (double)GetValue(ScaleStartExtentProperty); }
            set { SetValue(ScaleStartExtentProperty, value); }
        }



        /// <summary>
        /// Returns the dependency property object that represents the ScaleEndExtent property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="ScaleEndExtent"/>
        public static readonly DependencyProperty ScaleEndExtentProperty = DependencyProperty.Register(ScaleEndExtentPropertyName, typeof(double), typeof(XamLinearGauge), new PropertyMetadata(0.95, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(ScaleEndExtentPropertyName, e.OldValue, e.NewValue)));
        internal const string ScaleEndExtentPropertyName = "ScaleEndExtent";

        /// <summary>
        /// Specifies the distance from the start edge of the view that the ending point of the scale should be located.
        /// </summary>
        /// <remarks>
        /// Used to determine the ending point of the linear gauge's scale, which in turn determines how big of a distance the linear gauge has to render. The end extent has to be larger that the start extent in order to draw the scale as such.
        /// </remarks>
        [WidgetDefaultNumber(0.95)]
        public double ScaleEndExtent
        {
            get { return (double)GetValue(ScaleEndExtentProperty); }
            set { SetValue(ScaleEndExtentProperty, value); }
        }



        /// <summary>
        /// Returns the dependency property object that represents the ScaleBrush property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="ScaleBrush"/>
        public static readonly DependencyProperty ScaleBrushProperty = DependencyProperty.Register(ScaleBrushPropertyName, typeof(Brush), typeof(XamLinearGauge), new PropertyMetadata(null, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(ScaleBrushPropertyName, e.OldValue, e.NewValue)));
        internal const string ScaleBrushPropertyName = "ScaleBrush";

        /// <summary>
        /// Specifies the Color of the scale being displayed on the XamLinearGauge, if any.
        /// </summary>
        public Brush ScaleBrush
        {
            get { return (Brush)GetValue(ScaleBrushProperty); }
            set { SetValue(ScaleBrushProperty, value); }
        }



        /// <summary>
        /// Returns the dependency property object that represents the ScaleOutline property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="ScaleOutline"/>
        public static readonly DependencyProperty ScaleOutlineProperty = DependencyProperty.Register(ScaleOutlinePropertyName, typeof(Brush), typeof(XamLinearGauge), new PropertyMetadata(null, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(ScaleOutlinePropertyName, e.OldValue, e.NewValue)));
        internal const string ScaleOutlinePropertyName = "ScaleOutline";

        /// <summary>
        /// Specifies the outline color of the scale section of the XamLinearGauge.
        /// </summary>
        public Brush ScaleOutline
        {
            get { return (Brush)GetValue(ScaleOutlineProperty); }
            set { SetValue(ScaleOutlineProperty, value); }
        }



        /// <summary>
        /// Returns the dependency property object that represents the ScaleStrokeThickness property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="ScaleStrokeThickness"/>
        public static readonly DependencyProperty ScaleStrokeThicknessProperty = DependencyProperty.Register(ScaleStrokeThicknessPropertyName, typeof(double), typeof(XamLinearGauge), new PropertyMetadata(1.0, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(ScaleStrokeThicknessPropertyName, e.OldValue, e.NewValue)));
        internal const string ScaleStrokeThicknessPropertyName = "ScaleStrokeThickness";

        /// <summary>
        /// Specifies the stroke thickness of the Scale of the XamLinearGauge.
        /// </summary>
        [WidgetDefaultNumber(1)]
        [TreatAsDP]
        public double ScaleStrokeThickness
        {
            get { return (double)GetValue(ScaleStrokeThicknessProperty); }
            set { SetValue(ScaleStrokeThicknessProperty, value); }
        }

        #endregion //Rendering Control for Scale

        #region MergeViewPorts

        /// <summary>
        /// Returns the dependency property object that represents the MergeViewPorts property of the XamLinearGauge class.
        /// </summary>
        private static readonly DependencyProperty MergeViewPortsProperty = DependencyProperty.Register(MergeViewPortsPropertyName, typeof(bool), typeof(XamLinearGauge), new PropertyMetadata(false, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(MergeViewPortsPropertyName, e.OldValue, e.NewValue)));
        internal const string MergeViewPortsPropertyName = "MergeViewPorts";

        /// <summary>
        /// Gets or sets whether Labels and Ticks should be part of the Scale, or if they should be rendered in their own Viewport space
        /// </summary>
        /// <seealso cref="MergeViewPortsProperty"/>
        /// <value>
        /// Returns or accepts a bool value to determine whether the Scale renders it's own Viewports.
        /// Defaults: <c>false</c>
        /// </value>
        private bool MergeViewPorts
        {
            get
            {
                return (bool)GetValue(MergeViewPortsProperty);
            }
            set
            {
                SetValue(MergeViewPortsProperty, value);
            }
        }

        #endregion // MergeViewPorts Dependency Property

        #region IsNeedleDraggingEnabled

        /// <summary>
        /// Returns the dependency property object that represents the IsNeedleDraggingEnabled property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="IsNeedleDraggingEnabled"/>
        public static readonly DependencyProperty IsNeedleDraggingEnabledProperty = DependencyProperty.Register(IsNeedleDraggingEnabledPropertyName, typeof(bool), typeof(XamLinearGauge), new PropertyMetadata(false, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(IsNeedleDraggingEnabledPropertyName, e.OldValue, e.NewValue)));
        internal const string IsNeedleDraggingEnabledPropertyName = "IsNeedleDraggingEnabled";

        private bool _isDragging;

        /// <summary>
        /// Gets or sets whether the needle of the XamLinearGauge can be dragged using the mouse input.
        /// </summary>
        [WidgetDefaultBoolean(false)]
        public bool IsNeedleDraggingEnabled
        {
            get { return (bool)GetValue(IsNeedleDraggingEnabledProperty); }
            set { SetValue(IsNeedleDraggingEnabledProperty, value); }
        }

        #endregion // IsNeedleDraggingEnabled

        #region LabelFormat

        /// <summary>
        /// Returns the dependency property object that represents the LabelFormat property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="LabelFormat"/>
        public static readonly DependencyProperty LabelFormatProperty = DependencyProperty.Register(LabelFormatPropertyName, typeof(string), typeof(XamLinearGauge), new PropertyMetadata(null, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(LabelFormatPropertyName, e.OldValue, e.NewValue)));
        internal const string LabelFormatPropertyName = "LabelFormat";

        /// <summary>
        /// Gets or sets the formatting applied to the display text of the label on the scale.
        /// </summary>
        /// <value>Any valid format string can be used.</value>
        /// <remarks>
        /// <para class="body"><b>Note: </b>
        /// The value can be formatted by using the
        /// <see href="http://msdn2.microsoft.com/library/fbxft59x">ToString(String)</see>
        /// method. In order to format strings you must use the syntax described in the
        /// <see href="http://msdn2.microsoft.com/library/26etazsy">Formatting Overview</see>
        /// help topic.</para>
        /// </remarks>
        public string LabelFormat
        {
            get { return (string)GetValue(LabelFormatProperty); }
            set { SetValue(LabelFormatProperty, value); }
        }



        /// <summary>
        /// Returns the dependency property object that represents the LabelFormatSpecifiers property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="LabelFormatSpecifiers"/>
        public static readonly DependencyProperty LabelFormatSpecifiersProperty = DependencyProperty.Register(LabelFormatSpecifiersPropertyName, typeof(object[]), typeof(XamLinearGauge), new PropertyMetadata(null, (sender, e) => ((XamLinearGauge)sender).OnPropertyChanged(LabelFormatSpecifiersPropertyName, e.OldValue, e.NewValue)));
        internal const string LabelFormatSpecifiersPropertyName = "LabelFormatSpecifiers";

        /// <summary>
        /// Gets or sets the LabelFormatSpecifiers collection that this <see cref="XamLinearGauge"/> instance uses to determine all data display and formatting settings.
        /// </summary>
        [WidgetDefaultString("null")]
        [JsonAPITreatAsCollection("FormatSpecifier")]
        public object[] LabelFormatSpecifiers
        {
            get
            {
                return (object[])GetValue(LabelFormatSpecifiersProperty);
            }
            set
            {
                SetValue(LabelFormatSpecifiersProperty, value);
            }
        }

        internal BindingFormatter BindingFormatter
        {
            get;
            set;
        }

        #endregion // LabelFormat

        #region Title Properties

        /// <summary>
        /// Returns the dependency property object that represents the Title property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="Title"/>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(TitlePropertyName, typeof(string), typeof(XamLinearGauge), new PropertyMetadata(null, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(TitlePropertyName, e.OldValue, e.NewValue)));
        internal const string TitlePropertyName = "Title";

        /// <summary>
        /// Specifies the text to be rendered as the Title for the XamLinearGauge on the scale near the Labels.
        /// </summary>
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }



        /// <summary>
        /// Returns the dependency property object that represents the Subtitle property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="Subtitle"/>
        public static readonly DependencyProperty SubtitleProperty = DependencyProperty.Register(SubtitlePropertyName, typeof(string), typeof(XamLinearGauge), new PropertyMetadata(null, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(SubtitlePropertyName, e.OldValue, e.NewValue)));
        internal const string SubtitlePropertyName = "Subtitle";

        /// <summary>
        /// Specifies the text to be rendered as a Subtitle for the XamLinearGauge on the scale near the Labels.
        /// </summary>
        public string Subtitle
        {
            get { return (string)GetValue(SubtitleProperty); }
            set { SetValue(SubtitleProperty, value); }
        }



        /// <summary>
        /// Returns the dependency property object that represents the TitlesPosition property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="TitlesPosition"/>
        public static readonly DependencyProperty TitlesPositionProperty = DependencyProperty.Register(TitlesPositionPropertyName, typeof(TitlesPosition), typeof(XamLinearGauge), new PropertyMetadata(TitlesPosition.ScaleStart, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(TitlesPositionPropertyName, e.OldValue, e.NewValue)));
        internal const string TitlesPositionPropertyName = "TitlesPosition";

        /// <summary>
        /// Specifies where the titles of the XamLinearGauge should be placed.
        /// </summary>
        /// <remarks>
        /// Option sets: Scale.Horizontal.Left towards the Right, Scale.Horizontal.Right towards the Left,
        /// Scale.Vertical.Down towards the Up, Scale.Vertical.Up towards the Down.
        /// </remarks>
        public TitlesPosition TitlesPosition
        {
            get { return (TitlesPosition)GetValue(TitlesPositionProperty); }
            set { SetValue(TitlesPositionProperty, value); }
        }



        /// <summary>
        /// Returns the dependency property object that represents the TitleStyle property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="TitleStyle"/>
        public static readonly DependencyProperty TitleStyleProperty = DependencyProperty.Register(TitleStylePropertyName, typeof(Style), typeof(XamLinearGauge), new PropertyMetadata(null, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(TitleStylePropertyName, e.OldValue, e.NewValue)));
        internal const string TitleStylePropertyName = "TitleStyle";

        /// <summary>
        /// Specifies the Style to use when rendering the text for the Title of the XamLinearGauge.
        /// </summary>
        public Style TitleStyle
        {
            get { return (Style)GetValue(TitleStyleProperty); }
            set { SetValue(TitleStyleProperty, value); }
        }



        /// <summary>
        /// Returns the dependency property object that represents the SubtitleStyle property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="SubtitleStyle"/>
        public static readonly DependencyProperty SubtitleStyleProperty = DependencyProperty.Register(SubtitleStylePropertyName, typeof(Style), typeof(XamLinearGauge), new PropertyMetadata(null, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(SubtitleStylePropertyName, e.OldValue, e.NewValue)));
        internal const string SubtitleStylePropertyName = "SubtitleStyle";

        /// <summary>
        /// Specifies the Style to use when rendering the text for the Subtitles of the XamLinearGauge.
        /// </summary>
        public Style SubtitleStyle
        {
            get { return (Style)GetValue(SubtitleStyleProperty); }
            set { SetValue(SubtitleStyleProperty, value); }
        }



        /// <summary>
        /// Returns the dependency property object that represents the TitlesHorizontalRatio property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="TitlesHorizontalRatio"/>
        public static readonly DependencyProperty TitlesHorizontalRatioProperty = DependencyProperty.Register(TitlesHorizontalRatioPropertyName, typeof(double), typeof(XamLinearGauge), new PropertyMetadata(double.NaN, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(TitlesHorizontalRatioPropertyName, e.OldValue, e.NewValue)));
        internal const string TitlesHorizontalRatioPropertyName = "TitlesHorizontalRatio";

        /// <summary>
        /// Specifies the ratio between the amount that the Labels will consume on the display and the amount the titles will consume on the display.
        /// </summary>
        /// <remarks>
        /// In order to use this property, the TitlesPosition property must be set to TitlesPosition.ScaleStart or TitlesPositon.ScaleEnd and cannot be TitlesPosition.Static.
        /// </remarks>
        public double TitlesHorizontalRatio
        {
            get { return (double)GetValue(TitlesHorizontalRatioProperty); }
            set { SetValue(TitlesHorizontalRatioProperty, value); }
        }

        #endregion //Title Properties

        #region Transition Duration

        /// <summary>
        /// Returns the dependency property object that represents the TransitionDuration property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="TransitionDuration"/>
        public static readonly DependencyProperty TransitionDurationProperty = DependencyProperty.Register(TransitionDurationPropertyName, typeof(int), typeof(XamLinearGauge), new PropertyMetadata(0, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(TransitionDurationPropertyName, e.OldValue, e.NewValue)));
        internal const string TransitionDurationPropertyName = "TransitionDuration";

        /// <summary>
        /// Specifies how long each transition will take to complete each time a value is set on the XamLinearGauge.
        /// </summary>
        public int TransitionDuration
        {
            get { return (int)GetValue(TransitionDurationProperty); }
            set { SetValue(TransitionDurationProperty, value); }
        }

        #endregion //Transition Duration

        #region Tooltip properties
        /// <summary>
        /// Returns the dependency property object that represents the ShowToolTipTimeout property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="ShowToolTipTimeout"/>
        public static readonly DependencyProperty ShowToolTipTimeoutProperty = DependencyProperty.Register(ShowToolTipTimeoutPropertyName, typeof(int), typeof(XamLinearGauge), new PropertyMetadata(500, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(ShowToolTipTimeoutPropertyName, e.OldValue, e.NewValue)));
        internal const string ShowToolTipTimeoutPropertyName = "ShowToolTipTimeout";

        /// <summary>
        /// Specifies the timeout in milliseconds for the tooltip to remain visible when the mouse moves away from the range or needle.
        /// </summary>
        [WidgetDefaultNumber(500)]
        [XamSuppressWidgetMember]
        [UwpSuppressWidgetMember]
		[WFSuppressWidgetMember]
        public int ShowToolTipTimeout
        {
            get { return (int)GetValue(ShowToolTipTimeoutProperty); }
            set { SetValue(ShowToolTipTimeoutProperty, value); }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Returns the dependency property object that represents the RangeToolTip property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="RangeToolTip"/>
        public static readonly DependencyProperty RangeToolTipProperty = DependencyProperty.Register(RangeToolTipPropertyName, typeof(Object), typeof(XamLinearGauge), new PropertyMetadata(null, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(RangeToolTipPropertyName, e.OldValue, e.NewValue)));
        internal const string RangeToolTipPropertyName = "RangeToolTip";

        /// <summary>
        /// Specifies the data context for the range tooltip.
        /// </summary>
        [TypeConverter(typeof(Infragistics.ObjectConverter))]
        public object RangeToolTip
        {
            get
            {
                return GetValue(RangeToolTipProperty);
            }
            set
            {
                SetValue(RangeToolTipProperty, value);
            }
        }

        /// <summary>
        /// Gets the formatter used for the range tooltip.
        /// </summary>
        public StringFormatter RangeToolTipFormatter
        {
            get;
            internal set;
        }

        /// <summary>
        /// Returns the dependency property object that represents the NeedleToolTip property of the XamLinearGauge class.
        /// </summary>
        /// <seealso cref="NeedleToolTip"/>
        public static readonly DependencyProperty NeedleToolTipProperty = DependencyProperty.Register(NeedleToolTipPropertyName, typeof(Object), typeof(XamLinearGauge), new PropertyMetadata(null, (o, e) => ((XamLinearGauge)o).OnPropertyChanged(NeedleToolTipPropertyName, e.OldValue, e.NewValue)));
        internal const string NeedleToolTipPropertyName = "NeedleToolTip";

        /// <summary>
        /// Specifies the data context for the needle tooltip.
        /// </summary>
        [TypeConverter(typeof(Infragistics.ObjectConverter))]
        public object NeedleToolTip
        {
            get
            {
                return GetValue(NeedleToolTipProperty);
            }
            set
            {
                SetValue(NeedleToolTipProperty, value);
            }
        }

        /// <summary>
        /// Gets the formatter used for the needle tooltip.
        /// </summary>
        public StringFormatter NeedleToolTipFormatter
        {
            get;
            internal set;
        }

        /// <summary>
        /// Specifies if the tooltips are enabled on the XamLinearGauge.
        /// </summary>
        /// <remarks>
        /// <para class="note" >
        /// Note: This property being true automatically sets the HitTestPath set to the PerimeterPath rendering option
        /// in order to provide hit testing for tooltips. This can cause performance issues, so it is recommended to set
        /// explicitly set the HitTestPath to a path that will not cause performance issues dependening on your degree
        /// of accuracy needed for the tooltips.
        /// </para>
        /// </remarks>
        [XamSuppressWidgetMember]
        [UwpSuppressWidgetMember]
		[WFSuppressWidgetMember]
        [WidgetDefaultBoolean(false)]
        public bool ShowToolTip
        {
            get;
            set;
        }

        #endregion //Properties

        #region Internal Properties

        internal Infragistics.StackPool<Path> Ticks
        {
            get;
            set;
        }

        internal Infragistics.StackPool<Path> MinorTicks
        {
            get;
            set;
        }

        internal Infragistics.StackPool<TextBlock> Labels
        {
            get;
            set;
        }

        internal Infragistics.StackPool<TextBlock> Titles
        {
            get;
            set;
        }

        internal Infragistics.StackPool<Path> RangeShapes
        {
            get;
            set;
        }

        #endregion //Interal Properties
        #endregion //Ticks and Labels
        #endregion //Core Properties
        
        #region Public Methods

        /// <summary>
        /// Returns the value of the gauge scale for a given point in pixels.
        /// </summary>
        ///<remarks>
        /// If the orientation is horizontal and point lies to the left of the gauge viewport area's left edge, the value returned is equal to the MinimumValue of the gauge.
        /// If the orientation is horizontal and point lies to the right of the gauge viewport area's right edge, the value returned is equal to the MaximumValue of the gauge.
        /// If the orientation is vertical and point lies above of the gauge viewport area's top edge, the value returned is equal to the MaximumValue of the gauge.
        /// If the orientation is vertical and point lies below of the gauge viewport area's bottom edge, the value returned is equal to the MinimumValue of the gauge.
        /// If the point lies within the gauge viewport area the value returned is calculated  within the same algorithm as the rendering.
        ///</remarks>
        /// <param name="point">The boxed Point structure to get the value for.</param>
        public double GetValueForPoint(Point point)
        {
            // Points are converted to drawing-canvas coordinates because the scaler works in that
            // space, which is offset by titles.
            Point translatedPoint = TransformToVisual(View.DrawingCanvas).Transform(point);
            double viewportStart = 0;
            double viewportEnd = translatedPoint.X;

            if (Orientation == LinearScaleOrientation.Vertical)
            {
                viewportStart = translatedPoint.Y;
                // Vertical values are measured from the bottom: the distance is the viewport
                // height minus the point's y.
                viewportEnd = Viewport.Height;
            }

            // Unscale maps a pixel distance back to a data value using the scaler from the last
            // arrange or bound change.
            return Scaler.Unscale(viewportEnd - viewportStart);
        }

        /// <summary>
        /// Performs a Hit Test to determine whether or not the gauge portion hit by the mouse is the needle.
        /// </summary>
        /// <remarks>
        /// Used to start dragging the needle when the IsNeedleDraggingEnabled property is true.
        /// </remarks>
        /// <param name="point">Specifies the point (in relation to the control) that the Mouse Pointer is hit test.</param>
        /// <returns>Indicates whether the mouse pointer has hit the needle.</returns>
        [TSSuppressWidgetMember]
        public bool NeedleContainsPoint(Point point)
        {
            // No needle has been rendered (NaN or out-of-range Value), so nothing can be hit.
            if (this._needleBoundingPoints == null)
            {
                return false;
            }

            Point translatedPoint = TransformToVisual(this.View.DrawingCanvas).Transform(point);

            return Infragistics.PolygonUtil.PolygonContainsPoint(this._needleBoundingPoints, translatedPoint);
        }

        /// <summary>
        /// Performs a Hit Test to determine whether or not the gauge portion hit by the mouse is the needle.
        /// </summary>
        /// <remarks>
        /// Used to start dragging the needle when the IsNeedleDraggingEnabled property is true.
        /// </remarks>
        /// <param name="point">Specifies the point (in relation to the control) that the Mouse Pointer is hit test.</param>
        /// <param name="isFinger">Whether or not the point on the sceen is using a finger. When true, the hit area is increased to accommodate larger touchscreen contacts.</param>
        /// <returns>Indicates whether the mouse pointer has hit the needle.</returns>
        [TSClientName("needleContainsPoint")]
        public bool NeedleContainsPoint(Point point, bool isFinger)
        {
            if (this._needleBoundingPoints == null)
            {
                return false;
            }

            // The isFinger flag does not change the hit area here; the same polygon test as the
            // one-argument overload is used.
            Point translatedPoint = TransformToVisual(this.View.DrawingCanvas).Transform(point);

            return Infragistics.PolygonUtil.PolygonContainsPoint(this._needleBoundingPoints, translatedPoint);
        }

        /// <summary>
        /// Sets the value of the needle based on the position of the mouse.
        /// </summary>
        /// <param name="point">:Specifies the point (in relation to the control) of the Mouse Pointer.</param>
        /// <param name="isFinger">Whether or not the point on the sceen is using a finger. When true, the hit area is increased to accommodate larger touchscreen contacts.</param>
        protected void DragNeedle(Point point, bool isFinger)
        {
            double value = this.GetValueForPoint(point);
            
            // Clamp the value to the lowest and highest value possible.
            value = Math.Max(Math.Min(value, this.ActualMaximumValue), this.ActualMinimumValue);

            this.Value = value;
        }
        #endregion //Public Methods

        #region Internal Methods
        #region Visual Data

        [JAVASuppressWidgetMember]
        [SwiftSuppressWidgetMember]
        [TSSuppressWidgetMember]
        public LinearGaugeVisualData ExportVisualData()
        {
            LinearGaugeVisualData vd = new LinearGaugeVisualData();
            vd.Viewport = new RectData(
                Viewport.Left,
                Viewport.Top,
                Viewport.Width,
                Viewport.Height);

            // New implementation should create the below and pass them to ExportViewShapes.
            vd.ScaleLabels = new LinearGraphScaleLabelVisualDataList();
            vd.ScaleTickmarks = new LinearGraphScaleTickmarkVisualDataList();
            vd.Ranges = new LinearGraphRangeVisualDataList();
            vd.Needle = new LinearNeedleVisualData() { Value = this.Value };

            View.ExportViewShapes(vd);

            ToolTipInfo info = View.GetToolTipInfo();

            if (info != null)
            {
                ToolTipItemVisualData ttItem = null;
                switch (info.Type)
                {
                    case "range":
                        ttItem = vd.Ranges[info.Index];
                        break;
                    case "needle":
                        ttItem = vd.Needle;
                        break;
                }

                vd.ToolTip = new LinearGraphToolTipVisualData
                {
                    Item = ttItem,
                    ItemBrush = AppearanceHelper.FromBrush(info.DataContext.Brush),
                    Outline = AppearanceHelper.FromBrush(info.DataContext.Outline),
                    Thickness = info.DataContext.Thickness
                };
            }

            return vd;
        }
        #endregion // Visual Data
      
        [XamSuppressWidgetMember]
        [UwpSuppressWidgetMember]
        public void Flush()
        {
            // do nothing
        }

        /// <summary>
        /// Specifies whether the XamLinearGauge should render each property that has changed as it changes.
        /// </summary>
        /// <remarks>
        /// Provides a mechanism to execute a re-render to the visuals on the XamLinearGauge. This property is set internally
        /// when various properties are changed, but can be manually needed to render changing outside the Property-Changed monitoring subscription.
        /// </remarks>
        protected bool IsDirty
        {
            get;
            set;
        }

        /// <summary>
        /// Forces a refresh of the Gauge.
        /// </summary>
        /// <remarks>
        /// Re-draws the Gauge control after re-calculations are done on all the objects contained within.
        /// </remarks>
        [DontObfuscate]
        internal void Refresh()
        {
            IsDirty = true;
            // The arrange is scheduled, not run now, so several changes collapse into one rebuild.
            View.ScheduleArrange();
        }

        /// <summary>
        /// Gets or sets the pixel scaling ratio applied to the object, overriding the default.
        /// </summary>
        /// <value>Sets the pixel scaling ratio to be applied to the object. Assigning <c>double.NaN</c> will reset this property to reflect the pixel scaling ratio of the current display.</value>
        /// <returns>Returns the pixel scaling ratio to be applied to the object, which accounts for the typical default conversion of pixels to device-independent units.</returns>
        [WidgetDefaultNumber(double.NaN)]
		[XamWPSuppressWidgetMember]
		[WFSuppressWidgetMember]
        private double PixelScalingRatio
        {
            get
            {
                return this._pixelScalingRatio;
            }
            set
            {
                double oldValue = this._pixelScalingRatio;
                this._pixelScalingRatio = value;

                // Changing the ratio recomputes ActualPixelScalingRatio in the property-change
                // handler.
                this.OnPropertyChanged(XamLinearGauge.PixelScalingRatioPropertyName, oldValue, this._pixelScalingRatio);
            }
        }
        internal const string PixelScalingRatioPropertyName = "PixelScalingRatio";

        /// <summary>
        /// Gets the actual pixel scaling ratio applied to the object.
        /// </summary>
        /// <value>Returns 1.0 if the ratio is <c>double.NaN</c>, the value of <see cref="PixelScalingRatio"/> if it is not <c>double.NaN</c> and the device has a pixel scaling ratio of no more than 100%, else the default device pixel scaling ratio.</value>
        [WidgetDefaultNumber(1.0)]
		[WFSuppressWidgetMember]
        private double ActualPixelScalingRatio
        {
            get
            {
                return this._actualPixelScalingRatio;
            }
            set
            {
                double oldValue = this._actualPixelScalingRatio;
                this._actualPixelScalingRatio = value;

                this.OnPropertyChanged(XamLinearGauge.ActualPixelScalingRatioPropertyName, oldValue, this._actualPixelScalingRatio);
            }
        }
        internal const string ActualPixelScalingRatioPropertyName = "ActualPixelScalingRatio";
        #endregion //Internal Methods

        #region Private Methods

        #region Overrides
        /// <summary>
        /// Invoked when the dependency properties of this gauge has changed.
        /// </summary>
        /// <param name="e">The DependencyPropertyChangedEventArgs that contains the old and new values of this dependency property.</param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // FontSize affects label measurement, so a change forces a full rebuild.
            if (e.Property == Control.FontSizeProperty)
            {
                // text size has changed
                this.IsDirty = true;
                this.View.ScheduleArrange();
            }
        }

        /// <summary>
        /// Called when the template is applied on this control.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The view resolves template parts by name through this callback. It is called each
            // time a template is applied.
            View.OnTemplateProvided((string n) => GetTemplateChild(n));
        }

        /// <summary>
        /// Processes the MouseMove event that occurs when the mouse pointer is moved over this gauge while the cursor is within the bounds of the gauge.
        /// </summary>
        /// <param name="e">A MouseEventArgs object that contains the event data.</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // Dragging and tooltips are handled independently, so a tooltip can update while the
            // needle is being dragged.
            if (this._isDragging)
            {
                Point point = e.GetPosition(this);
                this.DragNeedle(point, false);
            }

            if (ShowToolTip)
            {
                Point pt = this.View.PointToClient(e);
                ShowTooltips(pt, e);

            }
        }

        /// <summary>
        /// Processes the MouseLeave event that occurs when the mouse pointer leaves the window of this gauge.
        /// </summary>
        /// <param name="e">A MouseEventArgs object that contains the event data.</param>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);

            // A point far outside every shape makes the hit test fail, so the tooltip is hidden.
            ShowTooltips(new Point(-10000, -10000), e);
        }

        /// <summary>
        /// Processes the MouseLeftButtonDown event that occurs when the left mouse button is pressed over this gauge while the cursor is within the bounds of the gauge.
        /// </summary>
        /// <param name="e">A MouseButtonEventArgs object that contains the event data.</param>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            Point point = e.GetPosition(this);

            // A drag starts only on a press that lands on the needle polygon, and only while no
            // drag is already running.
            if (this.IsNeedleDraggingEnabled
                && !this._isDragging
                && this.NeedleContainsPoint(point)
                )
            {
                this._isDragging = true;
                // Mouse capture keeps moves and the release arriving when the pointer leaves the
                // control mid-drag.
                this.CaptureMouse();
            }
        }

        /// <summary>
        /// Processes the MouseLeftButtonUp event that occurs when the left mouse button is released over this gauge while the cursor is within the bounds of the gauge.
        /// </summary>
        /// <param name="e">A MouseButtonEventArgs object that contains the event data.</param>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);

            if (this._isDragging)
            {
                this._isDragging = false;
                // Capture is released only if this control started a drag.
                this.ReleaseMouseCapture();
            }
        }

        #region MeasureOverride and ArrangeOverride
        #region Measure
        /// <summary>
        /// Provides the behavior for the Measure pass of Silverlight layout. Classes can override this method to define their own Measure pass behavior.
        /// </summary>
        /// <param name="availableSize">The available size that parent can give to the child. May be infinite.</param>
        /// <returns>The size that this object determines it needs during layout, based on its involvement of content.</returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            _labelsSize = MeasureLabels();
            double titlesAvailableWidth = availableSize.Width;
            if (this.Orientation == LinearScaleOrientation.Horizontal)
            {
                if (!double.IsNaN(this.TitlesHorizontalRatio))
                {
                    // A ratio gives titles that share of the total width, derived from the
                    // measured label width. For example, a ratio of 0.25 with labels 300 wide
                    // gives 300 / 0.75 * 0.25 = 100 for the titles. The ratio is rounded to 2
                    // decimals here and in ArrangeOverride so the two passes agree.
                    titlesAvailableWidth = (_labelsSize.Width / (1 - Math.Round(this.TitlesHorizontalRatio, 2))) * Math.Round(this.TitlesHorizontalRatio, 2);
                }
                else
                {
                    // Without a ratio, titles get whatever width the labels leave over, never less
                    // than zero.
                    titlesAvailableWidth -= this._labelsSize.Width;
                    if (titlesAvailableWidth < 0)
                    {
                        titlesAvailableWidth = 0;
                    }
                }
            }

            _titlesSize = MeasureTitles(new Size(titlesAvailableWidth, availableSize.Height));

            Size labelsSize = _labelsSize;
            Size titlesSize = _titlesSize;

            double desiredWidth = 0;
            double desiredHeight = 0;

            if (this.Orientation == LinearScaleOrientation.Horizontal)
            {
                desiredWidth = labelsSize.Width + titlesSize.Width;
                // A horizontal gauge asks for three label rows of height, so the scale has room
                // beside one row of labels.
                desiredHeight = Math.Max(labelsSize.Height * 3, titlesSize.Height);
            }
            else
            {
                // A vertical gauge asks for two label columns of width for the same reason.
                desiredWidth = Math.Max(labelsSize.Width * 2, titlesSize.Width);
                desiredHeight = labelsSize.Height + titlesSize.Height;
            }

            // If we are using seperate layers to avoid SL artifcats we need to measure the layers.
            if (View.RootCanvas != View.LayoutRoot)
            {
                View.RootCanvas.Measure(availableSize);
            }

            if (View.LayoutRoot != null)
            {
                View.LayoutRoot.Measure(availableSize);
                desiredWidth += View.LayoutRoot.DesiredSize.Width;
                desiredHeight += View.LayoutRoot.DesiredSize.Height;
            }

            // The desired size never exceeds the available size, so an infinite constraint falls
            // back to the computed content size.
            Size desiredSize = new Size(Math.Min(desiredWidth, availableSize.Width), Math.Min(desiredHeight, availableSize.Height));

            if (View.LayoutRoot != null)
            {
                // This is the size left for drawing once the template root is taken out.
                // ArrangeOverride uses it as a floor when the final size comes out smaller.
                _drawingSize = new Size(
                    Math.Max(0, desiredSize.Width - View.LayoutRoot.DesiredSize.Width),
                    Math.Max(0, desiredSize.Height - View.LayoutRoot.DesiredSize.Height));
            }

            return desiredSize;
        }
        #endregion // Measure

        #region Arrange
        /// <summary>
        /// Provides the behavior for the ArrangeOverride pass of Silverlight layout. Classes can override this method to define their own Arrange pass behavior.
        /// </summary>
        /// <param name="finalSize">The actual size that is used after the element is arranged in layout.</param>
        /// <returns>The actual size that is used after the element is arranged in layout.</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            Size ret = base.ArrangeOverride(finalSize);

            // If width or height is 0, graph will not render anything most likely.
            if (ret.Width == 0 || ret.Height == 0)
            {
                // A zero-sized arrange skips all gauge layout. The viewports and frames from the
                // last real arrange are left untouched.
                return ret;
            }

            // If the viewports have already been renderered change them after the fact.
            bool isInitialFire = Viewport.IsEmpty;

            double availableWidth = Math.Max(ret.Width - View.LayoutRoot.DesiredSize.Width, this._drawingSize.Width);
            double availableHeight = Math.Max(ret.Height - View.LayoutRoot.DesiredSize.Height, this._drawingSize.Height);

            double titlesWidth = this._titlesSize.Width;

            if (titlesWidth > 0)
            {
                if (this.Orientation == LinearScaleOrientation.Horizontal)
                {
                    if (!double.IsNaN(this.TitlesHorizontalRatio))
                    {
                        // With a ratio, the titles take that fraction of the arranged width. For
                        // example, a width of 400 with a ratio of 0.25 gives 100.
                        titlesWidth = availableWidth * Math.Round(this.TitlesHorizontalRatio, 2);
                    }
                    else
                    {
                        if (titlesWidth + this._labelsSize.Width > availableWidth)
                        {
                            // Titles are squeezed so that titles plus labels fit the width, and
                            // clamped at zero below.
                            titlesWidth = availableWidth - this._labelsSize.Width;
                        }

                        if (titlesWidth < 0)
                        {
                            titlesWidth = 0;
                        }
                    }
                }
                else
                {
                    // Vertical titles sit above or below the scale, so they span the full width.
                    titlesWidth = availableWidth;
                }
            }

            Size newSize = new Size(availableWidth, availableHeight);
            this.BackingViewport = new Rect(0, 0, newSize.Width, newSize.Height);

            double labelsWidth = 0;
            double labelsHeight = 0;

            if (this.Orientation == LinearScaleOrientation.Horizontal)
            {
                labelsWidth = titlesWidth;
            }
            else
            {
                labelsHeight = this._titlesSize.Height;
            }

            // Allow labels to flow out of the viewport area for the backing.
            double drawableWidth = newSize.Width >= labelsWidth ? newSize.Width - labelsWidth : newSize.Width;
            double drawableHeight = newSize.Height >= labelsHeight ? newSize.Height - labelsHeight : newSize.Height;

            this.Viewport = new Rect(0, 0, drawableWidth, drawableHeight);

            this._titlesSize = new Size(titlesWidth, this._titlesSize.Height);
            this.View.TitlesPanel.Width = this._titlesSize.Width;
            this.View.TitlesPanel.Height = this._titlesSize.Height;

            // Only a real change in final size forces a rebuild. Repeated arranges at the same
            // size reuse the prepared frames.
            if (this._lastSize.Width != finalSize.Width || this._lastSize.Height != finalSize.Height)
            {
                this.IsDirty = true;
            }

            this._lastSize = finalSize;

            ArrangeGauge();

            return ret;
        }
        #endregion // Arrange
        #endregion // MeasureOverride and ArrangeOverride

        #region Text Measurement (Titles, Ticks)
        private Size MeasureTitles(Size availableSize)
        {
            int numberOfTitles = 0;

            if (this.Title != null)
            {
                numberOfTitles++;
            }

            if (this.Subtitle != null)
            {
                numberOfTitles++;
            }

            if (numberOfTitles == 0)
            {
                return new Size();
            }

            // Get available width and height
            double availableWidth = availableSize.Width;
            double availableHeight = availableSize.Height;

            Size[] titlesSize = new Size[numberOfTitles];

            int index = 0;

            if (this.Title != null)
            {
                TextBlock textBlock = new TextBlock()
                {
                    Text = this.Title
                };

                if (TitleStyle != null)
                {
                    textBlock.Style = TitleStyle;
                }

                Size availableMeasureSize = new Size(availableWidth, availableHeight);
                Size s = this.View.GetLabelSize(textBlock, availableMeasureSize);

                titlesSize[index] = s;
                // The subtitle is measured in the height left over after the title.
                availableHeight -= s.Height;

                index++;
            }

            if (this.Subtitle != null)
            {
                TextBlock textBlock = new TextBlock()
                {
                    Text = this.Subtitle
                };

                if (SubtitleStyle != null)
                {
                    textBlock.Style = SubtitleStyle;
                }

                Size availableMeasureSize = new Size(availableWidth, availableHeight);
                Size s = this.View.GetLabelSize(textBlock, availableMeasureSize);

                titlesSize[index] = s;
            }

            double width = 0;
            double height = 0;

            for (int i = 0; i < titlesSize.Length; i++)
            {
                Size s = titlesSize[i];
                height += s.Height;
                width = Math.Max(width, s.Width);
            }

            return new Size(width, height);
        }

        private void RenderTitles(LinearGraphFrame frame)
        {
            // Need to move the titles and the graph around depending on their relative position.
            var titlesStack = this.Titles;
            // The same pool pattern as the ticks: at most two title blocks are taken, one for
            // Title and one for Subtitle.
            titlesStack.DeferDisactivate = true;
            for (int i = 0; i < this._displayedTitles.Count; i++)
            {
                titlesStack.Push(this._displayedTitles[i]);
            }
            this._displayedTitles.Clear();

            if (this.Title != null)
            {
                TextBlock textBlock = titlesStack.Pop();
                this._displayedTitles.Add(textBlock);

                textBlock.Text = this.Title;

                if (TitleStyle != null)
                {
                    // since only the first title uses the title style, the rest will use the style defined for subtitle, if any. Since the user is resetting this value. we have to add and remove the updated style.
                    textBlock.Style = null;
                    textBlock.Style = TitleStyle;
                }
            }

            if (this.Subtitle != null)
            {
                TextBlock textBlock = titlesStack.Pop();
                this._displayedTitles.Add(textBlock);

                textBlock.Text = this.Subtitle;

                if (SubtitleStyle != null)
                {
                    // since only the first title uses the title style, the rest will use the style defined for subtitle, if any. Since the user is resetting this value. we have to add and remove the updated style.
                    textBlock.Style = null;
                    textBlock.Style = SubtitleStyle;
                }
            }

            if (this.Orientation == LinearScaleOrientation.Horizontal)
            {
                // The titles go before the scale when the effective position is the visual start.
                // Inversion swaps which end counts as the start.
                if ((!this.IsScaleInverted && this.TitlesPosition == TitlesPosition.ScaleStart) || 
                    (this.IsScaleInverted && this.TitlesPosition == TitlesPosition.ScaleEnd))
                {
                    View.PositionTitlesCanvas(0, 0);
                    View.PositionDrawingCanvas(_titlesSize.Width, 0);
                }
                else
                {
                    View.PositionDrawingCanvas(0, 0);
                    View.PositionTitlesCanvas(Viewport.Width, 0);
                }
            }
            else
            {
                if ((!this.IsScaleInverted && this.TitlesPosition == TitlesPosition.ScaleStart) ||
                    (this.IsScaleInverted && this.TitlesPosition == TitlesPosition.ScaleEnd))
                {
                    View.PositionDrawingCanvas(0, 0);
                    View.PositionTitlesCanvas(0, Viewport.Height);
                }
                else
                {
                    View.PositionDrawingCanvas(0, _titlesSize.Height);
                    View.PositionTitlesCanvas(0, 0);
                }
            }

            if (!string.IsNullOrEmpty(this.Title) || !string.IsNullOrEmpty(this.Subtitle))
            {
                int index = 0;
                // The titles are stacked Title-first when horizontal or when placed after the
                // scale. Otherwise the order is reversed so the Title stays nearest the scale.
                if (this.Orientation == LinearScaleOrientation.Horizontal ||
                    (this.IsScaleInverted && this.TitlesPosition == TitlesPosition.ScaleStart) ||
                    (!this.IsScaleInverted && this.TitlesPosition == TitlesPosition.ScaleEnd))
                {
                    if (!string.IsNullOrEmpty(this.Title))
                    {
                        Grid.SetRow(this._displayedTitles[index], index);
                        index++;
                    }

                    if (!string.IsNullOrEmpty(this.Subtitle))
                    {
                        Grid.SetRow(this._displayedTitles[index], index);
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(this.Subtitle))
                    {
                        // In the reversed case, the subtitle block is the last one displayed, so
                        // it is reached by counting back from the end of the list.
                        Grid.SetRow(this._displayedTitles[_displayedTitles.Count - index - 1], index);
                        index++;
                    }

                    if (!string.IsNullOrEmpty(this.Title))
                    {
                        Grid.SetRow(this._displayedTitles[_displayedTitles.Count - index - 1], index);
                    }
                }                
            }

            titlesStack.DeferDisactivate = false;
        }
        #endregion // Text Measurement (Titles, Ticks)

        #region Tooltip
        void ShowTooltips(Point point, object data)
        {
            // do some hit-testing and show appropriate tool tip type based on results.
            List<Point> pointList = this._needleBoundingPoints;
            // The needle is tested before the ranges, so it wins when the two overlap.
            if (pointList != null && pointList.Count > 0 && PolygonUtil.PolygonContainsPoint(pointList, point))
            {
                View.ShowTooltip(point, data, -1, "needle");
                return;
            }
            else
            {
                for (int i = 0; i < this._displayedRanges.Count; i++)
                {
                    PathVisualData p = new PathVisualData("range", this._displayedRanges[i]);
                    var list = p.GetPoints(new GetPointsSettings());

                    if (list.Count > 0)
                    {
                        // Only the first figure of each range path is tested. The tooltip carries
                        // the range's displayed index.
                        if (PolygonUtil.PolygonContainsPoint(ToPointList(list[0]), point))
                        {
                            View.ShowTooltip(point, data, i, "range");
                            return;
                        }
                    }
                }
            }

            View.HideTooltip();
        }
        #endregion // Tooltip

        private void RefreshViewport()
        {
            // Changes depending on viewport if we are using themed data from Orientation/MergeViewports/TitlesPosition/Inverted
            if (!this.IsDirty)
            {
                return;
            }

            LinearGraphScaleFrame scaleFrame = this.NextFrame.ScaleFrame;

            if (this.Orientation == LinearScaleOrientation.Horizontal)
            {
                double maxHeight = 0;
                for (int i = 0; i < scaleFrame.LabelHeights.Length; i++)
                {
                    maxHeight = Math.Max(maxHeight, scaleFrame.LabelHeights[i]);
                }

                // A horizontal scale loses the height of its tallest label. If the labels are
                // taller than the viewport, the full height is kept instead.
                double height = this.Viewport.Height >= maxHeight ? this.Viewport.Height - maxHeight : this.Viewport.Height;
                this.ScaleViewport = new Rect(0, 0, this.Viewport.Width, height);
            }
            else
            {
                double maxWidth = 0;
                for (int i = 0; i < scaleFrame.LabelWidths.Length; i++)
                {
                    maxWidth = Math.Max(maxWidth, scaleFrame.LabelWidths[i]);
                }

                double width = this.Viewport.Width >= maxWidth ? this.Viewport.Width - maxWidth : this.Viewport.Width;
                // A vertical scale is shifted right by the widest label, so the labels sit in the
                // freed column to its left.
                this.ScaleViewport = new Rect(maxWidth, 0, width, this.Viewport.Height);
            }
        }

        /// <summary>
        /// Gets or sets the view that renders this gauge.
        /// </summary>
        /// <seealso cref="Viewport"/>
        [DontObfuscate]
        protected internal XamLinearGaugeView View
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the viewport area for the gauge being defined, which accounts for borders and padding on the gauge.
        /// </summary>
        /// <seealso cref="Viewport"/>
        protected internal Rect Viewport
        {
            get { return _viewport; }
            set
            {
                Rect old = _viewport;
                _viewport = value;

                if (!old.Equals(_viewport))
                {
                    OnViewportChanged(old, _viewport);
                }
            }
        }

        /// <summary>
        /// Returns the viewport area for the scale being defined.
        /// </summary>
        /// <seealso cref="Viewport"/>
        protected internal Rect ScaleViewport
        {
            get { return _scaleViewport; }
            set
            {
                _scaleViewport = value;
            }
        }

        /// <summary>
        /// Returns the viewport area for the gauge's backing area, and allows the settign of it for generic
        /// purposes, but it's points are populated on arrange specifically.
        /// </summary>
        /// <seealso cref="Viewport"/>
        protected internal Rect BackingViewport
        {
            get { return _backingViewport; }
            set
            {
                _backingViewport = value;
            }
        }
        #endregion //Overrides

        #region Gauge rendering
        /// <summary>
        /// Returns whether the gauge is in a renderable state.
        /// </summary>
        /// <returns></returns>
        protected virtual bool IsValid()
        {
            // Rendering needs finite bounds, a laid-out viewport and a ready view. Until then
            // ArrangeGauge does nothing and leaves IsDirty set.
            return !double.IsNaN(ActualMinimumValue) && !double.IsNaN(ActualMaximumValue) && !Viewport.IsEmpty && View.Ready();
        }

        internal void ArrangeGauge()
        {
            if (!IsValid())
            {
                return;
            }

            double startValue = ScaleStart();
            // The scaler is rebuilt on each arrange because the viewport may have moved since the
            // bounds last changed.
            Scaler = new LinearGraphScaler(ActualMinimumValue, ActualMaximumValue, startValue, startValue + ScaleLength(), IsScaleInverted);

            // Frames rotate before a rebuild. When an animation is running, the frame currently on
            // screen becomes the start of the next transition, so a new value animates from where
            // the needle visibly is. Otherwise the last target becomes the start.
            if (IsDirty)
            {
                if (Animating)
                {
                    // must flush value if animating
                    if (this.Animator.NeedsFlush)
                    {
                        Animator.Flush();
                    }

                    LinearGaugeFrame tmp = PreviousFrame;
                    PreviousFrame = CurrentFrame;
                    CurrentFrame = tmp;
                }
                else
                {
                    LinearGaugeFrame tmp = PreviousFrame;
                    PreviousFrame = NextFrame;
                    NextFrame = tmp;
                }
            }
            else if (Animating)
            {
                // This is a plain animation tick with no property changes: only backing, scale and
                // needle are redrawn from the interpolated frame. Ticks, labels and titles stay as
                // they are.
                CurrentFrame.Interpolate(TransitionProgress, PreviousFrame, NextFrame);

                RenderBacking(CurrentFrame);
                RenderScale(CurrentFrame);
                RenderNeedle(CurrentFrame);
            }

            // Labels are prepared before RefreshViewport because the scale viewport is sized from
            // the label heights or widths just measured. Needle and scale come after because they
            // depend on that viewport.
            if (IsDirty)
            {
                PrepareLabels();
                RefreshViewport();
                PrepareNeedle();
                PrepareScale();
                PrepareBacking();
            }

            // With animation, progress starts at 0, so the first render shows PreviousFrame and
            // the needle moves from there.
            if (IsDirty && ShouldAnimate)
            {
                StartAnimation();

                CurrentFrame.Interpolate(TransitionProgress, PreviousFrame, NextFrame);

                RenderTitles(CurrentFrame);
                RenderBacking(CurrentFrame);
                RenderScale(CurrentFrame);
                RenderNeedle(CurrentFrame);
                RenderTicks(CurrentFrame);
                RenderLabels(CurrentFrame);
            }
            else if (IsDirty)
            {
                RenderTitles(NextFrame);
                RenderBacking(NextFrame);
                RenderScale(NextFrame);
                RenderNeedle(NextFrame);
                RenderTicks(NextFrame);
                RenderLabels(NextFrame);
            }

            // The dirty flag is cleared only after rendering, so a property change made during
            // rendering is not lost unless it lands in this same pass.
            IsDirty = false;

            View.ArrangeComplete();
        }

        #region Frame preperation

        #region Scale
        private void PrepareScale()
        {
            LinearGraphScaleFrame scaleFrame = NextFrame.ScaleFrame;
            LinearGraphScaler scaler = Scaler;

            scaleFrame.ScaleStartExtent = ScaleStartExtent;
            scaleFrame.ScaleEndExtent = ScaleEndExtent;
            scaleFrame.ScaleInnerExtent = ScaleInnerExtent;
            scaleFrame.ScaleOuterExtent = ScaleOuterExtent;

            // setup ranges;
            scaleFrame.Ranges.Clear();
            for (int i = 0; i < Ranges.Count; i++)
            {
                XamLinearGraphRange range = Ranges[i];

                // Ranges wholly outside the scale are skipped. A range ending exactly at the
                // minimum is dropped, while one starting exactly at the maximum is kept with zero
                // length.
                if (range.EndValue <= ActualMinimumValue ||
                    range.StartValue > ActualMaximumValue)
                {
                    continue;
                }

                double startValue = range.StartValue;
                double endValue = range.EndValue;

                // Partly visible ranges are clipped to the scale bounds before scaling.
                if (startValue < ActualMinimumValue) startValue = ActualMinimumValue;
                if (endValue > ActualMaximumValue) endValue = ActualMaximumValue;

                var rangeData = new LinearGraphRectFrame();
                // A range's own brush wins over the shared collection. The index used is the
                // position in Ranges, counting skipped ranges too.
                rangeData.Brush = range.Brush != null ? range.Brush : GetBrushByIndex(i, RangeBrushes);
                rangeData.Outline = range.Outline != null ? range.Outline : GetBrushByIndex(i, RangeOutlines);
                rangeData.StrokeThickness = range.StrokeThickness;
                rangeData.StartValue = scaler.Scale(startValue);
                rangeData.EndValue = scaler.Scale(endValue);

                rangeData.StartInnerExtent = range.InnerStartExtent;
                rangeData.EndInnerExtent = range.InnerEndExtent;
                rangeData.StartOuterExtent = range.OuterStartExtent;
                rangeData.EndOuterExtent = range.OuterEndExtent;


                // A NaN extent on a range means "use the gauge-wide RangeInnerExtent or
                // RangeOuterExtent".
                if (double.IsNaN(rangeData.StartInnerExtent))
                {
                    rangeData.StartInnerExtent = this.RangeInnerExtent;
                }

                rangeData.EndInnerExtent = range.InnerEndExtent;
                if (double.IsNaN(rangeData.EndInnerExtent))
                {
                    rangeData.EndInnerExtent = this.RangeInnerExtent;
                }

                rangeData.StartOuterExtent = range.OuterStartExtent;
                if (double.IsNaN(rangeData.StartOuterExtent))
                {
                    rangeData.StartOuterExtent = this.RangeOuterExtent;
                }

                rangeData.EndOuterExtent = range.OuterEndExtent;
                if (double.IsNaN(rangeData.EndOuterExtent))
                {
                    rangeData.EndOuterExtent = this.RangeOuterExtent;
                }
                

                scaleFrame.Ranges.Add(rangeData);
            }

            // setup tick marks
            scaleFrame.FontBrush = FontBrush;
            scaleFrame.TickBrush = TickBrush;
            scaleFrame.TickStrokeThickness = TickStrokeThickness;
            scaleFrame.TickStartExtent = TickStartExtent;
            scaleFrame.TickEndExtent = TickEndExtent;
            scaleFrame.MinorTickBrush = MinorTickBrush;
            scaleFrame.MinorTickStrokeThickness = MinorTickStrokeThickness;
            scaleFrame.MinorTickStartExtent = MinorTickStartExtent;
            scaleFrame.MinorTickEndExtent = MinorTickEndExtent;

            // The default interval is a tenth of the span. For example, 0..100 gives ticks every
            // 10.
            double interval = Interval;
            if (double.IsNaN(interval))
            {
                interval = (ActualMaximumValue - ActualMinimumValue) / 10;
            }

            // An explicit interval of 0 becomes the full span, giving ticks only at the two ends.
            if (interval == 0)
            {
                interval = (ActualMaximumValue - ActualMinimumValue);
            }

            List<double> ticks = new List<double>();
            List<double> minorTicks = new List<double>();

            // Negative or NaN intervals produce no ticks at all.
            if (interval > 0)
            {
                double seedValue = ActualMinimumValue + this.TicksPostInitial;
                double endValue = ActualMaximumValue - this.TicksPreTerminal;
                // The interval must be at least one hundred-thousandth of the span, so no more
                // than about 100000 ticks are ever generated. Without this, a tiny Interval on a
                // wide range would build an enormous list. For example, a span of 0..100 gives a
                // check of 0.001.
                double check = Math.Abs(endValue - seedValue) / 100000.0;
                if (interval >= check)
                {
                    // The loop repeats addition, so the running value drifts from exact multiples.
                    // ValueCloseEnough lets the last tick through when it lands a hair past
                    // endValue. For example, ten steps of 0.1 sum to 1.0000000000000002, which is
                    // still accepted as 1.
                    for (double i = seedValue; (i <= endValue || ValueCloseEnough(i, endValue, interval)); i += interval)
                    {
                        ticks.Add(scaler.Scale(i));

                        // Set the minor ticks after.
                        for (int j = 0; j < this.MinorTickCount; j++)
                        {
                            // Minor ticks divide each major interval into MinorTickCount + 1 equal
                            // parts. For example, an interval of 10 with a count of 4 places
                            // minors at i+2, i+4, i+6 and i+8.
                            double minor = interval / (this.MinorTickCount + 1) * (j + 1);

                            // Minors beyond the trimmed end (ActualMaximumValue -
                            // TicksPreTerminal) are dropped, so the last major tick gets no
                            // trailing minors.
                            if (minor + i > endValue)
                            {
                                continue;
                            }

                            minorTicks.Add(scaler.Scale(minor + i));
                        }
                    }
                }
            }

            // Both arrays are reallocated together only when either count changes; otherwise the
            // existing arrays are overwritten in place. The previous frame keeps its own arrays
            // because frames are swapped, not copied.
            if (scaleFrame.Ticks.Length != ticks.Count || scaleFrame.MinorTicks.Length != minorTicks.Count)
            {
                scaleFrame.Ticks = new double[ticks.Count];
                scaleFrame.MinorTicks = new double[minorTicks.Count];
            }

            for (int i = 0; i < ticks.Count; i++)
            {
                scaleFrame.Ticks[i] = ticks[i];
            }

            for (int i = 0; i < minorTicks.Count; i++)
            {
                scaleFrame.MinorTicks[i] = minorTicks[i];
            }
        }
        #endregion // Scale

        #region Labels
        private Size MeasureLabels()
        {
            double interval = Interval;
            double labelInterval = LabelInterval;

            // Get both intervals.
            if (double.IsNaN(interval))
            {
                // The label interval follows the tick interval unless LabelInterval is set.
                interval = (ActualMaximumValue - ActualMinimumValue) / 10;
            }

            if (double.IsNaN(labelInterval))
            {
                labelInterval = interval;
            }

            // A label interval of 0 becomes the full span, giving labels only at the ends.
            if (labelInterval == 0)
            {
                labelInterval = (ActualMaximumValue - ActualMinimumValue);
            }

            // Pull all the label values into a list.
            List<double> labels = new List<double>();

            if (labelInterval > 0)
            {
                double seedValue = this.LabelsPostInitial + ActualMinimumValue;
                double endValue = ActualMaximumValue - this.LabelsPreTerminal;
                double check = Math.Abs(endValue - seedValue) / 100000.0;
                if (labelInterval >= check)
                {
                    for (double i = seedValue; (i <= endValue || ValueCloseEnough(i, endValue, interval)); i += labelInterval)
                    {
                        labels.Add(i);
                    }
                }
            }

            double[] labelWidths = new double[labels.Count];
            double[] labelHeights = new double[labels.Count];

            // for each label get text and size
            for (int i = 0; i < labels.Count; i++)
            {
                double value = labels[i];

                string text;
                if (!string.IsNullOrEmpty(LabelFormat))
                {
                    // value can return string 
                    text = string.Format(LabelFormat, value);
                }
                else
                {
                    // Without a format, labels are rounded to two decimals. For example, 33.3333
                    // shows as 33.33. The rounded value is also what FormatLabel receives.
                    value = Math.Round(value * 100.0) / 100.0;
                    text = value.ToString();
                }

                FormatLinearGraphLabelEventArgs formatArgs = new FormatLinearGraphLabelEventArgs();
                formatArgs.Value = value;
                formatArgs.Label = text;
                if (FormatLabel != null)
                {
                    // FormatLabel may replace the text, and the measured size is taken from the
                    // replaced text.
                    FormatLabel(this, formatArgs);
                }

                text = formatArgs.Label;

                // Labels are measured with no constraint, at their natural size.
                Size size = View.GetLabelSize(new TextBlock() { Text = text }, new Size());
                labelWidths[i] = size.Width;
                labelHeights[i] = size.Height;
            }

            double maxWidth = 0;
            double maxHeight = 0;
            // This is the fraction of the length used by the scale. With the defaults it is 1 -
            // 0.95 + 0.05 = 0.1, so the divisor below becomes 0.9.
            double availableTickExtent = 1.0 - ScaleEndExtent + ScaleStartExtent;

            if (this.Orientation == LinearScaleOrientation.Horizontal)
            {
                // Get the height of the tallest label.
                for (int i = 0; i < labelHeights.Length; i++)
                {
                    maxHeight = Math.Max(maxHeight, labelHeights[i]);
                }

                // Sum the widths of the labels.
                for (int i = 0; i < labelWidths.Length; i++)
                {
                    maxWidth += labelWidths[i];
                }

                // Half of the first and half of the last label are added on top of the summed
                // widths, because centred labels hang over both ends of the scale.
                if (labelWidths.Length != 0)
                {
                    maxWidth += labelWidths[0] / 2.0;
                }

                if (labelWidths.Length > 1)
                {
                    maxWidth += labelWidths[labelWidths.Length - 1] / 2.0;
                }

                if (labelWidths.Length != 0)
                {
                    // A 5-pixel gap is added between neighbouring labels. For example, three
                    // 20-pixel labels give 60 + 10 + 10 + 10 = 90, and with the default extents 90
                    // / 0.9 = 100.
                    maxWidth += (labelWidths.Length - 1) * 5;
                }

                // Add 5 for spacing between labels

                if (availableTickExtent > 0)
                {
                    maxWidth /= Math.Abs(1.0 - availableTickExtent);
                }
            }
            else
            {
                // Get the width of the widest label.
                for (int i = 0; i < labelWidths.Length; i++)
                {
                    maxWidth = Math.Max(maxWidth, labelWidths[i]);
                }

                // Sum the heights of the labels.
                for (int i = 0; i < labelHeights.Length; i++)
                {
                    maxHeight += labelHeights[i];
                }

                if (labelHeights.Length != 0)
                {
                    // In vertical layout, half of the first and half of the last label are
                    // subtracted, unlike the horizontal branch, which adds them.
                    maxHeight -= labelHeights[0] / 2.0;
                }

                if (labelHeights.Length > 1)
                {
                    maxHeight -= labelHeights[labelHeights.Length - 1] / 2.0;
                }

                if (availableTickExtent > 0)
                {
                    maxHeight /= Math.Abs(1.0 - availableTickExtent);
                }

                // Add 5 for spacing between labels
                if (labelHeights.Length != 0)
                {
                    maxHeight += (labelHeights.Length - 1) * 5;
                }
            }

            return new Size(maxWidth, maxHeight);
        }

        private void PrepareLabels()
        {
            LinearGraphScaleFrame scaleFrame = NextFrame.ScaleFrame;
            LinearGraphScaler scaler = Scaler;
            double interval = Interval;
            double labelInterval = LabelInterval;

            // Get both intervals.
            if (double.IsNaN(interval))
            {
                interval = (ActualMaximumValue - ActualMinimumValue) / 10;
            }

            if (double.IsNaN(labelInterval))
            {
                labelInterval = interval;
            }

            if (labelInterval == 0)
            {
                labelInterval = (ActualMaximumValue - ActualMinimumValue);
            }

            // Pull all the label values and their scaled positions into a list.
            List<Tuple<double, double>> labels = new List<Tuple<double, double>>();

            if (labelInterval > 0)
            {
                double seedValue = this.LabelsPostInitial + ActualMinimumValue;
                double endValue = ActualMaximumValue - this.LabelsPreTerminal;
                double check = Math.Abs(endValue - seedValue) / 100000.0;
                if (labelInterval >= check)
                {
                    for (double i = seedValue; (i <= endValue || ValueCloseEnough(i, endValue, labelInterval)); i += labelInterval)
                    {
                        labels.Add(new Tuple<double, double>(i, scaler.Scale(i)));
                    }
                }
            }

            // Label arrays are reallocated only when the count changes, and they are keyed on
            // Labels alone. All six arrays are always resized together, so their lengths stay
            // equal.
            if (scaleFrame.Labels.Length != labels.Count)
            {
                scaleFrame.LabelValues = new double[labels.Count];
                scaleFrame.Labels = new string[labels.Count];
                scaleFrame.LabelWidths = new double[labels.Count];
                scaleFrame.LabelHeights = new double[labels.Count];
                scaleFrame.LabelXOffsets = new double[labels.Count];
                scaleFrame.LabelYOffsets = new double[labels.Count];
            }

            // The label extent is stored on the frame so that animated frames can interpolate it.
            scaleFrame.LabelExtent = LabelExtent;

            // The event args are reused across labels. Handlers should copy rather than keep a
            // reference.
            var formatArgs = new FormatLinearGraphLabelEventArgs();
            formatArgs.ActualMinimumValue = ActualMinimumValue;
            formatArgs.ActualMaximumValue = ActualMaximumValue;
            var alignArgs = new AlignLinearGraphLabelEventArgs();
            alignArgs.ActualMinimumValue = ActualMinimumValue;
            alignArgs.ActualMaximumValue = ActualMaximumValue;

            // for each label get text and size
            for (int i = 0; i < labels.Count; i++)
            {
                double value = labels[i].Item1;

                string text;
                if (!string.IsNullOrEmpty(LabelFormat))
                {
                    // value can return string 
                    text = string.Format(LabelFormat, value);
                }
                else
                {
                    // This just rounds to 2 decimal places which is how it should be. 
                    value = Math.Round(value * 100.0) / 100.0;
                    text = value.ToString();
                }

                formatArgs.Value = value;
                alignArgs.Value = value;

                formatArgs.Label = text;
                if (FormatLabel != null)
                {
                    FormatLabel(this, formatArgs);
                }

                text = formatArgs.Label;
                alignArgs.Label = text;

                Size size = View.GetLabelSize(new TextBlock() { Text = text }, new Size());
                   
                // Padding puts the labels where they specifically need to go on the scale.
                alignArgs.Width = size.Width;
                alignArgs.Height = size.Height;

                if (this.Orientation == LinearScaleOrientation.Horizontal)
                {
                    // The default offset centres a horizontal label on its tick and places it
                    // above the anchor. A vertical label sits left of the anchor and is centred
                    // vertically.
                    alignArgs.OffsetX = -1 * (size.Width / 2.0);
                    alignArgs.OffsetY = -1 * size.Height;
                }
                else
                {
                    alignArgs.OffsetX = -1 * size.Width;
                    alignArgs.OffsetY = -1 * (size.Height / 2.0);
                }

                if (AlignLabel != null)
                {
                    AlignLabel(this, alignArgs);
                }

                // The sizes and offsets stored are those left by AlignLabel, so a handler can move
                // or resize any label.
                scaleFrame.LabelWidths[i] = alignArgs.Width;
                scaleFrame.LabelHeights[i] = alignArgs.Height;
                scaleFrame.LabelXOffsets[i] = alignArgs.OffsetX;
                scaleFrame.LabelYOffsets[i] = alignArgs.OffsetY;

                scaleFrame.Labels[i] = text;
                // The stored position is the scaled pixel offset along the scale, not the data
                // value.
                scaleFrame.LabelValues[i] = labels[i].Item2;
            }
        }

        // If comparing doubles: 1.000000001, 1.000001 return false.
        private bool ValueCloseEnough(double val1, double val2, double interval)
        {
            // The tolerance scales with the step, at one ten-thousandth of the interval. For
            // example, an interval of 10 accepts values within 0.001 of the end. A NaN interval
            // falls back to a fixed 0.00001 so the comparison still works.
            double check = interval / 10000.0;
            if(double.IsNaN(check))
            {
                check = 0.00001;
            }
            if (Math.Abs(val1 - val2) < check)
            {
                return true;
            }

            return false;
        }
        #endregion // Labels

        #region Backing
        private void PrepareBacking()
        {
            LinearGraphBackingFrame backingFrame = NextFrame.BackingFrame;

            backingFrame.Brush = BackingBrush;
            backingFrame.Outline = BackingOutline;
            backingFrame.StrokeThickness = BackingStrokeThickness;
            backingFrame.InnerExtent = BackingInnerExtent;
            backingFrame.OuterExtent = BackingOuterExtent;
        }
        #endregion // Backing

        #region Needle
        private void PrepareNeedle()
        {
            double value = Value;
            // With no Value, the previous needle frame is left in place. RenderNeedle hides the
            // needle separately for NaN values.
            if (double.IsNaN(value))
            {
                return;
            }

            LinearGaugeScaleFrame scaleFrame = (LinearGaugeScaleFrame)NextFrame.ScaleFrame;
            LinearGraphScaler scaler = Scaler;

            LinearGraphNeedleParameters parameters = new LinearGraphNeedleParameters();
            parameters.NeedleShape = NeedleShape;
            parameters.IsScaleInverted = IsScaleInverted;
            parameters.ScaleOrientation = Orientation;

            parameters.OuterExtent = NeedleOuterExtent;
            parameters.InnerExtent = NeedleInnerExtent;

            parameters.OuterPointExtent = NeedleOuterPointExtent;
            parameters.InnerPointExtent = NeedleInnerPointExtent;

            parameters.OuterBaseWidth = NeedleOuterBaseWidth;
            parameters.InnerBaseWidth = NeedleInnerBaseWidth;
            parameters.InnerPointWidth = NeedleInnerPointWidth;
            parameters.OuterPointWidth = NeedleOuterPointWidth;
            // The default needle width is NeedleBreadth expressed as a half-breadth fraction of
            // the scale breadth. For example, a breadth of 6 on a 60-pixel scale gives 0.05.
            parameters.DefaultWidth = this.NeedleBreadth * 0.5 / this.ScaleBreadth();


            LinearGraphNeedleFrame needleFrame = new LinearGraphNeedleFrame();
            needleFrame.NeedleBrush = NeedleBrush;
            needleFrame.NeedleOutline = NeedleOutline;
            needleFrame.NeedleStrokeThickness = NeedleStrokeThickness;

            LinearGraphNeedlePreparer preparer = new LinearGraphNeedlePreparer();
            preparer.Parameters = parameters;
            preparer.PrepareNeedle(needleFrame);

            needleFrame.NeedleAngle = IsScaleInverted ? -90.0 : -90.0;

            // The needle stores its pixel position, so interpolation between frames moves it in
            // pixels.
            double needleValue = scaler.Scale(value);
            needleFrame.NeedleValue = needleValue;

            scaleFrame.Needle = needleFrame;
        }
        #endregion // Needle

        #endregion // Frame preperation

        #region Brushes
        internal Brush GetBrushByIndex(int index, BrushCollection brushes)
        {
            if (brushes != null && brushes.Count > 0)
            {
                // Brushes cycle by range index. For example, 5 ranges with 2 brushes use brushes
                // 0, 1, 0, 1, 0. An empty or null collection yields null, so the range has no fill
                // or outline.
                return brushes[index % brushes.Count];
            }
            else
            {
                return null;
            }
        }
        #endregion

        #region Frame rendering

        #region Ticks
        private void RenderTicks(LinearGraphFrame frame)
        {
            Rect viewport = ScaleViewport;

            Infragistics.StackPool<Path> ticksStack = Ticks;
            double[] ticks = frame.ScaleFrame.Ticks;
            double startExtent = frame.ScaleFrame.TickStartExtent;
            double endExtent = frame.ScaleFrame.TickEndExtent;
            Brush tickBrush = frame.ScaleFrame.TickBrush;
            double thickness = frame.ScaleFrame.TickStrokeThickness;

            double[] minorTicks = frame.ScaleFrame.MinorTicks;
            double minorStart = frame.ScaleFrame.MinorTickStartExtent;
            double minorEnd = frame.ScaleFrame.MinorTickEndExtent;
            Brush minorTickBrush = frame.ScaleFrame.MinorTickBrush;
            double minorThickness = frame.ScaleFrame.MinorTickStrokeThickness;

            // Every displayed element is returned to the pool and then popped again as needed.
            // Deferring deactivation keeps reused paths from being deactivated in between; the
            // leftovers are deactivated when the flag is reset.
            ticksStack.DeferDisactivate = true;
            for (int i = 0; i < this._displayedTicks.Count; i++)
            {
                ticksStack.Push(this._displayedTicks[i]);
            }
            this._displayedTicks.Clear();

            double currentScaleInnerExtent = ScaleBreadth();
            double currentScaleLength = ViewportLength();

            // Grab all ticks through iteration. Could be chunks from current/last frame if both sets are visible.
            for (int i = 0; i < ticks.Length; i++)
            {
                double startX;
                double startY;
                double endX;
                double endY;

                if (this.Orientation == LinearScaleOrientation.Vertical)
                {
                    startX = viewport.Left + currentScaleInnerExtent * startExtent;
                    // Vertical ticks are measured up from the bottom edge, because canvas y grows
                    // downward.
                    startY = currentScaleLength - ticks[i];
                    endX = viewport.Left + currentScaleInnerExtent * endExtent;
                    endY = startY;
                }
                else
                {
                    startX = viewport.Left + ticks[i];
                    // Horizontal tick extents are measured from the bottom of the breadth. For
                    // example, extents of 0.05..0.65 on a 60-pixel breadth run from y=57 up to
                    // y=21.
                    startY = currentScaleInnerExtent * (1 - startExtent);
                    endX = startX;
                    endY = currentScaleInnerExtent * (1 - endExtent);
                }
                
                Path path = ticksStack.Pop();
                PathGeometry geometry = new PathGeometry();
                PathFigure figure = new PathFigure();

                figure.StartPoint = new Point(startX, startY);
                figure.Segments.Add(new LineSegment() { Point = new Point(endX, endY) });

                geometry.Figures.Add(figure);

                path.Data = geometry;
                path.Stroke = tickBrush;
                path.StrokeThickness = thickness;

                this._displayedTicks.Add(path);
            }

            // Grab all ticks through iteration. Could be chunks from current/last frame if both sets are visible.
            for (int i = 0; i < minorTicks.Length; i++)
            {
                double startX;
                double startY;
                double endX;
                double endY;

                if (this.Orientation == LinearScaleOrientation.Vertical)
                {
                    startX = viewport.Left + currentScaleInnerExtent * minorStart;
                    startY = currentScaleLength - minorTicks[i];
                    endX = viewport.Left + currentScaleInnerExtent * minorEnd;
                    endY = startY;
                }
                else
                {
                    startX = minorTicks[i];
                    startY = currentScaleInnerExtent * (1 - minorStart);
                    endX = startX;
                    endY = currentScaleInnerExtent * (1 - minorEnd);
                }

                Path path = ticksStack.Pop();
                PathGeometry geometry = new PathGeometry();
                PathFigure figure = new PathFigure();

                figure.StartPoint = new Point(startX, startY);
                figure.Segments.Add(new LineSegment() { Point = new Point(endX, endY) });

                geometry.Figures.Add(figure);

                path.Data = geometry;
                path.Stroke = minorTickBrush;
                path.StrokeThickness = minorThickness;

                this._displayedTicks.Add(path);
            }

            // Any paths not popped again this pass are deactivated here.
            ticksStack.DeferDisactivate = false;
        }

        #endregion // Ticks
        
        #region Labels
        private void RenderLabels(LinearGraphFrame frame)
        {
            Rect viewport = ScaleViewport;

            LinearGraphScaleFrame scaleFrame = frame.ScaleFrame;
            double[] labelsValues = scaleFrame.LabelValues;
            string[] labels = scaleFrame.Labels;
            double[] labelXOffsets = scaleFrame.LabelXOffsets;
            double[] labelYOffsets = scaleFrame.LabelYOffsets;
            double labelExtent = scaleFrame.LabelExtent;

            // return all displayed labels to the pool
            var labelsStack = Labels;
            labelsStack.DeferDisactivate = true;

            for (int i = 0; i < _displayedLabels.Count; i++)
            {
                labelsStack.Push(this._displayedLabels[i]);
            }
            this._displayedLabels.Clear();

            Brush fontBrush = scaleFrame.FontBrush;
            double breadth = ViewportBreadth();
            double length = ViewportLength();

            for (int i = 0; i < labels.Length; i++)
            {
                double x;
                double y;

                if (this.Orientation == LinearScaleOrientation.Vertical)
                {
                    x = viewport.Left + breadth * labelExtent;
                    y = viewport.Top + length - labelsValues[i];
                }
                else
                {
                    x = viewport.Left + labelsValues[i];
                    y = viewport.Top + breadth * (1 - labelExtent);
                }

                TextBlock label = labelsStack.Pop();
                label.Text = labels[i];
                this.View.SetTextBrush(label, fontBrush);
                double xOffset = labelXOffsets[i];
                double yOffset = labelYOffsets[i];

                // Padding puts the labels where they specifically need to go on the scale.
                this.View.PositionLabel(label, x + xOffset, y + yOffset);

                this._displayedLabels.Add(label);
            }

            labelsStack.DeferDisactivate = false;
        }
        #endregion // Labels

        #region Backing

        private void RenderBacking(LinearGraphFrame frame)
        {
            Rect viewport = this.BackingViewport;
            Path backingPath = View.GetBackingPath();
            LinearGraphBackingFrame backingFrame = frame.BackingFrame;

            double innerExtent = this.Orientation == LinearScaleOrientation.Vertical ? viewport.Width : viewport.Height;
            double outerExtent = this.Orientation == LinearScaleOrientation.Vertical ? viewport.Height : viewport.Width;

            var pathGeometry = backingFrame.GetPathGeometry(innerExtent, outerExtent, this.Orientation);
            backingPath.Data = pathGeometry;
            backingPath.Fill = backingFrame.Brush;
            backingPath.Stroke = backingFrame.Outline;
            backingPath.StrokeThickness = backingFrame.StrokeThickness;
        }

        #endregion // Backing
        #region Needle
        
        private List<Point> ToPointList(List<PointData> list)
        {
            var ret = new List<Point>();
            for (int i = 0; i < list.Count; i++)
            {
                ret.Add(new Point(list[i].X, list[i].Y));
            }

            return ret;
        }

        private void RenderNeedle(LinearGraphFrame frame)
        {
            // Clearing the bounds first means a hidden needle can be neither hit-tested nor
            // dragged.
            _needleBoundingPoints = null;

            Path path = View.GetNeedlePath();
            double needleValue = Value;
            // Values outside the actual range hide the needle instead of drawing it off the scale.
            // The check uses the live Value, not the frame.
            if (double.IsNaN(needleValue) || needleValue < ActualMinimumValue || needleValue > ActualMaximumValue)
            {
                path.Data = null;
                return;
            }
            LinearGraphNeedleFrame needleFrame = ((LinearGaugeScaleFrame)frame.ScaleFrame).Needle;
            double currentScaleInnerExtent = ScaleBreadth();
            double currentScaleLength = ViewportLength();

            double width = currentScaleInnerExtent;
            double x = needleFrame.NeedleValue;
            double y = 0;

            // Vertical positions are measured from the bottom because WPF's y axis grows downward.
            if (Orientation == LinearScaleOrientation.Vertical)
            {
                x = ScaleViewport.Left;
                y = currentScaleLength - needleFrame.NeedleValue;
            }

            path.Data = needleFrame.GetPathGeometry(width, x, y);
            path.Fill = needleFrame.NeedleBrush;
            path.Stroke = needleFrame.NeedleOutline;
            path.StrokeThickness = needleFrame.NeedleStrokeThickness;

            PathVisualData p = new PathVisualData("needle", path);
            var list = p.GetPoints(new GetPointsSettings());

            // The outline points are kept for polygon hit tests in NeedleContainsPoint and
            // ShowTooltips.
            if (list.Count > 0)
            {
                this._needleBoundingPoints = ToPointList(list[0]);

                // The loop starts from the extreme doubles so the first point always replaces
                // them.
                double minX = double.MaxValue;
                double minY = double.MaxValue;

                double maxX = double.MinValue;
                double maxY = double.MinValue;

                for (int i = 0; i < this._needleBoundingPoints.Count; i++)
                {
                    minX = (this._needleBoundingPoints[i].X < minX) ? this._needleBoundingPoints[i].X : minX;
                    minY = (this._needleBoundingPoints[i].Y < minY) ? this._needleBoundingPoints[i].Y : minY;

                    maxX = (this._needleBoundingPoints[i].X > maxX) ? this._needleBoundingPoints[i].X : maxX;
                    maxY = (this._needleBoundingPoints[i].Y > maxY) ? this._needleBoundingPoints[i].Y : maxY;
                }

                this._needleBoundingRect = new Rect(new Point(minX, minY), new Point(maxX, maxY));
            }
        }
        #endregion // Needle
        #region Scale
        private void RenderScale(LinearGraphFrame frame)
        {
            Infragistics.StackPool<Path> scaleStack = RangeShapes;
            LinearGraphScaleFrame scaleFrame = frame.ScaleFrame;

            scaleStack.DeferDisactivate = true;
            for (int i = 0; i < this._displayedRanges.Count; i++)
            {
                scaleStack.Push(this._displayedRanges[i]);
            }
            this._displayedRanges.Clear();

            double currentScaleInnerExtent = ScaleBreadth();
            double currentScaleLength = ViewportLength();

            var start = ScaleStartPoint();

            var scalePath = View.GetScalePath();
            // If any of the four extents is NaN, the scale body is hidden, but the ranges are
            // still drawn.
            if (double.IsNaN(scaleFrame.ScaleInnerExtent) ||
                double.IsNaN(scaleFrame.ScaleOuterExtent) ||
                double.IsNaN(scaleFrame.ScaleStartExtent) ||
                double.IsNaN(scaleFrame.ScaleEndExtent))
            {
                scalePath.Data = null;
            }
            else
            {
                double length = this.ScaleLength();
                scalePath.Data = scaleFrame.GetPathGeometry(start, currentScaleInnerExtent, length, this.Orientation);
                scalePath.Fill = this.ScaleBrush;
                scalePath.Stroke = this.ScaleOutline;
                scalePath.StrokeThickness = this.ScaleStrokeThickness;
            }

            for (int i = 0; i < scaleFrame.Ranges.Count; i++)
            {
                LinearGraphRectFrame range = scaleFrame.Ranges[i];
                Path path = scaleStack.Pop();

                path.Data = range.GetPathGeometry(start, currentScaleInnerExtent, currentScaleLength, this.Orientation);
                path.Fill = range.Brush;
                path.Stroke = range.Outline;
                path.StrokeThickness = range.StrokeThickness;

                this._displayedRanges.Add(path);
            }

            // The range paths are handed to the view in collection order, so later ranges can be
            // layered over earlier ones.
            View.SetRangeRenderOrder(this._displayedRanges);
            scaleStack.DeferDisactivate = false;
        }
        #endregion // Scale

        #endregion // Frame rendering

        #endregion // Rendering

        #region Viewport calc

        private void OnViewportChanged(Rect oldViewport, Rect newViewport)
        {
            // Any change to the viewport rectangle invalidates every prepared frame.
            this.IsDirty = true;
            View.ScheduleArrange();
        }

        private void OnLabelsViewportChanged(Rect oldViewport, Rect newViewport)
        {
            this.IsDirty = true;
            View.ScheduleArrange();
        }

        #endregion // Viewport calc

        #region Scale Dimensions

        /// <summary>
        /// How broad is the scale of the gauge.
        /// </summary>
        /// <returns>A double value.</returns>
        private double ScaleBreadth()
        {
            if (this.Orientation == LinearScaleOrientation.Horizontal)
            {
                if (!this.MergeViewPorts)
                {
                    // With separate viewports (the default), the breadth excludes the label band
                    // reserved in RefreshViewport.
                    return this.ScaleViewport.Height;
                }

                return this.Viewport.Height;
            }
            else
            {
                if (!this.MergeViewPorts)
                {
                    return this.ScaleViewport.Width;
                }

                return this.Viewport.Width;
            }
        }

        /// <summary>
        /// How long is the scale of the gauge.
        /// </summary>
        /// <returns>A double value.</returns>
        private double ScaleLength()
        {
            if (this.Orientation == LinearScaleOrientation.Horizontal)
            {
                // This is the length of the scale in pixels. For example, a width of 500 with
                // extents 0.05..0.95 gives 450.
                return this.Viewport.Width * (this.ScaleEndExtent - this.ScaleStartExtent);
            }
            else
            {
                return this.Viewport.Height * (this.ScaleEndExtent - this.ScaleStartExtent);
            }
        }

        /// <summary>
        /// How broad is the viewport of the gauge.
        /// </summary>
        /// <returns>A double value.</returns>
        private double ViewportBreadth()
        {
            if (this.Orientation == LinearScaleOrientation.Horizontal)
            {
                return this.Viewport.Height;
            }
            else
            {
                return this.Viewport.Width;
            }
        }

        /// <summary>
        /// How long is the viewport of the gauge.
        /// </summary>
        /// <returns>A double value.</returns>
        private double ViewportLength()
        {
            if (this.Orientation == LinearScaleOrientation.Horizontal)
            {
                return this.Viewport.Width;
            }
            else
            {
                return Viewport.Height;
            }
        }
        #endregion // Scale Dimensions

        #region Scale Location

        /// <summary>
        /// Where does the scale start?
        /// </summary>
        /// <returns>A double value.</returns>
        private double ScaleStart()
        {
            double start = this.ScaleStartExtent;

            if (this.Orientation == LinearScaleOrientation.Horizontal)
            {
                if (this.IsScaleInverted)
                {
                    // An inverted scale starts at the mirror of the end extent. For example,
                    // extents of 0.05..0.9 start at 0.1 of the length when inverted.
                    start = 1.0 - this.ScaleEndExtent;
                }

                return this.Viewport.Left + this.Viewport.Width * start;
            }
            else
            {
                if (this.IsScaleInverted)
                {
                    start = 1.0 - this.ScaleEndExtent;
                }

                return this.Viewport.Top + this.Viewport.Height * (start);
            }
        }

        /// <summary>
        /// Location of the scale start in a point.
        /// </summary>
        /// <returns>A <see cref="Point"/>.</returns>
        private Point ScaleStartPoint()
        {
            double innerWidth = ScaleViewport.Left;
            // With merged viewports the scale starts at x=0 instead of after the label column.
            if (MergeViewPorts)
            {
                innerWidth = 0;
            }

            double start = this.ScaleStartExtent;
            if (this.Orientation == LinearScaleOrientation.Horizontal)
            {
                if (this.IsScaleInverted)
                {
                    start = 1.0 - this.ScaleEndExtent;
                }

                return new Point(innerWidth + ScaleViewport.Width * (start), ScaleViewport.Top);
            }
            else
            {
                // For vertical orientation, the mirrored start is used when NOT inverted, because
                // the minimum is drawn at the bottom while y grows downward.
                if (!this.IsScaleInverted)
                {
                    start = 1.0 - this.ScaleEndExtent;
                }

                return new Point(innerWidth, ScaleViewport.Top + ScaleViewport.Height * (start));
            }
        }

        #endregion // Scale Location

        #region Dependency property changed
        /// <summary>
        /// Handle property changes that doesn't have a Callback in the DependencyProperty definition.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        private void OnPropertyChanged(string propertyName, object oldValue, object newValue)
        {
            switch (propertyName)
            {
                // brush updates
                case BackingBrushPropertyName:
                case BackingOutlinePropertyName:
                case ScaleBrushPropertyName:
                case ScaleOutlinePropertyName:
                case TickBrushPropertyName:
                case MinorTickBrushPropertyName:
                case NeedleBrushPropertyName:
                case NeedleOutlinePropertyName:
                    {
                        // Brush properties appear in both switches: the view is told directly
                        // here, and a full rebuild is scheduled below.
                        this.View.OnBrushChanged(propertyName, oldValue, newValue);
                    }
                    break;

                case RangeBrushesPropertyName:
                    View.OnRangeBrushesChanged((BrushCollection)oldValue, (BrushCollection)newValue);
                    break;
                case RangeOutlinesPropertyName:
                    View.OnRangeOutlinesChanged((BrushCollection)oldValue, (BrushCollection)newValue);
                    break;

                case PixelScalingRatioPropertyName:
                    {
                        // An unusable ratio falls back to 1. Otherwise the clamped ratio becomes
                        // the actual ratio, which notifies the view.
                        if (double.IsNaN(DeviceUtils.ClampPixelScalingRatio(this.PixelScalingRatio)))
                        {
                            this.ActualPixelScalingRatio = 1.0;
                        }
                        else
                        {
                            this.ActualPixelScalingRatio = DeviceUtils.ClampPixelScalingRatio(this.PixelScalingRatio);
                        }
                    }
                    break;
                case ActualPixelScalingRatioPropertyName:
                    View.PixelScalingRatioChanged();
                    break;
            }

            switch (propertyName)
            {
                // label formatting properties
                case LabelFormatPropertyName:
                case LabelFormatSpecifiersPropertyName:
                    // The formatter exists only while LabelFormat is set. Specifiers alone do not
                    // create one.
                    if (this.LabelFormat != null)
                    {
                        this.BindingFormatter = new BindingFormatter();
                        this.BindingFormatter.FormatString = this.LabelFormat;
                        this.BindingFormatter.FormatSpecifiers = this.LabelFormatSpecifiers;
                    }
                    else
                    {
                        this.BindingFormatter = null;
                    }

                    this.IsDirty = true;
                    this.View.ScheduleArrange();
                    break;
                case ValuePropertyName:
                    if (ValueChanged != null)
                    {
                        // ValueChanged fires synchronously with the old and new values, before the
                        // redraw is scheduled.
                        ValueChanged(this, new DoubleValueChangedEventArgs((double)oldValue, (double)newValue));
                    }
                    this.IsDirty = true;
                    this.View.ScheduleArrange();
                    break;
                case TransitionDurationPropertyName:
                    // A new duration applies to the next transition the animator starts.
                    Animator.IntervalMilliseconds = TransitionDuration;
                    View.ScheduleArrange();
                    break;
                // When the transition reaches 1, the animator stops and the frames are swapped
                // back. The next frame is rebuilt and rendered from the current properties so the
                // final state matches a non-animated render.
                case TransitionProgressPropertyName:
                    if (TransitionProgress >= 1.0)
                    {
                        Animator.Stop();

                        LinearGaugeFrame tmp = NextFrame;
                        NextFrame = PreviousFrame;
                        PreviousFrame = tmp;

                        PrepareLabels();
                        PrepareNeedle();
                        PrepareScale();
                        PrepareBacking();

                        RenderTitles(NextFrame);
                        RenderBacking(NextFrame);
                        RenderScale(NextFrame);
                        RenderNeedle(NextFrame);
                        RenderTicks(NextFrame);
                        RenderLabels(NextFrame);
                    }

                    // This runs on every progress step, including the final one, where the
                    // interpolation at 1 redraws the target frame.
                    CurrentFrame.Interpolate(TransitionProgress, PreviousFrame, NextFrame);

                    RenderTitles(CurrentFrame);
                    RenderBacking(CurrentFrame);
                    RenderScale(CurrentFrame);
                    RenderNeedle(CurrentFrame);
                    RenderTicks(CurrentFrame);
                    RenderLabels(CurrentFrame);

                    View.ArrangeComplete();
                    break;

                // arrange properties
                case NeedleBrushPropertyName:
                case NeedleNamePropertyName:
                case NeedleBreadthPropertyName:
                case NeedleShapePropertyName:
                case NeedleInnerExtentPropertyName:
                case NeedleOuterExtentPropertyName:
                case NeedleInnerPointExtentPropertyName:
                case NeedleOuterPointExtentPropertyName:
                case NeedleInnerBaseWidthPropertyName:
                case NeedleOuterBaseWidthPropertyName:
                case NeedleInnerPointWidthPropertyName:
                case NeedleOuterPointWidthPropertyName:
                case NeedleStrokeThicknessPropertyName:
                case NeedleOutlinePropertyName:
                case FontBrushPropertyName:
                case TitlesPositionPropertyName:
                case TitlePropertyName:
                case SubtitlePropertyName:
                case TitlesHorizontalRatioPropertyName:
                case TitleStylePropertyName:
                case SubtitleStylePropertyName:
                case BackingBrushPropertyName:
                case BackingOutlinePropertyName:
                case BackingStrokeThicknessPropertyName:
                case BackingInnerExtentPropertyName:
                case BackingOuterExtentPropertyName:
                case ScaleBrushPropertyName:
                case ScaleOutlinePropertyName:
                case ScaleStrokeThicknessPropertyName:
                case ScaleInnerExtentPropertyName:
                case ScaleOuterExtentPropertyName:
                case TickBrushPropertyName:
                case MinorTickBrushPropertyName:
                case RangeBrushesPropertyName:
                case RangeOutlinesPropertyName:
                case RangeInnerExtentPropertyName:
                case RangeOuterExtentPropertyName:
                case IntervalPropertyName:
                case LabelIntervalPropertyName:
                case LabelExtentPropertyName:
                case LabelsPostInitialPropertyName:
                case LabelsPreTerminalPropertyName:
                case TicksPostInitialPropertyName:
                case TicksPreTerminalPropertyName:
                case TickStartExtentPropertyName:
                case TickEndExtentPropertyName:
                case TickStrokeThicknessPropertyName:
                case MinorTickStartExtentPropertyName:
                case MinorTickEndExtentPropertyName:
                case MinorTickCountPropertyName:
                case MinorTickStrokeThicknessPropertyName:
                    this.IsDirty = true;
                    View.ScheduleArrange();
                    break;

                // requires on/off handlers
                case RangesPropertyName:
                    LinearGraphRangeCollection old = (LinearGraphRangeCollection)oldValue;
                    // The old collection is detached so it no longer dirties this gauge.
                    if (old != null) old.CollectionChanged -= new NotifyCollectionChangedEventHandler(Ranges_CollectionChanged);

                    LinearGraphRangeCollection ranges = (LinearGraphRangeCollection)newValue;
                    if (ranges != null) ranges.CollectionChanged += new NotifyCollectionChangedEventHandler(Ranges_CollectionChanged);

                    this.IsDirty = true;
                    View.ScheduleArrange();
                    break;

                case OrientationPropertyName:
                case IsScaleInvertedPropertyName:
                case MinimumValuePropertyName:
                case MaximumValuePropertyName:
                case ScaleEndExtentPropertyName:
                case ScaleStartExtentPropertyName:
                    // Reversed bounds are normalised. For example, a Minimum of 100 with a Maximum
                    // of 0 gives an actual range of 0..100. The scaler is rebuilt at once so that
                    // GetValueForPoint is usable before the next arrange.
                    ActualMinimumValue = Math.Min(MinimumValue, MaximumValue);
                    ActualMaximumValue = Math.Max(MinimumValue, MaximumValue);

                    double startValue = ScaleStart();
                    Scaler = new LinearGraphScaler(ActualMinimumValue, ActualMaximumValue, startValue, startValue + ScaleLength(), IsScaleInverted);

                    this.IsDirty = true;
                    View.ScheduleArrange();
                    break;
            }
        }
        #endregion // Dependency property changed

        #region Collection/Property Changing
        [Weak]
        private void Ranges_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                // Per-range handlers follow membership, so edits to any range inside the
                // collection trigger a rebuild.
                foreach (XamLinearGraphRange range in e.OldItems)
                {
                    range.PropertyChanged -= new PropertyChangedEventHandler(Range_PropertyChanged);
                }
            }

            if (e.NewItems != null)
            {
                foreach (XamLinearGraphRange range in e.NewItems)
                {
                    range.PropertyChanged += new PropertyChangedEventHandler(Range_PropertyChanged);
                }
            }

            this.IsDirty = true;
            View.ScheduleArrange();
        }

        [Weak]
        void Range_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.IsDirty = true;
            View.ScheduleArrange();
        }

        [Weak]
        private void Needle_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.IsDirty = true;
            View.ScheduleArrange();
        }
        #endregion // Collection/Property Changing
        #endregion //Private Methods
    }
}
