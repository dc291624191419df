namespace Nevron.Nov.Internal
{
	#region GlyphRunCursor
	internal struct GlyphRunCursor
	{
		///<summary>The glyph run</summary>
		internal Nevron.Nov.TrueType.NGlyphRun Run;
		///<summary>The start glyph index</summary>
		internal int Position;
		///<summary>The end glyph index</summary>
		internal int LastIndex;

		///<summary>Constructor</summary>
		///<param name="run">The glyph run</param>
		public GlyphRunCursor(Nevron.Nov.TrueType.NGlyphRun run)
		{
			Run = run;
			Position = 0;
			// LastIndex is inclusive; an empty run gives -1.
			LastIndex = Run.GlyphCount - 1;
		}
        ///<summary>Constructor</summary>
        ///<param name="run">The glyph run</param>
        ///<param name="begin">The begin index</param>
        ///<param name="end">The end index</param>
        public GlyphRunCursor(Nevron.Nov.TrueType.NGlyphRun run, int begin, int end)
		{
			Run = run;
			Position = begin;
			LastIndex = end;
		}

		///<summary>Resets the iterator to point to the first glyph</summary>
		public void Reset()
		{
			Position = 0;
		}
		///<summary>Retrieves the range of glyphs that share the font of the current glyph</summary>
		///<param name="range">This variable receives the range of the current glyph run</param>
		///<returns>A value indicating whether more glyphs remain after this range</returns>
		public bool MoveNextRange(ref Nevron.Nov.Graphics.NRangeI range)
		{
			// Compares against GlyphCount, not LastIndex, so a cursor built with an earlier end
			// still enters once Position is past LastIndex.
			if (Position >= Run.GlyphCount)
			{
				return false;
			}

			int start = Position;
			ScaledFont font = Run.Glyphs[start].Font;

			int index = Position;
			GlyphInfo[] glyphs = Run.Glyphs;
			for (; index <= LastIndex; index++)
			{
				// Fonts are compared by reference, so equal but distinct font objects start a new
				// range.
				if (!object.ReferenceEquals(glyphs[index].Font, font)) break;
			}

			range.Begin = Position;
			// range.End is inclusive: glyphs 0-2 in one font give Begin 0, End 2.
			range.End = index - 1;

			Position = index;

			// True means more glyphs remain; the range just filled is valid even when this returns
			// false.
			return Position <= LastIndex;
		}
	}
	#endregion
}
