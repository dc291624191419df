/*
 * Holds the saved settings for a text label: color, font size and family, X and Y distances, an
 * anchor and an angle, with serialization going through the private DataMember fields. The
 * constructor gives gray, size-10 Arial text, with Name and Description both set to "Label".
 * XDistance, YDistance, Anchor and Angle stay at their type defaults. No time or value fields are
 * stored.
 */
using System.Runtime.Serialization;
using System.Windows.Media;

namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates
{
    [DataContract(Name = "Label")]
    public class LabelTemplate : BaseShapeTemplate, ICommonTextProperties, ILabelParameters
    {
        [DataMember(Name = "Color")]
        private Color _color;
        [DataMember(Name = "Size")]
        private int _size;
        [DataMember(Name = "FontFamilyName")]
        private string _fontFamilyName;
        /// <summary>
        /// These stored keys contain a hyphen and differ from the XDistance and YDistance property
        /// names. Keep the key text unchanged so that saved data still maps to these fields.
        /// </summary>
        [DataMember(Name = "X-Distance")]
        private int _xDistance;
        [DataMember(Name = "Y-Distance")]
        private int _yDistance;
        [DataMember(Name = "Anchor")]
        private AnchorType _anchor;
        [DataMember(Name = "Angle")]
        private double _angle;

        public override string ObjectType => "Label";

        public LabelTemplate()
        {
            Name = ObjectType;
            Description = "Label";
            Color = Colors.Gray;
            Size = 10;
            FontFamilyName = "Arial";
        }

        public Color Color
        {
            get { return _color; }
            set
            {
                _color = value;
            }
        }

        public int Size
        {
            get { return _size; }
            set
            {
                _size = value;
            }
        }

        public string FontFamilyName
        {
            get { return _fontFamilyName; }
            set
            {
                _fontFamilyName = value;
            }
        }

        public int XDistance
        {
            get { return _xDistance; }
            set { _xDistance = value; }
        }

        public int YDistance
        {
            get { return _yDistance; }
            set { _yDistance = value; }
        }

        public AnchorType Anchor
        {
            get { return _anchor; }
            set { _anchor = value; }
        }

        public double Angle
        {
            get { return _angle; }
            set { _angle = value; }
        }
    }
}
