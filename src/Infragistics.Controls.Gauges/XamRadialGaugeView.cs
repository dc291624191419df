/*
 * Builds the WPF visual tree for a radial gauge and hands its elements to the gauge's layout code.
 * Scale, needle, backing, underlay and overlay are single Path objects created once. Labels, tick
 * paths and range paths are created, shown, hidden and removed on demand inside three child
 * canvases. Nothing is displayed until OnTemplateProvided finds a RootCanvas in the template and
 * adds everything to it in a fixed stacking order; Ready reports whether that has happened.
 * ExportViewShapes later reads the same elements back into visual data objects.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Shapes;
using Infragistics.Controls.Gauges.VisualData;


namespace Infragistics.Controls.Gauges
{
    public class XamRadialGaugeView
    {
        #region Members



        /// <summary>
        /// Holds the scale labels made by LabelCreate, which ExportViewShapes reads back.
        /// </summary>
        private Canvas LabelCanvas { get; set; }

        /// <summary>
        /// Holds the range paths; SetRangeRenderOrder sets their order within it.
        /// </summary>
        private Canvas RangeCanvas { get; set; }

        /// <summary>
        /// Holds the paths made by PathCreate, which ExportViewShapes exports as tickmarks.
        /// </summary>
        private Canvas PathCanvas { get; set; }

        private Path _needlePath = new Path();
        private Path _scalePath = new Path();
        private Path _backingPath = new Path();
        private Path _overlayPath = new Path();
        private Path _underlayPath = new Path();
        /// <summary>
        /// Invisible, non-hit-testable text that GetLabelSize uses to measure labels that have no
        /// parent.
        /// </summary>
        private TextBlock _hiddenText = new TextBlock
        {
            IsHitTestVisible = false,
            Opacity = 0
        };
        #endregion

        #region Constructor
        /// <summary>
        /// The three canvases are created here but stay out of the tree until OnTemplateProvided
        /// adds them to RootCanvas.
        /// </summary>
        public XamRadialGaugeView(XamRadialGauge gauge)
        {
            this.LabelCanvas = new Canvas();
            this.PathCanvas = new Canvas();
            this.RangeCanvas = new Canvas();

            Gauge = gauge;


        }
        #endregion

        #region Properties
        protected XamRadialGauge Gauge { get; set; }
        #endregion

        #region Methods

        public void OnAttachedToUI()
        {
        }

        public void OnDetachedFromUI()
        {
        }

        /// <summary>
        /// Activating and deactivating only toggle Visibility. A collapsed label stays in
        /// LabelCanvas until LabelDestroy removes it.
        /// </summary>
        public void LabelActivate(TextBlock tb)
        {
            tb.Visibility = Visibility.Visible;   
        }

        public void LabelDeactivate(TextBlock tb)
        {
            tb.Visibility = Visibility.Collapsed;
        }

        public void LabelDestroy(TextBlock tb)
        { 
            this.LabelCanvas.Children.Remove(tb);
        }

        /// <summary>
        /// A new label joins LabelCanvas at once, so it is displayed and exported from then on.
        /// </summary>
        public TextBlock LabelCreate()
        {
            TextBlock tb = new TextBlock();
            this.LabelCanvas.Children.Add(tb);
            return tb;            
        }

        public void PathActivate(Path p)
        {
            p.Visibility = Visibility.Visible;
        }

        public void PathDeactivate(Path p)
        {
            p.Visibility = Visibility.Collapsed;
        }

        public void PathDestroy(Path p)
        {
            this.PathCanvas.Children.Remove(p);
        }

        public Path PathCreate()
        {
            Path path = new Path();
            this.PathCanvas.Children.Add(path);
            return path;
        }

        public void RangePathActivate(Path p)
        {
            p.Visibility = Visibility.Visible;
        }

        public void RangePathDeactivate(Path p)
        {
            p.Visibility = Visibility.Collapsed;
        }

        public void RangePathDestroy(Path p)
        {
            this.RangeCanvas.Children.Remove(p);
        }

        public Path RangePathCreate()
        {
            Path path = new Path();
            this.RangeCanvas.Children.Add(path);
            return path;
        }


        internal Canvas RootCanvas { get; set; }
        /// <summary>
        /// Each element is detached before being added because a WPF element can sit in only one
        /// panel's Children at a time. This lets a re-applied template reuse the same objects. If
        /// no RootCanvas is found, nothing is attached and Ready stays false.
        /// </summary>
        public virtual void OnTemplateProvided(Func<string, DependencyObject> getTemplateChild)
        {
            this.RootCanvas = getTemplateChild("RootCanvas") as Canvas;
            if (this.RootCanvas != null)
            {
                this._hiddenText.Detach();
                this._backingPath.Detach();
                this._scalePath.Detach();
                this._underlayPath.Detach();
                this.RangeCanvas.Detach();
                this._needlePath.Detach();
                this._overlayPath.Detach();
                this.PathCanvas.Detach();
                this.LabelCanvas.Detach();

                // The add order sets the stacking, bottom to top: hidden text, backing, scale,
                // ranges, tick paths, labels, underlay, needle, overlay.
                this.RootCanvas.Children.Add(this._hiddenText);
                this.RootCanvas.Children.Add(this._backingPath);
                this.RootCanvas.Children.Add(this._scalePath);
                this.RootCanvas.Children.Add(this.RangeCanvas);
                this.RootCanvas.Children.Add(this.PathCanvas);
                this.RootCanvas.Children.Add(this.LabelCanvas);
                this.RootCanvas.Children.Add(this._underlayPath);
                this.RootCanvas.Children.Add(this._needlePath);

                this.RootCanvas.Children.Add(this._overlayPath);
                // Rounded joins apply to whatever needle geometry is assigned later.
                this._needlePath.StrokeLineJoin = PenLineJoin.Round;
            }
        }



        // methods for interacting with the the framework about rendering 


        public bool Ready()
        {
            return this.RootCanvas != null;
        }
        public Path GetNeedlePath()
        {
            return this._needlePath;
        }

        public Path GetScalePath()
        {
            return this._scalePath;
        }

        /// <summary>
        /// Measures with unbounded space, so DesiredSize is the text's natural size. A label with
        /// no parent is measured through _hiddenText after its Text is copied; only Text carries
        /// over, not its font settings.
        /// </summary>
        public Size GetLabelSize(TextBlock tb)
        {
            if (tb.Parent == null)
            {
                _hiddenText.Text = tb.Text;
                tb = _hiddenText;
            }
            // Forces a fresh measure pass rather than reusing an earlier result.
            tb.InvalidateMeasure();
            tb.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
            return tb.DesiredSize;
        }


        public void OnInit()
        {
        }

        public void ScheduleArrange()
        {
            // ArrangeGauge is queued on the gauge's dispatcher rather than run inline, so it runs
            // after the current call returns. Each call queues another run.
            Gauge.Dispatcher.BeginInvoke(new Action(Gauge.ArrangeGauge));
        }

        internal void PositionLabel(TextBlock tb, double x, double y)
        {
            // Sets the label's top-left corner within LabelCanvas; ExportViewShapes reads these
            // same values back.
            Canvas.SetLeft(tb, x);
            Canvas.SetTop(tb, y);
                
        }

        public void ArrangeComplete()
        {

        }


        public void SetRangeRenderOrder(List<Path> ranges)
        {
            // Z-index follows list order, so later ranges draw above earlier ones inside
            // RangeCanvas.
            for (int i = 0; i < ranges.Count; i++)
            {
                Canvas.SetZIndex(ranges[i], i);
            }
        }

        public Path GetBackingPath()
        {
            return this._backingPath;
        }

        public Path GetUnderlayPath()
        {
            return this._underlayPath;
        }

        public Path GetOverlayPath()
        {
            return this._overlayPath;
        }

        internal void SetTextBrush(TextBlock tb, Brush b)
        {
            // A null brush clears the local Foreground, so the text falls back to an inherited or
            // styled value.
            if (b != null)
            {
                tb.Foreground = b;
            }
            else
                tb.ClearValue(TextBlock.ForegroundProperty);
        }

        /// <summary>
        /// Adds the fixed paths, then one entry per label, tick path and range path, to the gauge's
        /// visual data. Hidden elements are included too.
        /// </summary>
        internal protected virtual void ExportViewShapes(GaugeVisualData gauge)
        {
            gauge.ScalePath = new PathVisualData("Scale", this._scalePath);
            gauge.NeedlePath = new PathVisualData("Needle", this._needlePath);

            // at the time of capturing the needle path is where the two transforms - translate and rotate are applied
            double angle = ((RotateTransform)((TransformGroup)this._needlePath.RenderTransform)
                    .Children[0]).Angle;

            // The casts above require the needle's RenderTransform to be a TransformGroup whose
            // first child is a RotateTransform; any other shape throws InvalidCastException.
            gauge.Needle.Angle = angle;

            gauge.BackingPath = new PathVisualData("Backing", this._backingPath);
            gauge.OverlayPath = new PathVisualData("Overlay", this._overlayPath);
            gauge.UnderlayPath = new PathVisualData("Underlay", this._underlayPath);

            // scale labels

            foreach (TextBlock textBlock in LabelCanvas.Children.OfType<TextBlock>())
            {
                if (textBlock != this._hiddenText)
                {
                    FontInfo fontInfo = FontUtil.GetFontInfo(textBlock, null);

                    var labelVisualData = new ScaleLabelVisualData();
                    labelVisualData.LabelValue = textBlock.Text;
                    // Canvas.GetLeft and GetTop return NaN for a label that PositionLabel never
                    // placed.
                    labelVisualData.LabelPosition = new PointData(Canvas.GetLeft(textBlock), Canvas.GetTop(textBlock));
                    // These labels have a parent, so GetLabelSize measures each one directly.
                    labelVisualData.LabelSize = SizeData.FromSize(GetLabelSize(textBlock));
                    labelVisualData.Appearance = AppearanceHelper.FromTextElement(textBlock, fontInfo);                    

                    gauge.ScaleLabels.Add(labelVisualData);
                }
            }

            // Every path in PathCanvas becomes one tickmark entry, whatever its visibility.
            foreach (Path path in PathCanvas.Children.OfType<Path>())
            {
                var tickmarkVisualData = new ScaleTickmarkVisualData();
                
                tickmarkVisualData.TickPath = new PathVisualData("tickmarks", path);

                gauge.ScaleTickmarks.Add(tickmarkVisualData);
            }

            // Every path in RangeCanvas becomes one range entry, in the canvas's child order.
            foreach (Path path in this.RangeCanvas.Children.OfType<Path>())
            {
                RangeVisualData rvd = new RangeVisualData();

                PathVisualData pvd = new PathVisualData("range", path);
                rvd.RangePath = pvd;

                gauge.Ranges.Add(rvd);
            }
        }

        internal void OnBrushChanged(string propertyName, object oldValue, object newValue)
        {
        }

        internal void OnRangeBrushesChanged(BrushCollection brushCollection1, BrushCollection brushCollection2)
        {
        }
        internal void OnRangeOutlinesChanged(BrushCollection brushCollection1, BrushCollection brushCollection2)
        {
        }

        internal void PixelScalingRatioChanged()
        {
        }

        #endregion
    }
}
