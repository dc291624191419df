/*
 * Builds and owns the WPF visual tree for a linear gauge. A drawing canvas stacks the scale,
 * ranges, underlay, labels and ticks, needle and overlay, and a two-row titles grid sits beside
 * it; both go into the template's root canvas with the backing path once OnTemplateProvided runs.
 * The gauge reuses labels, titles, tick paths and range paths through paired
 * Create/Activate/Deactivate/Destroy methods and places them with Canvas coordinates. Tooltips run
 * on two DispatcherTimers: ShowTooltip delays opening, UpdateTooltip fills and places a Popup and
 * arms a hide timer, and HideTooltip or ResetTooltip tear that state down. ExportViewShapes copies
 * the current shapes into a visual-data object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Infragistics.Controls.Gauges.VisualData;

namespace Infragistics.Controls.Gauges
{
  public class XamLinearGaugeView
  {
    /// <summary>
    /// Holds "range" or "needle", which picks the gauge tooltip, formatter and data context to use;
    /// it is set back to null when a visible tooltip closes.
    /// </summary>
    private string _tooltipType;
    private Point _tooltipPoint;
    /// <summary>
    /// Delay in milliseconds before a pending tooltip opens. OnInit and HideTooltip set it to the
    /// gauge's ShowToolTipTimeout, and ResetTooltip halves it when it replaces a visible tooltip,
    /// so a timeout of 500 gives 250 for the next item.
    /// </summary>
    private int _showTooltipTimeout;
    private EventHandler _showTooltipCallback;
    private EventHandler _hideTooltipCallback;
    private DispatcherTimer _showTooltipTimer;
    private DispatcherTimer _hideTooltipTimer;


    private Path _needlePath = new Path();
    private Path _scalePath = new Path();
    private Path _backingPath = new Path();
    private Path _overlayPath = new Path();
    private Path _underlayPath = new Path();
    /// <summary>
    /// _tooltipIndex is the index last given to UpdateTooltip and is reported by GetToolTipInfo;
    /// _itemIndex goes back to -1 whenever a visible tooltip closes.
    /// </summary>
    private int _tooltipIndex = -1;
    private int _itemIndex = -1;
    /// <summary>
    /// Range paths in the order last passed to SetRangeRenderOrder; ExportViewShapes enumerates
    /// this list, so that method has to run before any export.
    /// </summary>
    private List<Path> _rangesInOrder;

    public XamLinearGaugeView(XamLinearGauge linearGauge)
    {
      // The canvases and the titles grid are created before PrepareLayout, which adds them as
      // children of the drawing canvas.
      this.DrawingCanvas = new Canvas();
      this.TitlesPanel = new Grid();
      // Both title rows size to their content.
      this.TitlesPanel.RowDefinitions.Add(new RowDefinition(){Height = GridLength.Auto});
      this.TitlesPanel.RowDefinitions.Add(new RowDefinition(){Height = GridLength.Auto});
      this.PathCanvas = new Canvas();
      this.RangeCanvas = new Canvas();
      this.PrepareLayout();
      // The popup's content ignores hit testing, so the tooltip does not receive mouse input over
      // the gauge.
      this.ToolTipPopup = new Popup()
      {
        DataContext = new LinearGraphTooltipDataContext(),
        Child = new ContentControl(){IsHitTestVisible=false,}
      };
      this.LinearGauge = linearGauge;
    }

    public void OnAttachedToUI()
    {
    }
    public void OnDetachedFromUI()
    {
    }

    internal UIElement LayoutRoot { get; set; }
    internal Canvas RootCanvas { get; set; }
    internal Grid TitlesPanel { get; set; }
    private Canvas RangeCanvas { get; set; }
    private Canvas PathCanvas { get; set; }
    internal Canvas DrawingCanvas { get; set; }

    protected XamLinearGauge LinearGauge { get; set; }

    /// <summary>
    /// Labels are reused by toggling visibility; Collapsed takes a label out of layout but leaves
    /// it in PathCanvas, and only LabelDestroy removes it.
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
      this.PathCanvas.Children.Remove(tb);
    }
    /// <summary>
    /// Labels share PathCanvas with the tick paths, which is why ExportViewShapes splits that
    /// canvas's children by type.
    /// </summary>
    public TextBlock LabelCreate()
    {
      var tb = new TextBlock();
      this.PathCanvas.Children.Add(tb);
      return tb;
    }

    public void TitleActivate(TextBlock tb)
    {
      tb.Visibility = Visibility.Visible;
    }
    public void TitleDeactivate(TextBlock tb)
    {
      tb.Visibility = Visibility.Collapsed;
    }
    public void TitleDestroy(TextBlock tb)
    {
      this.TitlesPanel.Children.Remove(tb);
    }
    public TextBlock TitleCreate()
    {
      var tb = new TextBlock();
      this.TitlesPanel.Children.Add(tb);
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
      var p = new Path();
      this.PathCanvas.Children.Add(p);
      return p;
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
    /// <summary>
    /// Range paths go into RangeCanvas, which draws above the scale and below the underlay.
    /// </summary>
    public Path RangePathCreate()
    {
      var p = new Path();
      this.RangeCanvas.Children.Add(p);
      return p;
    }

    /// <summary>
    /// Child order sets drawing order, with later children on top: scale, ranges, underlay, labels
    /// and ticks, needle, then overlay. Reordering these calls changes which layer covers which.
    /// </summary>
    private void PrepareLayout()
    {
      this.DrawingCanvas.Children.Add(_scalePath);
      this.DrawingCanvas.Children.Add(RangeCanvas); // holder for the range path elements
      this.DrawingCanvas.Children.Add(_underlayPath);
      this.DrawingCanvas.Children.Add(PathCanvas); // holder for the path elements
      this.DrawingCanvas.Children.Add(_needlePath);
      this.DrawingCanvas.Children.Add(_overlayPath);
      _needlePath.StrokeLineJoin = PenLineJoin.Round;
    }

    /// <summary>
    /// Empties the previous root canvas so the backing path, drawing canvas and titles panel, which
    /// can each have only one parent, can be added to a new template's canvas.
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
    /// When the template has no "Root" part, the root canvas serves as the layout root. When it has
    /// no "RootCanvas", nothing is attached and Ready returns false.
    /// </summary>
    public virtual void OnTemplateProvided(Func<string,DependencyObject> getTemplateChild)
    {
      this.ClearRootChildren();
      this.RootCanvas = getTemplateChild("RootCanvas") as Canvas;
      this.LayoutRoot = getTemplateChild("Root") as UIElement;
      if (this.LayoutRoot==null)
        this.LayoutRoot=this.RootCanvas;
      if (this.RootCanvas != null)
      {
        this.RootCanvas.Children.Add(_backingPath);
        this.RootCanvas.Children.Add(DrawingCanvas);
        this.RootCanvas.Children.Add(TitlesPanel);
      }
    }

    private Popup ToolTipPopup { get; set; }
    protected LinearGraphTooltipDataContext ToolTipContext { get; set; }
    protected bool ToolTipVisible { get; set; }
    protected bool ToolTipShowPending { get; set; }

    /// <summary>
    /// The arguments are packed into an array that the show callback captures. ResetTooltip runs
    /// first to cancel any pending show and close a visible tooltip, so only one show timer is
    /// live.
    /// </summary>
    internal void ShowTooltip(Point p, object data, int index, string type)
    {
      object[] state=new object[4];
      state[0]=p;
      state[1]=data;
      state[2]=index;
      state[3]=type;

      this.ResetTooltip();
      this._showTooltipTimer = new DispatcherTimer();
      // The callback stops its own timer, so each show fires once.
      this._showTooltipCallback = (s,args)=>
      {
        _showTooltipTimer.Stop();
        this.UpdateTooltip(state);
      };
      this._showTooltipTimer.Tick += this._showTooltipCallback;
      this._showTooltipTimer.Interval = TimeSpan.FromMilliseconds(_showTooltipTimeout);
      this._showTooltipTimer.Start();
      this.ToolTipShowPending = true;

    }

    /// <summary>
    /// Cancels a pending show and closes a visible tooltip, then restores the full show delay and
    /// undoes the halving done by ResetTooltip.
    /// </summary>
    internal void HideTooltip()
    {
      if (this.ToolTipShowPending)
      {
        if (this._showTooltipTimer != null)
        {
          this._showTooltipTimer.Stop();
          this._showTooltipTimer.Tick -= this._showTooltipCallback;
          this._showTooltipCallback = null;
          this._showTooltipTimer = null;
        }
        this.ToolTipShowPending = false;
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
      }
      this._showTooltipTimeout = LinearGauge.ShowToolTipTimeout;
    }

    /// <summary>
    /// Does the same teardown as HideTooltip, but a closed visible tooltip leaves the delay halved,
    /// so hovering straight onto another item opens its tooltip sooner.
    /// </summary>
    private void ResetTooltip()
    {
      if (this.ToolTipShowPending)
      {
        if (this._showTooltipTimer != null)
        {
          this._showTooltipTimer.Stop();
          this._showTooltipTimer.Tick -= this._showTooltipCallback;
          this._showTooltipTimer = null;
        }
        this.ToolTipShowPending = false;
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
        this._showTooltipTimeout = LinearGauge.ShowToolTipTimeout/2;
      }
    }

    /// <summary>
    /// The state array holds the pointer point, the mouse event args, the item index and the
    /// tooltip type, in that order.
    /// </summary>
    private void UpdateTooltip(object state)
    {
      object[] args2=(object[])state;
      this._tooltipPoint = (Point)args2[0];
      var args = args2[1];
      var index = this._tooltipIndex = (int)args2[2];
      var type = this._tooltipType = (string)args2[3];

      bool forceReset = false;
      if (type!=this._tooltipType || this._itemIndex!=index)
      {
        this._tooltipType = type;
        this._itemIndex = index;
        forceReset = true;
      }

      // The data must be MouseEventArgs, otherwise this cast throws.
      MouseEventArgs e = (MouseEventArgs)args;
      UIElement src = e.Source as UIElement;
      this.ToolTipPopup.PlacementTarget = e.Source as UIElement;
      this.ToolTipPopup.Placement = System.Windows.Controls.Primitives.PlacementMode.Custom;
      this.ToolTipPopup.CustomPopupPlacementCallback+=placePopup;
      this.ToolTipPopup.AllowsTransparency = true;
      // This flag is true when the popup is currently closed. Content is rebuilt and the popup
      // opened only then, provided there is content and an item, or when forceReset is set.
      bool wasOpen = !this.ToolTipPopup.IsOpen;

      var t = this.ResolveTooltip(type);
      this.ToolTipContext = this.ResolveTooltipContext(type, index);

      var ttPresenter = this.ToolTipPopup.Child as ContentControl;
      // For the needle type, Item is the boxed gauge value, so it is never null. For the range
      // type, Item is the range object read from the gauge's Ranges.
      var updateText = t != null && this.ToolTipContext.Item != null;
      if (wasOpen && updateText || forceReset)
      {
        this.ToolTipPopup.DataContext = this.ToolTipContext;
        this.UpdateToolTipContent(ttPresenter, this.ToolTipContext, type);
        this.ToolTipPopup.UpdateLayout();
        this.ToolTipPopup.IsOpen = true;
        // Measuring with unbounded space fills DesiredSize, which the edge checks below read.
        this.EnsureTooltipMeasured(ttPresenter);
      }

      var mousePoint = e.GetPosition(src);
      // The tooltip starts 15 pixels to the right of the pointer and 15 below it.
      var offsetHorizontal = mousePoint.X + 15;
      var offsetVertical = mousePoint.Y + 15;
      double offsetY, offsetX;
      try
      {
        // The host window, or the application's main window, supplies the bounds through its
        // RenderSize. Any exception here falls to the catch, which keeps the vertical offset and
        // drops the horizontal correction.
        UIElement reference = (UIElement)(Window.GetWindow(e.Source as DependencyObject) ?? Application.Current.MainWindow);
        Size screen = reference.RenderSize;

        // Near the top edge and the right edge together, the vertical gap shrinks from 15 to 10.
        if (mousePoint.Y < ttPresenter.DesiredSize.Height)
        {
          if (mousePoint.X > screen.Width - ttPresenter.DesiredSize.Width)
          {
            offsetVertical = mousePoint.Y + 10;
          }
        }

        // offsetX is how far the tooltip would overrun the right edge. With mouse X 900, width 200
        // and window 1000: 915+200-1000=115, so HorizontalOffset becomes 800 and the right edge
        // lands at 1000.
        offsetX = Math.Max(0, offsetHorizontal + ttPresenter.DesiredSize.Width - screen.Width);
        offsetY = Math.Max(0, offsetVertical);
      }
      catch
      {
        offsetX = 0;
        offsetY = offsetVertical;
      }


      this.ToolTipPopup.HorizontalOffset = offsetHorizontal - offsetX;
      this.ToolTipPopup.VerticalOffset = offsetY;
      this.ToolTipVisible = true;
      this.ToolTipShowPending = false;

      this._hideTooltipCallback = (s,args)=>
      {
        this._hideTooltipTimer.Stop();
        this.HideTooltip();
      };
      this._hideTooltipTimer = new DispatcherTimer();
      // The tooltip hides after ten times the show timeout, so a timeout of 500 ms keeps it open
      // for 5 seconds.
      this._hideTooltipTimer.Interval = TimeSpan.FromMilliseconds((10 * LinearGauge.ShowToolTipTimeout));
      this._hideTooltipTimer.Tick += this._hideTooltipCallback;
      this._hideTooltipTimer.Start();
    }

    /// <summary>
    /// Returns the target's origin with a horizontal primary axis, so the offsets set in
    /// UpdateTooltip are measured from the target's top-left corner.
    /// </summary>
    private CustomPopupPlacement[] placePopup(Size popupSize, Size targetSize, Point offset)
    {
      CustomPopupPlacement r = new CustomPopupPlacement();
      r.PrimaryAxis=PopupPrimaryAxis.Horizontal;
      r.Point=new Point(0,0);
      return new CustomPopupPlacement[]{r};
    }

    private void EnsureTooltipMeasured(ContentControl toolTipControl)
    {
      Size availableSize = new Size(Double.PositiveInfinity, double.PositiveInfinity);
      toolTipControl.Measure(availableSize);
    }

    internal Point PointToClient(MouseEventArgs args)
    {
      return args.GetPosition(this.DrawingCanvas);
    }
    /// <summary>
    /// A UIElement or DataTemplate becomes the popup content, and a template is instantiated
    /// through LoadContent. A string is used as the format string of the type's formatter, which
    /// formats the data context; nothing changes when the item is null.
    /// </summary>
    private void UpdateToolTipContent(ContentControl toolTipControl, LinearGraphTooltipDataContext dc, string tooltipType)
    {
      var tt = this.ResolveTooltip(tooltipType);
      if (tt is UIElement || tt is DataTemplate)
      {
        // For a DataTemplate, Content holds the loaded element rather than the template, so this
        // test always passes and a fresh element is loaded on each call.
        if (toolTipControl.Content != tt)
        {
          var template = tt as DataTemplate;
          if (template != null)
          {
            tt = template.LoadContent();
          }
          toolTipControl.Content = tt as UIElement;
        }
      }
      else if (tt is string)
      {
        StringFormatter f = this.ResolveTooltipFormatter(tooltipType);
        if (f != null && dc.Item != null)
        {
          f.FormatString = (string)tt;
          toolTipControl.Content = f.Format(dc);
        }
      }
    }

    /// <summary>
    /// An unknown type yields null, so UpdateTooltip shows no new content for it unless forceReset
    /// is set.
    /// </summary>
    private object ResolveTooltip(string tooltipType)
    {
      switch (tooltipType)
      {
        case "range":
          return this.LinearGauge.RangeToolTip;
        case "needle":
          return this.LinearGauge.NeedleToolTip;
      }
      return null;
    }
    private StringFormatter ResolveTooltipFormatter(string tooltipType)
    {
      switch (tooltipType)
      {
        case "range":
          return this.LinearGauge.RangeToolTipFormatter;
        case "needle":
          return this.LinearGauge.NeedleToolTipFormatter;
      }
      return null;
    }

    /// <summary>
    /// For a range, the index must be valid in the gauge's Ranges or the indexer throws. A caption
    /// "Low" with values 0 and 30 gives the label "Low: 0-30". An unknown type returns an empty
    /// context whose Item is null.
    /// </summary>
    private LinearGraphTooltipDataContext ResolveTooltipContext(string tooltipType, int index)
    {
      LinearGraphTooltipDataContext dc = new LinearGraphTooltipDataContext();

      switch (tooltipType)
      {
        case "range":
          XamLinearGraphRange range = this.LinearGauge.Ranges[index];
          dc.Item = range;
          dc.ItemName = range.Caption;
          dc.Label = range.Caption + ": " + range.StartValue + "-" + range.EndValue;
          dc.Outline = range.Outline;
          dc.Thickness = range.StrokeThickness;
          // A range without its own brush takes the gauge's range brush for its index.
          dc.Brush = (range.Brush ?? this.LinearGauge.GetBrushByIndex(index, this.LinearGauge.RangeBrushes));
          break;
        case "needle":
          dc.Item = this.LinearGauge.Value;
          dc.ItemName = this.LinearGauge.NeedleName;
          // Without a needle name, the label is just the value text.
          dc.Label = this.LinearGauge.NeedleName != null ? String.Format("{0}: {1}", this.LinearGauge.NeedleName, this.LinearGauge.Value) : this.LinearGauge.Value.ToString();
          dc.Brush = this.LinearGauge.NeedleBrush;
          dc.Outline = this.LinearGauge.NeedleOutline;
          dc.Thickness = this.LinearGauge.NeedleStrokeThickness;
          break;
      }
      return dc;
    }

    public bool Ready()
    {
      return this.RootCanvas!=null;
    }

    public Path GetNeedlePath()
    {
      return _needlePath;
    }
    public Path GetScalePath()
    {
      return this._scalePath;
    }
    /// <summary>
    /// A default 0 by 0 size means the label is measured with no constraint.
    /// </summary>
    public Size GetLabelSize(TextBlock tb, Size availableSize=default(Size))
    {
      if (availableSize.Width==0 && availableSize.Height==0)
      {
        availableSize = new Size(Double.PositiveInfinity, Double.PositiveInfinity);
      }
      // A new copy is measured so the live label is never moved out of its canvas, since an
      // element may have only one parent.
      // This statement will use the control theme if set.
      var tbTmp = new TextBlock { Text = tb.Text, Style = tb.Style };
      // Without a style, the copy takes the gauge's font settings, so the measurement uses the
      // gauge font.
      if (tbTmp.Style == null)
      {
        tbTmp.FontFamily = this.LinearGauge.FontFamily;
        tbTmp.FontSize = this.LinearGauge.FontSize;
        tbTmp.FontStretch = this.LinearGauge.FontStretch;
        tbTmp.FontStyle = this.LinearGauge.FontStyle;
        tbTmp.FontWeight = this.LinearGauge.FontWeight;

      }
      var grid = new Grid();
      grid.Children.Add(tbTmp);
      grid.Measure(availableSize);
      return grid.DesiredSize;
    }

    /// <summary>
    /// Creates new formatters that replace any already on the gauge, and sets the first show delay
    /// to the full timeout.
    /// </summary>
    public void OnInit()
    {
      LinearGauge.RangeToolTipFormatter = new StringFormatter();
      LinearGauge.NeedleToolTipFormatter = new StringFormatter();

      this._showTooltipTimeout = this.LinearGauge.ShowToolTipTimeout;
      this._showTooltipTimer = null;
      this._hideTooltipTimer = null;
    }

    /// <summary>
    /// Invalidating the gauge's measure schedules a new layout pass.
    /// </summary>
    public void ScheduleArrange()
    {
      this.LinearGauge.InvalidateMeasure();
    }

    internal void PositionLabel(TextBlock tb, double x, double y)
    {
       Canvas.SetLeft(tb,x);
       Canvas.SetTop(tb, y);
    }

    internal void PositionDrawingCanvas(double x, double y)
    {
      Canvas.SetLeft(DrawingCanvas, x);
      Canvas.SetTop(DrawingCanvas, y);
    }

    internal void PositionTitlesCanvas(double x, double y)
    {
      Canvas.SetLeft(TitlesPanel, x);
      Canvas.SetTop(TitlesPanel, y);
    }

    public void ArrangeComplete()
    {
    }

    /// <summary>
    /// Each range's ZIndex equals its list position, so later ranges draw on top within
    /// RangeCanvas. The list is kept so the export can follow the same order.
    /// </summary>
    public void SetRangeRenderOrder(List<Path> ranges)
    {
      _rangesInOrder = ranges;
      for (int i = 0; i < ranges.Count; i++)
      {
        Panel.SetZIndex(ranges[i], i);
      }
    }
    /// <summary>
    /// Needles get the same index-based ZIndex, but the list is not kept.
    /// </summary>
    public void SetNeedlesRenderOrder(List<Path> needles)
    {
      for (int i = 0; i < needles.Count; i++)
      {
        Panel.SetZIndex(needles[i], i);
      }
    }

    public Path GetBackingPath()
    {
      return _backingPath;
    }
    public Path GetUnderlayPath()
    {
      return _underlayPath;
    }
    public Path GetOverlayPath()
    {
      return _overlayPath;
    }

    /// <summary>
    /// A null brush clears the local Foreground, so the text falls back to its style or an
    /// inherited value.
    /// </summary>
    internal void SetTextBrush(TextBlock tb, System.Windows.Media.Brush b)
    {
      if (b !=null)
      {
        tb.Foreground = b;
      }
      else
      {
        tb.ClearValue(TextBlock.ForegroundProperty);
      }
    }

    /// <summary>
    /// TextBlocks in PathCanvas are exported as scale labels and Paths there as tickmarks. Label
    /// sizes come from GetLabelSize with no constraint.
    /// </summary>
    protected internal virtual void ExportViewShapes(LinearGaugeVisualData linearGaugeVisualData)
    {
      linearGaugeVisualData.ScalePath = new PathVisualData("Scale", this._scalePath);
      linearGaugeVisualData.NeedlePath = new PathVisualData("Needle", this._needlePath);
      linearGaugeVisualData.BackingPath = new PathVisualData("Backing", this._backingPath);
      linearGaugeVisualData.OverlayPath = new PathVisualData("Overlay", this._overlayPath);
      linearGaugeVisualData.UnderlayPath = new PathVisualData("Underlay", this._underlayPath);

      foreach (TextBlock tb in this.PathCanvas.Children.OfType<TextBlock>())
      {
        var fi = FontUtil.GetFontInfo(tb, null);
        var textVisual = new LinearGraphScaleLabelVisualData();
        textVisual.LabelValue = tb.Text;
        textVisual.LabelPosition = new PointData(Canvas.GetLeft(tb), Canvas.GetTop(tb));
        textVisual.LabelSize = SizeData.FromSize(this.GetLabelSize(tb));
        textVisual.Appearance = AppearanceHelper.FromTextElement(tb, fi);
        linearGaugeVisualData.ScaleLabels.Add(textVisual);
      }

      foreach (Path p in this.PathCanvas.Children.OfType<Path>())
      {
        var tickmarkVisual = new LinearGraphScaleTickmarkVisualData();
        tickmarkVisual.TickPath = new PathVisualData("tickmarks", p);
        linearGaugeVisualData.ScaleTickmarks.Add(tickmarkVisual);
      }

      // Only visible ranges are exported, in render order; collapsed ones are skipped.
      var rangesToOutput=this._rangesInOrder.Where(x => x.Visibility==Visibility.Visible);
      foreach (var p in rangesToOutput)
      {
        var rangeVisual = new LinearGraphRangeVisualData();
        var rangepathvisual = new PathVisualData("range", p);
        rangeVisual.RangePath = rangepathvisual;
        linearGaugeVisualData.Ranges.Add(rangeVisual);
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

    internal void OnNeedleBrushesChanged(BrushCollection brushCollection1, BrushCollection brushCollection2)
    {
    }

    internal void OnNeedleOutlinesChanged(BrushCollection brushCollection1, BrushCollection brushCollection2)
    {
    }

    /// <summary>
    /// Returns null when no tooltip context is set, otherwise a snapshot of the last tooltip's
    /// index, point, type and data context.
    /// </summary>
    internal ToolTipInfo GetToolTipInfo()
    {
      if (this.ToolTipContext==null)
        return null;
      return new ToolTipInfo{Index = this._tooltipIndex, Point = this._tooltipPoint, Type = this._tooltipType, DataContext=this.ToolTipContext};
    }

    internal void PixelScalingRatioChanged()
    {
    }
  }
}
