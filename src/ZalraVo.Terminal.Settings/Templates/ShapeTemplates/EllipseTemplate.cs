/*
 * Holds the settings of an ellipse: outline color, width and style, a background-drawing flag, two
 * time/value anchors and a scale factor. The constructor gives new ellipses a name and a SteelBlue
 * color. A template rebuilt by DataContractSerializer does not run that constructor and takes
 * every value from the stored data.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Media;

namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates
{
	[DataContract(Name = "Ellipse")]
	public class EllipseTemplate : BaseShapeTemplate, ICommonShapeProperties, ICommonLineProperties,
        IEllipseParameters
	{
		[DataMember(Name = "Color")]
		Color color;
		[DataMember(Name = "Width")]
		LineWidth width;
		[DataMember(Name = "Style")]
		LineStyle style;
        [DataMember(Name = "Value")]
        double value;
        /// <summary>
        /// Serialized along with the other fields, so the background setting is kept across saves.
        /// </summary>
        [DataMember(Name = "IsDrawAsBackground")]
        bool isDrawAsBackground;
        /// <summary>
        /// The two anchors are stored as separate time and value fields, not as a point type, so
        /// that each one appears as its own element.
        /// </summary>
        [DataMember(Name = "Time1")]
        DateTime time1;
        [DataMember(Name = "Value1")]
        double value1;
        [DataMember(Name = "Time2")]
        DateTime time2;
        [DataMember(Name = "Value2")]
        double value2;
        /// <summary>
        /// The constructor sets no Scale, so a newly created ellipse keeps 0 until a caller assigns
        /// one.
        /// </summary>
        [DataMember(Name = "Scale")]
        double scale;

        public override string ObjectType => "Ellipse";

        /// <summary>
        /// Runs only for templates created in code, where it sets the Name and Color later shown by
        /// ObjectType-based UI. Deserialized templates skip it.
        /// </summary>
        public EllipseTemplate()
        {
            Name = "Ellipse";
            Color = Colors.SteelBlue;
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

        public bool IsDrawAsBackground
        {
            get { return isDrawAsBackground; }
            set { isDrawAsBackground = value; }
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

        public double Scale
        {
            get { return scale; }
            set { scale = value; }
        }

    }
}
