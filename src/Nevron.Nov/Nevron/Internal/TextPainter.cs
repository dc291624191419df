/*
 * Draws and measures text for a host that reaches it through untyped static accessors. The font
 * settings held on the painter resolve to one cached FontFace, which is dropped whenever a setting
 * changes and rebuilt on next use. Each paint or measure call rents a TextLineLayout from the
 * pool, lays the text out with the current alignment and wrap settings, and draws it through the
 * shared TextRenderer. ResolveFontFace must run before PaintString or MeasureString, which read
 * the cached face directly.
 */
using System;
using Nevron.Nov.Graphics;
using Nevron.Nov.Internal;

namespace Nevron.Internal
{
	public class TextPainter
	{
		internal ReadKind HorzAlign;

		internal vfp VertAlign;

		internal ToneKind WrapMode;

		internal bool SingleLine;

		/// <summary>
		/// Copied into the renderer at the start of every paint call; SetT replaces it from a
		/// six-element array.
		/// </summary>
		internal AffineMatrix Transform;

		private TextRenderer renderer;

		/// <summary>
		/// Taken from the thread that constructs the painter and used for every later layout
		/// rental.
		/// </summary>
		private PerThreadPool pool;

		private bool underline;

		private bool strikethrough;

		private TaskState variant;

		private string fontName;

		private double fontSize;

		private SwitchFlags rasterizationMode;

		private FontFace fontFace;

		private FontService fontService;

		public bool Underline
		{
			get
			{
				return this.underline;
			}
			// Changing the value clears the cached face, so the next GetFontFace builds a new one.
			set
			{
				if (this.underline != value)
				{
					this.underline = value;
					this.InvalidateFace();
				}
			}
		}

		public bool Strikethrough
		{
			get
			{
				return this.strikethrough;
			}
			set
			{
				if (this.strikethrough != value)
				{
					this.strikethrough = value;
					this.InvalidateFace();
				}
			}
		}

		/// <summary>
		/// The renderer shares the font service's TrueType service and resolution. The font name
		/// stays null until ResolveFontFace assigns it.
		/// </summary>
		public TextPainter(FontService fontService)
		{
			this.fontService = fontService;
			this.pool = PerThreadPool.Current();
			this.renderer = new TextRenderer(this.pool, fontService.TrueTypeService, fontService.Resolution);
			this.rasterizationMode = SwitchFlags.Value1;
			this.variant = TaskState.Pending;
		}

		/// <summary>
		/// Scales the rectangle by the font's dpiRatio, e.g. x = 40 becomes 50 with a ratio of
		/// 1.25. The hint picks the layout: 2 paints at a point without wrapping, 0 fills the
		/// rectangle without wrapping, and 1 fills it with wrap mode Value2. Any other hint keeps
		/// the previous wrap mode.
		/// </summary>
		internal void PaintWithSettings(int hint, int horzAlign, int vertAlign, double x, double y, double width, double height, char[] text)
		{
			// Reset on every call, so an earlier single-line setting does not carry into this
			// paint.
			this.SingleLine = false;
			double dpiRatio = this.fontFace.FontInstance.Font.dpiRatio;
			x *= dpiRatio;
			y *= dpiRatio;
			width *= dpiRatio;
			height *= dpiRatio;
			this.HorzAlign = (ReadKind)horzAlign;
			this.VertAlign = (vfp)vertAlign;
			switch (hint)
			{
			case 2:
				this.WrapMode = ToneKind.Value0;
				this.PaintPoint(x, y, text);
				break;
			case 0:
				this.WrapMode = ToneKind.Value0;
				this.PaintRect(x, y, width, height, text);
				break;
			case 1:
				this.WrapMode = ToneKind.Value2;
				this.PaintRect(x, y, width, height, text);
				break;
			default:
				this.PaintRect(x, y, width, height, text);
				break;
			}
		}

		/// <summary>
		/// The first call after a setting change builds the face from the stored name, size,
		/// variant and mode.
		/// </summary>
		internal FontFace GetFontFace()
		{
			if (this.fontFace == null)
			{
				this.fontFace = this.fontService.CreateFontFace(this.fontName, this.fontSize, this.variant, this.rasterizationMode);
			}
			return this.fontFace;
		}

		internal void PaintPoint(double x, double y, string text)
		{
			this.PaintPoint(x, y, text.ToCharArray());
		}

		internal void PaintPoint(double x, double y, char[] text)
		{
			if (text == null || text.Length == 0)
			{
				return;
			}
			FontFace face = this.GetFontFace();
			TextLineLayout layout = this.pool.RentBuffer();
			NPaintTextPointSettings nPaintTextPointSettings = default(NPaintTextPointSettings);
			nPaintTextPointSettings.HorzAlign = (ENTextHorzAlign)this.HorzAlign;
			nPaintTextPointSettings.VertAlign = (ENTextVertAlign)this.VertAlign;
			nPaintTextPointSettings.SingleLine = this.SingleLine;
			NPaintTextPointSettings paintSettings = nPaintTextPointSettings;
			// The transform is copied into the renderer and then passed to the cache by reference,
			// so it must be set before layout and drawing.
			this.renderer.Transform = this.Transform;
			this.renderer.Cache.uxb(ref this.renderer.Transform);
			layout.LayoutSimple(face.FontInstance, text, this.underline, this.strikethrough, paintSettings.SingleLine);
			layout.DrawAtPoint(this.renderer, new NPoint(x, y), ref paintSettings);
			layout.Release();
		}

		internal void PaintRect(double x, double y, double width, double height, string text)
		{
			this.PaintRect(x, y, width, height, text.ToCharArray());
		}

		internal void PaintRect(double x, double y, double width, double height, char[] text)
		{
			FontFace face = this.GetFontFace();
			TextLineLayout layout = this.pool.RentBuffer();
			NPaintTextRectSettings settings = this.CreateRectSettings();
			this.renderer.Transform = this.Transform;
			this.renderer.Cache.uxb(ref this.renderer.Transform);
			// Lays the text out against the rectangle's width, then draws it within the full
			// rectangle using the same settings.
			layout.LayoutInRect(face.FontInstance, text, this.underline, this.strikethrough, width, ref settings);
			NRectangle bounds = new NRectangle(x, y, width, height);
			layout.DrawInRect(this.renderer, bounds, ref settings);
			layout.Release();
		}

		internal void GetOffsets(out double underlineOffset, out double strikeOffset)
		{
			ScaledFont font = this.GetFontFace().FontInstance.Font;
			underlineOffset = font.underlineOffset;
			strikeOffset = font.strikeOffset;
		}

		internal void GetSpacing(out double overlineOffset, out double lineGap)
		{
			ScaledFont font = this.GetFontFace().FontInstance.Font;
			overlineOffset = font.overlineOffset;
			lineGap = font.lineGap;
		}

		/// <summary>
		/// Measures with underline and strikethrough off. With ceiling set, each dimension is
		/// rounded up in the inverse-ratio scale and converted back. With inverseDpiRatio 0.75, a
		/// width of 41 becomes 30.75, then 31, then about 41.33.
		/// </summary>
		internal Dimensions MeasureText(char[] text, double maxWidth, bool ceiling)
		{
			if (text == null || text.Length == 0)
			{
				return Dimensions.Empty;
			}
			ScaledFontMetrics metrics = this.GetFontFace().FontInstance;
			TextLineLayout layout = this.pool.RentBuffer();
			NPaintTextRectSettings settings = this.CreateRectSettings();
			layout.LayoutInRect(metrics, text, false, false, maxWidth, ref settings);
			NSize nSize = layout.MeasureSize();
			layout.Release();
			if (ceiling)
			{
				double ratio = this.fontFace.FontInstance.Font.inverseDpiRatio;
				nSize.Width = Math.Ceiling(nSize.Width * ratio) / ratio;
				nSize.Height = Math.Ceiling(nSize.Height * ratio) / ratio;
			}
			return new Dimensions(nSize.Width, nSize.Height);
		}

		internal void InvalidateFace()
		{
			this.fontFace = null;
		}

		private NPaintTextRectSettings CreateRectSettings()
		{
			return new NPaintTextRectSettings
			{
				HorzAlign = (ENTextHorzAlign)this.HorzAlign,
				VertAlign = (ENTextVertAlign)this.VertAlign,
				SingleLine = this.SingleLine,
				WrapMode = (ENTextWrapMode)this.WrapMode
			};
		}

		/// <summary>
		/// Returns the transform as M11, M12, M21, M22, Dx, Dy. SetT reads an array in that same
		/// order and needs at least six elements.
		/// </summary>
		public static double[] GetT(object obj)
		{
			TextPainter painter = (TextPainter)obj;
			AffineMatrix matrix = painter.Transform;
			return new double[6]
			{
				matrix.M11,
				matrix.M12,
				matrix.M21,
				matrix.M22,
				matrix.Dx,
				matrix.Dy
			};
		}

		public static void SetT(object obj, double[] t)
		{
			((TextPainter)obj).Transform = new AffineMatrix(t[0], t[1], t[2], t[3], t[4], t[5]);
		}

		public static object GetPaintContext(object obj)
		{
			return ((TextPainter)obj).renderer.Tag;
		}

		/// <summary>
		/// Stores the paint context in the renderer and binds the two handlers to static methods
		/// named PG and PD on the context's runtime type. Delegate.CreateDelegate throws if either
		/// method cannot be bound.
		/// </summary>
		public static void SetPGC(object obj, object pg)
		{
			TextPainter painter = (TextPainter)obj;
			painter.renderer.Tag = pg;
			painter.renderer.State = (PaintDelegates.ExtendedPaintHandler)Delegate.CreateDelegate(typeof(PaintDelegates.ExtendedPaintHandler), pg.GetType(), "PG");
			painter.renderer.Layout = (PaintDelegates.RectanglePaintHandler)Delegate.CreateDelegate(typeof(PaintDelegates.RectanglePaintHandler), pg.GetType(), "PD");
		}

		/// <summary>
		/// Converts the size with s * 72 / renderer.Size, e.g. 16 with a Size of 96 gives 12. Each
		/// setting is compared exactly with the stored one, any difference clears the cached face,
		/// and the face is rebuilt only if it was cleared.
		/// </summary>
		public static object ResolveFontFace(object obj, string n, double s, int v, bool underline, bool striketrough, int fr)
		{
			TextPainter painter = (TextPainter)obj;
			s = s * 72.0 / painter.renderer.Size;
			if (painter.fontName != n)
			{
				painter.fontName = n;
				painter.fontFace = null;
			}
			if (painter.fontSize != s)
			{
				painter.fontSize = s;
				painter.fontFace = null;
			}
			if ((int)painter.variant != v)
			{
				painter.variant = (TaskState)v;
				painter.fontFace = null;
			}
			if ((ushort)painter.rasterizationMode != (ushort)fr)
			{
				painter.rasterizationMode = (SwitchFlags)(ushort)fr;
				painter.fontFace = null;
			}
			if (painter.underline != underline)
			{
				painter.underline = underline;
				painter.fontFace = null;
			}
			if (painter.strikethrough != striketrough)
			{
				painter.strikethrough = striketrough;
				painter.fontFace = null;
			}
			if (painter.fontFace == null)
			{
				painter.fontFace = painter.fontService.CreateFontFace(painter.fontName, painter.fontSize, painter.variant, painter.rasterizationMode);
			}
			return painter.fontFace;
		}

		/// <summary>
		/// Scales max by dpiRatio, measures without ceiling, and scales width and height back by
		/// inverseDpiRatio. It dereferences the cached face first, so ResolveFontFace must already
		/// have been called.
		/// </summary>
		public static void MeasureString(object obj, char[] c, double max, out double w, out double h)
		{
			TextPainter painter = (TextPainter)obj;
			max *= painter.fontFace.FontInstance.Font.dpiRatio;
			Dimensions size = painter.MeasureText(c, max, false);
			w = size.Width;
			h = size.Height;
			double ratio = painter.fontFace.FontInstance.Font.inverseDpiRatio;
			w *= ratio;
			h *= ratio;
		}

		public static void PaintString(object obj, int hint, int ha, int va, double x, double y, double w, double h, char[] c)
		{
			((TextPainter)obj).PaintWithSettings(hint, ha, va, x, y, w, h, c);
		}
	}
}
