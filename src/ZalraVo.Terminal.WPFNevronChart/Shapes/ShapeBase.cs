/*
 * Common base for chart shapes, holding identity, naming, window placement, edit state and
 * per-timeframe visibility. Each instance gets a fresh Guid, and equality compares only that Guid.
 * Derived shapes supply drawing, initialisation and hit-testing. CopyFrom and the virtual no-op
 * hooks (magnet, recalculate, view-coordinate copy) let subclasses add shape-specific behaviour.
 */
namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
    public abstract class ShapeBase : ZalraVo.Terminal.WPFNevronChart.Model.IWindowId, IVisibleByPeriod, System.IEquatable<ShapeBase>
    {
        /// <summary>
        /// Scale for GetRoundedDouble, fixing stored values to six decimal places.
        /// </summary>
        private static double _roundYto = 1000000.0;
        private bool _isEditing;
        protected string DefaultName;
        public abstract string ShapePropertiesKey { get; }
        /// <summary>
        /// Per-timeframe visibility flags, all on by default so a new shape shows on every period.
        /// </summary>
        public bool IsS1Selected { get; set; } = true;
        public bool IsS10Selected { get; set; } = true;
        public bool IsM1Selected { get; set; } = true;
        public bool IsM5Selected { get; set; } = true;
        public bool IsM15Selected { get; set; } = true;
        public bool IsM30Selected { get; set; } = true;
        public bool IsH1Selected { get; set; } = true;
        public bool IsH4Selected { get; set; } = true;
        public bool IsDailySelected { get; set; } = true;
        public bool IsWeeklySelected { get; set; } = true;
        public bool IsMonthlySelected { get; set; } = true;
        protected ShapeBase()
        {
            // The Guid is the shape's identity for Equals, and CopyFrom does not copy it.
            Guid = System.Guid.NewGuid().ToString();
        }
        public abstract bool Init(Nevron.Chart.WinForm.NChartControl chartControl, ZalraVo.Terminal.WPFNevronChart.Model.ChartCollection charts, System.Drawing.Point cursorPt);
        public abstract void DrawOverlay(Nevron.Chart.WinForm.NChartControl chartControl, ZalraVo.Terminal.WPFNevronChart.Model.ChartCollection charts, System.Drawing.Graphics g, ZalraVo.Terminal.WPFNevronChart.Model.BaseDataModel dm);
        public abstract void Draw(Nevron.Chart.WinForm.NChartControl chartControl, ZalraVo.Terminal.WPFNevronChart.Chart.BaseChart charts, System.Drawing.Graphics g, ZalraVo.Terminal.WPFNevronChart.Model.BaseDataModel dm, System.Drawing.Rectangle gridRect, bool isNewShape = false);
        public abstract bool IsShapeUnderCursor(System.Drawing.Point[] arrPt, Nevron.Chart.WinForm.NChartControl chartControl, ZalraVo.Terminal.WPFNevronChart.Chart.BaseChart chart, ZalraVo.Terminal.WPFNevronChart.Model.BaseDataModel dm);
        public string Guid { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int WindowId { get; set; }
        public int DefaultWindowId { get; set; }
        public bool IsSelected { get; set; }
        public virtual bool IsEditing
        {
            get
            {
                return _isEditing;
            }
            // Leaving edit mode always clears IsChanged, so it must be read before IsEditing is
            // set to false.
            set
            {
                _isEditing = value;
                if (!_isEditing)
                    IsChanged = false;
            }
        }
        public bool IsChanged { get; set; }
        public virtual bool IsInitialized
        {
            get
            {
                return true;
            }
        }
        public int ZIndex { get; set; }
        public ulong Generation { get; set; }
        public string ToolTip { get; set; }
        /// <summary>
        /// Copies naming, tooltip, window and visibility settings. Guid, ZIndex, Generation,
        /// IsEditing and IsChanged stay as they are on the target.
        /// </summary>
        public virtual void CopyFrom(ShapeBase shape)
        {
            Name = shape.Name;
            Description = shape.Description;
            ToolTip = shape.ToolTip;
            WindowId = shape.WindowId;
            DefaultWindowId = shape.DefaultWindowId;
            IsSelected = shape.IsSelected;
            IsS1Selected = shape.IsS1Selected;
            IsS10Selected = shape.IsS10Selected;
            IsM1Selected = shape.IsM1Selected;
            IsM5Selected = shape.IsM5Selected;
            IsM15Selected = shape.IsM15Selected;
            IsM30Selected = shape.IsM30Selected;
            IsH1Selected = shape.IsH1Selected;
            IsH4Selected = shape.IsH4Selected;
            IsDailySelected = shape.IsDailySelected;
            IsWeeklySelected = shape.IsWeeklySelected;
            IsMonthlySelected = shape.IsMonthlySelected;
        }
        public void ResetName()
        {
            Name = DefaultName;
        }
        public virtual void MagnetPoint(int magnetSens, Nevron.Chart.WinForm.NChartControl chartControl, ZalraVo.Terminal.WPFNevronChart.Chart.BaseChart chart, ZalraVo.Terminal.WPFNevronChart.Model.BaseDataModel dm)
        {
        }
        public virtual void MagnetLine(int magnetSens, Nevron.Chart.WinForm.NChartControl chartControl, ZalraVo.Terminal.WPFNevronChart.Chart.BaseChart chart, ZalraVo.Terminal.WPFNevronChart.Model.BaseDataModel dm)
        {
        }
        public virtual void Recalculate(ZalraVo.Terminal.WPFNevronChart.Model.BaseDataModel dm)
        { }
        public virtual void CopyViewCoordinates(ShapeBase shape)
        { }
        /// <summary>
        /// A set ToolTip wins, and a lone newline acts as a marker for an empty tooltip. Otherwise
        /// Name, Description and the extra text are joined with newlines, skipping empty parts.
        /// </summary>
        public virtual string GetToolTip(ZalraVo.Terminal.WPFNevronChart.Chart.BaseChart chart, string additional)
        {
            if (!string.IsNullOrEmpty(ToolTip))
                return ToolTip == "\n" ? string.Empty : ToolTip;
            else
            {
                var sb = new System.Text.StringBuilder(Name);
                if (!string.IsNullOrEmpty(Description))
                {
                    sb.Append(System.Environment.NewLine);
                    sb.Append(Description);
                }
                if (!string.IsNullOrEmpty(additional))
                {
                    sb.Append(System.Environment.NewLine);
                    sb.Append(additional);
                }
                return sb.ToString();
            }
        }
        /// <summary>
        /// Two distinct instances are equal when their Guid strings match; a null argument gives
        /// false.
        /// </summary>
        public bool Equals(ShapeBase other)
        {
            if (other == null)
                return false;
            return other.Guid == Guid;
        }
        /// <summary>
        /// Multiplies by a million, rounds, then divides: 1.23456789 becomes 1234567.89, rounds to
        /// 1234568, and gives 1.234568. Math.Round here rounds midpoints to even, and format does
        /// not affect the result.
        /// </summary>
        protected static double GetRoundedDouble(double d, string format)
        {
            return System.Math.Round(d * _roundYto) / _roundYto;
        }
    }
}
