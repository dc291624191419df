/*
 * Splits a glyph run into consecutive ranges whose glyphs share both the same CharClasses entry
 * and the same rkj font. Each TryGetNextRange call returns the next such range and advances
 * Position, and Reset starts over from index 0.
 */
namespace Nevron.Nov.Internal
{
	internal struct GlyphRangeCursor
	{
		internal Nevron.Nov.TrueType.NGlyphRun Run;
		internal int Position;

		public GlyphRangeCursor(Nevron.Nov.TrueType.NGlyphRun run)
		{
			Run = run;
			Position = 0;
		}

		public void Reset()
		{
			Position = 0;
		}

		public bool TryGetNextRange(ref Nevron.Nov.Graphics.NRangeI range)
		{
			int count = Run.GlyphCount;

			if (Position >= count)
				return false;

			int start = Position;

			ScaledFont font = Run.Glyphs[start].rkj;
			CharClass charClass = Run.CharClasses[start];

			int i = Position;
			CharClass[] classes = Run.CharClasses;
			var glyphs = Run.Glyphs;

			for (; i < count; i++)
			{
				if (classes[i] != charClass || glyphs[i].rkj != font)
					break;
			}

			range.Begin = Position;
			// End is inclusive: for classes A, A, B under one font the calls yield 0..1, then
			// 2..2, then false.
			range.End = (i - 1);

			Position = i;

			return true;
		}
	}
}
