/*
 * Derives scaled metrics from a font, shapes text through that font, draws underline and strikeout
 * bars, bounds a font cache and stamps a fixed value into glyph flags. ScaledFontMetrics computes
 * every measurement once in its constructor from the font's raw values and then passes itself to
 * the font's shaping call. Decoration drawing reuses the stored offsets and thicknesses to build
 * rectangles for the renderer.
 */
using Nevron.Nov.Graphics;

namespace Nevron.Nov.Internal
{
	#region ScaledFontMetrics
	internal class ScaledFontMetrics
	{
		#region Fields
		internal readonly double FontSize;
		internal readonly double PixelScale;
		internal readonly ScaledFont Font;
		internal readonly double BaselineOffset;
		internal readonly double CapHeight;
		internal readonly double Leading;
		internal readonly double EmHeight;
		internal readonly double XHeight;
		internal readonly double RoundedAscent;
		internal readonly double RoundedDescent;
		internal readonly double RoundedLineHeight;
		internal readonly double ScaledSlopeX;
		internal readonly double ScaledSlopeY;
		internal readonly double UnderlineOffset;
		internal readonly double UnderlineThickness;
		internal readonly double StrikeoutOffset;
		internal readonly double StrikeoutThickness;
		internal readonly double OverlineThickness;
		#endregion

		#region Constructors
		internal ScaledFontMetrics(double fontSize, ScaledFont scaledFont)
		{
			FontSize = fontSize;
			Font = scaledFont;

			// A non-positive pixelsPerEm leaves PixelScale at 0, which avoids dividing by it and
			// makes every scaled metric below 0 too.
			if (Font.pixelsPerEm > 0)
			{
				PixelScale = fontSize / Font.pixelsPerEm;
			}
			else
			{
				PixelScale = 0;
			}

			// This is the shared factor for the metrics below: with fontSize 12, pixelsPerEm 16
			// and dpiRatio 2, PixelScale is 0.75 and scale is 1.5, so a raw value of 10 becomes
			// 15.
			double scale = scaledFont.dpiRatio * PixelScale;
			BaselineOffset = scaledFont.leftBearingX * scale;
			CapHeight = scaledFont.topBearingY * scale;
			XHeight = scaledFont.rightBearingX * scale;
			// These three are rounded up to whole units, so a scaled 10.2 becomes 11.
			RoundedAscent = System.Math.Ceiling(scaledFont.boldLeftX * scale);
			RoundedDescent = System.Math.Ceiling(scaledFont.boldTopY * scale);
			RoundedLineHeight = System.Math.Ceiling(scaledFont.boldRightX * scale);
			Leading = scaledFont.maxLeftX * scale;
			EmHeight = scaledFont.maxTopY * scale;
			// The slopes use PixelScale alone, without the dpiRatio factor applied to the other
			// values.
			ScaledSlopeX = scaledFont.scaler.SlopeX * PixelScale;
			ScaledSlopeY = scaledFont.scaler.SlopeY * PixelScale;
			UnderlineOffset = scaledFont.overlineOffset * scale;
			UnderlineThickness = scaledFont.lineGap * scale;
			StrikeoutOffset = scaledFont.underlineOffset * scale;
			StrikeoutThickness = scaledFont.strikeOffset * scale;
			OverlineThickness = scaledFont.probeLength * scale;
		}
		#endregion

		#region Properties
		internal TextRotation Family
		{
			get
			{
				return Font.ScaledFontMetrics;
			}
		}

		internal double ScaledEmSize
		{
			get
			{
				return Font.dpiRatio * PixelScale;
			}
		}

		internal double ScaledLineHeight
		{
			get
			{
				return Font.FontHeight * ScaledEmSize;
			}
		}


		/// <summary>
		/// Builds a new descriptor on each read from the family name, the requested FontSize and
		/// the style mapped from the font variant.
		/// </summary>
		internal Nevron.Nov.Graphics.NFontFaceStyleDescriptor FaceStyle
		{
			get
			{
				return new Nevron.Nov.Graphics.NFontFaceStyleDescriptor(Font.font.FamilyName,
					FontSize, Nevron.Nov.Graphics.NFontFaceDescriptor.FontVariantToFontStyle(Font.font.Variant),
					Nevron.Nov.Graphics.ENFontRasterizationMode.Auto);
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Shapes the whole array by passing an inclusive end index of Length - 1.
		/// </summary>
		internal Nevron.Nov.TrueType.NGlyphRun ShapeText(PerThreadPool pool, char[] text, ViewKind view,
			bool shapeOption, bool layoutOption)
		{
			return Font.ShapeRange(pool, this, text, 0, text.Length - 1, view, shapeOption, layoutOption);
		}


		internal Nevron.Nov.TrueType.NGlyphRun ShapeRange(PerThreadPool pool, char[] text, int begin, int end,
			ViewKind view, bool shapeOption, bool layoutOption)
		{
			return Font.ShapeRange(pool, this, text, begin, end, view, shapeOption, layoutOption);
		}


		internal AlignKind GetGlyphMapping(bool antialias)
		{
			return Font.GetAntialiasMode(antialias);
		}


		/// <summary>
		/// One rectangle is reused: X and Width stay fixed, and each requested bar sets Y and
		/// Height before it is drawn, underline first.
		/// </summary>
		internal void DrawDecorations(TextRenderer renderer,
			Nevron.Nov.Graphics.NPoint origin, double width, bool underline, bool strikeout)
		{
			Nevron.Nov.Graphics.NRectangle rect;
			rect.X = origin.X;
			rect.Width = width;

			if (underline)
			{
				// Both bars are placed relative to origin.Y + BaselineOffset: the underline
				// subtracts UnderlineOffset, the strikeout adds StrikeoutOffset.
				rect.Y = origin.Y + BaselineOffset - UnderlineOffset;
				rect.Height = UnderlineThickness;
				DrawRectangle(renderer, rect);
			}
			if (strikeout)
			{
				rect.Y = origin.Y + BaselineOffset + StrikeoutOffset;
				rect.Height = StrikeoutThickness;
				DrawRectangle(renderer, rect);
			}
		}


		/// <summary>
		/// Converts each component through the renderer and passes the results as floats, together
		/// with renderer.Tag, to its Layout call.
		/// </summary>
		private static void DrawRectangle(TextRenderer renderer, Nevron.Nov.Graphics.NRectangle rect)
		{
			double x = renderer.FromPixels(rect.X);
			double y = renderer.ToLayoutUnits(rect.Y);
			double width = renderer.ToPoints(rect.Width);
			double height = renderer.FromPoints(rect.Height);

			renderer.Layout(renderer.Tag, (float)x, (float)y, (float)width, (float)height);
		}
		#endregion
	}
	#endregion

	#region BoundedGlyphRunList
    internal class BoundedGlyphRunList : LruCache<FontKey, ScaledFont>
	{
		private int maxCount;

		public BoundedGlyphRunList()
		{
			maxCount = 10;
		}
		/// <summary>
		/// With maxCount 10, this is true while the cache holds at most 9 entries: 9 + 1 &lt;= 10
		/// holds, but 10 + 1 does not.
		/// </summary>
		protected override sealed bool CanEvict(ScaledFont value)
		{
			return this.Order.Count + 1 <= maxCount;
		}
	}
	#endregion

	#region OpaqueBlackStylizer
	internal class OpaqueBlackStylizer : MaskedShaperBase
	{
		private static OpaqueBlackStylizer instance;

		public OpaqueBlackStylizer()
		{
		}

		#region Overrides
		internal override void OnBeforeShape(ScaledFont font, ScriptCode script, Nevron.Nov.TrueType.NGlyphRun run, int start, int end)
		{
			uint color = 0xFF000000;

			uint[] flags = run.Flags;

			// The end index is inclusive, and any earlier flag values in the range are
			// overwritten.
			for (int i = start; i <= end; i++)
			{
				flags[i] = color;
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// The instance is created on first access and returned on every later access.
		/// </summary>
		public static OpaqueBlackStylizer Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new OpaqueBlackStylizer();
				}
				return instance;
			}
		}

		#endregion
	}
	#endregion
}
