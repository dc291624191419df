/*
 * Holds the saved settings for a regression channel: line color, width and style, a time range
 * from Time1 to Time2, and a ray flag, stored through the private DataMember fields. It keeps no
 * price values, only the two times. The constructor sets Name to "Regression Channel" and the
 * color to red.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Media;

namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

[DataContract(Name = "RegressionChannel")]
public class RegressionChannelTemplate : BaseShapeTemplate, ICommonLineProperties, IRegressionChannelParameters
{
    [DataMember(Name = "Color")]
    private Color _color;
    [DataMember(Name = "Width")]
    private LineWidth _width;
    [DataMember(Name = "Style")]
    private LineStyle _style;
    /// <summary>
    /// The setters accept any pair of times; nothing here checks that Time1 comes before Time2.
    /// </summary>
    [DataMember(Name = "Time1")]
    private DateTime _time1;
    [DataMember(Name = "Time2")]
    private DateTime _time2;
    [DataMember(Name = "IsRay")]
    private bool _isRay;

    public override string ObjectType => "Regression Channel";

    /// <summary>
    /// Width and Style are not set, so they keep their enum defaults on new instances.
    /// </summary>
    public RegressionChannelTemplate()
    {
        Name = ObjectType;
        Color = Colors.Red;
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

    public DateTime Time2
    {
        get { return _time2; }
        set { _time2 = value; }
    }

    public bool IsRay
    {
        get { return _isRay; }
        set { _isRay = value; }
    }
}
