/*
 * Reads OpenType-style layout data into scripts, language systems, features and lookups, and runs
 * those lookups over a glyph run. LoadTables must run first: it sizes the lookup array, then
 * builds features, then scripts, because language systems refer to features by array index.
 * SelectScript picks the active features, BuildLookupRecords turns them into one sorted record per
 * feature lookup, and ApplyLookups walks the run with the shared cursor, trying each lookup's
 * subtables on every accepted glyph. Lookups are built only on first request through GetLookup.
 * ValueRecord and ValueDeltaTable turn positioning values and device tables into offsets on the
 * run.
 */
using Nevron.Nov.DataStructures;
using Nevron.Nov.TrueType;

namespace Nevron.Nov.Internal
{
	#region Device tables

	/// <summary>
	/// Stores the adjustments of a device table by pixel size
	/// </summary>
	internal class ValueDeltaTable
	{
		#region Fields

		/// <summary>
		/// First glyph index covered; the value for index i sits at _values[i - _startGlyph]. Both
		/// fields are set only by Create.
		/// </summary>
		private ushort _startGlyph;
		private double[] _values;

		#endregion

		#region Constructors

		public ValueDeltaTable()
		{
		}

		#endregion

		#region Methods and Properties

		/// <summary>
		/// The last index covered by this table
		/// </summary>
		public ushort EndGlyph
		{
			get
			{
				// For a start of 10 and 5 values this gives 14.
				return (ushort)(_startGlyph + _values.Length - 1);
			}
		}

		internal bool TryGetValue(ushort index, ref double value)
		{
			// Indices outside the covered range report false and leave value unchanged.
			if (index < _startGlyph || index > EndGlyph)
				return false;

			value = _values[index - _startGlyph];
			return true;
		}

		internal double GetValue(ushort index)
		{
			// Indices outside the range give no adjustment, so callers can add the result without
			// checking coverage.
			if (index < _startGlyph || index > EndGlyph)
				return 0d;

			return _values[index - _startGlyph];
		}

		/// <summary>
		/// Unpacks the packed signed deltas of a device-style table into one double per index from
		/// StartGlyph to EndGlyph. It returns null for a missing table, a table with no entries, or
		/// an entry format other than 1, 2 or 3.
		/// </summary>
		internal static ValueDeltaTable Create(ClassRangeTable table)
		{
			if (table == null)
				return null;

			int entryCount = table.Entries.Length;
			if (entryCount == 0)
				return null;

			int valueIndex = 0;
			// One value per covered index; for a range of 12 to 18 this is 7 values.
			int valueCount = table.EndGlyph - table.StartGlyph + 1;
			double[] values = new double[valueCount];
			int shift;
			// Indices not reached by the entries keep the default value of 0.
			ValueDeltaTable deltaTable = new ValueDeltaTable();

			switch (table.EntryFormat)
			{
				case 1:
					//eight signed two bit values per entry
					for (int i = 0; i < entryCount; i++)
					{
						ushort entry = table.Entries[i];
						// Fields are read from the high bits down: with 2-bit fields the shifts
						// are 14, 12, ... 0, so the first value comes from bits 15-14.
						shift = 16;
						// The valueIndex check stops at valueCount, so unused fields in the last
						// entry are ignored.
						for (int j = 0; j < 8 && valueIndex < valueCount; j++)
						{
							shift -= 2;
							values[valueIndex++] = ReadTwoBit(shift, entry);
						}
					}
					break;
				case 2:
					//four signed four bit values per entry
					for (int i = 0; i < entryCount; i++)
					{
						ushort entry = table.Entries[i];
						// With 4-bit fields the shifts are 12, 8, 4 and 0.
						shift = 16;
						for (int j = 0; j < 4 && valueIndex < valueCount; j++)
						{
							shift -= 4;
							values[valueIndex++] = ReadFourBit(shift, entry);
						}
					}
					break;
				case 3:
					//two signed eight bit values per entry
					for (int i = 0; i < entryCount; i++)
					{
						ushort entry = table.Entries[i];
						shift = 16;
						// With 8-bit fields the high byte is read first (shift 8), then the low
						// byte (shift 0).
						for (int j = 0; j < 2 && valueIndex < valueCount; j++)
						{
							shift -= 8;
							values[valueIndex++] = ReadEightBit(shift, entry);
						}
					}
					break;
				default:
					return null;
			}

			// The start is set only after decoding succeeds, so an unknown format leaves no partly
			// filled table.
			deltaTable._startGlyph = table.StartGlyph;
			deltaTable._values = values;
			return deltaTable;
		}

		/// <summary>
		/// Decodes a two's complement field of two bits.
		/// Example: binary 11 gives -1 and 01 gives 1. Binary 10 gives -2.
		/// </summary>
		internal static short ReadTwoBit(int shift, ushort value)
		{
			// The field is shifted down and masked to two bits; for example, shift 14 of 0x4000
			// yields binary 01, which returns 1.
			value = (ushort)(3 & value >> shift);
			ushort sign = (ushort)(value & 2);
			if (sign == 0)
				return (short)value;

			// Subtracting from 4 gives the magnitude of the negative value; binary 11 gives 4 - 3
			// = 1, so the result is -1.
			value = (ushort)(4 - value);
			return (short)(-value);
		}

		/// <summary>
		/// Decodes a two's complement field of four bits. Example: 0xF gives -1 and 0x9 gives -7.
		/// </summary>
		internal static short ReadFourBit(int shift, ushort value)
		{
			value = (ushort)(15 & value >> shift);
			ushort sign = (ushort)(value & 8);
			if (sign == 0)
				return (short)value;

			// For 0xC, 16 - 12 = 4, so the result is -4.
			value = (ushort)(16 - value);
			return (short)(-value);
		}

		/// <summary>
		/// Decodes a two's complement field of eight bits. Example: 0x81 gives -127 and 0xFF gives
		/// -1.
		/// </summary>
		internal static short ReadEightBit(int shift, ushort value)
		{
			value = (ushort)(255 & value >> shift);
			ushort sign = (ushort)(value & 128);
			if (sign == 0)
				return (short)value;

			// For 0x80, 256 - 128 = 128, so the result is -128, the smallest value.
			value = (ushort)(256 - value);
			return (short)(-value);
		}

		#endregion
	}

	#endregion

	#region Features, scripts and languages

	/// <summary>
	/// A feature of the layout table with its lookups
	/// </summary>
	internal class FeatureTag
	{
		#region Fields

		/// <summary>
		/// The tag packed into a number
		/// </summary>
		internal readonly uint TagValue;

		/// <summary>
		/// The tag of the feature
		/// </summary>
		internal readonly string Tag;

		/// <summary>
		/// Raw lookup indices; Load reads them and then sets this to null, so later Load calls do
		/// nothing.
		/// </summary>
		private GlyphIdArrayTable _lookupIndices;

		/// <summary>
		/// The lookups of this feature; null until loaded
		/// </summary>
		internal NList<Lookup> Lookups;

		/// <summary>
		/// Owning layout, used to turn indices into lookups and to check them against LookupCount.
		/// </summary>
		private LayoutTable _layout;

		#endregion

		#region Constructors

		public FeatureTag(LayoutTable layout, string tag, GlyphIdArrayTable lookupIndices)
		{
			_layout = layout;
			this.Tag = tag;
			_lookupIndices = lookupIndices;
			// Packs the four characters big-endian into one number for fast comparison, so "abcd"
			// becomes 0x61626364. The tag must have at least four characters.
			this.TagValue = (uint)tag[0] << 24 | (uint)tag[1] << 16 | (uint)tag[2] << 8 | tag[3];
		}

		#endregion

		#region Methods and Properties

		/// <summary>
		/// Determines if the lookups of this feature are loaded
		/// </summary>
		public bool HasLookups
		{
			get
			{
				// Stays false if the feature had no lookup index table, because Load then returns
				// before creating the list.
				return Lookups != null;
			}
		}

		/// <summary>
		/// Resolves the lookup indices to lookups
		/// </summary>
		internal void Load()
		{
			if (_lookupIndices == null)
				return;

			// The indices are read only here, on first use of the feature.
			_lookupIndices.Read();

			int count = _lookupIndices.Values.Length;
			Lookups = new NList<Lookup>(count);

			for (int i = 0; i < count; i++)
			{
				ushort index = _lookupIndices.Values[i];
				// Indices beyond the lookup list are skipped, so Lookups can be shorter than the
				// index table.
				if (index < _layout.LookupCount)
				{
					// GetLookup builds the lookup on first request, so loading a feature also
					// builds its lookups.
					Lookups.Add(_layout.GetLookup(index));
				}
			}

			_lookupIndices = null;
		}

		#endregion
	}

	/// <summary>
	/// Stores a glyph range
	/// </summary>
	internal struct GlyphRange
	{
		#region Fields

		/// <summary>
		/// The start index
		/// </summary>
		internal ushort Min;

		/// <summary>
		/// The end index
		/// </summary>
		internal ushort Max;

		#endregion

		#region Constructors

		public GlyphRange(ushort min, ushort max)
		{
			this.Min = min;
			this.Max = max;
		}

		#endregion

		#region Methods and Properties

		/// <summary>
		/// Extends the range to include the specified index
		/// </summary>
		/// <param name="index">The index to extend to</param>
		public void Extend(ushort index)
		{
			if (this.Min > index)
			{
				this.Min = index;
				return;
			}

			if (this.Max < index)
				this.Max = index;
		}

		/// <summary>
		/// Extends the range to include the specified range
		/// </summary>
		/// <param name="range">The range to extend to</param>
		public void Merge(GlyphRange range)
		{
			Extend(range.Min);
			Extend(range.Max);
		}

		#endregion
	}

	/// <summary>
	/// Holds the features of a language
	/// </summary>
	internal class LanguageSystem
	{
		#region Fields

		public string Tag;
		public FeatureTag DefaultFeature;
		public NList<FeatureTag> Features;

		#endregion

		#region Constructors

		public LanguageSystem(string tag)
		{
			this.Tag = tag;
			this.Features = new NList<FeatureTag>();
		}

		#endregion

		#region Methods and Properties

		/// <summary>
		/// Loads and collects the default feature and the features accepted by the filter
		/// </summary>
		internal void CollectFeatures(TagTable filter, NList<FeatureTag> features)
		{
			// The default feature is always added without checking the filter; a feature that is
			// both the default and in the list is added twice when the filter accepts it.
			if (DefaultFeature != null)
			{
				DefaultFeature.Load();
				features.Add(DefaultFeature);
			}

			int count = Features.ItemCount;
			FeatureTag[] items = Features.Storage;

			for (int i = 0; i < count; i++)
			{
				FeatureTag feature = items[i];
				// Features are compared by packed tag value, not by string.
				if (filter.Contains(feature.TagValue))
				{
					feature.Load();
					features.Add(feature);
				}
			}
		}

		/// <summary>
		/// Builds a language system from its feature index table, resolving indices against
		/// layout.Features. LoadFeatures must already have run. It returns null when the table is
		/// missing.
		/// </summary>
		internal static LanguageSystem Create(LayoutTable layout, string tag, TaggedArrayTable table)
		{
			if (table == null)
				return null;

			LanguageSystem languageSystem = new LanguageSystem(tag);
			int featureCount = table.Items.Length;

			//0xFFFF means that there is no default feature
			if (table.Flags == 0xFFFF)
			{
				languageSystem.DefaultFeature = null;
			}
			else
			{
				// Flags holds the default feature index when it is not 0xFFFF; an index outside
				// the feature array gives no default.
				int defaultIndex = table.Flags;
				if (defaultIndex >= 0 && defaultIndex < layout.Features.Length)
				{
					languageSystem.DefaultFeature = layout.Features[defaultIndex];
				}
				else
				{
					languageSystem.DefaultFeature = null;
				}
			}

			for (int i = 0; i < featureCount; i++)
			{
				int featureIndex = table.Items[i];
				// Feature indices outside the array are dropped silently.
				if (featureIndex >= 0 && featureIndex < layout.Features.Length)
				{
					languageSystem.Features.Add(layout.Features[featureIndex]);
				}
			}

			return languageSystem;
		}

		#endregion
	}

	/// <summary>
	/// Holds the languages of a script
	/// </summary>
	internal class ScriptEntry
	{
		#region Fields

		public ScriptCode ScriptTag;
		public LanguageSystem DefaultLanguage;
		public NList<LanguageSystem> Languages;

		#endregion

		#region Constructors

		public ScriptEntry(ScriptCode scriptTag)
		{
			this.ScriptTag = scriptTag;
			this.Languages = new NList<LanguageSystem>();
		}

		#endregion

		#region Methods and Properties

		public string ScriptName
		{
			get
			{
				return ScriptTag.ToString();
			}
		}

		/// <summary>
		/// Builds one script entry with its tagged languages and its default language.
		/// LanguageSystem.Create returns null for a missing table, so Languages can hold null
		/// entries and DefaultLanguage can be null.
		/// </summary>
		internal static ScriptEntry Create(LayoutTable layout, string scriptName, ScriptTable table)
		{
			// The script tag string is mapped to a ScriptCode; SelectScript later matches scripts
			// by that code.
			ScriptEntry script = new ScriptEntry(ScriptCodeRegistry.Instance.GetScriptCode(scriptName));

			int languageCount = table.Count;
			for (int i = 0; i < languageCount; i++)
			{
				string languageTag = table.GetString(i);
				TaggedArrayTable languageTable = table.GetObject(i);
				LanguageSystem language = LanguageSystem.Create(layout, languageTag, languageTable);
				script.Languages.Add(language);
			}

			script.DefaultLanguage = LanguageSystem.Create(layout, "default", table.DefaultLangSys);
			return script;
		}

		#endregion
	}

	#endregion

	#region Lookups

	/// <summary>
	/// Base class for all lookup subtables
	/// </summary>
	internal abstract class Subtable
	{
		#region Fields

		/// <summary>
		/// Lookup flags this subtable was built with.
		/// </summary>
		internal MaskKind Font;
		internal int MinGlyph;
		/// <summary>
		/// MinGlyph and MaxGlyph bound the first glyphs this subtable can match; ApplyLookups skips
		/// the subtable when the current glyph is outside them.
		/// </summary>
		internal int MaxGlyph;

		#endregion

		#region Constructors

		public Subtable(MaskKind flags, GlyphRange range)
		{
			this.Font = flags;
			this.MinGlyph = range.Min;
			this.MaxGlyph = range.Max;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Tries to match at the cursor's current position and apply the change. It returns true
		/// when it handled the glyph. When it returns false, callers reset the cursor before trying
		/// the next subtable.
		/// </summary>
		internal abstract bool TryApply(GlyphSequenceCursor cursor);

		#endregion
	}

	/// <summary>
	/// A lookup with its subtables
	/// </summary>
	internal class Lookup
	{
		#region Fields

		/// <summary>
		/// Position of this lookup in the lookup list.
		/// </summary>
		internal int Index;
		/// <summary>
		/// Lookup flags; ApplyLookups reads them to decide which glyph classes to skip.
		/// </summary>
		internal MaskKind Font;
		internal NList<Subtable> Subtables;

		#endregion

		#region Constructors

		public Lookup(MaskKind flags, int index)
		{
			this.Index = index;
			this.Font = flags;
			this.Subtables = new NList<Subtable>();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Applies the first matching subtable other than the calling one
		/// </summary>
		internal void ApplySubtables(GlyphSequenceCursor cursor, Subtable caller)
		{
			// Used for nested lookups started from contextual subtables. The caller is skipped so
			// a subtable does not apply itself again. The range check that ApplyLookups does is
			// not made here.
			int count = Subtables.ItemCount;
			Subtable[] subtables = Subtables.Storage;

			for (int i = 0; i < count; i++)
			{
				// An exception in one subtable is swallowed, and the loop moves on to the next
				// subtable.
				try
				{
					Subtable subtable = subtables[i];
					if (subtable != caller && subtable.TryApply(cursor))
						break;
				}
				catch
				{
				}

				// Reached only when the subtable did not apply or threw, so the next subtable
				// starts from the same cursor position.
				cursor.Reset();
			}
		}

		#endregion
	}

	/// <summary>
	/// Pairs two composite records built from the two halves of a ChildPair.
	/// </summary>
	internal struct DesignAxisRange
	{
		public CompositeRecord Start;
		public CompositeRecord End;

		public DesignAxisRange(CompositeRecord start, CompositeRecord end)
		{
			this.Start = start;
			this.End = end;
		}

		internal static DesignAxisRange FromRecord(ChildPair pair)
		{
			return new DesignAxisRange(CompositeRecord.FromSource(pair.First), CompositeRecord.FromSource(pair.Second));
		}
	}

	#endregion

	#region Layout tables

	/// <summary>
	/// Holds the scripts, features and lookups of a layout table and applies them to glyph runs
	/// </summary>
	internal abstract class LayoutTable
	{
		#region Fields

		/// <summary>
		/// Script and feature arrays filled by LoadScripts and LoadFeatures, in the order of the
		/// font's lists.
		/// </summary>
		internal ScriptEntry[] Scripts;
		internal FeatureTag[] Features;
		/// <summary>
		/// Lookup cache indexed like the lookup list; entries stay null until GetLookup builds
		/// them.
		/// </summary>
		private Lookup[] _lookups;
		/// <summary>
		/// Features chosen by the last SelectScript; BuildLookupRecords reads them.
		/// </summary>
		private NList<FeatureTag> _activeFeatures;
		/// <summary>
		/// Sorted feature and lookup records that ApplyLookups runs; rebuilt whenever the filter
		/// changes.
		/// </summary>
		private NList<SortKey> _lookupRecords;
		internal ScriptCode CurrentScript;
		/// <summary>
		/// Filter the records were last built for; null forces a rebuild.
		/// </summary>
		internal TagTable CurrentFilter;
		internal LookupList LookupList;
		/// <summary>
		/// One cursor is reused for every ApplyLookups call, so calls on the same table must not
		/// overlap.
		/// </summary>
		internal GlyphSequenceCursor Cursor;

		#endregion

		#region Constructors

		public LayoutTable()
		{
			_activeFeatures = new NList<FeatureTag>();
			_lookupRecords = new NList<SortKey>();
			CurrentScript = ScriptCode.Unknown;
			Cursor = new GlyphSequenceCursor();
		}

		#endregion

		#region Properties

		public ScriptEntry[] ScriptList
		{
			get
			{
				return Scripts;
			}
		}

		public FeatureTag[] FeatureList
		{
			get
			{
				return Features;
			}
		}

		public int LookupCount
		{
			get
			{
				return _lookups.Length;
			}
		}

		public NList<Lookup> Lookups
		{
			get
			{
				// A new list is built on each get, and every lookup is built along the way.
				NList<Lookup> lookups = new NList<Lookup>();
				for (int i = 0; i < _lookups.Length; i++)
				{
					lookups.Add(GetLookup(i));
				}
				return lookups;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Fills in the flags and subtables of a new lookup from the lookup list entry at index.
		/// </summary>
		protected abstract void BuildLookup(int index, Lookup lookup);

		internal bool HasFeature(uint tag)
		{
			// Checks only the features picked by the last SelectScript.
			int count = _activeFeatures.ItemCount;
			FeatureTag[] features = _activeFeatures.Storage;

			for (int i = 0; i < count; i++)
			{
				if (features[i].TagValue == tag)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Selects the script and collects its active features
		/// </summary>
		internal void SelectScript(ScriptCode script, TagTable filter)
		{
			// Clearing CurrentFilter makes the next ApplyLookups rebuild its records for the new
			// feature set.
			CurrentScript = script;
			CurrentFilter = null;
			_activeFeatures.ItemCount = 0;

			ScriptEntry entry = null;
			int scriptCount = Scripts.Length;
			for (int i = 0; i < scriptCount; i++)
			{
				if (Scripts[i].ScriptTag == script)
				{
					entry = Scripts[i];
					break;
				}
			}

			// A script not found in the font leaves no active features, so later lookups apply
			// nothing.
			if (entry == null)
				return;

			//use the default language if there is one
			if (entry.DefaultLanguage != null)
			{
				// The default language wins; the other languages are then not consulted.
				entry.DefaultLanguage.CollectFeatures(filter, _activeFeatures);
				return;
			}

			int languageCount = entry.Languages.ItemCount;
			LanguageSystem[] languages = entry.Languages.Storage;
			// Without a default language, the features of every language are merged into the
			// active list.
			for (int i = 0; i < languageCount; i++)
			{
				languages[i].CollectFeatures(filter, _activeFeatures);
			}
		}

		/// <summary>
		/// Builds the sorted list of lookups of the active features accepted by the filter
		/// </summary>
		internal void BuildLookupRecords(TagTable filter, bool compareFlag)
		{
			// Creates one record per lookup of each active feature the filter accepts, with the
			// filter's mask for that feature. The same lookup shared by two features gives two
			// records.
			NList<SortKey> records = _lookupRecords;
			CurrentFilter = filter;
			records.ItemCount = 0;

			int featureCount = _activeFeatures.ItemCount;
			FeatureTag[] features = _activeFeatures.Storage;

			for (int i = 0; i < featureCount; i++)
			{
				FeatureTag feature = features[i];
				uint mask;
				if (!filter.TryGetValue(feature.TagValue, out mask))
					continue;

				int lookupCount = feature.Lookups.ItemCount;
				Lookup[] lookups = feature.Lookups.Storage;

				int priority = 0;
				// With a required filter, the feature's position in the filter becomes its
				// priority; otherwise all records share priority 0.
				if (filter.Required)
				{
					priority = filter.IndexOf(feature.TagValue);
				}

				for (int j = 0; j < lookupCount; j++)
				{
					SortKey record = new SortKey();
					record.Source = feature;
					record.Priority = priority;
					record.Sequence = mask;
					record.Metrics = lookups[j];
					records.Add(record);
				}
			}

			//sort the records
			bool swapped = true;
			// With no records, lastIndex is -1 and the sort loop does nothing.
			int lastIndex = records.ItemCount - 1;
			SortKey[] items = records.Storage;

			// A bubble sort that swaps neighbours while IsBefore returns true for the current
			// record and the next one, and stops after a pass with no swaps.
			while (swapped)
			{
				swapped = false;
				for (int i = 0; i < lastIndex; i++)
				{
					SortKey current = items[i];
					SortKey next = items[i + 1];
					if (current.IsBefore(next, compareFlag))
					{
						swapped = true;
						items[i] = next;
						items[i + 1] = current;
					}
				}
			}
		}

		/// <summary>
		/// Applies the lookups to the glyphs of the run in the given range
		/// </summary>
		/// <returns>The change of the glyph count</returns>
		internal int ApplyLookups(FeatureShaper shaper, bool compareFlag, NGlyphRun run, int startIndex, int endIndex, TagTable filter)
		{
			// Runs every sorted record over the glyphs from startIndex to endIndex and returns how
			// the glyph count changed; a run of 10 glyphs that ends with 12 returns 2.
			int initialCount = run.GlyphCount;

			// Compares by reference, so passing the same filter object again reuses the sorted
			// records.
			if (CurrentFilter != filter)
			{
				BuildLookupRecords(filter, compareFlag);
			}

			NList<SortKey> records = _lookupRecords;
			int recordCount = records.ItemCount;
			SortKey[] items = records.Storage;

			GlyphSequenceCursor cursor = Cursor;
			cursor.Run = run;
			cursor.Context = shaper.Features;
			cursor.StartIndex = startIndex;
			cursor.EndIndex = endIndex;

			for (int i = 0; i < recordCount; i++)
			{
				SortKey record = items[i];
				uint mask = record.Sequence;
				NList<Subtable> subtableList = record.Metrics.Subtables;
				int subtableCount = subtableList.ItemCount;
				if (subtableCount == 0)
					continue;

				Subtable[] subtables = subtableList.Storage;
				GlyphInfo[] glyphs = run.Glyphs;
				uint[] glyphFlags = run.Flags;
				bool[] deleted = run.IsDeleted;
				int lookupFlags = (int)record.Metrics.Font;

				// The scan starts one before the range so the first step lands on startIndex.
				cursor.AnchorIndex = cursor.StartIndex - 1;
				cursor.CurrentIndex = cursor.AnchorIndex;
				cursor.LookupFlags = (int)record.Metrics.Font;
				cursor.FeatureMask = mask;

				while (true)
				{
					//find the next glyph that is not ignored
					int index = cursor.AnchorIndex;
					// Moves forward from the anchor to the next glyph this lookup may see. It
					// skips hidden glyphs, glyphs whose flags share no bit with the feature mask,
					// and glyph classes that the lookup flags exclude.
					while (true)
					{
						index++;
						if (index > cursor.EndIndex)
						{
							index = -1;
							break;
						}

						if (run.HasHiddenGlyphs && deleted[index])
							continue;

						if ((mask & glyphFlags[index]) == 0u)
							continue;

						GlyphInfo glyph = glyphs[index];
						bool accepted;
						switch (glyph.GlyphClass)
						{
							case 1:
								//base glyph
								accepted = (lookupFlags & 2) == 0;
								break;
							case 2:
								//ligature
								accepted = (lookupFlags & 4) == 0;
								break;
							case 3:
								//mark
								accepted = false;
								if ((lookupFlags & 8) == 0)
								{
									// The high byte of the flags selects a mark attachment class.
									// For flags 0x0300, only marks whose MarkAttachClass is 3 are
									// accepted; a class of 0 accepts every mark.
									ushort markClass = (ushort)((lookupFlags & 0xFF00) >> 8);
									accepted = markClass == 0 || glyph.MarkAttachClass == markClass;
								}
								break;
							default:
								accepted = true;
								break;
						}

						if (accepted)
							break;
					}

					if (index == -1)
						break;

					// The anchor marks where the next scan resumes. Subtables may move it, as
					// multiple substitution does to skip inserted glyphs.
					cursor.AnchorIndex = index;
					cursor.CurrentIndex = index;
					ushort glyphIndex = glyphs[cursor.CurrentIndex].GlyphIndex;

					//apply the first subtable that covers the glyph
					for (int j = 0; j < subtableCount; j++)
					{
						Subtable subtable = subtables[j];
						// Only subtables whose glyph range covers the current glyph are tried; the
						// first that applies ends the search for this glyph.
						if (subtable.MinGlyph <= glyphIndex && subtable.MaxGlyph >= glyphIndex)
						{
							if (subtable.TryApply(cursor))
								break;

							// A failed subtable may have moved the cursor, so it is put back on
							// the anchor glyph.
							cursor.CurrentIndex = cursor.AnchorIndex;
						}
					}
				}
			}

			return run.GlyphCount - initialCount;
		}

		/// <summary>
		/// The order matters: features need the lookup list to resolve indices, and scripts resolve
		/// feature indices into the Features array.
		/// </summary>
		internal void LoadTables(PositioningTable table)
		{
			LoadLookupList(table.LookupList);
			LoadFeatures(table.FeatureList);
			LoadScripts(table.ScriptList);
		}

		/// <summary>
		/// Gets the lookup at the specified index, building it on first use
		/// </summary>
		internal Lookup GetLookup(int index)
		{
			// Out-of-range indices give null, and callers skip such lookups.
			if (index < 0 || index >= _lookups.Length)
				return null;

			if (_lookups[index] == null)
			{
				Lookup lookup = new Lookup(default(MaskKind), index);
				// The lookup is cached before it is built, so a nested request for the same index
				// while building returns this instance instead of recursing again.
				_lookups[index] = lookup;
				BuildLookup(index, lookup);
			}

			return _lookups[index];
		}

		internal void LoadLookupList(LookupList lookupList)
		{
			LookupList = lookupList;
			int count = lookupList.Count;
			// Only the slots are created here; each lookup is built later by GetLookup.
			_lookups = new Lookup[count];
		}

		protected void LoadScripts(ScriptList scriptList)
		{
			int count = scriptList.Count;
			ScriptEntry[] scripts = new ScriptEntry[count];

			for (int i = 0; i < count; i++)
			{
				string scriptName = scriptList.GetString(i);
				ScriptTable scriptTable = scriptList.GetObject(i);
				scripts[i] = ScriptEntry.Create(this, scriptName, scriptTable);
			}

			Scripts = scripts;
		}

		protected void LoadFeatures(GlyphArrayList featureList)
		{
			int count = featureList.Count;
			FeatureTag[] features = new FeatureTag[count];

			for (int i = 0; i < count; i++)
			{
				string tag = featureList.GetString(i);
				// The lookup index table is stored unread; FeatureTag.Load reads it when the
				// feature is first used.
				features[i] = new FeatureTag(this, tag, featureList.GetObjectWithoutInit(i));
			}

			Features = features;
		}

		#endregion
	}

	internal class TaggedTable : PositioningTable
	{
		public TaggedTable(FontTable table, uint tag)
			: base(table, tag)
		{
		}
	}

	#endregion

	#region Positioning

	/// <summary>
	/// Placement and advance adjustments of a glyph
	/// </summary>
	internal struct ValueRecord
	{
		#region Fields

		internal SectionFlags Flags;
		internal short XPlacement;
		internal short YPlacement;
		internal short XAdvance;
		internal short YAdvance;
		internal ValueDeltaTable XPlacementDevice;
		internal ValueDeltaTable YPlacementDevice;
		internal ValueDeltaTable XAdvanceDevice;
		internal ValueDeltaTable YAdvanceDevice;

		#endregion

		#region Methods

		internal void ApplyTo(NGlyphRun run, int index)
		{
			SectionFlags flags = Flags;
			// The raster grid of the glyph supplies the vertical scale and the pixel sizes used
			// for device lookups.
			RasterGrid grid = run.Glyphs[index].Data.Raster;

			if ((flags & SectionFlags.Value1) != 0)
			{
				// Horizontal values are in design units and are scaled by DesignScale; for
				// example, 50 units at a scale of 0.01 adds 0.5.
				run.PreOffsets[index] += XPlacement * run.Layout.DesignScale;
			}

			if ((flags & SectionFlags.Value2) != 0)
			{
				// Every vertical change sets IsReusable; horizontal changes leave it as it is.
				run.IsReusable = true;
				run.YOffsets[index] += YPlacement * grid.SampleHeight;
			}

			if ((flags & SectionFlags.Value3) != 0)
			{
				run.PostOffsets[index] += XAdvance * run.Layout.DesignScale;
			}

			if ((flags & SectionFlags.Value4) != 0)
			{
				run.IsReusable = true;
				run.ExtraOffsets[index] += YAdvance * grid.SampleHeight;
			}

			if ((flags & SectionFlags.Value5) != 0 && XPlacementDevice != null)
			{
				// The device table is indexed by the grid's pixel width. A size outside the table
				// adds nothing, because GetValue returns 0.
				run.PreOffsets[index] += XPlacementDevice.GetValue((ushort)grid.PixelWidth) * run.Layout.PixelScale;
			}

			if ((flags & SectionFlags.Value6) != 0 && YPlacementDevice != null)
			{
				run.IsReusable = true;
				// Vertical device deltas are added without scaling, while horizontal ones are
				// multiplied by PixelScale.
				run.YOffsets[index] += YPlacementDevice.GetValue((ushort)grid.PixelHeight);
			}

			if ((flags & SectionFlags.Value7) != 0 && XAdvanceDevice != null)
			{
				run.PostOffsets[index] += XAdvanceDevice.GetValue((ushort)grid.PixelWidth) * run.Layout.PixelScale;
			}

			if ((flags & SectionFlags.Value8) != 0 && YAdvanceDevice != null)
			{
				run.IsReusable = true;
				run.ExtraOffsets[index] += YAdvanceDevice.GetValue((ushort)grid.PixelHeight);
			}
		}

		/// <summary>
		/// Copies only the fields whose flag bits are set in the frame's kind; all other fields
		/// keep their default values.
		/// </summary>
		public static ValueRecord Create(Frame frame)
		{
			ValueRecord record = default(ValueRecord);
			SectionFlags flags = frame.Kind;

			if ((flags & SectionFlags.Value1) != 0)
			{
				record.XPlacement = frame.Left;
			}

			if ((flags & SectionFlags.Value2) != 0)
			{
				record.YPlacement = frame.Top;
			}

			if ((flags & SectionFlags.Value3) != 0)
			{
				record.XAdvance = frame.Right;
			}

			if ((flags & SectionFlags.Value4) != 0)
			{
				record.YAdvance = frame.Bottom;
			}

			if ((flags & SectionFlags.Value5) != 0)
			{
				ClassRangeTable device = frame.Anchor;
				// Each device table is read before it is decoded. ValueDeltaTable.Create can
				// return null, which ApplyTo checks for.
				device.Read();
				record.XPlacementDevice = ValueDeltaTable.Create(device);
			}

			if ((flags & SectionFlags.Value6) != 0)
			{
				ClassRangeTable device = frame.Pivot;
				device.Read();
				record.YPlacementDevice = ValueDeltaTable.Create(device);
			}

			if ((flags & SectionFlags.Value7) != 0)
			{
				ClassRangeTable device = frame.Origin;
				device.Read();
				record.XAdvanceDevice = ValueDeltaTable.Create(device);
			}

			if ((flags & SectionFlags.Value8) != 0)
			{
				ClassRangeTable device = frame.Margin;
				device.Read();
				record.YAdvanceDevice = ValueDeltaTable.Create(device);
			}

			return record;
		}

		#endregion
	}

	#endregion
}
