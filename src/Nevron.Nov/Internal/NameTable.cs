/*
 * Reads the name table's header and records and decodes selected strings. FamilyName and FullName
 * first look for a record with language 1033 and fall back to any language. ReadString then moves
 * Source to the string's absolute position and decodes two-byte big-endian characters.
 */
namespace Nevron.Nov.Internal
{
	internal class NameTable : FontTable
	{
		public ushort Format;

		public ushort Count;

		public ushort StringOffset;

		public NameRecord2[] Records;

		public NameTable(FontTable parent, uint offset) : base(parent, offset)
		{
		}

		internal string FamilyName
		{
			get
			{
				int index = FindRecord(OffsetKind.Value1, StatusKind.Value5, 1033);
				if (index == -1)
				{
					index = FindRecord(OffsetKind.Value1, StatusKind.Value5, -1);
				}
				return ReadString(index);
			}
		}

		internal string FullName
		{
			get
			{
				int index = FindRecord(OffsetKind.Value2, StatusKind.Value5, 1033);
				if (index == -1)
				{
					index = FindRecord(OffsetKind.Value2, StatusKind.Value5, -1);
				}
				return ReadString(index);
			}
		}

		public string ReadString(int index)
		{
			NameRecord2 record = Records[index];
			// The position is the table offset plus StringOffset plus the record's offset; for
			// example, 1000 + 300 + 20 reads from 1320.
			long position = Offset + StringOffset + record.Offset;
			Source.Offset = position;
			byte[] data = Source.ReadBytes(Records[index].Length);
			string text = "";
			ushort encodingId = record.EncodingId;
			// Only the listed encodings are decoded; any other encoding returns an empty string.
			switch (encodingId)
			{
			case 0:
			case 1:
			case 3:
			case 4:
			case 5:
				// Characters are taken high byte first, and an odd trailing byte is ignored.
				for (int i = 0; i < data.Length - 1; i += 2)
				{
					char character = (char)((ushort)((data[i] << 8) | data[i + 1]));
					text += new string(character, 1);
				}
				break;
			}
			return text;
		}

		public override void Read()
		{
			BufferedStreamReader reader = CreateReader();
			Format = reader.ReadUInt16BE();
			Count = reader.ReadUInt16BE();
			StringOffset = reader.ReadUInt16BE();
			Records = new NameRecord2[Count];
			// Records are parsed inline, in the same field order as NameRecord2.Read.
			for (int i = 0; i < Count; i++)
			{
				NameRecord2 record;
				record = default(NameRecord2);
				record.PlatformId = reader.ReadUInt16BE();
				record.EncodingId = reader.ReadUInt16BE();
				record.LanguageId = reader.ReadUInt16BE();
				record.NameId = reader.ReadUInt16BE();
				record.Length = reader.ReadUInt16BE();
				record.Offset = reader.ReadUInt16BE();
				Records[i] = record;
			}
		}

		/// <summary>
		/// Returns the first record with a nonzero length whose name ID matches. StatusKind.Value5
		/// accepts any platform, and -1 accepts any language.
		/// </summary>
		internal int FindRecord(OffsetKind nameId, StatusKind platformId, int languageId)
		{
			NameRecord2[] records = Records;
			int count = records.Length;
			for (int i = 0; i < count; i++)
			{
				NameRecord2 record = records[i];
				if (record.Length != 0 && record.NameId == (int)nameId)
				{
					if (record.PlatformId == (ushort)platformId || platformId == StatusKind.Value5)
					{
						if (record.LanguageId == languageId || languageId == -1)
						{
							return i;
						}
					}
				}
			}
			return -1;
		}
	}
}
