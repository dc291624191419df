/*
 * Builds runtime lookup subtables from parsed font layout tables and applies them to glyphs in an
 * NGlyphRun through a GlyphSequenceCursor. LookupBuilder.BuildLookup reads one lookup table, picks
 * a factory by the table's type, and each Create method turns coverage and record data into maps
 * keyed by glyph index. At shaping time each subtable's TryApply looks at the glyph under the
 * cursor and, on a match, writes offsets, displacements, anchor states or value records into the
 * cursor's run. Contextual and chaining subtables keep NestedAction lists whose lookups come from
 * the same builder and run through ApplyActions. Anchors turn design-unit offsets into scaled
 * points through the glyph's ScaledFont.
 */
namespace Nevron.Nov.Internal
{
	/// <summary>
	/// Holds an attachment point in font design units, and turns it into a scaled point for a given
	/// glyph.
	/// </summary>
	internal class GlyphAnchor
	{
		/// <summary>
		/// Design-unit offsets, signed 16-bit, scaled only when ResolvePoint is called.
		/// </summary>
		public short OffsetX;
		public short OffsetY;
		public GlyphAnchor(short offsetX, short offsetY)
		{
			OffsetX = offsetX;
			OffsetY = offsetY;
		}

		/// <summary>
		/// Scales the stored offsets with the glyph's ScaledFont and ignores pixels-per-em.
		/// VariableGlyphAnchor overrides this to add device deltas.
		/// </summary>
		public virtual Nevron.Nov.Graphics.NPoint ResolvePoint(GlyphInfo glyph)
		{
			return glyph.ScaledFont.ScalePoint(new Nevron.Nov.Graphics.NPointI((int)OffsetX, (int)OffsetY));
		}

		/// <summary>
		/// Returns null for a null table or an unknown format. Callers such as TryGetAnchors treat
		/// a null anchor as no attachment and report no match.
		/// </summary>
		internal static GlyphAnchor Create(LookupSubtable table)
		{
			if (table == null)
			{
				return null;
			}

			switch (table.Format)
			{
				case 1:
					return new GlyphAnchor(table.XValue, table.YValue);
				case 2:
					// Format 2 keeps the glyph count as a point index. ComponentGlyphAnchor does
					// not override ResolvePoint, so it resolves from the offsets alone, as format
					// 1 does.
					return new ComponentGlyphAnchor(table.GlyphCount, table.XValue, table.YValue);
				case 3:
					// Each axis gets its own delta table. ResolvePoint copes with either table
					// being null.
					return new VariableGlyphAnchor(ValueDeltaTable.Create(table.FirstRangeTable), ValueDeltaTable.Create(table.SecondRangeTable), table.XValue, table.YValue);
				default:
					return null;
			}
		}
	}

	/// <summary>
	/// An anchor whose scaled offset can be adjusted by a per-axis delta chosen by the font's
	/// current pixels-per-em.
	/// </summary>
	internal class VariableGlyphAnchor : GlyphAnchor
	{
		// Fields
		private ValueDeltaTable xDelta;
		private ValueDeltaTable yDelta;
		// Constructors
		public VariableGlyphAnchor(ValueDeltaTable xDeltaTable, ValueDeltaTable yDeltaTable, short offsetX , short offsetY):
			base(offsetX , offsetY)
		{
			xDelta = xDeltaTable;
			yDelta = yDeltaTable;
		}

		// Methods
		public override Nevron.Nov.Graphics.NPoint ResolvePoint(GlyphInfo glyph)
		{
			// Both axes use the same pixels-per-em key, but each axis is looked up on its own.
			ScaledFont font = glyph.ScaledFont;
			double x = 0;
			double y = 0;
			if (xDelta != null)
			{
				// A device delta found for the current pixels-per-em is added to the scaled design
				// offset. Each axis falls back on its own.
				if (!xDelta.TryGetValue((ushort)font.scaler.PixelsPerEm, ref x))
				{
					// The reset keeps a failed lookup from leaving anything in x, so the result is
					// just the scaled offset.
					x = 0;
				}
				// Example: if ScaleX(OffsetX) is 10.5 and the delta found is 1, x becomes 11.5.
				x += font.ScaleX(OffsetX);
			}
			else
			{
				// With no delta table, the scaled offset is the whole result, as in the base
				// class.
				x = font.ScaleX(OffsetX);
			}
			if (yDelta != null)
			{
				// The y axis follows the same rule as x: the delta is added only when one is found
				// for the current pixels-per-em.
				if (!yDelta.TryGetValue((ushort)font.scaler.PixelsPerEm, ref y))
				{
					y = 0;
				}
				y += font.ScaleY(OffsetY);
			}
			else
			{
				y = font.ScaleY(OffsetY);
			}
			return new Nevron.Nov.Graphics.NPoint(x, y);
		}
	}

	/// <summary>
	/// Keeps a point index next to the offsets. It inherits ResolvePoint, so only OffsetX and
	/// OffsetY affect the resolved point.
	/// </summary>
	internal class ComponentGlyphAnchor : GlyphAnchor
	{
		// Fields
		private ushort anchorPointIndex;
		// Constructors
		public ComponentGlyphAnchor(ushort pointIndex, short offsetX, short offsetY):
			base(offsetX , offsetY)
		{
			anchorPointIndex = pointIndex;
		}
	}

	/// <summary>
	/// Base for the contextual and chaining subtables. After a match, these run other lookups at
	/// positions inside the matched sequence.
	/// </summary>
	internal abstract class NestedLookupSubtable : LookupSubtable2
	{
		// Fields
		internal Nevron.Nov.DataStructures.NMap<ushort, LigatureEntry[]> Lookups;
		// Constructors
		public NestedLookupSubtable(MaskKind mask, GlyphRange range):
			base(mask , range)
		{
		}

		// Methods
		protected void ApplyActions(GlyphSequenceCursor cursor, NestedAction[] actions)
		{
			// Actions run in record order. An action whose lookup is null, because the builder
			// returned none for its index, is skipped and does not move the cursor.
			for (int count = actions.Length, i = 0; i < count; i++)
			{
				NestedAction action = actions[i];
				if (action.lookup != null)
				{
					// Saving AnchorIndex before MoveBack and restoring it after the nested lookup
					// keeps every action relative to the same match. Without the restore, a later
					// action would be placed from wherever the nested lookup left the cursor.
					int anchorIndex = cursor.AnchorIndex;
					cursor.MoveBack(action.sequenceIndex);
					// The nested lookup receives this subtable as a second argument, so its
					// subtables run against the same cursor and run.
					action.lookup.ApplySubtables(cursor, this);
					cursor.AnchorIndex = anchorIndex;
				}
			}
		}

		/// <summary>
		/// Produces one action per record, in the same order. GetLookup resolves each lookup list
		/// index during the build, so nested actions share Lookup objects with the rest of the
		/// builder. An empty record array gives an empty action array.
		/// </summary>
		protected static NestedAction[] CreateActions(LookupBuilder builder, SequenceLookupRecord[] records)
		{
			int count = records.Length;
			NestedAction[] actions = new NestedAction[count];
			for (int i = 0; i < count; i++)
			{
				SequenceLookupRecord record = records[i];
				actions[i] = new NestedAction(record.SequenceIndex, builder.GetLookup(record.LookupListIndex));
			}
			return actions;
		}
	}

	/// <summary>
	/// Groups the three contextual formats behind one factory.
	/// </summary>
	internal abstract class ContextSubtable : NestedLookupSubtable
	{
		// Constructors
		public ContextSubtable(MaskKind mask, GlyphRange range):
			base(mask , range)
		{
		}

		// Methods
		internal static LookupSubtable2 Create(LookupBuilder builder, MaskKind mask, FontTable table)
		{
			// Each format is tried by type test in turn. Any other table gives null, which
			// BuildLookup drops.
			SequenceContextFormat1 simpleFormat = table as SequenceContextFormat1;
			if (simpleFormat != null)
			{
				return SimpleContextSubtable.Create(builder, mask, simpleFormat);
			}

			ClassSequenceContextFormat2 classFormat = table as ClassSequenceContextFormat2;
			if (classFormat != null)
			{
				return ClassContextSubtable.Create(builder, mask, classFormat);
			}

			CoverageSequenceContextFormat3 coverageFormat = table as CoverageSequenceContextFormat3;
			if (coverageFormat != null)
			{
				return CoverageContextSubtable.Create(builder, mask, coverageFormat);
			}

			return null;
		}
	}

	/// <summary>
	/// Contextual subtable whose rules are keyed by the exact glyph at the cursor and match the
	/// following glyphs literally.
	/// </summary>
	internal class SimpleContextSubtable : NestedLookupSubtable
	{
		// Fields
		private Nevron.Nov.DataStructures.NMap<ushort, GlyphRule[]> rules;
		// Constructors
		public SimpleContextSubtable(MaskKind mask, GlyphRange range, Nevron.Nov.DataStructures.NMap<ushort, GlyphRule[]> ruleMap):
			base(mask , range)
		{
			rules = ruleMap;
		}

		// Methods
		internal override bool TryApply(GlyphSequenceCursor cursor)
		{
			GlyphRule[] candidates;
			// If the current glyph has no rule set, the method fails without moving the cursor.
			if (!rules.TryGet(cursor.CurrentGlyph, out candidates))
			{
				return false;
			}

			for (int count = candidates.Length, i = 0; i < count; i++)
			{
				GlyphRule rule = candidates[i];
				// A rule needs a following glyph, since Next returns -1 at the end. The rule's
				// input glyphs are then matched forward from there. The first rule that matches
				// runs its actions and ends the search.
				if (cursor.Next() != -1 && cursor.MatchesForward(rule.inputGlyphs))
				{
					ApplyActions(cursor, rule.actions);
					return true;
				}

				// Reset returns the cursor to where it was before Next, so each candidate starts
				// from the same glyph.
				cursor.Reset();
			}

			return false;
		}

		/// <summary>
		/// Builds one rule array per rule set, in set order. Each covered glyph then maps to the
		/// set at its coverage index, which mapping.GlyphIndex carries. Example: a mapping of code
		/// 40 to index 2 gives ruleMap[40] = ruleSets[2].
		/// </summary>
		public static SimpleContextSubtable Create(LookupBuilder builder, MaskKind mask, SequenceContextFormat1 format)
		{
			Nevron.Nov.DataStructures.NList<GlyphRule[]> ruleSets = new Nevron.Nov.DataStructures.NList<GlyphRule[]>();
			for (int i = 0; i < format.Count; i++)
			{
				SequenceRuleSet ruleSet = format.GetByIndex(i);
				Nevron.Nov.DataStructures.NList<GlyphRule> setRules = new Nevron.Nov.DataStructures.NList<GlyphRule>();
				for (int j = 0; j < ruleSet.Count; j++)
				{
					SequenceRule rule = ruleSet.GetByIndex(j);
					NestedAction[] actions = NestedLookupSubtable.CreateActions(builder, rule.SequenceLookupRecords);
					setRules.Add(new GlyphRule(rule.InputGlyphs, actions));
				}
				ruleSets.Add(setRules.ToArray());
			}
			CharacterMap coverage = format.Coverage;
			Nevron.Nov.DataStructures.NMap<ushort, GlyphRule[]> ruleMap = new Nevron.Nov.DataStructures.NMap<ushort, GlyphRule[]>();
			for (int i = 0; i < coverage.Mappings.ItemCount; i++)
			{
				CodeMapping mapping = coverage.Mappings.Storage[i];
				// The coverage index indexes ruleSets.Storage directly, so it must be below
				// format.Count.
				ruleMap.Add(mapping.Code, ruleSets.Storage[(int)mapping.GlyphIndex]);
			}
			return new SimpleContextSubtable(mask, coverage.GetCodeRange(), ruleMap);
		}
	}

	/// <summary>
	/// Contextual subtable that matches input glyphs by class through classMap. The coverage map
	/// serves only as a gate on the first glyph.
	/// </summary>
	internal class ClassContextSubtable : NestedLookupSubtable
	{
		// Fields
		private GlyphMap classMap;
		private Nevron.Nov.DataStructures.NMap<ushort, ushort> coverage;
		private ClassRule2[] rules;
		// Constructors
		public ClassContextSubtable(MaskKind mask, GlyphRange range, Nevron.Nov.DataStructures.NMap<ushort, ushort> coverageMap, GlyphMap classDefinition, ClassRule2[] classRules):
			base(mask , range)
		{
			coverage = coverageMap;
			classMap = classDefinition;
			rules = classRules;
		}

		// Methods
		internal override bool TryApply(GlyphSequenceCursor cursor)
		{
			// Only glyphs in coverage proceed. The mapped value itself is not read here.
			if (!coverage.Contains(cursor.CurrentGlyph))
			{
				return false;
			}

			// Rules are not picked by the first glyph's class. Every rule from every set is tried
			// in flattened order, and the first one MatchesForwardWithMap accepts wins.
			for (int count = rules.Length, i = 0; i < count; i++)
			{
				ClassRule2 rule = rules[i];
				if (cursor.MatchesForwardWithMap(classMap, rule.inputClasses))
				{
					ApplyActions(cursor, rule.actions);
					return true;
				}

				cursor.Reset();
			}

			return false;
		}

		/// <summary>
		/// Flattens all class rule sets into one array, in set order and then rule order. Null sets
		/// contribute nothing.
		/// </summary>
		public static ClassContextSubtable Create(LookupBuilder builder, MaskKind mask, ClassSequenceContextFormat2 format)
		{
			Nevron.Nov.DataStructures.NList<ClassRule2> rules = new Nevron.Nov.DataStructures.NList<ClassRule2>();
			for (int i = 0; i < format.Count; i++)
			{
				ClassSequenceRuleSet ruleSet = format.GetByIndex(i);
				if (ruleSet != null)
				{
					for (int j = 0; j < ruleSet.Count; j++)
					{
						ClassSequenceRule rule = ruleSet.GetByIndex(j);
						NestedAction[] actions = NestedLookupSubtable.CreateActions(builder, rule.SequenceLookupRecords);
						rules.Add(new ClassRule2(rule.InputClasses, actions));
					}
				}
			}
			Nevron.Nov.DataStructures.NMap<ushort, ushort> coverageMap;
			GlyphRange range;
			// Gets both the glyph-to-index coverage map and the glyph range from the coverage
			// table in one call.
			format.Coverage.GetMappingsAndRange(out coverageMap, out range);
			ClassDefinitionReader classDef = format.ClassDef;
			return new ClassContextSubtable(mask, range, coverageMap, classDef.Definition, rules.ToArray());
		}
	}

	/// <summary>
	/// Contextual subtable with one coverage map per input position, and a single action list
	/// shared by every match.
	/// </summary>
	internal class CoverageContextSubtable : NestedLookupSubtable
	{
		// Fields
		private Nevron.Nov.DataStructures.NMap<ushort, ushort>[] coverages;
		private NestedAction[] actions;
		// Constructors
		public CoverageContextSubtable(MaskKind mask, GlyphRange range, Nevron.Nov.DataStructures.NMap<ushort, ushort>[] coverageMaps, NestedAction[] nestedActions):
			base(mask , range)
		{
			coverages = coverageMaps;
			actions = nestedActions;
		}

		// Methods
		internal override bool TryApply(GlyphSequenceCursor cursor)
		{
			// A match is decided only by MatchesForwardSets, checking the glyphs against coverages
			// in order. There is no per-glyph rule lookup.
			if (!cursor.MatchesForwardSets(coverages))
			{
				return false;
			}
			ApplyActions(cursor, actions);
			return true;
		}

		/// <summary>
		/// The subtable's range is the merge of every position's coverage range.
		/// </summary>
		public static CoverageContextSubtable Create(LookupBuilder builder, MaskKind mask, CoverageSequenceContextFormat3 format)
		{
			int count = format.Count;
			Nevron.Nov.DataStructures.NMap<ushort, ushort>[] coverageMaps = new Nevron.Nov.DataStructures.NMap<ushort, ushort>[count];
			GlyphRange range = default(GlyphRange);
			for (int i = 0; i < count; i++)
			{
				Nevron.Nov.DataStructures.NMap<ushort, ushort> coverageMap;
				GlyphRange coverageRange;
				format.GetByIndex(i).GetMappingsAndRange(out coverageMap, out coverageRange);
				coverageMaps[i] = coverageMap;
				// The first coverage's range seeds the value, so default(GlyphRange) never takes
				// part in Merge. With a count of zero, the range stays default and the coverage
				// array is empty.
				if (i == 0)
				{
					range = coverageRange;
				}
				else
				{
					range.Merge(coverageRange);
				}
			}
			return new CoverageContextSubtable(mask, range, coverageMaps, NestedLookupSubtable.CreateActions(builder, format.SequenceLookupRecords));
		}
	}

	/// <summary>
	/// A class-based rule: the classes expected for the input glyphs, plus the nested actions to
	/// run on a match.
	/// </summary>
	internal class ClassRule2
	{
		public ushort[] inputClasses;
		public NestedAction[] actions;
		public ClassRule2(ushort[] classes, NestedAction[] nestedActions)
		{
			inputClasses = classes;
			actions = nestedActions;
		}
	}

	/// <summary>
	/// A glyph-based rule. inputGlyphs are matched forward starting from the glyph after the
	/// covered one.
	/// </summary>
	internal class GlyphRule
	{
		public ushort[] inputGlyphs;
		public NestedAction[] actions;
		public GlyphRule(ushort[] glyphs, NestedAction[] nestedActions)
		{
			inputGlyphs = glyphs;
			actions = nestedActions;
		}
	}

	/// <summary>
	/// Runs one lookup at the position given by sequenceIndex. lookup may be null, and ApplyActions
	/// skips such actions.
	/// </summary>
	internal struct NestedAction
	{
		internal int sequenceIndex;
		internal Lookup lookup;
		public NestedAction(int index, Lookup nestedLookup)
		{
			sequenceIndex = index;
			lookup = nestedLookup;
		}
	}

	/// <summary>
	/// Per-glyph anchor data kept in run.Decorations. Flags record which points and states have
	/// been set, and the properties each test one flag.
	/// </summary>
	internal struct GlyphAnchorState
	{
		internal AnchorStateFlags Flags;
		internal Nevron.Nov.Graphics.NPoint EntryPoint;
		internal Nevron.Nov.Graphics.NPoint ExitPoint;
		internal bool HasEntry
		{
			get
			{
				return (Flags & AnchorStateFlags.Entry) != 0;
			}
		}

		internal bool HasExit
		{
			get
			{
				return (Flags & AnchorStateFlags.Exit) != 0;
			}
		}

		internal bool IsAttached
		{
			get
			{
				return (Flags & AnchorStateFlags.Attached) != 0;
			}
		}

		internal bool IsFlagged
		{
			get
			{
				return (Flags & AnchorStateFlags.Flagged) != 0;
			}
		}

		internal void ClearEntry()
		{
			Flags &= (AnchorStateFlags)254;
		}

		internal void ClearExit()
		{
			Flags &= (AnchorStateFlags)253;
		}
		/// <summary>
		/// Stores the entry point and adds flag bits while keeping existing ones, so an exit
		/// already set on this glyph stays set. The flagged variant adds a different set of bits.
		/// </summary>
		internal void SetEntry(Nevron.Nov.Graphics.NPoint point, bool flagged)
		{
			if (flagged)
			{
				Flags |= (AnchorStateFlags)13;
			}
			else
			{
				Flags |= (AnchorStateFlags)5;
			}
			EntryPoint = point;
		}

		/// <summary>
		/// Same pattern as SetEntry, for the exit point.
		/// </summary>
		internal void SetExit(Nevron.Nov.Graphics.NPoint point, bool flagged)
		{
			if (flagged)
			{
				Flags |= (AnchorStateFlags)14;
			}
			else
			{
				Flags |= (AnchorStateFlags)6;
			}
			ExitPoint = point;
		}

		/// <summary>
		/// Records that no anchor pair matched this glyph. Only flag bits change; both points are
		/// left as they were.
		/// </summary>
		internal void MarkMissing(bool flagged)
		{
			if (flagged)
			{
				Flags |= (AnchorStateFlags)12;
			}
			else
			{
				Flags |= AnchorStateFlags.Entry;
			}
		}
	}

	/// <summary>
	/// Anchors of one base glyph, indexed by a mark's class from MarkAnchorRecord.Index.
	/// </summary>
	internal class AnchorTable2
	{
		// Fields
		internal GlyphAnchor[] Anchors;
		// Constructors
		public AnchorTable2(GlyphAnchor[] anchors)
		{
			Anchors = anchors;
		}
	}

	/// <summary>
	/// One row of anchors, one entry per mark class.
	/// </summary>
	internal struct AnchorSet
	{
		// Fields
		public GlyphAnchor[] Anchors;
		// Constructors
		public AnchorSet(GlyphAnchor[] anchors)
		{
			Anchors = anchors;
		}
	}

	/// <summary>
	/// All anchor rows of one ligature glyph. MarkToLigatureSubtable reads only Sets[0].
	/// </summary>
	internal class ClassAnchors
	{
		// Fields
		internal AnchorSet[] Sets;
		// Constructors
		public ClassAnchors(AnchorSet[] sets)
		{
			Sets = sets;
		}
	}

	/// <summary>
	/// Entry and exit anchors of one glyph. Either may be null when its table was missing or of an
	/// unknown format.
	/// </summary>
	internal class AnchorPair
	{
		// Fields
		internal GlyphAnchor Primary;
		internal GlyphAnchor Secondary;
		// Constructors
		public AnchorPair(GlyphAnchor primary, GlyphAnchor secondary)
		{
			Primary = primary;
			Secondary = secondary;
		}
	}

	/// <summary>
	/// Records entry and exit points for each covered glyph into run.Decorations. It does not move
	/// any glyph itself.
	/// </summary>
	internal class AnchorPairSubtable : LookupSubtable2
	{
		// Fields
		private Nevron.Nov.DataStructures.NMap<ushort, AnchorPair> anchorPairs;
		private Nevron.Nov.DataStructures.NList<ushort> glyphs;
		// Constructors
		public AnchorPairSubtable(MaskKind mask, GlyphRange range, Nevron.Nov.DataStructures.NList<ushort> glyphList, Nevron.Nov.DataStructures.NMap<ushort, AnchorPair> pairs):
			base(mask , new GlyphRange(0, 65535))
		{
			glyphs = glyphList;
			anchorPairs = pairs;
		}

		// Methods
		internal override bool TryApply(GlyphSequenceCursor cursor)
		{
			int index = cursor.CurrentIndex;
			Nevron.Nov.TrueType.NGlyphRun run = cursor.Run;
			GlyphInfo glyph = run.Glyphs[index];
			// Decorations are allocated on first use, with one state per slot of the run's
			// capacity. Later subtables reuse the same array.
			if (run.Decorations == null)
			{
				run.Decorations = new GlyphAnchorState[run.Capacity];
			}
			AnchorPair pair;
			// GlyphAnchorState is a struct, so this is a copy. The write back further down is what
			// makes the changes stick.
			GlyphAnchorState state = run.Decorations[index];
			// The Value0 bit of the lookup's mask picks the flagged variants of SetEntry, SetExit
			// and MarkMissing.
			bool flagged = (Font & MaskKind.Value0) != 0;
			bool found;
			// A covered glyph counts as a match even if both anchors are null. In that case no
			// point is set.
			if (anchorPairs.TryGet(glyph.GlyphIndex, out pair))
			{
				if (pair.Primary != null)
				{
					state.SetEntry(pair.Primary.ResolvePoint(glyph), flagged);
				}
				if (pair.Secondary != null)
				{
					state.SetExit(pair.Secondary.ResolvePoint(glyph), flagged);
				}
				found = true;
			}
			else
			{
				// An uncovered glyph still gets its flags marked, and the subtable reports no
				// match.
				state.MarkMissing(flagged);
				found = false;
			}
			run.Decorations[index] = state;
			return found;
		}

		/// <summary>
		/// For each covered glyph, the coverage index selects its entry and exit tables. glyphList
		/// keeps the glyph codes in coverage order.
		/// </summary>
		internal static AnchorPairSubtable Create(MaskKind mask, PairAdjustmentTable table)
		{
			CharacterMap coverage = table.Coverage;
			Nevron.Nov.DataStructures.NList<CodeMapping> mappings = coverage.Mappings;
			int count = mappings.ItemCount;
			Nevron.Nov.DataStructures.NMap<ushort, AnchorPair> pairs = new Nevron.Nov.DataStructures.NMap<ushort, AnchorPair>();
			Nevron.Nov.DataStructures.NList<ushort> glyphList = new Nevron.Nov.DataStructures.NList<ushort>();
			for (int i = 0; i < count; i++)
			{
				CodeMapping mapping = mappings.Storage[i];
				ushort code = mapping.Code;
				ushort glyphIndex = mapping.GlyphIndex;
				LookupSubtable entryTable = table.GetFirstSubtable(glyphIndex);
				LookupSubtable exitTable = table.GetSecondSubtable(glyphIndex);
				AnchorPair pair = new AnchorPair(GlyphAnchor.Create(entryTable), GlyphAnchor.Create(exitTable));
				glyphList.Add(code);
				pairs.Add(code, pair);
			}
			GlyphRange range = coverage.GetCodeRange();
			return new AnchorPairSubtable(mask, range, glyphList, pairs);
		}
	}

	/// <summary>
	/// Shared base for these subtables. It only forwards the mask and range to Subtable.
	/// </summary>
	internal abstract class LookupSubtable2 : Subtable
	{
		// Constructors
		public LookupSubtable2(MaskKind mask, GlyphRange range):
			base(mask , range)
		{
		}
	}

	/// <summary>
	/// Fills a Lookup with subtables built from the lookup list entry at the given index.
	/// </summary>
	internal class LookupBuilder : LayoutTable
	{
		// Constructors
		public LookupBuilder()
		{
		}

		// Methods
		protected override void BuildLookup(int index, Lookup lookup)
		{
			// A missing lookup table leaves the Lookup with no subtables.
			LookupTable table = LookupList.GetByIndex(index);
			if (table == null)
			{
				return;
			}
			// The table's flags are used as the mask, both on the lookup and for every subtable
			// built here.
			MaskKind mask = (MaskKind)table.Flags;
			lookup.Font = mask;
			for (int count = table.Count, i = 0; i < count; i++)
			{
				FontTable data = table.GetByIndex(i);
				Subtable subtable = null;
				if (table != null)
				{
					// The table type picks the factory. Each cast throws InvalidCastException if
					// the data is not the expected class. For Value1, a class other than the two
					// pair formats leaves subtable null. Value3 and Value5 both build
					// MarkToBaseSubtable, and only Value5 passes markToMark as true. Types not
					// listed leave subtable null.
					switch ((CountKind)table.Type)
					{
						case CountKind.Value0:
							subtable = SingleSubstitutionSubtable.Create(mask, (SingleAdjustmentTable)data);
							break;
						case CountKind.Value1:
							if (data is PairPositioningFormat1)
							{
								subtable = PairAdjustmentSubtable.CreatePairSet(mask, (PairPositioningFormat1)data);
							}
							else if (data is ClassPairPositioningFormat2)
							{
								subtable = PairAdjustmentSubtable.CreateClassPairs(mask, (ClassPairPositioningFormat2)data);
							}
							break;
						case CountKind.Value2:
							subtable = AnchorPairSubtable.Create(mask, (PairAdjustmentTable)data);
							break;
						case CountKind.Value3:
							subtable = MarkToBaseSubtable.Create(mask, false, (PairAdjustmentHeader)data);
							break;
						case CountKind.Value4:
							subtable = MarkToLigatureSubtable.Create(mask, (ClassPairAdjustment)data);
							break;
						case CountKind.Value5:
							subtable = MarkToBaseSubtable.Create(mask, true, (PairAdjustmentHeader)data);
							break;
						case CountKind.Value6:
							subtable = ContextSubtable.Create(this, mask, data);
							break;
						case CountKind.Value7:
							subtable = ChainingSubtable.Create(this, mask, data);
							break;
					}
				}

				// Factories return null for empty coverage or unknown formats, and these are
				// skipped, so Subtables holds only built subtables.
				if (subtable != null)
				{
					lookup.Subtables.Add(subtable);
				}
			}
		}
	}

	/// <summary>
	/// A mark's class (Index), used to pick a column from the base or ligature anchors, and the
	/// mark's own anchor.
	/// </summary>
	internal class MarkAnchorRecord
	{
		internal ushort Index;
		internal GlyphAnchor Anchor;
		public MarkAnchorRecord(ushort index, GlyphAnchor anchor)
		{
			Index = index;
			Anchor = anchor;
		}
	}

	/// <summary>
	/// Positions a mark glyph so that its anchor meets the anchor of an earlier base glyph, or of
	/// an earlier mark when isMarkToMark is set.
	/// </summary>
	internal class MarkToBaseSubtable : LookupSubtable2
	{
		private Nevron.Nov.DataStructures.NMap<ushort, MarkAnchorRecord> markRecords;
		private Nevron.Nov.DataStructures.NMap<ushort, AnchorTable2> baseAnchors;
		private bool isMarkToMark;
		// Constructors
		public MarkToBaseSubtable(MaskKind mask, GlyphRange range, bool markToMark, Nevron.Nov.DataStructures.NMap<ushort, MarkAnchorRecord> marks, Nevron.Nov.DataStructures.NMap<ushort, AnchorTable2> bases):
			base(mask, range)
		{
			markRecords = marks;
			baseAnchors = bases;
			isMarkToMark = markToMark;
		}

		internal override bool TryApply(GlyphSequenceCursor cursor)
		{
			GlyphAnchor baseAnchor = null;
			GlyphAnchor markAnchor = null;
			int markIndex = cursor.CurrentIndex;
			// The mark attaches to the nearest earlier glyph that is not a mark, or, for mark to
			// mark, to the preceding glyph the lookup flags keep. With no such glyph, the rule
			// does not apply.
			int baseIndex = isMarkToMark ? cursor.Previous() : cursor.PreviousNonMarkIndex;
			if (baseIndex == -1)
			{
				return false;
			}
			Nevron.Nov.TrueType.NGlyphRun run = cursor.Run;
			// The base glyph comes first and the mark second, matching the TryGetAnchors
			// parameters.
			if (!TryGetAnchors(run.Glyphs[baseIndex].GlyphIndex, run.Glyphs[markIndex].GlyphIndex, ref baseAnchor, ref markAnchor))
			{
				return false;
			}
			// Negative, because the base comes before the mark. For example, base at index 3 and
			// mark at index 5 gives -2.
			int displacement = baseIndex - markIndex;
			Nevron.Nov.Graphics.NPoint basePoint = baseAnchor.ResolvePoint(run.Glyphs[baseIndex]);
			Nevron.Nov.Graphics.NPoint markPoint = markAnchor.ResolvePoint(run.Glyphs[markIndex]);
			// Example: a base anchor at (500, 700), a mark anchor at (100, 0) and an advance of
			// 200 at scale 1 give pre-offset 400, y offset 700 and post-offset -200. The mark's
			// advance is cancelled, so it takes no horizontal space.
			double offsetX = basePoint.X - markPoint.X;
			double offsetY = basePoint.Y - markPoint.Y;
			double advance = run.Glyphs[markIndex].Advance * run.Layout.Scale;
			run.PreOffsets[markIndex] = offsetX;
			run.YOffsets[markIndex] = offsetY;
			run.PostOffsets[markIndex] = -advance;
			// This assignment overwrites IsReusable using only this mark's y offset.
			run.IsReusable = offsetY != 0;
			run.Displacements[markIndex] = displacement;
			run.NeedsShaping = true;
			return true;
		}

		/// <summary>
		/// Succeeds only if the mark is covered, the base is covered, and the base has a non-null
		/// anchor for the mark's class. The class must be below the length of the base's anchor
		/// array.
		/// </summary>
		private bool TryGetAnchors(ushort baseGlyph, ushort markGlyph, ref GlyphAnchor baseAnchor, ref GlyphAnchor markAnchor)
		{
			MarkAnchorRecord record;
			if (!markRecords.TryGet(markGlyph, out record))
			{
				return false;
			}
			AnchorTable2 table;
			if (!baseAnchors.TryGet(baseGlyph, out table))
			{
				return false;
			}
			baseAnchor = table.Anchors[(int)record.Index];
			markAnchor = record.Anchor;
			return baseAnchor != null;
		}

		/// <summary>
		/// Builds one anchor row per base record, with one column per mark class. Each covered base
		/// then maps to the row at its coverage index, and each covered mark to the record at its
		/// coverage index.
		/// </summary>
		internal static MarkToBaseSubtable Create(MaskKind mask, bool markToMark, PairAdjustmentHeader header)
		{
			CharacterMap markCoverage = header.FirstCoverage;
			CharacterMap baseCoverage = header.SecondCoverage;
			OffsetRowList baseRows = header.PairMatrix;
			GlyphPairList markList = header.GlyphPairs;
			Nevron.Nov.DataStructures.NMap<ushort, AnchorTable2> bases = new Nevron.Nov.DataStructures.NMap<ushort, AnchorTable2>();
			Nevron.Nov.DataStructures.NMap<ushort, MarkAnchorRecord> marks = new Nevron.Nov.DataStructures.NMap<ushort, MarkAnchorRecord>();
			GlyphRange range;
			Nevron.Nov.DataStructures.NList<CodeMapping> baseMappings = baseCoverage.Mappings;
			int baseCount = baseMappings.ItemCount;
			int rowCount = baseRows.Rows.ItemCount;
			AnchorTable2[] tables = new AnchorTable2[rowCount];
			for (int row = 0; row < rowCount; row++)
			{
				// Each row's length is SecondClassCount, the same as the range of mark class
				// values that TryGetAnchors uses as an index.
				GlyphAnchor[] anchors = new GlyphAnchor[(int)header.SecondClassCount];
				for (int column = 0; column < header.SecondClassCount; column++)
				{
					anchors[column] = GlyphAnchor.Create(baseRows.GetSubtable(row, column));
				}
				tables[row] = new AnchorTable2(anchors);
			}
			for (int i = 0; i < baseCount; i++)
			{
				CodeMapping mapping = baseMappings[i];
				// The coverage index selects the row, so it must be below the row count.
				bases.Add(mapping.Code, tables[(int)mapping.GlyphIndex]);
			}
			Nevron.Nov.DataStructures.NList<CodeMapping> markMappings = markCoverage.Mappings;
			int markCount = markMappings.ItemCount;
			int pairCount = markList.GlyphPairs.ItemCount;
			MarkAnchorRecord[] records = new MarkAnchorRecord[pairCount];
			for (int i = 0; i < pairCount; i++)
			{
				GlyphPair pair = markList.GlyphPairs[i];
				// The pair's first value becomes the mark class. Its second value is passed to
				// GetCached to get the anchor table.
				GlyphAnchor anchor = GlyphAnchor.Create(markList.GetCached(pair.SecondGlyph));
				records[i] = new MarkAnchorRecord(pair.FirstGlyph, anchor);
			}
			for (int i = 0; i < markCount; i++)
			{
				CodeMapping mapping = markMappings[i];
				// The coverage index selects the record, so it must be below the pair count.
				marks.Add(mapping.Code, records[(int)mapping.GlyphIndex]);
			}
			range = markCoverage.GetCodeRange();
			return new MarkToBaseSubtable(mask, range, markToMark, marks, bases);
		}
	}

	/// <summary>
	/// Positions a mark against the nearest earlier non-mark glyph, using that ligature's anchor
	/// table.
	/// </summary>
	internal class MarkToLigatureSubtable : LookupSubtable2
	{
		// Fields
		private Nevron.Nov.DataStructures.NMap<ushort, ClassAnchors> ligatureAnchors;
		private Nevron.Nov.DataStructures.NMap<ushort, MarkAnchorRecord> markRecords;
		// Constructors
		public MarkToLigatureSubtable(MaskKind mask, GlyphRange range, Nevron.Nov.DataStructures.NMap<ushort, ClassAnchors> ligatures, Nevron.Nov.DataStructures.NMap<ushort, MarkAnchorRecord> marks):
			base(mask , range)
		{
			ligatureAnchors = ligatures;
			markRecords = marks;
		}

		// Methods
		internal override bool TryApply(GlyphSequenceCursor cursor)
		{
			GlyphAnchor ligatureAnchor = null;
			GlyphAnchor markAnchor = null;
			int markIndex = cursor.CurrentIndex;
			// Unlike mark-to-mark, this always looks past marks to the nearest earlier non-mark
			// glyph.
			int ligatureIndex = cursor.PreviousNonMarkIndex;
			if (ligatureIndex == -1)
			{
				return false;
			}
			Nevron.Nov.TrueType.NGlyphRun run = cursor.Run;
			if (!TryGetAnchors(run.Glyphs[ligatureIndex].GlyphIndex, run.Glyphs[markIndex].GlyphIndex, ref ligatureAnchor, ref markAnchor))
			{
				return false;
			}
			int displacement = ligatureIndex - markIndex;
			Nevron.Nov.Graphics.NPoint ligaturePoint = ligatureAnchor.ResolvePoint(run.Glyphs[ligatureIndex]);
			Nevron.Nov.Graphics.NPoint markPoint = markAnchor.ResolvePoint(run.Glyphs[markIndex]);
			double offsetX = ligaturePoint.X - markPoint.X;
			double offsetY = ligaturePoint.Y - markPoint.Y;
			double advance = run.Glyphs[markIndex].Advance * run.Layout.Scale;
			run.PreOffsets[markIndex] = offsetX;
			run.YOffsets[markIndex] = offsetY;
			run.PostOffsets[markIndex] = -advance;
			// As in MarkToBaseSubtable, this overwrites IsReusable using only this mark's y
			// offset.
			run.IsReusable = offsetY != 0;
			run.Displacements[markIndex] = displacement;
			run.NeedsShaping = true;
			return true;
		}

		public bool TryGetAnchors(ushort ligatureGlyph, ushort markGlyph, ref GlyphAnchor ligatureAnchor, ref GlyphAnchor markAnchor)
		{
			MarkAnchorRecord record;
			if (!markRecords.TryGet(markGlyph, out record))
			{
				return false;
			}
			ClassAnchors anchors;
			if (!ligatureAnchors.TryGet(ligatureGlyph, out anchors))
			{
				return false;
			}
			// Only the first row is read, so every mark uses the first component's anchor for its
			// class, whatever the position inside the ligature.
			ligatureAnchor = anchors.Sets[0].Anchors[(int)record.Index];
			markAnchor = record.Anchor;
			return ligatureAnchor != null;
		}

		/// <summary>
		/// Builds one ClassAnchors per ligature record, each a RowCount by ColumnCount grid of
		/// anchors. Covered ligatures and marks then map to their records by coverage index.
		/// </summary>
		internal static MarkToLigatureSubtable Create(MaskKind mask, ClassPairAdjustment table)
		{
			CharacterMap markCoverage = table.FirstCoverage;
			CharacterMap ligatureCoverage = table.SecondCoverage;
			OffsetMatrixList matrices = table.PairMatrix;
			GlyphPairList markList = table.GlyphPairs;
			Nevron.Nov.DataStructures.NMap<ushort, ClassAnchors> ligatures = new Nevron.Nov.DataStructures.NMap<ushort, ClassAnchors>();
			Nevron.Nov.DataStructures.NMap<ushort, MarkAnchorRecord> marks = new Nevron.Nov.DataStructures.NMap<ushort, MarkAnchorRecord>();
			Nevron.Nov.DataStructures.NList<CodeMapping> ligatureMappings = ligatureCoverage.Mappings;
			int ligatureCount = ligatureMappings.ItemCount;
			int matrixCount = matrices.Count;
			ClassAnchors[] attachments = new ClassAnchors[matrixCount];
			for (int i = 0; i < matrixCount; i++)
			{
				OffsetMatrix matrix = matrices.GetByIndex(i);
				AnchorSet[] sets = new AnchorSet[(int)matrix.RowCount];
				for (int row = 0; row < matrix.RowCount; row++)
				{
					GlyphAnchor[] anchors = new GlyphAnchor[(int)matrix.ColumnCount];
					for (int column = 0; column < matrix.ColumnCount; column++)
					{
						anchors[column] = GlyphAnchor.Create(matrix.GetSubtable(row, column));
					}
					sets[row] = new AnchorSet(anchors);
				}
				attachments[i] = new ClassAnchors(sets);
			}
			for (int i = 0; i < ligatureCount; i++)
			{
				CodeMapping mapping = ligatureMappings[i];
				ligatures.Add(mapping.Code, attachments[(int)mapping.GlyphIndex]);
			}
			Nevron.Nov.DataStructures.NList<CodeMapping> markMappings = markCoverage.Mappings;
			int markCount = markMappings.ItemCount;
			int pairCount = markList.GlyphPairs.ItemCount;
			MarkAnchorRecord[] records = new MarkAnchorRecord[pairCount];
			for (int i = 0; i < pairCount; i++)
			{
				GlyphPair pair = markList.GlyphPairs[i];
				GlyphAnchor anchor = GlyphAnchor.Create(markList.GetCached(pair.SecondGlyph));
				records[i] = new MarkAnchorRecord(pair.FirstGlyph, anchor);
			}
			for (int i = 0; i < markCount; i++)
			{
				CodeMapping mapping = markMappings[i];
				marks.Add(mapping.Code, records[(int)mapping.GlyphIndex]);
			}
			return new MarkToLigatureSubtable(mask, markCoverage.GetCodeRange(), ligatures, marks);
		}
	}

	/// <summary>
	/// Adjusts a pair of adjacent glyphs. The value in pairToRecord packs a record index into its
	/// high 16 bits and a value index into its low 16 bits.
	/// </summary>
	internal class PairAdjustmentSubtable : LookupSubtable2
	{
		// Fields
		private Nevron.Nov.DataStructures.NList<DesignAxisRange> records;
		private Nevron.Nov.DataStructures.NMap<uint, uint> pairToRecord;
		// Constructors
		public PairAdjustmentSubtable(MaskKind mask, GlyphRange range, Nevron.Nov.DataStructures.NList<DesignAxisRange> recordList, Nevron.Nov.DataStructures.NMap<uint, uint> pairMap):
			base(mask , range)
		{
			records = recordList;
			pairToRecord = pairMap;
		}

		// Methods
		internal override bool TryApply(GlyphSequenceCursor cursor)
		{
			int firstIndex = cursor.CurrentIndex;
			// The second glyph is the next one the cursor accepts. With none, there is no pair.
			int secondIndex = cursor.Next();
			if (secondIndex == -1)
			{
				return false;
			}
			Nevron.Nov.TrueType.NGlyphRun run = cursor.Run;
			// The key packs the first glyph into the high 16 bits and the second into the low 16,
			// the same order used when building the map in CreatePairSet and
			// CreateClassPairs. For example, current glyph 5 followed by glyph 9 gives key
			// 0x00050009, matching the builder's pair (5, 9).
			uint key = (uint)run.Glyphs[firstIndex].GlyphIndex << 16 | run.Glyphs[secondIndex].GlyphIndex;
			uint value;
			if (!pairToRecord.TryGet(key, out value))
			{
				return false;
			}
			// Example: value 0x00030001 selects record 3 and value entry 1.
			ushort recordIndex = (ushort)((value >> 16) & 65535u);
			ushort valueIndex = (ushort)(value & 65535u);
			DesignAxisRange record = records[recordIndex];
			// The Start records are applied to the second glyph and the End records to the first
			// glyph. A null side is skipped.
			if (record.Start != null)
			{
				ValueRecord startRecord = record.Start[(int)valueIndex];
				startRecord.ApplyTo(run, secondIndex);
			}
			if (record.End != null)
			{
				record.End[valueIndex].ApplyTo(run, firstIndex);
			}
			return true;
		}

		/// <summary>
		/// Adds one record per coverage entry at list position i. Each second glyph j in that
		/// entry's pair set maps to (i &lt;&lt; 16) | j. Example: coverage entry 2 with first glyph
		/// 5 and second glyphs [7, 9] stores key (5, 9) with value 0x00020001.
		/// </summary>
		internal static PairAdjustmentSubtable CreatePairSet(MaskKind mask, PairPositioningFormat1 format)
		{
			Nevron.Nov.DataStructures.NMap<uint, uint> pairMap = new Nevron.Nov.DataStructures.NMap<uint, uint>();
			Nevron.Nov.DataStructures.NList<DesignAxisRange> recordList = new Nevron.Nov.DataStructures.NList<DesignAxisRange>();
			CharacterMap coverage = format.Coverage;
			Nevron.Nov.DataStructures.NList<CodeMapping> mappings = coverage.Mappings;
			for (int count = mappings.ItemCount, i = 0; i < count; i++)
			{
				CodeMapping mapping = mappings[i];
				ushort firstGlyph = mapping.Code;
				PairSet pairSet = format.GetByIndex(mapping.GlyphIndex);
				recordList.Add(DesignAxisRange.FromRecord(pairSet.ValueRecords));
				Nevron.Nov.DataStructures.NList<ushort> secondGlyphs = pairSet.SecondGlyphs;
				for (int pairCount = secondGlyphs.ItemCount, j = 0; j < pairCount; j++)
				{
					ushort secondGlyph = secondGlyphs[j];
					uint key = (uint)firstGlyph << 16 | secondGlyph;
					uint value = (uint)((i << 16) | j);
					// When a pair repeats, the first entry is kept and the repeat is only traced.
					if (pairMap.Contains(key))
					{
						NTrace.WriteLine("glyphPairToRecordIndex has duplicate entries.");
					}
					else
					{
						pairMap.Add(key, value);
					}
				}
			}
			return new PairAdjustmentSubtable(mask, coverage.GetCodeRange(), recordList, pairMap);
		}

		/// <summary>
		/// Expands both class definitions into every glyph pair between them. Returns null when
		/// either definition is empty, and BuildLookup then skips the subtable.
		/// </summary>
		internal static PairAdjustmentSubtable CreateClassPairs(MaskKind mask, ClassPairPositioningFormat2 format)
		{
			Nevron.Nov.DataStructures.NMap<uint, uint> pairMap = new Nevron.Nov.DataStructures.NMap<uint, uint>();
			Nevron.Nov.DataStructures.NList<DesignAxisRange> recordList = new Nevron.Nov.DataStructures.NList<DesignAxisRange>();
			Nevron.Nov.DataStructures.NList<CodeMapping> firstClasses = format.ClassDef1.Definition.ToList();
			Nevron.Nov.DataStructures.NList<CodeMapping> secondClasses = format.ClassDef2.Definition.ToList();
			int firstCount = firstClasses.ItemCount;
			int secondCount = secondClasses.ItemCount;
			if (firstCount == 0 || secondCount == 0)
			{
				return null;
			}
			ushort startGlyph = firstClasses[0].Code;
			// The range starts at the first glyph of the first class list and grows to cover every
			// glyph of both lists.
			GlyphRange range = new GlyphRange(startGlyph, startGlyph);
			for (int count = format.Class1Count * format.Class2Count, i = 0; i < count; i++)
			{
				// Class1Count * Class2Count empty records fill the slots before the real record,
				// which is appended after the loops.
				recordList.Add(new DesignAxisRange());
			}
			for (int i = 0; i < firstCount; i++)
			{
				CodeMapping first = firstClasses[i];
				ushort firstGlyph = first.Code;
				ushort firstClass = first.GlyphIndex;
				range.Extend(firstGlyph);
				for (int j = 0; j < secondCount; j++)
				{
					CodeMapping second = secondClasses[j];
					ushort secondGlyph = second.Code;
					ushort secondClass = second.GlyphIndex;
					range.Extend(secondGlyph);
					uint key = (uint)firstGlyph << 16 | secondGlyph;
					// The high half selects the value record appended after the placeholders, and
					// the low half is firstClass * Class2Count + secondClass, the entry for this
					// class pair.
					uint value = (uint)((format.Class1Count * format.Class2Count) << 16 | ((int)firstClass * format.Class2Count + (int)secondClass));
					// When a key repeats, the first value assigned is kept.
					if (!pairMap.Contains(key))
					{
						pairMap.Add(key, value);
					}
				}
			}
			// This one record holds both value sets. Every key's high half points here, and its
			// low half picks the class-pair entry. Example: with Class1Count 2 and Class2Count 3,
			// this record sits at index 6, and class pair (1, 2) gives value (6 << 16) | 5.
			recordList.Add(new DesignAxisRange(CompositeRecord.FromSource(format.FirstValueRecord), CompositeRecord.FromSource(format.SecondValueRecord)));
			return new PairAdjustmentSubtable(mask, range, recordList, pairMap);
		}
	}

	/// <summary>
	/// Applies a value record to a single covered glyph in place, with no context and no second
	/// glyph.
	/// </summary>
	internal class SingleSubstitutionSubtable : LookupSubtable2
	{
		// Fields
		private CompositeRecord valueRecords;
		private Nevron.Nov.DataStructures.NMap<ushort, ushort> coverageMap;
		// Constructors
		public SingleSubstitutionSubtable(MaskKind mask, GlyphRange range, CompositeRecord records, Nevron.Nov.DataStructures.NMap<ushort, ushort> coverage):
			base(mask , range)
		{
			valueRecords = records;
			coverageMap = coverage;
		}

		// Methods
		internal override bool TryApply(GlyphSequenceCursor cursor)
		{
			ushort recordIndex;
			int index = cursor.CurrentIndex;
			Nevron.Nov.TrueType.NGlyphRun run = cursor.Run;
			if (!coverageMap.TryGet(run.Glyphs[index].GlyphIndex, out recordIndex))
			{
				return false;
			}
			// The coverage index picks the value record.
			valueRecords[recordIndex].ApplyTo(run, index);
			return true;
		}

		internal static SingleSubstitutionSubtable Create(MaskKind mask, SingleAdjustmentTable table)
		{
			Nevron.Nov.DataStructures.NMap<ushort, ushort> coverage = new Nevron.Nov.DataStructures.NMap<ushort, ushort>();
			CharacterMap characterMap = table.Coverage;
			Nevron.Nov.DataStructures.NList<CodeMapping> mappings = characterMap.Mappings;
			int count = mappings.ItemCount;
			// Empty coverage gives no subtable, and BuildLookup skips the null.
			if (count == 0)
			{
				return null;
			}
			for (int i = 0; i < count; i++)
			{
				CodeMapping mapping = mappings[i];
				coverage.Add(mapping.Code, mapping.GlyphIndex);
			}
			return new SingleSubstitutionSubtable(mask, characterMap.GetCodeRange(), CompositeRecord.FromSource(table.ValueRecords), coverage);
		}
	}

	/// <summary>
	/// Reports a match for every glyph and changes nothing in the run.
	/// </summary>
	internal class NoOpSubtable : LookupSubtable2
	{
		public NoOpSubtable(MaskKind mask, GlyphRange range):
			base(mask , range)
		{
		}

		internal override bool TryApply(GlyphSequenceCursor cursor)
		{
			return true;
		}
	}

	/// <summary>
	/// Groups the three chaining formats behind one factory, which tries each by type test and
	/// returns null for any other table.
	/// </summary>
	internal abstract class ChainingSubtable : NestedLookupSubtable
	{
		public ChainingSubtable(MaskKind mask, GlyphRange range):
			base(mask , range)
		{
		}

		internal static ChainingSubtable Create(LookupBuilder builder, MaskKind mask, FontTable table)
		{
			ChainedSequenceContextFormat1 sequenceFormat = table as ChainedSequenceContextFormat1;
			if (sequenceFormat != null)
			{
				return ChainRuleSetSubtable.Create(builder, mask, sequenceFormat);
			}
			ChainedClassSequenceContextFormat2 classFormat = table as ChainedClassSequenceContextFormat2;
			if (classFormat != null)
			{
				return ChainClassSubtable.Create(builder, mask, classFormat);
			}
			ChainedCoverageContextTable coverageFormat = table as ChainedCoverageContextTable;
			if (coverageFormat != null)
			{
				return ChainedCoverageContextLookup.CreateFromTable(builder, mask, coverageFormat);
			}
			return null;
		}
	}

	/// <summary>
	/// Chaining rules keyed by the exact glyph at the cursor. Each rule carries backtrack, input
	/// and lookahead glyphs.
	/// </summary>
	internal class ChainRuleSetSubtable : ChainingSubtable
	{
		private Nevron.Nov.DataStructures.NMap<ushort, ContextSequenceWideRule[]> rules;
		public ChainRuleSetSubtable(MaskKind mask, GlyphRange range, Nevron.Nov.DataStructures.NMap<ushort, ContextSequenceWideRule[]> ruleMap):
			base(mask , range)
		{
			rules = ruleMap;
		}

		internal override bool TryApply(GlyphSequenceCursor cursor)
		{
			ContextSequenceWideRule[] candidates;
			if (!rules.TryGet(cursor.CurrentGlyph, out candidates))
			{
				return false;
			}
			for (int count = candidates.Length, i = 0; i < count; i++)
			{
				ContextSequenceWideRule rule = candidates[i];
				// MatchSequence checks the whole context for the rule. On failure, Reset restores
				// the cursor before the next candidate is tried.
				if (rule.MatchSequence(cursor))
				{
					ApplyActions(cursor, rule.SubstitutionRecords);
					return true;
				}

				cursor.Reset();
			}

			return false;
		}

		/// <summary>
		/// Uses the same layout as SimpleContextSubtable.Create: one rule array per set, then each
		/// covered glyph mapped to the set at its coverage index.
		/// </summary>
		public static ChainRuleSetSubtable Create(LookupBuilder builder, MaskKind mask, ChainedSequenceContextFormat1 format)
		{
			Nevron.Nov.DataStructures.NList<ContextSequenceWideRule[]> ruleSets = new Nevron.Nov.DataStructures.NList<ContextSequenceWideRule[]>();
			for (int i = 0; i < format.Count; i++)
			{
				ChainedSequenceRuleSet ruleSet = format.GetByIndex(i);
				Nevron.Nov.DataStructures.NList<ContextSequenceWideRule> setRules = new Nevron.Nov.DataStructures.NList<ContextSequenceWideRule>();
				for (int j = 0; j < ruleSet.Count; j++)
				{
					ChainedSequenceRule rule = ruleSet.GetByIndex(j);
					ContextSequenceWideRule wideRule = new ContextSequenceWideRule(rule.BacktrackGlyphs, rule.InputGlyphs, rule.LookaheadGlyphs, NestedLookupSubtable.CreateActions(builder, rule.SequenceLookupRecords));
					setRules.Add(wideRule);
				}
				ruleSets.Add(setRules.ToArray());
			}
			CharacterMap coverage = format.Coverage;
			Nevron.Nov.DataStructures.NMap<ushort, ContextSequenceWideRule[]> ruleMap = new Nevron.Nov.DataStructures.NMap<ushort, ContextSequenceWideRule[]>();
			for (int i = 0; i < coverage.Mappings.ItemCount; i++)
			{
				CodeMapping mapping = coverage.Mappings.Storage[i];
				ruleMap.Add(mapping.Code, ruleSets.Storage[(int)mapping.GlyphIndex]);
			}
			return new ChainRuleSetSubtable(mask, coverage.GetCodeRange(), ruleMap);
		}
	}

	/// <summary>
	/// Chaining rules matched by class. Backtrack, input and lookahead each have their own class
	/// map, and coverage gates the first glyph.
	/// </summary>
	internal class ChainClassSubtable : ChainingSubtable
	{
		// Fields
		private Nevron.Nov.DataStructures.NMap<ushort, ushort> coverage;
		private GlyphMap backtrackClasses;
		private GlyphMap inputClasses;
		private GlyphMap lookaheadClasses;
		private ContextSequenceRule[] rules;
		// Constructors
		public ChainClassSubtable(MaskKind mask, GlyphRange range, Nevron.Nov.DataStructures.NMap<ushort, ushort> coverageMap, GlyphMap backtrack, GlyphMap input, GlyphMap lookahead, ContextSequenceRule[] classRules):
			base(mask , range)
		{
			coverage = coverageMap;
			backtrackClasses = backtrack;
			inputClasses = input;
			lookaheadClasses = lookahead;
			rules = classRules;
		}

		// Methods
		internal override bool TryApply(GlyphSequenceCursor cursor)
		{
			if (!coverage.Contains(cursor.CurrentGlyph))
			{
				return false;
			}
			for (int count = rules.Length, i = 0; i < count; i++)
			{
				ContextSequenceRule rule = rules[i];
				if (rule.MatchRule(cursor, backtrackClasses, inputClasses, lookaheadClasses))
				{
					ApplyActions(cursor, rule.ApplyRecords);
					// The return value comes from AdvanceMatching with one less than the rule's
					// SecondGlyphs length, rather than always being true as in the other
					// contextual subtables.
					return cursor.AdvanceMatching(rule.SecondGlyphs.Length - 1);
				}

				cursor.Reset();
			}

			return false;
		}

		/// <summary>
		/// Flattens all class rule sets into one array, in set order and then rule order, skipping
		/// null sets. All three class maps come from the format's class definitions.
		/// </summary>
		public static ChainClassSubtable Create(LookupBuilder builder, MaskKind mask, ChainedClassSequenceContextFormat2 format)
		{
			Nevron.Nov.DataStructures.NList<ContextSequenceRule> classRules = new Nevron.Nov.DataStructures.NList<ContextSequenceRule>();
			for (int i = 0; i < format.Count; i++)
			{
				ChainedClassSequenceRuleSet ruleSet = format.GetByIndex(i);
				if (ruleSet != null)
				{
					for (int j = 0; j < ruleSet.Count; j++)
					{
						ChainedClassSequenceRule rule = ruleSet.GetByIndex(j);
						NestedAction[] actions = NestedLookupSubtable.CreateActions(builder, rule.SequenceLookupRecords);
						classRules.Add(new ContextSequenceRule(rule.BacktrackClasses, rule.InputClasses, rule.LookaheadClasses, actions));
					}
				}
			}
			Nevron.Nov.DataStructures.NMap<ushort, ushort> coverageMap;
			GlyphRange range;
			format.Coverage.GetMappingsAndRange(out coverageMap, out range);
			return new ChainClassSubtable(mask, range, coverageMap, format.BacktrackClassDef.Definition, format.InputClassDef.Definition, format.LookaheadClassDef.Definition, classRules.ToArray());
		}
	}
}
