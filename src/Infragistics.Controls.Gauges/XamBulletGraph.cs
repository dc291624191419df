/*
 * Implements a WPF bullet graph control that draws a value bar, a target marker, colored range
 * bands, ticks, labels and titles along a horizontal or vertical scale. Every dependency property
 * sends its change through the private OnPropertyChanged(string, object, object), which usually
 * sets IsDirty and asks the view to schedule an arrange. MeasureOverride sizes labels and titles,
 * and ArrangeOverride fixes the drawing areas and calls ArrangeGauge. ArrangeGauge builds a scaler
 * from data values to pixels, fills NextFrame through the Prepare methods and draws through the
 * Render methods, which recycle pooled Path and TextBlock elements. With a positive
 * TransitionDuration, three frames rotate and each animator tick redraws an interpolated
 * CurrentFrame.
 */
namespace Infragistics.Controls.Gauges
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Shapes;
    using System.Windows.Threading;
    using Infragistics;
    using Infragistics.Controls.Gauges.VisualData;
    using Infragistics.Windows.Licensing;
    using System.ComponentModel;
    using System.Collections.Specialized;
    using System.Windows.Markup;
    using System.Windows.Media.Effects;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// BulletGraph control.
    /// </summary>
    [Widget("BulletGraph")]
    [MainWidget("BulletGraph")]
    [WidgetModule("BulletGraph")]
    [XamWrapperWidget("XamBulletGraph")]
    [UwpWidget("XamBulletGraph")]
    [XamiOSWidget("BulletGraphView")]
    [XamAndroidWidget("BulletGraphView")]
    [XamiOSTreatAsDouble]
    [WidgetElement]
    [XamWrapper]
    [WidgetDependencyProperty]
    [WFWidget("UltraBulletGraph", IsLicensed = true)]
    [WfWidgetDescription(true)]
    [LicenseProvider(typeof(UltraLicenseProvider))]
    [UltraLicense("XamBulletGraph", UltraLicenseAttribute.WpfProductType.DataVisualization)]
    [TemplatePart(Name = "Root", Type = typeof(UIElement))]
    [TemplatePart(Name = "RootCanvas", Type = typeof(Canvas))]
    public class XamBulletGraph : Control
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="XamBulletGraph"/> class.
        /// </summary>
        public XamBulletGraph()
        {
			// NaN marks the requested pixel scaling ratio as unset. The field is written directly,
			// so no change notification runs and ActualPixelScalingRatio is not recomputed here.
			this._pixelScalingRatio = double.NaN;

			// Start at a ratio of 1, the same value the PixelScalingRatio case of
			// OnPropertyChanged falls back to when the clamped request is NaN.
			this._actualPixelScalingRatio = 1d;

			// Any property change on this range runs Range_PropertyChanged, which marks the graph
			// dirty and schedules an arrange.
			this._scaleBackgroundRange = new XamLinearGraphRange();
			this._scaleBackgroundRange.PropertyChanged += Range_PropertyChanged;

            // The view must exist before anything below runs. Setting Ranges calls
            // View.ScheduleArrange through the property-change handler, and every StackPool takes
            // its create, activate, deactivate and destroy callbacks from the view.
            this.View = new XamBulletGraphView(this);
            this.View.OnInit();

            // Empty rectangles keep IsValid false, so ArrangeGauge draws nothing until
            // ArrangeOverride has assigned a real Viewport.
            this._viewport = Rect.Empty;
            this._scaleViewport = Rect.Empty;
            this._backingViewport = Rect.Empty;
            // The three frame objects are allocated once and afterwards only swapped between
            // roles. PreviousFrame is the start of a transition, NextFrame the target that the
            // Prepare methods fill, and CurrentFrame the interpolated blend drawn while animating.
            this.PreviousFrame = new BulletGraphFrame();
            this.NextFrame = new BulletGraphFrame();
            this.CurrentFrame = new BulletGraphFrame();
            // Assigning through the dependency property runs the Ranges case of OnPropertyChanged,
            // which attaches Ranges_CollectionChanged to the new collection so later edits mark
            // the graph dirty.
            this.Ranges = new LinearGraphRangeCollection();
            // Start dirty so the first ArrangeGauge that passes IsValid prepares and renders every
            // element.
            this.IsDirty = true;
            // TransitionDuration still has its default of 0 here. The TransitionDuration case of
            // OnPropertyChanged later copies any new duration into the animator's
            // IntervalMilliseconds.
            this.Animator = new DoubleAnimator(0, 1, this.TransitionDuration);
            // Each animator progress change is forwarded to TransitionProgress, whose change
            // handler interpolates CurrentFrame and redraws.
            this.Animator.PropertyChanged += Animator_PropertyChanged;

            this.DefaultStyleKey = typeof(XamBulletGraph);

            // Checks the license for this control type and instance through the licensing helper.
            Infragistics.Windows.Utilities.ValidateLicense(typeof(XamBulletGraph), this);

            // Each pool recycles visual elements. A render pass pushes back the elements it showed
            // last time and pops the ones it needs now; the view callbacks create, activate,
            // deactivate or destroy elements when the pool calls them.
            this.RangeShapes = new StackPool<Path>()
            {
                Activate = this.View.RangePathActivate,
                Deactivate = this.View.RangePathDeactivate,
                Destroy = this.View.RangePathDestroy,
                Create = this.View.RangePathCreate
            };

            // RenderTicks takes both major and minor tick paths from this pool and tracks them in
            // one displayed list.
            this.Ticks = new StackPool<Path>()
            {
                Activate = this.View.PathActivate,
                Deactivate = this.View.PathDeactivate,
                Destroy = this.View.PathDestroy,
                Create = this.View.PathCreate
            };

            // Built with the same view callbacks as the Ticks pool.
            this.MinorTicks = new StackPool<Path>()
            {
                Activate = this.View.PathActivate,
                Deactivate = this.View.PathDeactivate,
                Destroy = this.View.PathDestroy,
                Create = this.View.PathCreate
            };

            // Scale label blocks, recycled by RenderLabels.
            this.Labels = new StackPool<TextBlock>()
            {
                Activate = this.View.LabelActivate,
                Deactivate = this.View.LabelDeactivate,
                Destroy = this.View.LabelDestroy,
                Create = this.View.LabelCreate
            };

            // Title and subtitle blocks, recycled by RenderTitles.
            this.Titles = new StackPool<TextBlock>()
            {
                Activate = this.View.TitleActivate,
                Deactivate = this.View.TitleDeactivate,
                Destroy = this.View.TitleDestroy,
                Create = this.View.TitleCreate
            };
        }
        #endregion //Constructor

        #region Static Constructor

        /// <summary>
        /// Registers every dependency property with a callback that forwards the property name, old
        /// value and new value to the private OnPropertyChanged(string, object, object). That
        /// method decides whether a change needs a full prepare and render, a new scaler and actual
        /// bounds, or only a view update.
        /// </summary>
        static XamBulletGraph()
        {
            // Horizontal by default. A change recomputes the actual bounds and rebuilds the
            // scaler, because the scale length and start depend on the orientation.
            OrientationProperty = DependencyProperty.Register(OrientationPropertyName, typeof(LinearScaleOrientation), typeof(XamBulletGraph), new PropertyMetadata(LinearScaleOrientation.Horizontal, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(OrientationPropertyName, e.OldValue, e.NewValue)));
            ScaleBackgroundBrushProperty = DependencyProperty.Register(ScaleBackgroundBrushName, typeof(Brush), typeof(XamBulletGraph), new PropertyMetadata(null, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(ScaleBackgroundBrushName, e.OldValue, e.NewValue)));
            ScaleBackgroundOutlineProperty = DependencyProperty.Register(ScaleBackgroundOutlineName, typeof(Brush), typeof(XamBulletGraph), new PropertyMetadata(null, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(ScaleBackgroundOutlineName, e.OldValue, e.NewValue)));
            ScaleBackgroundThicknessProperty = DependencyProperty.Register(ScaleBackgroundThicknessName, typeof(double), typeof(XamBulletGraph), new PropertyMetadata((double)1, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(ScaleBackgroundThicknessName, e.OldValue, e.NewValue)));
            RangesProperty = DependencyProperty.Register(RangesPropertyName, typeof(LinearGraphRangeCollection), typeof(XamBulletGraph), new PropertyMetadata(null, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(RangesPropertyName, e.OldValue, e.NewValue)));
            RangeBrushesProperty = DependencyProperty.Register(RangeBrushesPropertyName, typeof(BrushCollection), typeof(XamBulletGraph), new PropertyMetadata(null, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(RangeBrushesPropertyName, e.OldValue, e.NewValue)));
            RangeOutlinesProperty = DependencyProperty.Register(RangeOutlinesPropertyName, typeof(BrushCollection), typeof(XamBulletGraph), new PropertyMetadata(null, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(RangeOutlinesPropertyName, e.OldValue, e.NewValue)));
            // Defaults 0 and 100 match the initial values of the actual minimum and maximum
            // fields. Those fields are recomputed only when one of the scale-shaping properties
            // changes.
            MinimumValueProperty = DependencyProperty.Register(MinimumValuePropertyName, typeof(double), typeof(XamBulletGraph), new PropertyMetadata((double)0, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(MinimumValuePropertyName, e.OldValue, e.NewValue)));
            MaximumValueProperty = DependencyProperty.Register(MaximumValuePropertyName, typeof(double), typeof(XamBulletGraph), new PropertyMetadata((double)100, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(MaximumValuePropertyName, e.OldValue, e.NewValue)));
            // A NaN target means no marker: PrepareTargetValue stops before positioning it and
            // RenderTargetValue clears its path.
            TargetValueProperty = DependencyProperty.Register(TargetValuePropertyName, typeof(double), typeof(XamBulletGraph), new PropertyMetadata((double)double.NaN, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(TargetValuePropertyName, e.OldValue, e.NewValue)));
            TargetValueNameProperty = DependencyProperty.Register(TargetValueNamePropertyName, typeof(string), typeof(XamBulletGraph), new PropertyMetadata(null, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(TargetValueNamePropertyName, e.OldValue, e.NewValue)));
            // A NaN value means no bar: PrepareValue returns early and RenderValue clears the
            // value path.
            ValueProperty = DependencyProperty.Register(ValuePropertyName, typeof(double), typeof(XamBulletGraph), new PropertyMetadata((double)double.NaN, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(ValuePropertyName, e.OldValue, e.NewValue)));
            ValueNameProperty = DependencyProperty.Register(ValueNamePropertyName, typeof(string), typeof(XamBulletGraph), new PropertyMetadata(null, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(ValueNamePropertyName, e.OldValue, e.NewValue)));
            // Extents in this group are fractions of the scale breadth across the scale. With the
            // defaults, a range band covers 0.2 to 0.95 of that breadth and the value bar 0.5 to
            // 0.65.
            RangeInnerExtentProperty = DependencyProperty.Register(RangeInnerExtentPropertyName, typeof(double), typeof(XamBulletGraph), new PropertyMetadata((double)0.2, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(RangeInnerExtentPropertyName, e.OldValue, e.NewValue)));
            RangeOuterExtentProperty = DependencyProperty.Register(RangeOuterExtentPropertyName, typeof(double), typeof(XamBulletGraph), new PropertyMetadata((double)0.95, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(RangeOuterExtentPropertyName, e.OldValue, e.NewValue)));
            ValueInnerExtentProperty = DependencyProperty.Register(ValueInnerExtentPropertyName, typeof(double), typeof(XamBulletGraph), new PropertyMetadata((double)0.5, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(ValueInnerExtentPropertyName, e.OldValue, e.NewValue)));
            ValueOuterExtentProperty = DependencyProperty.Register(ValueOuterExtentPropertyName, typeof(double), typeof(XamBulletGraph), new PropertyMetadata((double)0.65, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(ValueOuterExtentPropertyName, e.OldValue, e.NewValue)));
            // A NaN interval makes the tick and label code use one tenth of the value range, and a
            // NaN LabelInterval falls back to that interval.
            IntervalProperty = DependencyProperty.Register(IntervalPropertyName, typeof(double), typeof(XamBulletGraph), new PropertyMetadata((double)double.NaN, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(IntervalPropertyName, e.OldValue, e.NewValue)));
            TicksPostInitialProperty = DependencyProperty.Register(TicksPostInitialPropertyName, typeof(double), typeof(XamBulletGraph), new PropertyMetadata((double)0, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(TicksPostInitialPropertyName, e.OldValue, e.NewValue)));
            TicksPreTerminalProperty = DependencyProperty.Register(TicksPreTerminalPropertyName, typeof(double), typeof(XamBulletGraph), new PropertyMetadata((double)0, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(TicksPreTerminalPropertyName, e.OldValue, e.NewValue)));
            LabelIntervalProperty = DependencyProperty.Register(LabelIntervalPropertyName, typeof(double), typeof(XamBulletGraph), new PropertyMetadata((double)double.NaN, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(LabelIntervalPropertyName, e.OldValue, e.NewValue)));
            LabelExtentProperty = DependencyProperty.Register(LabelExtentPropertyName, typeof(double), typeof(XamBulletGraph), new PropertyMetadata((double)0, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(LabelExtentPropertyName, e.OldValue, e.NewValue)));
            LabelsPostInitialProperty = DependencyProperty.Register(LabelsPostInitialPropertyName, typeof(double), typeof(XamBulletGraph), new PropertyMetadata((double)0, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(LabelsPostInitialPropertyName, e.OldValue, e.NewValue)));
            LabelsPreTerminalProperty = DependencyProperty.Register(LabelsPreTerminalPropertyName, typeof(double), typeof(XamBulletGraph), new PropertyMetadata((double)0, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(LabelsPreTerminalPropertyName, e.OldValue, e.NewValue)));
            // Stored as a double. PrepareScale treats NaN as 3 and adds minor ticks while its
            // integer counter is below this value.
            MinorTickCountProperty = DependencyProperty.Register(MinorTickCountPropertyName, typeof(double), typeof(XamBulletGraph), new PropertyMetadata((double)3, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(MinorTickCountPropertyName, e.OldValue, e.NewValue)));
            // The tick and minor tick start defaults come from private constants, and the end
            // defaults from literals.
            TickStartExtentProperty = DependencyProperty.Register(TickStartExtentPropertyName, typeof(double), typeof(XamBulletGraph), new PropertyMetadata((double)tickStartExtentValue, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(TickStartExtentPropertyName, e.OldValue, e.NewValue)));
            TickEndExtentProperty = DependencyProperty.Register(TickEndExtentPropertyName, typeof(double), typeof(XamBulletGraph), new PropertyMetadata((double)0.2, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(TickEndExtentPropertyName, e.OldValue, e.NewValue)));
            TickStrokeThicknessProperty = DependencyProperty.Register(TickStrokeThicknessPropertyName, typeof(double), typeof(XamBulletGraph), new PropertyMetadata((double)2, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(TickStrokeThicknessPropertyName, e.OldValue, e.NewValue)));
            TickBrushProperty = DependencyProperty.Register(TickBrushPropertyName, typeof(Brush), typeof(XamBulletGraph), new PropertyMetadata(null, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(TickBrushPropertyName, e.OldValue, e.NewValue)));
            FontBrushProperty = DependencyProperty.Register(FontBrushPropertyName, typeof(Brush), typeof(XamBulletGraph), new PropertyMetadata(null, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(FontBrushPropertyName, e.OldValue, e.NewValue)));
            ValueBrushProperty = DependencyProperty.Register(ValueBrushPropertyName, typeof(Brush), typeof(XamBulletGraph), new PropertyMetadata(null, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(ValueBrushPropertyName, e.OldValue, e.NewValue)));
            ValueOutlineProperty = DependencyProperty.Register(ValueOutlinePropertyName, typeof(Brush), typeof(XamBulletGraph), new PropertyMetadata(null, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(ValueOutlinePropertyName, e.OldValue, e.NewValue)));
            ValueStrokeThicknessProperty = DependencyProperty.Register(ValueStrokeThicknessPropertyName, typeof(double), typeof(XamBulletGraph), new PropertyMetadata((double)1, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(ValueStrokeThicknessPropertyName, e.OldValue, e.NewValue)));
            MinorTickStartExtentProperty = DependencyProperty.Register(MinorTickStartExtentPropertyName, typeof(double), typeof(XamBulletGraph), new PropertyMetadata((double)minorTickStartExtentValue, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(MinorTickStartExtentPropertyName, e.OldValue, e.NewValue)));
            MinorTickEndExtentProperty = DependencyProperty.Register(MinorTickEndExtentPropertyName, typeof(double), typeof(XamBulletGraph), new PropertyMetadata((double)0.2, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(MinorTickEndExtentPropertyName, e.OldValue, e.NewValue)));
            MinorTickStrokeThicknessProperty = DependencyProperty.Register(MinorTickStrokeThicknessPropertyName, typeof(double), typeof(XamBulletGraph), new PropertyMetadata((double)1, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(MinorTickStrokeThicknessPropertyName, e.OldValue, e.NewValue)));
            MinorTickBrushProperty = DependencyProperty.Register(MinorTickBrushPropertyName, typeof(Brush), typeof(XamBulletGraph), new PropertyMetadata(null, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(MinorTickBrushPropertyName, e.OldValue, e.NewValue)));
            IsScaleInvertedProperty = DependencyProperty.Register(IsScaleInvertedPropertyName, typeof(bool), typeof(XamBulletGraph), new PropertyMetadata((bool)false, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(IsScaleInvertedPropertyName, e.OldValue, e.NewValue)));
            BackingBrushProperty = DependencyProperty.Register(BackingBrushPropertyName, typeof(Brush), typeof(XamBulletGraph), new PropertyMetadata(null, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(BackingBrushPropertyName, e.OldValue, e.NewValue)));
            BackingOutlineProperty = DependencyProperty.Register(BackingOutlinePropertyName, typeof(Brush), typeof(XamBulletGraph), new PropertyMetadata(null, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(BackingOutlinePropertyName, e.OldValue, e.NewValue)));
            BackingStrokeThicknessProperty = DependencyProperty.Register(BackingStrokeThicknessPropertyName, typeof(double), typeof(XamBulletGraph), new PropertyMetadata((double)2, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(BackingStrokeThicknessPropertyName, e.OldValue, e.NewValue)));
            BackingInnerExtentProperty = DependencyProperty.Register(BackingInnerExtentPropertyName, typeof(double), typeof(XamBulletGraph), new PropertyMetadata((double)0, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(BackingInnerExtentPropertyName, e.OldValue, e.NewValue)));
            BackingOuterExtentProperty = DependencyProperty.Register(BackingOuterExtentPropertyName, typeof(double), typeof(XamBulletGraph), new PropertyMetadata((double)1, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(BackingOuterExtentPropertyName, e.OldValue, e.NewValue)));
            ScaleStartExtentProperty = DependencyProperty.Register(ScaleStartExtentPropertyName, typeof(double), typeof(XamBulletGraph), new PropertyMetadata((double)0.05, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(ScaleStartExtentPropertyName, e.OldValue, e.NewValue)));
            ScaleEndExtentProperty = DependencyProperty.Register(ScaleEndExtentPropertyName, typeof(double), typeof(XamBulletGraph), new PropertyMetadata((double)0.95, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(ScaleEndExtentPropertyName, e.OldValue, e.NewValue)));
            TargetValueBrushProperty = DependencyProperty.Register(TargetValueBrushPropertyName, typeof(Brush), typeof(XamBulletGraph), new PropertyMetadata(null, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(TargetValueBrushPropertyName, e.OldValue, e.NewValue)));
            TargetValueBreadthProperty = DependencyProperty.Register(TargetValueBreadthPropertyName, typeof(double), typeof(XamBulletGraph), new PropertyMetadata((double)3, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(TargetValueBreadthPropertyName, e.OldValue, e.NewValue)));
            TargetValueInnerExtentProperty = DependencyProperty.Register(TargetValueInnerExtentPropertyName, typeof(double), typeof(XamBulletGraph), new PropertyMetadata((double)0.3, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(TargetValueInnerExtentPropertyName, e.OldValue, e.NewValue)));
            TargetValueOuterExtentProperty = DependencyProperty.Register(TargetValueOuterExtentPropertyName, typeof(double), typeof(XamBulletGraph), new PropertyMetadata((double)0.85, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(TargetValueOuterExtentPropertyName, e.OldValue, e.NewValue)));
            TargetValueOutlineProperty = DependencyProperty.Register(TargetValueOutlinePropertyName, typeof(Brush), typeof(XamBulletGraph), new PropertyMetadata(null, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(TargetValueOutlinePropertyName, e.OldValue, e.NewValue)));
            TargetValueStrokeThicknessProperty = DependencyProperty.Register(TargetValueStrokeThicknessPropertyName, typeof(double), typeof(XamBulletGraph), new PropertyMetadata((double)1, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(TargetValueStrokeThicknessPropertyName, e.OldValue, e.NewValue)));
            // MergeViewPorts is private. When true, ScaleBreadth uses the whole Viewport and
            // ScaleStartPoint starts at x 0 instead of the scale area's left edge.
            MergeViewPortsProperty = DependencyProperty.Register(MergeViewPortsPropertyName, typeof(bool), typeof(XamBulletGraph), new PropertyMetadata((bool)false, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(MergeViewPortsPropertyName, e.OldValue, e.NewValue)));
            LabelFormatProperty = DependencyProperty.Register(LabelFormatPropertyName, typeof(string), typeof(XamBulletGraph), new PropertyMetadata(null, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(LabelFormatPropertyName, e.OldValue, e.NewValue)));
            LabelFormatSpecifiersProperty = DependencyProperty.Register(LabelFormatSpecifiersPropertyName, typeof(object[]), typeof(XamBulletGraph), new PropertyMetadata(null, (sender, e) => ((XamBulletGraph)sender).OnPropertyChanged(LabelFormatSpecifiersPropertyName, e.OldValue, e.NewValue)));
			TitleProperty = DependencyProperty.Register(TitlePropertyName, typeof(string), typeof(XamBulletGraph), new PropertyMetadata(null, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(TitlePropertyName, e.OldValue, e.NewValue)));
			SubtitleProperty = DependencyProperty.Register(SubtitlePropertyName, typeof(string), typeof(XamBulletGraph), new PropertyMetadata(null, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(SubtitlePropertyName, e.OldValue, e.NewValue)));
			TitlesPositionProperty = DependencyProperty.Register(TitlesPositionPropertyName, typeof(TitlesPosition), typeof(XamBulletGraph), new PropertyMetadata(Gauges.TitlesPosition.ScaleStart, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(TitlesPositionPropertyName, e.OldValue, e.NewValue)));
			TitleStyleProperty = DependencyProperty.Register(TitleStylePropertyName, typeof(Style), typeof(XamBulletGraph), new PropertyMetadata(null, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(TitleStylePropertyName, e.OldValue, e.NewValue)));
			SubtitleStyleProperty = DependencyProperty.Register(SubtitleStylePropertyName, typeof(Style), typeof(XamBulletGraph), new PropertyMetadata(null, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(SubtitleStylePropertyName, e.OldValue, e.NewValue)));
			// NaN leaves title width to the measured text. A number gives titles that share of
			// horizontal space, after rounding to two decimals.
			TitlesHorizontalRatioProperty = DependencyProperty.Register(TitlesHorizontalRatioPropertyName, typeof(double), typeof(XamBulletGraph), new PropertyMetadata(double.NaN, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(TitlesHorizontalRatioPropertyName, e.OldValue, e.NewValue)));
            // A duration of 0 disables animation, because ShouldAnimate requires a strictly
            // positive value.
            TransitionDurationProperty = DependencyProperty.Register(TransitionDurationPropertyName, typeof(int), typeof(XamBulletGraph), new PropertyMetadata(0, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(TransitionDurationPropertyName, e.OldValue, e.NewValue)));
            ShowToolTipTimeoutProperty = DependencyProperty.Register(ShowToolTipTimeoutPropertyName, typeof(int), typeof(XamBulletGraph), new PropertyMetadata(500, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(ShowToolTipTimeoutPropertyName, e.OldValue, e.NewValue)));
            RangeToolTipProperty = DependencyProperty.Register(RangeToolTipPropertyName, typeof(object), typeof(XamBulletGraph), new PropertyMetadata(null, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(RangeToolTipPropertyName, e.OldValue, e.NewValue)));
            ValueToolTipProperty = DependencyProperty.Register(ValueToolTipPropertyName, typeof(object), typeof(XamBulletGraph), new PropertyMetadata(null, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(ValueToolTipPropertyName, e.OldValue, e.NewValue)));
            TargetValueToolTipProperty = DependencyProperty.Register(TargetValueToolTipPropertyName, typeof(object), typeof(XamBulletGraph), new PropertyMetadata(null, (o, e) => ((XamBulletGraph)o).OnPropertyChanged(TargetValueToolTipPropertyName, e.OldValue, e.NewValue)));

            // Registers the control type with the theme manager.
            Infragistics.Themes.ThemeManager.RegisterControl(typeof(XamBulletGraph));
        }
        #endregion //Static Constructor

        #region Internal Properties

        /// <summary>
        /// Runs transitions from 0 to 1. Its progress reaches the control through
        /// Animator_PropertyChanged.
        /// </summary>
        protected internal DoubleAnimator Animator { get; set; }
        #endregion //Internal Properties
		
		#region Precompiler Generated LifeSpanMethods

		/// <summary>
		/// Passes detach and attach notifications straight to the view, which owns the visual
		/// elements.
		/// </summary>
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
		#endregion //Precompiler Generated LifeSpanMethods

        #region Animation Properties

        /// <summary>
        /// Copying the progress through the private setter raises the TransitionProgress change.
        /// Each animator tick therefore ends in an interpolate-and-render pass in
        /// OnPropertyChanged.
        /// </summary>
        [Unowned]
        private void Animator_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.TransitionProgress = this.Animator.TransitionProgress;
        }

        /// <summary>
        /// True while the animator reports an active animation. ArrangeGauge uses it to choose
        /// which frames to swap when a new change arrives.
        /// </summary>
        public bool Animating { get { return this.Animator.AnimationActive(); } }

        internal const string TransitionProgressPropertyName = "TransitionProgress";
        private double _transitionProgress;
        /// <summary>
        /// The setter raises a change on every assignment, even for an equal value, so each
        /// animator notification redraws.
        /// </summary>
        public double TransitionProgress
        {
            get { return this._transitionProgress; }
            private set
            {
                var oldValue = this._transitionProgress;
                this._transitionProgress = value;
                this.OnPropertyChanged(TransitionProgressPropertyName, oldValue, this._transitionProgress);
            }
        }

        /// <summary>
        /// Writes the field instead of the property, so the reset to 0 does not start a render from
        /// the change handler. ArrangeGauge draws the first interpolated frame itself right after
        /// this call.
        /// </summary>
        private void StartAnimation()
        {
            this._transitionProgress = 0;

            // Stop is called before Start, so a transition already in progress is ended before the
            // new one begins.
            this.Animator.Stop();
            this.Animator.Start();
        }

        /// <summary>
        /// Animation is used only for a strictly positive TransitionDuration.
        /// </summary>
        private bool ShouldAnimate { get { return this.TransitionDuration > 0; } }
        #endregion //Animation Properties

        #region Events

        /// <summary>
        /// Raised once per label by both MeasureLabels and PrepareLabels. A handler may replace the
        /// Label text, and the replaced text is what gets measured and drawn.
        /// </summary>
        public event FormatLinearGraphLabelHandler FormatLabel;
        /// <summary>
        /// Raised only by PrepareLabels, after the label has been formatted and measured. A handler
        /// may change the width, height and offsets, and the frame stores the changed values.
        /// </summary>
        public event AlignLinearGraphLabelHandler AlignLabel;
        #endregion //Events

        #region Private Members

        /// <summary>
        /// Frame roles rotate. ArrangeGauge and the TransitionProgress handler swap these
        /// references instead of copying frame contents, so no frame object is ever allocated after
        /// construction.
        /// </summary>
        protected BulletGraphFrame PreviousFrame { get; set; }
        protected BulletGraphFrame NextFrame { get; set; }
        protected BulletGraphFrame CurrentFrame { get; set; }
        /// <summary>
        /// Maps data values to pixel positions along the scale. It is rebuilt in ArrangeGauge and
        /// whenever bounds, orientation, inversion or scale extents change, and it is null before
        /// either happens.
        /// </summary>
        protected LinearGraphScaler Scaler { get; set; }

        private XamLinearGraphRange _scaleBackgroundRange;
        /// <summary>
        /// Measured title size. ArrangeOverride replaces its width with the width actually granted
        /// to titles, which RenderTitles then uses to shift the drawing canvas.
        /// </summary>
        private Size _titlesSize;
        /// <summary>
        /// Total label size from MeasureLabels. ArrangeOverride reuses its width to cap the title
        /// width when no ratio is set.
        /// </summary>
        private Size _labelsSize;
        /// <summary>
        /// NaN compares unequal to every width, so the first ArrangeOverride always marks the graph
        /// dirty.
        /// </summary>
        private Size _lastSize = new Size(double.NaN, double.NaN);
        /// <summary>
        /// Measured drawing size: the measured result minus the layout root's desired size, never
        /// negative. ArrangeOverride uses it as a lower bound for the drawing area.
        /// </summary>
        private Size _drawingSize = new Size(double.NaN, double.NaN);
        /// <summary>
        /// Elements currently on screen. Each render pass pushes them back into their pool before
        /// popping the elements it needs.
        /// </summary>
        private List<TextBlock> _displayedLabels = new List<TextBlock>();
        private List<TextBlock> _displayedTitles = new List<TextBlock>();
        private List<Path> _displayedTicks = new List<Path>();
        /// <summary>
        /// Range paths in the order of NextFrame.ScaleFrame.Ranges. ShowTooltips reports a range
        /// hit by its position in this list.
        /// </summary>
        private List<Path> _displayedRanges = new List<Path>();
        #endregion //Private Members

        #region Public Properties

        #region Orientation

        /// <summary>
        /// Identifies the <see cref="Orientation"/> dependency property
        /// </summary>
        public static readonly DependencyProperty OrientationProperty;

        internal const string OrientationPropertyName = "Orientation";

        /// <summary>
        /// Returns/sets the value of the LinearScaleOrientation property of the XamBulletGraph control. 
        /// </summary>
        [WidgetDefaultString("horizontal")]
        public LinearScaleOrientation Orientation
        {
            get { return (LinearScaleOrientation)this.GetValue(XamBulletGraph.OrientationProperty); }
            set { this.SetValue(XamBulletGraph.OrientationProperty, value); }
        }
        #endregion //Orientation

        #region ScaleBackgroundBrush

        /// <summary>
        /// Identifies the <see cref="ScaleBackgroundBrush"/> dependency property
        /// </summary>
        public static readonly DependencyProperty ScaleBackgroundBrushProperty;

        /// <summary>
        /// Fill of the scale background band, which spans the full value range between the range
        /// inner and outer extents.
        /// </summary>
        internal const string ScaleBackgroundBrushName = "ScaleBackgroundBrush";
        /// <summary>
        /// Returns/sets the value of the Brush property of the XamBulletGraph control. Sets a Brush to fill the bullet graph scale background.
        /// </summary>
		public Brush ScaleBackgroundBrush
        {
            get { return (Brush)this.GetValue(XamBulletGraph.ScaleBackgroundBrushProperty); }
            set { this.SetValue(XamBulletGraph.ScaleBackgroundBrushProperty, value); }
        }
        #endregion //ScaleBackgroundBrush
        #region ScaleBackgroundOutline

        /// <summary>
        /// Identifies the <see cref="ScaleBackgroundOutline"/> dependency property
        /// </summary>
        public static readonly DependencyProperty ScaleBackgroundOutlineProperty;

        /// <summary>
        /// Outline brush of the scale background band.
        /// </summary>
        internal const string ScaleBackgroundOutlineName = "ScaleBackgroundOutline";
        /// <summary>
        /// Returns/sets the value of the Brush property of the XamBulletGraph control. Sets a Brush to draw the bullet graph scale background colored outline.
        /// </summary>
		public Brush ScaleBackgroundOutline
        {
            get { return (Brush)this.GetValue(XamBulletGraph.ScaleBackgroundOutlineProperty); }
            set { this.SetValue(XamBulletGraph.ScaleBackgroundOutlineProperty, value); }
        }
        #endregion //ScaleBackgroundOutline
        #region ScaleBackgroundThickness

        /// <summary>
        /// Identifies the <see cref="ScaleBackgroundThickness"/> dependency property
        /// </summary>
        public static readonly DependencyProperty ScaleBackgroundThicknessProperty;

        /// <summary>
        /// Outline thickness of the scale background band, in pixels, default 1.
        /// </summary>
        internal const string ScaleBackgroundThicknessName = "ScaleBackgroundThickness";
        /// <summary>
        /// Returns/sets the value of the double property of the XamBulletGraph control. Sets the pixel thickness of the bullet graph scale background outline.
        /// </summary>
        [WidgetDefaultNumber(1.0)]
        [TreatAsDP]
        public double ScaleBackgroundThickness
        {
            get { return (double)this.GetValue(XamBulletGraph.ScaleBackgroundThicknessProperty); }
            set { this.SetValue(XamBulletGraph.ScaleBackgroundThicknessProperty, value); }
        }
        #endregion //ScaleBackgroundThickness

		#region Ranges

		/// <summary>
		/// Identifies the <see cref="Ranges"/> dependency property
		/// </summary>
		public static readonly DependencyProperty RangesProperty;

        internal const string RangesPropertyName = "Ranges";
        /// <summary>
        /// Returns/sets value of the LinearGraphRangeCollection property of the XamBulletGraph control.
        /// </summary>
		[SuppressWidgetMember]
		[DontObfuscate]
        [JsonAPITreatAsCollection]
        public LinearGraphRangeCollection Ranges
		{
			get { return (LinearGraphRangeCollection)this.GetValue(XamBulletGraph.RangesProperty); }
			set { this.SetValue(XamBulletGraph.RangesProperty, value); }
		}
        #endregion //Ranges
		#region RangeBrushes

		/// <summary>
		/// Identifies the <see cref="RangeBrushes"/> dependency property
		/// </summary>
		public static readonly DependencyProperty RangeBrushesProperty;

        /// <summary>
        /// Ranges without their own Brush take a brush from here, chosen by the range's index in
        /// Ranges modulo the collection size.
        /// </summary>
        internal const string RangeBrushesPropertyName = "RangeBrushes";
        /// <summary>
        /// Returns/sets value of the BrushCollection property for range brushes of the XamBulletGraph control.
        /// </summary>
		[WFSuppressWidgetMember]
		[XamWrapperCreateDefaultValue]
        public BrushCollection RangeBrushes
		{
			get { return (BrushCollection)this.GetValue(XamBulletGraph.RangeBrushesProperty); }
			set { this.SetValue(XamBulletGraph.RangeBrushesProperty, value); }
		}
        #endregion //RangeBrushes
		#region RangeOutlines

		/// <summary>
		/// Identifies the <see cref="RangeOutlines"/> dependency property
		/// </summary>
		public static readonly DependencyProperty RangeOutlinesProperty;

        /// <summary>
        /// Same fallback as RangeBrushes, applied to range outlines.
        /// </summary>
        internal const string RangeOutlinesPropertyName = "RangeOutlines";
        /// <summary>
        /// Returns/sets the BrushCollection property for range outliness of the XamBulletGraph control.
        /// </summary>
		[WFSuppressWidgetMember]
		[XamWrapperCreateDefaultValue]
        public BrushCollection RangeOutlines
		{
			get { return (BrushCollection)this.GetValue(XamBulletGraph.RangeOutlinesProperty); }
			set { this.SetValue(XamBulletGraph.RangeOutlinesProperty, value); }
		}
        #endregion //RangeOutlines
		#region MinimumValue

		/// <summary>
		/// Identifies the <see cref="MinimumValue"/> dependency property
		/// </summary>
		public static readonly DependencyProperty MinimumValueProperty;

        internal const string MinimumValuePropertyName = "MinimumValue";
		/// <summary>
		/// Smaller of MinimumValue and MaximumValue, set in OnPropertyChanged. All scaling,
		/// clamping and visibility checks read this rather than MinimumValue.
		/// </summary>
		private double _actualMinimumValue;

        /// <summary>
        ///  Returns/sets a value of the minimum representable value in the XamBulletGraph control.
        /// </summary>
		[WidgetDefaultNumber(0.0)]
        public double MinimumValue
		{
			get { return (double)this.GetValue(XamBulletGraph.MinimumValueProperty); }
			set { this.SetValue(XamBulletGraph.MinimumValueProperty, value); }
		}
        #endregion //MinimumValue
		#region ActualMinimumValue

        /// <summary>
        ///  Returns a read-only value of the actual value of the minimum representable value in the XamBulletGraph control.
        /// </summary>
        [TSTwoWayPropertyAttribute(true)]
        public double ActualMinimumValue
		{
			get { return this._actualMinimumValue; }
			internal set { this._actualMinimumValue = value; }
		}
        #endregion //ActualMinimumValue
        #region MaximumValue

		/// <summary>
		/// Identifies the <see cref="MaximumValue"/> dependency property
		/// </summary>
		public static readonly DependencyProperty MaximumValueProperty;

        internal const string MaximumValuePropertyName = "MaximumValue";
		/// <summary>
		/// Larger of the two bounds. It starts at 100 to match the MaximumValue default before any
		/// change recomputes it.
		/// </summary>
		private double _actualMaximumValue = 100.0;

        /// <summary>
        ///  Returns/sets a value of the maximum representable value in the XamBulletGraph control.
        /// </summary>
		[WidgetDefaultNumber(100.0)]
        public double MaximumValue
		{
			get { return (double)this.GetValue(XamBulletGraph.MaximumValueProperty); }
			set { this.SetValue(XamBulletGraph.MaximumValueProperty, value); }
		}
        #endregion //MaximumValue
		#region ActualMaximumValue

        /// <summary>
        ///  Returns a read-only value of the actual value of the maximum representable value in the XamBulletGraph control.
        /// </summary>
        [TSTwoWayPropertyAttribute(true)]
        public double ActualMaximumValue
		{
			get { return this._actualMaximumValue; }
			internal set { this._actualMaximumValue = value; }
		}
        #endregion //ActualMaximumValue
        #region TargetValue

		/// <summary>
		/// Identifies the <see cref="TargetValue"/> dependency property
		/// </summary>
		public static readonly DependencyProperty TargetValueProperty;

        /// <summary>
        /// A NaN target hides the marker, and RenderTargetValue also hides a target outside the
        /// actual bounds.
        /// </summary>
        internal const string TargetValuePropertyName = "TargetValue";
        /// <summary>
        /// Returns/sets value of the target value of the XamBulletGraph control.
        /// </summary>
		[WidgetDefaultNumber(double.NaN)]
        public double TargetValue
		{
			get { return (double)this.GetValue(XamBulletGraph.TargetValueProperty); }
			set { this.SetValue(XamBulletGraph.TargetValueProperty, value); }
		}
        #endregion //TargetValue
        #region TargetValueName

        /// <summary>
        /// Identifies the <see cref="TargetValueName"/> dependency property
        /// </summary>
        public static readonly DependencyProperty TargetValueNameProperty;

        internal const string TargetValueNamePropertyName = "TargetValueName";
        /// <summary>
        /// Returns/sets value of the target value name of the XamBulletGraph control.
        /// </summary>
		[XamSuppressWidgetMember]
        [UwpSuppressWidgetMember]
        public string TargetValueName
        {
            get { return (string)this.GetValue(XamBulletGraph.TargetValueNameProperty); }
            set { this.SetValue(XamBulletGraph.TargetValueNameProperty, value); }
        }
        #endregion //TargetValueName
        #region Value

		/// <summary>
		/// Identifies the <see cref="Value"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ValueProperty;

        /// <summary>
        /// Length of the value bar, drawn from the actual minimum. NaN, values at or below the
        /// minimum, and values above the maximum hide the bar.
        /// </summary>
        internal const string ValuePropertyName = "Value";
        /// <summary>
        /// Returns/sets the value of the Value property of the XamBulletGraph control.
        /// </summary>
		[XamTwoWayProperty(true)]
		[WidgetDefaultNumber(double.NaN)]
        public double Value
		{
			get { return (double)this.GetValue(XamBulletGraph.ValueProperty); }
			set { this.SetValue(XamBulletGraph.ValueProperty, value); }
		}
        #endregion //Value
        #region ValueName

        /// <summary>
        /// Identifies the <see cref="ValueName"/> dependency property
        /// </summary>
        public static readonly DependencyProperty ValueNameProperty;

        internal const string ValueNamePropertyName = "ValueName";
        /// <summary>
        /// Returns/sets value of the value name of the XamBulletGraph control.
        /// </summary>
		[XamSuppressWidgetMember]
        [UwpSuppressWidgetMember]
        public string ValueName
        {
            get { return (string)this.GetValue(XamBulletGraph.ValueNameProperty); }
            set { this.SetValue(XamBulletGraph.ValueNameProperty, value); }
        }
        #endregion //ValueName
        #region RangeInnerExtent

        /// <summary>
        /// Identifies the <see cref="RangeInnerExtent"/> dependency property
        /// </summary>
        public static readonly DependencyProperty RangeInnerExtentProperty;

        /// <summary>
        /// Default inner extent for range bands whose own inner extents are NaN; the scale
        /// background band also uses it.
        /// </summary>
        internal const string RangeInnerExtentPropertyName = "RangeInnerExtent";
        /// <summary>
        /// Returns/sets value of the range inner extent value of the XamBulletGraph control.
        /// </summary>
		[WidgetDefaultNumber(0.2)]
        public double RangeInnerExtent
        {
            get { return (double)this.GetValue(XamBulletGraph.RangeInnerExtentProperty); }
            set { this.SetValue(XamBulletGraph.RangeInnerExtentProperty, value); }
        }
        #endregion //RangeInnerExtent
        #region RangeOuterExtent

        /// <summary>
        /// Identifies the <see cref="RangeOuterExtent"/> dependency property
        /// </summary>
        public static readonly DependencyProperty RangeOuterExtentProperty;

        /// <summary>
        /// Default outer extent for range bands whose own outer extents are NaN; the scale
        /// background band also uses it.
        /// </summary>
        internal const string RangeOuterExtentPropertyName = "RangeOuterExtent";
        /// <summary>
        /// Returns/sets value of the range outer extent value of the XamBulletGraph control.
        /// </summary>
		[WidgetDefaultNumber(0.95)]
        public double RangeOuterExtent
        {
            get { return (double)this.GetValue(XamBulletGraph.RangeOuterExtentProperty); }
            set { this.SetValue(XamBulletGraph.RangeOuterExtentProperty, value); }
        }
        #endregion //RangeOuterExtent
        #region ValueInnerExtent

        /// <summary>
        /// Identifies the <see cref="ValueInnerExtent"/> dependency property
        /// </summary>
        public static readonly DependencyProperty ValueInnerExtentProperty;

        /// <summary>
        /// Cross-axis extents of the value bar; both ends of the bar use the same pair.
        /// </summary>
        internal const string ValueInnerExtentPropertyName = "ValueInnerExtent";
        /// <summary>
        /// Returns/sets value of the value inner extent value of the XamBulletGraph control.
        /// </summary>
		[WidgetDefaultNumber(0.5)]
        public double ValueInnerExtent
        {
            get { return (double)this.GetValue(XamBulletGraph.ValueInnerExtentProperty); }
            set { this.SetValue(XamBulletGraph.ValueInnerExtentProperty, value); }
        }
        #endregion //ValueInnerExtent
        #region ValueOuterExtent

        /// <summary>
        /// Identifies the <see cref="ValueOuterExtent"/> dependency property
        /// </summary>
        public static readonly DependencyProperty ValueOuterExtentProperty;

        internal const string ValueOuterExtentPropertyName = "ValueOuterExtent";
        /// <summary>
        /// Returns/sets value of the value outer extent value of the XamBulletGraph control.
        /// </summary>
		[WidgetDefaultNumber(0.65)]
        public double ValueOuterExtent
        {
            get { return (double)this.GetValue(XamBulletGraph.ValueOuterExtentProperty); }
            set { this.SetValue(XamBulletGraph.ValueOuterExtentProperty, value); }
        }
        #endregion //ValueOuterExtent
		#region Interval

		/// <summary>
		/// Identifies the <see cref="Interval"/> dependency property
		/// </summary>
		public static readonly DependencyProperty IntervalProperty;

        /// <summary>
        /// Spacing of major ticks in data units. NaN means a tenth of the range and 0 means one
        /// step over the whole range. A negative value, or one below a hundred-thousandth of the
        /// tick span, yields no ticks.
        /// </summary>
        internal const string IntervalPropertyName = "Interval";
        /// <summary>
        /// Returns/sets value of the interval of the XamBulletGraph control. Note: Default being double.NaN is c# internal and doesn't affect the json.
        /// </summary>
		[XamiOSTreatAsFloat]
		[WidgetDefaultNumber(double.NaN)]
        public double Interval
		{
			get { return (double)this.GetValue(XamBulletGraph.IntervalProperty); }
			set { this.SetValue(XamBulletGraph.IntervalProperty, value); }
		}
        #endregion //Interval
        #region TicksPostInitial

        /// <summary>
        /// Identifies the <see cref="TicksPostInitial"/> dependency property
        /// </summary>
        public static readonly DependencyProperty TicksPostInitialProperty;

        /// <summary>
        /// Data-unit offset added to the minimum for the first tick. For example 5 on a 0..100
        /// scale with interval 10 puts ticks at 5, 15 and so on up to 95.
        /// </summary>
        internal const string TicksPostInitialPropertyName = "TicksPostInitial";
        /// <summary>
        /// Returns/sets value of the postinitial ticks value of the XamBulletGraph control. Note: Default being double.NaN is c# internal and doesn't affect the json.
        /// </summary>
        public double TicksPostInitial
        {
            get { return (double)this.GetValue(XamBulletGraph.TicksPostInitialProperty); }
            set { this.SetValue(XamBulletGraph.TicksPostInitialProperty, value); }
        }
        #endregion //TicksPostInitial
        #region TicksPreTerminal

        /// <summary>
        /// Identifies the <see cref="TicksPreTerminal"/> dependency property
        /// </summary>
        public static readonly DependencyProperty TicksPreTerminalProperty;

        /// <summary>
        /// Data-unit amount subtracted from the maximum to give the last allowed tick position.
        /// </summary>
        internal const string TicksPreTerminalPropertyName = "TicksPreTerminal";
        /// <summary>
        /// Returns/sets value of the pre-terminal ticks value of the XamBulletGraph control.
        /// </summary>
        public double TicksPreTerminal
        {
            get { return (double)this.GetValue(XamBulletGraph.TicksPreTerminalProperty); }
            set { this.SetValue(XamBulletGraph.TicksPreTerminalProperty, value); }
        }
        #endregion //TicksPreTerminal
		#region LabelInterval

		/// <summary>
		/// Identifies the <see cref="LabelInterval"/> dependency property
		/// </summary>
		public static readonly DependencyProperty LabelIntervalProperty;

        /// <summary>
        /// Spacing of labels in data units. NaN inherits the tick interval, and 0 means one step
        /// over the whole range.
        /// </summary>
        internal const string LabelIntervalPropertyName = "LabelInterval";
        /// <summary>
        /// Returns/sets value of the label interval of the XamBulletGraph control.
        /// </summary>
		[WidgetDefaultNumber(double.NaN)]
        public double LabelInterval
		{
			get { return (double)this.GetValue(XamBulletGraph.LabelIntervalProperty); }
			set { this.SetValue(XamBulletGraph.LabelIntervalProperty, value); }
		}
        #endregion //LabelInterval
        #region LabelExtent

        /// <summary>
        /// Identifies the <see cref="LabelExtent"/> dependency property
        /// </summary>
        public static readonly DependencyProperty LabelExtentProperty;

        private const double defaultLabelExtent = 0.0;
        /// <summary>
        /// Fraction of the viewport breadth where labels are anchored. 0 anchors horizontal labels
        /// at the bottom edge of the viewport and vertical labels at the left edge of the scale
        /// area.
        /// </summary>
        internal const string LabelExtentPropertyName = "LabelExtent";
        /// <summary>
        /// Returns/sets value of the label extent of the XamBulletGraph control. Note: Default being 0 is c# internal and doesn't affect the json.
        /// </summary>
        public double LabelExtent
        {
            get { return (double)this.GetValue(XamBulletGraph.LabelExtentProperty); }
            set { this.SetValue(XamBulletGraph.LabelExtentProperty, value); }
        }
        #endregion //LabelExtent
        #region LabelsPostInitial

        /// <summary>
        /// Identifies the <see cref="LabelsPostInitial"/> dependency property
        /// </summary>
        public static readonly DependencyProperty LabelsPostInitialProperty;

        /// <summary>
        /// Data-unit offset from the minimum for the first label.
        /// </summary>
        internal const string LabelsPostInitialPropertyName = "LabelsPostInitial";
        /// <summary>
        /// Returns/sets value of the label postinitial value of the XamBulletGraph control. Note: Default being 0 is c# internal and doesn't affect the json.
        /// </summary>
        public double LabelsPostInitial
        {
            get { return (double)this.GetValue(XamBulletGraph.LabelsPostInitialProperty); }
            set { this.SetValue(XamBulletGraph.LabelsPostInitialProperty, value); }
        }
        #endregion //LabelsPostInitial
        #region LabelsPreTerminal

        /// <summary>
        /// Identifies the <see cref="LabelsPreTerminal"/> dependency property
        /// </summary>
        public static readonly DependencyProperty LabelsPreTerminalProperty;

        /// <summary>
        /// Data-unit amount taken from the maximum for the last label.
        /// </summary>
        internal const string LabelsPreTerminalPropertyName = "LabelsPreTerminal";
        /// <summary>
        /// Returns/sets value of the label pre-terminal value of the XamBulletGraph control. Note: Default being 0 is c# internal and doesn't affect the json.
        /// </summary>
        public double LabelsPreTerminal
        {
            get { return (double)this.GetValue(XamBulletGraph.LabelsPreTerminalProperty); }
            set { this.SetValue(XamBulletGraph.LabelsPreTerminalProperty, value); }
        }
        #endregion //LabelsPreTerminal
        #region MinorTickCount

        /// <summary>
        /// Identifies the <see cref="MinorTickCount"/> dependency property
        /// </summary>
        public static readonly DependencyProperty MinorTickCountProperty;

        /// <summary>
        /// Minor ticks per major interval. Three splits an interval of 10 at 2.5, 5 and 7.5.
        /// </summary>
        internal const string MinorTickCountPropertyName = "MinorTickCount";
        /// <summary>
        /// Returns/sets value of the minor tick count of the XamBulletGraph control.
        /// </summary>
		[WidgetDefaultNumber(3.0)]
        public double MinorTickCount
        {
            get { return (double)this.GetValue(XamBulletGraph.MinorTickCountProperty); }
            set { this.SetValue(XamBulletGraph.MinorTickCountProperty, value); }
        }
        #endregion //MinorTickCount
		#region TickStartExtent

		/// <summary>
		/// Identifies the <see cref="TickStartExtent"/> dependency property
		/// </summary>
		public static readonly DependencyProperty TickStartExtentProperty;

		private const double tickStartExtentValue = 0.06;
        /// <summary>
        /// Tick extents are fractions of the scale breadth, counted from the bottom of a horizontal
        /// scale and from the left of a vertical one.
        /// </summary>
        internal const string TickStartExtentPropertyName = "TickStartExtent";
        /// <summary>
        /// Returns/sets value of the tick start extent of the XamBulletGraph control.
        /// </summary>
		[WidgetDefaultNumber(0.06)]
        public double TickStartExtent
		{
			get { return (double)this.GetValue(XamBulletGraph.TickStartExtentProperty); }
			set { this.SetValue(XamBulletGraph.TickStartExtentProperty, value); }
		}
        #endregion //TickStartExtent
        #region TickEndExtent

        /// <summary>
        /// Identifies the <see cref="TickEndExtent"/> dependency property
        /// </summary>
        public static readonly DependencyProperty TickEndExtentProperty;

		private const double tickEndExtentValue = 0.2;
        internal const string TickEndExtentPropertyName = "TickEndExtent";
        /// <summary>
        /// Returns/sets value of the tick end extent of the XamBulletGraph control.
        /// </summary>
		[WidgetDefaultNumber(0.2)]
        public double TickEndExtent
        {
            get { return (double)this.GetValue(XamBulletGraph.TickEndExtentProperty); }
            set { this.SetValue(XamBulletGraph.TickEndExtentProperty, value); }
        }
        #endregion //TickEndExtent
		#region TickStrokeThickness

		/// <summary>
		/// Identifies the <see cref="TickStrokeThickness"/> dependency property
		/// </summary>
		public static readonly DependencyProperty TickStrokeThicknessProperty;

        internal const string TickStrokeThicknessPropertyName = "TickStrokeThickness";
        /// <summary>
        /// Returns/sets value of the tick stroke thickness of the XamBulletGraph control.
        /// </summary>
		[WidgetDefaultNumber(2.0)]
		[TreatAsDP]
		public double TickStrokeThickness
		{
			get { return (double)this.GetValue(XamBulletGraph.TickStrokeThicknessProperty); }
			set { this.SetValue(XamBulletGraph.TickStrokeThicknessProperty, value); }
		}
        #endregion //TickStrokeThickness
		#region TickBrush

		/// <summary>
		/// Identifies the <see cref="TickBrush"/> dependency property
		/// </summary>
		public static readonly DependencyProperty TickBrushProperty;

        /// <summary>
        /// Stroke of major ticks; minor ticks use MinorTickBrush.
        /// </summary>
        internal const string TickBrushPropertyName = "TickBrush";
        /// <summary>
        /// Returns/sets value of the tick brush of the XamBulletGraph control.
        /// </summary>
		public Brush TickBrush
		{
			get { return (Brush)this.GetValue(XamBulletGraph.TickBrushProperty); }
			set { this.SetValue(XamBulletGraph.TickBrushProperty, value); }
		}
        #endregion //TickBrush
        #region FontBrush

        /// <summary>
        /// Identifies the <see cref="FontBrush"/> dependency property
        /// </summary>
        public static readonly DependencyProperty FontBrushProperty;

        /// <summary>
        /// Text brush applied to every label through the view in RenderLabels.
        /// </summary>
        internal const string FontBrushPropertyName = "FontBrush";
        /// <summary>
        /// Returns/sets value of the font brush of the XamBulletGraph control.
        /// </summary>
		public Brush FontBrush
        {
            get { return (Brush)this.GetValue(XamBulletGraph.FontBrushProperty); }
            set { this.SetValue(XamBulletGraph.FontBrushProperty, value); }
        }
        #endregion //FontBrush
		#region ValueBrush

		/// <summary>
		/// Identifies the <see cref="ValueBrush"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ValueBrushProperty;

        internal const string ValueBrushPropertyName = "ValueBrush";
        /// <summary>
        /// Returns/sets value of the value brush of the XamBulletGraph control.
        /// </summary>
		public Brush ValueBrush
		{
			get { return (Brush)this.GetValue(XamBulletGraph.ValueBrushProperty); }
			set { this.SetValue(XamBulletGraph.ValueBrushProperty, value); }
		}
        #endregion //ValueBrush
		#region ValueOutline

		/// <summary>
		/// Identifies the <see cref="ValueOutline"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ValueOutlineProperty;

        internal const string ValueOutlinePropertyName = "ValueOutline";
        /// <summary>
        /// Returns/sets value of the value outline of the XamBulletGraph control.
        /// </summary>
		public Brush ValueOutline
		{
			get { return (Brush)this.GetValue(XamBulletGraph.ValueOutlineProperty); }
			set { this.SetValue(XamBulletGraph.ValueOutlineProperty, value); }
		}
        #endregion //ValueOutline
        #region ValueStrokeThickness

        /// <summary>
        /// Identifies the <see cref="ValueStrokeThickness"/> dependency property
        /// </summary>
        public static readonly DependencyProperty ValueStrokeThicknessProperty;

        internal const string ValueStrokeThicknessPropertyName = "ValueStrokeThickness";
        /// <summary>
        /// Returns/sets value of the value stroke thickness of the XamBulletGraph control.
        /// </summary>
		[WidgetDefaultNumber(1.0)]
		[TreatAsDP]
		public double ValueStrokeThickness
		{
			get { return (double)this.GetValue(XamBulletGraph.ValueStrokeThicknessProperty); }
			set { this.SetValue(XamBulletGraph.ValueStrokeThicknessProperty, value); }
		}
        #endregion //ValueStrokeThickness
        #region MinorTickStartExtent

        /// <summary>
        /// Identifies the <see cref="MinorTickStartExtent"/> dependency property
        /// </summary>
        public static readonly DependencyProperty MinorTickStartExtentProperty;

        private const double minorTickStartExtentValue = 0.1;
        internal const string MinorTickStartExtentPropertyName = "MinorTickStartExtent";
        /// <summary>
        /// Returns/sets value of the minor tick start extent of the XamBulletGraph control.
        /// </summary>
		[WidgetDefaultNumber(0.1)]
        public double MinorTickStartExtent
        {
            get { return (double)this.GetValue(XamBulletGraph.MinorTickStartExtentProperty); }
            set { this.SetValue(XamBulletGraph.MinorTickStartExtentProperty, value); }
        }
        #endregion //MinorTickStartExtent
        #region MinorTickEndExtent

        /// <summary>
        /// Identifies the <see cref="MinorTickEndExtent"/> dependency property
        /// </summary>
        public static readonly DependencyProperty MinorTickEndExtentProperty;

        private const double minorTickEndExtentValue = 0.2;
        internal const string MinorTickEndExtentPropertyName = "MinorTickEndExtent";
        /// <summary>
        /// Returns/sets value of the minor tick end extent of the XamBulletGraph control.
        /// </summary>
		[WidgetDefaultNumber(0.2)]
        public double MinorTickEndExtent
        {
            get { return (double)this.GetValue(XamBulletGraph.MinorTickEndExtentProperty); }
            set { this.SetValue(XamBulletGraph.MinorTickEndExtentProperty, value); }
        }
        #endregion //MinorTickEndExtent
        #region MinorTickStrokeThickness

        /// <summary>
        /// Identifies the <see cref="MinorTickStrokeThickness"/> dependency property
        /// </summary>
        public static readonly DependencyProperty MinorTickStrokeThicknessProperty;

        internal const string MinorTickStrokeThicknessPropertyName = "MinorTickStrokeThickness";
        /// <summary>
        /// Returns/sets value of the minor tick stroke thickness of the XamBulletGraph control.
        /// </summary>
		[WidgetDefaultNumber(1.0)]
		[TreatAsDP]
		public double MinorTickStrokeThickness
        {
            get { return (double)this.GetValue(XamBulletGraph.MinorTickStrokeThicknessProperty); }
            set { this.SetValue(XamBulletGraph.MinorTickStrokeThicknessProperty, value); }
        }
        #endregion //MinorTickStrokeThickness
        #region MinorTickBrush

        /// <summary>
        /// Identifies the <see cref="MinorTickBrush"/> dependency property
        /// </summary>
        public static readonly DependencyProperty MinorTickBrushProperty;

        internal const string MinorTickBrushPropertyName = "MinorTickBrush";
        /// <summary>
        /// Returns/sets value of the minor tick outline of the XamBulletGraph control.
        /// </summary>
		public Brush MinorTickBrush
        {
            get { return (Brush)this.GetValue(XamBulletGraph.MinorTickBrushProperty); }
            set { this.SetValue(XamBulletGraph.MinorTickBrushProperty, value); }
        }
        #endregion //MinorTickBrush

        #region IsScaleInverted

        /// <summary>
        /// Identifies the <see cref="IsScaleInverted"/> dependency property
        /// </summary>
        public static readonly DependencyProperty IsScaleInvertedProperty;

        /// <summary>
        /// Inversion mirrors the end margins in ScaleStart and ScaleStartPoint, is passed to the
        /// scaler, and swaps the side on which RenderTitles places the titles.
        /// </summary>
        internal const string IsScaleInvertedPropertyName = "IsScaleInverted";
        /// <summary>
        /// Returns/sets a value indicating whether the scale is inverted, with the minimum value at the right or top most edge of the range and the maximum value at the left or bottom edge.
        /// </summary>
		[WidgetDefaultBoolean(false)]
        public bool IsScaleInverted
        {
            get { return (bool)this.GetValue(XamBulletGraph.IsScaleInvertedProperty); }
            set { this.SetValue(XamBulletGraph.IsScaleInvertedProperty, value); }
        }
        #endregion //IsScaleInverted

        #region BackingBrush

        /// <summary>
        /// Identifies the <see cref="BackingBrush"/> dependency property
        /// </summary>
        public static readonly DependencyProperty BackingBrushProperty;

        internal const string BackingBrushPropertyName = "BackingBrush";
        /// <summary>
        /// Returns/sets value of the backing brush of the XamBulletGraph control.
        /// </summary>
		public Brush BackingBrush
        {
            get { return (Brush)this.GetValue(XamBulletGraph.BackingBrushProperty); }
            set { this.SetValue(XamBulletGraph.BackingBrushProperty, value); }
        }
        #endregion //BackingBrush
        #region BackingOutline

        /// <summary>
        /// Identifies the <see cref="BackingOutline"/> dependency property
        /// </summary>
        public static readonly DependencyProperty BackingOutlineProperty;

        internal const string BackingOutlinePropertyName = "BackingOutline";
        /// <summary>
        /// Returns/sets value of the backing outline of the XamBulletGraph control.
        /// </summary>
		public Brush BackingOutline
        {
            get { return (Brush)this.GetValue(XamBulletGraph.BackingOutlineProperty); }
            set { this.SetValue(XamBulletGraph.BackingOutlineProperty, value); }
        }
        #endregion //BackingOutline
        #region BackingStrokeThickness

        /// <summary>
        /// Identifies the <see cref="BackingStrokeThickness"/> dependency property
        /// </summary>
        public static readonly DependencyProperty BackingStrokeThicknessProperty;

        internal const string BackingStrokeThicknessPropertyName = "BackingStrokeThickness";
        /// <summary>
        /// Returns/sets value of the backing stroke thickness of the XamBulletGraph control.
        /// </summary>
		[WidgetDefaultNumber(2.0)]
		[TreatAsDP]
		public double BackingStrokeThickness
        {
            get { return (double)this.GetValue(XamBulletGraph.BackingStrokeThicknessProperty); }
            set { this.SetValue(XamBulletGraph.BackingStrokeThicknessProperty, value); }
        }
        #endregion //BackingStrokeThickness
		#region BackingInnerExtent

		/// <summary>
		/// Identifies the <see cref="BackingInnerExtent"/> dependency property
		/// </summary>
		public static readonly DependencyProperty BackingInnerExtentProperty;

        /// <summary>
        /// Backing extents, brushes and thickness are copied into the backing frame by
        /// PrepareBacking.
        /// </summary>
        internal const string BackingInnerExtentPropertyName = "BackingInnerExtent";
        /// <summary>
        /// Returns/sets value of the backing inner extent of the XamBulletGraph control. Note: Default being 0 is c# internal and doesn't affect the json.
        /// </summary>
        public double BackingInnerExtent
		{
			get { return (double)this.GetValue(XamBulletGraph.BackingInnerExtentProperty); }
			set { this.SetValue(XamBulletGraph.BackingInnerExtentProperty, value); }
		}
        #endregion //BackingInnerExtent
		#region BackingOuterExtent

		/// <summary>
		/// Identifies the <see cref="BackingOuterExtent"/> dependency property
		/// </summary>
		public static readonly DependencyProperty BackingOuterExtentProperty;

        internal const string BackingOuterExtentPropertyName = "BackingOuterExtent";
        /// <summary>
        /// Returns/sets value of the backing outer extent of the XamBulletGraph control.
        /// </summary>
		[WidgetDefaultNumber(1.0)]
        public double BackingOuterExtent
		{
			get { return (double)this.GetValue(XamBulletGraph.BackingOuterExtentProperty); }
			set { this.SetValue(XamBulletGraph.BackingOuterExtentProperty, value); }
		}
        #endregion //BackingOuterExtent
        #region ScaleStartExtent

        /// <summary>
        /// Identifies the <see cref="ScaleStartExtent"/> dependency property
        /// </summary>
        public static readonly DependencyProperty ScaleStartExtentProperty;

        /// <summary>
        /// Fraction of the viewport length before the scale begins. With 0.05 on a 300 pixel wide
        /// viewport, the scale starts at 15.
        /// </summary>
        internal const string ScaleStartExtentPropertyName = "ScaleStartExtent";
        /// <summary>
        /// Returns/sets value of the scale start extent of the XamBulletGraph control.
        /// </summary>
		[WidgetDefaultNumber(0.05)]
        public double ScaleStartExtent
        {
            get { return (double)this.GetValue(XamBulletGraph.ScaleStartExtentProperty); }
            set { this.SetValue(XamBulletGraph.ScaleStartExtentProperty, value); }
        }
        #endregion //ScaleStartExtent
        #region ScaleEndExtent

        /// <summary>
        /// Identifies the <see cref="ScaleEndExtent"/> dependency property
        /// </summary>
        public static readonly DependencyProperty ScaleEndExtentProperty;

        /// <summary>
        /// Fraction of the viewport length where the scale ends. The scale length is the viewport
        /// length times end minus start, so 0.05 to 0.95 on 300 pixels gives 270.
        /// </summary>
        internal const string ScaleEndExtentPropertyName = "ScaleEndExtent";
        /// <summary>
        /// Returns/sets value of the scale end extent of the XamBulletGraph control.
        /// </summary>
		[WidgetDefaultNumber(0.95)]
        public double ScaleEndExtent
        {
            get { return (double)this.GetValue(XamBulletGraph.ScaleEndExtentProperty); }
            set { this.SetValue(XamBulletGraph.ScaleEndExtentProperty, value); }
        }
        #endregion //ScaleEndExtent

        #region TargetValueBrush

        /// <summary>
        /// Identifies the <see cref="TargetValueBrush"/> dependency property
        /// </summary>
        public static readonly DependencyProperty TargetValueBrushProperty;

        /// <summary>
        /// Target marker fill; PrepareTargetValue copies it into the needle frame along with the
        /// outline and thickness.
        /// </summary>
        internal const string TargetValueBrushPropertyName = "TargetValueBrush";
        /// <summary>
        /// Returns/sets value of the target value brush of the XamBulletGraph control.
        /// </summary>
		public Brush TargetValueBrush
        {
            get { return (Brush)this.GetValue(XamBulletGraph.TargetValueBrushProperty); }
            set { this.SetValue(XamBulletGraph.TargetValueBrushProperty, value); }
        }
        #endregion //TargetValueBrush
		#region TargetValueBreadth

		/// <summary>
		/// Identifies the <see cref="TargetValueBreadth"/> dependency property
		/// </summary>
		public static readonly DependencyProperty TargetValueBreadthProperty;

        /// <summary>
        /// Width of the target marker in pixels, centered on the scaled target position.
        /// </summary>
        internal const string TargetValueBreadthPropertyName = "TargetValueBreadth";
        /// <summary>
        /// Returns/sets value of the target value breadth of the XamBulletGraph control.
        /// </summary>
		[WidgetDefaultNumber(3.0)]
		[TreatAsDP]
		public double TargetValueBreadth
		{
			get { return (double)this.GetValue(XamBulletGraph.TargetValueBreadthProperty); }
			set { this.SetValue(XamBulletGraph.TargetValueBreadthProperty, value); }
		}
        #endregion //TargetValueBreadth
        #region TargetValueInnerExtent

        /// <summary>
        /// Identifies the <see cref="TargetValueInnerExtent"/> dependency property
        /// </summary>
        public static readonly DependencyProperty TargetValueInnerExtentProperty;

        /// <summary>
        /// Cross-axis extents of the target marker; both ends of the marker use the same pair.
        /// </summary>
        internal const string TargetValueInnerExtentPropertyName = "TargetValueInnerExtent";
        /// <summary>
        /// Returns/sets value of the target value inner extent of the XamBulletGraph control.
        /// </summary>
		[WidgetDefaultNumber(0.3)]
        public double TargetValueInnerExtent
        {
            get { return (double)this.GetValue(XamBulletGraph.TargetValueInnerExtentProperty); }
            set { this.SetValue(XamBulletGraph.TargetValueInnerExtentProperty, value); }
        }
        #endregion //TargetValueInnerExtent
        #region TargetValueOuterExtent

        /// <summary>
        /// Identifies the <see cref="TargetValueOuterExtent"/> dependency property
        /// </summary>
        public static readonly DependencyProperty TargetValueOuterExtentProperty;

        internal const string TargetValueOuterExtentPropertyName = "TargetValueOuterExtent";
        /// <summary>
        /// Returns/sets value of the target value outer extent of the XamBulletGraph control.
        /// </summary>
		[WidgetDefaultNumber(0.85)]
        public double TargetValueOuterExtent
        {
            get { return (double)this.GetValue(XamBulletGraph.TargetValueOuterExtentProperty); }
            set { this.SetValue(XamBulletGraph.TargetValueOuterExtentProperty, value); }
        }
        #endregion //TargetValueOuterExtent
		#region TargetValueOutline

		/// <summary>
		/// Identifies the <see cref="TargetValueOutline"/> dependency property
		/// </summary>
		public static readonly DependencyProperty TargetValueOutlineProperty;

        internal const string TargetValueOutlinePropertyName = "TargetValueOutline";
        /// <summary>
        /// Returns/sets value of the target value outline of the XamBulletGraph control.
        /// </summary>
		public Brush TargetValueOutline
		{
			get { return (Brush)this.GetValue(XamBulletGraph.TargetValueOutlineProperty); }
			set { this.SetValue(XamBulletGraph.TargetValueOutlineProperty, value); }
		}
        #endregion //TargetValueOutline
        #region TargetValueStrokeThickness

        /// <summary>
        /// Identifies the <see cref="TargetValueStrokeThickness"/> dependency property
        /// </summary>
        public static readonly DependencyProperty TargetValueStrokeThicknessProperty;

        internal const string TargetValueStrokeThicknessPropertyName = "TargetValueStrokeThickness";
        /// <summary>
        /// Returns/sets value of the target value stroke thickness of the XamBulletGraph control.
        /// </summary>
		[WidgetDefaultNumber(1.0)]
		[TreatAsDP]
		public double TargetValueStrokeThickness
		{
			get { return (double)this.GetValue(XamBulletGraph.TargetValueStrokeThicknessProperty); }
			set { this.SetValue(XamBulletGraph.TargetValueStrokeThicknessProperty, value); }
		}
        #endregion //TargetValueStrokeThickness
        #region MergeViewPorts

        /// <summary>
        /// Identifies the <see cref="MergeViewPorts"/> dependency property
        /// </summary>
        private static readonly DependencyProperty MergeViewPortsProperty;

        /// <summary>
        /// Private switch. When true, ScaleBreadth and ScaleStartPoint use the whole Viewport
        /// instead of the scale area that excludes the label strip.
        /// </summary>
        internal const string MergeViewPortsPropertyName = "MergeViewPorts";
        /// <summary>
        /// Returns/sets a value indicating whether the labels should appear adjacent to the bullet graph or under the labels.
        /// </summary>
        private bool MergeViewPorts
		{
			get { return (bool)this.GetValue(XamBulletGraph.MergeViewPortsProperty); }
			set { this.SetValue(XamBulletGraph.MergeViewPortsProperty, value); }
		}
        #endregion //MergeViewPorts

		#region LabelFormat

		/// <summary>
		/// Identifies the <see cref="LabelFormat"/> dependency property
		/// </summary>
		public static readonly DependencyProperty LabelFormatProperty;

        /// <summary>
        /// A composite format string applied with string.Format to each label value, such as
        /// {0:F1}. When it is null or empty, values are rounded to two decimals instead.
        /// </summary>
        internal const string LabelFormatPropertyName = "LabelFormat";
        /// <summary>
        /// Returns/sets the label format to display on the XamBulletGraph scale.
        /// </summary>
		public string LabelFormat
		{
			get { return (string)this.GetValue(XamBulletGraph.LabelFormatProperty); }
			set { this.SetValue(XamBulletGraph.LabelFormatProperty, value); }
		}
        #endregion //LabelFormat
        #region BindingFormatProperties

        /// <summary>
        /// Identifies the <see cref="LabelFormatSpecifiers"/> dependency property
        /// </summary>
        public static readonly DependencyProperty LabelFormatSpecifiersProperty;

        internal const string LabelFormatSpecifiersPropertyName = "LabelFormatSpecifiers";
        /// <summary>
        /// Returns/sets the object specifiers that will be used to format the label format.
        /// </summary>
		[WidgetDefaultString("null")]
        [JsonAPITreatAsCollection("FormatSpecifier")]
        public object[] LabelFormatSpecifiers
		{
			get { return (object[])this.GetValue(XamBulletGraph.LabelFormatSpecifiersProperty); }
			set { this.SetValue(XamBulletGraph.LabelFormatSpecifiersProperty, value); }
		}

        /// <summary>
        /// Rebuilt from LabelFormat and LabelFormatSpecifiers whenever either changes, and set to
        /// null when LabelFormat is null.
        /// </summary>
        internal BindingFormatter BindingFormatter { get; set; }
        #endregion //BindingFormatProperties
        #region Title

        /// <summary>
        /// Identifies the <see cref="Title"/> dependency property
        /// </summary>
        public static readonly DependencyProperty TitleProperty;

        /// <summary>
        /// A null Title takes no space and no block. A non-null one, even an empty string, is
        /// measured and drawn.
        /// </summary>
        internal const string TitlePropertyName = "Title";
        /// <summary>
        /// Returns/sets the value of the Title property of the XamBulletGraph control.
        /// </summary>
		public string Title
        {
            get { return (string)this.GetValue(XamBulletGraph.TitleProperty); }
            set { this.SetValue(XamBulletGraph.TitleProperty, value); }
        }
        #endregion //Title
        #region Subtitle

        /// <summary>
        /// Identifies the <see cref="Subtitle"/> dependency property
        /// </summary>
        public static readonly DependencyProperty SubtitleProperty;

        internal const string SubtitlePropertyName = "Subtitle";
        /// <summary>
        /// Returns/sets the value of the Subtitle property of the XamBulletGraph control.
        /// </summary>
		public string Subtitle
        {
            get { return (string)this.GetValue(XamBulletGraph.SubtitleProperty); }
            set { this.SetValue(XamBulletGraph.SubtitleProperty, value); }
        }
        #endregion //Subtitle
        #region TitlesPosition

        /// <summary>
        /// Identifies the <see cref="TitlesPosition"/> dependency property
        /// </summary>
        public static readonly DependencyProperty TitlesPositionProperty;

        /// <summary>
        /// ScaleStart places titles at the start end of the scale, so the side swaps with
        /// IsScaleInverted; RenderTitles does the placement.
        /// </summary>
        internal const string TitlesPositionPropertyName = "TitlesPosition";
        /// <summary>
        /// Returns/sets the TitlesPosition of the XamBulletGraph control.
        /// </summary>
        public TitlesPosition TitlesPosition
        {
            get { return (TitlesPosition)this.GetValue(XamBulletGraph.TitlesPositionProperty); }
            set { this.SetValue(XamBulletGraph.TitlesPositionProperty, value); }
        }
        #endregion //TitlesPosition
        #region TitleStyle

        /// <summary>
        /// Identifies the <see cref="TitleStyle"/> dependency property
        /// </summary>
        public static readonly DependencyProperty TitleStyleProperty;

        /// <summary>
        /// Applied to the title block when not null, both in MeasureTitles and in RenderTitles.
        /// </summary>
        internal const string TitleStylePropertyName = "TitleStyle";
        /// <summary>
        /// Returns/sets the value of the TitleStyle property of the XamBulletGraph control.
        /// </summary>
		public Style TitleStyle
        {
            get { return (Style)this.GetValue(XamBulletGraph.TitleStyleProperty); }
            set { this.SetValue(XamBulletGraph.TitleStyleProperty, value); }
        }
        #endregion //TitleStyle
        #region SubtitleStyle

        /// <summary>
        /// Identifies the <see cref="SubtitleStyle"/> dependency property
        /// </summary>
        public static readonly DependencyProperty SubtitleStyleProperty;

        internal const string SubtitleStylePropertyName = "SubtitleStyle";
        /// <summary>
        /// Returns/sets the value of the SubtitleStyle property of the XamBulletGraph control.
        /// </summary>
		public Style SubtitleStyle
        {
            get { return (Style)this.GetValue(XamBulletGraph.SubtitleStyleProperty); }
            set { this.SetValue(XamBulletGraph.SubtitleStyleProperty, value); }
        }
        #endregion //SubtitleStyle
        #region TitlesHorizontalRatio

        /// <summary>
        /// Identifies the <see cref="TitlesHorizontalRatio"/> dependency property
        /// </summary>
        public static readonly DependencyProperty TitlesHorizontalRatioProperty;

        /// <summary>
        /// With a ratio r, measure gives titles r of the labels-plus-titles width and arrange gives
        /// them r of the drawing width. r is rounded to two decimals first.
        /// </summary>
        internal const string TitlesHorizontalRatioPropertyName = "TitlesHorizontalRatio";
        /// <summary>
        /// Returns/sets the ratio of horizontal space dedicated to bullet graph titles
        /// </summary>
		public double TitlesHorizontalRatio
        {
            get { return (double)this.GetValue(XamBulletGraph.TitlesHorizontalRatioProperty); }
            set { this.SetValue(XamBulletGraph.TitlesHorizontalRatioProperty, value); }
        }
        #endregion //TitlesHorizontalRatio

        #region TransitionDuration

        /// <summary>
        /// Identifies the <see cref="TransitionDuration"/> dependency property
        /// </summary>
        public static readonly DependencyProperty TransitionDurationProperty;

        /// <summary>
        /// Milliseconds, copied into the animator's interval when it changes. 0 means changes are
        /// drawn at once without a transition.
        /// </summary>
        internal const string TransitionDurationPropertyName = "TransitionDuration";
        /// <summary>
        /// Returns/sets value of the duration of a transition used when animating the gauge. Note: Default being 0 is c# internal and doesn't affect the json.
        /// </summary>
        public int TransitionDuration
        {
            get { return (int)this.GetValue(XamBulletGraph.TransitionDurationProperty); }
            set { this.SetValue(XamBulletGraph.TransitionDurationProperty, value); }
        }
        #endregion //TransitionDuration
        #region ShowToolTipTimeout

        /// <summary>
        /// Identifies the <see cref="ShowToolTipTimeout"/> dependency property
        /// </summary>
        public static readonly DependencyProperty ShowToolTipTimeoutProperty;

        internal const string ShowToolTipTimeoutPropertyName = "ShowToolTipTimeout";
        /// <summary>
        /// Returns/sets value of the time duration to hide the tooltip in milliseconds.
        /// </summary>
		[XamSuppressWidgetMember]
		[UwpSuppressWidgetMember]
		[WFSuppressWidgetMember]
        public int ShowToolTipTimeout
        {
            get { return (int)this.GetValue(XamBulletGraph.ShowToolTipTimeoutProperty); }
            set { this.SetValue(XamBulletGraph.ShowToolTipTimeoutProperty, value); }
        }
        #endregion //ShowToolTipTimeout

        #region RangeToolTipFormatter

        public StringFormatter RangeToolTipFormatter { get; internal set; }
        #endregion //RangeToolTipFormatter
        #region ValueToolTipFormatter

        public StringFormatter ValueToolTipFormatter { get; internal set; }
        #endregion //ValueToolTipFormatter
        #region TargetValueToolTipFormatter

        public StringFormatter TargetValueToolTipFormatter { get; internal set; }
        #endregion //TargetValueToolTipFormatter

        #region RangeToolTip

        /// <summary>
        /// Identifies the <see cref="RangeToolTip"/> dependency property
        /// </summary>
        public static readonly DependencyProperty RangeToolTipProperty;

        internal const string RangeToolTipPropertyName = "RangeToolTip";
        /// <summary>
        /// Returns/sets value of the range tooltip of the XamBulletGraph control.
        /// </summary>
		[TypeConverter(typeof(Infragistics.ObjectConverter))]
        public object RangeToolTip
        {
            get { return this.GetValue(XamBulletGraph.RangeToolTipProperty); }
            set { this.SetValue(XamBulletGraph.RangeToolTipProperty, value); }
        }
        #endregion //RangeToolTip
        #region ValueToolTip

        /// <summary>
        /// Identifies the <see cref="ValueToolTip"/> dependency property
        /// </summary>
        public static readonly DependencyProperty ValueToolTipProperty;

        internal const string ValueToolTipPropertyName = "ValueToolTip";
        /// <summary>
        /// Returns/sets value of the value tooltip of the XamBulletGraph control.
        /// </summary>
		[TypeConverter(typeof(Infragistics.ObjectConverter))]
        public object ValueToolTip
        {
            get { return this.GetValue(XamBulletGraph.ValueToolTipProperty); }
            set { this.SetValue(XamBulletGraph.ValueToolTipProperty, value); }
        }
        #endregion //ValueToolTip
        #region TargetValueToolTip

        public static readonly DependencyProperty TargetValueToolTipProperty;

        internal const string TargetValueToolTipPropertyName = "TargetValueToolTip";
        /// <summary>
        /// Returns/sets value of the target value tooltip of the XamBulletGraph control.
        /// </summary>
		[TypeConverter(typeof(Infragistics.ObjectConverter))]
        public object TargetValueToolTip
        {
            get { return this.GetValue(XamBulletGraph.TargetValueToolTipProperty); }
            set { this.SetValue(XamBulletGraph.TargetValueToolTipProperty, value); }
        }
        #endregion //TargetValueToolTip

        #region ShowToolTip

        /// <summary>
        /// Gets/sets value of the dependency property that determines whether to show tooltips. Not a dependency property.
        /// </summary>
		[JAVASuppressWidgetMember]
		[SwiftSuppressWidgetMember]
		[WidgetDefaultBoolean(false)]
		[XamSuppressWidgetMember]
		[UwpSuppressWidgetMember]
		[WFSuppressWidgetMember]
		public bool ShowToolTip { get; set; }
        #endregion //ShowToolTip
        #endregion //Public Properties

        #region Internal and Private Properties
        /// <summary>
        /// Pools for the recycled visuals, filled with view callbacks in the constructor.
        /// </summary>
        internal StackPool<Path> Ticks { get; set; }
        internal StackPool<Path> MinorTicks { get; set; }
        internal StackPool<TextBlock> Labels { get; set; }
        internal StackPool<TextBlock> Titles { get; set; }
        internal StackPool<Path> RangeShapes { get; set; }
        #endregion //Internal and Private Properties

        #region Methods

        #region Public Methods

        /// <summary>
        /// Converts a point in control coordinates to a data value. The point is moved into the
        /// drawing canvas, then a pixel position along the scale is passed to Scaler.Unscale.
        /// Scaler must already exist, which happens after the first arrange or after a change to
        /// the bounds, orientation, inversion or scale extents.
        /// </summary>
        public double GetValueForPoint(Point point)
        {
            point = this.TransformToVisual(this.View.DrawingCanvas).Transform(point);
            double position = 0;
            // Horizontal scales read the x coordinate directly.
            double totalExtent = point.X;
            if (this.Orientation == LinearScaleOrientation.Vertical)
            {
                // Vertical positions are flipped because y grows downward while values are laid
                // out upward. With a 200 pixel high viewport, y 50 becomes 150.
                position = point.Y;
                totalExtent = this.Viewport.Height;
            }
            return this.Scaler.Unscale(totalExtent - position);
        }

		#region ExportVisualData

		/// <summary>
		/// Builds a snapshot of what is drawn: the viewport, the value and target, the shapes the
		/// view adds, and the tooltip being shown, if any.
		/// </summary>
		[JAVASuppressWidgetMember]
		[SwiftSuppressWidgetMember]
		[TSSuppressWidgetMember]
		public Infragistics.Controls.Gauges.VisualData.BulletGraphVisualData ExportVisualData()
		{
			var data = new Infragistics.Controls.Gauges.VisualData.BulletGraphVisualData();
			data.Viewport = new RectData(this.Viewport.Left, this.Viewport.Top, this.Viewport.Width, this.Viewport.Height);
			data.ScaleLabels = new Infragistics.Controls.Gauges.VisualData.LinearGraphScaleLabelVisualDataList();
			data.ScaleTickmarks = new Infragistics.Controls.Gauges.VisualData.LinearGraphScaleTickmarkVisualDataList();
			data.Ranges = new Infragistics.Controls.Gauges.VisualData.LinearGraphRangeVisualDataList();
			data.Value = new VisualData.ValueVisualData() {Value = this.Value };
			data.TargetValue = new VisualData.BulletGraphTargetValueVisualData() { Value = this.TargetValue };

			// The label, tick and range lists created above stay empty until the view fills them
			// here.
			this.View.ExportViewShapes(data);

			var toolTipInfo = this.View.GetToolTipInfo();
			if (toolTipInfo != null)
			{
				VisualData.ToolTipItemVisualData item;
				// The tooltip type string picks the exported item; any unknown type is treated as
				// the target value.
				switch (toolTipInfo.Type)
				{
					case "range":
						// Index is the position in the drawn range list, so this relies on
						// ExportViewShapes adding ranges in that same order.
						item = data.Ranges[toolTipInfo.Index];
						break;
					case "value":
						item = data.Value;
						break;
					case "targetvalue":
					default:
						item = data.TargetValue;
						break;
				}

				data.ToolTip = new VisualData.LinearGraphToolTipVisualData()
				{
					Item = item,
					ItemBrush = AppearanceHelper.FromBrush(toolTipInfo.DataContext.Brush),
					Outline = AppearanceHelper.FromBrush(toolTipInfo.DataContext.Outline),
					Thickness = toolTipInfo.DataContext.Thickness,
				};
			}

			return data;
		}
		#endregion //ExportVisualData

		#endregion // Public Methods

		#region Protected Methods

		[DontObfuscate]
		protected internal XamBulletGraphView View { get; set; }
		#endregion // Protected Methods

		#region Internal Methods

		#region GetBrushByIndex
		
		/// <summary>
		/// Cycles through the collection: index 5 with three brushes gives brushes[2]. A null or
		/// empty collection gives null, which leaves the range without a brush.
		/// </summary>
		internal Brush GetBrushByIndex(int index, BrushCollection brushes)
		{
			return (brushes != null && brushes.Count > 0) ? brushes[index % brushes.Count] : null;
        }
		#endregion //GetBrushByIndex
		#endregion // Internal Methods

		#region Overrides

		#region OnApplyTemplate

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

            // The view resolves template parts such as Root and RootCanvas through this lookup.
            this.View.OnTemplateProvided(n => this.GetTemplateChild(n));
		}
		#endregion //OnApplyTemplate
		
		#region OnMouseMove

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

            // ShowToolTip has no change notification; it is read here on each mouse move.
            if (this.ShowToolTip)
            {
                Point point = View.PointToClient(e);
                ShowTooltips(point, e);
            }
		}
		#endregion //OnMouseMove
		
		#region OnMouseLeave

		protected override void OnMouseLeave(MouseEventArgs e)
		{
			base.OnMouseLeave(e);

			// A point far outside every shape makes the hit test fall through to HideTooltip. This
			// runs whether or not ShowToolTip is set.
			ShowTooltips(new Point(-10000, -10000), e);
		}
		#endregion //OnMouseLeave
		
		#region MeasureOverride

		/// <summary>
		/// Asks for label and title space plus the layout root's desired size, capped at the
		/// available size. The part left for drawing is stored in _drawingSize for ArrangeOverride.
		/// </summary>
		protected override Size MeasureOverride(Size availableSize)
		{
			// Without a template there is nothing to measure. Infinite dimensions become 0 so the
			// returned size is finite.
			if (this.View.LayoutRoot == null)
				return new Size(double.IsPositiveInfinity(availableSize.Width) ? 0 : availableSize.Width, double.IsPositiveInfinity(availableSize.Height) ? 0 : availableSize.Height);

			this._labelsSize = this.MeasureLabels();
			double widthRemaining = availableSize.Width;
			if (this.Orientation == LinearScaleOrientation.Horizontal)
			{
				if (!double.IsNaN(this.TitlesHorizontalRatio))
				{
					// Sizes titles so they take the rounded ratio r of labels plus titles. With
					// 300 pixels of labels and r 0.25, 300 / 0.75 * 0.25 gives 100.
					widthRemaining = this._labelsSize.Width / (1 - Math.Round(TitlesHorizontalRatio, 2)) * Math.Round(TitlesHorizontalRatio, 2);
				}
				else
				{
					// Without a ratio, titles get what is left after labels, never below 0.
					widthRemaining -= this._labelsSize.Width;
					if (widthRemaining < 0)
						widthRemaining = 0;
				}				
			}
			// Vertical graphs measure titles against the full available width.
			this._titlesSize = this.MeasureTitles(new Size(widthRemaining, availableSize.Height));

			Size labelsSize = this._labelsSize;
			Size titlesSize = this._titlesSize;

			double gaugeWidth = 0;
			double gaugeHeight = 0;
			if (this.Orientation == LinearScaleOrientation.Horizontal)
			{
				gaugeWidth = labelsSize.Width + titlesSize.Width;

				// Horizontal estimate: labels and titles sit side by side in width, and the height
				// is the larger of three label heights and the title stack.
				gaugeHeight = Math.Max(labelsSize.Height * 3, titlesSize.Height);
			}
			else
			{
				// Vertical estimate: the width is the larger of twice the widest label and the
				// titles, and titles stack with the labels in height.
				gaugeWidth = Math.Max(labelsSize.Width * 2, titlesSize.Width);
				gaugeHeight = labelsSize.Height + titlesSize.Height;
			}

			// The root canvas is measured separately when the template provides it apart from the
			// layout root.
			if (this.View.RootCanvas != this.View.LayoutRoot)
				this.View.RootCanvas.Measure(availableSize);

			this.View.LayoutRoot.Measure(availableSize);
			// The layout root's desired size is added on top of the content estimate.
			gaugeWidth += this.View.LayoutRoot.DesiredSize.Width;
			gaugeHeight += this.View.LayoutRoot.DesiredSize.Height;

			// Worked example: labels 300x20 and titles 100x40 give 400x60, a 10x10 layout root
			// makes 410x70, and with 500x50 available the result is 410x50.
			var result = new Size(Math.Min(gaugeWidth, availableSize.Width), Math.Min(gaugeHeight, availableSize.Height));

			// Continuing the example, the drawing size is 400x40.
			this._drawingSize = new Size(Math.Max(0, result.Width - this.View.LayoutRoot.DesiredSize.Width), Math.Max(0, result.Height - this.View.LayoutRoot.DesiredSize.Height));

			return result;
		}
		#endregion //MeasureOverride
		
		#region ArrangeOverride

		/// <summary>
		/// Splits the final size into BackingViewport, the whole drawing area, and Viewport, the
		/// drawing area minus titles. It sizes the titles panel, marks the graph dirty on a size
		/// change and draws through ArrangeGauge.
		/// </summary>
		protected override Size ArrangeOverride(Size finalSize)
		{
			var finalSizeBase = base.ArrangeOverride(finalSize);
			// A zero-width or zero-height arrange skips all layout and drawing.
			if (finalSizeBase.Width == 0 || finalSizeBase.Height == 0)
				return finalSizeBase;

			bool shouldAnimate = this.Viewport.IsEmpty;

			// Space after the layout root's desired size, but never less than the drawing size
			// computed during measure.
			double widthMinusLabels = Math.Max(finalSizeBase.Width - this.View.LayoutRoot.DesiredSize.Width, this._drawingSize.Width);
			double heightMinusLabels = Math.Max(finalSizeBase.Height - this.View.LayoutRoot.DesiredSize.Height, this._drawingSize.Height);

			double titlesWidth = this._titlesSize.Width;
			if (titlesWidth > 0)
			{
				if (this.Orientation == LinearScaleOrientation.Horizontal)
				{
					// With a ratio, titles take that share of the drawing width regardless of
					// their measured width.
					if (!double.IsNaN(this.TitlesHorizontalRatio))
						titlesWidth = widthMinusLabels * Math.Round(TitlesHorizontalRatio, 2);
					else
					{
						// Without a ratio, the measured title width is cut so titles plus labels
						// fit, then floored at 0.
						if (titlesWidth + this._labelsSize.Width > widthMinusLabels)
							titlesWidth = widthMinusLabels - this._labelsSize.Width;
						if (titlesWidth < 0)
							titlesWidth = 0;
					}
				}
				else
				{
					// Vertical titles span the full drawing width.
					titlesWidth = widthMinusLabels;
				}
			}

			Size drawingSize = new Size(widthMinusLabels, heightMinusLabels);

			// The backing covers everything, titles included; RenderBacking draws against this
			// rectangle.
			this.BackingViewport = new Rect(0, 0, drawingSize.Width, drawingSize.Height);

			double titlesWidthOffset = 0;
			double titlesHeightOffset = 0;
			if (this.Orientation == LinearScaleOrientation.Horizontal)
				titlesWidthOffset = titlesWidth;
			else
				titlesHeightOffset = this._titlesSize.Height;

			// Titles are removed along the title axis unless they exceed the drawing size, in
			// which case the whole size is kept. For example, 400 wide with 100 of titles leaves a
			// 300 wide Viewport.
			double width = drawingSize.Width >= titlesWidthOffset ? (drawingSize.Width - titlesWidthOffset) : drawingSize.Width;
			double height = drawingSize.Height >= titlesHeightOffset ? (drawingSize.Height - titlesHeightOffset) : drawingSize.Height;
			// A changed Viewport marks the graph dirty and schedules another arrange through
			// OnViewportChanged.
			this.Viewport = new Rect(0, 0, width, height);

			// Keeps the granted title width, so RenderTitles shifts the drawing canvas by exactly
			// this width.
			this._titlesSize = new Size(titlesWidth, this._titlesSize.Height);
			this.View.TitlesPanel.Width = this._titlesSize.Width;
			this.View.TitlesPanel.Height = this._titlesSize.Height;

			// Any change in the final size forces a full prepare and render, even when the
			// Viewport itself is unchanged.
			if (_lastSize.Width != finalSize.Width || _lastSize.Height != finalSize.Height)
				this.IsDirty = true;

			_lastSize = finalSize;

			// Drawing happens synchronously within the arrange pass.
			this.ArrangeGauge();

			return finalSizeBase;
		}
		#endregion //ArrangeOverride
		#endregion // Overrides

		#region Private Methods

		/// <summary>
		/// Measures Title above Subtitle with throwaway blocks styled like the drawn ones. Each
		/// gets the full width, the subtitle only the height the title left. The result is the
		/// widest width and the summed height: 120x30 and 90x20 give 120x50. A non-null empty
		/// string still counts.
		/// </summary>
		private Size MeasureTitles(Size availableSize)
		{
			int titleCount = 0;
			if (this.Title != null)
				titleCount++;
			if (this.Subtitle != null)
				titleCount++;

			// No titles take no space.
			if (titleCount == 0)
				return new Size();

			double availableWidth = availableSize.Width;
			double availableHeight = availableSize.Height;
			Size[] titleSizes = new Size[titleCount];
			var titleIndex = 0;
			if (this.Title != null)
			{
				var titleBlock = new TextBlock() { Text = this.Title };
				if (this.TitleStyle != null)
					titleBlock.Style = this.TitleStyle;
				var titleAvailableSize = new Size(availableWidth, availableHeight);
				var titleSize = this.View.GetLabelSize(titleBlock, titleAvailableSize);
				titleSizes[titleIndex] = titleSize;
				availableHeight -= titleSize.Height;
				titleIndex++;
			}

			if (this.Subtitle != null)
			{
				var subtitleBlock = new TextBlock() { Text = this.Subtitle };
				if (this.SubtitleStyle != null)
					subtitleBlock.Style = this.SubtitleStyle;
				var subtitleAvailableSize = new Size(availableWidth, availableHeight);
				titleSizes[titleIndex] = this.View.GetLabelSize(subtitleBlock, subtitleAvailableSize);
			}

			double titlesWidth = 0;
			double titlesHeight = 0;
			for (int i = 0; i < titleSizes.Length; i++)
			{
				Size titleSize = titleSizes[i];
				titlesHeight += titleSize.Height;
				titlesWidth = Math.Max(titlesWidth, titleSize.Width);
			}

			return new Size(titlesWidth, titlesHeight);
		}

		/// <summary>
		/// Recycles the title blocks, fills Title then Subtitle, places the titles and drawing
		/// canvases on the side chosen by TitlesPosition and IsScaleInverted, and assigns grid
		/// rows.
		/// </summary>
		private void RenderTitles(LinearGraphFrame frame)
		{
			var titlesCollection = this.Titles;
			// DeferDisactivate stays set for the whole push-and-pop pass and is cleared at the
			// end; every render method brackets its pool work the same way.
			titlesCollection.DeferDisactivate = true;
			for (int i = 0; i < this._displayedTitles.Count; i++)
				titlesCollection.Push(this._displayedTitles[i]);

			this._displayedTitles.Clear();
			if (this.Title != null)
			{
				TextBlock titleBlock = titlesCollection.Pop();
				this._displayedTitles.Add(titleBlock);
				titleBlock.Text = this.Title;
				if ( this.TitleStyle != null )
				{
					// Assigning the same Style instance again would not count as a change;
					// clearing it first makes the style apply anew to a recycled block.
					titleBlock.Style = null;
					titleBlock.Style = this.TitleStyle;
				}
			}
			if (this.Subtitle != null)
			{
				TextBlock subtitleBlock = titlesCollection.Pop();
				this._displayedTitles.Add(subtitleBlock);
				subtitleBlock.Text = this.Subtitle;
				if ( this.SubtitleStyle != null )
				{
					subtitleBlock.Style = null;
					subtitleBlock.Style = this.SubtitleStyle;
				}
			}

			// Horizontal titles go at the start end of the scale: the left for a normal scale with
			// ScaleStart, the right when inverted.
			if (this.Orientation == LinearScaleOrientation.Horizontal)
			{
				if ((!this.IsScaleInverted && this.TitlesPosition == TitlesPosition.ScaleStart) || (this.IsScaleInverted && this.TitlesPosition == TitlesPosition.ScaleEnd))
				{
					// Titles on the left push the drawing canvas right by the granted title width.
					this.View.PositionTitlesCanvas(0, 0);
					this.View.PositionDrawingCanvas(this._titlesSize.Width, 0);
				}
				else
				{
					this.View.PositionDrawingCanvas(0, 0);
					// Otherwise the titles follow the viewport on the right.
					this.View.PositionTitlesCanvas(this.Viewport.Width, 0);
				}
			}
			else
			{
				// On a vertical scale the start is at the bottom, so start-side titles sit below
				// the viewport while the drawing canvas stays at the top.
				if ((!this.IsScaleInverted && this.TitlesPosition == TitlesPosition.ScaleStart) || (this.IsScaleInverted && this.TitlesPosition == TitlesPosition.ScaleEnd))
				{
					this.View.PositionDrawingCanvas(0, 0);
					this.View.PositionTitlesCanvas(0, this.Viewport.Height);
				}
				else
				{
					// Titles on top push the drawing canvas down by the title height.
					this.View.PositionDrawingCanvas(0, this._titlesSize.Height);
					this.View.PositionTitlesCanvas(0, 0);

				}
			}

			if (!string.IsNullOrEmpty(this.Title) || !string.IsNullOrEmpty(this.Subtitle))
			{
				var index = 0;
				// Horizontal graphs, and vertical ones whose titles were placed at the top above,
				// get title then subtitle. Other vertical layouts, such as titles below the scale,
				// reverse the rows.
				if ((this.Orientation == LinearScaleOrientation.Horizontal) || ((this.IsScaleInverted && this.TitlesPosition == TitlesPosition.ScaleStart) || (!this.IsScaleInverted && this.TitlesPosition == TitlesPosition.ScaleEnd)))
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
						// Counting from the end of the displayed list puts the subtitle in row 0
						// and the title in row 1. With one title, Count - 0 - 1 is its only entry.
						Grid.SetRow(this._displayedTitles[this._displayedTitles.Count - index - 1], index);
						index++;
					}

					if (!string.IsNullOrEmpty(this.Title))
					{
						Grid.SetRow(this._displayedTitles[this._displayedTitles.Count - index - 1], index);
					}
				}
			}

			titlesCollection.DeferDisactivate = false;
		}

        /// <summary>
        /// Converts exported point data to WPF points for the polygon test.
        /// </summary>
        private List<Point> ToPointList(List<PointData> list)
        {
            var result = new List<Point>();
            for (int i = 0; i < list.Count; i++)
                result.Add(new Point(list[i].X, list[i].Y));
            return result;
        }

        /// <summary>
        /// Hit-tests in priority order: the target marker, then the value bar, then the ranges in
        /// drawn order, and shows the first match. With no hit the tooltip is hidden. Only the
        /// first outline of each path is tested.
        /// </summary>
        private void ShowTooltips(Point point, object data)
        {
            // Outlines come from the live path shapes, so the test matches what is currently
            // drawn, including geometry in the middle of a transition.
            var targetValuePoints = new PathVisualData("targetValue", this.View.GetTargetValuePath()).GetPoints(new Infragistics.GetPointsSettings());
            if (targetValuePoints.Count > 0 && PolygonUtil.PolygonContainsPoint(ToPointList(targetValuePoints[0]), point))
            {
                View.ShowTooltip(point, data, -1, "targetvalue");
                return;
            }

            var valuePoints = new PathVisualData("value", this.View.GetValuePath()).GetPoints(new Infragistics.GetPointsSettings());
            if (valuePoints.Count > 0 && PolygonUtil.PolygonContainsPoint(ToPointList(valuePoints[0]), point))
            {
                View.ShowTooltip(point, data, -1, "value");
                return;
            }

            for (int i = 0; i < this._displayedRanges.Count; i++)
            {
                var rangePoints = new PathVisualData("range", this._displayedRanges[i]).GetPoints(new Infragistics.GetPointsSettings());
                if (rangePoints.Count > 0 && PolygonUtil.PolygonContainsPoint(ToPointList(rangePoints[0]), point))
                {
                    // The index is the position in the drawn list, which skips ranges outside the
                    // scale bounds, so it can differ from the range's index in Ranges.
                    View.ShowTooltip(point, data, i, "range");
                    return;
                }
            }


            View.HideTooltip();
        }

        /// <summary>
        /// Derives ScaleViewport, the part of Viewport left for the scale after the label strip,
        /// from label sizes that PrepareLabels stored in NextFrame. It must therefore run after
        /// PrepareLabels.
        /// </summary>
        private void RefreshViewport()
        {
            if (!this.IsDirty)
                return;

            LinearGraphScaleFrame frame = this.NextFrame.ScaleFrame;

            if (this.Orientation == LinearScaleOrientation.Horizontal)
            {
                double h = 0;
                for (int i = 0; i < frame.LabelHeights.Length; i++)
                    h = Math.Max(h, frame.LabelHeights[i]);


                // Horizontal: the tallest label is taken off the bottom. Viewport 300x100 with
                // labels 14 and 16 high gives a 300x84 scale area. If labels are taller than the
                // viewport, the full height is kept.
                double height = this.Viewport.Height >= h ? this.Viewport.Height - h : this.Viewport.Height;

                this.ScaleViewport = new Rect(0, 0, this.Viewport.Width, height);
            }
            else // Orientation == Vertical
            {
                double w = 0;
                for (int i = 0; i < frame.LabelWidths.Length; i++)
                    w = Math.Max(w, frame.LabelWidths[i]);

                // Vertical: the widest label is taken off the left. Viewport 100x300 with a widest
                // label of 30 gives Rect(30, 0, 70, 300).
                double width = this.Viewport.Width >= w ? this.Viewport.Width - w : this.Viewport.Width;
                double left = w;

                double top = 0;
                double height = width;

                // The variable named height holds the remaining width and is passed as the
                // rectangle's width.
                this.ScaleViewport = new Rect(left, top, height, this.Viewport.Height);
            }
        }
        #region Viewport Property Getters

        /// <summary>
        /// Main drawing area without titles. The setter notifies only on a real change, so
        /// ArrangeOverride does not schedule another arrange when the size stays the same.
        /// </summary>
        protected internal Rect Viewport
        {
            get { return this._viewport; }
            set
            {
                var oldView = this._viewport;
                this._viewport = value;

				if (!oldView.Equals(this._viewport))
                this.OnViewportChanged(oldView, this._viewport);
            }
        }
        private Rect _viewport;

        /// <summary>
        /// Scale area inside Viewport, written only by RefreshViewport.
        /// </summary>
        protected internal Rect ScaleViewport
        {
            get { return this._scaleViewport; }
            set
            {
                this._scaleViewport = value;
            }
        }
        private Rect _scaleViewport;

        /// <summary>
        /// Full drawing area including titles, written by ArrangeOverride.
        /// </summary>
        protected internal Rect BackingViewport
        {
            get { return this._backingViewport; }
            set
            {
                this._backingViewport = value;
            }
        }
        private Rect _backingViewport;
        #endregion //Viewport Property Getters

        /// <summary>
        /// Requested device pixel ratio, NaN when unset. Each assignment raises a change, and the
        /// handler stores the clamped ratio in ActualPixelScalingRatio.
        /// </summary>
        [WidgetDefaultNumber(double.NaN)]
        [XamWPSuppressWidgetMember]
        [WFSuppressWidgetMember]
        private double PixelScalingRatio
        {
            get { return this._pixelScalingRatio; }
            set
            {
                var oldValue = this._pixelScalingRatio;
                this._pixelScalingRatio = value;
                this.OnPropertyChanged(PixelScalingRatioPropertyName, oldValue, this._pixelScalingRatio);
            }
        }
		internal const string PixelScalingRatioPropertyName = "PixelScalingRatio";
		private double _pixelScalingRatio = double.NaN;

        /// <summary>
        /// Ratio actually in use. Each change is passed to the view through
        /// PixelScalingRatioChanged.
        /// </summary>
        [WidgetDefaultNumber(1.0)]
        [WFSuppressWidgetMember]
        private double ActualPixelScalingRatio
        {
            get { return this._actualPixelScalingRatio; }
            set
            {
                var oldValue = this._actualPixelScalingRatio;
                this._actualPixelScalingRatio = value;
                this.OnPropertyChanged(ActualPixelScalingRatioPropertyName, oldValue, this._actualPixelScalingRatio);
            }
        }
		internal const string ActualPixelScalingRatioPropertyName = "ActualPixelScalingRatio";
		private double _actualPixelScalingRatio = 1.0;

        /// <summary>
        /// Drawing needs numeric bounds, a non-empty Viewport, which exists only after
        /// ArrangeOverride, and a view that reports ready.
        /// </summary>
        protected virtual bool IsValid()
        {
            return !double.IsNaN(this.ActualMinimumValue) && !double.IsNaN(this.ActualMaximumValue) && this.Viewport.IsEmpty == false && this.View.Ready();
        }

        /// <summary>
        /// Central draw pass. It rebuilds the scaler for the current Viewport, rotates frames,
        /// fills NextFrame when dirty, and renders either NextFrame directly or, while animating,
        /// the interpolated CurrentFrame.
        /// </summary>
        internal void ArrangeGauge()
        {
            if (this.IsValid() == false)
                return;

            // Example: a 300 pixel wide horizontal Viewport at left 0 with extents 0.05 and 0.95
            // gives a scaler spanning pixels 15 to 285.
            var scaleStart = this.ScaleStart();
            this.Scaler = new LinearGraphScaler(this.ActualMinimumValue, this.ActualMaximumValue, scaleStart, scaleStart + this.ScaleLength(), this.IsScaleInverted);

            if (this.IsDirty)
            {
                if (this.Animating)
                {
					// A dirty change during a transition restarts it from what is on screen:
					// CurrentFrame, the blend last drawn, becomes the new PreviousFrame.
					if (this.Animator.NeedsFlush)
						this.Animator.Flush();

                    var t = this.PreviousFrame;
                    this.PreviousFrame = this.CurrentFrame;
                    this.CurrentFrame = t;
                }
                else
                {
                    // Without animation, the last target becomes PreviousFrame and the old
                    // previous object is reused as the NextFrame that the Prepare methods refill.
                    var t = this.PreviousFrame;
                    this.PreviousFrame = this.NextFrame;
                    this.NextFrame = t;
                }
            }
            else
            {
                if (this.Animating)
                {
                    // Not dirty but animating, such as an arrange scheduled during a transition
                    // with no new change: the blend is redrawn at the current progress, while
                    // titles, ticks and labels are left as they are.
                    this.CurrentFrame.Interpolate(this.TransitionProgress, this.PreviousFrame, this.NextFrame);
                    this.RenderBacking(this.CurrentFrame);
                    this.RenderScale(this.CurrentFrame);
                    this.RenderTargetValue(this.CurrentFrame);
                    this.RenderValue(this.CurrentFrame);
                }
            }

            if (this.IsDirty)
            {
                // Order matters: PrepareLabels stores the label sizes that RefreshViewport uses to
                // shrink ScaleViewport, which the later renders read.
                this.PrepareLabels();
                this.RefreshViewport();

                this.PrepareTargetValue();
                this.PrepareValue();
                this.PrepareScale();
                this.PrepareBacking();
            }

            if (this.IsDirty && this.ShouldAnimate)
            {
                // StartAnimation resets progress to 0, so the first drawn blend is taken at
                // progress 0 between PreviousFrame and NextFrame.
                this.StartAnimation();
                this.CurrentFrame.Interpolate(this.TransitionProgress, this.PreviousFrame, this.NextFrame);

                this.RenderTitles(this.CurrentFrame);
                this.RenderBacking(this.CurrentFrame);
                this.RenderScale(this.CurrentFrame);
                this.RenderTargetValue(this.CurrentFrame);
                this.RenderValue(this.CurrentFrame);
                this.RenderTicks(this.CurrentFrame);
                this.RenderLabels(this.CurrentFrame);
            }
            else if (this.IsDirty)
            {
                // Without animation, the freshly prepared frame is drawn directly.
                this.RenderTitles(this.NextFrame);
                this.RenderBacking(this.NextFrame);
                this.RenderScale(this.NextFrame);
                this.RenderTargetValue(this.NextFrame);
                this.RenderValue(this.NextFrame);
                this.RenderTicks(this.NextFrame);
                this.RenderLabels(this.NextFrame);
            }

            // Cleared once the prepared state has been drawn; the next change that needs a redraw
            // sets it again.
            this.IsDirty = false;
            this.View.ArrangeComplete();
        }

        /// <summary>
        /// Fills NextFrame.ScaleFrame with the clamped range bands, the scale background, tick
        /// styling and the pixel positions of major and minor ticks.
        /// </summary>
        private void PrepareScale()
        {
            LinearGraphScaleFrame frame = this.NextFrame.ScaleFrame;
            LinearGraphScaler scaler = this.Scaler;

            double minorTickCount = this.MinorTickCount;
            var viewport = this.ScaleViewport;

            // A NaN minor count falls back to 3, the registered default.
            if (double.IsNaN(minorTickCount))
                minorTickCount = 3;

            frame.ScaleStartExtent = this.ScaleStartExtent;
            frame.ScaleEndExtent = this.ScaleEndExtent;
            frame.ScaleInnerExtent = 0;
            frame.ScaleOuterExtent = 1;

            frame.Ranges.Clear();
            for (int i = 0; i < this.Ranges.Count; i++)
            {
                XamLinearGraphRange range = this.Ranges[i];
                // Ranges entirely outside the bounds are skipped. With bounds 0..100, a range
                // ending at 0 or starting above 100 is dropped.
                if (range.EndValue <= this.ActualMinimumValue ||
                    range.StartValue > this.ActualMaximumValue)
                    continue;

                var startValue = range.StartValue;
                var endValue = range.EndValue;

                // Partly visible ranges are clamped: 80..120 becomes 80..100.
                if (startValue < this.ActualMinimumValue)
                    startValue = this.ActualMinimumValue;

                if (endValue > this.ActualMaximumValue)
                    endValue = this.ActualMaximumValue;

                var rangeFrame = new LinearGraphRectFrame();
                // The fallback brush uses the index in Ranges, not in the frame, so skipped ranges
                // do not shift the colors of the rest.
                rangeFrame.Brush = range.Brush != null ? range.Brush : this.GetBrushByIndex(i, this.RangeBrushes);
                rangeFrame.Outline = range.Outline != null ? range.Outline : this.GetBrushByIndex(i, this.RangeOutlines);
                rangeFrame.StrokeThickness = range.StrokeThickness;

                rangeFrame.StartValue = scaler.Scale(startValue);
                rangeFrame.EndValue = scaler.Scale(endValue);

                rangeFrame.StartInnerExtent = range.InnerStartExtent;
                rangeFrame.EndInnerExtent = range.InnerEndExtent;
                rangeFrame.StartOuterExtent = range.OuterStartExtent;
                rangeFrame.EndOuterExtent = range.OuterEndExtent;

                // A NaN extent on a range inherits the graph-wide range extent.
                if (double.IsNaN(rangeFrame.StartInnerExtent))
                    rangeFrame.StartInnerExtent = this.RangeInnerExtent;

                rangeFrame.EndInnerExtent = range.InnerEndExtent;
                if (double.IsNaN(rangeFrame.EndInnerExtent))
                    rangeFrame.EndInnerExtent = this.RangeInnerExtent;

                rangeFrame.StartOuterExtent = range.OuterStartExtent;
                if (double.IsNaN(rangeFrame.StartOuterExtent))
                    rangeFrame.StartOuterExtent = this.RangeOuterExtent;

                rangeFrame.EndOuterExtent = range.OuterEndExtent;
                if (double.IsNaN(rangeFrame.EndOuterExtent))
                    rangeFrame.EndOuterExtent = this.RangeOuterExtent;

                frame.Ranges.Add(rangeFrame);
            }

            frame.ScaleBackgroundFrame.Brush = this.ScaleBackgroundBrush;
            frame.ScaleBackgroundFrame.Outline = this.ScaleBackgroundOutline;
            frame.ScaleBackgroundFrame.StrokeThickness = this.ScaleBackgroundThickness;
            // The scale background spans the whole value range and uses the graph-wide range
            // extents.
            frame.ScaleBackgroundFrame.StartValue = scaler.Scale(this.ActualMinimumValue);
            frame.ScaleBackgroundFrame.EndValue = scaler.Scale(this.ActualMaximumValue);
            frame.ScaleBackgroundFrame.StartInnerExtent = this.RangeInnerExtent;
            frame.ScaleBackgroundFrame.EndInnerExtent = this.RangeInnerExtent;
            frame.ScaleBackgroundFrame.StartOuterExtent = this.RangeOuterExtent;
            frame.ScaleBackgroundFrame.EndOuterExtent = this.RangeOuterExtent;

            frame.FontBrush = this.FontBrush;
            frame.TickBrush = this.TickBrush;
            frame.TickStrokeThickness = this.TickStrokeThickness;
            frame.TickStartExtent = this.TickStartExtent;
            frame.TickEndExtent = this.TickEndExtent;
            frame.MinorTickBrush = this.MinorTickBrush;
            frame.MinorTickStrokeThickness = this.MinorTickStrokeThickness;
            frame.MinorTickStartExtent = this.MinorTickStartExtent;
            frame.MinorTickEndExtent = this.MinorTickEndExtent;

            double interval = this.Interval;
            double ticksPostInitial = this.TicksPostInitial;
            var ticksPreTerminal = this.TicksPreTerminal;

            // For bounds 0..100, no interval gives 10.
            if (double.IsNaN(interval))
                interval = (this.ActualMaximumValue - ActualMinimumValue) / 10.0;

            // An interval of 0 yields one step across the full range, so major ticks sit only at
            // the two ends.
            if (interval == 0)
                interval = ActualMaximumValue - ActualMinimumValue;

            var ticksLocation = new List<double>();
            var minorTicksLocation = new List<double>();

            if (interval > 0)
            {
                double currentValuePosition = this.ActualMinimumValue + ticksPostInitial;
                double stopValuePosition = this.ActualMaximumValue - ticksPreTerminal;
                // Intervals below a hundred-thousandth of the tick span would produce an enormous
                // number of ticks, so none are made.
                double epsilon = Math.Abs(stopValuePosition - currentValuePosition) / 100000.0;

                // ValueCloseEnough keeps the last tick when repeated additions land a hair past
                // the stop. With interval 10 on 0..100 this yields 11 major ticks.
                if (interval >= epsilon)
                    for (double position = currentValuePosition; position <= stopValuePosition || ValueCloseEnough(position, stopValuePosition, interval); position += interval)
                    {
                        ticksLocation.Add(scaler.Scale(position));

                        for (int i = 0; i < minorTickCount; i++)
                        {
                            // Minor ticks split each interval evenly: interval 10 and count 3 give
                            // offsets 2.5, 5 and 7.5. Those past the stop are dropped, so the tick
                            // at 100 gets none and 0..100 yields 30 minor ticks.
                            double offset = interval / (minorTickCount + 1) * (i + 1);
                            if (offset + position > stopValuePosition)
                                break;
                            minorTicksLocation.Add(scaler.Scale(offset + position));
                        }
                    }
            }

			// Arrays are reused when both counts are unchanged and reallocated together otherwise.
			if (frame.Ticks.Length != ticksLocation.Count || frame.MinorTicks.Length != minorTicksLocation.Count)
			{
				frame.Ticks = new double[ticksLocation.Count];
				frame.MinorTicks = new double[minorTicksLocation.Count];
			}

            for (int i = 0; i < ticksLocation.Count; i++)
                frame.Ticks[i] = ticksLocation[i];
            for (int i = 0; i < minorTicksLocation.Count; i++)
                frame.MinorTicks[i] = minorTicksLocation[i];
        }

        /// <summary>
        /// Collects the sizes for all labels. The size of all labels along the scale and the max extent in the other direction.
        /// </summary>
        /// <returns></returns>
        private Size MeasureLabels()
        {
            double interval = this.Interval;
            double labelinterval = this.LabelInterval;

            if (double.IsNaN(interval))
                interval = (this.ActualMaximumValue - this.ActualMinimumValue) / 10.0;

            if (double.IsNaN(labelinterval))
                labelinterval = interval;

            // A label interval of 0 means one step over the full range.
            if (labelinterval == 0)
                labelinterval = ActualMaximumValue - ActualMinimumValue;

            var valuesLocation = new List<double>();
            if (labelinterval > 0)
            {
                var labelspostinitial = LabelsPostInitial;
                var labelspreterminal = LabelsPreTerminal;
                double currentValuePosition = labelspostinitial + this.ActualMinimumValue;
                double stopValuePosition = this.ActualMaximumValue - labelspreterminal;
                double epsilon = Math.Abs(stopValuePosition - currentValuePosition) / 100000.0;

                // The same tiny-interval guard as for ticks keeps the loop from producing an
                // enormous number of labels.
                if (labelinterval >= epsilon)
                    for (double position = currentValuePosition; position <= stopValuePosition || ValueCloseEnough(position, stopValuePosition, interval); position += labelinterval)
                        valuesLocation.Add(position);
            }

            double[] labelWidths = new double[valuesLocation.Count];
            double[] labelHeights = new double[valuesLocation.Count];
            for (int i = 0; i < valuesLocation.Count; i++)
            {
                double val = valuesLocation[i];
                string labelText;
                if (!string.IsNullOrEmpty(this.LabelFormat))
                {
                    labelText = string.Format(this.LabelFormat, val);
                }
                else
                {
                    // Without a format, values are rounded to two decimals: 33.3333 becomes 33.33,
                    // and the rounded value is also what FormatLabel handlers receive.
                    val = Math.Round(val * 100) / 100;
                    labelText = val.ToString();
                }

                var eventArgs = new FormatLinearGraphLabelEventArgs();
                eventArgs.Value = val;
                eventArgs.Label = labelText;

                if (this.FormatLabel != null)
                    this.FormatLabel.Invoke(this, eventArgs);

                labelText = eventArgs.Label;

                var labelTextBlock = new TextBlock() { Text = labelText };
                var labelBlockSize = this.View.GetLabelSize(labelTextBlock, new Size());

                labelWidths[i] = labelBlockSize.Width;
                labelHeights[i] = labelBlockSize.Height;
            }

            double gaugeWidth = 0;
            double gaugeHeight = 0;
            // Fraction of the length outside the scale. With extents 0.05 and 0.95 this is 0.1, so
            // 1 - widthMultiplier, the scale's share, is 0.9.
            double widthMultiplier = 1 - this.ScaleEndExtent + this.ScaleStartExtent;

            if (this.Orientation == LinearScaleOrientation.Horizontal)
            {
                for (int i = 0; i < labelHeights.Length; i++)
                    gaugeHeight = Math.Max(gaugeHeight, labelHeights[i]);

                // Horizontal width: all label widths, plus half the first and half the last, plus
                // 5 pixels per gap, divided by the scale's share. Eleven 20 pixel labels give 220
                // + 10 + 10 + 50 = 290, divided by 0.9 is about 322.
                for (int i = 0; i < labelWidths.Length; i++)
                    gaugeWidth += labelWidths[i];

                if (labelWidths.Length != 0)
                    gaugeWidth += labelWidths[0] / 2;
                if (labelWidths.Length > 1)
                    gaugeWidth += labelWidths[labelWidths.Length - 1] / 2;
                if (labelWidths.Length != 0)
                    gaugeWidth += (labelWidths.Length - 1) * 5;

                if (widthMultiplier > 0)
                    gaugeWidth /= Math.Abs(1 - widthMultiplier);
            }
            else
            {
                // Vertical height: all label heights minus half the first and half the last,
                // divided by the scale's share, then 5 pixels per gap. Eleven 16 pixel labels give
                // 160 / 0.9 + 50, about 228.
                for (int i = 0; i < labelWidths.Length; i++)
                    gaugeWidth = Math.Max(gaugeWidth, labelWidths[i]);

                for (int i = 0; i < labelHeights.Length; i++)
                    gaugeHeight += labelHeights[i];

                if (labelHeights.Length != 0)
                    gaugeHeight -= labelHeights[0] / 2;
                if (labelHeights.Length > 1)
                    gaugeHeight -= labelHeights[labelHeights.Length - 1] / 2;

				if (widthMultiplier > 0)
                    gaugeHeight /= Math.Abs(1 - widthMultiplier);

                if (labelHeights.Length != 0)
                    gaugeHeight += (labelHeights.Length - 1) * 5;
            }

            return new Size(gaugeWidth, gaugeHeight);
        }

        /// <summary>
        /// Fills the label arrays of NextFrame.ScaleFrame with the text, measured size, placement
        /// offsets and pixel position of each label. FormatLabel may change the text and AlignLabel
        /// the size and offsets.
        /// </summary>
        private void PrepareLabels()
        {
            LinearGraphScaleFrame frame = this.NextFrame.ScaleFrame;
            LinearGraphScaler scaler = this.Scaler;

            double interval = this.Interval;
            var labelinterval = LabelInterval;
			var minorTickcount = this.MinorTickCount;
			

            if (double.IsNaN(interval))
                interval = (ActualMaximumValue - this.ActualMinimumValue) / 10.0;

            if (double.IsNaN(labelinterval))
                labelinterval = interval;

            if (labelinterval == 0)
                labelinterval = ActualMaximumValue - ActualMinimumValue;

            // Each entry pairs the data value used for the text with its pixel position from the
            // scaler.
            var values = new List<Tuple<double, double>>();
            if (labelinterval > 0)
            {
                var labelpostinitial = LabelsPostInitial;
                var labelpreterminal = LabelsPreTerminal;
                double currentValuePosition = labelpostinitial + this.ActualMinimumValue;
                double stopValuePosition = this.ActualMaximumValue - labelpreterminal;
                double epsilon = Math.Abs(stopValuePosition - currentValuePosition) / 100000.0;

                if (labelinterval >= epsilon)
                    for (double position = currentValuePosition; position <= stopValuePosition || ValueCloseEnough(position, stopValuePosition, labelinterval); position += labelinterval)
                        values.Add(new Tuple<double, double>(position, scaler.Scale(position)));
            }

            var labelText = new string[values.Count];
			// All label arrays are reallocated together only when the label count changes;
			// otherwise they are overwritten in place below.
			if (frame.Labels.Length != values.Count)
			{
				frame.LabelValues = new double[values.Count];
				frame.Labels = labelText;
				frame.LabelWidths = new double[values.Count];
				frame.LabelHeights = new double[values.Count];
				frame.LabelXOffsets = new double[values.Count];
				frame.LabelYOffsets = new double[values.Count];
			}

			frame.LabelExtent = LabelExtent;

            // One event args object of each kind is reused for every label, with only the
            // per-label fields reset in the loop.
            var formatEventArgs = new FormatLinearGraphLabelEventArgs();
            formatEventArgs.ActualMinimumValue = this.ActualMinimumValue;
            formatEventArgs.ActualMaximumValue = this.ActualMaximumValue;

            var alignEventArgs = new AlignLinearGraphLabelEventArgs();
            alignEventArgs.ActualMinimumValue = this.ActualMinimumValue;
            alignEventArgs.ActualMaximumValue = this.ActualMaximumValue;

            for (int i = 0; i < values.Count; i++)
            {
                double val = values[i].Item1;
                string label;

                if (!string.IsNullOrEmpty(this.LabelFormat))
                {
                    label = string.Format(this.LabelFormat, val);
                }
                else
                {
                    val = Math.Round(val * 100) / 100;
                    label = val.ToString();
                }

                formatEventArgs.Value = val;
                alignEventArgs.Value = val;

                formatEventArgs.Label = label;
                if (this.FormatLabel != null)
                    this.FormatLabel(this, formatEventArgs);

                label = formatEventArgs.Label;

                alignEventArgs.Label = label;
                var labelTextBlock = new TextBlock() { Text = label };
                var labelBlockSize = this.View.GetLabelSize(labelTextBlock, new Size());
                alignEventArgs.Width = labelBlockSize.Width;
                alignEventArgs.Height = labelBlockSize.Height;

                if (this.Orientation == LinearScaleOrientation.Horizontal)
                {
                    // Default horizontal placement centers the label on its anchor and puts it
                    // above: a 30x14 label gets offsets (-15, -14).
                    alignEventArgs.OffsetX = -1 * (labelBlockSize.Width / 2);
                    alignEventArgs.OffsetY = -1 * (labelBlockSize.Height);
                }
                else
                {
                    // Default vertical placement puts the label left of its anchor, centered
                    // vertically: 30x14 gives (-30, -7).
                    alignEventArgs.OffsetX = -1 * (labelBlockSize.Width);
                    alignEventArgs.OffsetY = -1 * (labelBlockSize.Height / 2);
                }

                if (this.AlignLabel != null)
                    this.AlignLabel(this, alignEventArgs);

                // Handler-adjusted sizes are what RefreshViewport uses to size the label strip.
                frame.LabelWidths[i] = alignEventArgs.Width;
                frame.LabelHeights[i] = alignEventArgs.Height;

                frame.LabelXOffsets[i] = alignEventArgs.OffsetX;
                frame.LabelYOffsets[i] = alignEventArgs.OffsetY;

                frame.Labels[i] = label;
                // LabelValues holds pixel positions, not data values; RenderLabels places labels
                // by them.
                frame.LabelValues[i] = values[i].Item2;
            }
        }

        /// <summary>
        /// Tolerance is one ten-thousandth of the interval, so with interval 10 a position of
        /// 100.0005 still counts as the stop at 100. A NaN interval uses 1e-5 instead.
        /// </summary>
        private bool ValueCloseEnough(double val1, double val2, double interval)
        {
            double epsilon = interval / 10000.0;
            if (double.IsNaN(epsilon))
                epsilon = 1E-05;
            if (Math.Abs(val1 - val2) < epsilon)
                return true;
            return false;
        }

        /// <summary>
        /// Copies backing appearance and extents into NextFrame; the geometry is built at render
        /// time from BackingViewport.
        /// </summary>
        private void PrepareBacking()
        {
            LinearGraphBackingFrame frame = this.NextFrame.BackingFrame;

            frame.Brush = this.BackingBrush;
            frame.Outline = this.BackingOutline;
            frame.StrokeThickness = this.BackingStrokeThickness;
            frame.InnerExtent = this.BackingInnerExtent;
            frame.OuterExtent = this.BackingOuterExtent;
        }

        /// <summary>
        /// Fills NextFrame.NeedleFrame with the target marker: appearance and extents always, the
        /// position only when TargetValue is a number. With NaN the positions keep earlier values,
        /// and RenderTargetValue hides the path.
        /// </summary>
        private void PrepareTargetValue()
        {
            LinearGraphRectFrame frame = this.NextFrame.NeedleFrame;
            LinearGraphScaler scaler = this.Scaler;

            frame.StartInnerExtent = this.TargetValueInnerExtent;
            frame.EndInnerExtent = this.TargetValueInnerExtent;
            frame.StartOuterExtent = this.TargetValueOuterExtent;
            frame.EndOuterExtent = this.TargetValueOuterExtent;
            frame.Brush = this.TargetValueBrush;
            frame.Outline = this.TargetValueOutline;
            frame.StrokeThickness = this.TargetValueStrokeThickness;

            if (double.IsNaN(this.TargetValue))
                return;

            // Breadth is in pixels around the scaled position: breadth 3 at pixel 150 spans 148.5
            // to 151.5.
            double position = scaler.Scale(this.TargetValue);
            double breadth = (double)(this.TargetValueBreadth / 2);

            frame.StartValue = position - breadth;
            frame.EndValue = position + breadth;
        }

        /// <summary>
        /// Builds the value bar from the actual minimum to Value in pixels and stores it as
        /// ActualValue on the frame. The scale frame must be a BulletGraphScaleFrame for the cast
        /// to succeed.
        /// </summary>
        private void PrepareValue()
        {
            BulletGraphScaleFrame frame = (BulletGraphScaleFrame)this.NextFrame.ScaleFrame;
            LinearGraphScaler scaler = this.Scaler;

            // With no value the frame keeps the bar it held before; RenderValue hides the path in
            // that case.
            if (double.IsNaN(this.Value))
                return;

            double startValue = this.ActualMinimumValue;
            if (double.IsNaN(startValue))
                startValue = this.ActualMinimumValue;

            double endValue = this.Value;

            var valueFrame = new LinearGraphRectFrame();
            valueFrame.Brush = this.ValueBrush;
            valueFrame.Outline = this.ValueOutline;
            valueFrame.StrokeThickness = this.ValueStrokeThickness;

            valueFrame.StartValue = scaler.Scale(startValue);
            valueFrame.EndValue = scaler.Scale(endValue);

            valueFrame.StartInnerExtent = this.ValueInnerExtent;
            valueFrame.EndInnerExtent = this.ValueInnerExtent;
            valueFrame.StartOuterExtent = this.ValueOuterExtent;
            valueFrame.EndOuterExtent = this.ValueOuterExtent;

            frame.ActualValue = valueFrame;
        }

        /// <summary>
        /// Draws a straight line per major and minor tick from the frame's pixel positions,
        /// recycling paths through the Ticks pool for both kinds.
        /// </summary>
        private void RenderTicks(LinearGraphFrame frame)
        {
            var viewport = this.ScaleViewport;

            LinearGraphScaleFrame scaleFrame = frame.ScaleFrame;
            StackPool<Path> ticksCollection = this.Ticks;

            double[] ticks = scaleFrame.Ticks;
            double tickStartExtent = scaleFrame.TickStartExtent;
            double tickEndExtent = scaleFrame.TickEndExtent;
            Brush tickBrush = scaleFrame.TickBrush;
            double tickStrokeThickness = scaleFrame.TickStrokeThickness;

            StackPool<Path> minorTicksCollection = this.MinorTicks;
            double[] minorTicks = scaleFrame.MinorTicks;
            double minorTickStartExtent = scaleFrame.MinorTickStartExtent;
            double minorTickEndExtent = scaleFrame.MinorTickEndExtent;
            Brush minorTickBrush = scaleFrame.MinorTickBrush;
            double minorTickStrokeThickness = scaleFrame.MinorTickStrokeThickness;

            ticksCollection.DeferDisactivate = true;

            for (int i = 0; i < this._displayedTicks.Count; i++)
                ticksCollection.Push(this._displayedTicks[i]);
            this._displayedTicks.Clear();

            // The variable named viewportBreadth holds the viewport length along the scale.
            double scaleBreadth = this.ScaleBreadth();
            double viewportBreadth = this.ViewportLength();

            for (int i = 0; i < ticks.Length; i++)
            {
                double x1, y1, x2, y2;

                if (this.Orientation == LinearScaleOrientation.Vertical)
                {
                    x1 = viewport.Left + scaleBreadth * tickStartExtent;
                    // Vertical positions are measured up from the bottom, so the pixel position is
                    // subtracted from the viewport height.
                    y1 = viewportBreadth - ticks[i];

                    x2 = viewport.Left + scaleBreadth * tickEndExtent;
                    y2 = y1;
                }
                else
                {
                    x1 = viewport.Left + ticks[i];
                    // Horizontal extents count up from the bottom of the scale area: with breadth
                    // 84 and extents 0.06 to 0.2, the tick runs from y 78.96 to y 67.2.
                    y1 = scaleBreadth * (1 - tickStartExtent);

                    x2 = x1;
                    y2 = scaleBreadth * (1 - tickEndExtent);
                }

                Path path = ticksCollection.Pop();
                var tickGeometry = new PathGeometry();
                var tickFigure = new PathFigure();
                tickFigure.StartPoint = new Point(x1, y1);
                tickFigure.Segments.Add(new LineSegment() { Point = new Point(x2, y2) });
                tickGeometry.Figures.Add(tickFigure);
                path.Data = tickGeometry;
                path.Stroke = tickBrush;
                path.StrokeThickness = tickStrokeThickness;
                this._displayedTicks.Add(path);
            }

            for (int i = 0; i < minorTicks.Length; i++)
            {
                double x1, y1, x2, y2;

                if (this.Orientation == LinearScaleOrientation.Vertical)
                {
                    x1 = viewport.Left + scaleBreadth * minorTickStartExtent;
                    y1 = viewportBreadth - minorTicks[i];

                    x2 = viewport.Left + scaleBreadth * minorTickEndExtent;
                    y2 = y1;
                }
                else
                {
                    // ScaleViewport.Left is 0 for a horizontal scale, as set by RefreshViewport,
                    // so this gives the same x as the major tick form.
                    x1 = minorTicks[i];
                    y1 = scaleBreadth * (1 - minorTickStartExtent);

                    x2 = x1;
                    y2 = scaleBreadth * (1 - minorTickEndExtent);
                }

                // Minor ticks are popped from the same pool as major ticks and tracked in the same
                // displayed list.
                Path path = ticksCollection.Pop();
                var tickGeometry = new PathGeometry();
                var tickFigure = new PathFigure();
                tickFigure.StartPoint = new Point(x1, y1);
                tickFigure.Segments.Add(new LineSegment() { Point = new Point(x2, y2) });
                tickGeometry.Figures.Add(tickFigure);
                path.Data = tickGeometry;
                path.Stroke = minorTickBrush;
                path.StrokeThickness = minorTickStrokeThickness;
                this._displayedTicks.Add(path);
            }

            ticksCollection.DeferDisactivate = false;
        }

        /// <summary>
        /// Places each prepared label at an anchor on the scale area, shifted by its stored
        /// offsets, and sets its text brush.
        /// </summary>
        private void RenderLabels(LinearGraphFrame frame)
        {
            var viewport = this.ScaleViewport;

            var scaleFrame = frame.ScaleFrame;
            var values = scaleFrame.LabelValues;
            var labels = scaleFrame.Labels;
            var xoffsets = scaleFrame.LabelXOffsets;
            var yoffsets = scaleFrame.LabelYOffsets;
            var widths = scaleFrame.LabelWidths;
            var heights = scaleFrame.LabelHeights;
            var labelExtent = scaleFrame.LabelExtent;
            var labelsCollection = this.Labels;
            labelsCollection.DeferDisactivate = true;

            for (int i = 0; i < this._displayedLabels.Count; i++)
                labelsCollection.Push(this._displayedLabels[i]);
            this._displayedLabels.Clear();

            var fontBrush = scaleFrame.FontBrush;

            var viewportBreadth = this.ViewportBreadth();
            var viewportLength = this.ViewportLength();
            for (int i = 0; i < labels.Length; i++)
            {
                double left = 0;
                double top = 0;

                if (this.Orientation == LinearScaleOrientation.Vertical)
                {
                    // Vertical anchors sit at the left of the scale area plus LabelExtent of the
                    // viewport width, at the flipped pixel position. With the default offsets, the
                    // label lies in the strip left of the scale.
                    left = viewport.Left + viewportBreadth * labelExtent;
                    top = viewport.Top + viewportLength - values[i];
                }
                else
                {
                    left = viewport.Left + values[i];
                    // Horizontal anchors sit at the pixel position and LabelExtent up from the
                    // bottom of the viewport. With Viewport height 100 and extent 0, a 14 pixel
                    // label's top lands at 86, inside the strip below an 84 pixel scale area.
                    top = viewport.Top + viewportBreadth * (1 - labelExtent);
                }

                var block = labelsCollection.Pop();
                block.Text = labels[i];
                this.View.SetTextBrush(block, fontBrush);

                var width = widths[i];
                var height = heights[i];
                var offsetX = xoffsets[i];
                var offsetY = yoffsets[i];

                this.View.PositionLabel(block, left + offsetX, top + offsetY);

                this._displayedLabels.Add(block);
            }

            labelsCollection.DeferDisactivate = false;
        }

        /// <summary>
        /// Draws the scale path, one path per range band in frame order, and the scale background,
        /// all from geometry the frames build for the scale start point, breadth and length.
        /// </summary>
        private void RenderScale(LinearGraphFrame frame)
        {
            var scaleFrame = frame.ScaleFrame;
            var rangesCollection = this.RangeShapes;
            rangesCollection.DeferDisactivate = true;

            for (int i = 0; i < this._displayedRanges.Count; i++)
                rangesCollection.Push(this._displayedRanges[i]);
            this._displayedRanges.Clear();

            double scaleBreadth = this.ScaleBreadth();
            double viewportBreadth = this.ViewportLength();

            var startPoint = this.ScaleStartPoint();

            this.View.GetScalePath().Data = scaleFrame.GetPathGeometry(startPoint, scaleBreadth, viewportBreadth, this.Orientation);

            for (int i = 0; i < scaleFrame.Ranges.Count; i++)
            {
                LinearGraphRectFrame rangeFrame = scaleFrame.Ranges[i];
                Path path = rangesCollection.Pop();
                path.Data = rangeFrame.GetPathGeometry(startPoint, scaleBreadth, viewportBreadth, this.Orientation);
                path.Fill = rangeFrame.Brush;
                path.Stroke = rangeFrame.Outline;
                path.StrokeThickness = rangeFrame.StrokeThickness;
                this._displayedRanges.Add(path);
            }

            // The view orders the range paths; the displayed list keeps frame order for tooltip
            // hit tests.
            this.View.SetRangeRenderOrder(this._displayedRanges);

            rangesCollection.DeferDisactivate = false;

            var bkPath = this.View.GetScaleBackgroundPath();
            bkPath.Data = scaleFrame.ScaleBackgroundFrame.GetPathGeometry(startPoint, scaleBreadth, viewportBreadth, this.Orientation);
            bkPath.Fill = scaleFrame.ScaleBackgroundFrame.Brush;
            bkPath.Stroke = scaleFrame.ScaleBackgroundFrame.Outline;
            bkPath.StrokeThickness = scaleFrame.ScaleBackgroundFrame.StrokeThickness;
        }

        /// <summary>
        /// Draws the backing over BackingViewport, passing its breadth and its length along the
        /// orientation.
        /// </summary>
        private void RenderBacking(LinearGraphFrame frame)
        {
            var viewport = this.BackingViewport;

            var path = this.View.GetBackingPath();
            LinearGraphBackingFrame backingFrame = frame.BackingFrame;
            var validateSize = this.Orientation == LinearScaleOrientation.Horizontal ? viewport.Height : viewport.Width;
            var gradientLength = this.Orientation == LinearScaleOrientation.Horizontal ? viewport.Width : viewport.Height;
            var geometry = backingFrame.GetPathGeometry(validateSize, gradientLength, this.Orientation);

            path.Data = geometry;
            path.Fill = backingFrame.Brush;
            path.Stroke = backingFrame.Outline;
            path.StrokeThickness = backingFrame.StrokeThickness;
        }

        private void RenderTargetValue(LinearGraphFrame frame)
        {
            var path = this.View.GetTargetValuePath();
            // The marker is hidden when the target is NaN or outside the actual bounds; targets
            // exactly at a bound are drawn. Visibility reads the live property while the geometry
            // comes from the frame being drawn.
            if (double.IsNaN(this.TargetValue) || this.TargetValue < this.ActualMinimumValue || this.TargetValue > this.ActualMaximumValue)
            {
                path.Data = null;
                return;
            }

            LinearGraphRectFrame targetValueFrame = frame.NeedleFrame;

            double scaleBreadth = this.ScaleBreadth();
            double valueBreadth = this.ViewportLength();

            var startPoint = this.ScaleStartPoint();
            var geometry = targetValueFrame.GetPathGeometry(startPoint, scaleBreadth, valueBreadth, this.Orientation);

            path.Data = geometry;
            path.Fill = targetValueFrame.Brush;
            path.Stroke = targetValueFrame.Outline;
            path.StrokeThickness = targetValueFrame.StrokeThickness;
        }

        private void RenderValue(LinearGraphFrame frame)
        {
            var path = this.View.GetValuePath();
            double value = this.Value;

            // The bar is hidden when the value is NaN, above the maximum, or at or below the
            // minimum; a value equal to the minimum draws nothing.
            if (value <= this.ActualMinimumValue || value > this.ActualMaximumValue || double.IsNaN(value))
            {
                path.Data = null;
                return;
            }

            BulletGraphScaleFrame scaleFrame = (BulletGraphScaleFrame)frame.ScaleFrame;

            double scaleBreadth = this.ScaleBreadth();
            double valueBreadth = this.ViewportLength();

            var startPoint = this.ScaleStartPoint();

            LinearGraphRectFrame valueFrame = scaleFrame.ActualValue;
            var geometry = valueFrame.GetPathGeometry(startPoint, scaleBreadth, valueBreadth, this.Orientation);

            path.Data = geometry;
            path.Fill = valueFrame.Brush;
            path.Stroke = valueFrame.Outline;
            path.StrokeThickness = valueFrame.StrokeThickness;
        }

        /// <summary>
        /// Any viewport change forces a full prepare and render on the next scheduled arrange.
        /// </summary>
        private void OnViewportChanged(Rect oldViewport, Rect newViewport)
        {
            this.IsDirty = true;
            this.View.ScheduleArrange();
        }

        private void OnLabelsViewportChanged(Rect oldViewport, Rect newViewport)
        {
            this.IsDirty = true;
            this.View.ScheduleArrange();
        }

        /// <summary>
        /// Cross-axis size for scale shapes: the scale area, or the whole Viewport when
        /// MergeViewPorts is set.
        /// </summary>
        private double ScaleBreadth()
        {
            if (this.Orientation == LinearScaleOrientation.Horizontal)
                return this.MergeViewPorts ? this.Viewport.Height : this.ScaleViewport.Height;
            return this.MergeViewPorts ? this.Viewport.Width : this.ScaleViewport.Width;
        }

        /// <summary>
        /// Scale length in pixels: 300 wide with extents 0.05 and 0.95 gives 270.
        /// </summary>
        private double ScaleLength()
        {
            if (this.Orientation == LinearScaleOrientation.Horizontal)
                return this.Viewport.Width * (this.ScaleEndExtent - this.ScaleStartExtent);
            return this.Viewport.Height * (this.ScaleEndExtent - this.ScaleStartExtent);
        }

        /// <summary>
        /// Viewport size across the scale.
        /// </summary>
        private double ViewportBreadth()
        {
            if (this.Orientation == LinearScaleOrientation.Horizontal)
                return this.Viewport.Height;
            return this.Viewport.Width;
        }

        /// <summary>
        /// Viewport size along the scale.
        /// </summary>
        private double ViewportLength()
        {
            if (this.Orientation == LinearScaleOrientation.Horizontal)
                return this.Viewport.Width;
            return this.Viewport.Height;
        }

        /// <summary>
        /// Pixel offset in Viewport where the scaler's range begins. Inversion mirrors the margins:
        /// width 300 with extents 0.05 and 0.9 starts at 15 normally and at 30 when inverted.
        /// </summary>
        private double ScaleStart()
        {
            double start = this.ScaleStartExtent;
            if (this.Orientation == LinearScaleOrientation.Horizontal)
            {
                if ( this.IsScaleInverted )
                {
                    start = 1 - this.ScaleEndExtent;
                }

                return this.Viewport.Left + this.Viewport.Width * start;
            }

            if ( this.IsScaleInverted )
            {
                start = 1 - this.ScaleEndExtent;
            }
            return this.Viewport.Top + this.Viewport.Height * start;
        }

        /// <summary>
        /// Origin handed to frame geometry, measured in ScaleViewport rather than Viewport.
        /// </summary>
        private Point ScaleStartPoint()
        {
            double left = this.ScaleViewport.Left;
            if (MergeViewPorts)
                left = 0;

            double start = ScaleStartExtent;

            if (this.Orientation == LinearScaleOrientation.Horizontal)
            {
                if ( this.IsScaleInverted )
                {
                    start = 1 - this.ScaleEndExtent;
                }
                return new Point(left + this.ScaleViewport.Width * start, this.ScaleViewport.Top);
            }
            else
            {
                // The vertical test is the opposite of ScaleStart's, because vertical values grow
                // upward. A normal vertical scale uses 1 - ScaleEndExtent, so with height 300 and
                // end 0.95 the point sits 15 pixels below the top.
                if ( this.IsScaleInverted == false )
                {
                    start = 1 - this.ScaleEndExtent;
                }

                return new Point(left, this.ScaleViewport.Top + this.ScaleViewport.Height * start);
            }
        }

        #region OnPropertyChanged
        
        /// <summary>
        /// override this method to perform additional control specific functionality
        /// </summary>
        /// <param name="e">the event args including info on any changed properties</param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // A font size change alters label and title text sizes, so everything is prepared
            // again.
            if (e.Property == Control.FontSizeProperty)
            {
                this.IsDirty = true;
                this.View.ScheduleArrange();
            }
        }

        /// <summary>
        /// Handles every change raised by the dependency properties, TransitionProgress and the
        /// pixel ratio properties. The first switch forwards appearance changes to the view; the
        /// second decides the redraw work on its own, so a brush change runs a case in both.
        /// </summary>
        private void OnPropertyChanged(string propertyName, object oldValue, object newValue)
        {
            switch (propertyName)
            {
                case ValueBrushPropertyName:
                case TargetValueBrushPropertyName:
                case TargetValueOutlinePropertyName:
                case BackingBrushPropertyName:
                case BackingOutlinePropertyName:
                case ValueOutlinePropertyName:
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
            }

            switch (propertyName)
            {
                case LabelFormatPropertyName:
                case LabelFormatSpecifiersPropertyName:
                    // The formatter is rebuilt from the current pair of values, whichever of the
                    // two changed.
                    if (this.LabelFormat != null)
                    {
                        this.BindingFormatter = new BindingFormatter();
                        this.BindingFormatter.FormatString = this.LabelFormat;
                        this.BindingFormatter.FormatSpecifiers = this.LabelFormatSpecifiers;
                    }
                    else
                        this.BindingFormatter = null;
                    this.IsDirty = true;
                    this.View.ScheduleArrange();
                    break;
                case TransitionDurationPropertyName:
                    // Only the animator's duration changes; no new frame is prepared.
                    this.Animator.IntervalMilliseconds = this.TransitionDuration;
                    this.View.ScheduleArrange();
                    break;
                case TransitionProgressPropertyName:
                    // At the end of a transition the animator stops, the reached target becomes
                    // PreviousFrame, and the old previous object is refilled as NextFrame from
                    // current properties and drawn. RefreshViewport and the scaler are not redone
                    // here.
                    if (this.TransitionProgress >= 1)
                    {
                        this.Animator.Stop();

                        BulletGraphFrame t = this.NextFrame;
                        this.NextFrame = this.PreviousFrame;
                        this.PreviousFrame = t;

                        this.PrepareLabels();

                        this.PrepareTargetValue();
                        this.PrepareValue();
                        this.PrepareScale();
                        this.PrepareBacking();

                        this.RenderTitles(this.NextFrame);
                        this.RenderBacking(this.NextFrame);
                        this.RenderScale(this.NextFrame);
                        this.RenderTargetValue(this.NextFrame);
                        this.RenderValue(this.NextFrame);
                        this.RenderTicks(this.NextFrame);
                        this.RenderLabels(this.NextFrame);
                    }

                    // Every progress value, the final one included, redraws the blend of
                    // PreviousFrame and NextFrame, with titles, ticks and labels.
                    this.CurrentFrame.Interpolate(this.TransitionProgress, this.PreviousFrame, this.NextFrame);
                    this.RenderTitles(this.CurrentFrame);
                    this.RenderBacking(this.CurrentFrame);
                    this.RenderScale(this.CurrentFrame);
                    this.RenderTargetValue(this.CurrentFrame);
                    this.RenderValue(this.CurrentFrame);
                    this.RenderTicks(this.CurrentFrame);
                    this.RenderLabels(this.CurrentFrame);
                    this.View.ArrangeComplete();
                    break;
                case ValuePropertyName:
                case ValueInnerExtentPropertyName:
                case ValueOuterExtentPropertyName:
                case ValueBrushPropertyName:
                case ValueOutlinePropertyName:
                case ValueStrokeThicknessPropertyName:
                case FontBrushPropertyName:
				case TitlesPositionPropertyName:
				case TitlePropertyName:
				case SubtitlePropertyName:
				case TitlesHorizontalRatioPropertyName:
				case TitleStylePropertyName:
				case SubtitleStylePropertyName:
                case TargetValueBrushPropertyName:
                case TargetValueOutlinePropertyName:
                case TargetValueStrokeThicknessPropertyName:
                case TargetValueBreadthPropertyName:
                case TargetValueInnerExtentPropertyName:
                case TargetValueOuterExtentPropertyName:
                case BackingBrushPropertyName:
                case BackingOutlinePropertyName:
                case TickBrushPropertyName:
                case MinorTickBrushPropertyName:
                case RangeBrushesPropertyName:
                case RangeOutlinesPropertyName:
                case MergeViewPortsPropertyName:
                case TargetValuePropertyName:
                case TargetValueNamePropertyName:
                case RangeInnerExtentPropertyName:
                case RangeOuterExtentPropertyName:
                case BackingStrokeThicknessPropertyName:
                case BackingInnerExtentPropertyName:
                case BackingOuterExtentPropertyName:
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
                case ScaleBackgroundBrushName:
                case ScaleBackgroundOutlineName:
                case ScaleBackgroundThicknessName:
                    // These changes need a full prepare and render on the next arrange.
                    this.IsDirty = true;
                    this.View.ScheduleArrange();
                    break;
                case RangesPropertyName:
                    LinearGraphRangeCollection oldCollection = (LinearGraphRangeCollection)oldValue;
                    LinearGraphRangeCollection newCollection = (LinearGraphRangeCollection)newValue;
                    // The collection-change handler moves from the old collection to the new one,
                    // so edits to Ranges keep marking the graph dirty.
                    if (oldCollection != null)
                        ((INotifyCollectionChanged)oldCollection).CollectionChanged -= new NotifyCollectionChangedEventHandler(Ranges_CollectionChanged);
                    if (newCollection != null)
                        ((INotifyCollectionChanged)newCollection).CollectionChanged += new NotifyCollectionChangedEventHandler(Ranges_CollectionChanged);


                    this.IsDirty = true;
                    this.View.ScheduleArrange();
                    break;
                case OrientationPropertyName:
                case IsScaleInvertedPropertyName:
                case MinimumValuePropertyName:
                case MaximumValuePropertyName:
                case ScaleEndExtentPropertyName:
                case ScaleStartExtentPropertyName:
                    // The bounds are ordered, so MinimumValue 100 with MaximumValue 0 gives actual
                    // bounds 0..100, drawn as a normal scale.
                    this.ActualMinimumValue = Math.Min(this.MinimumValue, this.MaximumValue);
                    this.ActualMaximumValue = Math.Max(this.MinimumValue, this.MaximumValue);

                    var scaleStart = this.ScaleStart();
                    // The scaler is rebuilt at once, so it matches the new bounds and extents even
                    // before the next arrange.
                    this.Scaler = new LinearGraphScaler(this.ActualMinimumValue, this.ActualMaximumValue, scaleStart, scaleStart + this.ScaleLength(), this.IsScaleInverted);

                    this.IsDirty = true;
                    this.View.ScheduleArrange();
                    break;
                case PixelScalingRatioPropertyName:
                    // if the new ratio is invalid then just use the default ratio
                    if (double.IsNaN(DeviceUtils.ClampPixelScalingRatio(this.PixelScalingRatio)))
                    {
                        // A ratio that the clamp turns into NaN falls back to 1.
                        this.ActualPixelScalingRatio = 1;
                        break;
                    }

                    // Otherwise the clamped ratio is used; its change then reaches the view
                    // through the case below.
                    this.ActualPixelScalingRatio = DeviceUtils.ClampPixelScalingRatio(this.PixelScalingRatio);
                    break;
                case ActualPixelScalingRatioPropertyName:
                    this.View.PixelScalingRatioChanged();
                    break;
            }
        }

        /// <summary>
        /// Keeps range subscriptions in step with the collection: removed ranges are detached,
        /// added ones attached, and any change redraws.
        /// </summary>
        [Weak]
        private void Ranges_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (XamLinearGraphRange range in e.OldItems)
                    range.PropertyChanged -= new PropertyChangedEventHandler(this.Range_PropertyChanged);
            }

            if (e.NewItems != null)
            {
                foreach (XamLinearGraphRange range in e.NewItems)
                    range.PropertyChanged += new PropertyChangedEventHandler(this.Range_PropertyChanged);
            }

            this.IsDirty = true;
            this.View.ScheduleArrange();
        }

        /// <summary>
        /// Any property change on a subscribed range triggers a full prepare and render.
        /// </summary>
        [Weak]
        private void Range_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.IsDirty = true;
            this.View.ScheduleArrange();
        }

        /// <summary>
        /// Set by every change that needs the frames prepared again; ArrangeGauge reads and clears
        /// it.
        /// </summary>
        protected bool IsDirty { get; set; }

		#endregion OnPropertyChanged
		
		/// <summary>
		/// Forces a full prepare and render on the next scheduled arrange.
		/// </summary>
		[DontObfuscate]
        internal void Refresh()
        {
            this.IsDirty = true;
            this.View.ScheduleArrange();
        }
		#endregion //Private Methods

		#endregion //Methods
    }
}
