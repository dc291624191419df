/*
 * Reads the record list of the character-map table and picks one subtable to use. Read must run
 * first so that Records is filled. GetBestSubtable then tries fixed platform/encoding pairs in
 * order. GetSubtable finds the matching record, peeks at the format number at its offset, builds
 * the matching subtable type and reads it. Each lookup creates a fresh subtable; nothing is cached
 * here.
 */
namespace Nevron.Nov.Internal
{
	internal class CmapTable : FontTable
	{
		public ushort Version;

		public ushort SubtableCount;

		public CmapRecord[] Records;

		public CmapTable(FontTable parent, uint offset) : base(parent, offset)
		{
		}

		/// <summary>
		/// The first pair that yields a subtable wins, and later pairs are tried only when earlier
		/// ones return null. Null comes back when every pair fails.
		/// </summary>
		internal CmapSubtable GetBestSubtable()
		{
			CmapSubtable subtable = GetSubtable(StatusKind.Value3, 1);
			if (subtable != null)
			{
				return subtable;
			}
			subtable = GetSubtable(StatusKind.Value0, 3);
			if (subtable != null)
			{
				return subtable;
			}
			subtable = GetSubtable(StatusKind.Value0, 5);
			if (subtable != null)
			{
				return subtable;
			}
			subtable = GetSubtable(StatusKind.Value0, 6);
			if (subtable != null)
			{
				return subtable;
			}
			subtable = GetSubtable(StatusKind.Value0, 1);
			if (subtable != null)
			{
				return subtable;
			}
			return null;
		}

		public CmapSubtable GetSubtable(StatusKind platformId, int encodingId)
		{
			CmapRecord[] records = Records;
			int count = records.Length;
			for (int i = 0; i < count; i++)
			{
				CmapRecord record = records[i];
				// Only the first record matching the pair is examined. If its format is unknown,
				// null is returned even if a later record has the same pair.
				if (record.PlatformId == platformId && record.EncodingId == encodingId)
				{
					uint offset = record.SubtableOffset;
					BufferedStreamReader reader = CreateReaderAtOffset(offset);
					// The format is read ahead only to choose a type. The subtable's own Read
					// reads Format again from the start of the subtable.
					DataKind format = (DataKind)reader.ReadUInt16BE();
					CmapSubtable subtable = CreateSubtableForFormat(format, offset);
					if (subtable != null)
					{
						subtable.Read();
					}
					return subtable;
				}
			}
			return null;
		}

		public override void Read()
		{
			BufferedStreamReader reader = CreateReader();
			Version = reader.ReadUInt16BE();
			ushort count = reader.ReadUInt16BE();
			SubtableCount = count;
			// Records has exactly SubtableCount entries, and each record consumes 8 bytes in
			// sequence from the shared reader.
			CmapRecord[] records = new CmapRecord[(int)count];
			Records = records;
			for (ushort i = 0; i < count; i++)
			{
				records[i].Read(reader);
			}
		}

		/// <summary>
		/// Maps each listed DataKind value to a subtable type; any other value gives null.
		/// </summary>
		private CmapSubtable CreateSubtableForFormat(DataKind format, uint offset)
		{
			CmapSubtable subtable = null;
			switch (format)
			{
			case DataKind.Value0:
				subtable = new ByteEncodingTable(this, offset);
				break;
			case DataKind.Value1:
				subtable = new HighByteMappingTable(this, offset);
				break;
			case DataKind.Value2:
				subtable = new SegmentMappingTable(this, offset);
				break;
			case DataKind.Value3:
				subtable = new CompactCmapSubtable(this, offset);
				break;
			case DataKind.Value4:
				subtable = new ByteMapCmapSubtable(this, offset);
				break;
			case DataKind.Value5:
				subtable = new TrimmedCmapSubtable(this, offset);
				break;
			case DataKind.Value6:
				subtable = new DeltaSegmentCmapSubtable(this, offset);
				break;
			case DataKind.Value7:
				subtable = new ConstantSegmentCmapSubtable(this, offset);
				break;
			}
			return subtable;
		}
	}
}
