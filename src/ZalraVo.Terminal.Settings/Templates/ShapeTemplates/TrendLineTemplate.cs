/*
 * Serializable template for a two-point trend line with color, width, style and a ray flag. It has
 * no constructor of its own, so color, width and style start at their types' defaults unless a
 * caller sets them. Each DataMember name is the key under which that value is saved.
 */
using System;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;

namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates
{
    /// <summary>
    /// System TrendLine Template
    /// </summary>
    [DataContract(Name = "TrendLine")]
    public class TrendLineTemplate : BaseShapeTemplate, ICommonLineProperties, ITrendLineParameters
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

        /// <summary>
        /// Label returned for every instance; the serialized contract name is TrendLine, without
        /// the space.
        /// </summary>
        public override string ObjectType => "Trend Line";

        public Color Color { get => _color; set => _color = value; } // Color
        public LineWidth Width { get => _width; set => _width = value; } //Width
        public LineStyle Style { get => _style; set => _style = value; } // Style
        public DateTime Time1 { get => _time1; set => _time1 = value; } // Time1
        public double Value1 { get => _value1; set => _value1 = value; } // Value1
        public DateTime Time2 { get => _time2; set => _time2 = value; } // Time2
        public double Value2 { get => _value2; set => _value2 = value; } // Value2
        public bool IsRay { get => _isRay; set => _isRay = value; } // IsRay
    }
}
