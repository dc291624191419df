/*
 * Maps characters to glyph indices through a flat 256-entry byte table that is read right after
 * the subtable header. Any character above 255 maps to glyph 0.
 */
using Nevron.Nov.Graphics;

namespace Nevron.Nov.Internal
{
	internal class ByteEncodingTable : CmapSubtable
	{
		public byte[] GlyphIndexMap;

		public ByteEncodingTable(FontTable parent, uint offset) : base(parent, offset)
		{
		}

		public override ushort GetGlyph(char character)
		{
			if (character > 255)
			{
				return 0;
			}
			return GlyphIndexMap[character];
		}

		public override void GetGlyphs(char[] characters, ushort[] glyphs, NRangeI range, int index)
		{
			// range is inclusive at both ends, and output is written from index onward, one glyph
			// per character.
			for (int end = range.End, i = range.Begin; i <= end; i++)
			{
				ushort code = characters[i];
				if (code > 255)
				{
					glyphs[index++] = 0;
				}
				else
				{
					glyphs[index++] = GlyphIndexMap[code];
				}
			}
		}

		public override void Read()
		{
			BufferedStreamReader reader = CreateReader();
			Format = reader.ReadUInt16BE();
			Length = reader.ReadUInt16BE();
			Language = reader.ReadUInt16BE();
			// Exactly 256 bytes follow the three header fields, so GetGlyph can index directly by
			// any character up to 255.
			GlyphIndexMap = reader.ReadBytes(256);
		}
	}
}
