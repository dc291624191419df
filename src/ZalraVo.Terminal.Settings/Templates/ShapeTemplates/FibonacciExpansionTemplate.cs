/*
 * Holds the saved settings for a three-point Fibonacci expansion drawing: line color, width and
 * style, three Time/Value anchor pairs, a ray flag, the look of the level lines, and the level
 * set. Only the private fields carry DataMember, so the stored keys are the Name strings on those
 * fields, and the public properties just read and write them. The constructor fills display
 * defaults, and the two level methods supply the stock ratios as ready-made FiboLevelTemplate
 * objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Media;

namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

/// <summary>
/// No contract Name is given, so the serialized type name defaults to the class name, and renaming
/// the class changes it.
/// </summary>
[DataContract]
public class FibonacciExpansionTemplate : BaseShapeTemplate, ICommonLineProperties, IFibonacciChannelParameters, IFiboLevelsProperties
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
    [DataMember(Name = "Time3")]
    private DateTime _time3;
    [DataMember(Name = "Value3")]
    private double _value3;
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

    public override string ObjectType => "Fibonacci Expansion";

    /// <summary>
    /// These defaults apply only to objects made with new. A serializer that skips constructors
    /// leaves any member missing from the stored data at its type default, so Levels can then be
    /// null. Width, LevelWidth and LevelStyle are not set here and keep their enum defaults.
    /// </summary>
    public FibonacciExpansionTemplate()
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
        set
        {
            _width = value;
        }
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

    public DateTime Time3
    {
        get { return _time3; }
        set { _time3 = value; }
    }

    public double Value3
    {
        get { return _value3; }
        set { _value3 = value; }
    }

    public bool IsRay
    {
        get { return _isRay; }
        set { _isRay = value; }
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
    /// Converts each static default pair into a FiboLevelTemplate, casting the decimal ratio to
    /// double. For example, (1.618m, "FE 161.8") becomes Level 1.618 with Description "FE 161.8". A
    /// new list is built on every call, so callers can change it without touching the defaults.
    /// </summary>
    public List<FiboLevelTemplate> GetDefaultLevels()
    {
        return GetDefaultFiboLevels().Select(l => new FiboLevelTemplate { Level = (double)l.Item1, Description = l.Item2 }).ToList();
    }

    /// <summary>
    /// Returns three ascending ratios, 0.618, 1 and 1.618. They are stored as decimal, so the
    /// literals stay exact until GetDefaultLevels casts them.
    /// </summary>
    public static List<Tuple<decimal, string>> GetDefaultFiboLevels()
    {
        return new List<Tuple<decimal, string>>
        {
            new(0.618m, "FE 61.8"),
            new(1m, "FE 100.0"),
            new(1.618m, "FE 161.8"),
        };
    }
}
