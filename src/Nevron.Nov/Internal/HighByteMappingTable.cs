/*
 * Parses a subtable that holds 256 sub-header keys followed by sub-headers. Each key must be a
 * multiple of 8, and the largest key divided by 8 sets how many sub-headers are read.
 */
using System;
using Nevron.Nov.Graphics;

namespace Nevron.Nov.Internal
{
	internal class HighByteMappingTable : CmapSubtable
	{
		public ushort[] SubHeaderKeys;

		public SubHeader[] SubHeaders;

		public HighByteMappingTable(FontTable parent, uint offset) : base(parent, offset)
		{
		}

		public override ushort GetGlyph(char character)
		{
			return 0;
		}

		public override void GetGlyphs(char[] characters, ushort[] glyphs, NRangeI range, int index)
		{
		}

		public override void Read()
		{
			BufferedStreamReader reader = CreateReader();
			Format = reader.ReadUInt16BE();
			Length = reader.ReadUInt16BE();
			Language = reader.ReadUInt16BE();
			ushort[] keys = new ushort[256];
			SubHeaderKeys = keys;
			for (int i = 0; i < 256; i++)
			{
				keys[i] = reader.ReadUInt16BE();
			}
			int subHeaderCount = 0;
			for (int i = 0; i < 256; i++)
			{
				ushort key = keys[i];
				// A key with any of its low three bits set throws.
				if ((key & 7) != 0)
				{
					throw new Exception("Format 2 table sub header keys is invalid");
				}
				// For example, keys 0, 8 and 24 shift to 0, 1 and 3, giving a count of 3.
				key >>= 3;
				if (key > subHeaderCount)
				{
					subHeaderCount = key;
				}
			}
			SubHeaders = new SubHeader[subHeaderCount];
			for (int i = 0; i < subHeaderCount; i++)
			{
				// Each sub-header jumps ahead to read its own glyph array and then restores the
				// reader's position, so the sub-headers themselves are read back to back.
				SubHeaders[i].Read(reader);
			}
		}
	}
}
