/*
 * Value-type view of one rendered glyph. It holds the glyph's alpha bitmap, its glyph info and the
 * ordinal of the run it came from, readable through properties or through static accessors that
 * take a boxed instance.
 */
using Nevron.Nov.Internal;

namespace Nevron.Internal
{
	public struct GlyphBitmap
	{
		internal Nevron.Nov.Internal.GlyphBitmap Bitmap;

		internal Nevron.Nov.Internal.GlyphInfo GlyphInfo;

		internal int RunOrdinal;

		public int Width => this.Bitmap.jcg;

		public int Height => this.Bitmap.kcg;

		public int Stride => this.Bitmap.lcg;

		public int RunIndex => this.RunOrdinal;

		public int GlyphIndex => this.GlyphInfo.flj;

		public object Font => this.GlyphInfo.rkj;

		public byte[] AlphaData => this.Bitmap.mcg;

		internal GlyphBitmap(Nevron.Nov.Internal.GlyphInfo glyphInfo, int runOrdinal, Nevron.Nov.Internal.GlyphBitmap bitmap)
		{
			this.GlyphInfo = glyphInfo;
			this.RunOrdinal = runOrdinal;
			this.Bitmap = bitmap;
		}

		public byte GetAlphaAt(int x, int y)
		{
			return this.Bitmap.lbg(x, y);
		}

		/// <summary>
		/// Unboxes the argument, so it must be a boxed Nevron.Internal.GlyphBitmap, and any other
		/// object throws InvalidCastException. The other static Get accessors follow the same rule.
		/// </summary>
		public static int GetW(object obj)
		{
			return ((GlyphBitmap)obj).Bitmap.jcg;
		}

		public static int GetH(object obj)
		{
			return ((GlyphBitmap)obj).Bitmap.kcg;
		}

		public static int GetPW(object obj)
		{
			return ((GlyphBitmap)obj).Bitmap.lcg;
		}

		public static int GetRI(object obj)
		{
			return ((GlyphBitmap)obj).RunOrdinal;
		}

		public static int GetGI(object obj)
		{
			return ((GlyphBitmap)obj).GlyphInfo.flj;
		}

		public static object GetPFF(object obj)
		{
			return ((GlyphBitmap)obj).GlyphInfo.rkj;
		}

		public static byte[] GetAC(object obj)
		{
			return ((GlyphBitmap)obj).Bitmap.mcg;
		}
	}
}
