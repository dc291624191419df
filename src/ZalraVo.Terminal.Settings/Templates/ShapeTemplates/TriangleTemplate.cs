/*
 * Serializable template for a triangle given by three time and value points, with color, line
 * width, line style and a background-drawing flag. Its constructor sets only the name and a blue
 * color. Width, style and the points stay at their default values until set. Each DataMember name
 * is the saved key, and the ObjectType override returns a fixed label.
 */
using System;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;

namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates
{
    /// <summary>
    /// System Triangle Template
    /// </summary>
    [DataContract(Name = "Triangle")]
    public class TriangleTemplate : BaseShapeTemplate, ICommonShapeProperties, ITriangleParameters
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

        public override string ObjectType => "Triangle";

        /// <summary>
        /// Runs only for objects built in code. Unlike the symbol and text templates, it does not
        /// set Description, which keeps whatever BaseShapeTemplate gives it.
        /// </summary>
        public TriangleTemplate()
        {
            Name = "Triangle";
            Color = Colors.Blue;
        }

        public Color Color { get => _color; set => _color = value; } // Color
        public LineWidth Width { get => _width; set => _width = value; } // Width
        public LineStyle Style { get => _style; set => _style = value; } // Style
        public bool IsDrawAsBackground { get => _isDrawAsBackground; set => _isDrawAsBackground = value; } // IsDrawAsBackground
        /// <summary>
        /// The three corners are independent time and value pairs; nothing here orders them by time
        /// or checks that they differ.
        /// </summary>
        public DateTime Time1 { get => _time1; set => _time1 = value; } // Time1
        public double Value1 { get => _value1; set => _value1 = value; } // Value1
        public DateTime Time2 { get => _time2; set => _time2 = value; } // Time2
        public double Value2 { get => _value2; set => _value2 = value; } // Value2
        public DateTime Time3 { get => _time3; set => _time3 = value; } // Time3
        public double Value3 { get => _value3; set => _value3 = value; } // Value3
    }
}
