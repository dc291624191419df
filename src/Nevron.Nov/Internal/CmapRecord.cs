/*
 * Reads one subtable record: platform, encoding and a 32-bit offset to the subtable, all
 * big-endian and in that order.
 */
namespace Nevron.Nov.Internal
{
	internal struct CmapRecord : IFontRecord
	{
		public StatusKind PlatformId;

		public ushort EncodingId;

		public uint SubtableOffset;

		public void Read(BufferedStreamReader reader)
		{
			PlatformId = (StatusKind)reader.ReadUInt16BE();
			EncodingId = reader.ReadUInt16BE();
			SubtableOffset = reader.ReadUInt32BE();
		}
	}
}
