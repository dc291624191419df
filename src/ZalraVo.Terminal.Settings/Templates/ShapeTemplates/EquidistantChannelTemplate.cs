/*
 * Holds the settings of an equidistant channel: line color, width and style, three time/value
 * anchor points and a ray flag. It implements the same IFibonacciChannelParameters interface as
 * FibonacciChannelTemplate, so code written against that interface can handle both shapes. The
 * constructor sets the Name and a red Color for new instances only, and deserialized instances
 * take these from stored data.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Media;

namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates
{
	[DataContract(Name = "EquidistantChannel")]
	public class EquidistantChannelTemplate : BaseShapeTemplate, ICommonLineProperties,
        IFibonacciChannelParameters
	{
		[DataMember(Name = "Color")]
		Color color;
		[DataMember(Name = "Width")]
		LineWidth width;
		[DataMember(Name = "Style")]
		LineStyle style;
		/// <summary>
		/// The anchors are numbered 1 to 3, and each pair of a Time and a Value gives one point.
		/// Code that draws through the interface depends on this numbering.
		/// </summary>
		[DataMember(Name = "Time1")]
		DateTime time1;
		[DataMember(Name = "Value1")]
		double value1;
        [DataMember(Name = "Time2")]
        DateTime time2;
        [DataMember(Name = "Value2")]
        double value2;
        [DataMember(Name = "Time3")]
        DateTime time3;
        [DataMember(Name = "Value3")]
        double value3;
        /// <summary>
        /// IsRay is stored with the channel, so the choice survives a save and reload. The
        /// constructor does not set it, so it starts false.
        /// </summary>
        [DataMember(Name = "IsRay")]
        bool isRay;
        
        public override string ObjectType => "Equidistant Channel";

        /// <summary>
        /// Name is assigned through the base property, so it lands in the base class's "Name" data
        /// member.
        /// </summary>
        public EquidistantChannelTemplate()
        {
            Name = "Equidistant Channel";
            Color = Colors.Red;
        }

        public Color Color
		{
			get { return color; }
			set { color = value; }
		}

		public LineWidth Width
		{
			get { return width; }
			set { width = value; }
		}

		public LineStyle Style
		{
			get { return style; }
			set { style = value; }
		}

        public DateTime Time1
        {
            get { return time1; }
            set { time1 = value; }
        }

        public double Value1
        {
            get { return value1; }
            set { value1 = value; }
        }

        public DateTime Time2
        {
            get { return time2; }
            set { time2 = value; }
        }

        public double Value2
        {
            get { return value2; }
            set { value2 = value; }
        }

        public DateTime Time3
        {
            get { return time3; }
            set { time3 = value; }
        }

        public double Value3
        {
            get { return value3; }
            set { value3 = value; }
        }

        public bool IsRay
        {
            get { return isRay; }
            set { isRay = value; }
        }
    }
}
