// Stand-in for Nevron Chart, which no registry serves: axes with their view range, paging view, dock anchor and scale configurator (labels, ticks, ruler, grid and sections).
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using Nevron.Collections;
using Nevron.GraphicsCore;

namespace Nevron.Chart
{
    public class NAxis
    {
        public bool Visible { get; set; }

        public NAxisView View { get; set; }

        public NAxisPagingView PagingView { get; set; }

        public NAxisAnchor Anchor { get; set; }

        public NScaleConfigurator ScaleConfigurator { get; set; } = new NLinearScaleConfigurator();

        // The stand-in draws no axes, so there is no scale to recompute.
        public void InvalidateScale()
        {
        }
    }

    public abstract class NAxisView
    {
    }

    public class NRangeAxisView : NAxisView
    {
        public NRangeAxisView(NRange1DD range, bool beginInclusive, bool endInclusive)
        {
            Range = range;
            BeginInclusive = beginInclusive;
            EndInclusive = endInclusive;
        }

        public NRange1DD Range { get; }

        public bool BeginInclusive { get; }

        public bool EndInclusive { get; }
    }

    public abstract class NAxisPagingView
    {
        protected NAxisPagingView(NRange1DD viewRange)
        {
            ViewRange = viewRange;
        }

        public NRange1DD ViewRange { get; set; }
    }

    public class NNumericAxisPagingView : NAxisPagingView
    {
        public NNumericAxisPagingView(NRange1DD viewRange)
            : base(viewRange)
        {
        }
    }

    public abstract class NAxisAnchor
    {
    }

    public class NDockAxisAnchor : NAxisAnchor
    {
        public NDockAxisAnchor(AxisDockZone dockZone, bool beforeSeries)
        {
            DockZone = dockZone;
            BeforeSeries = beforeSeries;
        }

        public AxisDockZone DockZone { get; }

        public bool BeforeSeries { get; }
    }

    public class NScaleRulerStyle
    {
        public NStrokeStyle BorderStyle { get; set; } = new NStrokeStyle();
    }

    public class NScaleTickStyle
    {
        public NLength Length { get; set; } = new NLength(5);
    }

    public class NScaleGridStyle
    {
        private readonly HashSet<ChartWallType> _walls = new HashSet<ChartWallType>();

        public NStrokeStyle LineStyle { get; set; } = new NStrokeStyle();

        /// <summary>
        /// The stub only records which walls are chosen and nothing reads the set, so no grid line
        /// appears, whereas Nevron draws the scale's grid on each wall set to show it.
        /// </summary>
        public void SetShowAtWall(ChartWallType wall, bool show)
        {
            if (show)
                _walls.Add(wall);
            else
                _walls.Remove(wall);
        }
    }

    public class NScaleSectionStyle : NScaleGridStyle
    {
        public NRange1DD Range { get; set; }

        public NFillStyle RangeFillStyle { get; set; }

        public NStrokeStyle MajorGridStrokeStyle { get; set; }

        public NStrokeStyle MinorGridStrokeStyle { get; set; }
    }

    public class NScaleLabelStyle
    {
        public NTextStyle TextStyle { get; set; }
    }

    public class NValueScaleLabelStyle : NScaleLabelStyle
    {
        public ContentAlignment ContentAlignment { get; set; }

        public bool KeepInsideRuler { get; set; }
    }

    public class NCustomValueLabel
    {
        public NCustomValueLabel(double value, string text)
        {
            Value = value;
            Text = text;
        }

        public double Value { get; set; }

        public string Text { get; set; }

        public NScaleLabelStyle Style { get; set; }
    }

    public class NCustomLabelCollection : Collection<NCustomValueLabel>
    {
    }

    public abstract class NValueFormatter
    {
    }

    public class NNumericValueFormatter : NValueFormatter
    {
        public NNumericValueFormatter(string formatString)
        {
            FormatString = formatString;
        }

        public string FormatString { get; set; }

        public CultureInfo CultureInfo { get; set; } = CultureInfo.CurrentCulture;
    }

    public abstract class NScaleConfigurator
    {
        public NScaleRulerStyle RulerStyle { get; set; } = new NScaleRulerStyle();

        public NScaleTickStyle InnerMajorTickStyle { get; set; } = new NScaleTickStyle();

        public NScaleTickStyle OuterMajorTickStyle { get; set; } = new NScaleTickStyle();

        public NScaleGridStyle MajorGridStyle { get; set; } = new NScaleGridStyle();

        public NScaleGridStyle MinorGridStyle { get; set; } = new NScaleGridStyle();

        public bool AutoLabels { get; set; } = true;

        public MajorTickMode MajorTickMode { get; set; }

        public NValueScaleLabelStyle LabelStyle { get; set; } = new NValueScaleLabelStyle();

        public LabelFitMode[] LabelFitModes { get; set; }

        public LabelFitMode[] CustomLabelFitModes { get; set; }

        public bool CreateNewLevelForCustomLabels { get; set; } = true;

        public NCustomLabelCollection CustomLabels { get; set; } = new NCustomLabelCollection();

        public NDoubleList CustomMajorTicks { get; set; } = new NDoubleList();

        public NDoubleList CustomMinorTicks { get; set; } = new NDoubleList();

        public Collection<NScaleSectionStyle> Sections { get; } = new Collection<NScaleSectionStyle>();
    }

    public class NLinearScaleConfigurator : NScaleConfigurator
    {
        public NValueFormatter LabelValueFormatter { get; set; }
    }
}
