/*
 * Serializable template for a text shape with color, size, font family, an anchor time and value,
 * and an angle. It derives from BaseShapeTemplate. Its constructor fills in the name, description,
 * color, size and font family, and leaves the remaining fields at their type defaults.
 */
using System;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;

namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates
{
    /// <summary>
    /// System Text Template
    /// </summary>
    [DataContract(Name = "Text")]
    public class TextTemplate : BaseShapeTemplate, ICommonTextProperties, ITextParameters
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
        [DataMember(Name = "Angle")]
        private double _angle;

        /// <summary>
        /// Returns the same fixed label for every instance, overriding the base member.
        /// </summary>
        public override string ObjectType => "Text";

        /// <summary>
        /// Angle, Time and Value are left unset, so a new text template starts at angle 0, value 0
        /// and DateTime's default time.
        /// </summary>
        public TextTemplate()
        {
            Name = "Text";
            Description = "Text";
            Color = Colors.Gray;
            Size = 10;
            FontFamilyName = "Arial";
        }

        public Color Color { get => _color; set => _color = value; } // Color
        public int Size { get => _size; set => _size = value; } // Size
        public string FontFamilyName { get => _fontFamilyName; set => _fontFamilyName = value; } // FontFamilyName
        public DateTime Time { get => _time; set => _time = value; } // Time
        public double Value { get => _value; set => _value = value; } // Value
        public double Angle { get => _angle; set => _angle = value; } // Angle
    }
}
