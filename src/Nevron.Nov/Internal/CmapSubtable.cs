/*
 * Base for character-to-glyph subtables. Derived types fill Format, Length and Language in Read
 * and answer GetGlyph and GetGlyphs. CreateSubtable maps a raw format number to a concrete type.
 */
using Nevron.Nov.Graphics;

namespace Nevron.Nov.Internal
{
	internal abstract class CmapSubtable : FontTable
	{
		internal ushort Format;
		internal uint Length;
		internal uint Language;

		public abstract ushort GetGlyph(char character);

		public abstract void GetGlyphs(char[] characters, ushort[] glyphs, NRangeI range, int index);

		public CmapSubtable(FontTable parent, uint offset) : base(parent, offset)
		{
		}

		public static CmapSubtable CreateSubtable(ushort format, FontTable parent, uint offset)
		{
			CmapSubtable subtable = null;
			switch (format)
			{
			case 0:
				subtable = new ByteEncodingTable(parent, offset);
				break;
			case 2:
				subtable = new HighByteMappingTable(parent, offset);
				break;
			}
			// Formats other than 0 and 2 yield null, so callers must check the result before
			// calling Read.
			return subtable;
		}
	}
}
