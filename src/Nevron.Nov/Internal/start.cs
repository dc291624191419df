/*
 * Reads font layout subtables from big-endian data and turns some of them into matching objects
 * that test glyph sequences through a shared GlyphSequenceCursor. The FontTable subclasses follow
 * one pattern: Read pulls header fields and offsets in a fixed byte order, then getters or
 * CreateEntry build child tables at those offsets. ChainedCoverageContextLookup and
 * ReverseChainSingleSubstitution are built from parsed tables by their CreateFromTable methods,
 * which turn coverage tables into maps and compute a glyph range. At match time each one checks
 * backtrack, input and lookahead maps in that order on one cursor, and acts only if every check
 * passes.
 */
using System;
using Nevron.Nov.DataStructures;

namespace Nevron.Nov.Internal
{
    class ChainedCoverageContextLookup : ChainingSubtable
    {
        /// <summary>
        /// Maps for the glyphs before the current one; each map comes from one coverage table via
        /// GetUniqueMappings, in table order.
        /// </summary>
        NMap<ushort, ushort>[] backtrackMaps;
        /// <summary>
        /// Cached lengths of the three map arrays; a zero count makes TryApply skip that stage
        /// entirely.
        /// </summary>
        int backtrackCount;
        NMap<ushort, ushort>[] inputMaps;
        int inputCount;
        NMap<ushort, ushort>[] lookaheadMaps;
        int lookaheadCount;
        /// <summary>
        /// Nested actions run by ApplyActions once every stage has matched.
        /// </summary>
        NestedAction[] actions;
        public ChainedCoverageContextLookup(MaskKind mask, GlyphRange range, NMap<ushort, ushort>[] backtrack, NMap<ushort, ushort>[] input, NMap<ushort, ushort>[] lookahead, NestedAction[] nestedActions) : base(mask, range)
        {
            backtrackMaps = backtrack;
            backtrackCount = backtrack.Length;
            inputMaps = input;
            inputCount = input.Length;
            lookaheadMaps = lookahead;
            lookaheadCount = lookahead.Length;
            actions = nestedActions;
        }

        /// <summary>
        /// Applies the nested actions only if all non-empty stages match. With every array empty,
        /// no check runs and the actions always apply.
        /// </summary>
        internal override bool TryApply(GlyphSequenceCursor cursor)
        {
            if (backtrackCount > 0)
            {
                // Backtrack is matched backward from the cursor position.
                if (!cursor.MatchesBackwardSets(backtrackMaps))
                    return false;
                // Backward matching moves the cursor, so it is put back at the anchor before the
                // input stage; without this the forward match would start from the last backtrack
                // glyph.
                cursor.CurrentIndex = cursor.AnchorIndex;
            }

            // Input and lookahead use the same cursor with no reset between them, so lookahead
            // matching continues from wherever the input match left the cursor.
            if (inputCount > 0 && !cursor.MatchesForwardSets(inputMaps))
                return false;

            if (lookaheadCount > 0 && !cursor.MatchesForwardSets(lookaheadMaps))
                return false;

            ApplyActions(cursor, actions);
            return true;
        }

        /// <summary>
        /// The table stores backtrack, input and lookahead coverage tables in one index list, in
        /// that order, so each group is read from a running start index. Example: BacktrackCount 2,
        /// InputCount 1, LookaheadCount 3 gives indices 0–1, 2 and 3–5.
        /// </summary>
        public static ChainedCoverageContextLookup CreateFromTable(LookupBuilder builder, MaskKind mask, ChainedCoverageContextTable table)
        {
            NMap<ushort, ushort>[] backtrack, input, lookahead;

            int start = 0;
            int count = table.BacktrackCount;
            ReadMaps(table, start, count, out backtrack);

            start += count;
            count = table.InputCount;
            ReadMaps(table, start, count, out input);
            start += count;
            count = table.LookaheadCount;
            ReadMaps(table, start, count, out lookahead);

            // The range comes from the input maps if there are any, otherwise from lookahead; with
            // neither it stays at the full 0..0xFFFF.
            GlyphRange range = new GlyphRange(0, 0xFFFF);
            if (input.Length != 0)
            {
                range = GetRange(input);
            }
            else if (lookahead.Length != 0)
            {
                range = GetRange(lookahead);
            }

            return new ChainedCoverageContextLookup(mask, range, backtrack, input, lookahead, NestedLookupSubtable.CreateActions(builder, table.LookupRecords));
        }

        /// <summary>
        /// Collects the keys of every map into one range: the first key seen starts a one-glyph
        /// range and each later key is passed to Extend. If all maps are empty, the full 0..0xFFFF
        /// range is returned.
        /// </summary>
        static GlyphRange GetRange(NMap<ushort, ushort>[] maps)
        {
            int mapCount = maps.Length;

            bool started = false;
            GlyphRange range = new GlyphRange(0, 0xFFFF);

            for (int i = 0; i < mapCount; i++)
            {
                NMap<ushort, ushort> map = maps[i];
                INIterator<ushort> iterator = map.Keys.GetIterator();
                while (iterator.MoveNext())
                {
                    ushort glyph = iterator.Current;
                    // The started flag keeps the default full range from being widened; the first
                    // real key replaces it.
                    if (started)
                    {
                        range.Extend(glyph);
                    }
                    else
                    {
                        range = new GlyphRange(glyph, glyph);
                        started = true;
                    }
                }
            }
            return range;
        }

        /// <summary>
        /// Reads count consecutive entries starting at index start and converts each to a map; a
        /// count of zero yields an empty array.
        /// </summary>
        static void ReadMaps(ChainedCoverageContextTable table, int start, int count, out NMap<ushort, ushort>[] maps)
        {
            NList<NMap<ushort, ushort>> list = new NList<NMap<ushort, ushort>>();
            for (int i = 0; i < count; i++)
            {
                NMap<ushort, ushort> map = table.GetByIndex(start + i).GetUniqueMappings();
                list.Add(map);
            }
            maps = list.ToArray();
        }
    }

    /// <summary>
    /// Holds one context rule as three glyph lists plus the nested actions to run; MatchRule tests
    /// only the glyph lists and does not run ApplyRecords.
    /// </summary>
    class ContextSequenceRule
    {
        public ushort[] FirstGlyphs;
        public ushort[] SecondGlyphs;
        public ushort[] ThirdGlyphs;
        public NestedAction[] ApplyRecords;

        public ContextSequenceRule(ushort[] firstGlyphs, ushort[] secondGlyphs, ushort[] thirdGlyphs, NestedAction[] applyRecords)
        {
            FirstGlyphs = firstGlyphs;
            SecondGlyphs = secondGlyphs;
            ThirdGlyphs = thirdGlyphs;
            ApplyRecords = applyRecords;
        }

        /// <summary>
        /// Checks FirstGlyphs backward through firstMap, then resets the cursor and steps once so
        /// the current glyph is skipped, then checks SecondGlyphs and ThirdGlyphs forward in turn.
        /// The cursor is left wherever the last check stopped.
        /// </summary>
        public bool MatchRule(GlyphSequenceCursor cursor, GlyphMap firstMap, GlyphMap secondMap, GlyphMap thirdMap)
        {
            if (!cursor.MatchesBackwardWithMap(firstMap, FirstGlyphs))
                return false;

            // Reset undoes the movement of the backward match; Next then skips the current
            // position, and -1 from Next means no glyph follows, so the rule cannot match.
            cursor.Reset();
            if (cursor.Next() == -1)
                return false;

            if (!cursor.MatchesForwardWithMap(secondMap, SecondGlyphs))
                return false;

            // The third list is checked from the position where the second list ended, not from
            // the start.
            if (!cursor.MatchesForwardWithMap(thirdMap, ThirdGlyphs))
                return false;

            return true;
        }
    }

    /// <summary>
    /// Same three-part shape as ContextSequenceRule, but matched on raw glyph values without a
    /// mapping.
    /// </summary>
    class ContextSequenceWideRule
    {
        public ushort[] LeadingGlyphs;
        public ushort[] MiddleGlyphs;
        public ushort[] TrailingGlyphs;
        public NestedAction[] SubstitutionRecords;

        public ContextSequenceWideRule(ushort[] leadingGlyphs, ushort[] middleGlyphs, ushort[] trailingGlyphs, NestedAction[] substitutionRecords)
        {
            LeadingGlyphs = leadingGlyphs;
            MiddleGlyphs = middleGlyphs;
            TrailingGlyphs = trailingGlyphs;
            SubstitutionRecords = substitutionRecords;
        }

        /// <summary>
        /// Order matters: backward leading check, then Reset and one Next past the current glyph,
        /// then middle and trailing forward checks that continue one after the other on the cursor.
        /// </summary>
        public bool MatchSequence(GlyphSequenceCursor cursor)
        {
            if (!cursor.MatchesBackward(LeadingGlyphs))
                return false;

            cursor.Reset();
            if (cursor.Next() == -1)
                return false;

            if (!cursor.MatchesForward(MiddleGlyphs))
                return false;

            if (!cursor.MatchesForward(TrailingGlyphs))
                return false;

            return true;
        }
    }

    /// <summary>
    /// Replaces a single glyph with a substitute chosen by its coverage index, once backtrack and
    /// lookahead context also match.
    /// </summary>
    class ReverseChainSingleSubstitution : ContextRuleBuilder
    {
        /// <summary>
        /// Maps a covered glyph to its index into substitutes.
        /// </summary>
        NMap<ushort, ushort> coverageMap;
        NMap<ushort, ushort>[] backtrackMaps;
        int backtrackCount;
        NMap<ushort, ushort>[] lookaheadMaps;
        int lookaheadCount;
        /// <summary>
        /// Substitute glyphs indexed by coverage value; may be null, and then Match never succeeds.
        /// </summary>
        ushort[] substitutes;

        public ReverseChainSingleSubstitution(MaskKind mask, GlyphRange range, NMap<ushort, ushort> coverage, NMap<ushort, ushort>[] backtrack, NMap<ushort, ushort>[] lookahead, ushort[] substituteGlyphs)
            : base(mask, range)
        {
            coverageMap = coverage;
            backtrackMaps = backtrack;
            backtrackCount = backtrack.Length;
            lookaheadMaps = lookahead;
            lookaheadCount = lookahead.Length;
            substitutes = substituteGlyphs;
        }

        /// <summary>
        /// Checks are ordered so nothing is changed unless all pass. Example: coverage maps glyph
        /// 50 to 2 and substitutes is [10, 11, 77]; if the context matches, the glyph at the
        /// current index becomes 77. An index of 3 or more returns false with no change.
        /// </summary>
        internal override bool Match(GlyphSequenceCursor cursor)
        {
            ushort index;
            if (!coverageMap.TryGet(cursor.CurrentGlyph, out index))
                return false;

            // Guards the array access below; an index outside substitutes means no substitution.
            if (substitutes == null || index >= substitutes.Length)
                return false;

            if (backtrackCount > 0)
            {
                if (!cursor.MatchesBackwardSets(backtrackMaps))
                    return false;
                // Restores the cursor to the anchor after the backward match so the lookahead
                // match and the replacement use the starting position.
                cursor.CurrentIndex = cursor.AnchorIndex;
            }

            if (lookaheadCount > 0 && !cursor.MatchesForwardSets(lookaheadMaps))
                return false;

            // The replacement targets CurrentIndex, so the cursor position after the lookahead
            // check must still be the glyph being replaced.
            cursor.Run.ReplaceGlyph(cursor.CurrentIndex, substitutes[index]);
            return true;
        }

        /// <summary>
        /// The first FirstCount indexed entries become backtrack maps and the next SecondCount
        /// entries become lookahead maps. The range comes from the coverage keys, or stays at
        /// 0..0xFFFF when coverage is empty.
        /// </summary>
        public static ReverseChainSingleSubstitution CreateFromTable(LookupBuilder2 builder, MaskKind mask, MarkArray table)
        {
            NMap<ushort, ushort>[] backtrack, lookahead;
            int start = 0;

            int count = table.FirstCount;
            ReadMaps(table, start, count, out backtrack);

            start += count;
            count = table.SecondCount;
            ReadMaps(table, start, count, out lookahead);

            GlyphRange range = new GlyphRange(0, 0xFFFF);
            NMap<ushort, ushort> coverage = table.Coverage.GetUniqueMappings();
            if (coverage.Count > 0)
            {
                range = GetRange(coverage);
            }

            return new ReverseChainSingleSubstitution(mask, range, coverage, backtrack, lookahead, table.Classes);
        }

        /// <summary>
        /// Single-map version of the range scan: the first key opens a one-glyph range, later keys
        /// go to Extend, and an empty map keeps the full default range.
        /// </summary>
        static GlyphRange GetRange(NMap<ushort, ushort> map)
        {
            bool started = false;
            GlyphRange range = new GlyphRange(0, 0xFFFF);
            INIterator<ushort> iterator = map.Keys.GetIterator();
            while (iterator.MoveNext())
            {
                ushort glyph = iterator.Current;
                if (started)
                {
                    range.Extend(glyph);
                }
                else
                {
                    range = new GlyphRange(glyph, glyph);
                    started = true;
                }
            }

            return range;
        }

        /// <summary>
        /// Reads count entries from index start onward, each turned into a map; zero count gives an
        /// empty array.
        /// </summary>
        static void ReadMaps(MarkArray table, int start, int count, out NMap<ushort, ushort>[] maps)
        {
            NList<NMap<ushort, ushort>> list = new NList<NMap<ushort, ushort>>();
            for (int i = 0; i < count; i++)
            {
                NMap<ushort, ushort> map = table.GetByIndex(start + i).GetUniqueMappings();
                list.Add(map);
            }
            maps = list.ToArray();
        }
    }

    /// <summary>
    /// Reads a glyph range header and the packed per-glyph entries that follow it.
    /// </summary>
    class ClassRangeTable : FontTable
    {
        internal ushort StartGlyph;
        internal ushort EndGlyph;
        internal ushort EntryFormat;
        internal ushort[] Entries;

        public ClassRangeTable(FontTable parent, uint offset) : base(parent, offset)
        {
        }

        public override void Read()
        {
            BufferedStreamReader reader = CreateReader();

            StartGlyph = reader.ReadUInt16BE();
            EndGlyph = reader.ReadUInt16BE();
            EntryFormat = reader.ReadUInt16BE();

            // One entry per glyph in the inclusive range; for example 10..24 gives 15 entries.
            int count = EndGlyph - StartGlyph + 1;
            int bits = 0;

            // The format sets the bits per entry: 1 gives 2 bits, 2 gives 4 and 3 gives 8. Format
            // 0x8000 stores no entries. Any other format leaves bits at zero, so no words are
            // read.
            switch (EntryFormat)
            {
                case 1:
                    bits = count * 2;
                    break;

                case 2:
                    bits = count * 4;
                    break;

                case 3:
                    bits = count * 8;
                    break;
                case 0x8000:
                    Entries = new ushort[0];
                    return;
            }

            // Rounds the bit total up to whole 16-bit words. Example: 15 entries at 4 bits give 60
            // bits, 60 / 16 = 3 with 12 bits left over, so 4 words are read.
            int wordCount = bits / 16;
            if ((bits % 16) > 0)
                wordCount++;

            Entries = new ushort[wordCount];

            for (int i = 0; i < wordCount; i++)
            {
                Entries[i] = reader.ReadUInt16BE();
            }
        }
    }

    /// <summary>
    /// Lazy list whose entries are created as GlyphIdArrayTable objects at their offsets, with this
    /// list as parent.
    /// </summary>
    class GlyphArrayList : NamedLazyTable<GlyphIdArrayTable>
    {
        public GlyphArrayList(FontTable parent, uint offset) : base(parent, offset)
        {
        }

        protected override GlyphIdArrayTable CreateObject(uint offset)
        {
            return new GlyphIdArrayTable(this, offset);
        }
    }

    /// <summary>
    /// A leading value followed by a count-prefixed array of 16-bit values.
    /// </summary>
    class GlyphIdArrayTable : FontTable
    {
        internal ushort LeadingValue;
        internal ushort[] Values;

        public GlyphIdArrayTable(FontTable parent, uint offset) : base(parent, offset)
        {
        }

        public override void Read()
        {
            BufferedStreamReader reader = CreateReader();
            LeadingValue = reader.ReadUInt16BE();
            // The count precedes the values; zero leaves Values as an empty array.
            ushort count = reader.ReadUInt16BE();
            Values = new ushort[count];

            for (int i = 0; i < count; i++)
            {
                Values[i] = reader.ReadUInt16BE();
            }
        }
    }

    /// <summary>
    /// Two header fields followed by a count-prefixed array, read in that order; parented to a
    /// ScriptTable.
    /// </summary>
    class TaggedArrayTable : FontTable
    {
        public ushort SlotIndex;
        public ushort Flags;
        public ushort[] Items;

        public TaggedArrayTable(ScriptTable parent, uint offset) : base(parent, offset)
        {
        }

        public override void Read()
        {
            BufferedStreamReader reader = CreateReader();

            SlotIndex = reader.ReadUInt16BE();
            Flags = reader.ReadUInt16BE();
            ushort count = reader.ReadUInt16BE();
            Items = new ushort[count];

            for (int i = 0; i < count; i++)
            {
                Items[i] = reader.ReadUInt16BE();
            }
        }
    }

    /// <summary>
    /// Subtable with a fixed three-field header (format plus two signed values) and fields that
    /// depend on the format.
    /// </summary>
    class LookupSubtable : FontTable
    {
        internal ushort Format;
        internal short XValue;
        internal short YValue;
        internal ushort GlyphCount;

        /// <summary>
        /// Offsets of the two range tables, set only when Format is 3; zero means the table is
        /// absent.
        /// </summary>
        private ushort firstRangeOffset;
        private ushort secondRangeOffset;

        public LookupSubtable(FontTable parent, uint offset) : base(parent, offset)
        {
        }

        /// <summary>
        /// Builds and reads a new ClassRangeTable with this table as parent on every access, with
        /// no caching; returns null when the offset is zero, which is also the case for every
        /// format other than 3.
        /// </summary>
        public ClassRangeTable FirstRangeTable
        {
            get
            {
                if (firstRangeOffset == 0)
                    return null;

                ClassRangeTable table = new ClassRangeTable(this, firstRangeOffset);
                table.Read();

                return table;
            }
        }

        /// <summary>
        /// Same behaviour as FirstRangeTable, using the second stored offset.
        /// </summary>
        public ClassRangeTable SecondRangeTable
        {
            get
            {
                if (secondRangeOffset == 0)
                    return null;

                ClassRangeTable table = new ClassRangeTable(this, secondRangeOffset);
                table.Read();

                return table;
            }
        }

        public override void Read()
        {
            BufferedStreamReader reader = CreateReader();
            Format = reader.ReadUInt16BE();
            XValue = reader.ReadInt16BE();
            YValue = reader.ReadInt16BE();

            // Format 2 has one extra count field and format 3 has two offsets; other formats end
            // after the header.
            switch (Format)
            {
                case 2:
                    GlyphCount = reader.ReadUInt16BE();
                    break;
                case 3:
                    firstRangeOffset = reader.ReadUInt16BE();
                    secondRangeOffset = reader.ReadUInt16BE();
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Holds a coverage offset plus indexed rule sets, each created lazily as a
    /// ChainedSequenceRuleSet.
    /// </summary>
    class ChainedSequenceContextFormat1 : IndexedLazyTable<ChainedSequenceRuleSet>, ILayoutTable
    {
        ushort coverageOffset;

        public ChainedSequenceContextFormat1(FontTable parent, uint offset) : base(parent, offset)
        {
        }

        /// <summary>
        /// Each access builds and reads a new CharacterMap from the stored offset.
        /// </summary>
        public CharacterMap Coverage
        {
            get
            {
                CharacterMap map = new CharacterMap(this, coverageOffset);
                map.Read();
                return map;
            }
        }

        public CountKind Kind
        {
            get { return CountKind.Value7; }
        }

        public override void Read()
        {
            BufferedStreamReader reader = CreateReader();

            // The format value is read only to advance past it; this class does not check it.
            ushort format = reader.ReadUInt16BE();
            coverageOffset = reader.ReadUInt16BE();

            // The rule set offsets follow the coverage offset directly, so the header must be read
            // first.
            ReadIndices(reader);
        }

        protected override ChainedSequenceRuleSet CreateEntry(uint offset)
        {
            return new ChainedSequenceRuleSet(this, offset);
        }
    }

    class ChainedSequenceRuleSet : IndexedLazyTable<ChainedSequenceRule>
    {
        public ChainedSequenceRuleSet(FontTable parent, uint offset) : base(parent, offset)
        {
        }

        protected override ChainedSequenceRule CreateEntry(uint offset)
        {
            return new ChainedSequenceRule(this, offset);
        }
    }

    /// <summary>
    /// Reads one chained rule as three glyph arrays, each with its own count, followed by its
    /// lookup records, strictly in that order.
    /// </summary>
    class ChainedSequenceRule : FontTable
    {
        internal ushort[] BacktrackGlyphs;
        internal ushort[] InputGlyphs;
        internal ushort[] LookaheadGlyphs;
        internal SequenceLookupRecord[] SequenceLookupRecords;

        public ChainedSequenceRule(FontTable parent, uint offset) : base(parent, offset)
        {
        }

        public override void Read()
        {
            BufferedStreamReader reader = CreateReader();

            ushort backtrackCount = reader.ReadUInt16BE();
            BacktrackGlyphs = new ushort[backtrackCount];
            for (int i = 0; i < backtrackCount; i++)
            {
                BacktrackGlyphs[i] = reader.ReadUInt16BE();
            }

            // inputCount includes the first position, which has no entry stored.
            int inputCount = reader.ReadUInt16BE() - 1;
            // Example: a stored count of 3 gives 2 glyphs read here, since the current glyph
            // covers the first position.
            InputGlyphs = new ushort[inputCount];
            for (int i = 0; i < inputCount; i++)
            {
                InputGlyphs[i] = reader.ReadUInt16BE();
            }

            ushort lookaheadCount = reader.ReadUInt16BE();
            LookaheadGlyphs = new ushort[lookaheadCount];
            for (int i = 0; i < lookaheadCount; i++)
            {
                LookaheadGlyphs[i] = reader.ReadUInt16BE();
            }

            ushort recordCount = reader.ReadUInt16BE();
            SequenceLookupRecords = new SequenceLookupRecord[recordCount];
            for (int i = 0; i < recordCount; i++)
            {
                // The call is made on the array element itself, so the struct is filled in place;
                // reading through a copy would leave the array at default values.
                SequenceLookupRecords[i].Read(reader);
            }
        }
    }

    /// <summary>
    /// Same layout as ChainedSequenceContextFormat1 but with three class definition offsets after
    /// the coverage offset, one each for backtrack, input and lookahead.
    /// </summary>
    class ChainedClassSequenceContextFormat2 : IndexedLazyTable<ChainedClassSequenceRuleSet>, ILayoutTable
    {
        ushort coverageOffset;
        ushort backtrackClassDefOffset;
        ushort inputClassDefOffset;
        ushort lookaheadClassDefOffset;

        public ChainedClassSequenceContextFormat2(FontTable parent, uint offset) : base(parent, offset)
        {
        }

        public CharacterMap Coverage
        {
            get
            {
                CharacterMap map = new CharacterMap(this, coverageOffset);
                map.Read();
                return map;
            }
        }

        /// <summary>
        /// Each class definition getter builds and reads a new reader on every access; none are
        /// cached.
        /// </summary>
        public ClassDefinitionReader BacktrackClassDef
        {
            get
            {
                ClassDefinitionReader classDef = new ClassDefinitionReader(this, backtrackClassDefOffset);
                classDef.Read();
                return classDef;
            }
        }

        public ClassDefinitionReader InputClassDef
        {
            get
            {
                ClassDefinitionReader classDef = new ClassDefinitionReader(this, inputClassDefOffset);
                classDef.Read();
                return classDef;
            }
        }

        public ClassDefinitionReader LookaheadClassDef
        {
            get
            {
                ClassDefinitionReader classDef = new ClassDefinitionReader(this, lookaheadClassDefOffset);
                classDef.Read();
                return classDef;
            }
        }

        public CountKind Kind
        {
            get { return CountKind.Value7; }
        }

        public override void Read()
        {
            BufferedStreamReader reader = CreateReader();

            // Header order is format, coverage, then backtrack, input and lookahead class
            // definition offsets, and only then the rule set indices.
            ushort format = reader.ReadUInt16BE();
            coverageOffset = reader.ReadUInt16BE();
            backtrackClassDefOffset = reader.ReadUInt16BE();
            inputClassDefOffset = reader.ReadUInt16BE();
            lookaheadClassDefOffset = reader.ReadUInt16BE();

            ReadIndices(reader);
        }

        protected override ChainedClassSequenceRuleSet CreateEntry(uint offset)
        {
            return new ChainedClassSequenceRuleSet(this, offset);
        }
    }

    class ChainedClassSequenceRuleSet : IndexedLazyTable<ChainedClassSequenceRule>
    {
        public ChainedClassSequenceRuleSet(FontTable parent, uint offset) : base(parent, offset)
        {
        }

        protected override ChainedClassSequenceRule CreateEntry(uint offset)
        {
            return new ChainedClassSequenceRule(this, offset);
        }
    }

    /// <summary>
    /// Same byte layout as ChainedSequenceRule, holding class values instead of glyph IDs.
    /// </summary>
    class ChainedClassSequenceRule : FontTable
    {
        internal ushort[] BacktrackClasses;
        internal ushort[] InputClasses;
        internal ushort[] LookaheadClasses;
        internal SequenceLookupRecord[] SequenceLookupRecords;

        public ChainedClassSequenceRule(FontTable parent, uint offset) : base(parent, offset)
        {
        }

        public override void Read()
        {
            BufferedStreamReader reader = CreateReader();

            ushort backtrackCount = reader.ReadUInt16BE();
            BacktrackClasses = new ushort[backtrackCount];
            for (int i = 0; i < backtrackCount; i++)
            {
                BacktrackClasses[i] = reader.ReadUInt16BE();
            }

            // inputCount includes the first position, which has no entry stored.
            int inputCount = reader.ReadUInt16BE() - 1;
            InputClasses = new ushort[inputCount];
            for (int i = 0; i < inputCount; i++)
            {
                InputClasses[i] = reader.ReadUInt16BE();
            }

            ushort lookaheadCount = reader.ReadUInt16BE();
            LookaheadClasses = new ushort[lookaheadCount];
            for (int i = 0; i < lookaheadCount; i++)
            {
                LookaheadClasses[i] = reader.ReadUInt16BE();
            }

            ushort recordCount = reader.ReadUInt16BE();
            SequenceLookupRecords = new SequenceLookupRecord[recordCount];
            for (int i = 0; i < recordCount; i++)
            {
                // Filled in place through the array element, as in ChainedSequenceRule.
                SequenceLookupRecords[i].Read(reader);
            }
        }
    }

    /// <summary>
    /// Holds the coverage tables of a chained coverage context as one index list; CreateFromTable
    /// relies on its backtrack, input and lookahead order.
    /// </summary>
    class ChainedCoverageContextTable : IndexedLazyTable<CharacterMap>, ILayoutTable
    {
        /// <summary>
        /// Group sizes; they let callers split the single index list back into its three groups.
        /// </summary>
        internal int BacktrackCount;
        internal int InputCount;
        internal int LookaheadCount;
        internal SequenceLookupRecord[] LookupRecords;

        public ChainedCoverageContextTable(FontTable parent, uint offset) : base(parent, offset)
        {
        }

        public CountKind Kind
        {
            get { return CountKind.Value7; }
        }

        public override void Read()
        {
            BufferedStreamReader reader = CreateReader();

            ushort format = reader.ReadUInt16BE();
            // The three offset arrays and the records are read in this byte order; the offsets are
            // used only after the records have been read.
            ushort[] backtrackOffsets = ArrayReader.ReadUShortArray(reader);
            BacktrackCount = backtrackOffsets.Length;
            ushort[] inputOffsets = ArrayReader.ReadUShortArray(reader);
            InputCount = inputOffsets.Length;
            ushort[] lookaheadOffsets = ArrayReader.ReadUShortArray(reader);
            LookaheadCount = lookaheadOffsets.Length;

            ushort recordCount = reader.ReadUInt16BE();
            LookupRecords = new SequenceLookupRecord[recordCount];
            for (int i = 0; i < recordCount; i++)
            {
                LookupRecords[i].Read(reader);
            }

            // Concatenation order fixes the indices: backtrack first, then input, then lookahead.
            // Example: counts 2, 1 and 3 place input at index 2 and lookahead at 3–5.
            NList<ushort> offsets = new NList<ushort>();
            offsets.AddRange(backtrackOffsets);
            offsets.AddRange(inputOffsets);
            offsets.AddRange(lookaheadOffsets);

            SetIndices(offsets.ToArray());
        }

        protected override CharacterMap CreateEntry(uint offset)
        {
            return new CharacterMap(this, offset);
        }
    }

    /// <summary>
    /// Holds a coverage offset followed by rule set offsets; each rule set is created lazily as a
    /// SequenceRuleSet.
    /// </summary>
    class SequenceContextFormat1 : IndexedLazyTable<SequenceRuleSet>, ILayoutTable
    {
        ushort coverageOffset;

        public SequenceContextFormat1(FontTable parent, uint offset) : base(parent, offset)
        {
        }

        public CharacterMap Coverage
        {
            get
            {
                CharacterMap map = new CharacterMap(this, coverageOffset);
                map.Read();
                return map;
            }
        }

        public CountKind Kind
        {
            get { return CountKind.Value6; }
        }

        public override void Read()
        {
            BufferedStreamReader reader = CreateReader();

            ushort format = reader.ReadUInt16BE();
            coverageOffset = reader.ReadUInt16BE();

            // Rule set offsets follow the two header fields.
            ReadIndices(reader);
        }

        protected override SequenceRuleSet CreateEntry(uint offset)
        {
            return new SequenceRuleSet(this, offset);
        }
    }

    /// <summary>
    /// Pairs a sequence position with a lookup list index; Read takes the two values in that order.
    /// </summary>
    struct SequenceLookupRecord
    {
        public ushort SequenceIndex;
        public ushort LookupListIndex;

        public void Read(BufferedStreamReader reader)
        {
            SequenceIndex = reader.ReadUInt16BE();
            LookupListIndex = reader.ReadUInt16BE();
        }
    }

    class SequenceRuleSet : IndexedLazyTable<SequenceRule>
    {
        public SequenceRuleSet(FontTable parent, uint offset) : base(parent, offset)
        {
        }

        protected override SequenceRule CreateEntry(uint offset)
        {
            return new SequenceRule(this, offset);
        }
    }

    /// <summary>
    /// Unlike the chained rule, both counts come first and the arrays follow.
    /// </summary>
    class SequenceRule : FontTable
    {
        internal ushort[] InputGlyphs;
        internal SequenceLookupRecord[] SequenceLookupRecords;

        public SequenceRule(FontTable parent, uint offset) : base(parent, offset)
        {
        }

        public override void Read()
        {
            BufferedStreamReader reader = CreateReader();

            ushort glyphCount = reader.ReadUInt16BE();
            ushort recordCount = reader.ReadUInt16BE();

            // glyphCount includes the first position, which has no glyph stored.
            int inputCount = glyphCount - 1;

            // Example: glyphCount 4 gives 3 input glyphs, then recordCount records.
            InputGlyphs = new ushort[inputCount];
            for (int i = 0; i < inputCount; i++)
            {
                InputGlyphs[i] = reader.ReadUInt16BE();
            }

            SequenceLookupRecords = new SequenceLookupRecord[recordCount];
            for (int i = 0; i < recordCount; i++)
            {
                SequenceLookupRecords[i].Read(reader);
            }
        }
    }

    /// <summary>
    /// A coverage offset and one class definition offset, then rule set indices, with class rules
    /// created lazily per set.
    /// </summary>
    class ClassSequenceContextFormat2 : IndexedLazyTable<ClassSequenceRuleSet>, ILayoutTable
    {
        ushort coverageOffset;
        ushort classDefOffset;

        public ClassSequenceContextFormat2(FontTable parent, uint offset) : base(parent, offset)
        {
        }

        public CharacterMap Coverage
        {
            get
            {
                CharacterMap map = new CharacterMap(this, coverageOffset);
                map.Read();
                return map;
            }
        }

        /// <summary>
        /// Builds and reads a new class definition reader on each access.
        /// </summary>
        public ClassDefinitionReader ClassDef
        {
            get
            {
                ClassDefinitionReader classDef = new ClassDefinitionReader(this, classDefOffset);
                classDef.Read();
                return classDef;
            }
        }

        public CountKind Kind
        {
            get { return CountKind.Value6; }
        }

        public override void Read()
        {
            BufferedStreamReader reader = CreateReader();

            ushort format = reader.ReadUInt16BE();
            coverageOffset = reader.ReadUInt16BE();
            classDefOffset = reader.ReadUInt16BE();

            ReadIndices(reader);
        }

        protected override ClassSequenceRuleSet CreateEntry(uint offset)
        {
            return new ClassSequenceRuleSet(this, offset);
        }
    }

    /// <summary>
    /// Same layout as SequenceRule, with class values in place of glyph IDs: both counts first,
    /// then classCount classes, then the records.
    /// </summary>
    class ClassSequenceRule : FontTable
    {
        internal ushort[] InputClasses;
        internal SequenceLookupRecord[] SequenceLookupRecords;

        public ClassSequenceRule(FontTable parent, uint offset) : base(parent, offset)
        {
        }

        public override void Read()
        {
            BufferedStreamReader reader = CreateReader();

            ushort glyphCount = reader.ReadUInt16BE();
            ushort recordCount = reader.ReadUInt16BE();

            // The stored count includes the first position, so one fewer class is read.
            int classCount = glyphCount - 1;

            InputClasses = new ushort[classCount];
            for (int i = 0; i < classCount; i++)
            {
                InputClasses[i] = reader.ReadUInt16BE();
            }

            SequenceLookupRecords = new SequenceLookupRecord[recordCount];
            for (int i = 0; i < recordCount; i++)
            {
                SequenceLookupRecords[i].Read(reader);
            }
        }
    }

    class ClassSequenceRuleSet : IndexedLazyTable<ClassSequenceRule>
    {
        public ClassSequenceRuleSet(FontTable parent, uint offset) : base(parent, offset)
        {
        }

        protected override ClassSequenceRule CreateEntry(uint offset)
        {
            return new ClassSequenceRule(this, offset);
        }
    }

    /// <summary>
    /// Stores one coverage offset per input position and registers them as the indices of lazily
    /// built CharacterMap entries.
    /// </summary>
    class CoverageSequenceContextFormat3 : IndexedLazyTable<CharacterMap>, ILayoutTable
    {
        internal SequenceLookupRecord[] SequenceLookupRecords;

        public CoverageSequenceContextFormat3(FontTable parent, uint offset) : base(parent, offset)
        {
        }

        public CountKind Kind
        {
            get { return CountKind.Value6; }
        }

        public override void Read()
        {
            BufferedStreamReader reader = CreateReader();

            ushort format = reader.ReadUInt16BE();
            // Both counts are read before either array, so coverage offsets and records follow in
            // that order.
            ushort glyphCount = reader.ReadUInt16BE();
            ushort recordCount = reader.ReadUInt16BE();

            ushort[] coverageOffsets = new ushort[glyphCount];

            for (int i = 0; i < glyphCount; i++)
            {
                coverageOffsets[i] = reader.ReadUInt16BE();
            }

            SequenceLookupRecords = new SequenceLookupRecord[recordCount];
            for (int i = 0; i < recordCount; i++)
            {
                SequenceLookupRecords[i].Read(reader);
            }

            // Indices are set only after the records, once every coverage offset has been
            // collected.
            SetIndices(coverageOffsets);
        }

        protected override CharacterMap CreateEntry(uint offset)
        {
            return new CharacterMap(this, offset);
        }
    }

    /// <summary>
    /// Reads interleaved pairs of subtable offsets and exposes each side by pair index.
    /// </summary>
    class PairAdjustmentTable : IndexedLazyTable<LookupSubtable>, ILayoutTable
    {
        ushort format, coverageOffset;
        ushort pairCount;
        ushort[] firstOffsets, secondOffsets;

        public PairAdjustmentTable(FontTable parent, uint offset) : base(parent, offset)
        {
        }

        public CharacterMap Coverage
        {
            get
            {
                CharacterMap map = new CharacterMap(this, coverageOffset);
                map.Read();
                return map;
            }
        }

        /// <summary>
        /// Looks up the subtable by the offset stored for that pair, not by index position; an
        /// index at or past pairCount throws.
        /// </summary>
        public LookupSubtable GetFirstSubtable(int index)
        {
            return GetCached(firstOffsets[index]);
        }

        public LookupSubtable GetSecondSubtable(int index)
        {
            return GetCached(secondOffsets[index]);
        }

        public CountKind Kind
        {
            get { return CountKind.Value2; }
        }

        public override void Read()
        {
            BufferedStreamReader reader = CreateReader();

            format = reader.ReadUInt16BE();
            coverageOffset = reader.ReadUInt16BE();
            pairCount = reader.ReadUInt16BE();
            firstOffsets = new ushort[pairCount];
            secondOffsets = new ushort[pairCount];

            // The offsets are stored interleaved in the data, first then second for each pair.
            for (int i = 0; i < pairCount; i++)
            {
                firstOffsets[i] = reader.ReadUInt16BE();
                secondOffsets[i] = reader.ReadUInt16BE();
            }

            // Registers all offsets with the lazy table, firsts before seconds. Example: bytes a1
            // b1 a2 b2 give indices [a1, a2, b1, b2].
            NList<ushort> offsets = new NList<ushort>();
            offsets.AddRange(firstOffsets);
            offsets.AddRange(secondOffsets);

            SetIndices(offsets.ToArray());
        }

        protected override LookupSubtable CreateEntry(uint offset)
        {
            return new LookupSubtable(this, offset);
        }
    }

    class ExtendedSubtableList : IndexedLazyTable<LookupSubtable>
    {
        public ExtendedSubtableList(FontTable parent, uint offset) : base(parent, offset)
        {
        }

        public override void Read()
        {
            base.Read();
        }

        /// <summary>
        /// Reads the format at the entry offset before creating the subtable there.
        /// </summary>
        protected override LookupSubtable CreateEntry(uint offset)
        {
            BufferedStreamReader reader = CreateReaderAtOffset(offset);
            ushort format = reader.ReadUInt16BE();

            return new LookupSubtable(this, offset);
        }
    }

    /// <summary>
    /// A row-major grid of subtable offsets whose column count is supplied by the owner; the row
    /// count is read from the data.
    /// </summary>
    class OffsetRowList : IndexedLazyTable<LookupSubtable>
    {
        ushort columnCount;
        internal NList<ushort[]> Rows;

        public OffsetRowList(ushort columns, FontTable parent, uint offset) : base(parent, offset)
        {
            columnCount = columns;
        }

        /// <summary>
        /// Looks up Rows[row][column] and returns the cached subtable at that offset.
        /// </summary>
        public LookupSubtable GetSubtable(int row, int column)
        {
            ushort subtableOffset = Rows[row][column];
            return GetCached(subtableOffset);
        }

        public override void Read()
        {
            BufferedStreamReader reader = CreateReader();

            ushort rowCount = reader.ReadUInt16BE();
            Rows = new NList<ushort[]>();

            // Every offset is also put in one flat array in row-major order. Example: 2 rows and 3
            // columns put row 1, column 2 at position 1 × 3 + 2 = 5.
            ushort[] offsets = new ushort[columnCount * rowCount];
            int position = 0;
            for (int i = 0; i < rowCount; i++)
            {
                ushort[] row = new ushort[columnCount];
                for (int j = 0; j < columnCount; j++)
                {
                    ushort value = reader.ReadUInt16BE();
                    row[j] = value;
                    offsets[position++] = value;
                }
                Rows.Add(row);
            }

            SetIndices(offsets);
        }

        protected override LookupSubtable CreateEntry(uint offset)
        {
            return new LookupSubtable(this, offset);
        }
    }

    /// <summary>
    /// Reads offsets to two coverage tables, a glyph pair list and an offset matrix; each child is
    /// built on first access and then reused.
    /// </summary>
    class PairAdjustmentHeader : FontTable, ILayoutTable
    {
        ushort firstCoverageOffset;
        ushort secondCoverageOffset;
        /// <summary>
        /// Column count for the pair matrix; it is set only by Read.
        /// </summary>
        internal ushort SecondClassCount;
        ushort glyphPairsOffset;
        ushort pairMatrixOffset;

        CharacterMap firstCoverage;
        CharacterMap secondCoverage;
        OffsetRowList pairMatrix;
        GlyphPairList glyphPairs;

        public PairAdjustmentHeader(FontTable parent, uint offset) : base(parent, offset)
        {
        }

        public CharacterMap FirstCoverage
        {
            get
            {
                if (firstCoverage == null)
                {
                    firstCoverage = new CharacterMap(this, firstCoverageOffset);
                    firstCoverage.Read();
                }
                return firstCoverage;
            }
        }

        public CharacterMap SecondCoverage
        {
            get
            {
                if (secondCoverage == null)
                {
                    secondCoverage = new CharacterMap(this, secondCoverageOffset);
                    secondCoverage.Read();
                }
                return secondCoverage;
            }
        }

        /// <summary>
        /// Uses SecondClassCount as the column count, so Read must run before the first access;
        /// otherwise the matrix is built with zero columns and then cached.
        /// </summary>
        public OffsetRowList PairMatrix
        {
            get
            {
                if (pairMatrix == null)
                {
                    pairMatrix = new OffsetRowList(SecondClassCount, this, pairMatrixOffset);
                    pairMatrix.Read();
                }
                return pairMatrix;
            }
        }

        public GlyphPairList GlyphPairs
        {
            get
            {
                if (glyphPairs == null)
                {
                    glyphPairs = new GlyphPairList(this, glyphPairsOffset);
                    glyphPairs.Read();
                }
                return glyphPairs;
            }
        }

        public CountKind Kind
        {
            get { return CountKind.Value3; }
        }

        public override void Read()
        {
            BufferedStreamReader reader = CreateReader();

            // All header fields are fixed 16-bit values read in this order; the format is not
            // checked.
            ushort format = reader.ReadUInt16BE();
            firstCoverageOffset = reader.ReadUInt16BE();
            secondCoverageOffset = reader.ReadUInt16BE();
            SecondClassCount = reader.ReadUInt16BE();
            glyphPairsOffset = reader.ReadUInt16BE();
            pairMatrixOffset = reader.ReadUInt16BE();
        }
    }

    /// <summary>
    /// Lazy list whose entries are OffsetMatrix objects that all get the same column count.
    /// </summary>
    class OffsetMatrixList : IndexedLazyTable<OffsetMatrix>
    {
        ushort columnCount;

        public OffsetMatrixList(ushort columns, FontTable parent, uint offset) : base(parent, offset)
        {
            columnCount = columns;
        }

        public override void Read()
        {
            base.Read();
        }

        protected override OffsetMatrix CreateEntry(uint offset)
        {
            return new OffsetMatrix(columnCount, this, offset);
        }
    }

    /// <summary>
    /// Grid of subtable offsets with a row count read from the data and a column count passed in.
    /// </summary>
    class OffsetMatrix : IndexedLazyTable<LookupSubtable>
    {
        internal ushort RowCount;
        internal ushort ColumnCount;
        ushort[,] offsets;

        public OffsetMatrix(ushort columns, FontTable parent, uint offset) : base(parent, offset)
        {
            ColumnCount = columns;
        }

        /// <summary>
        /// Indexes the 2D offset array; row or column out of range throws.
        /// </summary>
        public LookupSubtable GetSubtable(int row, int column)
        {
            ushort subtableOffset = offsets[row, column];
            return GetCached(subtableOffset);
        }

        public override void Read()
        {
            BufferedStreamReader reader = CreateReader();

            RowCount = reader.ReadUInt16BE();
            offsets = new ushort[RowCount, ColumnCount];

            // The flat copy keeps row-major order for SetIndices while the 2D array serves
            // GetSubtable. Example: 3 rows and 2 columns give 6 offsets, with [2, 1] at position
            // 5.
            ushort[] flatOffsets = new ushort[RowCount * ColumnCount];
            int position = 0;
            for (int i = 0; i < RowCount; i++)
            {
                for (int j = 0; j < ColumnCount; j++)
                {
                    ushort value = reader.ReadUInt16BE();
                    offsets[i, j] = value;
                    flatOffsets[position++] = value;
                }
            }

            SetIndices(flatOffsets);
        }

        protected override LookupSubtable CreateEntry(uint offset)
        {
            return new LookupSubtable(this, offset);
        }
    }

    /// <summary>
    /// Same header layout as PairAdjustmentHeader, but nothing is cached: each getter builds and
    /// reads its child again, and the matrix is an OffsetMatrixList.
    /// </summary>
    class ClassPairAdjustment : FontTable, ILayoutTable
    {
        ushort firstCoverageOffset;
        ushort secondCoverageOffset;
        ushort columnCount;
        ushort glyphPairsOffset;
        ushort pairMatrixOffset;

        public ClassPairAdjustment(FontTable parent, uint offset) : base(parent, offset)
        {
        }

        public CharacterMap FirstCoverage
        {
            get
            {
                CharacterMap map = new CharacterMap(this, firstCoverageOffset);
                map.Read();
                return map;
            }
        }

        public CharacterMap SecondCoverage
        {
            get
            {
                CharacterMap map = new CharacterMap(this, secondCoverageOffset);
                map.Read();
                return map;
            }
        }

        public GlyphPairList GlyphPairs
        {
            get
            {
                GlyphPairList list = new GlyphPairList(this, glyphPairsOffset);
                list.Read();
                return list;
            }
        }

        /// <summary>
        /// Passes the column count read in Read, so Read must come first or every matrix gets zero
        /// columns.
        /// </summary>
        public OffsetMatrixList PairMatrix
        {
            get
            {
                OffsetMatrixList list = new OffsetMatrixList(columnCount, this, pairMatrixOffset);
                list.Read();
                return list;
            }
        }

        public CountKind Kind
        {
            get { return CountKind.Value4; }
        }

        public override void Read()
        {
            BufferedStreamReader reader = CreateReader();

            ushort format = reader.ReadUInt16BE();
            firstCoverageOffset = reader.ReadUInt16BE();
            secondCoverageOffset = reader.ReadUInt16BE();
            columnCount = reader.ReadUInt16BE();
            glyphPairsOffset = reader.ReadUInt16BE();
            pairMatrixOffset = reader.ReadUInt16BE();
        }
    }

    /// <summary>
    /// Reads a count-prefixed list of 16-bit value pairs.
    /// </summary>
    class GlyphPairList : IndexedLazyTable<LookupSubtable>
    {
        internal NList<GlyphPair> GlyphPairs;

        public GlyphPairList(FontTable parent, uint offset) : base(parent, offset)
        {
        }

        public override void Read()
        {
            BufferedStreamReader reader = CreateReader();

            ushort count = reader.ReadUInt16BE();
            GlyphPairs = new NList<GlyphPair>();

            ushort[] offsets = new ushort[count];
            for (int i = 0; i < count; i++)
            {
                ushort first = reader.ReadUInt16BE();
                ushort second = reader.ReadUInt16BE();
                GlyphPairs.Add(new GlyphPair(first, second));
                offsets[i] = second;
            }

            SetIndices(offsets);
        }

        protected override LookupSubtable CreateEntry(uint offset)
        {
            return new LookupSubtable(this, offset);
        }
    }

    struct GlyphPair
    {
        internal ushort FirstGlyph;
        internal ushort SecondGlyph;

        public GlyphPair(ushort first, ushort second)
        {
            FirstGlyph = first;
            SecondGlyph = second;
        }
    }

    /// <summary>
    /// Holds a coverage offset, two value formats and lazily built PairSet entries.
    /// </summary>
    class PairPositioningFormat1 : IndexedLazyTable<PairSet>, ILayoutTable
    {
        ushort coverageOffset;

        /// <summary>
        /// Value formats that describe every record in every pair set; they are filled by Read and
        /// passed to each PairSet.
        /// </summary>
        SectionFlags firstFormat;
        SectionFlags secondFormat;

        public PairPositioningFormat1(FontTable parent, uint offset) : base(parent, offset)
        {
        }

        public CharacterMap Coverage
        {
            get
            {
                CharacterMap map = new CharacterMap(this, coverageOffset);
                map.Read();
                return map;
            }
        }

        public CountKind Kind
        {
            get { return CountKind.Value1; }
        }

        public override void Read()
        {
            BufferedStreamReader reader = CreateReader();

            ushort format = reader.ReadUInt16BE();
            coverageOffset = reader.ReadUInt16BE();

            // The formats must be read before any entry is created, since CreateEntry passes them
            // on.
            firstFormat = (SectionFlags)reader.ReadUInt16BE();
            secondFormat = (SectionFlags)reader.ReadUInt16BE();

            ReadIndices(reader);
        }

        protected override PairSet CreateEntry(uint offset)
        {
            return new PairSet(this, offset, firstFormat, secondFormat);
        }
    }

    /// <summary>
    /// Reads the class-based pair header, then a full grid of value records, one first and one
    /// second record per class pair.
    /// </summary>
    class ClassPairPositioningFormat2 : FontTable, ILayoutTable
    {
        internal ushort CoverageOffset;
        internal ushort ClassDef1Offset;
        internal ushort ClassDef2Offset;
        internal ushort Class1Count;
        internal ushort Class2Count;
        internal ValueRecordSet FirstValueRecord;
        internal ValueRecordSet SecondValueRecord;

        public ClassPairPositioningFormat2(FontTable parent, uint offset) : base(parent, offset)
        {
        }

        public CharacterMap Coverage
        {
            get
            {
                CharacterMap map = new CharacterMap(this, CoverageOffset);
                map.Read();
                return map;
            }
        }

        public ClassDefinitionReader ClassDef1
        {
            get
            {
                ClassDefinitionReader classDef = new ClassDefinitionReader(this, ClassDef1Offset);
                classDef.Read();
                return classDef;
            }
        }

        public ClassDefinitionReader ClassDef2
        {
            get
            {
                ClassDefinitionReader classDef = new ClassDefinitionReader(this, ClassDef2Offset);
                classDef.Read();
                return classDef;
            }
        }

        public CountKind Kind
        {
            get { return CountKind.Value1; }
        }

        public override void Read()
        {
            BufferedStreamReader reader = CreateReader();

            ushort format = reader.ReadUInt16BE();
            CoverageOffset = reader.ReadUInt16BE();

            // The two value formats come before the class definition offsets and counts in the
            // data.
            SectionFlags firstFormat = (SectionFlags)reader.ReadUInt16BE();
            SectionFlags secondFormat = (SectionFlags)reader.ReadUInt16BE();

            FirstValueRecord = new ValueRecordSet(firstFormat);
            SecondValueRecord = new ValueRecordSet(secondFormat);

            ClassDef1Offset = reader.ReadUInt16BE();
            ClassDef2Offset = reader.ReadUInt16BE();
            Class1Count = reader.ReadUInt16BE();
            Class2Count = reader.ReadUInt16BE();

            // Reads Class1Count × Class2Count pairs in row-major order, alternating first and
            // second records. Example: 2 × 3 classes give 6 iterations and 12 records.
            for (int i = 0; i < Class1Count; i++)
            {
                for (int j = 0; j < Class2Count; j++)
                {
                    FirstValueRecord.ReadValues(this, reader, 1);
                    SecondValueRecord.ReadValues(this, reader, 1);
                }
            }
        }
    }

    /// <summary>
    /// Holds the second glyphs of one pair set and the value records that go with them.
    /// </summary>
    class PairSet : FontTable
    {
        public NList<ushort> SecondGlyphs;
        public ChildPair ValueRecords;

        public PairSet(FontTable parent, uint offset, SectionFlags firstFormat, SectionFlags secondFormat) : base(parent, offset)
        {
            SecondGlyphs = new NList<ushort>();

            // A side whose format is None gets no record set, so Read reads nothing for that side.
            ValueRecordSet first = null;
            if (firstFormat != SectionFlags.None)
            {
                first = new ValueRecordSet(firstFormat);
            }

            ValueRecordSet second = null;
            if (secondFormat != SectionFlags.None)
            {
                second = new ValueRecordSet(secondFormat);
            }

            ValueRecords = new ChildPair(first, second);
        }

        public override void Read()
        {
            BufferedStreamReader reader = CreateReader();

            // Each entry is a second glyph followed by the optional first and second records; the
            // order must match the data, or every following entry is read out of step.
            for (int count = reader.ReadUInt16BE(), i = 0; i < count; i++)
            {
                SecondGlyphs.Add(reader.ReadUInt16BE());
                if (ValueRecords.First != null)
                {
                    ValueRecords.First.ReadValues(this, reader, 1);
                }
                if (ValueRecords.Second != null)
                {
                    ValueRecords.Second.ReadValues(this, reader, 1);
                }
            }
        }
    }

    /// <summary>
    /// Format 1 header: coverage offset and value format, then exactly one value record.
    /// </summary>
    class SingleAdjustmentFormat1 : SingleAdjustmentTable
    {
        public SingleAdjustmentFormat1(FontTable parent, uint offset) : base(parent, offset)
        {
        }

        public override void Read()
        {
            BufferedStreamReader reader = CreateReader();

            ushort format = reader.ReadUInt16BE();

            CoverageOffset = reader.ReadUInt16BE();
            SectionFlags valueFormat = (SectionFlags)reader.ReadUInt16BE();
            ValueRecords = new ValueRecordSet(valueFormat);
            ValueRecords.ReadValues(this, reader, 1);
        }
    }

    /// <summary>
    /// Format 2 header adds a value count, and that many records follow.
    /// </summary>
    class SingleAdjustmentFormat2 : SingleAdjustmentTable
    {
        public SingleAdjustmentFormat2(FontTable parent, uint offset) : base(parent, offset)
        {
        }

        public override void Read()
        {
            BufferedStreamReader reader = CreateReader();

            ushort format = reader.ReadUInt16BE();

            CoverageOffset = reader.ReadUInt16BE();
            SectionFlags valueFormat = (SectionFlags)reader.ReadUInt16BE();
            ushort valueCount = reader.ReadUInt16BE();
            ValueRecords = new ValueRecordSet(valueFormat);
            // A zero valueCount requests no records.
            ValueRecords.ReadValues(this, reader, valueCount);
        }
    }

    /// <summary>
    /// Shared base for both single adjustment formats. Subclasses fill CoverageOffset and
    /// ValueRecords in Read, and the base builds the coverage map from CoverageOffset.
    /// </summary>
    abstract class SingleAdjustmentTable : FontTable, ILayoutTable
    {
        protected ushort CoverageOffset;
        internal ValueRecordSet ValueRecords;
        CharacterMap coverage;

        public SingleAdjustmentTable(FontTable parent, uint offset) : base(parent, offset)
        {
        }

        public CountKind Kind
        {
            get { return CountKind.Value0; }
        }

        /// <summary>
        /// Built on first access and then cached, so Read must set CoverageOffset first; an earlier
        /// access builds a map at offset zero and keeps it.
        /// </summary>
        public CharacterMap Coverage
        {
            get
            {
                if (coverage == null)
                {
                    coverage = new CharacterMap(this, CoverageOffset);
                    coverage.Read();
                }
                return coverage;
            }
        }
    }
}
