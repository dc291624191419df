/*
 * Holds the saved settings for a horizontal line: color, width, style and one Value, each kept in
 * a private DataMember field under the given Name. With no constructor, new instances start at
 * type defaults, and Name is not assigned here, unlike in the Fibonacci templates.
 */
using System.Runtime.Serialization;
using System.Windows.Media;

namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates
{
    [DataContract(Name = "HorizontalLine")]
    public class HorizontalLineTemplate : BaseShapeTemplate, ICommonLineProperties, IHorizontalLineParameters
    {
        [DataMember(Name = "Color")]
        private Color _color;
        [DataMember(Name = "Width")]
        private LineWidth _width;
        [DataMember(Name = "Style")]
        private LineStyle _style;
        /// <summary>
        /// Only a value is stored; this shape keeps no time.
        /// </summary>
        [DataMember(Name = "Value")]
        private double _value;

        public override string ObjectType => "Horizontal Line";

        public Color Color
        {
            get { return _color; }
            set
            {
                _color = value;
            }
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

        public double Value
        {
            get { return _value; }
            set { _value = value; }
        }
    }
}
