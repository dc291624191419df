/*
 * Persisted template for an Andrews Pitchfork drawing: line color, width and style, plus three
 * anchor points, each made of a time and a price value. Each property wraps a private field that
 * is a data member named after it.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Media;

namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates
{
    /// <summary>
    /// Only the contract name is set, so the contract namespace comes from the CLR namespace by
    /// default.
    /// </summary>
    [DataContract(Name = "AndrewsPitchfork")]
    public class AndrewsPitchforkTemplate : BaseShapeTemplate,
        ICommonLineProperties, ITriangleParameters
    {
        [DataMember(Name = nameof(Color))]
        private Color _color;

        [DataMember(Name = nameof(Width))]
        private LineWidth _width;

        [DataMember(Name = nameof(Style))]
        private LineStyle _style;

        [DataMember(Name = nameof(Time1))]
        private DateTime _time1;

        [DataMember(Name = nameof(Value1))]
        private double _value1;

        [DataMember(Name = nameof(Time2))]
        private DateTime _time2;

        [DataMember(Name = nameof(Value2))]
        private double _value2;

        [DataMember(Name = nameof(Time3))]
        private DateTime _time3;

        [DataMember(Name = nameof(Value3))]
        private double _value3;

        public override string ObjectType => "Andrews Pitchfork";

        /// <summary>
        /// Defaults apply only when the template is created in code. Width and Style keep their
        /// default enum values.
        /// </summary>
        public AndrewsPitchforkTemplate()
        {
            Name = "Andrews Pitchfork";
            Color = Colors.Blue;
        }

        public Color Color { get => _color; set => _color = value; }

        public LineWidth Width { get => _width; set => _width = value; }

        public LineStyle Style { get => _style; set => _style = value; }

        /// <summary>
        /// Time1 and Value1 through Time3 and Value3 form three separate points, and each time goes
        /// with the value of the same number.
        /// </summary>
        public DateTime Time1 { get => _time1; set => _time1 = value; }

        public double Value1 { get => _value1; set => _value1 = value; }

        public DateTime Time2 { get => _time2; set => _time2 = value; }

        public double Value2 { get => _value2; set => _value2 = value; }

        public DateTime Time3 { get => _time3; set => _time3 = value; }

        public double Value3 { get => _value3; set => _value3 = value; }
    }
}
