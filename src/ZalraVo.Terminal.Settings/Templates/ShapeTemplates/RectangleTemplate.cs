/*
 * Holds the saved settings for a rectangle: border color, width and style, a draw-as-background
 * flag, and two Time/Value anchor pairs. Serialization uses the private DataMember fields by their
 * Name strings. The constructor sets only Name and a blue color, so width, style and the flag
 * start at their type defaults.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Media;

namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

[DataContract(Name = "Rectangle")]
public class RectangleTemplate : BaseShapeTemplate, ICommonShapeProperties, ICommonLineProperties, IRectangleParameters
{
    [DataMember(Name = "Color")]
    private Color _color;
    [DataMember(Name = "Width")]
    private LineWidth _width;
    [DataMember(Name = "Style")]
    private LineStyle _style;
    [DataMember(Name = "Value")]
    private double _value;
    [DataMember(Name = "IsDrawAsBackground")]
    private bool _isDrawAsBackground;
    /// <summary>
    /// Time1/Value1 and Time2/Value2 form two anchor pairs. Nothing here orders them, so Time1 may
    /// be later than Time2 and Value1 higher than Value2.
    /// </summary>
    [DataMember(Name = "Time1")]
    private DateTime _time1;
    [DataMember(Name = "Value1")]
    private double _value1;
    [DataMember(Name = "Time2")]
    private DateTime _time2;
    [DataMember(Name = "Value2")]
    private double _value2;

    public override string ObjectType => "Rectangle";

    /// <summary>
    /// Name becomes "Rectangle" through ObjectType. Objects read by a serializer that skips
    /// constructors get their values from the stored data, or type defaults where a key is missing.
    /// </summary>
    public RectangleTemplate()
    {
        Name = ObjectType;
        Color = Colors.Blue;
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

    public bool IsDrawAsBackground
    {
        get { return _isDrawAsBackground; }
        set { _isDrawAsBackground = value; }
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
}
