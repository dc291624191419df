/*
 * Holds the settings of a Fibonacci arcs shape: main line style, two time/value anchors, an
 * ellipse flag and scale, a separate style for the level lines, and the list of levels. The
 * constructor sets visual defaults and an empty level list. The three standard ratios come from
 * GetDefaultLevels, which a caller uses when it wants to fill that list.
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
	/// Without a Name, the contract name is the class name, unlike the shapes that set one
	/// explicitly.
	/// </summary>
	[DataContract]
	public class FibonacciArcsTemplate : BaseShapeTemplate, ICommonLineProperties,
        IArcsParameters, IFiboLevelsProperties
	{
		[DataMember(Name = "Color")]
		Color color;
		[DataMember(Name = "Width")]
		LineWidth width;
		[DataMember(Name = "Style")]
		LineStyle style;
		[DataMember(Name = "Time1")]
		DateTime time1;
		[DataMember(Name = "Value1")]
		double value1;
		[DataMember(Name = "Time2")]
		DateTime time2;
		[DataMember(Name = "Value2")]
		double value2;
		[DataMember(Name = "IsEllipse")]
		bool isEllipse;
		[DataMember(Name = "Scale")]
		double scale;
		/// <summary>
		/// The LevelColor, LevelWidth and LevelStyle members style the level arcs apart from the
		/// main line set by Color, Width and Style.
		/// </summary>
		[DataMember(Name = "LevelColor")]
		Color levelColor;
		[DataMember(Name = "LevelWidth")]
		LineWidth levelWidth;
		[DataMember(Name = "LevelStyle")]
		LineStyle levelStyle;
		[DataMember(Name = "Levels")]
		FiboLevels levels;


        public override string ObjectType => "Fibonacci Arcs";

        /// <summary>
        /// Levels starts empty, not filled with the default ratios. Scale is set to 1 and IsEllipse
        /// to false. A deserialized instance skips all of this and takes its values from the data.
        /// </summary>
        public FibonacciArcsTemplate()
        {
            Name = "Fibonacci Arcs";
            Color = Colors.Red;
            LevelColor = Colors.Yellow;
            Style = LineStyle.Dash;
            // The constructor writes the field directly rather than using the Levels setter, with
            // the same effect.
            levels = new FiboLevels();
            IsEllipse = false;
            Scale = 1;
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

		public bool IsEllipse
		{
			get { return isEllipse; }
			set { isEllipse = value; }
		}

		public double Scale
		{
			get { return scale; }
			set { scale = value; }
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
		/// Converts each default ratio from decimal to double. For example, the tuple (0.382m,
		/// "38.2") becomes Level 0.382 with Description "38.2". A new list and new level objects
		/// are built on each call.
		/// </summary>
		public List< FiboLevelTemplate > GetDefaultLevels()
		{
			return GetDefaultFiboLevels().Select( l => new FiboLevelTemplate { Level = ( double ) l.Item1, Description = l.Item2 } ).ToList();
		}

		/// <summary>
		/// The labels are the ratio times 100 with one decimal, for example 0.618 gives "61.8". The
		/// method is static and returns a fresh list each time, so a caller may change the result
		/// without affecting later calls.
		/// </summary>
		public static List< Tuple< decimal, string > > GetDefaultFiboLevels()
		{
			return new List< Tuple< decimal, string > >{
				new Tuple<decimal, string>(0.382m, "38.2"),
				new Tuple<decimal, string>(0.50m, "50.0"),
				new Tuple<decimal, string>(0.618m, "61.8"),
			};
		}
	}
}
