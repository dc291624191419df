/*
 * Parses font tables from big-endian BufferedStreamReader data and holds what they yield. The
 * results are positioning value records kept as columns, fixed cache limits, glyph class
 * definitions, pairwise value maps, a metrics header, and lazily loaded lists of subtables. Each
 * FontTable subclass parses in Read from the reader that CreateReader returns. The lazy lists read
 * only offsets up front, then build, Read and cache an item the first time it is requested.
 */
using System;

namespace Nevron.Nov.Internal
{
	/// <summary>
	/// Stores value record fields column-wise, one list per field, with Flags naming which lists
	/// exist; indexing rebuilds one ValueRecord from the same position in every present list.
	/// </summary>
	internal class CompositeRecord
	{
		internal SectionFlags Flags;

		internal Nevron.Nov.DataStructures.NList<short> ShortListA;

		internal Nevron.Nov.DataStructures.NList<short> ShortListB;

		internal Nevron.Nov.DataStructures.NList<short> ShortListC;

		internal Nevron.Nov.DataStructures.NList<short> ShortListD;

		internal Nevron.Nov.DataStructures.NList<ValueDeltaTable> RecordListA;
		internal Nevron.Nov.DataStructures.NList<ValueDeltaTable> RecordListB;
		internal Nevron.Nov.DataStructures.NList<ValueDeltaTable> RecordListC;

		internal Nevron.Nov.DataStructures.NList<ValueDeltaTable> RecordListD;

		public CompositeRecord(SectionFlags flags)
		{
			Flags = flags;
		}

		internal ValueRecord this[int index]
		{
			get { return GetRecord(index); }
		}

		internal static CompositeRecord FromSource(ValueRecordSet source)
		{
			if (source == null)
				return null;

			SectionFlags flags = source.Format;
			CompositeRecord record = new CompositeRecord(flags);

			// Placement and advance lists are assigned from the source as they are; each device
			// entry is read, when not null, and wrapped through ValueDeltaTable.Create.
			if ((flags & SectionFlags.Value1) != 0)
				record.ShortListA = source.XPlacements;

			if ((flags & SectionFlags.Value2) != 0)
				record.ShortListB = source.YPlacements;

			if ((flags & SectionFlags.Value3) != 0)
				record.ShortListC = source.XAdvances;

			if ((flags & SectionFlags.Value4) != 0)
				record.ShortListD = source.YAdvances;

			if ((flags & SectionFlags.Value5) != 0)
			{
				int count = source.XPlacementDevices.rk;
				record.RecordListA = new Nevron.Nov.DataStructures.NList<ValueDeltaTable>();
				for (int i = 0; i < count; i++)
				{
					ClassRangeTable table = source.XPlacementDevices.pk[i];
					// A null table is still passed to ValueDeltaTable.Create, so list positions
					// stay aligned with the source.
					if (table != null)
						table.Read();
					record.RecordListA.Add(ValueDeltaTable.Create(table));
				}
			}

			if ((flags & SectionFlags.Value6) != 0)
			{
				int count = source.YPlacementDevices.rk;
				record.RecordListB = new Nevron.Nov.DataStructures.NList<ValueDeltaTable>();
				for (int i = 0; i < count; i++)
				{
					ClassRangeTable table = source.YPlacementDevices.pk[i];
					if (table != null)
						table.Read();
					record.RecordListB.Add(ValueDeltaTable.Create(table));
				}
			}

			if ((flags & SectionFlags.Value7) != 0)
			{
				int count = source.XAdvanceDevices.rk;
				record.RecordListC = new Nevron.Nov.DataStructures.NList<ValueDeltaTable>();
				for (int i = 0; i < count; i++)
				{
					ClassRangeTable table = source.XAdvanceDevices.pk[i];
					if (table != null)
						table.Read();
					record.RecordListC.Add(ValueDeltaTable.Create(table));
				}
			}

			if ((flags & SectionFlags.Value8) != 0)
			{
				int count = source.YAdvanceDevices.rk;
				record.RecordListD = new Nevron.Nov.DataStructures.NList<ValueDeltaTable>();
				for (int i = 0; i < count; i++)
				{
					ClassRangeTable table = source.YAdvanceDevices.pk[i];
					if (table != null)
						table.Read();
					record.RecordListD.Add(ValueDeltaTable.Create(table));
				}
			}

			return record;
		}

		private ValueRecord GetRecord(int index)
		{
			// A field whose flag is clear keeps its default; a set flag needs its list to hold an
			// entry at index.
			ValueRecord record = new ValueRecord();
			record.Flags = Flags;

			if ((Flags & SectionFlags.Value1) != 0)
				record.XPlacement = ShortListA.pk[index];
			if ((Flags & SectionFlags.Value2) != 0)
				record.YPlacement = ShortListB.pk[index];
			if ((Flags & SectionFlags.Value3) != 0)
				record.XAdvance = ShortListC.pk[index];
			if ((Flags & SectionFlags.Value4) != 0)
				record.YAdvance = ShortListD.pk[index];
			if ((Flags & SectionFlags.Value5) != 0)
				record.XPlacementDevice = RecordListA.pk[index];
			if ((Flags & SectionFlags.Value6) != 0)
				record.YPlacementDevice = RecordListB.pk[index];
			if ((Flags & SectionFlags.Value7) != 0)
				record.XAdvanceDevice = RecordListC.pk[index];
			if ((Flags & SectionFlags.Value8) != 0)
				record.YAdvanceDevice = RecordListD.pk[index];

			return record;
		}
	}

	/// <summary>
	/// Limits fixed in the constructor. Default is one shared instance, so changing its fields
	/// affects every user of it.
	/// </summary>
	internal class CacheLimits
	{
		internal long MaxGlyphs;
		internal long MaxContours;
		internal long MaxOutlines;
		internal long MaxStems;
		internal long MaxPoints;
		internal long MaxCacheA;
		internal long MaxCacheB;
		internal long MaxCacheC;
		internal long MaxCacheD;
		internal long MaxCacheE;
		internal long MaxCacheF;

		public CacheLimits()
		{
			MaxGlyphs = 150000;
			MaxOutlines = 100000;
			MaxPoints = 15000;
			MaxContours = 10000;
			MaxStems = 5000;
			MaxCacheA = 1000;
			MaxCacheB = 1000;
			MaxCacheC = 1000;
			MaxCacheD = 1000;

			MaxCacheE = 500;
			MaxCacheF = 500;
		}

		internal static CacheLimits Default = new CacheLimits();
	}

	internal class ClassDefinitionReader : FontTable
	{
		internal GlyphMap Definition;

		public ClassDefinitionReader(FontTable parent, uint offset)
			: base(parent, offset)
		{
		}

		/// <summary>
		/// Format 1 gives a first glyph id and one class value per consecutive glyph, stored in a
		/// RangeGlyphMap. Format 2 gives records of three 16-bit values each, stored in a
		/// SegmentGlyphMap. Any other format traces a message and leaves Definition as it was.
		/// </summary>
		public override void Read()
		{
			BufferedStreamReader reader = CreateReader();

			ushort format = reader.ReadUInt16BE();

			switch (format)
			{
				case 1:	// Array of class values 
					ushort startGlyph, glyphCount;
					ushort[] classValues;

					startGlyph = reader.ReadUInt16BE();
					glyphCount = reader.ReadUInt16BE();

					classValues = new ushort[glyphCount];
					for (ushort i = 0; i < glyphCount; i++)
						classValues[i] = reader.ReadUInt16BE();

					Definition = new RangeGlyphMap(startGlyph, classValues);
					break;

				case 2:	// Ranges of glyphs with their classes. Classes in these ranges are not defined are 0
					ushort rangeCount = reader.ReadUInt16BE();

					GlyphRange[] ranges = new GlyphRange[rangeCount];

					for (int i1 = 0; i1 < rangeCount; i1++)
					{
						GlyphRange range = default(GlyphRange);
						range.yoe = reader.ReadUInt16BE();
						range.ape = reader.ReadUInt16BE();
						range.bpe = reader.ReadUInt16BE();
						ranges[i1] = range;
					}
					Definition = new SegmentGlyphMap(ranges);
					break;

				// Errror
				default:
					NTrace.WriteLine("Unknown class definition table");
					break;
			}
		}
	}

	internal class ValueMapSubtable : FontTable
	{
		public Nevron.Nov.DataStructures.NMap<uint, short> PrimaryMap;

		public Nevron.Nov.DataStructures.NMap<uint, short> SecondaryMap;

		public ValueMapSubtable(FontTable parent, uint offset)
			: base(parent, offset)
		{
			PrimaryMap = new Nevron.Nov.DataStructures.NMap<uint, short>();
			SecondaryMap = new Nevron.Nov.DataStructures.NMap<uint, short>();
		}

		/// <summary>
		/// Reads a header of version and subtable count, then each subtable's version, length and
		/// coverage. Before every subtable after the first, the reader jumps to the previous start
		/// plus its stated length, so parsing does not depend on how many bytes the previous scheme
		/// consumed.
		/// </summary>
		public override void Read()
		{
			BufferedStreamReader reader = CreateReader();

			ushort version = reader.ReadUInt16BE();
			ushort subtableCount = reader.ReadUInt16BE();

			bool hasPrevious = false;
			long subtableStart = reader.Offset;
			long subtableLength = 0;

			for (int i = 0; i < subtableCount; i++)
			{
				if (hasPrevious)
					reader.Offset = subtableStart + subtableLength;

				subtableStart = reader.Offset;

				ushort subtableVersion = reader.ReadUInt16BE();
				ushort length = reader.ReadUInt16BE();
				ushort coverage = reader.ReadUInt16BE();

				// Scheme
				byte scheme = (byte)((coverage & 0xFF00u) >> 8);

				// Flags
				byte flags = (byte)(coverage & 0xFFu);
				// The coverage high byte selects the scheme and the low byte holds flags; bit 1
				// chooses the map below, so coverage 0x0001 gives scheme 0 filling PrimaryMap.
				bool foundGlyphs = ((flags & 1) == 1); // FoundGlyphs
				bool foundCategories = ((flags & 2) == 1); // FoundCategories
				bool twoSided = ((flags & 4) == 1); // TwoSided
				bool vertical = ((flags & 8) == 1); // Vertical

				// Check reset storages
				Nevron.Nov.DataStructures.NMap<uint, short> map;
				// The chosen map is cleared before filling, so a later subtable with the same bit
				// replaces an earlier one's entries.
				if (foundGlyphs)
				{
					PrimaryMap.Clear();
					map = PrimaryMap;
				}
				else
				{
					SecondaryMap.Clear();
					map = SecondaryMap;
				}

				// Unknown schemes are left unread; the jump at the top of the next pass still
				// finds the next subtable.
				switch (scheme)
				{
					case 0:
						// Exceptions storage
						ReadExceptions(reader, map);
						break;

					case 1:
						// Classes storage
						ReadClasses(reader, map);
						break;

					default:
						break;
				}

				subtableLength = length;
				hasPrevious = true;
			}
		}

		// Exceptions storage
		private static void ReadExceptions(BufferedStreamReader reader, Nevron.Nov.DataStructures.NMap<uint, short> map)
		{
			// A pair count and three reserved words come first, then records of two glyph ids and
			// a signed value.
			ushort count = reader.ReadUInt16BE();

			ushort reserved1 = reader.ReadUInt16BE();
			ushort reserved2 = reader.ReadUInt16BE();

			ushort reserved3 = reader.ReadUInt16BE();

			for (int i = 0; i < count; i++)
			{
				ushort first = reader.ReadUInt16BE();

				ushort second = reader.ReadUInt16BE();

				short value = (short)reader.ReadUInt16BE();

				// The key packs the first id into the low 16 bits and the second into the high 16:
				// first 5, second 7 gives 0x00070005, or 458757.
				uint key = (uint)first + (((uint)(second << 16)) & 0xFFFF0000);

				// A repeated pair keeps its first value.
				if (!map.Contains(key))
					map.Add(key, value);
			}
		}

		// Class storage
		private void ReadClasses(BufferedStreamReader reader, Nevron.Nov.DataStructures.NMap<uint, short> map)
		{
		}
	}

	internal class HorizontalMetricsTable3 : FontTable
	{
		internal FontVersion FirstMetrics;
		internal FontVersion SecondMetrics;
		internal short Ascent;
		internal short Descent;
		ushort reserved1;
		ushort reserved2;
		ushort reserved3;
		ushort reserved4;
		ushort reserved5;

		public HorizontalMetricsTable3(FontTable parent, uint offset)
			: base(parent, offset)
		{
		}

		/// <summary>
		/// Fields are read strictly in stream order: two versions, ascent, descent, then five
		/// reserved words.
		/// </summary>
		public override void Read()
		{
			BufferedStreamReader reader = CreateReader();

			FirstMetrics = new FontVersion(reader);
			SecondMetrics = new FontVersion(reader);

			Ascent = reader.ReadInt16BE();
			Descent = reader.ReadInt16BE();

			reserved1 = reader.ReadUInt16BE();
			reserved2 = reader.ReadUInt16BE();
			reserved3 = reader.ReadUInt16BE();
			reserved4 = reader.ReadUInt16BE();
			reserved5 = reader.ReadUInt16BE();
		}
	}

	// Used for list of rules tables
	internal abstract class LazyItemTable : FontTable
	{
		/// <summary>
		/// Offsets and Items run in parallel and are set together by Initialize, which must be
		/// called before GetItem.
		/// </summary>
		public ushort[] Offsets;
		protected FontTable[] Items;

		public FontTable GetItem(int index)
		{
			FontTable item = Items[index];

			// Check if already loaded or undefined
			if (item != null)
				return item;
			// A zero offset means no item; this null is not cached, so the check repeats on every
			// call.
			if (Offsets[index] == 0)
				return null;

			item = CreateItem(Offsets[index], index);
			item.Read();

			// Cache it
			Items[index] = item;

			return item;
		}

		protected abstract FontTable CreateItem(ushort offset, int index);

		protected void Initialize(ushort[] offsets)
		{
			Offsets = offsets;
			Items = new FontTable[offsets.Length];
		}

		public LazyItemTable(FontTable parent, uint offset) : base(parent, offset)
		{
		}
	}

	// Used for LIST tables (Lookup, Feature and Script)
	internal abstract class IndexedLazyTable<TItem> : FontTable where TItem : FontTable
	{
		protected ushort[] Indices;
		protected Nevron.Nov.DataStructures.NMap<ushort, TItem> Cache;

		public int Count
		{
			get { return Indices.Length; }
		}

		/// <summary>
		/// Caches by offset, so indices sharing an offset share one table. Results of zero offsets
		/// or a null CreateEntry are cached as default too.
		/// </summary>
		public TItem GetCached(ushort offset)
		{
			TItem item;
			if (Cache.TryGet(offset, out item))
				return item;

			if (offset != 0)
			{
				item = CreateEntry(offset);
				if (item != null)
					item.Read();
			}
			else
			{
				item = default(TItem);
			}

			Cache.Set(offset, item);

			return item;
		}

		public TItem GetByIndex(int index)
		{
			// An out-of-range index returns default instead of throwing.
			if (index < 0 || index >= Indices.Length)
				return default(TItem);

			ushort offset = Indices[index];
			return GetCached(offset);
		}

		public override void Read()
		{
			BufferedStreamReader reader = CreateReader();
			ReadIndices(reader);
		}

		protected abstract TItem CreateEntry(uint offset);

		/// <summary>
		/// Reads a 16-bit count followed by that many offsets and starts an empty cache; SetIndices
		/// does the same from an existing array.
		/// </summary>
		protected void ReadIndices(BufferedStreamReader reader)
		{
			uint count = reader.ReadUInt16BE();
			Indices = new ushort[count];

			Cache = new Nevron.Nov.DataStructures.NMap<ushort, TItem>();

			for (int i = 0; i < count; i++)
				Indices[i] = reader.ReadUInt16BE();
		}

		protected void SetIndices(ushort[] indices)
		{
			Indices = indices;
			Cache = new Nevron.Nov.DataStructures.NMap<ushort, TItem>();
		}

		public virtual bool HasFallback
		{
			get { return false; }
		}


		public IndexedLazyTable(FontTable parent, uint offset) : base(parent, offset)
		{
		}
	}

	internal class NameRecord
	{
		public string Value;
		public ushort ObjectIndex;
		public NameRecord()
		{
		}
	}

	// Used for LIST tables where each element has a tag
	internal abstract class NamedLazyTable<TItem> : FontTable where TItem : FontTable
	{
		/// <summary>
		/// Entries and Objects run in parallel; an object slot stays null until it is requested.
		/// </summary>
		protected NameRecord[] Entries;
		protected TItem[] Objects;

		public int Count
		{
			get { return Entries.Length; }
		}

		public string GetString(int index)
		{
			return Entries[index].Value.ToString();
		}

		public TItem GetObject(int index)
		{
			TItem item = Objects[index];
			if (item != null)
				return item;

			item = CreateObject(Entries[index].ObjectIndex);
			item.Read();
			Objects[index] = item;

			return item;
		}

		/// <summary>
		/// Caches the object without calling Read, so a later GetObject for the same index returns
		/// it still unread.
		/// </summary>
		public TItem GetObjectWithoutInit(int index)
		{
			TItem item = Objects[index];
			if (item != null)
				return item;

			item = CreateObject(Entries[index].ObjectIndex);
			Objects[index] = item;

			return item;
		}

		public TItem FindObject(string name)
		{
			// Linear scan with ordinal string equality; the first matching tag is loaded and
			// returned, and no match gives default.
			for (int count = Entries.Length, i = 0; i < count; i++)
			{
				if (Entries[i].Value == name)
					return GetObject(i);
			}

			return default(TItem);
		}

		public override void Read()
		{
			BufferedStreamReader reader = CreateReader();
			ReadEntries(reader);
		}

		protected abstract TItem CreateObject(uint offset);

		protected void ReadEntries(BufferedStreamReader reader)
		{
			uint count = reader.ReadUInt16BE();
			Entries = new NameRecord[count];
			Objects = new TItem[count];

			for (int i = 0; i < count; i++)
			{
				NameRecord record = new NameRecord();
				// The tag is read as a little-endian 32-bit value, unlike the big-endian fields
				// around it, and turned into text through FontVersion.
				record.Value = new FontVersion(reader.ReadUInt32LE()).ToString();
				record.ObjectIndex = reader.ReadUInt16BE();

				Entries[i] = record;
			}
		}

		protected void SkipEntries(BufferedStreamReader reader, int count)
		{
		}

		public NamedLazyTable(FontTable parent, uint offset) : base(parent, offset)
		{
		}
	}

	internal class ArrayReader
	{
		public static ushort[] ReadUShortArray(BufferedStreamReader reader)
		{
			// A 16-bit big-endian count precedes the values; a count of 0 gives an empty array.
			ushort count = reader.ReadUInt16BE();

			ushort[] values = new ushort[count];
			for (int i = 0; i < count; i++)
				values[i] = reader.ReadUInt16BE();

			return values;
		}
	}
}
