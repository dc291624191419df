/*
 * Holds the saved settings for a Gann line: line color, width and style, one anchor made of Time1
 * and Value1, a second time Time2, and a Scale value, all stored through named private DataMember
 * fields. There is no constructor, so new instances start with every field at its type default,
 * and Name is not assigned here. GannFanTemplate and GannGridTemplate derive from this class and
 * reuse these members under their own contract names.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Media;

namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates
{
    /// <summary>
    /// The contract name is fixed as "GannLine", so renaming the class does not change the
    /// serialized type name.
    /// </summary>
    [DataContract(Name = "GannLine")]
    public class GannLineTemplate : BaseShapeTemplate, ICommonLineProperties, IGannParameters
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
        [DataMember(Name = "Scale")]
        private double _scale;

        public override string ObjectType => "Gann Line";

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

        public double Scale
        {
            get { return _scale; }
            set { _scale = value; }
        }
    }
}
