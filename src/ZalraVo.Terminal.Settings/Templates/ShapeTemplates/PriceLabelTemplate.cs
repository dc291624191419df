/*
 * Holds the saved settings for a price label: color, font size and family, one Time/Value anchor,
 * and a marker position, serialized through the private DataMember fields. The constructor gives
 * red, size-10 Arial text, sets Name and Description to "Price Label", and sets the position to
 * Right.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Media;

namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates
{
    [DataContract(Name = "PriceLabel")]
    public class PriceLabelTemplate : BaseShapeTemplate, ICommonTextProperties, IPriceLabelParameters
    {
        [DataMember(Name = "Color")]
        private Color _color;
        [DataMember(Name = "Size")]
        private int _size;
        [DataMember(Name = "FontFamilyName")]
        private string _fontFamilyName;
        [DataMember(Name = "Time")]
        private DateTime _time;
        [DataMember(Name = "Value")]
        private double _value;
        /// <summary>
        /// This field is stored under "LabelPosition", although the property is MarkerPosition. The
        /// key, not the property name, must stay unchanged for saved data to load into this field.
        /// </summary>
        [DataMember(Name = "LabelPosition")]
        private PriceLabelPosition _markerPosition;

        public override string ObjectType => "Price Label";

        /// <summary>
        /// If a serializer skips this constructor and the "LabelPosition" key is absent,
        /// MarkerPosition is left at its enum default rather than Right.
        /// </summary>
        public PriceLabelTemplate()
        {
            Name = ObjectType;
            Description = "Price Label";
            Color = Colors.Red;
            Size = 10;
            FontFamilyName = "Arial";
            MarkerPosition = PriceLabelPosition.Right;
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

        public DateTime Time
        {
            get { return _time; }
            set { _time = value; }
        }

        public double Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public PriceLabelPosition MarkerPosition
        {
            get { return _markerPosition; }
            set { _markerPosition = value; }
        }
    }
}
