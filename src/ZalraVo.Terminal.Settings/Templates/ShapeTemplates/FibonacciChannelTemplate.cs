/*
 * Holds the settings of a Fibonacci channel: main line style, three time/value anchors, a ray
 * flag, a style for the level lines, and the level list. It shares the IFibonacciChannelParameters
 * shape with EquidistantChannelTemplate. The constructor leaves the levels empty, and the four
 * standard ratios come from GetDefaultLevels or GetDefaultFiboLevels. As with the other templates,
 * deserialization skips the constructor, so stored values, including the level list, take its
 * place.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Media;

namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates
{
	/// <summary>
	/// No Name is given, so the contract name is the class name. Renaming the class changes the
	/// serialized form.
	/// </summary>
	[DataContract]
	public class FibonacciChannelTemplate : BaseShapeTemplate, ICommonLineProperties,
        IFibonacciChannelParameters, IFiboLevelsProperties
	{
		[DataMember(Name = "Color")]
		Color color;
		[DataMember(Name = "Width")]
        LineWidth width;
		[DataMember(Name = "Style")]
		LineStyle style;
		/// <summary>
		/// Anchors 1 to 3 each pair a Time with a Value, in the order the
		/// IFibonacciChannelParameters interface expects.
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
        /// IsRay has no default in the constructor, so new channels start with it false.
        /// </summary>
        [DataMember(Name = "IsRay")]
        bool isRay;
		/// <summary>
		/// The LevelColor, LevelWidth and LevelStyle members apply to the level lines, apart from
		/// the main channel line set by Color, Width and Style.
		/// </summary>
		[DataMember(Name = "LevelColor")]
		Color levelColor;
		[DataMember(Name = "LevelWidth")]
        LineWidth levelWidth;
		[DataMember(Name = "LevelStyle")]
		LineStyle levelStyle;
		/// <summary>
		/// Holds the FiboLevels collection, so each level is stored with its ratio under "Value"
		/// and its label under "Description".
		/// </summary>
		[DataMember(Name = "Levels")]
		FiboLevels levels;

        public override string ObjectType => "Fibonacci Channel";

        /// <summary>
        /// Sets the Name, a red main line and green level lines, and an empty level list. Width,
        /// Style and the level width and style keep their type defaults.
        /// </summary>
        public FibonacciChannelTemplate()
        {
            Name = "Fibonacci Channel";
            Color = Colors.Red;
            LevelColor = Colors.Green;
            // Writes the field directly, so a new channel never has a null Levels. A deserialized
            // one depends on the stored data for it.
            levels = new FiboLevels();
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

		public Color LevelColor
		{
			get { return levelColor; }
			set { levelColor = value; }
		}

		public LineWidth LevelWidth
		{
			get { return levelWidth; }
			set { levelWidth = value; }
		}

		public LineStyle LevelStyle
		{
			get { return levelStyle; }
			set { levelStyle = value; }
		}

		public FiboLevels Levels
		{
			get { return levels; }
			set { levels = value; }
		}

		/// <summary>
		/// Maps each decimal ratio to a new FiboLevelTemplate with a double level. For example,
		/// (1.618m, "161.8") becomes Level 1.618 with Description "161.8". Each call returns
		/// independent objects, so changing them leaves later results as they were.
		/// </summary>
		public List<FiboLevelTemplate> GetDefaultLevels()
		{
			return GetDefaultFiboLevels().Select(l => new FiboLevelTemplate { Level = (double) l.Item1, Description = l.Item2 }).ToList();
		}

		/// <summary>
		/// Gives four ratios in ascending order, 0.618, 1, 1.618 and 2.618. Each label is the ratio
		/// times 100 with one decimal, so 1 becomes "100.0". The list holds no ratio below 0.618,
		/// unlike the arcs defaults.
		/// </summary>
		public static List< Tuple< decimal, string > > GetDefaultFiboLevels()
		{
			return new List< Tuple< decimal, string > >{
				new Tuple<decimal, string>(0.618m, "61.8"),
				new Tuple<decimal, string>(1, "100.0"),
				new Tuple<decimal, string>(1.618m, "161.8"),
				new Tuple<decimal, string>(2.618m, "261.8"),
			};
		}
	}
}
