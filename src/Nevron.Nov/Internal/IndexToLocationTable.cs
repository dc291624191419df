/*
 * Reads one more offset than there are glyphs, so each glyph's data spans from its own offset to
 * the next one. The header's IndexToLocFormat chooses between 16-bit entries, which are doubled,
 * and 32-bit big-endian entries.
 */
namespace Nevron.Nov.Internal
{
	internal class IndexToLocationTable : FontTable
	{
		public uint[] Offsets;

		public IndexToLocationTable(FontTable parent, uint offset) : base(parent, offset)
		{
		}

		public override void Read()
		{
			FontFileReader source = Source;
			HeaderTable header = source.Head;
			MaximumProfileTable maximumProfile = source.MaximumProfile;
			BufferedStreamReader reader = CreateReader();
			int count = maximumProfile.NumGlyphs + 1;
			uint[] offsets = new uint[count];
			Offsets = offsets;
			int position = 0;
			if (header.IndexToLocFormat == 0)
			{
				byte[] shortData = reader.ReadBytes(count * 2);
				for (int i = 0; i < count; i++)
				{
					uint high = shortData[position++];
					uint low = shortData[position++];
					// For example, bytes 0x01 0x02 give 258, which is stored as 516.
					offsets[i] = (low | (high << 8)) * 2u;
				}
				return;
			}
			byte[] longData = reader.ReadBytes(count * 4);
			int index = 0;
			for (; index < count; index++)
			{
				uint byte0 = longData[position++];
				uint byte1 = longData[position++];
				uint byte2 = longData[position++];
				uint byte3 = longData[position++];
				// Bytes are assembled most significant first, so 00 00 01 00 gives 256.
				offsets[index] = byte3 | (byte2 << 8) | (byte1 << 16) | (byte0 << 24);
			}
		}
	}
}
