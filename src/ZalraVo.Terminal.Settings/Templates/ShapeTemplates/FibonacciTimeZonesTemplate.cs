/*
 * Holds the saved settings for a Fibonacci time zones drawing: line color, width and style, two
 * Time/Value anchor pairs, the look of the level lines, and the level set. All stored data lives
 * in the private DataMember fields under their Name strings, and the properties simply pass values
 * through. The constructor sets red lines, yellow levels, a dashed style and an empty FiboLevels.
 * The level methods supply whole-number Fibonacci counts rather than fractional ratios.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Media;

namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

[DataContract]
public class FibonacciTimeZonesTemplate : BaseShapeTemplate, ICommonLineProperties, IRectangleParameters, IFiboLevelsProperties
{
    [DataMember(Name = "Color")]
    private Color _color;
    [DataMember(Name = "Width")]
    private LineWidth _width;
    [DataMember(Name = "Style")]
    private LineStyle _style;
    [DataMember(Name = "Time1")]
    private DateTime _time1;
    [DataMember(Name = "Value1")]
    private double _value1;
    [DataMember(Name = "Time2")]
    private DateTime _time2;
    [DataMember(Name = "Value2")]
    private double _value2;
    [DataMember(Name = "IsRay")]
    private bool _isRay;
    [DataMember(Name = "LevelColor")]
    private Color _levelColor;
    [DataMember(Name = "LevelWidth")]
    private LineWidth _levelWidth;
    [DataMember(Name = "LevelStyle")]
    private LineStyle _levelStyle;
    [DataMember(Name = "Levels")]
    private FiboLevels _levels;

    public override string ObjectType => "Fibonacci Time Zones";

    /// <summary>
    /// Objects made with new get these defaults. Width, LevelWidth and LevelStyle stay at their
    /// enum defaults, and a serializer that skips constructors leaves missing members at type
    /// defaults.
    /// </summary>
    public FibonacciTimeZonesTemplate()
    {
        Name = ObjectType;
        Color = Colors.Red;
        LevelColor = Colors.Yellow;
        Style = LineStyle.Dash;

        _levels = new FiboLevels();
    }

    public Color Color
    {
        get { return _color; }
        set { _color = value; }
    }

    public LineWidth Width
    {
        get { return _width; }
        set { _width = value; }
    }

    public LineStyle Style
    {
        get { return _style; }
        set { _style = value; }
    }

    public DateTime Time1
    {
        get { return _time1; }
        set { _time1 = value; }
    }

    public double Value1
    {
        get { return _value1; }
        set { _value1 = value; }
    }

    public DateTime Time2
    {
        get { return _time2; }
        set { _time2 = value; }
    }

    public double Value2
    {
        get { return _value2; }
        set { _value2 = value; }
    }

    public Color LevelColor
    {
        get { return _levelColor; }
        set { _levelColor = value; }
    }

    public LineWidth LevelWidth
    {
        get { return _levelWidth; }
        set { _levelWidth = value; }
    }

    public LineStyle LevelStyle
    {
        get { return _levelStyle; }
        set { _levelStyle = value; }
    }

    public FiboLevels Levels
    {
        get { return _levels; }
        set { _levels = value; }
    }

    /// <summary>
    /// Wraps each default pair in a FiboLevelTemplate with the decimal cast to double. For example,
    /// (13m, "13") gives Level 13.0 and Description "13". Every call returns a fresh list.
    /// </summary>
    public List<FiboLevelTemplate> GetDefaultLevels()
    {
        return GetDefaultFiboLevels().Select(l => new FiboLevelTemplate { Level = (double)l.Item1, Description = l.Item2 }).ToList();
    }

    /// <summary>
    /// Returns nine ascending whole numbers, 0, 1, 2, 3, 5, 8, 13, 21 and 34. From 3 onward, each
    /// equals the sum of the two before it; for example, 21 = 8 + 13. The labels are the plain
    /// integers.
    /// </summary>
    public static List<Tuple<decimal, string>> GetDefaultFiboLevels()
    {
        return new List<Tuple<decimal, string>>
        {
            new(0m, "0"),
            new(1m, "1"),
            new(2m, "2"),
            new(3m, "3"),
            new(5m, "5"),
            new(8m, "8"),
            new(13m, "13"),
            new(21m, "21"),
            new(34m, "34"),
        };
    }
}
