// Stand-in for the Infragistics gauges' internal classes, which are not part of this commit: the frames, scalers, ranges and visual data that the gauges call.
using System.Collections.Generic;

namespace Infragistics.Controls.Gauges.VisualData
{
    /// <summary>
    /// What a gauge drew, as exported by ExportVisualData.
    /// </summary>
    public class GaugeVisualData
    {
        /// <summary>
        /// No constructor sets these, so each stays null until whoever builds the export assigns
        /// it. A reader has to check for null before using any of them.
        /// </summary>
        public RectData Viewport { get; set; }
        public ScaleLabelVisualDataList ScaleLabels { get; set; }
        public ScaleTickmarkVisualDataList ScaleTickmarks { get; set; }
        public RangeVisualDataList Ranges { get; set; }
        public NeedleVisualData Needle { get; set; }
        public PathVisualData ScalePath { get; set; }
        public PathVisualData NeedlePath { get; set; }
        public PathVisualData BackingPath { get; set; }
        public PathVisualData OverlayPath { get; set; }
        public PathVisualData UnderlayPath { get; set; }
    }

    /// <summary>
    /// This differs from GaugeVisualData by having a ToolTip, lists of the LinearGraph element
    /// types, and a needle described by a Value rather than an Angle.
    /// </summary>
    public class LinearGaugeVisualData
    {
        public RectData Viewport { get; set; }
        public LinearGraphScaleLabelVisualDataList ScaleLabels { get; set; }
        public LinearGraphScaleTickmarkVisualDataList ScaleTickmarks { get; set; }
        public LinearGraphRangeVisualDataList Ranges { get; set; }
        public LinearNeedleVisualData Needle { get; set; }
        public LinearGraphToolTipVisualData ToolTip { get; set; }
        public PathVisualData ScalePath { get; set; }
        public PathVisualData NeedlePath { get; set; }
        public PathVisualData BackingPath { get; set; }
        public PathVisualData OverlayPath { get; set; }
        public PathVisualData UnderlayPath { get; set; }
    }

    /// <summary>
    /// A bullet graph has no needle; Value and TargetValue describe its value bar and target
    /// marker, and each has its own path, along with ScaleBackgroundPath.
    /// </summary>
    public class BulletGraphVisualData
    {
        public RectData Viewport { get; set; }
        public LinearGraphScaleLabelVisualDataList ScaleLabels { get; set; }
        public LinearGraphScaleTickmarkVisualDataList ScaleTickmarks { get; set; }
        public LinearGraphRangeVisualDataList Ranges { get; set; }
        public ValueVisualData Value { get; set; }
        public BulletGraphTargetValueVisualData TargetValue { get; set; }
        public LinearGraphToolTipVisualData ToolTip { get; set; }
        public PathVisualData ScalePath { get; set; }
        public PathVisualData ScaleBackgroundPath { get; set; }
        public PathVisualData ValuePath { get; set; }
        public PathVisualData TargetValuePath { get; set; }
        public PathVisualData BackingPath { get; set; }
        public PathVisualData OverlayPath { get; set; }
        public PathVisualData UnderlayPath { get; set; }
    }

    /// <summary>
    /// An item a tooltip can be about.
    /// </summary>
    public class ToolTipItemVisualData
    {
    }

    /// <summary>
    /// Needles, values, targets and ranges all derive from ToolTipItemVisualData, so any of them
    /// can be the Item of a LinearGraphToolTipVisualData.
    /// </summary>
    public class NeedleVisualData : ToolTipItemVisualData
    {
        public double Angle { get; set; }
    }

    public class LinearNeedleVisualData : ToolTipItemVisualData
    {
        public double Value { get; set; }
    }

    public class ValueVisualData : ToolTipItemVisualData
    {
        public double Value { get; set; }
    }

    public class BulletGraphTargetValueVisualData : ToolTipItemVisualData
    {
        public double Value { get; set; }
    }

    public class RangeVisualData : ToolTipItemVisualData
    {
        public PathVisualData RangePath { get; set; }
    }

    /// <summary>
    /// This type is a sibling of RangeVisualData, not a subclass of it, so it cannot be placed in a
    /// RangeVisualDataList.
    /// </summary>
    public class LinearGraphRangeVisualData : ToolTipItemVisualData
    {
        public PathVisualData RangePath { get; set; }
    }

    public class ScaleLabelVisualData
    {
        public string LabelValue { get; set; }
        public PointData LabelPosition { get; set; }
        public SizeData LabelSize { get; set; }
        public TextAppearanceData Appearance { get; set; }
    }

    /// <summary>
    /// This adds no members, but as a separate type a LinearGraphScaleLabelVisualDataList is not a
    /// ScaleLabelVisualDataList, because List&lt;T&gt; does not convert between element types, even
    /// though each item is a ScaleLabelVisualData.
    /// </summary>
    public class LinearGraphScaleLabelVisualData : ScaleLabelVisualData
    {
    }

    public class ScaleTickmarkVisualData
    {
        public PathVisualData TickPath { get; set; }
    }

    public class LinearGraphScaleTickmarkVisualData : ScaleTickmarkVisualData
    {
    }

    public class LinearGraphToolTipVisualData
    {
        /// <summary>
        /// Item is typed as the base class, so a reader has to test its runtime type to know
        /// whether it is a needle, value, target or range.
        /// </summary>
        public ToolTipItemVisualData Item { get; set; }
        public BrushAppearanceData ItemBrush { get; set; }
        public BrushAppearanceData Outline { get; set; }
        public double Thickness { get; set; }
    }

    /// <summary>
    /// These named list types add no members; they give each list of elements its own concrete
    /// type.
    /// </summary>
    public class ScaleLabelVisualDataList : List<ScaleLabelVisualData>
    {
    }

    public class ScaleTickmarkVisualDataList : List<ScaleTickmarkVisualData>
    {
    }

    public class RangeVisualDataList : List<RangeVisualData>
    {
    }

    public class LinearGraphScaleLabelVisualDataList : List<LinearGraphScaleLabelVisualData>
    {
    }

    public class LinearGraphScaleTickmarkVisualDataList : List<LinearGraphScaleTickmarkVisualData>
    {
    }

    public class LinearGraphRangeVisualDataList : List<LinearGraphRangeVisualData>
    {
    }
}
