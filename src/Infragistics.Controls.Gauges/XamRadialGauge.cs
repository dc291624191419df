using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.ComponentModel;
using Infragistics.Themes;
using System.Windows.Media;
using Infragistics.Windows;
using Infragistics.Windows.Licensing;
using System.Collections.Specialized;
using System.Windows.Shapes;
using System.Windows.Media.Animation;
using System.Windows.Input;
using Infragistics.Controls.Gauges.VisualData;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Gauges
{
	/// <summary>
	/// A XamRadialGauge is a circular gauge.
	/// </summary>
	[Widget("RadialGauge")]
	[MainWidget("RadialGauge")]
	[WidgetModule("RadialGauge")]
	[XamWrapperWidget("XamRadialGauge")]
	[XamiOSWidget("RadialGaugeView")]
	[XamAndroidWidget("RadialGaugeView")]
	[WFWidget("UltraRadialGauge", IsLicensed = true)]
	[WfWidgetDescription(true)]
	[UwpWidget("XamRadialGauge")]
    [WidgetElement]
    [XamWrapper]
    [WidgetDependencyProperty]
    [LicenseProvider(typeof(UltraLicenseProvider))]
    [UltraLicense("XamRadialGauge", UltraLicenseAttribute.WpfProductType.GA)]
	public class XamRadialGauge : Control
	{
		#region Properties

		#region RangeBrushes

		/// <summary>
		/// Identifies the RangeBrushes property.
		/// </summary>
		internal const string RangeBrushesPropertyName = "RangeBrushes";
		public static readonly DependencyProperty RangeBrushesProperty = DependencyProperty.Register(RangeBrushesPropertyName,
            typeof(BrushCollection), typeof(XamRadialGauge), new PropertyMetadata(null, delegate(DependencyObject o, DependencyPropertyChangedEventArgs e) { ((XamRadialGauge)o).OnPropertyChanged(RangeBrushesPropertyName, e.OldValue, e.NewValue); }));

		/// <summary>
		/// Gets or sets a custom brush for all the ranges, where the brushes are given order by index.
		/// </summary>
		[WFSuppressWidgetMember]
        [XamWrapperCreateDefaultValue]
        public BrushCollection RangeBrushes
		{
			get { return (BrushCollection)this.GetValue(RangeBrushesProperty); }
			set { this.SetValue(RangeBrushesProperty, value); }
		}
		#endregion //RangeBrushes

		#region RangeOutlines

		/// <summary>
		/// Identifies the RangeOutlines property.
		/// </summary>
		internal const string RangeOutlinesPropertyName = "RangeOutlines";
		public static readonly DependencyProperty RangeOutlinesProperty = DependencyProperty.Register(RangeOutlinesPropertyName,
            typeof(BrushCollection), typeof(XamRadialGauge), new PropertyMetadata(null, delegate(DependencyObject o, DependencyPropertyChangedEventArgs e) { ((XamRadialGauge)o).OnPropertyChanged(RangeOutlinesPropertyName, e.OldValue, e.NewValue); }));

		/// <summary>
		/// Gets or sets a custom outline for all the ranges, where the outlines are given order by index.
		/// </summary>
		[WFSuppressWidgetMember]
        [XamWrapperCreateDefaultValue]
        public BrushCollection RangeOutlines
		{
			get { return (BrushCollection)this.GetValue(RangeOutlinesProperty); }
			set { this.SetValue(RangeOutlinesProperty, value); }
		}
		#endregion //RangeOutlines

		#region MinimumValue

		/// <summary>
		/// Default value for MinimumValue.
		/// </summary>
		[WFSuppressWidgetMember]
		public const double MinimumValueDefaultValue = 0;
		
		/// <summary>
		/// Identifies the MinimumValue property.
		/// </summary>
        internal const string MinimumValuePropertyName = "MinimumValue";
		/// <summary>
		/// Changes recompute ActualMinimumValue and ActualMaximumValue; rendering reads those, not
		/// this property.
		/// </summary>
		public static readonly DependencyProperty MinimumValueProperty = DependencyProperty.Register(MinimumValuePropertyName,
            typeof(double), typeof(XamRadialGauge), new PropertyMetadata( MinimumValueDefaultValue, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( MinimumValuePropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the value of the left-most edge of the radial range in the radial gauge. Default value is 0.
		/// </summary>
		[WidgetDefaultNumber(MinimumValueDefaultValue)]
		public double MinimumValue
		{
			get { return (double)this.GetValue(MinimumValueProperty); }
			set { this.SetValue(MinimumValueProperty, value); }
		}
		#endregion // MinimumValue

		#region _actualMinimumValue

		// Store the ActualMinimumValue.
		private double _actualMinimumValue;

		/// <summary>
		/// Gets the actual value of the MinimumValue property.
		/// </summary>
		[TSTwoWayProperty(true)]
		public double ActualMinimumValue
		{
			get { return this._actualMinimumValue; }
			internal set { this._actualMinimumValue = value; }
		}
		#endregion // _actualMinimumValue

		#region MaximumValue

		/// <summary>
		/// Default value for MaximumValue.
		/// </summary>
		[WFSuppressWidgetMember]
		public const double MaximumValueDefaultValue = 100;
		
		/// <summary>
		/// Identifies the MaximumValue property.
		/// </summary>
        internal const string MaximumValuePropertyName = "MaximumValue";
		/// <summary>
		/// Changes recompute ActualMinimumValue and ActualMaximumValue together with MinimumValue.
		/// </summary>
		public static readonly DependencyProperty MaximumValueProperty = DependencyProperty.Register(MaximumValuePropertyName,
            typeof(double), typeof(XamRadialGauge), new PropertyMetadata( MaximumValueDefaultValue, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( MaximumValuePropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the right-most edge of the radial range in the radial gauge. Default value is 100.
		/// </summary>
		[WidgetDefaultNumber(MaximumValueDefaultValue)]
		public double MaximumValue
		{
			get { return (double)this.GetValue(MaximumValueProperty); }
			set { this.SetValue(MaximumValueProperty, value); }
		}
		#endregion // MaximumValue

		#region _actualMaximumValue

		// Store the ActualMaximumValue.
		private double _actualMaximumValue = MaximumValueDefaultValue;
		
		/// <summary>
		/// Gets the actual value of the MaximumValue property.
		/// </summary>
		[TSTwoWayProperty(true)]
		public double ActualMaximumValue
		{
			get { return this._actualMaximumValue; }
			internal set { this._actualMaximumValue = value; }
		}
		#endregion // _actualMaximumValue

		#region Interval

		/// <summary>
		/// Identifies the Interval property.
		/// </summary>
        internal const string IntervalPropertyName = "Interval";
		/// <summary>
		/// NaN means one tenth of the range between the actual limits.
		/// </summary>
		public static readonly DependencyProperty IntervalProperty = DependencyProperty.Register( IntervalPropertyName,
            typeof(double), typeof(XamRadialGauge), new PropertyMetadata( double.NaN, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( IntervalPropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the value between each tick in the radial gauge. Default value is NaN.
		/// </summary>
		[WidgetDefaultNumber(double.NaN)]
		public double Interval
		{
			get { return (double)this.GetValue(IntervalProperty); }
			set { this.SetValue(IntervalProperty, value); }
		}
		#endregion // Interval

		#region CenterX

		/// <summary>
		/// Identifies the CenterX property.
		/// </summary>
        internal const string CenterXPropertyName = "CenterX";
		/// <summary>
		/// NaN means 0.5.
		/// </summary>
		public static readonly DependencyProperty CenterXProperty = DependencyProperty.Register( CenterXPropertyName,
            typeof(double), typeof(XamRadialGauge), new PropertyMetadata( 0.5d, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( CenterXPropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the horizontal center of the gauge, within the widget's bounds, in the range from 0 to 1, where 0 = left and 1 = right. Default value is 0.5.
		/// </summary>
		[WidgetDefaultNumber(0.5d)]
		public double CenterX
		{
			get { return (double)this.GetValue(CenterXProperty); }
			set { this.SetValue(CenterXProperty, value); }
		}
		#endregion // CenterX

        #region CenterY

		/// <summary>
		/// Identifies the CenterY property.
		/// </summary>
        internal const string CenterYPropertyName = "CenterY";
		/// <summary>
		/// NaN means 0.5.
		/// </summary>
		public static readonly DependencyProperty CenterYProperty = DependencyProperty.Register( CenterYPropertyName,
            typeof(double), typeof(XamRadialGauge), new PropertyMetadata( 0.5d, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( CenterYPropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the vertical center of the gauge, in the range from 0 to 1, where 0 = top and 1 = bottom. Default value is 0.5.
		/// </summary>
		[WidgetDefaultNumber(0.5d)]
		public double CenterY
		{
			get { return (double)this.GetValue(CenterYProperty); }
			set { this.SetValue(CenterYProperty, value); }
		}
		#endregion // CenterY

        #region Value

        /// <summary>
		/// Identifies the Value property.
		/// </summary>
        internal const string ValuePropertyName = "Value";
		/// <summary>
		/// A NaN value stops the gauge from rendering, and infinity draws at 0. The value is not
		/// clamped to the limits.
		/// </summary>
		public static readonly DependencyProperty ValueProperty = DependencyProperty.Register( ValuePropertyName,
            typeof(double), typeof(XamRadialGauge), new PropertyMetadata( 0d, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( ValuePropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the value to be mapped to the gauge, where the value must be between MinimumValue and MaximumValue. Default value is 0.
		/// </summary>
		[WidgetDefaultNumber(0)]
        [XamTwoWayProperty(true)]
		[TSTwoWayProperty(true, "ValueChanged", "NewValue", true)]
		public double Value
		{
			get { return (double)this.GetValue(ValueProperty); }
			set { this.SetValue(ValueProperty, value); }
        }
		#endregion // Value

		#region ScaleStartAngle
		
		/// <summary>
		/// Identifies the ScaleStartAngle property.
		/// </summary>
        internal const string ScaleStartAnglePropertyName = "ScaleStartAngle";
		public static readonly DependencyProperty ScaleStartAngleProperty = DependencyProperty.Register(ScaleStartAnglePropertyName,
            typeof(double), typeof(XamRadialGauge), new PropertyMetadata( 135d, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( ScaleStartAnglePropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the start angle for the scale track in degrees. Default value is 135.
		/// </summary>
		[WidgetDefaultNumber(135)]
		public double ScaleStartAngle
		{
			get { return (double)this.GetValue(ScaleStartAngleProperty); }
			set { this.SetValue(ScaleStartAngleProperty, value); }
		}
		#endregion // ScaleStartAngle

		#region ScaleEndAngle

		/// <summary>
		/// Identifies the ScaleEndAngle property.
		/// </summary>
        internal const string ScaleEndAnglePropertyName = "ScaleEndAngle";
        public static readonly DependencyProperty ScaleEndAngleProperty = DependencyProperty.Register( ScaleEndAnglePropertyName,
            typeof(double), typeof(XamRadialGauge), new PropertyMetadata( 45d, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( ScaleEndAnglePropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the end angle for the scale track in degrees. Default value is 45.
		/// </summary>
		[WidgetDefaultNumber(45)]
		public double ScaleEndAngle
		{
			get { return (double)this.GetValue(ScaleEndAngleProperty); }
			set { this.SetValue(ScaleEndAngleProperty, value); }
		}
		#endregion // ScaleEndAngle

        #region ScaleSweepDirection

		/// <summary>
		/// Identifies the ScaleSweepDirection property.
		/// </summary>
        internal const string ScaleSweepDirectionPropertyName = "ScaleSweepDirection";
        public static readonly DependencyProperty ScaleSweepDirectionProperty = DependencyProperty.Register( ScaleSweepDirectionPropertyName,
            typeof(SweepDirection), typeof(XamRadialGauge), new PropertyMetadata( SweepDirection.Clockwise, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( ScaleSweepDirectionPropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the angular direction in which the range and portion of the indicator behind it are drawn. Default value is Clockwise.
		/// </summary>
		[WidgetDefaultString("clockwise")]
		public SweepDirection ScaleSweepDirection
		{
			get { return (SweepDirection)this.GetValue(ScaleSweepDirectionProperty); }
			set { this.SetValue(ScaleSweepDirectionProperty, value); }
		}
		#endregion // ScaleSweepDirection

		#region TransitionDuration

		/// <summary>
		/// Identifies the TransitionDuration property.
		/// </summary>
        internal const string TransitionDurationPropertyName = "TransitionDuration";
		/// <summary>
		/// A value of 0 or less disables animation.
		/// </summary>
		public static readonly DependencyProperty TransitionDurationProperty = DependencyProperty.Register(TransitionDurationPropertyName,
			typeof(int), typeof(XamRadialGauge), new PropertyMetadata(0, delegate(DependencyObject o, DependencyPropertyChangedEventArgs e) { ((XamRadialGauge)o).OnPropertyChanged(TransitionDurationPropertyName, e.OldValue, e.NewValue); }));

		/// <summary>
		/// Gets or sets the duration (in milliseconds) of the transition animation when the Value changes. Default value is 0.
		/// </summary>
		[WidgetDefaultNumber(0)]
		public int TransitionDuration
		{
			get { return (int)this.GetValue(TransitionDurationProperty); }
			set { this.SetValue(TransitionDurationProperty, value); }
		}
		#endregion // TransitionDuration

		#region TransitionEasingFunction

		/// <summary>
		/// Identifies the TransitionEasingFunction property.
		/// </summary>
        internal const string TransitionEasingFunctionPropertyName = "TransitionEasingFunction";
		public static readonly DependencyProperty TransitionEasingFunctionProperty = DependencyProperty.Register(
			TransitionEasingFunctionPropertyName, typeof(EasingFunctionBase), typeof(XamRadialGauge), new PropertyMetadata(null, delegate(DependencyObject sender, DependencyPropertyChangedEventArgs e) { (sender as XamRadialGauge).OnPropertyChanged(TransitionEasingFunctionPropertyName, e.OldValue, e.NewValue); }));

		/// <summary>
		/// Gets or sets the easing function to use when animating the transition of the state of the radial gauge. Default value is null.
		/// </summary>
		public EasingFunctionBase TransitionEasingFunction
		{
			get { return (EasingFunctionBase)this.GetValue(TransitionEasingFunctionProperty); }
			set { this.SetValue(TransitionEasingFunctionProperty, value); }
		}
		#endregion // TransitionEasingFunction

		#region NeedleBrush
		
		/// <summary>
		/// Identifies the NeedleBrush property.
		/// </summary>
        internal const string NeedleBrushPropertyName = "NeedleBrush";
		public static readonly DependencyProperty NeedleBrushProperty = DependencyProperty.Register(NeedleBrushPropertyName,
            typeof(System.Windows.Media.Brush), typeof(XamRadialGauge), new PropertyMetadata( null, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( NeedleBrushPropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or set the brush which fills the needle (possibly with transparency).
		/// </summary>
		public System.Windows.Media.Brush NeedleBrush
		{
			get { return (System.Windows.Media.Brush)this.GetValue(NeedleBrushProperty); }
			set { this.SetValue(NeedleBrushProperty, value); }
		}
		#endregion // NeedleBrush

		#region NeedleOutline

		/// <summary>
		/// Identifies the NeedleOutline property.
		/// </summary>
        internal const string NeedleOutlinePropertyName = "NeedleOutline";
		public static readonly DependencyProperty NeedleOutlineProperty = DependencyProperty.Register(NeedleOutlinePropertyName,
            typeof(System.Windows.Media.Brush), typeof(XamRadialGauge), new PropertyMetadata( null, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( NeedleOutlinePropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the brush which outlines the needle (possibly with transparency).
		/// </summary>
		public System.Windows.Media.Brush NeedleOutline
		{
			get { return (System.Windows.Media.Brush)this.GetValue(NeedleOutlineProperty); }
			set { this.SetValue(NeedleOutlineProperty, value); }
		}
		#endregion // NeedleOutline

		#region NeedleStartExtent

		/// <summary>
		/// Identifies the NeedleStartExtent property.
		/// </summary>
        internal const string NeedleStartExtentPropertyName = "NeedleStartExtent";
		public static readonly DependencyProperty NeedleStartExtentProperty = DependencyProperty.Register(NeedleStartExtentPropertyName,
            typeof(double), typeof(XamRadialGauge), new PropertyMetadata( double.NaN, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( NeedleStartExtentPropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the fractional distance of the back of the needle from the center of the gauge as a fraction of the width or height (whichever is smaller). Default value is NaN.
		/// </summary>
		[WidgetDefaultNumber(double.NaN)]
		public double NeedleStartExtent
		{
			get { return (double)this.GetValue(NeedleStartExtentProperty); }
			set { this.SetValue(NeedleStartExtentProperty, value); }
		}
		#endregion // NeedleStartExtent

		#region NeedleEndExtent

		/// <summary>
		/// Identifies the NeedleEndExtent property.
		/// </summary>
        internal const string NeedleEndExtentPropertyName = "NeedleEndExtent";
		public static readonly DependencyProperty NeedleEndExtentProperty = DependencyProperty.Register(NeedleEndExtentPropertyName,
            typeof(double), typeof(XamRadialGauge), new PropertyMetadata( double.NaN, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( NeedleEndExtentPropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the fractional distance of the tip of the needle from the center of the gauge as a fraction of the width or height (whichever is smaller). Default value is NaN.
		/// </summary>
		[WidgetDefaultNumber(double.NaN)]
		public double NeedleEndExtent
		{
			get { return (double)this.GetValue(NeedleEndExtentProperty); }
			set { this.SetValue(NeedleEndExtentProperty, value); }
		}
		#endregion // NeedleEndExtent

		#region NeedleShape

		/// <summary>
		/// Identifies the NeedleShape property.
		/// </summary>
        internal const string NeedleShapePropertyName = "NeedleShape";
        public static readonly DependencyProperty NeedleShapeProperty = DependencyProperty.Register(NeedleShapePropertyName,
            typeof(RadialGaugeNeedleShape), typeof(XamRadialGauge), new PropertyMetadata(RadialGaugeNeedleShape.Trapezoid, delegate(DependencyObject o, DependencyPropertyChangedEventArgs e) { ((XamRadialGauge)o).OnPropertyChanged(NeedleShapePropertyName, e.OldValue, e.NewValue); }));

		/// <summary>
		/// Gets or sets the overall shape of the body of the needle. Default value is Trapezoid.
		/// </summary>
		[WidgetDefaultString("trapezoid")]
		public RadialGaugeNeedleShape NeedleShape
		{
			get { return (RadialGaugeNeedleShape)this.GetValue(NeedleShapeProperty); }
			set { this.SetValue(NeedleShapeProperty, value); }
		}
		#endregion // NeedleShape

		#region NeedleStartWidthRatio

		/// <summary>
		/// Identifies the NeedleStartWidthRatio property.
		/// </summary>
        internal const string NeedleStartWidthRatioPropertyName = "NeedleStartWidthRatio";
		public static readonly DependencyProperty NeedleStartWidthRatioProperty = DependencyProperty.Register(NeedleStartWidthRatioPropertyName,
            typeof(double), typeof(XamRadialGauge), new PropertyMetadata( double.NaN, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( NeedleStartWidthRatioPropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the fraction of the gauge's width or height (whichever is smaller) to be used as the width of the needle at the start point. Default value is NaN.
		/// </summary>
		[WidgetDefaultNumber(double.NaN)]
		public double NeedleStartWidthRatio
		{
			get { return (double)this.GetValue(NeedleStartWidthRatioProperty); }
			set { this.SetValue(NeedleStartWidthRatioProperty, value); }
		}
		#endregion // NeedleStartWidthRatio

		#region NeedleEndWidthRatio

		/// <summary>
		/// Identifies the NeedleEndWidthRatio property.
		/// </summary>
        internal const string NeedleEndWidthRatioPropertyName = "NeedleEndWidthRatio";
		public static readonly DependencyProperty NeedleEndWidthRatioProperty = DependencyProperty.Register(NeedleEndWidthRatioPropertyName,
            typeof(double), typeof(XamRadialGauge), new PropertyMetadata( double.NaN, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( NeedleEndWidthRatioPropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or set the fractional width of the needle at the end point, which is converted to device units by multiplying the value by the minimum of the width or height of the widget (e.g. a value of 0.5 would result in the needle being half the height of the widget), where a value of 0 results in a zero-width needle (zero increases aliasing), and a value 1 would result in the needle being as wide as the height/width. Default value is (NaN).
		/// </summary>
		[WidgetDefaultNumber(double.NaN)]
		public double NeedleEndWidthRatio
		{
			get { return (double)this.GetValue(NeedleEndWidthRatioProperty); }
			set { this.SetValue(NeedleEndWidthRatioProperty, value); }
		}
		#endregion // NeedleEndWidthRatio

		#region NeedleBaseFeatureWidthRatio

		/// <summary>
		/// Identifies the NeedleBaseFeatureWidthRatio property.
		/// </summary>
        internal const string NeedleBaseFeatureWidthRatioPropertyName = "NeedleBaseFeatureWidthRatio";
		public static readonly DependencyProperty NeedleBaseFeatureWidthRatioProperty = DependencyProperty.Register(NeedleBaseFeatureWidthRatioPropertyName,
            typeof(double), typeof(XamRadialGauge), new PropertyMetadata( double.NaN, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( NeedleBaseFeatureWidthRatioPropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the fraction of the gauge's width or height, whichever is smaller, to be used as the width of the needle at the NeedleBaseFeatureExtent. Default value is NaN.
		/// </summary>
		[WidgetDefaultNumber(double.NaN)]
		public double NeedleBaseFeatureWidthRatio
		{
			get { return (double)this.GetValue(NeedleBaseFeatureWidthRatioProperty); }
			set { this.SetValue(NeedleBaseFeatureWidthRatioProperty, value); }
		}
		#endregion // NeedleBaseFeatureWidthRatio

		#region NeedleBaseFeatureExtent

		/// <summary>
		/// Identifies the NeedleBaseFeatureExtent property.
		/// </summary>
        internal const string NeedleBaseFeatureExtentPropertyName = "NeedleBaseFeatureExtent";
		public static readonly DependencyProperty NeedleBaseFeatureExtentProperty = DependencyProperty.Register(NeedleBaseFeatureExtentPropertyName,
            typeof(double), typeof(XamRadialGauge), new PropertyMetadata( double.NaN, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( NeedleBaseFeatureExtentPropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the fractional distance of the base feature of the needle from the center of the gauge as a fraction of the width/height, whichever is smallest. Default value is NaN.
		/// </summary>
		[WidgetDefaultNumber(double.NaN)]
		public double NeedleBaseFeatureExtent
		{
			get { return (double)this.GetValue(NeedleBaseFeatureExtentProperty); }
			set { this.SetValue(NeedleBaseFeatureExtentProperty, value); }
		}
		#endregion // NeedleBaseFeatureExtent

		#region NeedlePointFeatureWidthRatio

		/// <summary>
		/// Identifies the NeedlePointFeatureWidthRatio property.
		/// </summary>
        internal const string NeedlePointFeatureWidthRatioPropertyName = "NeedlePointFeatureWidthRatio";
		public static readonly DependencyProperty NeedlePointFeatureWidthRatioProperty = DependencyProperty.Register(NeedlePointFeatureWidthRatioPropertyName,
            typeof(double), typeof(XamRadialGauge), new PropertyMetadata( double.NaN, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( NeedlePointFeatureWidthRatioPropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the fraction of the gauge's width or height, whichever is smaller, to be used as the width of the needle at the NeedlePointFeatureExtent. Default value is NaN.
		/// </summary>
		[WidgetDefaultNumber(double.NaN)]
		public double NeedlePointFeatureWidthRatio
		{
			get { return (double)this.GetValue(NeedlePointFeatureWidthRatioProperty); }
			set { this.SetValue(NeedlePointFeatureWidthRatioProperty, value); }
		}
		#endregion // NeedlePointFeatureWidthRatio

		#region NeedlePointFeatureExtent

		/// <summary>
		/// Identifies the NeedlePointFeatureExtent property.
		/// </summary>
        internal const string NeedlePointFeatureExtentPropertyName = "NeedlePointFeatureExtent";
		public static readonly DependencyProperty NeedlePointFeatureExtentProperty = DependencyProperty.Register(NeedlePointFeatureExtentPropertyName,
            typeof(double), typeof(XamRadialGauge), new PropertyMetadata( double.NaN, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( NeedlePointFeatureExtentPropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the fractional distance of the point feature of the needle from the center of the gauge as a fraction of the width/height, whichever is smallest. Default value is NaN.
		/// </summary>
		[WidgetDefaultNumber(double.NaN)]
		public double NeedlePointFeatureExtent
		{
			get { return (double)this.GetValue(NeedlePointFeatureExtentProperty); }
			set { this.SetValue(NeedlePointFeatureExtentProperty, value); }
		}
		#endregion // NeedlePointFeatureExtent

		#region NeedlePivotWidthRatio

		/// <summary>
		/// Identifies the NeedlePivotWidthRatio property.
		/// </summary>
        internal const string NeedlePivotWidthRatioPropertyName = "NeedlePivotWidthRatio";
		public static readonly DependencyProperty NeedlePivotWidthRatioProperty = DependencyProperty.Register(NeedlePivotWidthRatioPropertyName,
            typeof(double), typeof(XamRadialGauge), new PropertyMetadata( double.NaN, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( NeedlePivotWidthRatioPropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the fractional width of the pivot on the XamRadialGauge. Default value is NaN.
		/// </summary>
		[WidgetDefaultNumber(double.NaN)]
		public double NeedlePivotWidthRatio
		{
			get { return (double)this.GetValue(NeedlePivotWidthRatioProperty); }
			set { this.SetValue(NeedlePivotWidthRatioProperty, value); }
		}
		#endregion // NeedlePivotWidthRatio

		#region NeedlePivotInnerWidthRatio

		/// <summary>
		/// Identifies the NeedlePivotInnerWidthRatio property.
		/// </summary>
        internal const string NeedlePivotInnerWidthRatioPropertyName = "NeedlePivotInnerWidthRatio";
		public static readonly DependencyProperty NeedlePivotInnerWidthRatioProperty = DependencyProperty.Register(NeedlePivotInnerWidthRatioPropertyName,
            typeof(double), typeof(XamRadialGauge), new PropertyMetadata( double.NaN, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( NeedlePivotInnerWidthRatioPropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the fractional inner width of the pivot on the XamRadialGauge. Default value is NaN.
		/// </summary>
		[WidgetDefaultNumber(double.NaN)]
		public double NeedlePivotInnerWidthRatio
		{
			get { return (double)this.GetValue(NeedlePivotInnerWidthRatioProperty); }
			set { this.SetValue(NeedlePivotInnerWidthRatioProperty, value); }
		}
		#endregion // NeedlePivotInnerWidthRatio

		#region NeedlePivotShape

		/// <summary>
		/// Identifies the NeedlePivotShape property.
		/// </summary>
        internal const string NeedlePivotShapePropertyName = "NeedlePivotShape";
        public static readonly DependencyProperty NeedlePivotShapeProperty = DependencyProperty.Register(NeedlePivotShapePropertyName,
            typeof(RadialGaugePivotShape), typeof(XamRadialGauge), new PropertyMetadata(RadialGaugePivotShape.CircleOverlay, delegate(DependencyObject o, DependencyPropertyChangedEventArgs e) { ((XamRadialGauge)o).OnPropertyChanged(NeedlePivotShapePropertyName, e.OldValue, e.NewValue); }));

		/// <summary>
		/// Gets or sets the visual style of the pivot/cap drawn over the center of the needle. Default value is CircleOverlay.
		/// </summary>
		[WidgetDefaultString("circleOverlay")]
		public RadialGaugePivotShape NeedlePivotShape
		{
			get { return (RadialGaugePivotShape)this.GetValue(NeedlePivotShapeProperty); }
			set { this.SetValue(NeedlePivotShapeProperty, value); }
		}
		#endregion // NeedlePivotShape

		#region ScaleStartExtent

		/// <summary>
		/// Default value for ScaleStartExtent.
		/// </summary>
		[WFSuppressWidgetMember]
		public const double ScaleStartExtentDefaultValue = 0.5;
		
		/// <summary>
		/// Identifies the ScaleStartExtent property.
		/// </summary>
        internal const string ScaleStartExtentPropertyName = "ScaleStartExtent";
		public static readonly DependencyProperty ScaleStartExtentProperty = DependencyProperty.Register(ScaleStartExtentPropertyName,
            typeof(double), typeof(XamRadialGauge), new PropertyMetadata( ScaleStartExtentDefaultValue, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( ScaleStartExtentPropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the radial distance from the center of the gauge to the inner edge of the scale track expressed in the range 0 to 1, where 1 = radius. Default value is 0.5.
		/// </summary>
		[WidgetDefaultNumber(ScaleStartExtentDefaultValue)]
		public double ScaleStartExtent
		{
			get { return (double)this.GetValue(ScaleStartExtentProperty); }
			set { this.SetValue(ScaleStartExtentProperty, value); }
		}
		#endregion // ScaleStartExtent

		#region NeedlePivotBrush

		/// <summary>
		/// Identifies the NeedlePivotBrush property.
		/// </summary>
        internal const string NeedlePivotBrushPropertyName = "NeedlePivotBrush";
		public static readonly DependencyProperty NeedlePivotBrushProperty = DependencyProperty.Register(NeedlePivotBrushPropertyName,
            typeof(System.Windows.Media.Brush), typeof(XamRadialGauge), new PropertyMetadata( null, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( NeedlePivotBrushPropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the brush which fills the pivot.
		/// </summary>
		public System.Windows.Media.Brush NeedlePivotBrush
		{
			get { return (System.Windows.Media.Brush)this.GetValue(NeedlePivotBrushProperty); }
			set { this.SetValue(NeedlePivotBrushProperty, value); }
		}
		#endregion // NeedlePivotBrush

		#region NeedlePivotOutline

		/// <summary>
		/// Identifies the NeedlePivotOutline property.
		/// </summary>
        internal const string NeedlePivotOutlinePropertyName = "NeedlePivotOutline";
		public static readonly DependencyProperty NeedlePivotOutlineProperty = DependencyProperty.Register(NeedlePivotOutlinePropertyName,
            typeof(System.Windows.Media.Brush), typeof(XamRadialGauge), new PropertyMetadata( null, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( NeedlePivotOutlinePropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the brush which outlines the pivot.
		/// </summary>
		public System.Windows.Media.Brush NeedlePivotOutline
		{
			get { return (System.Windows.Media.Brush)this.GetValue(NeedlePivotOutlineProperty); }
			set { this.SetValue(NeedlePivotOutlineProperty, value); }
		}
		#endregion // NeedlePivotOutline

		#region NeedleStrokeThickness

		/// <summary>
		/// Identifies the NeedleStrokeThickness property.
		/// </summary>
        internal const string NeedleStrokeThicknessPropertyName = "NeedleStrokeThickness";
        internal static readonly double NeedleStrokeThicknessDefaultValue = DeviceUtils.ToPixelUnits(1);
		public static readonly DependencyProperty NeedleStrokeThicknessProperty = DependencyProperty.Register(
            NeedleStrokeThicknessPropertyName, typeof(double), typeof(XamRadialGauge), new PropertyMetadata( NeedleStrokeThicknessDefaultValue, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( NeedleStrokeThicknessPropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the thickness of the stroke for the needle. Default value is 1.
		/// </summary>
		[WidgetDefaultNumber(1)]
		[TreatAsDP]
		public double NeedleStrokeThickness
		{
			get { return (double)this.GetValue(NeedleStrokeThicknessProperty); }
			set { this.SetValue(NeedleStrokeThicknessProperty, value); }
		}
		#endregion // NeedleStrokeThickness

		#region NeedlePivotStrokeThickness

		/// <summary>
		/// Identifies the NeedlePivotStrokeThickness property.
		/// </summary>
        internal const string NeedlePivotStrokeThicknessPropertyName = "NeedlePivotStrokeThickness";
        internal static readonly double NeedlePivotStrokeThicknessDefaultValue = DeviceUtils.ToPixelUnits(1);
		public static readonly DependencyProperty NeedlePivotStrokeThicknessProperty = DependencyProperty.Register(
            NeedlePivotStrokeThicknessPropertyName, typeof(double), typeof(XamRadialGauge), new PropertyMetadata( NeedlePivotStrokeThicknessDefaultValue, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( NeedlePivotStrokeThicknessPropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the thickness of the stroke for the NeedlePivot. Default value is 1.
		/// </summary>
		[WidgetDefaultNumber(1)]
		[TreatAsDP]
		public double NeedlePivotStrokeThickness
		{
			get { return (double)this.GetValue(NeedlePivotStrokeThicknessProperty); }
			set { this.SetValue(NeedlePivotStrokeThicknessProperty, value); }
		}
		#endregion // NeedlePivotStrokeThickness

		#region ScaleEndExtent

		/// <summary>
		/// Default value for ScaleEndExtent.
		/// </summary>
		[WFSuppressWidgetMember]
		public const double ScaleEndExtentDefaultValue = 0.57;
		
		/// <summary>
		/// Identifies the ScaleEndExtent property.
		/// </summary>
        internal const string ScaleEndExtentPropertyName = "ScaleEndExtent";
		public static readonly DependencyProperty ScaleEndExtentProperty = DependencyProperty.Register(ScaleEndExtentPropertyName,
            typeof(double), typeof(XamRadialGauge), new PropertyMetadata( ScaleEndExtentDefaultValue, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( ScaleEndExtentPropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the radial distance from the center of the gauge to the outer edge of the scale track expressed in the range 0 to 1, where 1 = radius. Default value is 0.57.
		/// </summary>
		[WidgetDefaultNumber(0.57)]
		public double ScaleEndExtent
		{
			get { return (double)this.GetValue(ScaleEndExtentProperty); }
			set { this.SetValue(ScaleEndExtentProperty, value); }
		}
		#endregion // ScaleEndExtent

		#region LabelExtent

		/// <summary>
		/// Default value for LabelExtent.
		/// </summary>
		[WFSuppressWidgetMember]
		public const double LabelExtentDefaultValue = 0.65;
		
		/// <summary>
		/// Identifies the LabelExtent property.
		/// </summary>
        internal const string LabelExtentPropertyName = "LabelExtent";
		public static readonly DependencyProperty LabelExtentProperty = DependencyProperty.Register(LabelExtentPropertyName,
            typeof(double), typeof(XamRadialGauge), new PropertyMetadata( LabelExtentDefaultValue, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( LabelExtentPropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the extent to the labels along the scale expressed in the range 0 to 1, where 1 = radius and the labels grow outward. Default value is 0.65.
		/// </summary>
		[WidgetDefaultNumber(0.65)]
		public double LabelExtent
		{
			get { return (double)this.GetValue(LabelExtentProperty); }
			set { this.SetValue(LabelExtentProperty, value); }
		}
		#endregion // LabelExtent

		#region LabelInterval

		/// <summary>
		/// Identifies the LabelInterval property.
		/// </summary>
        internal const string LabelIntervalPropertyName = "LabelInterval";
		/// <summary>
		/// NaN means the same spacing as Interval.
		/// </summary>
		public static readonly DependencyProperty LabelIntervalProperty = DependencyProperty.Register( LabelIntervalPropertyName,
            typeof(double), typeof(XamRadialGauge), new PropertyMetadata( double.NaN, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( LabelIntervalPropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the interval on which to display a label. Default value is NaN.
		/// </summary>
		[WidgetDefaultNumber(double.NaN)]
		public double LabelInterval
		{
			get { return (double)this.GetValue(LabelIntervalProperty); }
			set { this.SetValue(LabelIntervalProperty, value); }
		}
		#endregion // LabelInterval

		#region TickStartExtent

		/// <summary>
		/// Default value for TickStartExtent.
		/// </summary>
		[WFSuppressWidgetMember]
		public const double TickStartExtentDefaultValue = 0.5;
		
		/// <summary>
		/// Identifies the TickStartExtent property.
		/// </summary>
        internal const string TickStartExtentPropertyName = "TickStartExtent";
		public static readonly DependencyProperty TickStartExtentProperty = DependencyProperty.Register(TickStartExtentPropertyName,
            typeof(double), typeof(XamRadialGauge), new PropertyMetadata( TickStartExtentDefaultValue, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( TickStartExtentPropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the fractional distance from the center of the gauge to the beginning of a major tick mark, where a value of 1 will be at the very edge of the widget, and a value of 0 will be centered on the gauge. Default value is 0.5.
		/// </summary>
		[WidgetDefaultNumber(TickStartExtentDefaultValue)]
		public double TickStartExtent
		{
			get { return (double)this.GetValue(TickStartExtentProperty); }
			set { this.SetValue(TickStartExtentProperty, value); }
		}
		#endregion // TickStartExtent

		#region TickEndExtent

		/// <summary>
		/// Default value for TickEndExtent.
		/// </summary>
		[WFSuppressWidgetMember]
		public const double TickEndExtentDefaultValue = 0.57;
		
		/// <summary>
		/// Identifies the TickEndExtent property.
		/// </summary>
        internal const string TickEndExtentPropertyName = "TickEndExtent";
		public static readonly DependencyProperty TickEndExtentProperty = DependencyProperty.Register(TickEndExtentPropertyName,
            typeof(double), typeof(XamRadialGauge), new PropertyMetadata( TickEndExtentDefaultValue, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( TickEndExtentPropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the fractional distance from the very edge of the gauge to the end of the major tick marks, where 1 is at the edge of the gauge and 0 would be at the center of the gauge. Default value is 0.57.
		/// </summary>
		[WidgetDefaultNumber(0.57)]
		public double TickEndExtent
		{
			get { return (double)this.GetValue(TickEndExtentProperty); }
			set { this.SetValue(TickEndExtentProperty, value); }
		}
		#endregion // TickEndExtent

        #region TickStrokeThickness

		/// <summary>
		/// Identifies the TickStrokeThickness property.
		/// </summary>
        internal const string TickStrokeThicknessPropertyName = "TickStrokeThickness";
        internal static readonly double TickStrokeThicknessDefaultValue = DeviceUtils.ToPixelUnits(3);
		public static readonly DependencyProperty TickStrokeThicknessProperty = DependencyProperty.Register(
            TickStrokeThicknessPropertyName, typeof(double), typeof(XamRadialGauge), new PropertyMetadata( TickStrokeThicknessDefaultValue, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( TickStrokeThicknessPropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the thickness of the stroke for the ticks on the gauge. Default value is 3.
		/// </summary>
		[WidgetDefaultNumber(3)]
		[TreatAsDP]
		public double TickStrokeThickness
		{
			get { return (double)this.GetValue(TickStrokeThicknessProperty); }
			set { this.SetValue(TickStrokeThicknessProperty, value); }
		}
		#endregion // TickStrokeThickness

		#region TickBrush

		/// <summary>
		/// Identifies the TickBrush property.
		/// </summary>
        internal const string TickBrushPropertyName = "TickBrush";
		public static readonly DependencyProperty TickBrushProperty = DependencyProperty.Register(TickBrushPropertyName,
            typeof(System.Windows.Media.Brush), typeof(XamRadialGauge), new PropertyMetadata( null, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( TickBrushPropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the brush which strokes the ticks.
		/// </summary>
		public System.Windows.Media.Brush TickBrush
		{
			get { return (System.Windows.Media.Brush)this.GetValue(TickBrushProperty); }
			set { this.SetValue(TickBrushProperty, value); }
		}
		#endregion // TickBrush

		#region FontBrush

		/// <summary>
		/// Identifies the FontBrush property.
		/// </summary>
        internal const string FontBrushPropertyName = "FontBrush";
		public static readonly DependencyProperty FontBrushProperty = DependencyProperty.Register(FontBrushPropertyName,
            typeof(System.Windows.Media.Brush), typeof(XamRadialGauge), new PropertyMetadata( null, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( FontBrushPropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the brush used to render the labels on the gauge.
		/// </summary>
		public System.Windows.Media.Brush FontBrush
		{
			get { return (System.Windows.Media.Brush)this.GetValue(FontBrushProperty); }
			set { this.SetValue(FontBrushProperty, value); }
		}
		#endregion // FontBrush

		#region MinorTickStartExtent

		/// <summary>
		/// Default value for MinorTickStartExtent.
		/// </summary>
		[WFSuppressWidgetMember]
		public const double MinorTickStartExtentDefaultValue = 0.54;
		
		/// <summary>
		/// Identifies the MinorTickStartExtent property.
		/// </summary>
        internal const string MinorTickStartExtentPropertyName = "MinorTickStartExtent";
		public static readonly DependencyProperty MinorTickStartExtentProperty = DependencyProperty.Register(MinorTickStartExtentPropertyName,
            typeof(double), typeof(XamRadialGauge), new PropertyMetadata( MinorTickStartExtentDefaultValue, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( MinorTickStartExtentPropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the fractional distance from the center of the gauge to the beginning of a minor tick mark, where a value of 1 will be at the very edge of the widget, and a value of 0 will be centered on the gauge. Default value is 0.54.
		/// </summary>
		[WidgetDefaultNumber(MinorTickStartExtentDefaultValue)]
		public double MinorTickStartExtent
		{
			get { return (double)this.GetValue(MinorTickStartExtentProperty); }
			set { this.SetValue(MinorTickStartExtentProperty, value); }
		}
		#endregion // MinorTickStartExtent

		#region MinorTickEndExtent

		/// <summary>
		/// Default value for MinorTickEndExtent.
		/// </summary>
		[WFSuppressWidgetMember]
		public const double MinorTickEndExtentDefaultValue = 0.57;
		
		/// <summary>
		/// Identifies the MinorTickEndExtent property.
		/// </summary>
        internal const string MinorTickEndExtentPropertyName = "MinorTickEndExtent";
		public static readonly DependencyProperty MinorTickEndExtentProperty = DependencyProperty.Register(MinorTickEndExtentPropertyName,
            typeof(double), typeof(XamRadialGauge), new PropertyMetadata( MinorTickEndExtentDefaultValue, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( MinorTickEndExtentPropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the fractional distance from the very edge of the gauge to the end of the minor tick marks, where 1 is at the edge of the gauge and 0 would be at the center of the gauge. Default value is 0.57.
		/// </summary>
		[WidgetDefaultNumber(0.57)]
		public double MinorTickEndExtent
		{
			get { return (double)this.GetValue(MinorTickEndExtentProperty); }
			set { this.SetValue(MinorTickEndExtentProperty, value); }
		}
		#endregion // MinorTickEndExtent

        #region MinorTickStrokeThickness

		/// <summary>
		/// Identifies the MinorTickStrokeThickness property.
		/// </summary>
        internal const string MinorTickStrokeThicknessPropertyName = "MinorTickStrokeThickness";
        internal static readonly double MinorTickStrokeThicknessDefaultValue = DeviceUtils.ToPixelUnits(2);
		public static readonly DependencyProperty MinorTickStrokeThicknessProperty = DependencyProperty.Register(
            MinorTickStrokeThicknessPropertyName, typeof(double), typeof(XamRadialGauge), new PropertyMetadata( MinorTickStrokeThicknessDefaultValue, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( MinorTickStrokeThicknessPropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the thickness of the stroke for the minor ticks on the gauge. Default value is 2.
		/// </summary>
		[WidgetDefaultNumber(2)]
		[TreatAsDP]
		public double MinorTickStrokeThickness
		{
			get { return (double)this.GetValue(MinorTickStrokeThicknessProperty); }
			set { this.SetValue(MinorTickStrokeThicknessProperty, value); }
		}
		#endregion // MinorTickStrokeThickness

		#region MinorTickBrush

		/// <summary>
		/// Identifies the MinorTickBrush property.
		/// </summary>
        internal const string MinorTickBrushPropertyName = "MinorTickBrush";
		public static readonly DependencyProperty MinorTickBrushProperty = DependencyProperty.Register(MinorTickBrushPropertyName,
            typeof(System.Windows.Media.Brush), typeof(XamRadialGauge), new PropertyMetadata( null, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( MinorTickBrushPropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the brush which strokes the minor ticks.
		/// </summary>
		public System.Windows.Media.Brush MinorTickBrush
		{
			get { return (System.Windows.Media.Brush)this.GetValue(MinorTickBrushProperty); }
			set { this.SetValue(MinorTickBrushProperty, value); }
		}
		#endregion // MinorTickBrush

		#region MinorTickCount

		/// <summary>
		/// Identifies the MinorTickCount property.
		/// </summary>
        internal const string MinorTickCountPropertyName = "MinorTickCount";
		/// <summary>
		/// NaN or infinity means 3. The value is used as a loop bound, so a fractional count rounds
		/// up.
		/// </summary>
		public static readonly DependencyProperty MinorTickCountProperty = DependencyProperty.Register(MinorTickCountPropertyName,
            typeof(double), typeof(XamRadialGauge), new PropertyMetadata( 3d, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( MinorTickCountPropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the number of minor ticks between each major tick. Default value is 3.
		/// </summary>
		[WidgetDefaultNumber(3)]
		public double MinorTickCount
		{
			get { return (double)this.GetValue(MinorTickCountProperty); }
			set { this.SetValue(MinorTickCountProperty, value); }
		}
		#endregion // MinorTickCount

		#region ScaleBrush

		/// <summary>
		/// Identifies the ScaleBrush property.
		/// </summary>
        internal const string ScaleBrushPropertyName = "ScaleBrush";
		public static readonly DependencyProperty ScaleBrushProperty = DependencyProperty.Register(ScaleBrushPropertyName,
            typeof(System.Windows.Media.Brush), typeof(XamRadialGauge), new PropertyMetadata( null, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( ScaleBrushPropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the brush which is drawn behind the needle.
		/// </summary>
		public System.Windows.Media.Brush ScaleBrush
		{
			get { return (System.Windows.Media.Brush)this.GetValue(ScaleBrushProperty); }
			set { this.SetValue(ScaleBrushProperty, value); }
		}
		#endregion // ScaleBrush

		#region BackingBrush

		/// <summary>
		/// Identifies the BackingBrush property.
		/// </summary>
        internal const string BackingBrushPropertyName = "BackingBrush";
		public static readonly DependencyProperty BackingBrushProperty = DependencyProperty.Register(BackingBrushPropertyName,
            typeof(System.Windows.Media.Brush), typeof(XamRadialGauge), new PropertyMetadata( null, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( BackingBrushPropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the brush which is drawn behind the gauge as a backing.
		/// </summary>
		public System.Windows.Media.Brush BackingBrush
		{
			get { return (System.Windows.Media.Brush)this.GetValue(BackingBrushProperty); }
			set { this.SetValue(BackingBrushProperty, value); }
		}
		#endregion // BackingBrush

		#region BackingOutline

		/// <summary>
		/// Identifies the BackingOutline property.
		/// </summary>
        internal const string BackingOutlinePropertyName = "BackingOutline";
		public static readonly DependencyProperty BackingOutlineProperty = DependencyProperty.Register(BackingOutlinePropertyName,
            typeof(System.Windows.Media.Brush), typeof(XamRadialGauge), new PropertyMetadata( null, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( BackingOutlinePropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the brush with which to outline the Backing.
		/// </summary>
		public System.Windows.Media.Brush BackingOutline
		{
			get { return (System.Windows.Media.Brush)this.GetValue(BackingOutlineProperty); }
			set { this.SetValue(BackingOutlineProperty, value); }
		}
		#endregion // BackingOutline

        #region BackingStrokeThickness

		/// <summary>
		/// Identifies the BackingStrokeThickness property.
		/// </summary>
        internal const string BackingStrokeThicknessPropertyName = "BackingStrokeThickness";
        internal static readonly double BackingStrokeThicknessDefaultValue = DeviceUtils.ToPixelUnits(12);
		public static readonly DependencyProperty BackingStrokeThicknessProperty = DependencyProperty.Register(
            BackingStrokeThicknessPropertyName, typeof(double), typeof(XamRadialGauge), new PropertyMetadata( BackingStrokeThicknessDefaultValue, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( BackingStrokeThicknessPropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the thickness of the stroke for the backing. Default value is 12.
		/// </summary>
		[WidgetDefaultNumber(12)]
		[TreatAsDP]
		public double BackingStrokeThickness
		{
			get { return (double)this.GetValue(BackingStrokeThicknessProperty); }
			set { this.SetValue(BackingStrokeThicknessProperty, value); }
		}
		#endregion // BackingStrokeThickness

		#region BackingOuterExtent

		/// <summary>
		/// Default value for BackingOuterExtent.
		/// </summary>
		[WFSuppressWidgetMember]
		public const double BackingOuterExtentDefaultValue = 0.82;
		
		/// <summary>
		/// Identifies the BackingOuterExtent property.
		/// </summary>
        internal const string BackingOuterExtentPropertyName = "BackingOuterExtent";
		public static readonly DependencyProperty BackingOuterExtentProperty = DependencyProperty.Register(BackingOuterExtentPropertyName,
            typeof(double), typeof(XamRadialGauge), new PropertyMetadata( BackingOuterExtentDefaultValue, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( BackingOuterExtentPropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the distance from the center of the gauge to the outer edge of the backing expressed in the range 0 to 1, where 1 = radius. Default value is 0.82.
		/// </summary>
		[WidgetDefaultNumber(0.82)]
		public double BackingOuterExtent
		{
			get { return (double)this.GetValue(BackingOuterExtentProperty); }
			set { this.SetValue(BackingOuterExtentProperty, value); }
		}
		#endregion // BackingOuterExtent

		#region BackingOversweep

		/// <summary>
		/// Identifies the BackingOversweep property.
		/// </summary>
        internal const string BackingOversweepPropertyName = "BackingOversweep";
		/// <summary>
		/// The value is in degrees; a negative value is treated as 0.
		/// </summary>
		public static readonly DependencyProperty BackingOversweepProperty = DependencyProperty.Register(BackingOversweepPropertyName,
            typeof(double), typeof(XamRadialGauge), new PropertyMetadata( 3d, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( BackingOversweepPropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the number of additional degrees by which the Backing is drawn beyond the ScaleStartAngle and ScaleEndAngle. Default value is 3.
		/// </summary>
		[WidgetDefaultNumber(3)]
		public double BackingOversweep
		{
			get { return (double)this.GetValue(BackingOversweepProperty); }
			set { this.SetValue(BackingOversweepProperty, value); }
		}
		#endregion // BackingOversweep

		#region ScaleOversweep

		/// <summary>
		/// Default value for ScaleOversweep.
		/// </summary>
		internal const double ScaleOversweepDefaultValue = 2.8;
		
		/// <summary>
		/// Identifies the ScaleOversweep property.
		/// </summary>
        internal const string ScaleOversweepPropertyName = "ScaleOversweep";
		/// <summary>
		/// The value is in degrees; a negative value is treated as 0 and NaN as the default.
		/// </summary>
		public static readonly DependencyProperty ScaleOversweepProperty = DependencyProperty.Register(ScaleOversweepPropertyName,
            typeof(double), typeof(XamRadialGauge), new PropertyMetadata( ScaleOversweepDefaultValue, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( ScaleOversweepPropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the number of additional degrees by which the scale is drawn beyond the ScaleStartAngle and ScaleEndAngle. Default value is 2.8.
		/// </summary>
		[WidgetDefaultNumber(2.8)]
		public double ScaleOversweep
		{
			get { return (double)this.GetValue(ScaleOversweepProperty); }
			set { this.SetValue(ScaleOversweepProperty, value); }
		}
		#endregion // ScaleOversweep

		#region ScaleOversweepShape

		/// <summary>
		/// Identifies the ScaleOversweepShape property.
		/// </summary>
        internal const string ScaleOversweepShapePropertyName = "ScaleOversweepShape";
        public static readonly DependencyProperty ScaleOversweepShapeProperty = DependencyProperty.Register(ScaleOversweepShapePropertyName,
            typeof(RadialGaugeScaleOversweepShape), typeof(XamRadialGauge), new PropertyMetadata(RadialGaugeScaleOversweepShape.Auto, delegate(DependencyObject o, DependencyPropertyChangedEventArgs e) { ((XamRadialGauge)o).OnPropertyChanged(ScaleOversweepShapePropertyName, e.OldValue, e.NewValue); }));

		/// <summary>
		/// Gets or sets the shape of the scale's oversweep. Default value is Auto.
		/// </summary>
		/// <remarks>
		/// The goal of the Auto setting is for the oversweep to appear natural relative to the shape of the Backing:
		/// - if the Backing is circular and the scale oversweep is angular, then the oversweep will appear to overflow the curvature of the circle unnaturally.
		/// - if the Backing is angular with rounded corners, one would typically want the scale oversweep to have the same angular shape.
		/// 
		/// Setting the shape to Angular or Circular will disable the natural oversweep respecting logic Auto enables, and the shape will always be angular or circular, respectively.
		/// </remarks>
		[WidgetDefaultString("auto")]
		public RadialGaugeScaleOversweepShape ScaleOversweepShape
		{
			get { return (RadialGaugeScaleOversweepShape)this.GetValue(ScaleOversweepShapeProperty); }
			set { this.SetValue(ScaleOversweepShapeProperty, value); }
		}
		#endregion // ScaleOversweepShape

		#region BackingCornerRadius

		/// <summary>
		/// Default value for BackingCornerRadius.
		/// </summary>
		[WFSuppressWidgetMember]
		public const double BackingCornerRadiusDefaultValue = 4;
		
		/// <summary>
		/// Identifies the BackingCornerRadius property.
		/// </summary>
        internal const string BackingCornerRadiusPropertyName = "BackingCornerRadius";
		public static readonly DependencyProperty BackingCornerRadiusProperty = DependencyProperty.Register(BackingCornerRadiusPropertyName,
            typeof(double), typeof(XamRadialGauge), new PropertyMetadata( BackingCornerRadiusDefaultValue, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( BackingCornerRadiusPropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the radius of the corners of the backing. Default value is 4.
		/// </summary>
		[WidgetDefaultNumber(4)]
		public double BackingCornerRadius
		{
			get { return (double)this.GetValue(BackingCornerRadiusProperty); }
			set { this.SetValue(BackingCornerRadiusProperty, value); }
		}
		#endregion // BackingCornerRadius

		#region BackingInnerExtent

		/// <summary>
		/// Default value for BackingInnerExtent.
		/// </summary>
		[WFSuppressWidgetMember]
		public const double BackingInnerExtentDefaultValue = 0.12;
		
		/// <summary>
		/// Identifies the BackingInnerExtent property.
		/// </summary>
        internal const string BackingInnerExtentPropertyName = "BackingInnerExtent";
		public static readonly DependencyProperty BackingInnerExtentProperty = DependencyProperty.Register(BackingInnerExtentPropertyName,
            typeof(double), typeof(XamRadialGauge), new PropertyMetadata( BackingInnerExtentDefaultValue, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( BackingInnerExtentPropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the distance from the center of the gauge to the center of the backing in RangeOnOrOffScale scenarios expressed in the range 0 to 1, where 1 = radius. Default value is 0.12.
		/// </summary>
		[WidgetDefaultNumber(0.12)]
		public double BackingInnerExtent
		{
			get { return (double)this.GetValue(BackingInnerExtentProperty); }
			set { this.SetValue(BackingInnerExtentProperty, value); }
		}
		#endregion // BackingInnerExtent

		#region BackingShape

		/// <summary>
		/// Identifies the BackingShape property.
		/// </summary>
        internal const string BackingShapePropertyName = "BackingShape";
        public static readonly DependencyProperty BackingShapeProperty = DependencyProperty.Register(BackingShapePropertyName,
            typeof(RadialGaugeBackingShape), typeof(XamRadialGauge), new PropertyMetadata(RadialGaugeBackingShape.Circular, delegate(DependencyObject o, DependencyPropertyChangedEventArgs e) { ((XamRadialGauge)o).OnPropertyChanged(BackingShapePropertyName, e.OldValue, e.NewValue); }));

		/// <summary>
		/// Gets or sets the shape of the Backing. Default value is Circular.
		/// </summary>
		[WidgetDefaultString("circular")]
		public RadialGaugeBackingShape BackingShape
		{
			get { return (RadialGaugeBackingShape)this.GetValue(BackingShapeProperty); }
			set { this.SetValue(BackingShapeProperty, value); }
		}
		#endregion // BackingShape

		#region Ranges

		/// <summary>
		/// Identifies the Ranges property.
		/// </summary>
        internal const string RangesPropertyName = "Ranges";
		public static readonly DependencyProperty RangesProperty = DependencyProperty.Register( RangesPropertyName,
            typeof(RadialGaugeRangeCollection), typeof(XamRadialGauge), new PropertyMetadata( null, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( RangesPropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets the collection of <b>XamRadialGaugeRange</b> objects that define the appearances of the areas of the gauge's scale that represent discrete subsets of the available value space.
		/// </summary>
		[SuppressWidgetMember]
		[DontObfuscate]
		[JsonAPITreatAsCollection]
		public RadialGaugeRangeCollection Ranges
		{
			get { return (RadialGaugeRangeCollection)this.GetValue(RangesProperty); }
			set { this.SetValue(RangesProperty, value); }
		}
		#endregion // Ranges

		#region RadiusMultiplier

		/// <summary>
		/// Identifies the RadiusMultiplier property.
		/// </summary>
        internal const string RadiusMultiplierPropertyName = "RadiusMultiplier";
		public static readonly DependencyProperty RadiusMultiplierProperty = DependencyProperty.Register(RadiusMultiplierPropertyName,
            typeof(double), typeof(XamRadialGauge), new PropertyMetadata( 1d, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( RadiusMultiplierPropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets a scaling factor that is multiplied against the gauge's radius when determining its visual scale within the view. Default value is 1.
		/// </summary>
		/// <remarks>
		/// This can be used for cases when the gauge appears clipped, or to add a padding around the gauge to accommodate the labels, which can get clipped in some cases.
		/// </remarks>
		[WidgetDefaultNumber(1)]
		public double RadiusMultiplier
		{
			get { return (double)this.GetValue(RadiusMultiplierProperty); }
			set { this.SetValue(RadiusMultiplierProperty, value); }
		}
		#endregion // RadiusMultiplier

		#region DuplicateLabelOmissionStrategy

		/// <summary>
		/// Identifies the DuplicateLabelOmissionStrategy property.
		/// </summary>
        internal const string DuplicateLabelOmissionStrategyPropertyName = "DuplicateLabelOmissionStrategy";
        public static readonly DependencyProperty DuplicateLabelOmissionStrategyProperty = DependencyProperty.Register(DuplicateLabelOmissionStrategyPropertyName,
            typeof(RadialGaugeDuplicateLabelOmissionStrategy), typeof(XamRadialGauge), new PropertyMetadata(RadialGaugeDuplicateLabelOmissionStrategy.OmitLast, delegate(DependencyObject o, DependencyPropertyChangedEventArgs e) { ((XamRadialGauge)o).OnPropertyChanged(DuplicateLabelOmissionStrategyPropertyName, e.OldValue, e.NewValue); }));

		/// <summary>
		/// Gets or sets the omission strategy for duplicate labels. Default value is OmitLast.
		/// </summary>
		/// <remarks>
		/// When a gauge is customized such that the last label would overlap with the first one (according to the StartAngle and EndAngle properties), the first label or last label may start overlapping.
		/// </remarks>
		[WidgetDefaultString("omitLast")]
		public RadialGaugeDuplicateLabelOmissionStrategy DuplicateLabelOmissionStrategy
		{
			get { return (RadialGaugeDuplicateLabelOmissionStrategy)this.GetValue(DuplicateLabelOmissionStrategyProperty); }
			set { this.SetValue(DuplicateLabelOmissionStrategyProperty, value); }
		}
		#endregion // DuplicateLabelOmissionStrategy

		#region IsDragging

		/// <summary>
		/// Gets or sets a value indicating whether the Needle is being dragged.
		/// </summary>
		internal bool IsDragging
		{
			get;
			set;
		}
		#endregion // IsDragging

		#region IsNeedleDraggingEnabled

		/// <summary>
		/// Identifies the IsNeedleDraggingEnabled property.
		/// </summary>
        internal const string IsNeedleDraggingEnabledPropertyName = "IsNeedleDraggingEnabled";
		public static readonly DependencyProperty IsNeedleDraggingEnabledProperty = DependencyProperty.Register(IsNeedleDraggingEnabledPropertyName,
            typeof(bool), typeof(XamRadialGauge), new PropertyMetadata( false, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( IsNeedleDraggingEnabledPropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets a value indicating whether the gauge's needle is draggable using a mouse or touch input. Default value is false.
		/// </summary>
		[WidgetDefaultBoolean(false)]
		public bool IsNeedleDraggingEnabled
		{
			get { return (bool)this.GetValue(IsNeedleDraggingEnabledProperty); }
			set { this.SetValue(IsNeedleDraggingEnabledProperty, value); }
		}
		#endregion // IsNeedleDraggingEnabled

		#region IsNeedleDraggingConstrained

		/// <summary>
		/// Identifies the IsNeedleDraggingConstrained property.
		/// </summary>
        internal const string IsNeedleDraggingConstrainedPropertyName = "IsNeedleDraggingConstrained";
		/// <summary>
		/// This applies only to values set by dragging; setting Value directly is never constrained
		/// here.
		/// </summary>
		public static readonly DependencyProperty IsNeedleDraggingConstrainedProperty = DependencyProperty.Register(IsNeedleDraggingConstrainedPropertyName,
            typeof(bool), typeof(XamRadialGauge), new PropertyMetadata( true, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( IsNeedleDraggingConstrainedPropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets a value indicating whether the Value property is limited by the MinimumValue and MaximumValue properties. Default value is true.
		/// </summary>
		[WidgetDefaultBoolean(true)]
		public bool IsNeedleDraggingConstrained
		{
			get { return (bool)this.GetValue(IsNeedleDraggingConstrainedProperty); }
			set { this.SetValue(IsNeedleDraggingConstrainedProperty, value); }
		}
		#endregion // IsNeedleDraggingConstrained

		#endregion // Properties

		#region Public methods
		[DontObfuscate]
		internal void OnDetachedFromUI()
		{
			this.View.OnDetachedFromUI();
		}


		[DontObfuscate]
		internal void OnAttachedToUI()
		{
			this.View.OnAttachedToUI();
		}


		/// <summary>
		/// Returns the angle, in radians, that a given value would map to on the gauge's scale.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public double ScaleValue( double value )
		{
			return this.Scaler.Scale( value );
		}

		/// <summary>
		/// Returns the value that corresponds with the specified angle on the scale.
		/// </summary>
		/// <param name="angle"></param>
		/// <returns></returns>
		public double UnscaleValue( double angle )
		{
			return this.Scaler.Unscale( angle );
		}

		/// <summary>
		/// Returns the value that corresponds with the specified point.
		/// </summary>
		/// <param name="point"></param>
		/// <returns></returns>
		public double GetValueForPoint( Point point )
		{
			// find out the gauge radius
            var viewport = this.Viewport;
			double radius = Math.Min( viewport.Width / 2.0, viewport.Height / 2.0 );
			double radiusMultiplier = this.RadiusMultiplier;

			// find out the gauge's center
            Point center = this.GetGaugeCenter();
            double centerXNet = center.X;
            double centerYNet = center.Y;

			// Find the angle in radians between the horizontal line and the point.
			double pointAngle = GeometryUtil.GetAngleTo( new Point( centerXNet, centerYNet ), point );

			// if the calculated angle is smaller than the start angle, add 2 PI, to get the equivalent angle.
			if ( Scaler != null && pointAngle < Scaler.StartAngle)
			{
				pointAngle += Math.PI * 2.0;
			}

			// if the calculated angle is greater than the end angle, subtract 2 PI, to get the equivalent angle.
			
			if ( Scaler != null && pointAngle > Scaler.EndAngle)
			{
				pointAngle -= Math.PI * 2.0;	
			}

			// A point in the gap between the scale's ends is left outside [StartAngle, EndAngle]
			// by the two steps above. The value returned here can therefore fall below the minimum
			// or above the maximum; no clamping is done in this method.
			return this.UnscaleValue( pointAngle );
		}

		/// <summary>
		/// Returns the location in item-relative coordinates corresponding with the specified value and extent.
		/// </summary>
		/// <param name="value">The value to use in the calculation.</param>
		/// <param name="extent">A fractional value between 0 and 1 where 0 is the center of the gauge, and 1 is the outer edge.</param>
		/// <returns></returns>
		[TreatAsPX]
		public Point GetPointForValue( double value, double extent )
		{
			// Example: a 200x100 viewport, RadiusMultiplier 1, extent 0.5 and a value that scales
			// to angle 0 give a radius of 25 and the point (125, 50). Angles are in radians and
			// increase clockwise on screen.
			double angle = this.ScaleValue( value );
			Rect viewport = this.Viewport;

			// find out the gauge radius
			double unscaledRadius = Math.Min( viewport.Width / 2.0, viewport.Height / 2.0 );
			
			// apply the radius multiplier
			double radius = unscaledRadius * this.RadiusMultiplier * extent;

			// find out the gauge's center
			Point center = this.GetGaugeCenter();
            double centerXNet = center.X;
			double centerYNet = center.Y;

			// calculate the point's coordinates
			double pointX = centerXNet + (Math.Cos( angle ) * radius);
			double pointY = centerYNet + (Math.Sin( angle ) * radius);

			return new Point(pointX, pointY);
		}

        /// <summary>
        /// Returns the brush given an index, wrapping around when the index exceeds the number of brushes.
        /// </summary>
        private Brush GetBrushByIndex(int index, BrushCollection brushes)
        {
            if (brushes != null && brushes.Count > 0)
            {
                // Indexes wrap by modulo: three brushes and index 4 give brush 1. A null or empty
                // collection gives null.
                return brushes[index % brushes.Count];
            }
            return null;
        }
		#endregion // Public methods

		#region Internal

		[DontObfuscate]
		protected internal XamRadialGaugeView View
		{
			get;
			set;
		}

		#region Animation
		
		[UnownedAttribute]
		private void Animator_PropertyChanged( object sender, PropertyChangedEventArgs e )
		{
			// This runs for any animator property change. Each copy goes through the
			// TransitionProgress setter and so renders a frame.
			this.TransitionProgress = this.Animator.TransitionProgress;
		}

		protected internal DoubleAnimator Animator
		{
			get;
			set;
		}

		#endregion

		#endregion // Internal
		#region Override methods
		/// <summary>
		/// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
		/// </summary>
		public override void OnApplyTemplate() 
		{
			base.OnApplyTemplate();
			// The base call comes first so the template is applied before the view looks up its
			// parts by name through this callback.
			View.OnTemplateProvided(delegate(string n) { return this.GetTemplateChild(n); });
		}
		#endregion // Override methods

		#region Constructor

		static XamRadialGauge()
		{
			ThemeManager.RegisterControl(typeof(XamRadialGauge));
		}

		/// <summary>
		/// Initializes a new instance of the XamRadialGauge class.
		/// </summary>
		public XamRadialGauge()
		{
            // View is created first: the pools below take its methods, and setting Ranges runs the
            // property handler, which calls View.ScheduleArrange.
            this.View = new XamRadialGaugeView(this);
			this.View.OnInit();
			this._viewport = Rect.Empty;
			this.PreviousFrame = new RadialGaugeFrame();
			this.NextFrame = new RadialGaugeFrame();
			this.CurrentFrame = new RadialGaugeFrame();
            this.Ranges = new RadialGaugeRangeCollection();

            this.IsDirty = true;
            // The animator is built with the current TransitionDuration, which is 0 by default;
            // the change handler keeps it in sync afterwards.
            this.Animator = new DoubleAnimator(0, 1, this.TransitionDuration);
            this.Animator.PropertyChanged += new PropertyChangedEventHandler(Animator_PropertyChanged);
            
            this.DefaultStyleKey = typeof(XamRadialGauge);
            Infragistics.Windows.Utilities.ValidateLicense(typeof(XamRadialGauge), this);
			this.Labels = new StackPool<TextBlock>()
			{
				Activate = View.LabelActivate,
				Deactivate = View.LabelDeactivate,
				Destroy = View.LabelDestroy,
				Create = View.LabelCreate
			};
			this.Ticks = new StackPool<Path>()
			{
				Activate = View.PathActivate,
				Deactivate = View.PathDeactivate,
				Destroy = View.PathDestroy,
				Create = View.PathCreate
			};
			this.MinorTicks = new StackPool<Path>()
			{
				Activate = View.PathActivate,
				Deactivate = View.PathDeactivate,
				Destroy = View.PathDestroy,
				Create = View.PathCreate
			};
			this.RangeShapes = new StackPool<Path>()
			{
				Activate = View.RangePathActivate,
				Deactivate = View.RangePathDeactivate,
				Destroy = View.RangePathDestroy,
				Create = View.RangePathCreate
			};
            // The scaler is built from ActualMinimumValue 0 and ActualMaximumValue 100. The limit
            // properties' defaults never raise a change, so the backing fields carry those
            // defaults themselves.
            this.Scaler = new RadialGaugeScaler( this.ActualMinimumValue, this.ActualMaximumValue, this.ScaleStartAngle, this.ScaleEndAngle, this.ScaleSweepDirection );
		}
		#endregion 
		
		#region Event Handlers

		#region OnPropertyChanged

		/// <summary>
		/// DependencyProperty changed notification.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);

            // Labels are measured in PrepareScale, so a new font size needs a full re-prepare, not
            // just a re-render.
            if ( e.Property == FontSizeProperty )
			{
				IsDirty = true;
				View.ScheduleArrange();
			}
		}

		private void OnPropertyChanged( string propertyName, object oldValue, object newValue )
		{
			// There are two switches: the first forwards brush and pixel-ratio changes to the
			// view, and the second marks the gauge dirty and schedules an arrange. A name listed
			// in both switches runs both branches.
			switch( propertyName )
			{
				case NeedleBrushPropertyName:
				case NeedleOutlinePropertyName:
				case NeedlePivotBrushPropertyName:
				case NeedlePivotOutlinePropertyName:
				case BackingBrushPropertyName:
				case BackingOutlinePropertyName:
				case ScaleBrushPropertyName:
				case TickBrushPropertyName:
				case MinorTickBrushPropertyName:
					this.View.OnBrushChanged(propertyName, oldValue, newValue);
					break;
				case RangeBrushesPropertyName:
                    this.View.OnRangeBrushesChanged((BrushCollection)oldValue, (BrushCollection)newValue);
					break;
				case RangeOutlinesPropertyName:
                    this.View.OnRangeOutlinesChanged((BrushCollection)oldValue, (BrushCollection)newValue);
					break;
                case PixelScalingRatioPropertyName:
                    // A ratio the clamp rejects as NaN falls back to 1. ActualPixelScalingRatio's
                    // setter re-enters this method under its own name, which notifies the view.
                    if (double.IsNaN(DeviceUtils.ClampPixelScalingRatio(this.PixelScalingRatio)))
                    {
                        this.ActualPixelScalingRatio = 1;
                    }
                    else
                    {
                        this.ActualPixelScalingRatio = DeviceUtils.ClampPixelScalingRatio(this.PixelScalingRatio);
                    }
                    break;
                case ActualPixelScalingRatioPropertyName:
                    this.View.PixelScalingRatioChanged();
                    break;
			}

			switch ( propertyName )
			{
                case LabelFormatSpecifiersPropertyName:
                case LabelFormatPropertyName:
                    // A non-null LabelFormat builds a new formatter with the current specifiers,
                    // and a change to either property rebuilds it.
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
					// This is raised synchronously, before the arrange is scheduled, with the old
					// and new values, for every change including each drag step.
					if (this.ValueChanged != null)
					{
						this.ValueChanged(this, new DoubleValueChangedEventArgs((double)oldValue, (double)newValue));
					}
					this.IsDirty = true;
					this.View.ScheduleArrange();
					break;

				case BackingStrokeThicknessPropertyName:
				case BackingBrushPropertyName:
				case BackingOutlinePropertyName:
				case BackingInnerExtentPropertyName:
				case BackingOuterExtentPropertyName:
				case BackingOversweepPropertyName:
				case BackingCornerRadiusPropertyName:
				case BackingShapePropertyName:
					this.IsDirty = true;
					this.View.ScheduleArrange();
					break;

				// Recreate the scale
				case ScaleStartAnglePropertyName:
				case ScaleEndAnglePropertyName:
                case ScaleSweepDirectionPropertyName:
                case ScaleOversweepPropertyName:
				case ScaleOversweepShapePropertyName:
					this.Scaler = new RadialGaugeScaler( this.ActualMinimumValue, this.ActualMaximumValue, this.ScaleStartAngle, this.ScaleEndAngle, this.ScaleSweepDirection );
					
					this.IsDirty = true;
					this.View.ScheduleArrange();
					break;

				// Recreate but with ActualMaximumValue and ActualMinimumValue.
				case MinimumValuePropertyName:
				case MaximumValuePropertyName:
					// Infinite or NaN limits fall back to 0 and 100 and are then ordered so that
					// ActualMinimumValue ≤ ActualMaximumValue. MinimumValue 50 with MaximumValue
					// 10 gives 10 to 50; NaN with -20 gives -20 to 0.
					double min = this.MinimumValue;
					double max = this.MaximumValue;
					if (double.IsInfinity(min) || double.IsNaN(min))
					{
						min = 0;
					}
					if (double.IsInfinity(max) || double.IsNaN(max))
					{
						max = XamRadialGauge.MaximumValueDefaultValue;
					}

					this.ActualMinimumValue = Math.Min(min, max);
					this.ActualMaximumValue = Math.Max(min, max);
					// The scaler captures the limits and angles when it is built, so it is rebuilt
					// whenever any of them changes.
					this.Scaler = new RadialGaugeScaler( this.ActualMinimumValue, this.ActualMaximumValue, this.ScaleStartAngle, this.ScaleEndAngle, this.ScaleSweepDirection );

					this.IsDirty = true;
					this.View.ScheduleArrange();
					break;
				case IntervalPropertyName:
				case ScaleStartExtentPropertyName:
				case ScaleEndExtentPropertyName:
				case LabelExtentPropertyName:
				case TickStartExtentPropertyName:
				case TickEndExtentPropertyName:
				case TickBrushPropertyName:
				case ScaleBrushPropertyName:
				case LabelIntervalPropertyName:
				case MinorTickCountPropertyName:
				case TickStrokeThicknessPropertyName:
				case MinorTickStrokeThicknessPropertyName:
				case MinorTickBrushPropertyName:
				case MinorTickStartExtentPropertyName:
				case MinorTickEndExtentPropertyName:
				case CenterXPropertyName:
				case CenterYPropertyName:
				case RadiusMultiplierPropertyName:
				case DuplicateLabelOmissionStrategyPropertyName:
					this.Scaler = new RadialGaugeScaler( this.ActualMinimumValue, this.ActualMaximumValue, this.ScaleStartAngle, this.ScaleEndAngle, this.ScaleSweepDirection );
					this.IsDirty = true;
					this.View.ScheduleArrange();
					break;

				case NeedleStartExtentPropertyName:
				case NeedleEndExtentPropertyName:
				case NeedleBrushPropertyName:
				case NeedleOutlinePropertyName:
				case NeedleStartWidthRatioPropertyName:
				case NeedleEndWidthRatioPropertyName:
				case NeedlePivotBrushPropertyName:
				case NeedlePivotOutlinePropertyName:
				case NeedleStrokeThicknessPropertyName:
				case NeedlePivotStrokeThicknessPropertyName:
				case NeedleBaseFeatureExtentPropertyName:
				case NeedleBaseFeatureWidthRatioPropertyName:
				case NeedlePointFeatureExtentPropertyName:
				case NeedlePointFeatureWidthRatioPropertyName:
				case NeedlePivotWidthRatioPropertyName:
				case NeedlePivotInnerWidthRatioPropertyName:
				case NeedlePivotShapePropertyName:
				case NeedleShapePropertyName:
					this.IsDirty = true;
					this.View.ScheduleArrange();
					break;
				case TransitionDurationPropertyName:
					// Only the animator's interval changes; a transition in progress is not
					// restarted.
					this.Animator.IntervalMilliseconds = this.TransitionDuration;
					this.View.ScheduleArrange();
					break;
				case TransitionEasingFunctionPropertyName:
					this.Animator.EasingFunction = this.TransitionEasingFunction;
					break;

				// This runs on every animator tick. Progress at or past 1 ends the transition: the
				// animator stops, Next and Previous swap so the finished target becomes
				// PreviousFrame, and the Prepare calls rebuild NextFrame from the current property
				// values. Settings changed while the animation ran therefore still reach the final
				// render.
				case TransitionProgressPropertyName:
					if ( this.TransitionProgress >= 1 )
					{
						this.Animator.Stop();

						var temp = this.NextFrame;
						this.NextFrame = this.PreviousFrame;
						this.PreviousFrame = temp;
					
						// These write into NextFrame, which after the swap is the old
						// PreviousFrame buffer; all of it is rebuilt before the render below.
						this.PrepareBacking();
						this.PrepareNeedle();
						this.PrepareScale();
						
						this.RenderBacking(this.NextFrame);
						this.RenderNeedle(this.NextFrame);
						this.RenderScale(this.NextFrame);

						this.View.ArrangeComplete();
					}
					else
					{
						// Mid-transition, only CurrentFrame is written. Previous and Next stay
						// fixed as the two endpoints until progress reaches 1.
						this.CurrentFrame.Interpolate(this.TransitionProgress, this.PreviousFrame, this.NextFrame);
						this.RenderBacking(this.CurrentFrame);
						this.RenderNeedle(this.CurrentFrame);
						this.RenderScale(this.CurrentFrame);

						this.View.ArrangeComplete();
					}
					break;

				case RangesPropertyName:
					var oldRanges = (RadialGaugeRangeCollection)oldValue;
					var newRanges = (RadialGaugeRangeCollection)newValue;

					// The handler is detached from the old collection first, so its later changes
					// no longer dirty this gauge.
					if (oldRanges != null)
					{
						oldRanges.CollectionChanged -= Ranges_CollectionChanged;
					}
					if (newRanges != null)
					{
						newRanges.CollectionChanged += Ranges_CollectionChanged;
					}

					this.IsDirty = true;
					this.View.ScheduleArrange();
					break;
				case RangeOutlinesPropertyName:
				case RangeBrushesPropertyName:
					this.IsDirty = true;
					this.View.ScheduleArrange();
					break;
					
			}
		}
		#endregion // OnPropertyChanged

		#region Ranges

		[WeakAttribute]
        private void Ranges_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
			// Removed ranges are unsubscribed and added ones subscribed, so edits to ranges added
			// through the collection dirty the gauge.
			if (e.OldItems != null)
			{
				foreach (XamRadialGaugeRange oldRange in e.OldItems)
				{
					oldRange.PropertyChanged -= Range_PropertyChanged;
				}
			}

			if (e.NewItems != null)
			{
				foreach (XamRadialGaugeRange newRange in e.NewItems)
				{
					newRange.PropertyChanged += Range_PropertyChanged;
				}
			}

			this.IsDirty = true;
			this.View.ScheduleArrange();
        }

		[WeakAttribute]
		private void Range_PropertyChanged( object sender, PropertyChangedEventArgs e )
		{
			this.IsDirty = true;
			this.View.ScheduleArrange();
		}
		#endregion // Ranges

		#region Viewport

		/// <summary>
		/// Gets or sets the viewport of the gauge.
		/// </summary>
		protected internal Rect Viewport
		{
			get
			{
				return this._viewport;
			}
			set
			{
				var oldViewport = this._viewport;
				this._viewport = value;
				
				// notify only when the value really changes.
				if ( !oldViewport.Equals( this._viewport ) )
				{
					this.OnViewportChanged( oldViewport, this._viewport );
				}
			}
		}

		/// <summary>
		/// Called when the viewport changes.
		/// </summary>
		/// <param name="oldViewport"></param>
		/// <param name="newViewport"></param>
		private void OnViewportChanged(Rect oldViewport, Rect newViewport)
		{
            // A new viewport changes every radius and center, so all frames must be rebuilt.
            this.IsDirty = true;
			this.InvalidateMeasure();
		}
		#endregion // Viewport

		#region ArrangeOverride

		/// <summary>
		/// Layout the Region and Items based on the available data and sizes.
		/// Fires when the visible area of the control is changed.
		/// </summary>
		/// <param name="finalSize">The final size</param>
		/// <returns>The ArrangeOverride</returns>
		protected override Size ArrangeOverride(Size finalSize)
		{
			// Take away the margin and the padding
			var baseSize = base.ArrangeOverride( finalSize );
			
			bool viewportWasDefault = this.Viewport.IsEmpty;
			// Set the viewport
            if (View.RootCanvas != null)
            {
                // With the template applied, the viewport is the canvas's current size; otherwise
                // it is the arranged size. The Rect sits at the origin, so GetGaugeCenter's Left
                // and Top are 0.
                this.Viewport = new Rect(0, 0, View.RootCanvas.ActualWidth, View.RootCanvas.ActualHeight);
            }
            else
            {
                this.Viewport = new Rect(0, 0, baseSize.Width, baseSize.Height);
            }
            // _lastSize starts as NaN, which compares unequal to everything, so the first arrange
            // always marks the gauge dirty.
            if (this._lastSize.Width != finalSize.Width || this._lastSize.Height != finalSize.Height)
            {
                this.IsDirty = true;
            }
			this._lastSize = finalSize;
			// Rendering happens during arrange, once the viewport is current.
			this.ArrangeGauge();

			return baseSize;
		}
		#endregion // ArrangeOverride

		#endregion // Event Handlers

		#region data

		private Size _lastSize = new Size( double.NaN, double.NaN );
        private Rect _viewport;
        private Stack<TextBlock> _displayedLabels = new Stack<TextBlock>( );
		private List<Path> _displayedTicks = new List<Path>( );
		private List<Path> _displayedRanges = new List<Path>( );
		private List<Path> _displayedMinorTicks = new List<Path>();
		private double _pixelScalingRatio = double.NaN;
		private double _actualPixelScalingRatio = 1;
		#endregion

		#region Methods

		#region Updated methods
		#region IsValid
		/// <summary>
		/// Lets us know whether the control is in a valid state to proceed with the rendering.
		/// </summary>
		/// <returns>If true, the control is valid for rendering. Otherwise, rendering should be avoided.</returns>
		protected virtual bool IsValid()
		{
			// The Rect.Empty set in the constructor keeps rendering off until the first arrange
			// sets a viewport. A NaN Value blocks rendering, while an infinite one passes and is
			// drawn at 0.
			if ( !double.IsNaN( this.ActualMinimumValue ) && !double.IsNaN( this.ActualMaximumValue ) && !double.IsNaN( this.Value ) && !this.Viewport.IsEmpty )
			{
                if (this.View.Ready())
                {
                    return true;
                }
			}

			return false;
		}
		#endregion // IsValid

        #region ArrangeGauge

        #region Internal

	    private List<Point> _needleBoundingPoints;
        private List<Point> _needleTouchBoundingPoints;

		internal void ArrangeGauge( )
		{
			// This returns before IsDirty is touched. A dirty state set while the gauge cannot
			// render (empty viewport, NaN Value or limits, view not ready) survives until a later
			// valid arrange.
			if (!IsValid( ))
			{
				return;
			}

			// The three frames are reused buffers that only trade places here; none is allocated.
			// Whichever buffer ends up as NextFrame is overwritten by the Prepare calls below, so
			// its old contents are discarded.
			if ( this.IsDirty )
			{
				if ( this.Animating )
				{
                    // This interrupts a running transition. After the flush, the interpolated
                    // CurrentFrame becomes the start of the new transition, so the needle carries
                    // on from where it is drawn instead of jumping back to the old start.
                    if (this.Animator.NeedsFlush)
                    {
                        this.Animator.Flush();
                    }

					var temp = this.PreviousFrame;
					this.PreviousFrame = this.CurrentFrame;
					this.CurrentFrame = temp;
				}
				else
				{
					// In case the animations are off, then current is always equal to the 
					// Started animation.
					var temp = this.PreviousFrame;
					// The completed target moves to PreviousFrame, and its former buffer becomes
					// NextFrame for refilling.
					this.PreviousFrame = this.NextFrame;
					this.NextFrame = temp;
				}
			}
			else
			{
				if ( this.Animating )
				{
					// Update the frame in case the animation is still in progress.
					this.CurrentFrame.Interpolate(this.TransitionProgress, this.PreviousFrame, this.NextFrame);
					// Takes care of rangebrush changes when transition was in progress
					this.RenderBacking(this.CurrentFrame);
					
					this.RenderNeedle(this.CurrentFrame);
					this.RenderScale(this.CurrentFrame);
				}
			}

			if ( this.IsDirty )
			{
				// Each Prepare method sets NextFrame.RadiusMultiplier, and the render uses
				// whatever the last one called left there. Only PrepareScale replaces an infinite
				// or NaN multiplier with 1.
				this.PrepareNeedle();
				this.PrepareScale();
				this.PrepareBacking();
			}

			// A new animation starts at progress 0, so the first interpolated frame equals
			// PreviousFrame. Without animation the target is drawn directly from NextFrame.
			if ( this.IsDirty && this.ShouldAnimate )
			{
				this.StartAnimation();
				this.CurrentFrame.Interpolate(this.TransitionProgress, this.PreviousFrame, this.NextFrame);
				this.RenderBacking(this.CurrentFrame);
				this.RenderNeedle(this.CurrentFrame);
				this.RenderScale(this.CurrentFrame);
			}
			else if ( this.IsDirty )
			{
				this.RenderBacking(this.NextFrame);
				this.RenderNeedle(this.NextFrame);
				this.RenderScale(this.NextFrame);
			}

			// Mark the rendering as complete.
			this.IsDirty = false;

			this.View.ArrangeComplete();
		}

		#region Private
		private void StartAnimation( )
		{
			// The field is written directly rather than through TransitionProgress, because the
			// setter would run the property handler and render with the old frames.
			this._transitionProgress = 0;

            // Stopping first lets an already running transition restart from the beginning.
            this.Animator.Stop();
            this.Animator.Start();
		}

		private bool ShouldAnimate
		{
			get
			{
				// A duration of 0 or less disables animation, and changes then render straight
				// from NextFrame.
				return this.TransitionDuration > 0;
			}
		}

		#region Render methods

		#region RenderBacking

		private void RenderBacking( RadialGaugeFrame frame )
		{
			var viewport = this.Viewport;
			
			var path = View.GetBackingPath();
			
			var info = frame.BackingFrame;

			// The radius uses the frame's multiplier, so an interpolated frame keeps the value it
			// was prepared with.
			var radius = Math.Min( viewport.Width / 2.0, viewport.Height / 2.0 ) * frame.RadiusMultiplier;

			Point center = this.GetGaugeCenter();
			var centerXNet = center.X;
			var centerYNet = center.Y;

			var data = info.GetPathGeometry( radius, centerXNet, centerYNet );

			path.Data = data;
			path.Fill = info.Brush;
			path.Stroke = info.Outline;
			path.StrokeThickness = info.StrokeThickness;
		}
		#endregion // RenderBacking

		#region RenderNeedle

		[TSSuppressWidgetMember]
		public bool NeedleContainsPoint( [TreatAsPX] Point point )
		{
			// This returns false until the needle has been rendered once.
			if (this._needleBoundingPoints == null)
			{
				return false;
			}

			return PolygonUtil.PolygonContainsPoint(this._needleBoundingPoints, point);
		}

		[TSClientName("needleContainsPoint")]
		public bool NeedleContainsPoint( [TreatAsPX] Point point, bool isFinger )
		{
			// Both polygons are assigned in the same RenderNeedle call, so checking one covers
			// both.
			if (this._needleBoundingPoints == null)
			{
				return false;
			}

            return PolygonUtil.PolygonContainsPoint( isFinger ? this._needleTouchBoundingPoints : this._needleBoundingPoints, point );
		}

		private void RenderNeedle( RadialGaugeFrame frame )
		{
			var viewport = this.Viewport;
			var angle = frame.NeedleFrame.NeedleAngle;

			var b = frame.NeedleFrame.NeedleBrush;
			var o = frame.NeedleFrame.NeedleOutline;
			var st = frame.NeedleFrame.NeedleStrokeThickness;

			var cb = frame.NeedleFrame.CapBrush;
			var co = frame.NeedleFrame.CapOutline;
			var cst = frame.NeedleFrame.CapStrokeThickness;

			var path = View.GetNeedlePath();
			var underlay = View.GetUnderlayPath();
			var overlay = View.GetOverlayPath();
			var info = frame.NeedleFrame;

			var radius = Math.Min( viewport.Width / 2.0, viewport.Height / 2.0 ) * frame.RadiusMultiplier;
			Point center = this.GetGaugeCenter();
			var centerXNet = center.X;
			var centerYNet = center.Y;
			var data = info.GetPathGeometry( radius, centerXNet, centerYNet );
			// RotateTransform takes degrees, so an angle of π/2 becomes 90.
			var angleDegrees = angle * 180 / Math.PI;

			path.Data = data;
			var transforms = new TransformGroup();
			// The rotation is about the gauge center, so the needle geometry is built at angle 0
			// and turned here.
			transforms.Children.Add(new RotateTransform() { CenterX = centerXNet, CenterY = centerYNet, Angle = angleDegrees, });
			path.RenderTransform = transforms;
			
			path.Fill = b;
			path.Stroke = o;
			path.StrokeThickness = st;


			underlay.Data = info.GetUnderlayPathGeometry( radius, centerXNet, centerYNet );
			overlay.Data = info.GetOverlayPathGeometry( radius, centerXNet, centerYNet );

			underlay.Fill = cb;
			underlay.Stroke = co;
			underlay.StrokeThickness = cst;

			overlay.Fill = cb;
			overlay.Stroke = co;
			overlay.StrokeThickness = cst;


			List<Point> points = new List<Point>();
			var cos = Math.Cos( angle );
			var sin = Math.Sin( angle );
			var halfWidth = info.NeedleWidth / 2;

			// The hit polygon is the rectangle from NeedleStartExtent to NeedleEndExtent along
			// angle 0, NeedleWidth wide and scaled by radius, whatever the NeedleShape. Example:
			// radius 100, extents 0 to 0.5 and width 0.1 give x from 0 to 50 and y from -5 to 5
			// before rotation.
			var p1 = new Point( info.NeedleStartExtent * radius, halfWidth * radius );
			var p2 = new Point( info.NeedleEndExtent * radius, halfWidth * radius );
			var p3 = new Point( info.NeedleEndExtent * radius, -halfWidth * radius );
			var p4 = new Point( info.NeedleStartExtent * radius, -halfWidth * radius );
			// This is a rotation by angle about the origin followed by a move to the gauge center,
			// matching the RotateTransform on the drawn needle. Because y grows downward, positive
			// angles turn clockwise on screen.
			p1 = new Point( p1.X * cos - p1.Y * sin + centerXNet, p1.Y * cos + p1.X * sin + centerYNet );
			p2 = new Point( p2.X * cos - p2.Y * sin + centerXNet, p2.Y * cos + p2.X * sin + centerYNet );
			p3 = new Point( p3.X * cos - p3.Y * sin + centerXNet, p3.Y * cos + p3.X * sin + centerYNet );
			p4 = new Point( p4.X * cos - p4.Y * sin + centerXNet, p4.Y * cos + p4.X * sin + centerYNet );
			points.Add( p1 );
			points.Add( p2 );
			points.Add( p3 );
			points.Add( p4 );
			this._needleBoundingPoints = points;


			// The touch polygon is built from the same extents; here halfWidth already includes
			// the radius.
			halfWidth = info.NeedleWidth / 2 * radius;
			p1 = new Point( info.NeedleStartExtent * radius, halfWidth );
			p2 = new Point( info.NeedleEndExtent * radius, halfWidth );
			p3 = new Point( info.NeedleEndExtent * radius, -halfWidth );
			p4 = new Point( info.NeedleStartExtent * radius, -halfWidth );
			p1 = new Point( p1.X * cos - p1.Y * sin + centerXNet, p1.Y * cos + p1.X * sin + centerYNet );
			p2 = new Point( p2.X * cos - p2.Y * sin + centerXNet, p2.Y * cos + p2.X * sin + centerYNet );
			p3 = new Point( p3.X * cos - p3.Y * sin + centerXNet, p3.Y * cos + p3.X * sin + centerYNet );
			p4 = new Point( p4.X * cos - p4.Y * sin + centerXNet, p4.Y * cos + p4.X * sin + centerYNet );
			this._needleTouchBoundingPoints = new List<Point>();
			this._needleTouchBoundingPoints.Add( p1 );
			this._needleTouchBoundingPoints.Add( p2 );
			this._needleTouchBoundingPoints.Add( p3 );
			this._needleTouchBoundingPoints.Add( p4 );
		}

		#endregion // RenderNeedle

		#region GetGaugeCenter

		private Point GetGaugeCenter( )
		{
			var viewport = this.Viewport;

			// A NaN center falls back to the middle. Example: a 200x100 viewport with the defaults
			// gives (100, 50), and the render methods then use a radius of min(100, 50) = 50 times
			// RadiusMultiplier.
			var userX = double.IsNaN( this.CenterX ) ? 0.5 : this.CenterX;
			var userY = double.IsNaN( this.CenterY ) ? 0.5 : this.CenterY;

			// Map the relative user coords into the viewport.
			var centerX = viewport.Left + userX * viewport.Width;
			var centerY = viewport.Top + userY * viewport.Height;

			return new Point(centerX, centerY);
		}

		#endregion // GetGaugeCenter

		#region SanitizeNeedleSetting

		/// <summary>
		/// When the binding to a gauge is setup in such a
		/// manner that the value is greater than the upper
		/// bounds, the extent becomes infinity, which
		/// means that the needle visually disappears.
		/// This sanitizes it so that it doesn't mess
		/// the draw process.
		/// </summary>
		private double SanitizeNeedleSetting( double value )
		{
			// Infinite needle settings become NaN, and NaN stays NaN.
			if ( double.IsInfinity( value ) )
			{
				return double.NaN;
			}

			return value;
		}
		#endregion // SanitizeNeedleSetting

		#region PrepareNeedle

		private void PrepareNeedle( )
		{
			var frame = this.NextFrame;
			frame.RadiusMultiplier = this.RadiusMultiplier;

            var viewport = this.Viewport;
            var scaler = this.Scaler;            	
			// A NaN or infinite Value draws the needle at 0. The value is not clamped to the
			// limits here.
			var val = SanitizeScaleSettingToDefault( this.Value, 0 );
			var angleRadians = scaler.Scale( val );

			var prep = new RadialGaugeNeedlePreparer();
			var settings = new RadialGaugeNeedleParameters();

			settings.NeedleShape = this.NeedleShape;
			settings.NeedleStrokeThickness = this.SanitizeNeedleSetting( this.NeedleStrokeThickness );
			settings.NeedleBrush = this.NeedleBrush;
			settings.NeedleOutline = this.NeedleOutline;
			settings.MinExtent = this.SanitizeNeedleSetting( this.NeedleStartExtent );
			settings.MaxExtent = this.SanitizeNeedleSetting( this.NeedleEndExtent );
			settings.BaseFeatureExtent = this.SanitizeNeedleSetting( this.NeedleBaseFeatureExtent );
			settings.BaseFeatureWidth = this.SanitizeNeedleSetting( this.NeedleBaseFeatureWidthRatio );
			settings.PointFeatureExtent = this.SanitizeNeedleSetting( this.NeedlePointFeatureExtent );
			settings.PointFeatureWidth = this.SanitizeNeedleSetting( this.NeedlePointFeatureWidthRatio );
			settings.CapWidth = this.SanitizeNeedleSetting( this.NeedlePivotWidthRatio );
			settings.CapInnerWidth = this.SanitizeNeedleSetting( this.NeedlePivotInnerWidthRatio );
			settings.CapFill = this.NeedlePivotBrush;
			settings.CapOutline = this.NeedlePivotOutline;
			settings.CapShape = this.NeedlePivotShape;
			settings.CapStrokeThickness = this.SanitizeNeedleSetting( this.NeedlePivotStrokeThickness );
			settings.MinWidth = this.SanitizeNeedleSetting( this.NeedleStartWidthRatio );
			settings.MaxWidth = this.SanitizeNeedleSetting( this.NeedleEndWidthRatio );

			// Only the two stroke thicknesses get a fallback here; other NaN settings go to the
			// preparer as they are.
			if ( double.IsNaN( settings.NeedleStrokeThickness ) )
			{
				settings.NeedleStrokeThickness = NeedleStrokeThicknessDefaultValue;
			}

			if ( double.IsNaN( settings.CapStrokeThickness ) )
			{
				settings.CapStrokeThickness = NeedlePivotStrokeThicknessDefaultValue;
			}

			prep.Parameters = settings;
			prep.PrepareNeedle(frame.NeedleFrame);

			frame.NeedleFrame.NeedleAngle = angleRadians;
		}
		#endregion // PrepareNeedle

		#endregion // Render Methods

        #endregion // Private

		#region Properties
		
		#region Transition

		protected RadialGaugeFrame PreviousFrame { get; set; }
		protected RadialGaugeFrame NextFrame { get; set; }
		protected RadialGaugeFrame CurrentFrame { get; set; }
		#endregion // Transition

		#region ScaleFrame

		private void RenderScale( RadialGaugeFrame frame )
		{
			var viewport = this.Viewport;
			var info = frame.ScaleFrame;
			var labels = info.LabelAngles;
			var labelNames = info.Labels;
			var labelXOffsets = info.LabelXOffsets;
			var labelYOffsets = info.LabelYOffsets;
			var labelWidths = info.LabelWidths;
			var labelHeights = info.LabelHeights;
			var scaleLabelExtent = info.LabelExtent;
			var scaleStartExtent = info.ScaleStartExtent;
			var scaleEndExtent = info.ScaleEndExtent;
			var ticks = info.TickAngles;
			var minorTicks = info.MinorTickAngles;
			var tickStartExtent = info.TickStartExtent;
			var tickEndExtent = info.TickEndExtent;
			var startAngle = info.ScaleStartAngle;
			var endAngle = info.ScaleEndAngle;
			var scaleBrush = info.ScaleBrush;
			var tickBrush = info.TickBrush;
			var tickStrokeThickness = info.TickStrokeThickness;
			var minorTickBrush = info.MinorTickBrush;
			var minorTickStartExtent = info.MinorTickStartExtent;
			var minorTickEndExtent = info.MinorTickEndExtent;
			var minorTickStrokeThickness = info.MinorTickStrokeThickness;

			var scalePath = View.GetScalePath();
			var scaleOversweep = info.ScaleOversweep;

			// Negative extents are clamped to 0, because a negative value would mirror that arc
			// edge through the center.
			scaleStartExtent = Math.Max(0, scaleStartExtent);
			scaleEndExtent = Math.Max(0, scaleEndExtent);

			bool extendScaleCornersAroundBackingCorners = true;
			// Squared ends apply only when the oversweep shape is Angular, or Auto with a
			// non-circular backing. Otherwise the ends are cut radially at the oversweep angles.
			if (this.ScaleOversweepShape == RadialGaugeScaleOversweepShape.Circular || (this.ScaleOversweepShape == RadialGaugeScaleOversweepShape.Auto && this.BackingShape == RadialGaugeBackingShape.Circular))
			{
				extendScaleCornersAroundBackingCorners = false;
			}

			// Calculate all the shared values of the scale.
			var radius = Math.Min( viewport.Width / 2.0, viewport.Height / 2.0 ) * frame.RadiusMultiplier;
			Point center = this.GetGaugeCenter();
			var centerX = center.X;
			var centerY = center.Y;

			// Draw the scale.
			// Need to preserve the sweep angles, as we'll need them to adjust the oversweep.
			double effectiveStartAngle = startAngle;
			double effectiveEndAngle = endAngle;

			// Accomplish the oversweep by increasing the effective sweep angles.
			startAngle -= scaleOversweep;
			endAngle += scaleOversweep;

			// Occasionally, sweeping the scale straight around will just not draw properly in platform layers.
			// As such, we'll just draw the path slightly different when it's straight around.
			bool straightAroundSweep = false;
			// Once the oversweep closes the circle, the scale becomes a full ring built from two
			// half-arcs at 0 and π. A single WPF ArcSegment whose end point equals its start draws
			// nothing, so a full circle needs two segments.
			if (endAngle - startAngle >= 2 * Math.PI)
			{
				straightAroundSweep = true;
				startAngle = 0;
				endAngle = Math.PI;
			}

			var data = new PathGeometry();
			var figure = new PathFigure();

			// Calculate the scale's start/end edge points.
			var startCos = Math.Cos( startAngle );
			var startSin = Math.Sin( startAngle );
			var endCos = Math.Cos( endAngle );
			var endSin = Math.Sin( endAngle );
			var startInnerX = centerX + (radius * scaleStartExtent * startCos);
			var startInnerY = centerY + (radius * scaleStartExtent * startSin);
			var startOuterX = centerX + (radius * scaleEndExtent * startCos);
			var startOuterY = centerY + (radius * scaleEndExtent * startSin);
			var endInnerX = centerX + (radius * scaleStartExtent * endCos);
			var endInnerY = centerY + (radius * scaleStartExtent * endSin);
			var endOuterX = centerX + (radius * scaleEndExtent * endCos);
			var endOuterY = centerY + (radius * scaleEndExtent * endSin);

			// Bucket corner case handling.
			bool crossedScaleBounds = straightAroundSweep;
			// For squared ends, each end edge runs parallel to the radial edge at the angle
			// without oversweep and passes through the outer oversweep corner, instead of being
			// cut radially. The inner corner becomes the point where that line meets the inner
			// circle.
			if (scaleOversweep != 0 && !straightAroundSweep && extendScaleCornersAroundBackingCorners)
			{
				// Calculate the start/end backing corner edge points (2 on each side)
				// (this will be used to accomplish the oversweep, rather than the arbitrary angle adjust we would normally do).
				var startBackingCos = Math.Cos(effectiveStartAngle);
				var startBackingSin = Math.Sin(effectiveStartAngle);
				var endBackingCos = Math.Cos(effectiveEndAngle);
				var endBackingSin = Math.Sin(effectiveEndAngle);

				var startBackingInnerX = centerX + (radius * scaleStartExtent * startBackingCos);
				var startBackingInnerY = centerY + (radius * scaleStartExtent * startBackingSin);
				var startBackingOuterX = centerX + (radius * scaleEndExtent * startBackingCos);
				var startBackingOuterY = centerY + (radius * scaleEndExtent * startBackingSin);

				var endBackingInnerX = centerX + (radius * scaleStartExtent * endBackingCos);
				var endBackingInnerY = centerY + (radius * scaleStartExtent * endBackingSin);
				var endBackingOuterX = centerX + (radius * scaleEndExtent * endBackingCos);
				var endBackingOuterY = centerY + (radius * scaleEndExtent * endBackingSin);

				// Calculate the new oversweep lines/points that go from one corner to another, per oversweep side
				double lineStartY1 = startInnerY;
				double lineStartX1 = startOuterX;
				// The slope of the radial edge without oversweep defines a line through the outer
				// oversweep corner; evaluating it at x = centerX gives a second point on that
				// line. A vertical edge (zero run) keeps the line vertical at startOuterX instead
				// of dividing by zero.
				if (startBackingOuterX - startBackingInnerX != 0)
				{
					lineStartX1 = centerX;
					lineStartY1 = (startBackingOuterY - startBackingInnerY) / (startBackingOuterX - startBackingInnerX) * (centerX - startOuterX) + startOuterY;
				}

				Tuple<Point, Point> startSide = GeometryUtil.GetCircleIntersection(
					new Point(lineStartX1, lineStartY1),
					new Point(startOuterX, startOuterY),
					new Point(centerX, centerY),
					radius * scaleStartExtent);

				double lineStartY2 = endInnerY;
				double lineStartX2 = endOuterX;
				// The same construction is used for the end side, through the outer end corner.
				if (endBackingOuterX - endBackingInnerX != 0)
				{
					lineStartX2 = centerX;
					lineStartY2 = (endBackingOuterY - endBackingInnerY) / (endBackingOuterX - endBackingInnerX) * (centerX - endOuterX) + endOuterY;
				}

				Tuple<Point, Point> endSide = GeometryUtil.GetCircleIntersection(
					new Point(lineStartX2, lineStartY2),
					new Point(endOuterX, endOuterY),
					new Point(centerX, centerY),
					radius * scaleStartExtent);

				// A NaN coordinate from either intersection means no usable corner, and the scale
				// falls back to a full ring.
				if (double.IsNaN(startSide.Item1.X) ||
					double.IsNaN(startSide.Item1.Y) ||
					double.IsNaN(startSide.Item2.X) ||
					double.IsNaN(startSide.Item2.Y) ||
					double.IsNaN(endSide.Item1.X) ||
					double.IsNaN(endSide.Item1.Y) ||
					double.IsNaN(endSide.Item2.X) ||
					double.IsNaN(endSide.Item2.Y))
				{
					crossedScaleBounds = true;
					startAngle = 0;
					endAngle = Math.PI;
				}
				else
				{
					// Now assign the scale line points to where those lines intersect with the corner edge lines.
					var startIntersectPoint = startSide.Item1;
					// Of the two intersections, the one nearer the outer corner is kept; the other
					// lies across the circle.
					if (Math.Pow(startIntersectPoint.X - startOuterX, 2) + Math.Pow(startIntersectPoint.Y - startOuterY, 2) >=
						Math.Pow(startSide.Item2.X - startOuterX, 2) + Math.Pow(startSide.Item2.Y - startOuterY, 2))
					{
						startIntersectPoint = startSide.Item2;
					}

					var endIntersectPoint = endSide.Item1;
					if (Math.Pow(endIntersectPoint.X - endOuterX, 2) + Math.Pow(endIntersectPoint.Y - endOuterY, 2) >=
						Math.Pow(endSide.Item2.X - endOuterX, 2) + Math.Pow(endSide.Item2.Y - endOuterY, 2))
					{
						endIntersectPoint = endSide.Item2;
					}

					// If the end's inner corner is no farther from the start's outer corner than
					// the start's own inner corner, the two ends have crossed, and the scale is
					// drawn as a full ring.
					if (Math.Pow(endIntersectPoint.X - startOuterX, 2) + Math.Pow(endIntersectPoint.Y - startOuterY, 2) <=
						Math.Pow(startIntersectPoint.X - startOuterX, 2) + Math.Pow(startIntersectPoint.Y - startOuterY, 2))
					{
						crossedScaleBounds = true;
						startAngle = 0;
						endAngle = Math.PI;
					}
					else
					{
						// We need to make sure the scale always sweeps less than 180 degrees - otherwise we'll get an incorrect rendering.
						// This means we should have the shortest scale sweep to the bounds.
						// This should result in the oversweep of the scale to look correct, and the correct calculation of the angles on the ranges.
						var angleToStart = GeometryUtil.GetAngleTo(new Point(centerX, centerY), startIntersectPoint);
						var angleToEnd = GeometryUtil.GetAngleTo(new Point(centerX, centerY), endIntersectPoint);

						var effectiveDesiredStartAngle = startAngle;
						var effectiveDesiredEndAngle = endAngle;

						// Need to mod the values such that they're both less than 2pi.
						while (effectiveDesiredStartAngle > 2 * Math.PI)
						{
							effectiveDesiredStartAngle -= 2 * Math.PI;
						}
						while (effectiveDesiredEndAngle > 2 * Math.PI)
						{
							effectiveDesiredEndAngle -= 2 * Math.PI;
						}

						// This estimates how far each moved inner corner lies angularly from its
						// oversweep angle. Adding both estimates to the sweep tells whether the
						// squared ends would meet.
						var startDiff = Math.Min(Math.Abs(angleToStart - effectiveDesiredStartAngle), Math.Abs(2 * Math.PI - angleToStart - effectiveDesiredStartAngle));
						var endDiff = Math.Min(Math.Abs(angleToEnd - effectiveDesiredEndAngle), Math.Abs(2 * Math.PI - angleToEnd - effectiveDesiredEndAngle));

						if ((endAngle - startAngle) + startDiff + endDiff >= 2 * Math.PI)
						{
							// The gauge now sweeps the entire gauge, so just do a standard sweep.
							crossedScaleBounds = true;
							startAngle = 0;
							endAngle = Math.PI;
						}
						else
						{
							// Only the inner corners move; the outer corners stay at the oversweep
							// angles.
							startInnerX = startIntersectPoint.X;
							startInnerY = startIntersectPoint.Y;
							endInnerX = endIntersectPoint.X;
							endInnerY = endIntersectPoint.Y;
						}
					}
				}
			}

			// The fallback ring needs its corner points recomputed at 0 and π. In the
			// straight-around case they were already computed from those angles above.
			if (crossedScaleBounds && !straightAroundSweep)
			{
				startCos = Math.Cos(startAngle);
				startSin = Math.Sin(startAngle);
				endCos = Math.Cos(endAngle);
				endSin = Math.Sin(endAngle);
				startInnerX = centerX + (radius * scaleStartExtent * startCos);
				startInnerY = centerY + (radius * scaleStartExtent * startSin);
				startOuterX = centerX + (radius * scaleEndExtent * startCos);
				startOuterY = centerY + (radius * scaleEndExtent * startSin);
				endInnerX = centerX + (radius * scaleStartExtent * endCos);
				endInnerY = centerY + (radius * scaleStartExtent * endSin);
				endOuterX = centerX + (radius * scaleEndExtent * endCos);
				endOuterY = centerY + (radius * scaleEndExtent * endSin);
			}

			// Set up the figure's start point.
			if (crossedScaleBounds)
			{
				// In the ring, the outer circle runs clockwise and the inner one counterclockwise.
				// With Nonzero fill the opposite windings cancel, so the inner disc is left
				// unfilled.
				data.FillRule = FillRule.Nonzero;
				figure.StartPoint = new Point(startOuterX, startOuterY);
				figure.Segments.Add(
					new ArcSegment()
					{
						Point = new Point(endOuterX, endOuterY),
						IsLargeArc = false,
						SweepDirection = SweepDirection.Clockwise,
						Size = new Size(radius * scaleEndExtent, radius * scaleEndExtent),
					});
				figure.Segments.Add(
					new ArcSegment()
					{
						Point = new Point(startOuterX, startOuterY),
						IsLargeArc = false,
						SweepDirection = SweepDirection.Clockwise,
						Size = new Size(radius * scaleEndExtent, radius * scaleEndExtent),
					});

				var subFigure = new PathFigure();
				subFigure.StartPoint = new Point(startInnerX, startInnerY);
				subFigure.Segments.Add(
					new ArcSegment()
					{
						Point = new Point(endInnerX, endInnerY),
						IsLargeArc = false,
						SweepDirection = SweepDirection.Counterclockwise,
						Size = new Size(radius * scaleStartExtent, radius * scaleStartExtent),
					});
				subFigure.Segments.Add(
					new ArcSegment()
					{
						Point = new Point(startInnerX, startInnerY),
						IsLargeArc = false,
						SweepDirection = SweepDirection.Counterclockwise,
						Size = new Size(radius * scaleStartExtent, radius * scaleStartExtent),
					});

				data.Figures.Add(figure);
				data.Figures.Add(subFigure);
			}
			else
			{
				// The open sweep goes from the inner start, out to the outer edge, along the outer
				// arc clockwise, back in, and along the inner arc counterclockwise. Arcs always
				// run clockwise from startAngle to endAngle; ScaleSweepDirection reaches this code
				// only through the scaler's angles.
				figure.StartPoint = new Point(startInnerX, startInnerY);
				figure.Segments.Add(
					new LineSegment()
					{
						Point = new Point(startOuterX, startOuterY)
					});
				// IsLargeArc must be set once the sweep, oversweep included, passes π; otherwise
				// WPF draws the short way round between the same end points.
				figure.Segments.Add(
					new ArcSegment()
					{
						Point = new Point(endOuterX, endOuterY),
						IsLargeArc = (endAngle - startAngle) > Math.PI,
						SweepDirection = SweepDirection.Clockwise,
						Size = new Size(radius * scaleEndExtent, radius * scaleEndExtent),
					});
				figure.Segments.Add(
					new LineSegment()
					{
						Point = new Point(endInnerX, endInnerY)
					});
				figure.Segments.Add(
					new ArcSegment()
					{
						Point = new Point(startInnerX, startInnerY),
						IsLargeArc = (endAngle - startAngle) > Math.PI,
						SweepDirection = SweepDirection.Counterclockwise,
						Size = new Size(radius * scaleStartExtent, radius * scaleStartExtent),
					});

				data.Figures.Add(figure);
			}

			scalePath.Data = data;
			scalePath.Fill = scaleBrush;

			// Draw the labels
			this.Labels.DeferDisactivate = true;
            // Every label shown in the last pass goes back to the pool before the new set is
            // taken, so elements are reused rather than recreated. _displayedLabels is a Stack
            // enumerated top first, so these pushes put the first label back on top, and it is
            // popped first again.
            foreach (var tb in this._displayedLabels)
            {
                this.Labels.Push(tb);
            }
            this._displayedLabels.Clear();

			var brush = info.FontBrush;
			// Label i uses index i of every per-label array. PrepareScale sizes them all together,
			// so their lengths match labels.Length.
			for (int i = 0; i < labels.Length; i++)
			{
				// Position the text at the appropriate location within the gauge.
				var x = centerX + radius * scaleLabelExtent * Math.Cos( labels[i] );
				var y = centerY + radius * scaleLabelExtent * Math.Sin( labels[i] );

				var textBlock = this.Labels.Pop();

				// Assign the text
				if ( textBlock.Text != labelNames[i] )
				{
					textBlock.Text = labelNames[i];
				}

				View.SetTextBrush(textBlock, brush);

				var width = labelWidths[i];
				var height = labelHeights[i];

				var xOffset = labelXOffsets[i];
				var yOffset = labelYOffsets[i];

				// The offsets from PrepareScale default to minus half the label size, which
				// centers the label on its anchor; an AlignLabel handler may have changed them.
				View.PositionLabel( textBlock, x + xOffset, y + yOffset );

				this._displayedLabels.Push( textBlock );
			}
			this.Labels.DeferDisactivate = false;


			// Draw the ticks
			this.Ticks.DeferDisactivate = true;
			// Ticks are interchangeable, so the order in which they go back into the pool does not
			// matter.
			for (int i = 0; i < this._displayedTicks.Count; i++)
			{
				this.Ticks.Push(this._displayedTicks[i]);
			}
			this._displayedTicks.Clear();

			for ( int i = 0; i < ticks.Length; i++)
			{
				var ox = (centerX + ( radius * tickStartExtent * Math.Cos( ticks[i] ) ));
				var oy = (centerY + ( radius * tickStartExtent * Math.Sin( ticks[i] ) ));
				var ix = (centerX + ( radius * tickEndExtent * Math.Cos( ticks[i] ) ));
				var iy = (centerY + ( radius * tickEndExtent * Math.Sin( ticks[i] ) ));

				var path = this.Ticks.Pop();
				
				// Specify geometry.
				var tickData = new PathGeometry();
				var tickFigure = new PathFigure();
				tickFigure.StartPoint = new Point(ox, oy);
				tickFigure.Segments.Add(
					new LineSegment()
					{
						Point = new Point(ix, iy)
					});
				tickData.Figures.Add(tickFigure);

				// Draw
				path.Data = tickData;
				path.Stroke = tickBrush;
				path.StrokeThickness = tickStrokeThickness;

				this._displayedTicks.Add(path);
			}
			this.Ticks.DeferDisactivate = false;


			// Draw minor ticks
			this.MinorTicks.DeferDisactivate = true;
			for (int i = 0; i < this._displayedMinorTicks.Count; i++)
			{
				this.MinorTicks.Push(this._displayedMinorTicks[i]);
			}
			this._displayedMinorTicks.Clear();

			for (int i = 0; i < minorTicks.Length; i++)
			{
				var ox = (centerX + (radius * minorTickStartExtent * Math.Cos(minorTicks[i])));
				var oy = (centerY + (radius * minorTickStartExtent * Math.Sin(minorTicks[i])));
				var ix = (centerX + (radius * minorTickEndExtent * Math.Cos(minorTicks[i])));
				var iy = (centerY + (radius * minorTickEndExtent * Math.Sin(minorTicks[i])));

				var path = this.MinorTicks.Pop();

				// Specify geometry.
				var tickData = new PathGeometry();
				var tickFigure = new PathFigure();
				tickFigure.StartPoint = new Point(ox, oy);
				tickFigure.Segments.Add(
					new LineSegment()
					{
						Point = new Point(ix, iy)
					});
				tickData.Figures.Add(tickFigure);

				// Draw
				path.Data = tickData;
				path.Stroke = minorTickBrush;
				path.StrokeThickness = minorTickStrokeThickness;

				this._displayedMinorTicks.Add(path);
			}
			this.MinorTicks.DeferDisactivate = false;

			// Draw ranges
			this.RangeShapes.DeferDisactivate = true;
			// Ranges are pushed last to first so that popping hands each range its former Path, in
			// order.
			for ( int i = this._displayedRanges.Count - 1; i >= 0; i-- )
			{
				this.RangeShapes.Push( this._displayedRanges[i] );
			}
			this._displayedRanges.Clear( );

			for ( int i = 0; i < info.Ranges.Count; i++ )
			{
				var range = info.Ranges[i];

				// Create and initialize the range shape.
				var shape = this.RangeShapes.Pop();
				shape.Data = range.GetPathGeometry( radius, centerX, centerY );
				shape.Fill = range.Brush;
				shape.Stroke = range.Outline;
				shape.StrokeThickness = range.StrokeThickness;

				this._displayedRanges.Add( shape );
			}
			// The range paths are handed to the view after they are filled, on every render.
			View.SetRangeRenderOrder(this._displayedRanges);

			this.RangeShapes.DeferDisactivate = false;
		}
		#endregion // RenderScale

		#region Private

		#region ValueCloseEnough

        private bool ValueCloseEnough( double val1, double val2, double interval )
		{
			// The tolerance is one ten-thousandth of the interval, e.g. 0.001 for an interval of
			// 10; a NaN interval uses 0.00001.
			double epsilon = interval / 10000;

			if (double.IsNaN(epsilon))
			{
				epsilon = .00001;
			}

			if (Math.Abs(val1 - val2) < epsilon)
				return true;

			return false;
		}
		#endregion // ValueCloseEnough

        #region SanitizeScaleSetting

		/// <summary>
		/// When the binding to a gauge is setup in such a
		/// manner that the value is greater than the upper
		/// bounds, the extent becomes infinity, which
		/// means that the needle visually disappears.
		/// This sanitizes it so that it doesn't mess
		/// the draw process.
		/// </summary>
		private double SanitizeScaleSetting( double value )
		{
			if ( double.IsInfinity( value ) )
			{
				return double.NaN;
			}

			return value;
		}
		#endregion // SanitizeScaleSetting

        #region SanitizeBackingSettingToDefault

		/// <summary>
		/// When the binding to a gauge is setup in such a
		/// manner that the value is greater than the upper
		/// bounds, the extent becomes infinity, which
		/// means that the backing visually disappears.
		/// This sanitizes it so that it doesn't mess
		/// the draw process.
		/// </summary>
		private double SanitizeBackingSettingToDefault(
			double value,
			double defaultValue )
		{
			// Only infinity is replaced; NaN passes through.
			return double.IsInfinity( value ) ? defaultValue : value;
		}
		#endregion // SanitizeBackingSettingToDefault

        #region SanitizeScaleSettingToDefault

		/// <summary>
		/// When the binding to a gauge is setup in such a
		/// manner that the value is greater than the upper
		/// bounds, (double)NaN is got for the 
		/// last label - so this, checks for it, and
		/// sets the default value.
		/// </summary>
		private double SanitizeScaleSettingToDefault(
			double value,
			double defaultValue )
		{
            // Both infinity and NaN are replaced by the default.
            return double.IsInfinity(value) || double.IsNaN(value) ? defaultValue : value;
		}
		#endregion // SanitizeScaleSettingToDefault

		#region PrepareScale

        private void PrepareScale()
        {
			var frame = this.NextFrame;
			// Both infinity and NaN end up as a multiplier of 1.
			frame.RadiusMultiplier = this.SanitizeScaleSetting( this.RadiusMultiplier );
			if (double.IsNaN(frame.RadiusMultiplier))
			{
				frame.RadiusMultiplier = 1;
			}

            var viewport = this.Viewport;
            var scaler = this.Scaler;

			// Prepare the data
            
			// Calculate the scale values aligned with the interval and labelInterval
            // Sanitize everything BEFORE calculating. If we sanitize in the middle of calculation,
			// things start to go funky.
			double interval = this.SanitizeScaleSetting(this.Interval);
			double labelInterval = this.SanitizeScaleSetting(this.LabelInterval);
			double minorTickCount = this.SanitizeScaleSetting(this.MinorTickCount);


			// Determine fallback values
			if (double.IsNaN(interval))
			{
				// With no interval the scale is split into ten steps: the default range of 0 to
				// 100 gives an interval of 10, i.e. 11 major ticks from 0 to 100.
				interval = (this.ActualMaximumValue - this.ActualMinimumValue) / 10.0;
			}
			if (double.IsNaN(labelInterval))
			{
				// By default there is one label per major tick.
				labelInterval = interval;
			}

			if (double.IsNaN(minorTickCount))
			{
				// This matches the MinorTickCount default.
				minorTickCount = 3;
			}
            
            // Calculate label positions
            

			// This handles microscopic issues that occur at the end 
			// of the "for" loop, such as: max = 10000, interval = 1000. 
			// Theoretically, the max is 10000, but we get 10000.000000005 -
			// so it catches these micoscopic difference way off the bat.
            
			var labelPairs = new List<Tuple<double, double>>();
			
			{ // Remove duplicate labels as appropriate.
				double effectiveScaleStartAngle = scaler.StartAngle;
				double effectiveScaleEndAngle = scaler.EndAngle;
				// Both angles are reduced below 2π (negative values are left as they are), so a
				// scale that ends exactly one turn after it starts compares as touching.
				while (effectiveScaleStartAngle >= 2 * Math.PI)
				{
					effectiveScaleStartAngle -= 2 * Math.PI;
				}
				while (effectiveScaleEndAngle >= 2 * Math.PI)
				{
					effectiveScaleEndAngle -= 2 * Math.PI;
				}

				// Touching ends mean the first and last labels would be drawn at the same spot.
				// The omission strategy then drops one or both, OmitLast by default.
				bool effectivelyTouchingScaleStart = Math.Abs(effectiveScaleEndAngle - effectiveScaleStartAngle) < .0001;
				var omitFirstLabel = this.DuplicateLabelOmissionStrategy == RadialGaugeDuplicateLabelOmissionStrategy.OmitFirst ||
					this.DuplicateLabelOmissionStrategy == RadialGaugeDuplicateLabelOmissionStrategy.OmitBoth;
				var omitLastLabel = this.DuplicateLabelOmissionStrategy == RadialGaugeDuplicateLabelOmissionStrategy.OmitLast ||
					this.DuplicateLabelOmissionStrategy == RadialGaugeDuplicateLabelOmissionStrategy.OmitBoth;

				// ValueCloseEnough lets the maximum through when accumulated rounding leaves i
				// just above it. Example: interval 10 gives a tolerance of 0.001.
				for (double i = this.ActualMinimumValue; i <= this.ActualMaximumValue || this.ValueCloseEnough(i, this.ActualMaximumValue, labelInterval); i += labelInterval)
				{
					var scaledValue = scaler.Scale( i );
					var hasExtraLabel = effectivelyTouchingScaleStart;
					var isMinVal = this.ValueCloseEnough(i, this.ActualMinimumValue, labelInterval);
					if (!(hasExtraLabel && isMinVal && omitFirstLabel))
					{
						var isMaxVal = this.ValueCloseEnough(i, this.ActualMaximumValue, labelInterval);
						if (!(hasExtraLabel && isMaxVal && omitLastLabel))
						{
							labelPairs.Add(new Tuple<double,double>(i, scaledValue));

							// With a zero interval i never advances, so the loop stops after the
							// first label it adds.
							if ( labelInterval == 0 )
							{
								break;
							}
						}
					}
				}
			}

			// Calculate tick positions
			var ticks = new List<double>();
			var minorTicks = new List<double>();
			for ( double i = this.ActualMinimumValue; i <= this.ActualMaximumValue || this.ValueCloseEnough(i, this.ActualMaximumValue, interval); i += interval)
			{
				ticks.Add( scaler.Scale( i ) );

				for ( int j = 0; j < minorTickCount; j++ )
				{
					// Minor ticks split each interval evenly: interval 10 with 3 minor ticks puts
					// them at +2.5, +5 and +7.5.
					var step = interval / ( minorTickCount + 1 ) * ( j + 1 );

					// Minor ticks beyond the maximum are dropped, so the last major tick gets
					// none. This check is exact, without the tolerance used for major ticks.
					if ( !( step + i > this.ActualMaximumValue ) )
					{
						minorTicks.Add( scaler.Scale( step + i ) );
					}
				}

				// With a zero interval i never advances, so only one major tick is made.
				if ( interval == 0 )
				{
					break;
				}
			}

			// Size and prepare buffers
			if ( frame.ScaleFrame.LabelAngles.Length != labelPairs.Count )
			{
				frame.ScaleFrame.LabelAngles = new double[labelPairs.Count];
				frame.ScaleFrame.Labels = new string[labelPairs.Count];
				frame.ScaleFrame.LabelWidths = new double[labelPairs.Count];
				frame.ScaleFrame.LabelHeights = new double[labelPairs.Count];
				frame.ScaleFrame.LabelXOffsets = new double[labelPairs.Count];
				frame.ScaleFrame.LabelYOffsets = new double[labelPairs.Count];
			}
			// The tick and minor tick arrays are reallocated together when either count changes.
			if ( frame.ScaleFrame.TickAngles.Length != ticks.Count || frame.ScaleFrame.MinorTickAngles.Length != minorTicks.Count )
			{
				frame.ScaleFrame.TickAngles = new double[ticks.Count];
				frame.ScaleFrame.MinorTickAngles = new double[minorTicks.Count];
			}

			// compute the label sizes and positions
			var e1 = new FormatRadialGaugeLabelEventArgs();
			e1.StartAngle = this.Scaler.StartAngle;
			e1.EndAngle = this.Scaler.EndAngle;
			e1.ActualMinimumValue = this.ActualMinimumValue;
			e1.ActualMaximumValue = this.ActualMaximumValue;
			var args = new AlignRadialGaugeLabelEventArgs();
			args.StartAngle = e1.StartAngle;
			args.EndAngle = e1.EndAngle;
			args.ActualMinimumValue = e1.ActualMinimumValue;
			args.ActualMaximumValue = e1.ActualMaximumValue;
			for ( int i = 0; i < labelPairs.Count; i++ )
			{
				e1.Angle = labelPairs[i].Item2;
				args.Angle = e1.Angle;

				frame.ScaleFrame.LabelAngles[i] = labelPairs[i].Item2;
				var value = labelPairs[i].Item1;
			
				e1.Value = value;
				double formatValue = value;
				// Without a LabelFormat formatter, labels are rounded to two decimals, e.g.
				// 33.3333 becomes 33.33.
				if ( this.BindingFormatter == null )
				{
					formatValue = Math.Round( value * 100 ) / 100;
				}

				e1.Label = this.BindingFormatter != null ? string.Format( this.LabelFormat, value ) : formatValue.ToString( );

				if (this.FormatLabel != null)
				{
					// FormatLabel may replace the label text and value; the edited values feed
					// AlignLabel and the stored label.
					this.FormatLabel(this, e1);
				}

				args.Value = e1.Value;
				args.Label = e1.Label;
				var labelText = e1.Label;
				// This TextBlock only measures the label text and is never displayed.
				var textBlock = new TextBlock() { Text= labelText };
				var size = View.GetLabelSize(textBlock);

				// compute the label dimensions and positions
				args.Width = size.Width;
				args.Height = size.Height;
				// Offsets of minus half the size center the label on its anchor, e.g. a 40x16
				// label gets (-20, -8).
				args.OffsetX = -1 * size.Width / 2d;
				args.OffsetY = -1 * size.Height / 2d;
				if (this.AlignLabel != null)
				{
					// AlignLabel may override the size and offsets, and whatever it leaves is
					// stored in the frame.
					this.AlignLabel(this, args);
				}

				// write values from e to actual dependent frame
				frame.ScaleFrame.LabelWidths[i] = args.Width;
				frame.ScaleFrame.LabelHeights[i] = args.Height;
				frame.ScaleFrame.LabelXOffsets[i] = args.OffsetX;
				frame.ScaleFrame.LabelYOffsets[i] = args.OffsetY;
				frame.ScaleFrame.Labels[i] = args.Label;
			}

			// compute ticks
			for ( int i = 0; i < ticks.Count; i++ )
			{
				frame.ScaleFrame.TickAngles[i] = ticks[i];
			}
			for ( int i = 0; i < minorTicks.Count; i++ )
			{
				frame.ScaleFrame.MinorTickAngles[i] = minorTicks[i];
			}

			// Infinite or NaN extents fall back to their defaults.
			frame.ScaleFrame.ScaleStartExtent = this.SanitizeScaleSettingToDefault( this.ScaleStartExtent, ScaleStartExtentDefaultValue );
			frame.ScaleFrame.ScaleEndExtent = this.SanitizeScaleSettingToDefault( this.ScaleEndExtent, ScaleEndExtentDefaultValue );
			frame.ScaleFrame.LabelExtent = this.SanitizeScaleSettingToDefault( this.LabelExtent, LabelExtentDefaultValue );
			frame.ScaleFrame.TickStartExtent = this.SanitizeScaleSettingToDefault( this.TickStartExtent, TickStartExtentDefaultValue );
			frame.ScaleFrame.TickEndExtent = this.SanitizeScaleSettingToDefault( this.TickEndExtent, TickEndExtentDefaultValue );
			frame.ScaleFrame.MinorTickStartExtent = this.SanitizeScaleSettingToDefault(this.MinorTickStartExtent, MinorTickStartExtentDefaultValue);
			frame.ScaleFrame.MinorTickEndExtent = this.SanitizeScaleSettingToDefault(this.MinorTickEndExtent, MinorTickEndExtentDefaultValue);
			frame.ScaleFrame.ScaleStartAngle = scaler.StartAngle;
			frame.ScaleFrame.ScaleEndAngle = scaler.EndAngle;
			var oversweep = this.ScaleOversweep;
			if (double.IsNaN(oversweep))
			{
				oversweep = ScaleOversweepDefaultValue;
			}
			// Degrees are converted to radians; the default 2.8° is about 0.0489 rad.
			double useOversweep = oversweep * Math.PI / 180;
			if (useOversweep < 0)
			{
				useOversweep = 0; // negative oversweeps could break logic above
			}
			frame.ScaleFrame.ScaleOversweep = useOversweep;
			frame.ScaleFrame.TickBrush = this.TickBrush;
			frame.ScaleFrame.FontBrush = this.FontBrush;
			frame.ScaleFrame.MinorTickBrush = this.MinorTickBrush;
			frame.ScaleFrame.ScaleBrush = this.ScaleBrush;
			// Infinite thicknesses become NaN here and are then replaced by the defaults below.
			frame.ScaleFrame.TickStrokeThickness = this.SanitizeScaleSetting(this.TickStrokeThickness);
			frame.ScaleFrame.MinorTickStrokeThickness = this.SanitizeScaleSetting(this.MinorTickStrokeThickness);
			if (double.IsNaN(frame.ScaleFrame.TickStrokeThickness))
			{
				frame.ScaleFrame.TickStrokeThickness = TickStrokeThicknessDefaultValue;
			}
			if (double.IsNaN(frame.ScaleFrame.MinorTickStrokeThickness))
			{
				frame.ScaleFrame.MinorTickStrokeThickness = MinorTickStrokeThicknessDefaultValue;
			}

			// Determine the ranges
			frame.ScaleFrame.Ranges.Clear();
			for (int i = 0; i < this.Ranges.Count; i++)
			{
				var range = this.Ranges[i];

				// These hold values, ordered so that a range given high to low covers the same
				// span as one given low to high.
				double minExtent = this.SanitizeScaleSetting(System.Math.Min(range.StartValue, range.EndValue));
				double maxExtent = this.SanitizeScaleSetting(System.Math.Max(range.StartValue, range.EndValue));

				// An infinite end also lands here, because SanitizeScaleSetting turns it into NaN.
				if (double.IsNaN(minExtent) || double.IsNaN(maxExtent))
				{
					// NaN throws everything off. Skip this range.
					continue;
				}

				double rangeStartAngle = scaler.Scale(minExtent);
				double rangeEndAngle = scaler.Scale(maxExtent);
				var angles = RadialGaugeScaler.NormalizeAngles(rangeStartAngle, rangeEndAngle, this.ScaleSweepDirection);
				rangeStartAngle = angles.Item1;
				rangeEndAngle = angles.Item2;

				var rangeFrame = new RadialGaugeRangeFrame();
				rangeFrame.StartAngle = rangeStartAngle;
				rangeFrame.EndAngle = rangeEndAngle;
				// A range's own brush and outline win. Otherwise RangeBrushes and RangeOutlines
				// cycle by the range's index in Ranges, and skipped ranges still use up an index.
				rangeFrame.Brush = range.Brush != null ? range.Brush : GetBrushByIndex(i, this.RangeBrushes);
				rangeFrame.Outline = range.Outline != null ? range.Outline : GetBrushByIndex(i, this.RangeOutlines);
				rangeFrame.StrokeThickness = this.SanitizeScaleSettingToDefault(range.StrokeThickness, XamRadialGaugeRange.StrokeThicknessDefaultValue);
				rangeFrame.StartInnerExtent = this.SanitizeScaleSetting(range.InnerStartExtent);
				if (double.IsNaN(rangeFrame.StartInnerExtent))
				{
					// Unset range extents follow the scale track's inner and outer edges, with
					// negatives clamped to 0 as in RenderScale.
					rangeFrame.StartInnerExtent = Math.Max(0, this.ScaleStartExtent);
				}
				rangeFrame.EndInnerExtent = this.SanitizeScaleSetting(range.InnerEndExtent);
				if (double.IsNaN(rangeFrame.EndInnerExtent))
				{
					rangeFrame.EndInnerExtent = Math.Max(0, this.ScaleStartExtent);
				}
				rangeFrame.StartOuterExtent = this.SanitizeScaleSetting(range.OuterStartExtent);
				if (double.IsNaN(rangeFrame.StartOuterExtent))
				{
					rangeFrame.StartOuterExtent = Math.Max(0, this.ScaleEndExtent);
				}
				rangeFrame.EndOuterExtent = this.SanitizeScaleSetting(range.OuterEndExtent);
				if (double.IsNaN(rangeFrame.EndOuterExtent))
				{
					rangeFrame.EndOuterExtent = Math.Max(0, this.ScaleEndExtent);
				}

				if (this.ScaleSweepDirection == SweepDirection.Counterclockwise)
				{
					// Swap start/end as needed
					var temp = rangeFrame.StartInnerExtent;
					rangeFrame.StartInnerExtent = rangeFrame.EndInnerExtent;
					rangeFrame.EndInnerExtent = temp;
					temp = rangeFrame.StartOuterExtent;
					rangeFrame.StartOuterExtent = rangeFrame.EndOuterExtent;
					rangeFrame.EndOuterExtent = temp;
				}

				frame.ScaleFrame.Ranges.Add(rangeFrame);
			}
        }
        #endregion // PrepareScale

		#region PrepareBacking

        private void PrepareBacking( )
        {
			var frame = this.NextFrame;
			frame.RadiusMultiplier = this.RadiusMultiplier;
			var backingFrame = frame.BackingFrame;
			var brush = this.BackingBrush;
			var outline = this.BackingOutline;
			// An infinite thickness falls back to the default; NaN passes through.
			var strokeThickness = this.SanitizeBackingSettingToDefault( this.BackingStrokeThickness, BackingStrokeThicknessDefaultValue );

			var shape = this.BackingShape;
			var outerExtent = this.BackingOuterExtent;
			var innerExtent = this.BackingInnerExtent;
			if ( double.IsInfinity( innerExtent ) || double.IsNaN( innerExtent ) ) innerExtent = BackingInnerExtentDefaultValue;
			if ( double.IsInfinity( outerExtent ) || double.IsNaN( outerExtent ) ) outerExtent = BackingOuterExtentDefaultValue;
			var cornerRadius = this.BackingCornerRadius;
			if ( double.IsInfinity( cornerRadius ) || double.IsNaN( cornerRadius ) ) cornerRadius = BackingCornerRadiusDefaultValue;

			// If the inner extent is greater than the outer extent, swap them
			if ( innerExtent > outerExtent )
			{
				// Swapping means a reversed pair still gives a band from the smaller extent to the
				// larger.
				var temp = outerExtent;
				outerExtent = innerExtent;
				innerExtent = temp;
			}


			var scaler = this.Scaler;
			var startAngle = scaler.StartAngle;
			var endAngle = scaler.EndAngle;

			backingFrame.Brush = brush;
			backingFrame.Outline = outline;
			backingFrame.StrokeThickness = strokeThickness;

			if ( shape == RadialGaugeBackingShape.Circular )
			{
				// A circular backing zeroes the angles, corner radius and inner extent; only the
				// outer extent, brushes and stroke carry over.
				backingFrame.CornerRadius = 0;
				backingFrame.StartAngle = 0;
				backingFrame.EndAngle = 0;
				backingFrame.InnerExtent = 0;
				backingFrame.OuterExtent = this.BackingOuterExtent;
				return;
			}
			else
			{
				backingFrame.CornerRadius = cornerRadius;

				// Degrees are converted to radians, and negative values clamp to 0.
				double useOversweep = this.BackingOversweep * Math.PI / 180;
				if ( useOversweep < 0 )
				{
					useOversweep = 0; // negative oversweeps could break logic above
				}
		
				// Example: a scale sweeping 270° leaves a 90° (about 1.571 rad) gap, and a 3°
				// oversweep (about 0.0524 rad) fits in it, so the backing follows the scale
				// angles. Only a gap smaller than the oversweep turns the backing into a full
				// ring.
				if ( ( Math.PI * 2 ) - ( endAngle - startAngle ) < useOversweep )
				{
					// Case: gauge's end angle touches or goes past where the gauge's start angle is,
					// meaning that gauge occupies all 360 degrees.
					// Therefore there's no oversweep.
					backingFrame.Oversweep = 0;
					backingFrame.CornerRadius = 0;
					backingFrame.StartAngle = 0;
					backingFrame.EndAngle = 0;
					backingFrame.InnerExtent = 0;
					backingFrame.OuterExtent = outerExtent;
					return;
				}
				else
				{
					backingFrame.Oversweep = useOversweep;
					backingFrame.StartAngle = startAngle;
					backingFrame.EndAngle = endAngle;
				}

				backingFrame.CornerRadius = cornerRadius;
				backingFrame.InnerExtent = innerExtent;
				backingFrame.OuterExtent = outerExtent;
			}
        }
        #endregion // PrepareBacking

		#endregion // Private

		#endregion // Methods

        #region Animating

        public bool Animating
        {
            // True while the animator runs. ArrangeGauge reads it to decide how the frames rotate.
            get { return this.Animator.AnimationActive(); }
        }
		#endregion // Animating

		#region IsDirty

		protected bool IsDirty
        { 
            get; 
            set; 
        }
		#endregion // IsDirty
	
		#region Scaler
		protected RadialGaugeScaler Scaler
		{
			get;
			set;
		}
		#endregion // Scaler

		#region Refresh

		[DontObfuscate]
		internal void Refresh()
		{
			this.IsDirty = true;
            this.View.ScheduleArrange();
		}
		#endregion // Refresh

		#region TransitionProgress

		/// <summary>
		/// Identifies the TransitionProgress property.
		/// </summary>
        internal const string TransitionProgressPropertyName = "TransitionProgress";
		private double _transitionProgress;

		/// <summary>
		/// Gets or sets the relative progress of the current transition where 0.0 is the old state, and 1.0 is the new state.
		/// </summary>
		[WidgetDefaultNumber(0.0)]
		public double TransitionProgress
		{
			get { return this._transitionProgress; }
			set
			{
				double oldValue = this._transitionProgress;
				this._transitionProgress = value;
				// This notifies on every set, even when the value is unchanged, so each animator
				// tick renders a frame. StartAnimation writes the field directly to avoid that.
				this.OnPropertyChanged(TransitionProgressPropertyName, oldValue, this._transitionProgress);
			}
        }
		#endregion // TransitionProgress

		#region Ticks

		internal StackPool<Path> Ticks
		{
			get;
			set;
		}
		#endregion // Ticks

		#region MinorTicks

		internal StackPool<Path> MinorTicks
		{
			get;
			set;
		}
		#endregion // MinorTicks

		#region Labels

		internal StackPool<TextBlock> Labels
		{
			get;
			set;
		}
		#endregion // Labels

		#region RangeShapes

		internal StackPool<Path> RangeShapes
		{
			get;
			set;
		}
		#endregion // RangeShapes

		#endregion // Properties

		#region Dragging

		/// <summary>
		/// Drags the needle to the passed in point.
		/// </summary>
		/// <param name="point"></param>
		/// <param name="isFinger"></param>
		protected void DragNeedle(Point point, bool isFinger)
		{
			double newValue = this.GetValueForPoint(point);

			// With constraining off, the value follows the pointer angle directly, including
			// values beyond the scale.
			if (this.IsNeedleDraggingConstrained)
			{
				// Keep the new value within the scale.
				double endAngle = this.UnscaleValue(this.Scaler.EndAngle - 2 * Math.PI);
				SweepDirection sweepDir = this.ScaleSweepDirection;

				if (sweepDir == SweepDirection.Counterclockwise)
				{
					// For a counterclockwise sweep, a value above the maximum snaps to
					// ActualMaximumValue when it lies below the midpoint of the shifted end value
					// and the maximum; otherwise it snaps to ActualMinimumValue. Only the
					// above-maximum side is checked for this direction.
					if (newValue > this.ActualMaximumValue)
					{
						// We are above or below, so find out if we are closer to the top or bottom.
						// Subtracting 2 PI from the end angle (converted to value) to get the necessary result.
						newValue = (newValue < (endAngle + this.ActualMaximumValue) / 2.0) ? this.ActualMaximumValue : this.ActualMinimumValue;
					}
				}
				else if (sweepDir == SweepDirection.Clockwise)
				{
					// For a clockwise sweep, a value below the minimum snaps to ActualMaximumValue
					// when it lies below half the shifted end value; otherwise it snaps to
					// ActualMinimumValue. Only the below-minimum side is checked for this
					// direction.
					if (newValue < this.ActualMinimumValue)
					{
						// We are above or below, so find out if we are closer to the top or bottom.
						// Subtracting 2 PI from the end angle (converted to value) to get the necessary result.
						newValue = (newValue < endAngle * 0.5) ? this.ActualMaximumValue : this.ActualMinimumValue;
					}
				}
			}
			
			// Setting Value raises ValueChanged and schedules an arrange through the property
			// handler, once per mouse move while dragging.
			this.Value = newValue;
		}
		#endregion // Dragging

		#region Mouse Handlers

		#region OnMouseMove

		/// <summary>
		/// Implements mouse moving.
		/// </summary>
		/// <param name="e">Event arguments containing information about the mouse event.</param>
		protected override void OnMouseMove(System.Windows.Input.MouseEventArgs e)
		{
			base.OnMouseMove(e);

			// Moves are ignored unless a drag started on the needle. Positions are taken relative
			// to this control.
			if (this.IsDragging)
			{
				Point position = e.GetPosition(this);
				this.DragNeedle(position, false);
			}
		}
		#endregion // OnMouseMove

		#region OnMouseLeftButtonDown

		/// <summary>
		/// Called when the left mouse button is pressed and a dragging operation needs to be initiated.
		/// </summary>
		/// <param name="e">Provides the information about a mouse button event.</param>
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);

			Point position = e.GetPosition(this);
			// A drag starts only when dragging is enabled and the press lands inside the needle
			// polygon from the last render. Before any render, NeedleContainsPoint returns false.
			if (this.IsNeedleDraggingEnabled && this.NeedleContainsPoint(position, false) && !this.IsDragging)
			{
				this.IsDragging = true;
				// Capturing the mouse keeps moves and the button release arriving after the
				// pointer leaves the control.
				this.CaptureMouse();
			}
		}
		#endregion // OnMouseLeftButtonDown

		#region OnMouseLeftButtonUp

		/// <summary>
		/// Called when the left mouse button is released after a dragging operation.
		/// </summary>
		/// <param name="e">Provides the information about a mouse button event.</param>
		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonUp(e);

			if (this.IsDragging)
			{
				// Capture is released only for a drag this control started.
				this.IsDragging = false;
				this.ReleaseMouseCapture();
			}
		}
		#endregion // OnMouseLeftButtonUp

		#endregion // Mouse Handlers

		#region Label Customizations
#pragma warning disable CS0067
        public event FormatRadialGaugeLabelHandler FormatLabel;

        public event AlignRadialGaugeLabelHandler AlignLabel;
#pragma warning restore CS0067

		/// <summary>
		/// Occurs when the Value property changes.
		/// </summary>
		[WFSuppressWidgetMember]
		[WidgetHighFrequencyEvent]
		public event DoubleValueChangedEventHandler ValueChanged;

		/// <summary>
		/// Identifies the LabelFormat property.
		/// </summary>
        internal const string LabelFormatPropertyName = "LabelFormat";
		public static readonly DependencyProperty LabelFormatProperty = DependencyProperty.Register( LabelFormatPropertyName,
            typeof(string), typeof(XamRadialGauge), new PropertyMetadata( null, delegate( DependencyObject o, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge)o).OnPropertyChanged( LabelFormatPropertyName, e.OldValue, e.NewValue ); } ) );
	
		/// <summary>
		/// Gets or sets the format specifier to use for formatting the labels. Default value is null.
		/// </summary>
		public string LabelFormat
		{
			get { return (string)this.GetValue( LabelFormatProperty ); }
			set { this.SetValue( LabelFormatProperty, value ); }
		}

		/// <summary>
		/// Identifies the LabelFormatSpecifiers property.
		/// </summary>
        internal const string LabelFormatSpecifiersPropertyName = "LabelFormatSpecifiers";
		public static readonly DependencyProperty LabelFormatSpecifiersProperty = DependencyProperty.Register( LabelFormatSpecifiersPropertyName,
            typeof(object[]), typeof(XamRadialGauge), new PropertyMetadata( null, delegate( DependencyObject sender, DependencyPropertyChangedEventArgs e ) { ((XamRadialGauge) sender).OnPropertyChanged( LabelFormatSpecifiersPropertyName, e.OldValue, e.NewValue ); } ) );

		/// <summary>
		/// Gets or sets the values of the specifiers in the LabelFormat. Default value is null.
		/// </summary>
		[WidgetDefaultString("null")]
		[JsonAPITreatAsCollection("FormatSpecifier")]
		public object[] LabelFormatSpecifiers
		{
			get { return (object[])this.GetValue( LabelFormatSpecifiersProperty ); }
			set { this.SetValue( LabelFormatSpecifiersProperty, value ); }
		}

		internal BindingFormatter BindingFormatter { get; set; }
		#endregion // Label Customizations
        #region Export Visual

        [JAVASuppressWidgetMember]
		[SwiftSuppressWidgetMember]
		[TSSuppressWidgetMember]
		public GaugeVisualData ExportVisualData( )
		{
		    GaugeVisualData data = new GaugeVisualData();
		    data.Viewport = new RectData(
		            this.Viewport.Left,
		            this.Viewport.Top,
		            this.Viewport.Width,
		            this.Viewport.Height);

		    // The lists start empty, and the view fills them and the needle from its current
		    // shapes.
		    data.ScaleLabels = new ScaleLabelVisualDataList();
		    data.ScaleTickmarks = new ScaleTickmarkVisualDataList();
		    data.Ranges = new RangeVisualDataList();
		    data.Needle = new NeedleVisualData();
            this.View.ExportViewShapes(data);

			return data;
		}

        #endregion

        #region PixelScalingRatio

        /// <summary>
		/// Identifies the PixelScalingRatio property.
		/// </summary>
        internal const string PixelScalingRatioPropertyName = "PixelScalingRatio";

		/// <summary>
		/// Returns/sets a value used to specify the ratio of pixels used when rendering the gauge's visual elements. If set to NaN, then respects the system's setting.
		/// </summary>
        [WidgetDefaultNumber(double.NaN)]
        [XamWPSuppressWidgetMember]
        [WFSuppressWidgetMember]
        private double PixelScalingRatio
        {
            get
            {
                return _pixelScalingRatio;
            }
            set
            {
                double oldValue = _pixelScalingRatio;
                _pixelScalingRatio = value;
                OnPropertyChanged(PixelScalingRatioPropertyName, oldValue, _pixelScalingRatio);
            }
        }

        #endregion //PixelScalingRatio

        #region ActualPixelScalingRatio

        /// <summary>
		/// Identifies the ActualPixelScalingRatio property.
		/// </summary>
        internal const string ActualPixelScalingRatioPropertyName = "ActualPixelScalingRatio";

		/// <summary>
		/// Returns a value used to specify the ratio of pixels used when rendering the gauge's visual elements.
		/// </summary>
        [WFSuppressWidgetMember]
        [WidgetDefaultNumber(1)]
        private double ActualPixelScalingRatio
        {
            get
            {
                return _actualPixelScalingRatio;
            }
            set
            {
                double oldValue = _actualPixelScalingRatio;
                _actualPixelScalingRatio = value;
                OnPropertyChanged(ActualPixelScalingRatioPropertyName, oldValue, _actualPixelScalingRatio);
            }
        }

        #endregion //ActualPixelScalingRatio

        #endregion

        #endregion

        #endregion
    }
}
