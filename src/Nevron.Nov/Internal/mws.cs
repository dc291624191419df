/*
 * Parses a font's lookup-related tables into objects that each derive from FontTable and fill
 * their fields in Read from a reader positioned at their own offset. Parent tables store child
 * offsets during Read, and then build and read a child only when a property or entry factory asks
 * for it, so Read must run before any offset-based property is used. LookupTable.CreateEntry
 * chooses a concrete subtable class from the lookup type, the branch it takes (whether the table
 * two levels up is a GposTable), and the leading format word, and it follows an extension redirect
 * once. CharacterMap decodes coverage data into code-to-glyph pairs that other tables expose
 * through their coverage properties.
 */
using System;
using System.Collections.Generic;


using Nevron.Nov.DataStructures;

namespace Nevron.Nov.Internal
{
	/// <summary>
	/// Holds code-to-glyph pairs decoded from one of two encodings and offers them as a full map, a
	/// de-duplicated map or a code range.
	/// </summary>
	internal class CharacterMap : FontTable
	{
		/// <summary>
		/// Pairs are kept in the order they appear in the data and may repeat a code. The list is
		/// null until Read runs, and empty after Read if the format word is not recognised.
		/// </summary>
		public NList<CodeMapping> Mappings;
		public CharacterMap(FontTable parent, uint offset) : base(parent, offset)
		{
		}
		/// <summary>
		/// Builds both results in a single pass over Mappings. How a repeated code is handled is
		/// left to NMap.Add.
		/// </summary>
		public void GetMappingsAndRange(out NMap<ushort, ushort> mappings, out GlyphRange range)
		{
			int length = Mappings.ItemCount;
			mappings = new NMap<ushort, ushort>();

			// An empty list gives an empty map and a default GlyphRange instead of failing.
			// GetUniqueMappings and GetCodeRange do not have this guard.
			if (length == 0)
			{
				range = new GlyphRange();
				return;
			}

			CodeMapping s = Mappings[0];

			mappings.Add(s.Code, s.GlyphIndex);
			// The range starts as the first code alone, so each later code only needs to be passed
			// to Extend.
			range = new GlyphRange(s.Code, s.Code);

			for (int i = 1; i < length; i++)
			{
				s = Mappings[i];
				mappings.Add(s.Code, s.GlyphIndex);
				range.Extend(s.Code);
			}
		}
		/// <summary>
		/// Keeps the first glyph seen for each code. For example, the pairs (5,1) then (5,9) give
		/// 5→1. Mappings must hold at least one entry because element 0 is read without a check.
		/// </summary>
		public NMap<ushort, ushort> GetUniqueMappings()
		{
			int length = Mappings.ItemCount;
			NMap<ushort, ushort> s = new NMap<ushort, ushort>();

			CodeMapping a = Mappings[0];

			s.Add(a.Code, a.GlyphIndex);
			for (int i = 1; i < length; i++)
			{
				a = Mappings[i];
				if (!s.Contains(a.Code))
				{
					s.Add(a.Code, a.GlyphIndex);
				}
			}

			return s;

		}
		/// <summary>
		/// Reads a format word and then the body for that format. Mappings is replaced on every
		/// call, so calling Read again discards earlier results.
		/// </summary>
		public override void Read()
		{
			BufferedStreamReader reader = CreateReader();

			ushort format = reader.ReadUInt16BE();
			Mappings = new NList<CodeMapping>();

			switch (format)
			{
				// Format 1 is a count followed by that many codes, and each code's glyph index is
				// its position. For example, the codes 65 and 66 give (65,0) and (66,1).
				case 1:
					ushort count = reader.ReadUInt16BE();
					for (ushort i = 0; i < count; i++)
					{
						ushort code = reader.ReadUInt16BE();

						Mappings.Add(new CodeMapping(code, i));
					}
					break;
				// Format 2 is a list of groups, each holding a start code, an end code and a first
				// glyph. For example, start 10, end 12 and glyph 5 give (10,5), (11,6) and (12,7).
				case 2:
					ushort nGroups = reader.ReadUInt16BE();
					for (int j = 0; j < nGroups; j++)
					{
						ushort start = reader.ReadUInt16BE();
						ushort end = reader.ReadUInt16BE();
						ushort startGID = reader.ReadUInt16BE();

						// The loop variable is an int so that an end of 65535 still stops the
						// loop; a ushort counter would wrap back to 0 instead.
						for (int code = start; code <= end; code++)
						{
							Mappings.Add(new CodeMapping((ushort)code, startGID));
							startGID++;
						}
					}
					break;
			}
		}
		/// <summary>
		/// Finds the lowest and highest codes in one scan and requires at least one mapping. The
		/// else-if is sufficient because min never exceeds max, so a code below min cannot also be
		/// above max. For example, the codes 7, 3 and 9 give (3,9).
		/// </summary>
		internal GlyphRange GetCodeRange()
		{
			NList<CodeMapping> characters = Mappings;
			int length = characters.ItemCount;

			ushort min = characters[0].Code;
			ushort max = min;

			for (int i = 1; i < length; i++)
			{
				CodeMapping c = characters[i];
				if (min > c.Code)
					min = c.Code;
				else if (max < c.Code)
					max = c.Code;
			}

			return new GlyphRange(min, max);
		}
	}
	internal struct CodeMapping
	{
		public ushort Code;
		public ushort GlyphIndex;

		public CodeMapping(ushort code, ushort index)
		{
			this.Code = code;
			this.GlyphIndex = index;
		}
	}
	/// <summary>
	/// Pairs two ValueRecordSet instances as a first and a second item.
	/// </summary>
	internal struct ChildPair
	{
		public ValueRecordSet First;
		public ValueRecordSet Second;

		public ChildPair(ValueRecordSet first, ValueRecordSet second)
		{
			this.First = first;
			this.Second = second;
		}
	}
	/// <summary>
	/// Stores value records by column: each flag bit has its own list, and index i in every present
	/// list belongs to record i.
	/// </summary>
	internal class ValueRecordSet
	{
		internal SectionFlags Format;
		internal NList<short> XPlacements;
		internal NList<short> YPlacements;
		internal NList<short> XAdvances;
		internal NList<short> YAdvances;
		internal NList<ClassRangeTable> XPlacementDevices;
		internal NList<ClassRangeTable> YPlacementDevices;
		internal NList<ClassRangeTable> XAdvanceDevices;
		internal NList<ClassRangeTable> YAdvanceDevices;

		/// <summary>
		/// Creates a list only for each flag bit that is set. The lists for unset bits stay null,
		/// so code that reads them must test Format first.
		/// </summary>
		public ValueRecordSet(SectionFlags flags)
		{
			Format = flags;
			if ((flags & SectionFlags.Value1) != 0)
				XPlacements = new NList<short>();

			if ((flags & SectionFlags.Value2) != 0)
				YPlacements = new NList<short>();

			if ((flags & SectionFlags.Value3) != 0)
				XAdvances = new NList<short>();

			if ((flags & SectionFlags.Value4) != 0)
				YAdvances = new NList<short>();

			if ((flags & SectionFlags.Value5) != 0)
				XPlacementDevices = new NList<ClassRangeTable>();

			if ((flags & SectionFlags.Value6) != 0)
				YPlacementDevices = new NList<ClassRangeTable>();

			if ((flags & SectionFlags.Value7) != 0)
				XAdvanceDevices = new NList<ClassRangeTable>();

			if ((flags & SectionFlags.Value8) != 0)
				YAdvanceDevices = new NList<ClassRangeTable>();
		}

		/// <summary>
		/// Appends count records. Each record holds the fields for the set bits, read in the order
		/// Value1 through Value8. For example, with Value1|Value3 and a count of 2, it reads four
		/// int16 values and adds two each to XPlacements and XAdvances. The lists that are read
		/// match the lists the constructor created because both use the same Format.
		/// </summary>
		public void ReadValues(FontTable table, BufferedStreamReader reader, int count)
		{
			SectionFlags flags = Format;
			for (int i = 0; i < count; i++)
			{
				if ((flags & SectionFlags.Value1) != 0)
					XPlacements.Add(reader.ReadInt16BE());

				if ((flags & SectionFlags.Value2) != 0)
					YPlacements.Add(reader.ReadInt16BE());

				if ((flags & SectionFlags.Value3) != 0)
					XAdvances.Add(reader.ReadInt16BE());

				if ((flags & SectionFlags.Value4) != 0)
					YAdvances.Add(reader.ReadInt16BE());

				if ((flags & SectionFlags.Value5) != 0)
				{
					// A device offset of zero adds a null entry instead of being skipped, which
					// keeps every device list the same length as the record count. A non-zero
					// offset is resolved against the table that is passed in.
					ushort offset = reader.ReadUInt16BE();
					XPlacementDevices.Add(offset == 0 ? null : new ClassRangeTable(table, offset));
				}

				if ((flags & SectionFlags.Value6) != 0)
				{
					ushort offset = reader.ReadUInt16BE();
					YPlacementDevices.Add(offset == 0 ? null : new ClassRangeTable(table, offset));
				}

				if ((flags & SectionFlags.Value7) != 0)
				{
					ushort offset = reader.ReadUInt16BE();
					XAdvanceDevices.Add(offset == 0 ? null : new ClassRangeTable(table, offset));
				}

				if ((flags & SectionFlags.Value8) != 0)
				{
					ushort offset = reader.ReadUInt16BE();
					YAdvanceDevices.Add(offset == 0 ? null : new ClassRangeTable(table, offset));
				}
			}
		}

		/// <summary>
		/// Examines only bits 0 to 7 of the value. For example, 0x0105 gives 2 because bit 8 is
		/// ignored.
		/// </summary>
		public static int CountBits(ushort value)
		{
			int mask = 1;
			int count = 0;
			for (int i = 0; i < 8; i++)
			{
				if ((mask & value) != 0)
					count++;
				mask <<= 1;
			}
			return count;
		}
	}
	/// <summary>
	/// Named lazy table whose entries are built as ScriptTable instances with this list as their
	/// parent.
	/// </summary>
	internal class ScriptList : NamedLazyTable<ScriptTable>
	{
		public ScriptList(FontTable parent, uint offset) : base(parent, offset)
		{
		}

		protected override ScriptTable CreateObject(uint offset)
		{
			return new ScriptTable(this, offset);
		}
	}
	internal class ScriptTable : NamedLazyTable<TaggedArrayTable>
	{
		/// <summary>
		/// A value of zero means there is no default entry. The field is set by Read.
		/// </summary>
		internal ushort DefaultOffset;
		private TaggedArrayTable defaultLangSys;

		public ScriptTable(ScriptList parent, uint offset)
			: base(parent, offset)
		{
		}

		/// <summary>
		/// Builds and reads the default table on first access and caches it. It returns null when
		/// DefaultOffset is zero, which includes any access made before Read has run.
		/// </summary>
		public TaggedArrayTable DefaultLangSys
		{
			get
			{
				if (defaultLangSys == null && DefaultOffset != 0)
				{
					defaultLangSys = new TaggedArrayTable(this, DefaultOffset);
					defaultLangSys.Read();
				}
				return defaultLangSys;
			}
		}

		public override void Read()
		{
			BufferedStreamReader reader = CreateReader();

			// The default offset comes before the named entries, so it must be read before
			// ReadEntries moves the reader past them.
			DefaultOffset = reader.ReadUInt16BE();

			ReadEntries(reader);
		}

		protected override TaggedArrayTable CreateObject(uint offset)
		{
			return new TaggedArrayTable(this, offset);
		}
	}

	internal class IndexArray : FontTable
	{
		internal ushort[] Indices;

		public IndexArray(FontTable parent, uint offset) : base(parent, offset)
		{
		}
		/// <summary>
		/// Reads a 16-bit count followed by that many 16-bit values. A count of zero gives an empty
		/// array.
		/// </summary>
		public override void Read()
		{
			BufferedStreamReader reader = CreateReader();

			ushort count = reader.ReadUInt16BE();
			Indices = new ushort[count];
			for (int i = 0; i < count; i++)
				Indices[i] = reader.ReadUInt16BE();
		}
	}

	internal class FeatureList : IndexedLazyTable<IndexArray>
	{
		/// <summary>
		/// Set by Read and resolved against this table by CoverageMap.
		/// </summary>
		private ushort coverageOffset;

		public FeatureList(FontTable parent, uint offset) : base(parent, offset)
		{
		}
		/// <summary>
		/// Builds and reads a new CharacterMap on every access, with no caching. Callers that need
		/// the map more than once should keep the returned object.
		/// </summary>
		public CharacterMap CoverageMap
		{
			get
			{
				CharacterMap s = new CharacterMap(this, coverageOffset);
				s.Read();
				return s;
			}
		}

		public override void Read()
		{
			BufferedStreamReader reader = CreateReader();
			// The format word is read only to move past it and its value is not used. The same
			// pattern appears in the sibling tables below.
			ushort format = reader.ReadUInt16BE();
			coverageOffset = reader.ReadUInt16BE();

			ReadIndices(reader);
		}

		protected override IndexArray CreateEntry(uint offset)
		{
			return new IndexArray(this, offset);
		}
	}

	/// <summary>
	/// Shared base for indexed lazy tables whose entries must be FontTable types. It only forwards
	/// the constructor.
	/// </summary>
	internal abstract class RecordTable<TEntry> : IndexedLazyTable<TEntry> where TEntry : FontTable
	{
		public RecordTable(FontTable parent, uint offset) : base(parent, offset)
		{
		}
	}

	internal class FeatureRecord : RecordTable<CoverageRuleSet>
	{
		private ushort coverageOffset;

		public FeatureRecord(FontTable parent, uint offset) : base(parent, offset)
		{
		}
		/// <summary>
		/// Like the other coverage properties, this builds and reads a fresh map from the stored
		/// offset on every access.
		/// </summary>
		public CharacterMap Lookups
		{
			get
			{
				CharacterMap s = new CharacterMap(this, coverageOffset);
				s.Read();
				return s;
			}
		}

		public override void Read()
		{
			BufferedStreamReader reader = CreateReader();
			ushort format = reader.ReadUInt16BE();
			coverageOffset = reader.ReadUInt16BE();

			ReadIndices(reader);
		}

		protected override CoverageRuleSet CreateEntry(uint offset)
		{
			return new CoverageRuleSet(this, offset);
		}
	}

	/// <summary>
	/// The header holds a coverage offset and three class-definition offsets, followed by the entry
	/// indices. Each offset becomes its own object when its property is accessed.
	/// </summary>
	internal class LookupRecord : RecordTable<ClassRuleSet>
	{
		private ushort coverageOffset;
		private ushort firstClassOffset;
		private ushort secondClassOffset;
		private ushort thirdClassOffset;

		public LookupRecord(FontTable parent, uint offset) : base(parent, offset)
		{
		}
		public CharacterMap Coverage
		{
			get
			{
				CharacterMap s = new CharacterMap(this, coverageOffset);
				s.Read();
				return s;
			}
		}
		/// <summary>
		/// Each of the three class-definition properties builds and reads a new reader at its own
		/// stored offset on every access.
		/// </summary>
		public ClassDefinitionReader FirstSubtable
		{
			get
			{
				ClassDefinitionReader s = new ClassDefinitionReader(this, firstClassOffset);
				s.Read();
				return s;
			}
		}
		public ClassDefinitionReader SecondSubtable
		{
			get
			{
				ClassDefinitionReader s = new ClassDefinitionReader(this, secondClassOffset);
				s.Read();
				return s;
			}
		}
		public ClassDefinitionReader ThirdSubtable
		{
			get
			{
				ClassDefinitionReader s = new ClassDefinitionReader(this, thirdClassOffset);
				s.Read();
				return s;
			}
		}

		/// <summary>
		/// The fields are read in the order they appear in the header, and ReadIndices must come
		/// last because the entry list follows the offsets.
		/// </summary>
		public override void Read()
		{
			BufferedStreamReader reader = CreateReader();
			ushort format = reader.ReadUInt16BE();
			coverageOffset = reader.ReadUInt16BE();
			firstClassOffset = reader.ReadUInt16BE();
			secondClassOffset = reader.ReadUInt16BE();
			thirdClassOffset = reader.ReadUInt16BE();

			ReadIndices(reader);
		}

		protected override ClassRuleSet CreateEntry(uint offset)
		{
			return new ClassRuleSet(this, offset);
		}
	}

	/// <summary>
	/// Joins three arrays of entry offsets into one index list. The three counts record where each
	/// group ends. For example, lengths 2, 3 and 1 mean entries 0–1 are the first group, 2–4 the
	/// second and 5 the third.
	/// </summary>
	internal class ClassSetTable : RecordTable<CharacterMap>
	{
		internal ClassRange[] ClassRanges;
		internal int FirstCount;
		internal int SecondCount;
		internal int ThirdCount;

		public ClassSetTable(FontTable parent, uint offset) : base(parent, offset)
		{
		}

		public override void Read()
		{
			BufferedStreamReader reader = CreateReader();
			ushort format = reader.ReadUInt16BE();

			ushort[] first = ArrayReader.ReadUShortArray(reader);
			FirstCount = first.Length;
			ushort[] second = ArrayReader.ReadUShortArray(reader);
			SecondCount = second.Length;
			ushort[] third = ArrayReader.ReadUShortArray(reader);
			ThirdCount = third.Length;

			ushort rangeCount = reader.ReadUInt16BE();
			// The ranges lie between the three arrays and the end of the table body, so they are
			// read before SetIndices runs.
			ClassRanges = ClassRange.ReadArray(reader, rangeCount);

			NList<ushort> indices = new NList<ushort>();
			indices.AddRange(first);
			indices.AddRange(second);
			indices.AddRange(third);
			SetIndices(indices.ToArray());
		}

		protected override CharacterMap CreateEntry(uint offset)
		{
			return new CharacterMap(this, offset);
		}
	}

	internal class ClassRuleSet : IndexedLazyTable<ClassRule>
	{
		public ClassRuleSet(FontTable parent, uint offset) : base(parent, offset)
		{
		}

		protected override ClassRule CreateEntry(uint offset)
		{
			return new ClassRule(this, offset);
		}
	}

	/// <summary>
	/// Reads three length-prefixed glyph arrays one after another, then a record count and that
	/// many ClassRange pairs.
	/// </summary>
	internal class ClassRule : FontTable
	{
		internal ushort[] FirstGlyphs;
		internal ushort[] SecondGlyphs;
		internal ushort[] ThirdGlyphs;
		internal ClassRange[] Records;

		public ClassRule(FontTable parent, uint offset) : base(parent, offset)
		{
		}

		public override void Read()
		{
			BufferedStreamReader reader = CreateReader();
			FirstGlyphs = ArrayReader.ReadUShortArray(reader);
			SecondGlyphs = ArrayReader.ReadUShortArray(reader);
			ThirdGlyphs = ArrayReader.ReadUShortArray(reader);
			ushort count = reader.ReadUInt16BE();
			Records = ClassRange.ReadArray(reader, count);
		}
	}

	internal class CoverageRuleSet : IndexedLazyTable<CoverageRule>
	{
		public CoverageRuleSet(FontTable parent, uint offset) : base(parent, offset)
		{
		}

		protected override CoverageRule CreateEntry(uint offset)
		{
			return new CoverageRule(this, offset);
		}
	}

	/// <summary>
	/// Uses the same layout as ClassRule and reads it in the same order.
	/// </summary>
	internal class CoverageRule : FontTable
	{
		internal ushort[] FirstGlyphs;
		internal ushort[] SecondGlyphs;
		internal ushort[] ThirdGlyphs;
		internal ClassRange[] Records;

		public CoverageRule(FontTable parent, uint offset) : base(parent, offset)
		{
		}

		public override void Read()
		{
			BufferedStreamReader reader = CreateReader();
			FirstGlyphs = ArrayReader.ReadUShortArray(reader);
			SecondGlyphs = ArrayReader.ReadUShortArray(reader);
			ThirdGlyphs = ArrayReader.ReadUShortArray(reader);
			ushort count = reader.ReadUInt16BE();
			Records = ClassRange.ReadArray(reader, count);
		}
	}

	/// <summary>
	/// Shared base for the chained tables, with the same FontTable constraint on entries as
	/// RecordTable.
	/// </summary>
	internal abstract class ChainRecordTable<TEntry> : IndexedLazyTable<TEntry> where TEntry : FontTable
	{
		public ChainRecordTable(FontTable parent, uint offset) : base(parent, offset)
		{
		}
	}

	/// <summary>
	/// Reads a format word, a coverage offset and the entry indices. SubRules decodes the coverage
	/// data each time it is accessed.
	/// </summary>
	internal class ChainSubRuleSet : ChainRecordTable<ChainRuleSetList>
	{
		private ushort coverageOffset;

		public ChainSubRuleSet(FontTable parent, uint offset) : base(parent, offset)
		{
		}
		public CharacterMap SubRules
		{
			get
			{
				CharacterMap s = new CharacterMap(this, coverageOffset);
				s.Read();
				return s;
			}
		}

		public override void Read()
		{
			BufferedStreamReader reader = CreateReader();
			ushort format = reader.ReadUInt16BE();
			coverageOffset = reader.ReadUInt16BE();

			ReadIndices(reader);
		}

		protected override ChainRuleSetList CreateEntry(uint offset)
		{
			return new ChainRuleSetList(this, offset);
		}
	}

	/// <summary>
	/// Its header stores a coverage offset and a class-definition offset before the entry indices,
	/// and each has a property that re-reads it on every access.
	/// </summary>
	internal class ChainRuleSet : ChainRecordTable<ChainSubRuleList>
	{
		private ushort coverageOffset;
		private ushort classDefinitionOffset;

		public ChainRuleSet(FontTable parent, uint offset) : base(parent, offset)
		{
		}
		public CharacterMap Rules
		{
			get
			{
				CharacterMap s = new CharacterMap(this, coverageOffset);
				s.Read();
				return s;
			}
		}
		public ClassDefinitionReader Coverage
		{
			get
			{
				ClassDefinitionReader s = new ClassDefinitionReader(this, classDefinitionOffset);
				s.Read();
				return s;
			}
		}

		public override void Read()
		{
			BufferedStreamReader reader = CreateReader();
			ushort format = reader.ReadUInt16BE();
			coverageOffset = reader.ReadUInt16BE();
			classDefinitionOffset = reader.ReadUInt16BE();

			ReadIndices(reader);
		}

		protected override ChainSubRuleList CreateEntry(uint offset)
		{
			return new ChainSubRuleList(this, offset);
		}
	}

	internal class ChainClassSet : ChainRecordTable<CharacterMap>
	{
		internal ClassRange[] Records;

		public ChainClassSet(FontTable parent, uint offset) : base(parent, offset)
		{
		}

		/// <summary>
		/// Both counts are read before any data, and then the glyph offsets and the range records
		/// follow in that order. The glyph offsets become this table's entry indices.
		/// </summary>
		public override void Read()
		{
			BufferedStreamReader reader = CreateReader();
			ushort format = reader.ReadUInt16BE();
			ushort glyphCount = reader.ReadUInt16BE();
			ushort recordCount = reader.ReadUInt16BE();

			ushort[] indices = new ushort[glyphCount];
			for (int i = 0; i < glyphCount; i++)
				indices[i] = reader.ReadUInt16BE();

			Records = ClassRange.ReadArray(reader, recordCount);
			SetIndices(indices);
		}

		protected override CharacterMap CreateEntry(uint offset)
		{
			return new CharacterMap(this, offset);
		}
	}

	internal class ChainRule : FontTable
	{
		internal ushort[] Glyphs;
		internal ClassRange[] Records;

		public ChainRule(FontTable parent, uint offset) : base(parent, offset)
		{
		}

		/// <summary>
		/// After the two counts, reads one fewer glyph value than the stored glyph count. For
		/// example, a count of 4 reads 3 values. It then reads recordCount range pairs.
		/// </summary>
		public override void Read()
		{
			BufferedStreamReader reader = CreateReader();
			ushort glyphCount = reader.ReadUInt16BE();
			ushort recordCount = reader.ReadUInt16BE();

			glyphCount--;
			Glyphs = new ushort[glyphCount];
			for (int i = 0; i < glyphCount; i++)
				Glyphs[i] = reader.ReadUInt16BE();

			Records = ClassRange.ReadArray(reader, recordCount);
		}
	}

	internal class ChainSubRuleList : IndexedLazyTable<ChainRule>
	{
		public ChainSubRuleList(FontTable parent, uint offset) : base(parent, offset)
		{
		}

		protected override ChainRule CreateEntry(uint offset)
		{
			return new ChainRule(this, offset);
		}
	}

	internal class ChainRuleSetList : IndexedLazyTable<ChainClassRule>
	{
		public ChainRuleSetList(FontTable parent, uint offset) : base(parent, offset)
		{
		}

		protected override ChainClassRule CreateEntry(uint offset)
		{
			return new ChainClassRule(this, offset);
		}
	}

	internal class ChainClassRule : FontTable
	{
		internal ushort[] Glyphs;
		internal ClassRange[] Records;

		public ChainClassRule(FontTable parent, uint offset) : base(parent, offset)
		{
		}

		/// <summary>
		/// Uses the same layout and count adjustment as ChainRule.
		/// </summary>
		public override void Read()
		{
			BufferedStreamReader reader = CreateReader();
			ushort glyphCount = reader.ReadUInt16BE();
			ushort recordCount = reader.ReadUInt16BE();

			glyphCount--;
			Glyphs = new ushort[glyphCount];
			for (int i = 0; i < glyphCount; i++)
				Glyphs[i] = reader.ReadUInt16BE();

			Records = ClassRange.ReadArray(reader, recordCount);
		}
	}

	internal class ClassSubRule : FontTable
	{
		internal ushort Format;
		internal ushort[] Glyphs;

		public ClassSubRule(FontTable parent, uint offset) : base(parent, offset)
		{
		}

		/// <summary>
		/// Reads a format word and a glyph count, then one fewer glyph value than that count.
		/// </summary>
		public override void Read()
		{
			BufferedStreamReader reader = CreateReader();
			Format = reader.ReadUInt16BE();
			ushort glyphCount = reader.ReadUInt16BE();

			glyphCount--;
			Glyphs = new ushort[glyphCount];
			for (int i = 0; i < glyphCount; i++)
				Glyphs[i] = reader.ReadUInt16BE();
		}
	}

	internal class ClassSubRuleList : IndexedLazyTable<ClassSubRule>
	{
		public ClassSubRuleList(FontTable parent, uint offset) : base(parent, offset)
		{
		}

		protected override ClassSubRule CreateEntry(uint offset)
		{
			return new ClassSubRule(this, offset);
		}
	}

	internal class FeatureVariations : IndexedLazyTable<ClassSubRuleList>
	{
		private ushort coverageOffset;

		public FeatureVariations(FontTable parent, uint offset) : base(parent, offset)
		{
		}
		/// <summary>
		/// Builds and reads a new CharacterMap at the stored coverage offset on every access.
		/// </summary>
		public CharacterMap Substitutions
		{
			get
			{
				CharacterMap s = new CharacterMap(this, coverageOffset);
				s.Read();
				return s;
			}
		}

		public override void Read()
		{
			BufferedStreamReader reader = CreateReader();
			ushort format = reader.ReadUInt16BE();
			coverageOffset = reader.ReadUInt16BE();

			ReadIndices(reader);
		}

		protected override ClassSubRuleList CreateEntry(uint offset)
		{
			return new ClassSubRuleList(this, offset);
		}
	}

	/// <summary>
	/// Entries are ClassSet tables. The coverage map is read separately through Coverage.
	/// </summary>
	internal class CoverageTable : IndexedLazyTable<ClassSet>
	{
		private ushort coverageOffset;

		public CoverageTable(FontTable parent, uint offset) : base(parent, offset)
		{
		}
		public CharacterMap Coverage
		{
			get
			{
				CharacterMap s = new CharacterMap(this, coverageOffset);
				s.Read();
				return s;
			}
		}

		public override void Read()
		{
			BufferedStreamReader reader = CreateReader();
			ushort format = reader.ReadUInt16BE();
			coverageOffset = reader.ReadUInt16BE();

			ReadIndices(reader);
		}

		protected override ClassSet CreateEntry(uint offset)
		{
			return new ClassSet(this, offset);
		}
	}

	internal class ClassSet : FontTable
	{
		internal ushort[] Glyphs;

		public ClassSet(FontTable parent, uint offset) : base(parent, offset)
		{
		}

		/// <summary>
		/// Reads a count followed by that many glyph values.
		/// </summary>
		public override void Read()
		{
			BufferedStreamReader reader = CreateReader();

			ushort count = reader.ReadUInt16BE();
			Glyphs = new ushort[count];
			for (int i = 0; i < count; i++)
				Glyphs[i] = reader.ReadUInt16BE();
		}
	}

	internal struct ClassRange
	{
		internal ushort StartGlyph;
		internal ushort EndGlyph;

		/// <summary>
		/// Reads count pairs of start and end values. If the reader throws partway through, it
		/// returns only the pairs that were fully read. For example, with a count of 5 and a
		/// failure while reading pair 3, it returns pairs 0–2.
		/// </summary>
		internal static ClassRange[] ReadArray(BufferedStreamReader reader, int count)
		{
			ClassRange[] ranges = new ClassRange[count];
			int index = 0;
			try
			{
				for (; index < count; index++)
				{
					ranges[index].StartGlyph = reader.ReadUInt16BE();
					ranges[index].EndGlyph = reader.ReadUInt16BE();
				}
				return ranges;
			}
			catch (Exception)
			{
				// The array is trimmed to index so that a half-read pair is never returned.
				ClassRange[] read = new ClassRange[index];
				Array.Copy(ranges, read, index);
				return read;
			}
		}
	}

	/// <summary>
	/// Its entry list joins two offset arrays. FirstCount and SecondCount give the size of each
	/// part, so entries 0 to FirstCount−1 come from the first array.
	/// </summary>
	internal class MarkArray : IndexedLazyTable<CharacterMap>
	{
		private ushort coverageOffset;
		private ushort[] firstIndices;
		private ushort[] secondIndices;
		internal ushort[] Classes;

		public MarkArray(FontTable parent, uint offset) : base(parent, offset)
		{
		}
		public CharacterMap Coverage
		{
			get
			{
				CharacterMap s = new CharacterMap(this, coverageOffset);
				s.Read();
				return s;
			}
		}
		/// <summary>
		/// Valid only after Read; both counts read arrays that Read assigns.
		/// </summary>
		public int FirstCount
		{
			get { return firstIndices.Length; }
		}
		public int SecondCount
		{
			get { return secondIndices.Length; }
		}

		public override void Read()
		{
			BufferedStreamReader reader = CreateReader();
			ushort format = reader.ReadUInt16BE();
			coverageOffset = reader.ReadUInt16BE();
			firstIndices = ArrayReader.ReadUShortArray(reader);
			secondIndices = ArrayReader.ReadUShortArray(reader);

			// The class values come after both offset arrays and are kept apart from the entry
			// indices.
			ushort count = reader.ReadUInt16BE();
			Classes = new ushort[count];
			for (int i = 0; i < count; i++)
				Classes[i] = reader.ReadUInt16BE();

			NList<ushort> indices = new NList<ushort>();
			indices.AddRange(firstIndices);
			indices.AddRange(secondIndices);
			SetIndices(indices.ToArray());
		}

		protected override CharacterMap CreateEntry(uint offset)
		{
			return new CharacterMap(this, offset);
		}
	}

	internal class AnchorTable : FontTable
	{
		private ushort coverageOffset;
		internal short Value;

		public AnchorTable(FontTable parent, uint offset) : base(parent, offset)
		{
		}
		public CharacterMap Anchor
		{
			get
			{
				CharacterMap s = new CharacterMap(this, coverageOffset);
				s.Read();
				return s;
			}
		}

		/// <summary>
		/// Reads a format word, a coverage offset and one signed value. The coverage offset is
		/// decoded only when Anchor is accessed.
		/// </summary>
		public override void Read()
		{
			BufferedStreamReader reader = CreateReader();
			ushort format = reader.ReadUInt16BE();
			coverageOffset = reader.ReadUInt16BE();
			Value = reader.ReadInt16BE();
		}
	}

	internal class LigatureAttach : FontTable
	{
		private ushort coverageOffset;
		internal ushort[] Offsets;

		public LigatureAttach(FontTable parent, uint offset) : base(parent, offset)
		{
		}
		public CharacterMap Coverage
		{
			get
			{
				CharacterMap s = new CharacterMap(this, coverageOffset);
				s.Read();
				return s;
			}
		}

		/// <summary>
		/// Reads a format word, a coverage offset, then a count and that many raw 16-bit offsets.
		/// Offsets stays as plain numbers and is not turned into tables.
		/// </summary>
		public override void Read()
		{
			BufferedStreamReader reader = CreateReader();
			ushort format = reader.ReadUInt16BE();
			coverageOffset = reader.ReadUInt16BE();

			ushort count = reader.ReadUInt16BE();
			Offsets = new ushort[count];
			for (int i = 0; i < count; i++)
				Offsets[i] = reader.ReadUInt16BE();
		}
	}

	/// <summary>
	/// Entries are LookupTable instances whose parent is this list.
	/// </summary>
	internal class LookupList : IndexedLazyTable<LookupTable>
	{
		public LookupList(FontTable parent, uint offset) : base(parent, offset)
		{
		}

		protected override LookupTable CreateEntry(uint offset)
		{
			return new LookupTable(this, offset);
		}
	}

	internal class LookupTable : IndexedLazyTable<FontTable>
	{
		/// <summary>
		/// Type selects the subtable class in CreateEntry. Both Type and Flags are set by Read.
		/// </summary>
		internal ushort Type;
		internal ushort Flags;

		public LookupTable(FontTable parent, uint offset) : base(parent, offset)
		{
		}

		public override void Read()
		{
			BufferedStreamReader reader = CreateReader();
			Type = reader.ReadUInt16BE();
			Flags = reader.ReadUInt16BE();

			ReadIndices(reader);
		}

		/// <summary>
		/// Returns an unread subtable object for the given offset, or null if no class matches. The
		/// branch is chosen by whether the table two levels up, meaning the positioning table that
		/// owns the LookupList, is a GposTable. Within a branch, the lookup type and, for some
		/// types, the first 16-bit word at the offset choose the class.
		/// </summary>
		protected override FontTable CreateEntry(uint offset)
		{
			if (Parent.Parent is GposTable)
			{
				CountKind kind = (CountKind)Type;
				// The second pass exists for extension lookups. The first pass replaces offset and
				// kind with the redirected values, and the second pass dispatches on them. A kind
				// that matches nothing, or a format word with no case, repeats the same result on
				// the second pass and then reaches the final null.
				for (int pass = 0; pass < 2; pass++)
				{
					switch (kind)
					{
						case CountKind.Value0:
							switch (CreateReaderAtOffset(offset).ReadUInt16BE())
							{
								case 1:
									return new SingleAdjustmentFormat1(this, offset);
								case 2:
									return new SingleAdjustmentFormat2(this, offset);
							}
							break;
						case CountKind.Value1:
							switch (CreateReaderAtOffset(offset).ReadUInt16BE())
							{
								case 1:
									return new PairPositioningFormat1(this, offset);
								case 2:
									return new ClassPairPositioningFormat2(this, offset);
							}
							break;
						case CountKind.Value2:
							return new PairAdjustmentTable(this, offset);
						case CountKind.Value3:
							return new PairAdjustmentHeader(this, offset);
						case CountKind.Value4:
							return new ClassPairAdjustment(this, offset);
						case CountKind.Value5:
							return new PairAdjustmentHeader(this, offset);
						case CountKind.Value6:
							switch (CreateReaderAtOffset(offset).ReadUInt16BE())
							{
								case 1:
									return new SequenceContextFormat1(this, offset);
								case 2:
									return new ClassSequenceContextFormat2(this, offset);
								case 3:
									return new CoverageSequenceContextFormat3(this, offset);
							}
							break;
						// An extension found on the second pass returns null, so an extension that
						// points to another extension is not followed.
						case CountKind.Value8:
							if (pass == 1)
								return null;
							uint extensionType = 0;
							ResolveExtension(ref offset, ref extensionType);
							kind = (CountKind)extensionType;
							break;
						case CountKind.Value7:
							switch (CreateReaderAtOffset(offset).ReadUInt16BE())
							{
								case 1:
									return new ChainedSequenceContextFormat1(this, offset);
								case 2:
									return new ChainedClassSequenceContextFormat2(this, offset);
								case 3:
									return new ChainedCoverageContextTable(this, offset);
							}
							break;
					}
				}
			}
			else
			{
				// Uses the same two-pass scheme as the GposTable branch, but with the LookupType
				// values and their own subtable classes.
				LookupType kind = (LookupType)Type;
				for (int pass = 0; pass < 2; pass++)
				{
					switch (kind)
					{
						case LookupType.Single:
							switch (CreateReaderAtOffset(offset).ReadUInt16BE())
							{
								case 1:
									return new AnchorTable(this, offset);
								case 2:
									return new LigatureAttach(this, offset);
							}
							break;
						case LookupType.Multiple:
							return new CoverageTable(this, offset);
						case LookupType.Alternate:
							return new FeatureList(this, offset);
						case LookupType.Ligature:
							return new FeatureVariations(this, offset);
						case LookupType.Context:
							switch (CreateReaderAtOffset(offset).ReadUInt16BE())
							{
								case 1:
									return new ChainSubRuleSet(this, offset);
								case 2:
									return new ChainRuleSet(this, offset);
								case 3:
									return new ChainClassSet(this, offset);
							}
							break;
						case LookupType.ChainedContext:
							switch (CreateReaderAtOffset(offset).ReadUInt16BE())
							{
								case 1:
									return new FeatureRecord(this, offset);
								case 2:
									return new LookupRecord(this, offset);
								case 3:
									return new ClassSetTable(this, offset);
							}
							break;
						// The redirect target is resolved here. The break then leaves the switch,
						// and the loop repeats with the new kind.
						case LookupType.Extension:
							if (pass == 1)
								return null;
							uint extensionType = 0;
							ResolveExtension(ref offset, ref extensionType);
							kind = (LookupType)extensionType;
							break;
						case LookupType.ReverseChained:
							return new MarkArray(this, offset);
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Reads the header at offset: a format word (not used), a 16-bit lookup type and a 32-bit
		/// offset. It then returns the new type, and an offset equal to the old offset plus the
		/// 32-bit value. For example, offset 100 plus a stored 40 gives 140, so the stored value is
		/// measured from the start of the extension header.
		/// </summary>
		private void ResolveExtension(ref uint offset, ref uint lookupType)
		{
			BufferedStreamReader reader = CreateReaderAtOffset(offset);
			uint format = reader.ReadUInt16BE();
			lookupType = reader.ReadUInt16BE();
			uint extensionOffset = reader.ReadUInt32BE();
			offset = offset + extensionOffset;
		}
	}

	/// <summary>
	/// Base for the two positioning tables. Read stores three child offsets, and each property
	/// builds and reads a new child from its offset on every access, so Read must run first.
	/// </summary>
	internal abstract class PositioningTable : FontTable
	{
		protected uint ScriptListOffset;
		protected uint FeatureListOffset;
		protected uint LookupListOffset;

		public PositioningTable(FontTable parent, uint offset) : base(parent, offset)
		{
		}
		public ScriptList ScriptList
		{
			get
			{
				ScriptList s = new ScriptList(this, ScriptListOffset);
				s.Read();
				return s;
			}
		}
		public GlyphArrayList FeatureList
		{
			get
			{
				GlyphArrayList s = new GlyphArrayList(this, FeatureListOffset);
				s.Read();
				return s;
			}
		}
		public LookupList LookupList
		{
			get
			{
				LookupList s = new LookupList(this, LookupListOffset);
				s.Read();
				return s;
			}
		}

		public override void Read()
		{
			BufferedStreamReader reader = CreateReader();
			uint version = reader.ReadUInt32BE();
			// A version mismatch is only written to the trace, and parsing continues with the same
			// layout.
			if (version != 65536u)
				NTrace.WriteLine("Unknown table format for postioning table");

			// The offsets are stored as 16-bit values and widened into uint fields.
			ScriptListOffset = reader.ReadUInt16BE();
			FeatureListOffset = reader.ReadUInt16BE();
			LookupListOffset = reader.ReadUInt16BE();
		}
	}

	/// <summary>
	/// Reads a fixed sequence of metrics. The order of the reads must match the data layout
	/// exactly, because each read advances the same reader.
	/// </summary>
	internal class OS2Table : FontTable
	{
		public FontVersion Panose;
		public short XAvgCharWidth;
		public short YSubscriptXSize;
		public short YSubscriptYSize;
		public ushort UsWeightClass;
		public short YSubscriptXOffset;
		public short YSubscriptYOffset;
		public short YSuperscriptXSize;
		public short YSuperscriptYSize;
		public short YSuperscriptXOffset;
		public short YSuperscriptYOffset;
		public short StrikeoutSize;
		public ushort FamilyClass;
		public OS2Table(FontTable parent, uint offset)
			: base(parent, offset)
		{
		}
		public override void Read()
		{
			BufferedStreamReader reader = CreateReader();
			Panose = new FontVersion(reader);
			XAvgCharWidth = reader.ReadInt16BE();
			YSubscriptXSize = reader.ReadInt16BE();
			YSubscriptYSize = reader.ReadInt16BE();
			UsWeightClass = reader.ReadUInt16BE();
			YSubscriptXOffset = reader.ReadInt16BE();
			YSubscriptYOffset = reader.ReadInt16BE();
			YSuperscriptXSize = reader.ReadInt16BE();
			YSuperscriptYSize = reader.ReadInt16BE();
			YSuperscriptXOffset = reader.ReadInt16BE();
			YSuperscriptYOffset = reader.ReadInt16BE();
			// Skips 8 bytes between the last superscript value and StrikeoutSize without storing
			// them.
			reader.Skip(8);
			StrikeoutSize = reader.ReadInt16BE();
			FamilyClass = reader.ReadUInt16BE();
		}
	}
}
