/*
 * Holds the saved settings for a standard deviation channel: line color, width and style, a Time1
 * to Time2 range, a ray flag and a Deviations number, serialized through the private DataMember
 * fields. The contract name "StandardDeviationChannel" differs from the class name, so renaming
 * the class leaves the stored type name unchanged. Like the regression channel template, it stores
 * no price values.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Media;

namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

[DataContract(Name = "StandardDeviationChannel")]
public class StandardDeviationTemplate : BaseShapeTemplate, ICommonLineProperties, IStandardDeviationChannelParameters
{
    [DataMember(Name = "Color")]
    private Color _color;
    [DataMember(Name = "Width")]
    private LineWidth _width;
    [DataMember(Name = "Style")]
    private LineStyle _style;
    [DataMember(Name = "Time1")]
    private DateTime _time1;
    [DataMember(Name = "Time2")]
    private DateTime _time2;
    [DataMember(Name = "IsRay")]
    private bool _isRay;
    [DataMember(Name = "Deviations")]
    private double _deviations;

    public override string ObjectType => "Standard Deviation Channel";

    /// <summary>
    /// Only Name and Color are set here, so Deviations starts at 0 on instances made with new
    /// unless a caller assigns it.
    /// </summary>
    public StandardDeviationTemplate()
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

    public double Deviations
    {
        get { return _deviations; }
        set { _deviations = value; }
    }
}
