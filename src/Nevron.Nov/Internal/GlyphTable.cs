/*
 * Loads glyph records lazily. Read only sizes the cache from the glyph count. GetGlyph uses the
 * location table's offsets to find, parse and cache each glyph the first time it is requested.
 */
namespace Nevron.Nov.Internal
{
	internal class GlyphTable : FontTable
	{
		internal IndexToLocationTable LocaTable;

		internal GlyphDescription[] Glyphs;

		public GlyphTable(FontTable parent, uint offset) : base(parent, offset)
		{
		}

		public GlyphDescription GetGlyph(int glyphIndex)
		{
			// Indices at or beyond the cache length give null.
			if (glyphIndex >= Glyphs.Length)
			{
				return null;
			}
			GlyphDescription glyph = Glyphs[glyphIndex];
			if (glyph != null)
			{
				return glyph;
			}
			uint offset = LocaTable.Offsets[glyphIndex];
			// The length is the gap to the next offset. A zero-length entry has no outline and
			// returns null without being cached, so it is re-checked on every call.
			uint length = LocaTable.Offsets[glyphIndex + 1] - offset;
			if (length == 0)
			{
				return null;
			}
			BufferedStreamReader reader = CreateReaderAtOffset(offset);
			short contourCount = reader.ReadInt16BE();
			// A non-negative contour count means a simple glyph, and -1 means a composite.
			if (contourCount >= 0)
			{
				glyph = new SimpleGlyph(contourCount);
			}
			else if (contourCount == -1)
			{
				glyph = new CompositeGlyph();
			}
			glyph.Read(reader);
			Glyphs[glyphIndex] = glyph;
			return glyph;
		}

		public override void Read()
		{
			FontFileReader source = Source;
			MaximumProfileTable maximumProfile = source.MaximumProfile;
			LocaTable = source.IndexToLocation;
			BufferedStreamReader reader = CreateReader();
			int glyphCount = maximumProfile.NumGlyphs;
			Glyphs = new GlyphDescription[glyphCount];
		}
	}
}
