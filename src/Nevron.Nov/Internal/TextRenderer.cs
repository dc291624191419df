/*
 * Draws text and glyph runs for a font face style, size and transform that callers set on its
 * fields. The two text paths work the same way: check the input, get the scaled font, rent a
 * TextLineLayout from Context, lay the characters out, draw them, then release the layout. Glyph
 * runs instead go through a GlyphRunRenderer, which computes a layout against Transform before
 * drawing. The font is fetched once from FontService and cached in Font.
 */
using Nevron.Nov.Graphics;
using Nevron.Nov.TrueType;

namespace Nevron.Nov.Internal
{
	internal class TextRenderer
	{
		#region Constructors

		internal TextRenderer(PerThreadPool owner, NOTFontService fontService, double fontEm)
		{
			this.Owner = owner;
			this.FontService = fontService;
			this.Size = fontEm;

			// Both factors come from fontEm against 96: for example, fontEm 12 gives DpiScale
			// 0.125 and InverseDpiScale 8.
			this.DpiScale = fontEm / 96.0;
			this.InverseDpiScale = 96 / fontEm;
		}

		#endregion

		#region Public Methods

		public void PaintRectangle(double x, double y, double width, double height)
		{
			NRectangle rect = new NRectangle(x, y, width, height);
			this.PaintRect(rect);
		}

		public void PaintRect(NRectangle rectangle)
		{
		}

		public void ClipToRect(NRectangle rect)
		{
		}

		public void BeginPaint()
		{
			
		}

		public void SetAntialias(bool resetClip)
		{
		}

		public void EndPaint()
		{

		}

		/// <summary>
		/// These conversions return their input unchanged, so pixels, points and layout units share
		/// one scale here.
		/// </summary>
		public double ToPixels(double x)
		{
			return x;
		}

		public double FromPixels(double y)
		{
			return y;
		}

		public double ToPoints(double x)
		{
			return x;
		}

		public double FromPoints(double y)
		{
			return y;
		}

		public double ToLayoutUnits(double size)
		{
			return size;
		}

		#endregion

		#region Implementation

		/// <summary>
		/// Draws full glyph run
		/// </summary>
		internal void DrawGlyphRun(NPoint point, NGlyphRun run, int glyphRowIndex, int glyphRowCount)
		{
			this.DrawGlyphRunRange(point, new NGlyphRunRange(run, true, glyphRowIndex, glyphRowCount));
		}

		/// <summary>
		/// Draws part of the glyph run
		/// </summary>
		internal void DrawGlyphRunRange(NPoint point, NGlyphRunRange runRange)
		{
			GlyphRunRenderer glyphPath = new GlyphRunRenderer(this, runRange);
			AffineMatrix matrix = this.Transform;
			Dimensions pathInfo = Dimensions.Empty;
			Point2D position = new Point2D(point.X, point.Y);
			// Position is passed by ref, so DrawGlyphs gets whatever value TryComputeLayout leaves
			// in it; the out layout info and the returned result are not read here.
			glyphPath.TryComputeLayout(ref runRange, ref position, matrix, out pathInfo);
			glyphPath.DrawGlyphs(position);
		}

		public void DrawTextPoint(NPoint position, string s, ref NPaintTextPointSettings settings)
		{
			this.DrawTextPointChars(position, s.ToCharArray(), ref settings);
		}

		public void DrawTextPointChars(NPoint position, char[] s, ref NPaintTextPointSettings settings)
		{
			// Context is not assigned by the constructor, so it must be set before any call gets
			// past this check.
			if (this.FaceStyle == null || s == null || s.Length == 0)
				return;

			ScaledFontMetrics font = this.GetFont();

			// Draw the text
			TextLineLayout renderer = this.Context.RentBuffer();
			// Underline and strikethrough are read as separate bits of the same style value, so
			// both can be on at once.
			bool underline = (this.FaceStyle.fontStyle & ENFontStyle.Underline) != 0;
			bool strikethrough = (this.FaceStyle.fontStyle & ENFontStyle.Strikethrough) != 0;

			renderer.LayoutSimple(font, s, underline, strikethrough, settings.SingleLine);
			renderer.DrawAtPoint(this, position, ref settings);

			// Release pairs with RentBuffer; the layout is used only between the two calls.
			renderer.Release();
		}

		public void DrawTextRect(NRectangle rect, string s, ref NPaintTextRectSettings settings)
		{
			this.DrawTextRectChars(rect, s.ToCharArray(), ref settings);
		}

		public void DrawTextRectChars(NRectangle rect, char[] s, ref NPaintTextRectSettings settings)
		{
			// LayoutInRect takes rect.Width as its width, so a zero or negative width draws
			// nothing.
			if (this.FaceStyle == null || rect.Width <= 0 || s == null || s.Length == 0)
				return;

			ScaledFontMetrics font = this.GetFont();

			// Draw the text
			TextLineLayout renderer = this.Context.RentBuffer();
			bool underline = (this.FaceStyle.fontStyle & ENFontStyle.Underline) != 0;
			bool strikethrough = (this.FaceStyle.fontStyle & ENFontStyle.Strikethrough) != 0;

			renderer.LayoutInRect(font, s, underline, strikethrough, rect.Width, ref settings);
			renderer.DrawInRect(this, rect, ref settings);

			renderer.Release();
		}

		internal ScaledFontMetrics GetFont()
		{
			// The font is built only while Font is null; later changes to FaceStyle or Size have
			// no effect until Font is cleared.
			if (this.Font == null)
			{
				this.Font = this.FontService.ugj(new FontKey(this.FaceStyle.familyName, this.FaceStyle.emSize, this.Size, 
					NFontFaceDescriptor.FontStyleToFontVariant(this.FaceStyle.fontStyle), this.FaceStyle.rasterizationMode));
			}

			return this.Font;
		}
		#endregion

		#region Fields


		internal NOTFontService FontService;
		internal ScaledFontMetrics Font;
		internal NFontFaceStyleDescriptor FaceStyle;
		internal double Size;
		internal PerThreadPool Context;
		internal PixelSnapTransform Cache;
		internal PerThreadPool Owner;

		private double reservedDouble;
		private int reservedInt1;
		private int reservedInt2;

		internal double DpiScale;
		internal double InverseDpiScale;
		internal object Tag;
		internal PaintDelegates.ExtendedPaintHandler State;
		internal PaintDelegates.RectanglePaintHandler Layout;
		internal AffineMatrix Transform;

		#endregion
	}

}
