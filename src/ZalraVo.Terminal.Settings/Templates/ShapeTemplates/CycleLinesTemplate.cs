/*
 * Holds the settings of a cycle-lines shape: line color, width and style, and two time/value
 * anchor points. It has no constructor, so a new instance keeps the type defaults for its Name and
 * Color.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Media;

namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates
{
	/// <summary>
	/// The contract name "Cycle Lines" is part of the serialized form, and renaming it breaks
	/// templates already stored.
	/// </summary>
	[DataContract(Name = "CycleLines")]
	public class CycleLinesTemplate : BaseShapeTemplate, ICommonLineProperties,
        IRectangleParameters
	{
		[DataMember(Name = "Color")]
		Color color;
		[DataMember(Name = "Width")]
		LineWidth width;
		[DataMember(Name = "Style")]
		LineStyle style;
		/// <summary>
		/// Time1/Value1 and Time2/Value2 are the two anchors through which the IRectangleParameters
		/// interface is met.
		/// </summary>
		[DataMember(Name = "Time1")]
		DateTime time1;
		[DataMember(Name = "Value1")]
		double value1;
		[DataMember(Name = "Time2")]
		DateTime time2;
		[DataMember(Name = "Value2")]
		double value2;

		public override string ObjectType => "Cycle Lines";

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
	}
}
