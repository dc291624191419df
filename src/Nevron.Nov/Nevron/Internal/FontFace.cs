/*
 * Wraps a ScaledFontMetrics instance and exposes its font measurements as properties, plus a space
 * width computed once at construction. The static accessors take an untyped object. Some of them
 * expect a FontFace, while others expect the ScaledFont returned by GetPFF; passing the other kind
 * throws InvalidCastException.
 */
using Nevron.Nov.Graphics;
using Nevron.Nov.Internal;
using Nevron.Nov.TrueType;

namespace Nevron.Internal
{
	public class FontFace
	{
		internal ScaledFontMetrics FontInstance;

		internal double SpaceWidth;

		private TextRotation rotation;

		/// <summary>
		/// Shapes a single space with the pool of the current thread and keeps the width of its
		/// first character box as SpaceWidth. The run is reset only after that width has been read.
		/// </summary>
		internal FontFace(ScaledFontMetrics metrics)
		{
			this.FontInstance = metrics;
			this.rotation = metrics.Font.ScaledFontMetrics;
			NGlyphRun run = metrics.ShapeText(PerThreadPool.Current(), new char[1]
			{
				' '
			}, ViewKind.Value2, true, false);
			this.SpaceWidth = run.GetRangeBoxFromChars(0, 0).Width;
			run.Reset();
		}

		internal double FontAscent
		{
			get
			{
				return this.rotation.CosAngle;
			}
		}

		internal double FontDescent
		{
			get
			{
				return this.rotation.SinAngle;
			}
		}

		internal double FontLineGap
		{
			get
			{
				return this.rotation.Offset;
			}
		}

		internal ENFontRasterizationMode RasterizationMode
		{
			get
			{
				return this.FontInstance.Font.RasterizationMode;
			}
		}

		internal string FontName
		{
			get
			{
				return this.FontInstance.Font.font.fbj;
			}
		}

		internal ENFontVariant Variant
		{
			get
			{
				return this.FontInstance.Font.font.gbj;
			}
		}

		internal double DesignLeft
		{
			get
			{
				return this.FontInstance.FontSize;
			}
		}

		internal double DesignAscent
		{
			get
			{
				return this.FontInstance.BaselineOffset;
			}
		}

		internal double DesignDescent
		{
			get
			{
				return this.FontInstance.CapHeight;
			}
		}

		internal double DesignLineGap
		{
			get
			{
				return this.FontInstance.XHeight;
			}
		}

		internal double DesignMaxWidth
		{
			get
			{
				return this.FontInstance.UnderlineOffset;
			}
		}

		internal double DesignXHeight
		{
			get
			{
				return this.FontInstance.UnderlineThickness;
			}
		}

		internal double DesignCapHeight
		{
			get
			{
				return this.FontInstance.StrikeoutOffset;
			}
		}

		internal double DesignUnderlinePosition
		{
			get
			{
				return this.FontInstance.StrikeoutThickness;
			}
		}

		internal int GlyphCount
		{
			get
			{
				return this.FontInstance.Font.font.ibj.inj.gyh;
			}
		}

		internal byte GlyphSmoothing
		{
			get
			{
				return this.FontInstance.Font.hintingLevel;
			}
		}

		/// <summary>
		/// Scales the header's minimum coordinates by dmi and its maximum coordinates by emi. It
		/// then takes absolute differences of the scaled values, so neither dimension is negative.
		/// </summary>
		internal NSize BoundingSize
		{
			get
			{
				HeaderTable header = this.FontInstance.Font.font.ibj.hnj;
				double num = this.FontInstance.Font.scaler.dmi;
				double num2 = this.FontInstance.Font.scaler.emi;
				double num3 = header.YMin * num;
				double num4 = header.XMin * num;
				double num5 = header.YMax * num2;
				double num6 = header.XMax * num2;
				double width = System.Math.Abs(num3 - num4);
				double height = System.Math.Abs(num5 - num6);
				return new NSize(width, height);
			}
		}

		/// <summary>
		/// Expects a ScaledFont, such as the object returned by GetPFF, not a FontFace.
		/// </summary>
		public static string GetName(object fontFace)
		{
			return ((ScaledFont)fontFace).font.fbj;
		}

		public static int GetVariant(object fontFace)
		{
			return (int)((ScaledFont)fontFace).font.gbj;
		}

		public static double GetSize(object fontFace)
		{
			return ((ScaledFont)fontFace).pixelsPerEm;
		}

		/// <summary>
		/// Expects a FontFace. It multiplies BaselineOffset by the font's inverseDpiRatio, the same
		/// factor MeasureString uses to scale results back.
		/// </summary>
		public static double GetA(object fontFace)
		{
			ScaledFontMetrics metrics = ((FontFace)fontFace).FontInstance;
			double baseline = metrics.BaselineOffset;
			double ratio = metrics.Font.inverseDpiRatio;
			return baseline * ratio;
		}

		/// <summary>
		/// Same conversion as GetA, applied to CapHeight.
		/// </summary>
		public static double GetD(object fontFace)
		{
			ScaledFontMetrics metrics = ((FontFace)fontFace).FontInstance;
			double capHeight = metrics.CapHeight;
			double ratio = metrics.Font.inverseDpiRatio;
			return capHeight * ratio;
		}

		public static double GetS(object fontFace)
		{
			return ((FontFace)fontFace).SpaceWidth;
		}

		public static int GetSPG(object fontFace)
		{
			return ((ScaledFont)fontFace).hintingLevel;
		}

		/// <summary>
		/// Rounds the absolute scaled difference up to a whole number, so 10.2 becomes 11. GetMGRW
		/// does the same using the minimum coordinates and dmi.
		/// </summary>
		public static int GetMGRH(object obj)
		{
			ScaledFont scaledFont = (ScaledFont)obj;
			HeaderTable header = scaledFont.font.ibj.hnj;
			double scale = scaledFont.scaler.emi;
			double num = header.YMax * scale;
			double num2 = header.XMax * scale;
			double num3 = System.Math.Abs(num - num2);
			return (int)System.Math.Ceiling(num3);
		}

		public static int GetMGRW(object obj)
		{
			ScaledFont scaledFont = (ScaledFont)obj;
			HeaderTable header = scaledFont.font.ibj.hnj;
			double scale = scaledFont.scaler.dmi;
			double num = header.YMin * scale;
			double num2 = header.XMin * scale;
			double num3 = System.Math.Abs(num - num2);
			return (int)System.Math.Ceiling(num3);
		}

		public static int GetGC(object obj)
		{
			return ((ScaledFont)obj).font.ibj.inj.gyh;
		}

		/// <summary>
		/// Returns the ScaledFont that the ScaledFont-based accessors expect; GetDFF instead
		/// returns the metrics object itself.
		/// </summary>
		public static object GetPFF(object obj)
		{
			return ((FontFace)obj).FontInstance.Font;
		}

		public static object GetDFF(object obj)
		{
			return ((FontFace)obj).FontInstance;
		}
	}
}
