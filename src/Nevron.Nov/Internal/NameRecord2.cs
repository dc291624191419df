/*
 * One entry of the name table: six big-endian 16-bit fields read in order. Offset and Length
 * locate the string relative to the table's string area.
 */
namespace Nevron.Nov.Internal
{
	internal struct NameRecord2 : IFontRecord
	{
		public ushort PlatformId;

		public ushort EncodingId;

		public ushort LanguageId;

		public ushort NameId;

		public ushort Length;

		public ushort Offset;

		public void Read(BufferedStreamReader reader)
		{
			PlatformId = reader.ReadUInt16BE();
			EncodingId = reader.ReadUInt16BE();
			LanguageId = reader.ReadUInt16BE();
			NameId = reader.ReadUInt16BE();
			Length = reader.ReadUInt16BE();
			Offset = reader.ReadUInt16BE();
		}
	}
}
