/*
 * Builds and manages the WPF visual tree for a bullet graph, and shows its hover tooltips. The
 * constructor stacks the scale background, range, underlay, label and tick, value, target and
 * overlay layers inside one drawing canvas. OnTemplateProvided then attaches that canvas, a
 * backing path and a titles grid to the template's root canvas. Pool-style create, activate,
 * deactivate and destroy methods let the owning graph add, hide and remove text blocks and paths
 * in the right container. Tooltips use two dispatcher timers: ShowTooltip arms a delayed
 * UpdateTooltip, which fills, places and opens a popup and arms an auto-hide. ExportViewShapes
 * reads the same shapes back into visual data objects.
 */
using Infragistics.Controls.Gauges.VisualData;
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
using Infragistics.Controls;
using System.Windows.Markup;
using System.Xaml;
using System.Resources;
using Infragistics;

namespace Infragistics.Controls.Gauges
{
    public class XamBulletGraphView
	{
        /// <summary>
        /// PrepareLayout must run after RangeCanvas and PathCanvas exist because it adds them to
        /// DrawingCanvas. The layer paths come from field initializers, which run before this body,
        /// so they are already non-null. BulletGraph is assigned last, and nothing before it reads
        /// the graph.
        /// </summary>
        public XamBulletGraphView(XamBulletGraph bulletGraph)
        {
            this.DrawingCanvas = new Canvas();
            this.TitlesPanel = new Grid();
            // Both title rows are auto-sized, so each row takes the height of its content.
            this.TitlesPanel.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            this.TitlesPanel.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            this.PathCanvas = new Canvas();
            this.RangeCanvas = new Canvas();
            this.PrepareLayout();
            // The popup's content control is not hit-testable, so the popup content does not take
            // mouse input meant for the graph underneath.
            this.ToolTipPopup = new Popup()
            {
                DataContext = new LinearGraphTooltipDataContext(),
                Child = new ContentControl()
                {
                    IsHitTestVisible = false
                }
            };

            this.BulletGraph = bulletGraph;
        }
        /// <summary>
        /// Nothing needs to happen on attach or detach. The two hooks exist so the owner can notify
        /// the view.
        /// </summary>
        public void OnAttachedToUI()
        {
        }
        public void OnDetachedFromUI()
        {
        }
        #region Properties

        ///<summary>
        ///Gets or sets the element at the root of the template.
        ///</summary>
        internal UIElement LayoutRoot { get; set; }
        ///<summary>
        ///Gets or sets the Root Canvas that contains the graph.
        ///</summary>
        internal Canvas RootCanvas { get; set; }
        ///<summary>
        ///Gets or sets the Titles Panel that contains the titles on the graph.
        ///</summary>
        internal Grid TitlesPanel { get; set; }
        ///<summary>
        ///Gets or sets the Range Canvas Panel that contains the range paths.
        ///</summary>
        private Canvas RangeCanvas { get; set; }
        ///<summary>
        ///Gets or sets the PathCanvas Panel that contains the resulting paths.
        ///</summary>
        private Canvas PathCanvas { get; set; }
        ///<summary>
        ///Gets or sets the Drawing Canvas Panel that contains the drawing components.
        ///</summary>
        internal Canvas DrawingCanvas { get; set; }

        /// <summary>
        /// The owning graph is the source of tooltip templates, formatters, timeouts, fonts, values
        /// and brushes that the methods below read.
        /// </summary>
        protected XamBulletGraph BulletGraph { get; set; }

        #endregion
        #region Label methods 

        ///<summary>
        ///Activate a Label that has been hidden. This method is called after a Label has been created or taken out of a pool.
        ///</summary>
        public void LabelActivate(TextBlock tb)
        {
            // Hidden labels stay in PathCanvas, so reusing a pooled label costs only a visibility
            // change.
            tb.Visibility = Visibility.Visible;
        }

        ///<summary>
        ///This method is called when a Label is deactivated when it is hidden. Typically used to implement pooling.
        ///</summary>
        public void LabelDeactivate(TextBlock tb)
        {
            tb.Visibility = Visibility.Collapsed;
        }

        ///<summary>
        ///This method is called when a Label is destroyed so any unneeded object may be unparented from a container.
        ///</summary>
        public void LabelDestroy(TextBlock tb)
        {
            // Labels are created in PathCanvas by LabelCreate, so that is the collection they must
            // be removed from.
            this.PathCanvas.Children.Remove(tb);
        }
        
        ///<summary>
        ///Creates a Label to be rendered. 
        ///</summary>
        public TextBlock LabelCreate()
        {
            TextBlock tb = new TextBlock();
            // Labels share PathCanvas with tick mark paths. ExportViewShapes tells them apart by
            // element type.
            this.PathCanvas.Children.Add(tb);
            return tb;
        }
        #endregion

        #region Title methods 
        ///<summary>
        ///Activate a Title that has been hidden. This method is called after a Title has been created or taken out of a pool.
        ///</summary>
        public void TitleActivate(TextBlock tb)
        {
            tb.Visibility = Visibility.Visible;
        }

        ///<summary>
        ///This method is called when a Title is deactivated when it is hidden. Typically used to implement pooling.
        ///</summary>
        public void TitleDeactivate(TextBlock tb)
        {
            tb.Visibility = Visibility.Collapsed;
        }

        ///<summary>
        ///This method is called when a Title is destroyed so any unneeded object may be unparented from a container.
        ///</summary>
        public void TitleDestroy(TextBlock tb)
        {
            // Titles live in the TitlesPanel grid rather than a canvas, so grid layout places them
            // instead of Canvas.Left and Canvas.Top.
            this.TitlesPanel.Children.Remove(tb);
        }
        
        ///<summary>
        ///Creates a Title to be rendered. 
        ///</summary>
        public TextBlock TitleCreate()
        {
            TextBlock tb = new TextBlock();
            this.TitlesPanel.Children.Add(tb);
            return tb;
        }
        #endregion

        #region Path methods 
        ///<summary>
        ///Activate a Path that has been hidden. This method is called after a Path has been created or taken out of a pool.
        ///</summary>
        public void PathActivate(Path p)
        {
            p.Visibility = Visibility.Visible;
        }

        ///<summary>
        ///This method is called when a Path is deactivated when it is hidden. Typically used to implement pooling.
        ///</summary>
        public void PathDeactivate(Path p)
        {
            p.Visibility = Visibility.Collapsed;
        }

        ///<summary>
        ///This method is called when a Path is destroyed so any unneeded object may be unparented from a container.
        ///</summary>
        public void PathDestroy(Path p)
        {
            // Paths are removed from PathCanvas, the same container PathCreate adds them to.
            this.PathCanvas.Children.Remove(p);
        }
        
        ///<summary>
        ///Creates a Path to be rendered. 
        ///</summary>
        public Path PathCreate()
        {
            Path p = new Path();
            // ExportViewShapes treats every Path in PathCanvas as a tickmark, so only tickmark
            // shapes should be created through this method.
            this.PathCanvas.Children.Add(p);
            return p;
        }
        #endregion

        #region RangePath methods 
        ///<summary>
        ///Activate a RangePath that has been hidden. This method is called after a RangePath has been created or taken out of a pool.
        ///</summary>
        public void RangePathActivate(Path p)
        {
            p.Visibility = Visibility.Visible;
        }

        ///<summary>
        ///This method is called when a RangePath is deactivated when it is hidden. Typically used to implement pooling.
        ///</summary>
        public void RangePathDeactivate(Path p)
        {
            p.Visibility = Visibility.Collapsed;
        }

        ///<summary>
        ///This method is called when a RangePath is destroyed so any unneeded object may be unparented from a container.
        ///</summary>
        public void RangePathDestroy(Path p)
        {
            // Range paths belong to RangeCanvas, not PathCanvas, so they are removed from there.
            this.RangeCanvas.Children.Remove(p);
        }
        
        ///<summary>
        ///Creates a RangePath to be rendered. 
        ///</summary>
        public Path RangePathCreate()
        {
            Path p = new Path();
            // RangeCanvas sits below the underlay and the tick canvas. SetRangeRenderOrder sets
            // the stacking of ranges within it.
            this.RangeCanvas.Children.Add(p);
            return p;
        }
        #endregion
        /// <summary>
        /// The order in which children are added sets the draw order, because later children paint
        /// over earlier ones at equal z-index. The scale background ends up lowest, then ranges,
        /// underlay, ticks and labels, the value bar and the target marker, with the overlay on
        /// top.
        /// </summary>
        private void PrepareLayout()
        {
            this.DrawingCanvas.Children.Add(this._scaleBackgroundPath);
            this.DrawingCanvas.Children.Add(this.RangeCanvas);
            this.DrawingCanvas.Children.Add(this._underlayPath);
            this.DrawingCanvas.Children.Add(this.PathCanvas);
            this.DrawingCanvas.Children.Add(this._valuePath);
            this.DrawingCanvas.Children.Add(this._targetValuePath);
            this.DrawingCanvas.Children.Add(this._overlayPath);
        }

        /// <summary>
        /// A WPF element can have only one parent, and the persistent canvases are reused across
        /// templates. The old root therefore has to release them before OnTemplateProvided adds
        /// them to a new root; otherwise adding them would throw.
        /// </summary>
        private void ClearRootChildren()
        {
            this.LayoutRoot = null;
            
            if (this.RootCanvas != null)
            {
                this.RootCanvas.Children.Clear();
                this.RootCanvas = null;
            }
        }
        /// <summary>
        /// getTemplateChild looks up named template parts. When no part named Root exists, the root
        /// canvas doubles as the layout root. When no RootCanvas is found, nothing is attached and
        /// Ready returns false.
        /// </summary>
        public virtual void OnTemplateProvided(Func<string, DependencyObject> getTemplateChild)
        {
            this.ClearRootChildren();

            this.RootCanvas = getTemplateChild("RootCanvas") as Canvas;
            this.LayoutRoot = getTemplateChild("Root") as UIElement;

            if (this.LayoutRoot == null)
            {
                this.LayoutRoot = this.RootCanvas;
            }
            if (this.RootCanvas != null)
            {
                // The backing path is added first, so it lies beneath the drawing canvas and the
                // titles.
                this.RootCanvas.Children.Add(this._backingPath);
                this.RootCanvas.Children.Add(this.DrawingCanvas);
                this.RootCanvas.Children.Add(this.TitlesPanel);
            }
        }

        #region ToolTip Handling

        /// <summary>
        /// Holds "range", "value" or "targetvalue", the keys that ResolveTooltip,
        /// ResolveTooltipFormatter and ResolveTooltipContext switch on.
        /// </summary>
        private string _tooltipType;
        private Point _tooltipPoint;
        /// <summary>
        /// This is the delay in milliseconds before a tooltip shows. HideTooltip restores it to the
        /// full ShowToolTipTimeout. ResetTooltip halves it when a tooltip was open, so moving
        /// straight to another item shows faster; for example, 400 becomes 200.
        /// </summary>
        private int _showTooltipTimeout;
        private EventHandler _showTooltipCallback;
        private EventHandler _hideTooltipCallback;
        private DispatcherTimer _showTooltipTimer;
        private DispatcherTimer _hideTooltipTimer;
        /// <summary>
        /// The index from the latest update, reported by GetToolTipInfo. _itemIndex tracks the item
        /// whose content is displayed and is -1 when none is.
        /// </summary>
        private int _tooltipIndex = -1;
        private int _itemIndex = -1;

        private Popup ToolTipPopup { get; set; }
        /// <summary>
        /// This is null whenever no tooltip is shown, and GetToolTipInfo uses that to return null.
        /// </summary>
        protected LinearGraphTooltipDataContext ToolTipContext { get; set; }
        protected bool ToolTipVisible { get; set; }
        protected bool ToolTipShowPending { get; set; }

        /// <summary>
        /// The arguments are packed into one array that the timer closure captures. UpdateTooltip
        /// unpacks them in this order and casts data to MouseEventArgs, so callers must pass mouse
        /// event args. ResetTooltip runs first so that only one pending show and one open tooltip
        /// exist at a time.
        /// </summary>
        internal void ShowTooltip(Point p, object data, int index, string type)
        {
            object[] state = new object[] { p, data, index, type };

            this.ResetTooltip();
            
            this._showTooltipTimer = new DispatcherTimer();
            // Stopping the timer inside its own tick makes UpdateTooltip run once per ShowTooltip
            // call rather than repeatedly at the interval.
            this._showTooltipCallback = (object s, EventArgs args) =>
            {
                
                this._showTooltipTimer.Stop();
                this.UpdateTooltip(state);
            };

            this._showTooltipTimer.Tick += this._showTooltipCallback;
            this._showTooltipTimer.Interval = TimeSpan.FromMilliseconds(this._showTooltipTimeout);
            this._showTooltipTimer.Start();
            this.ToolTipShowPending = true;
        }

        /// <summary>
        /// This cancels a pending delayed show and closes an open tooltip. Unlike ResetTooltip, it
        /// also drops the show callback and always restores the full show delay.
        /// </summary>
        internal void HideTooltip()
        {
            //cancel pending show when we move off of a data item
            if (this.ToolTipShowPending && this._showTooltipTimer != null)
            {
                this._showTooltipTimer.Stop();
                this._showTooltipTimer.Tick -= this._showTooltipCallback;
                this._showTooltipCallback = null;
                this._showTooltipTimer = null;
            }

            if (this.ToolTipVisible)
            {
                // _hideTooltipTimer is non-null here, because UpdateTooltip sets ToolTipVisible
                // and creates this timer together, and both teardown paths clear them together.
                this._hideTooltipTimer.Stop();
                this._hideTooltipTimer.Tick -= this._hideTooltipCallback;
                this._hideTooltipCallback = null;
                this._hideTooltipTimer = null;

                this._tooltipType = null;
                this._itemIndex = -1;


                this.ToolTipContext = null;

                this.ToolTipPopup.IsOpen = false;
                this.ToolTipVisible = false;
            }

            // The delay is re-read from the graph on every hide, so a changed ShowToolTipTimeout
            // applies from the next hover onward.
            this._showTooltipTimeout = this.BulletGraph.ShowToolTipTimeout;
        }

        /// <summary>
        /// Tears down the same state as HideTooltip before a new show. The shorter show delay is
        /// set only when a tooltip was actually visible.
        /// </summary>
        private void ResetTooltip()
        {
            //cancel pending show when we move off of a data item
            if (this.ToolTipShowPending && this._showTooltipTimer != null)
            {
                this._showTooltipTimer.Stop();
                this._showTooltipTimer.Tick -= this._showTooltipCallback;
                this._showTooltipTimer = null;
            }

            if (this.ToolTipVisible)
            {
                this._hideTooltipTimer.Stop();
                this._hideTooltipTimer.Tick -= this._hideTooltipCallback;
                this._hideTooltipCallback = null;
                this._hideTooltipTimer = null;

                this._tooltipType = null;
                this._itemIndex = -1;


                this.ToolTipContext = null;

                this.ToolTipPopup.IsOpen = false;
                this.ToolTipVisible = false;
                this._showTooltipTimeout = this.BulletGraph.ShowToolTipTimeout / 2;
            }

            
        }
        /// <summary>
        /// The popup is positioned at the mouse location relative to the event source, offset by 15
        /// pixels right and down. Content is rebuilt when the item index differs from the one
        /// displayed, and the popup is opened when it is closed and the tooltip resolves. Every
        /// update marks the tooltip visible and arms an auto-hide.
        /// </summary>
        private void UpdateTooltip(object state)
        {
            object[] a = (object[])state;
            this._tooltipPoint = (Point)a[0];
            object args = a[1];
            int index = this._tooltipIndex = (int)a[2];
            string tooltipType = this._tooltipType = (string)a[3];

            bool updateContent = false; 
            if (tooltipType != this._tooltipType || this._itemIndex != index)
            {
                this._tooltipType = tooltipType;
                this._itemIndex = index;
                updateContent = true;
            }

            UIElement element;
            MouseEventArgs mouseArgs = (MouseEventArgs)args;
            element = mouseArgs.Source as UIElement ;

            this.ToolTipPopup.PlacementTarget = mouseArgs.Source as UIElement;
            // With custom placement, placePopup anchors the popup at the target's top-left corner.
            // The offsets set below then move it to the mouse.
            this.ToolTipPopup.Placement = PlacementMode.Custom;
            this.ToolTipPopup.CustomPopupPlacementCallback += placePopup;
            this.ToolTipPopup.AllowsTransparency = true;

            bool notVisible = !this.ToolTipPopup.IsOpen;
            object tooltipResolved = this.ResolveTooltip(tooltipType);
            this.ToolTipContext = this.ResolveTooltipContext(tooltipType, index);
            ContentControl ccontrol = (ContentControl)this.ToolTipPopup.Child;

            // A tooltip needs both a resolved tooltip object for the type and a non-null item. A
            // content change still opens the popup through the updateContent branch.
            bool shouldShow = tooltipResolved != null && this.ToolTipContext.Item != null;

            if ((notVisible && shouldShow) || updateContent)
            {
                this.ToolTipPopup.DataContext = this.ToolTipContext;
                this.UpdateToolTipContent(ccontrol, this.ToolTipContext, tooltipType);
                // Layout is updated before opening, and the content is then measured. This makes
                // DesiredSize valid for the edge calculations below.
                this.ToolTipPopup.UpdateLayout();
                this.ToolTipPopup.IsOpen = true;
                this.EnsureTooltipMeasured(ccontrol);
            }

            // Worked example: the mouse is at (100, 20), the tooltip wants 120×40, and the window
            // is 300 wide. That gives an offset of (115, 35) with no slide. With the mouse at
            // (250, 20), the near-top-right rule gives Y = 30, and diff = 265 + 120 − 300 = 85, so
            // the horizontal offset is 180.
            Point pLocation = mouseArgs.GetPosition(element);

            double toolTipX = pLocation.X + 15;
            double toolTipY = pLocation.Y + 15;

            double diff;
            double yOffset;
            try
            {
                Window parent;
                // When the source has no window, the application's main window is used for the
                // edge checks.
                parent = Window.GetWindow(mouseArgs.Source as DependencyObject)
                    ??
                    Application.Current.MainWindow;
                
                Size parentSize = parent.RenderSize;
                // When the tooltip would be taller than the space above the cursor and would hit
                // the right edge, it is nudged to 10 pixels below the cursor instead of 15.
                if (pLocation.Y < ccontrol.DesiredSize.Height)  // Mouse is near the top of the window.
                {
                    if (pLocation.X > parentSize.Width - ccontrol.DesiredSize.Width) // But near the right edge.
                    {
                        toolTipY = pLocation.Y + 10;
                    }
                }
                // diff is how far the tooltip would overflow the window's right edge. Subtracting
                // it keeps the tooltip inside the window.
                diff = Math.Max(0, toolTipX + ccontrol.DesiredSize.Width - parentSize.Width); // The amount needed to slide left.
                  
                yOffset = Math.Max(0, toolTipY);
            }
            catch
            {
                // If finding the window or reading its size throws, the unadjusted offsets are
                // used.
                diff = 0;
                yOffset = toolTipY;
            }
            this.ToolTipPopup.HorizontalOffset = toolTipX - diff;
            this.ToolTipPopup.VerticalOffset = yOffset;
            this.ToolTipVisible = true;
            // The hide callback calls HideTooltip, which also restores the full show delay for the
            // next hover.
            this._hideTooltipCallback = (object s, EventArgs args) =>
            {

                this._hideTooltipTimer.Stop();
                this.HideTooltip();
            };
            this._hideTooltipTimer = new DispatcherTimer();
            // The tooltip auto-hides after ten times the show delay; for example, 500 ms gives
            // 5000 ms.
            this._hideTooltipTimer.Interval = TimeSpan.FromMilliseconds(10 * this.BulletGraph.ShowToolTipTimeout);
            this._hideTooltipTimer.Tick += this._hideTooltipCallback;
            this._hideTooltipTimer.Start();
        }

        /// <summary>
        /// Returns one placement at the target's origin with a vertical primary axis. The real
        /// location comes from the popup offsets set in UpdateTooltip.
        /// </summary>
        private CustomPopupPlacement[] placePopup(Size popupSize, Size targetSize, Point p)
        {
            return new CustomPopupPlacement[] 
            {
                new CustomPopupPlacement(new Point(0, 0), PopupPrimaryAxis.Vertical)
            };
        }

        /// <summary>
        /// Measuring against infinite space gives the content's natural size, unconstrained by the
        /// popup.
        /// </summary>
        private void EnsureTooltipMeasured(ContentControl toolTipControl)
        {
            Size iSize = new Size(double.PositiveInfinity, double.PositiveInfinity);
            toolTipControl.Measure(iSize);
        }

        internal Point PointToClient(MouseEventArgs args)
        {

            // Returns coordinates in the space of DrawingCanvas, the same space as the layer paths
            // it holds.
            return args.GetPosition(this.DrawingCanvas);
        }

        /// <summary>
        /// A UIElement tooltip is used as the content directly, and a DataTemplate is instantiated
        /// with LoadContent. Content then holds the loaded element, which never equals the
        /// template, so a template yields a fresh element on each content update. A non-UIElement
        /// template root leaves the content null. A string becomes the format string of the type's
        /// formatter and is applied to the data context.
        /// </summary>
        private void UpdateToolTipContent(ContentControl toolTipControl, LinearGraphTooltipDataContext dc, string tooltipType)
        {
            object actualTooltip = ResolveTooltip(tooltipType);
            if ((actualTooltip is UIElement || actualTooltip is DataTemplate))
            {

                if (toolTipControl.Content != actualTooltip)
                {
                    DataTemplate dt = actualTooltip as DataTemplate;
                    if (dt != null)
                    {
                        actualTooltip = dt.LoadContent();
                    }
                    toolTipControl.Content = actualTooltip as UIElement;
                }
            }
            else if (actualTooltip is string && dc.Item != null)
            {
                StringFormatter sf = ResolveTooltipFormatter(tooltipType);
                // When the type has no formatter, the content is left as it was.
                if (sf != null)
                {
                    sf.FormatString = (string)actualTooltip;
                    toolTipControl.Content = sf.Format(dc);
                }
            }
        }

        /// <summary>
        /// An unknown type yields null, so UpdateTooltip treats it as having no tooltip.
        /// </summary>
        private object ResolveTooltip(string tooltipType)
        {
            switch (tooltipType)
            {
                case "range":
                    return this.BulletGraph.RangeToolTip;
                case "value":
                    return this.BulletGraph.ValueToolTip;
                case "targetvalue":
                    return this.BulletGraph.TargetValueToolTip;
                default:
                    return null;
            }
        }

        /// <summary>
        /// The three formatters are created in OnInit, so they are null until OnInit has run.
        /// </summary>
        private StringFormatter ResolveTooltipFormatter(string tooltipType)
        {
            switch (tooltipType)
            {
                case "range":
                    return this.BulletGraph.RangeToolTipFormatter;
                case "value":
                    return this.BulletGraph.ValueToolTipFormatter;
                case "targetvalue":
                    return this.BulletGraph.TargetValueToolTipFormatter;
                default:
                    return null;
            }
        }

        /// <summary>
        /// A new context is built on every update, so values reflect the graph at hover time. For
        /// "range", index must be valid in Ranges. A range captioned "Good" spanning 0 to 50 gets
        /// the label "Good: 0-50". An unknown type returns an empty context with a null Item.
        /// </summary>
        private LinearGraphTooltipDataContext ResolveTooltipContext(string tooltipType, int index)
        {
            LinearGraphTooltipDataContext dc = new LinearGraphTooltipDataContext();
            switch (tooltipType)
            {
                case "range":
                    XamLinearGraphRange a = this.BulletGraph.Ranges[index];
                    dc.Item = a;
                    dc.ItemName = a.Caption;
                    dc.Label = a.Caption + ": " + a.StartValue.ToString() + "-" + a.EndValue.ToString();
                    dc.Outline = a.Outline;
                    dc.Thickness = a.StrokeThickness;
                    // A range without its own brush takes the palette brush for its index from
                    // RangeBrushes.
                    Brush aBrush = a.Brush ?? this.BulletGraph.GetBrushByIndex(index, this.BulletGraph.RangeBrushes); ;
                    dc.Brush = aBrush;
                    break;
                case "value":
                    dc.Item = this.BulletGraph.Value;
                    dc.ItemName = this.BulletGraph.ValueName;
                    // With ValueName "Revenue" and Value 75, the label reads "Revenue: 75".
                    // Without a name, it reads just "75".
                    dc.Label = this.BulletGraph.ValueName != null ? string.Format("{0}: {1}", this.BulletGraph.ValueName, this.BulletGraph.Value) : this.BulletGraph.Value.ToString();
                    dc.Brush = this.BulletGraph.ValueBrush;
                    dc.Outline = this.BulletGraph.ValueOutline;
                    dc.Thickness = this.BulletGraph.ValueStrokeThickness;
                    break;
                case "targetvalue":
                    dc.Item = this.BulletGraph.TargetValue;
                    dc.ItemName = this.BulletGraph.TargetValueName;
                    dc.Label = this.BulletGraph.TargetValueName != null ? string.Format("{0}: {1}", this.BulletGraph.TargetValueName, this.BulletGraph.TargetValue) : this.BulletGraph.TargetValue.ToString();
                    dc.Brush = this.BulletGraph.TargetValueBrush;
                    dc.Outline = this.BulletGraph.TargetValueOutline;
                    dc.Thickness = this.BulletGraph.TargetValueStrokeThickness;
                    break;
                default:
                    break;
            }
            return dc;
        }
        #endregion

        /// <summary>
        /// True once OnTemplateProvided has found a root canvas to hold the layers.
        /// </summary>
        public bool Ready()
        {
            return this.RootCanvas != null;
        }

        ///<summary>
        ///Returns the Path that represents the current value of the XamBulletGraph.
        ///</summary>
        public Path GetValuePath()
        {
            return this._valuePath;
        }

        ///<summary>
        ///Returns the Path that represents the target value of the XamBulletGraph.
        ///</summary>
        public Path GetTargetValuePath()
        {
            return this._targetValuePath;
        }

        ///<summary>
        ///Returns the Path that represents the Scale of the XamBulletGraph.
        ///</summary>
        public Path GetScalePath()
        {
            return this._scalePath;
        }

        /// <summary>
        /// Returns the scale background path, the lowest layer in DrawingCanvas.
        /// </summary>
        public Path GetScaleBackgroundPath()
        {
            return this._scaleBackgroundPath;
        }
        /// <summary>
        /// A zero-by-zero size, which is also the default, means unconstrained. A size with only
        /// one zero dimension is used as given. The text and style are copied into a new TextBlock,
        /// which is measured inside a throwaway Grid, so the live label's layout is left untouched.
        /// Without a style, the graph's font settings are used.
        /// </summary>
        public Size GetLabelSize(TextBlock tb, Size availableSize = new Size())
        {
            if (availableSize.Width == 0 && availableSize.Height == 0)
            {
                availableSize = new Size(double.PositiveInfinity, double.PositiveInfinity);
            }
            TextBlock ctb = new TextBlock()
            {
                Text = tb.Text,
                Style = tb.Style
            };
            if (ctb.Style == null)
            {
                ctb.FontFamily = this.BulletGraph.FontFamily;
                ctb.FontSize = this.BulletGraph.FontSize;
                ctb.FontStretch = this.BulletGraph.FontStretch;
                ctb.FontStyle = this.BulletGraph.FontStyle;
                ctb.FontWeight = this.BulletGraph.FontWeight;
            }
            Grid g = new Grid();
            g.Children.Add(ctb);
            g.Measure(availableSize);
            return g.DesiredSize;

        }


        /// <summary>
        /// Must run before any tooltip shows, because UpdateToolTipContent needs these formatters
        /// and ShowTooltip uses the delay seeded here.
        /// </summary>
        public void OnInit()
        {
            this.BulletGraph.RangeToolTipFormatter = new StringFormatter();
            this.BulletGraph.ValueToolTipFormatter = new StringFormatter();
            this.BulletGraph.TargetValueToolTipFormatter = new StringFormatter();
            this._showTooltipTimeout = BulletGraph.ShowToolTipTimeout;
            this._showTooltipTimer = null;
            this._hideTooltipTimer = null;
        }

        public void ScheduleArrange()
        {
            // Invalidating the graph's measure makes WPF rerun measure and arrange on a later
            // layout pass rather than immediately.
            this.BulletGraph.InvalidateMeasure();
        }

        internal void PositionLabel(TextBlock tb, double x, double y)
        {
            // Labels live in PathCanvas, so x and y are relative to that canvas.
            Canvas.SetLeft(tb, x);
            Canvas.SetTop(tb, y);
        }

        internal void PositionDrawingCanvas(double x, double y)
        {
            Canvas.SetLeft(this.DrawingCanvas, x);
            Canvas.SetTop(this.DrawingCanvas, y);
        }

        internal void PositionTitlesCanvas(double x, double y)
        {
            Canvas.SetLeft(this.TitlesPanel, x);
            Canvas.SetTop(this.TitlesPanel, y);
        }
        public void ArrangeComplete()
        {

        }
        /// <summary>
        /// Stays null until SetRangeRenderOrder is called. ExportViewShapes iterates it, so that
        /// call must come first.
        /// </summary>
        List<Path> _rangesInOrder;
        /// <summary>
        /// Each range's z-index equals its list position, so later ranges draw over earlier ones;
        /// for example, three ranges get 0, 1 and 2. The list is kept so that export follows the
        /// same order.
        /// </summary>
        public void SetRangeRenderOrder(List<Path> ranges)
        {
            this._rangesInOrder = ranges;
            for (int i = 0; i < ranges.Count; i++)
            {
                Canvas.SetZIndex(ranges[i], i);
            }
            
        }

        #region Backing paths

        /// <summary>
        /// The backing path is attached directly to RootCanvas beneath DrawingCanvas, not to
        /// DrawingCanvas itself.
        /// </summary>
        private Path _backingPath = new Path();
        private Path _targetValuePath = new Path();
        private Path _valuePath = new Path();
        private Path _scalePath = new Path();
        private Path _scaleBackgroundPath = new Path();

        ///<summary>
        ///Returns the backing path which is the background of the XamBulletGraph.
        ///</summary>
        public Path GetBackingPath()
        {
            return this._backingPath;
        }

        private Path _underlayPath = new Path();
        ///<summary>
        ///Returns the underlay path.
        ///</summary>
        public Path GetUnderlayPath()
        {
            return this._underlayPath;
        }

        private Path _overlayPath = new Path();
        ///<summary>
        ///Returns the overlay path.
        ///</summary>
        public Path GetOverlayPath()
        {
            return this._overlayPath;
        }

        /// <summary>
        /// A null brush clears the local Foreground value, so an inherited or styled foreground
        /// applies again.
        /// </summary>
        internal void SetTextBrush(System.Windows.Controls.TextBlock tb, Brush b)
        {
            if (b != null)
            {
                tb.Foreground = b;
            }
            else
            {
                tb.ClearValue(System.Windows.Controls.TextBlock.ForegroundProperty);
            }
        }
        #endregion Backing paths

        /// <summary>
        /// The fixed layer paths are exported under fixed names. Every text block in PathCanvas
        /// becomes a scale label, with its Canvas position and a size from GetLabelSize. Every Path
        /// there becomes a tickmark, regardless of visibility. Ranges are exported in render order,
        /// skipping any that are not visible. A label whose position was never set reports NaN, the
        /// Canvas default.
        /// </summary>
        protected internal virtual void ExportViewShapes(BulletGraphVisualData bulletGraphVisualData)
        {
            bulletGraphVisualData.ScalePath = new PathVisualData("Scale", this._scalePath);
            bulletGraphVisualData.TargetValuePath = new PathVisualData("TargetValue", this._targetValuePath);
            
            bulletGraphVisualData.ValuePath = new PathVisualData("Value", this._valuePath);
            bulletGraphVisualData.BackingPath = new PathVisualData("Backing", this._backingPath);
            
            bulletGraphVisualData.OverlayPath = new PathVisualData("Overlay", this._overlayPath);
            bulletGraphVisualData.UnderlayPath = new PathVisualData("Underlay", this._underlayPath);

            bulletGraphVisualData.ScaleBackgroundPath = new PathVisualData("ScaleBackground", this._scaleBackgroundPath);
            //exports the tickmarks and labels for scale
            foreach (var scaleLabel in this.PathCanvas.Children.OfType<TextBlock>())
            {
                FontInfo fInfo = FontUtil.GetFontInfo(scaleLabel);
                LinearGraphScaleLabelVisualData labelVisualData = new LinearGraphScaleLabelVisualData();
                labelVisualData.LabelValue = scaleLabel.Text;
                labelVisualData.LabelPosition = new PointData(Canvas.GetLeft(scaleLabel), Canvas.GetTop(scaleLabel));
                labelVisualData.LabelSize = SizeData.FromSize(this.GetLabelSize(scaleLabel));
                labelVisualData.Appearance = AppearanceHelper.FromTextElement(scaleLabel, fInfo);
                bulletGraphVisualData.ScaleLabels.Add(labelVisualData);
            }

            foreach (var pathCanvasChild in this.PathCanvas.Children.OfType<Path>())
            {
                LinearGraphScaleTickmarkVisualData tdVisualData = new LinearGraphScaleTickmarkVisualData();
                tdVisualData.TickPath = new PathVisualData("tickmarks", pathCanvasChild);
                bulletGraphVisualData.ScaleTickmarks.Add(tdVisualData);
            }
            foreach(var rangePath in _rangesInOrder)
            {
                if(rangePath.Visibility == Visibility.Visible)
                { 
                    LinearGraphRangeVisualData rangeVisualData = new LinearGraphRangeVisualData();
                    PathVisualData rangePathVisualData = new PathVisualData("range", rangePath);
                    rangeVisualData.RangePath = rangePathVisualData;
                    bulletGraphVisualData.Ranges.Add(rangeVisualData);
                }
            }
        }

        /// <summary>
        /// These handlers do nothing. Tooltip brushes and outlines are read from the graph each
        /// time a context is built.
        /// </summary>
        internal void OnBrushChanged(string propertyName, object oldValue, object newValue)
        {
        }

        internal void OnRangeBrushesChanged(BrushCollection brushCollection1, BrushCollection brushCollection2)
        {

        }

        internal void OnRangeOutlinesChanged(Infragistics.BrushCollection brushCollection1, Infragistics.BrushCollection brushCollection2)
        {
        }

        internal void OnActualValueBrushesChanged(Infragistics.BrushCollection brushCollection1, Infragistics.BrushCollection brushCollection2)
        {
        }

        internal void OnActualValueOutlinesChanged(Infragistics.BrushCollection brushCollection1, Infragistics.BrushCollection brushCollection2)
        {
        }

        /// <summary>
        /// Returns a snapshot of the last tooltip's index, point, type and context. It returns null
        /// before the first update and after a hide or reset.
        /// </summary>
        internal ToolTipInfo GetToolTipInfo()
        {
            if (this.ToolTipContext == null)
            {
                return null;
            }

            ToolTipInfo tipInfo = new ToolTipInfo()
            {
                Index = this._tooltipIndex,
                Point = this._tooltipPoint,
                Type = this._tooltipType,
                DataContext = this.ToolTipContext
            };

            return tipInfo;
        }

        /// <summary>
        /// Nothing in the view depends on the pixel scaling ratio, so this does no work.
        /// </summary>
        internal void PixelScalingRatioChanged()
        {
        }
    }
}
