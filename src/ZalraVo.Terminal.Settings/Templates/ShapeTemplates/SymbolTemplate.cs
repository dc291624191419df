/*
 * Serializable template for a symbol shape, drawn in a font at a color and size, with a symbol
 * code and an anchor time and value. It builds on BaseShapeTemplate. Its constructor sets the
 * name, the description and display defaults, and each private field is saved under the DataMember
 * key shown on it.
 */
using System;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;

namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates
{
    /// <summary>
    /// System Symbol Template
    /// </summary>
    [DataContract(Name = "Symbol")]
    public class SymbolTemplate : BaseShapeTemplate, ICommonTextProperties, ISymbolParameters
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
        [DataMember(Name = "SymbolCode")]
        private int _symbolCode;

        /// <summary>
        /// Returns the same fixed label for every instance, overriding the base member.
        /// </summary>
        public override string ObjectType => "Symbol";

        /// <summary>
        /// Runs only for objects built in code. Time and Value are not set here, so a new template
        /// holds DateTime's default and 0 until a caller places it.
        /// </summary>
        public SymbolTemplate()
        {
            Name = "Symbol";
            Description = "Symbol";
            Color = Colors.Gray;
            Size = 10;
            SymbolCode = 251;
            FontFamilyName = "Wingdings";
        }

        public Color Color { get => _color; set => _color = value; } // Color
        public int Size { get => _size; set => _size = value; } // Size
        public string FontFamilyName { get => _fontFamilyName; set => _fontFamilyName = value; } // FontFamilyName
        public DateTime Time { get => _time; set => _time = value; } // Time
        public double Value { get => _value; set => _value = value; } // Value
        public int SymbolCode { get => _symbolCode; set => _symbolCode = value; } // SymbolCode
    }
}
