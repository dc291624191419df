/*
 * Reads one sub-header and its glyph index array, which sits IdRangeOffset bytes after the
 * IdRangeOffset field itself.
 */
using System;

namespace Nevron.Nov.Internal
{
	internal struct SubHeader : IFontRecord
	{
		public ushort FirstCode;

		public ushort EntryCount;

		public short IdDelta;

		public ushort IdRangeOffset;

		public ushort[] GlyphIndexArray;

		public void Read(BufferedStreamReader reader)
		{
			FirstCode = reader.ReadUInt16BE();
			EntryCount = reader.ReadUInt16BE();
			IdDelta = reader.ReadInt16BE();
			IdRangeOffset = reader.ReadUInt16BE();
			// FirstCode must be below 256 and the entries must end by 256; otherwise it throws.
			if (FirstCode >= 256 || FirstCode + EntryCount > 256)
			{
				throw new Exception("Format 2 Sub header is invalid");
			}
			long position = reader.Offset;
			// The reader is now two bytes past the start of IdRangeOffset, so subtracting 2
			// measures from that field. The saved position is restored afterwards so the next
			// sub-header follows directly.
			reader.Offset = position - 2 + IdRangeOffset;
			GlyphIndexArray = new ushort[EntryCount];
			for (int i = 0; i < EntryCount; i++)
			{
				GlyphIndexArray[i] = reader.ReadUInt16BE();
			}
			reader.Offset = position;
		}
	}
}
