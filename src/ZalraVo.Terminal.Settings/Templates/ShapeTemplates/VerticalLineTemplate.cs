/*
 * Serializable template for a vertical line at one time, with color, width and style, each saved
 * under its DataMember key. It has no constructor of its own, so a new instance holds default
 * values throughout apart from whatever BaseShapeTemplate sets.
 */
using System;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;

namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates
{
    /// <summary>
    /// System Vertical Line Template
    /// </summary>
    [DataContract(Name = "VerticalLine")]
    public class VerticalLineTemplate : BaseShapeTemplate, ICommonLineProperties, IVerticalLineParameters
    {
        [DataMember(Name = "Color")]
        private Color _color;
        [DataMember(Name = "Width")]
        private LineWidth _width;
        [DataMember(Name = "Style")]
        private LineStyle _style;
        /// <summary>
        /// Holds the single time for the line; unlike the other line templates, no price value is
        /// stored.
        /// </summary>
        [DataMember(Name = "Time")]
        private DateTime _time;

        public override string ObjectType => "Vertical Line";

        public Color Color { get => _color; set => _color = value; } // Color
        public LineWidth Width { get => _width; set => _width = value; } // Width
        public LineStyle Style { get => _style; set => _style = value; } // Style
        public DateTime Time { get => _time; set => _time = value; } // Time
    }
}
