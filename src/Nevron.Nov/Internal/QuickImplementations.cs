/*
 * Builds glyph substitution subtables from parsed font tables and applies them through the shared
 * glyph cursor. LookupBuilder2 builds each lookup on request and picks a factory by lookup type.
 * The single, multiple, alternate and ligature subtables look up the current glyph in a map and
 * rewrite the run. The contextual subtables first match a glyph sequence and then run nested
 * lookups at positions in that sequence. They do this through ApplyActions and
 * Lookup.ApplySubtables, passing themselves as the caller so they are not reapplied.
 */
using System;

using Nevron.Nov.DataStructures;
using Nevron.Nov.TrueType;

namespace Nevron.Nov.Internal
{
	#region Contextual substitution subtables

	internal class ContextualSubstitution : ContextualSubtable
	{
		#region Fields

		/// <summary>
		/// Maps glyphs to the values that rule input sequences are compared against.
		/// </summary>
		private GlyphMap _classMap;
		/// <summary>
		/// Glyphs that can start a match; other glyphs are rejected at once.
		/// </summary>
		private NMap<ushort, ushort> _coverage;
		/// <summary>
		/// Rules in font order; the first that matches is the only one applied.
		/// </summary>
		private ContextRuleEntry[] _rules;

		#endregion

		#region Constructors

		public ContextualSubstitution(MaskKind flags, GlyphRange range, NMap<ushort, ushort> coverage, GlyphMap classMap, ContextRuleEntry[] rules)
			: base(flags, range)
		{
			_coverage = coverage;
			_classMap = classMap;
			_rules = rules;
		}

		#endregion

		#region Internal Methods

		internal override bool TryApply(GlyphSequenceCursor cursor)
		{
			//first check if the current glyph is a valid starting glyph
			if (!_coverage.Contains(cursor.CurrentGlyph))
				return false;

			//only the first matching rule is applied
			int ruleCount = _rules.Length;
			for (int i = 0; i < ruleCount; i++)
			{
				ContextRuleEntry rule = _rules[i];
				// Matches the rule's input sequence forward from the current glyph through the
				// class map.
				if (cursor.MatchesForwardWithMap(_classMap, rule.InputGlyphs))
				{
					ApplyActions(cursor, rule.Actions);
					return true;
				}

				//restore start position and continue
				cursor.Reset();
			}

			//if we got here we have found no match
			return false;
		}

		#endregion

		#region Factory Methods

		public static ContextualSubstitution Create(LookupBuilder2 builder, MaskKind flags, ChainRuleSet ruleSet)
		{
			NList<ContextRuleEntry> rules = new NList<ContextRuleEntry>();

			// Null rule lists are skipped, so every rule kept has a set to come from; rules keep
			// their list order, which decides priority.
			for (int i = 0; i < ruleSet.Count; i++)
			{
				ChainSubRuleList subRules = ruleSet.GetByIndex(i);
				if (subRules == null)
					continue;

				for (int j = 0; j < subRules.Count; j++)
				{
					ChainRule rule = subRules.GetByIndex(j);
					LookupAction[] actions = ToActions(builder, rule.Records);
					rules.Add(new ContextRuleEntry(rule.Glyphs, actions));
				}
			}

			NMap<ushort, ushort> coverage;
			GlyphRange range;
			CharacterMap ruleMap = ruleSet.Rules;
			// The coverage map and the glyph range used by ApplyLookups both come from the rule
			// set's mapping.
			ruleMap.GetMappingsAndRange(out coverage, out range);

			ClassDefinitionReader classes = ruleSet.Coverage;
			return new ContextualSubstitution(flags, range, coverage, classes.Definition, rules.ToArray());
		}

		#endregion
	}

	internal class CoverageContextRule : ContextualSubtable
	{
		#region Fields

		/// <summary>
		/// One coverage set per position of the input sequence; a glyph at position i must be in
		/// set i.
		/// </summary>
		private NMap<ushort, ushort>[] _coverages;
		private LookupAction[] _actions;

		#endregion

		#region Constructors

		public CoverageContextRule(MaskKind flags, GlyphRange range, NMap<ushort, ushort>[] coverages, LookupAction[] actions)
			: base(flags, range)
		{
			_coverages = coverages;
			_actions = actions;
		}

		#endregion

		#region Internal Methods

		internal override bool TryApply(GlyphSequenceCursor cursor)
		{
			if (!cursor.MatchesForwardSets(_coverages))
				return false;

			ApplyActions(cursor, _actions);
			return true;
		}

		#endregion

		#region Factory Methods

		/// <summary>
		/// With no coverage sets, the range stays the default of 0 to 0.
		/// </summary>
		public static CoverageContextRule Create(LookupBuilder2 builder, MaskKind flags, ChainClassSet classSet)
		{
			int count = classSet.Count;
			NMap<ushort, ushort>[] coverages = new NMap<ushort, ushort>[count];
			GlyphRange range = default(GlyphRange);

			for (int i = 0; i < count; i++)
			{
				NMap<ushort, ushort> coverage;
				GlyphRange coverageRange;
				classSet.GetByIndex(i).GetMappingsAndRange(out coverage, out coverageRange);
				coverages[i] = coverage;

				//the range spans all coverages
				if (i == 0)
				{
					range = coverageRange;
				}
				else
				{
					// Merging widens the range to cover all sets; ranges 10-20 and 5-15 give 5-20.
					range.Merge(coverageRange);
				}
			}

			return new CoverageContextRule(flags, range, coverages, ToActions(builder, classSet.Records));
		}

		#endregion
	}

	//a rule with its input sequence and the lookups to apply on match
	internal class ContextRuleEntry
	{
		public ushort[] InputGlyphs;
		public LookupAction[] Actions;

		public ContextRuleEntry(ushort[] inputGlyphs, LookupAction[] actions)
		{
			this.InputGlyphs = inputGlyphs;
			this.Actions = actions;
		}
	}

	internal class ContextRuleData
	{
		public ushort[] Glyphs;
		public LookupAction[] Actions;

		public ContextRuleData(ushort[] glyphs, LookupAction[] actions)
		{
			this.Glyphs = glyphs;
			this.Actions = actions;
		}
	}

	//a lookup to apply at a position inside the matched sequence
	internal struct LookupAction
	{
		/// <summary>
		/// Position in the matched sequence where the lookup is applied.
		/// </summary>
		internal int SequenceIndex;
		/// <summary>
		/// Nested lookup to apply there; ApplyActions skips null entries.
		/// </summary>
		internal Lookup Lookup;

		public LookupAction(int sequenceIndex, Lookup lookup)
		{
			this.SequenceIndex = sequenceIndex;
			this.Lookup = lookup;
		}
	}

	internal abstract class ContextualSubtable : NestedLookupSubtable2
	{
		#region Constructors

		public ContextualSubtable(MaskKind flags, GlyphRange range)
			: base(flags, range)
		{
		}

		#endregion

		#region Factory Methods

		/// <summary>
		/// Tests the table's concrete type and uses the matching factory. For an unknown type it
		/// returns null, and BuildLookup then adds no subtable.
		/// </summary>
		internal static ContextualSubtable Create(LookupBuilder2 builder, MaskKind flags, FontTable table)
		{
			ChainSubRuleSet chainSubRules = table as ChainSubRuleSet;
			if (chainSubRules != null)
				return ClassSubtableFactory.Create(builder, flags, chainSubRules);

			ChainRuleSet ruleSet = table as ChainRuleSet;
			if (ruleSet != null)
				return ContextualSubstitution.Create(builder, flags, ruleSet);

			ChainClassSet classSet = table as ChainClassSet;
			if (classSet != null)
				return CoverageContextRule.Create(builder, flags, classSet);

			return null;
		}

		#endregion
	}

	internal abstract class NestedLookupSubtable2 : GlyphSubtable
	{
		#region Fields

		internal NMap<ushort, LigatureEntry[]> LigatureSets;

		#endregion

		#region Constructors

		public NestedLookupSubtable2(MaskKind flags, GlyphRange range)
			: base(flags, range)
		{
		}

		#endregion

		#region Protected Methods

		protected void ApplyActions(GlyphSequenceCursor cursor, LookupAction[] actions)
		{
			// Actions run in array order, each against the state the previous action left.
			int actionCount = actions.Length;
			for (int i = 0; i < actionCount; i++)
			{
				LookupAction action = actions[i];
				if (action.Lookup == null)
					continue;

				//apply the lookup at the sequence position and restore the anchor afterwards
				int anchorIndex = cursor.AnchorIndex;
				cursor.MoveBack(action.SequenceIndex);
				// Passing this as the caller stops the nested lookup from applying this same
				// subtable again.
				action.Lookup.ApplySubtables(cursor, this);
				cursor.AnchorIndex = anchorIndex;
			}
		}

		protected static LookupAction[] ToActions(LookupBuilder2 builder, ClassRange[] records)
		{
			int recordCount = records.Length;
			LookupAction[] actions = new LookupAction[recordCount];

			for (int i = 0; i < recordCount; i++)
			{
				ClassRange record = records[i];
				// StartGlyph of each record supplies the sequence index and EndGlyph the lookup
				// index. A lookup index out of range gives a null lookup, which is then skipped.
				actions[i] = new LookupAction(record.StartGlyph, builder.GetLookup(record.EndGlyph));
			}

			return actions;
		}

		#endregion
	}

	#endregion

	#region Substitution subtables

	internal abstract class GlyphSubtable : Subtable
	{
		#region Constructors

		public GlyphSubtable(MaskKind flags, GlyphRange range)
			: base(flags, range)
		{
		}

		#endregion
	}

	internal class LookupBuilder2 : LayoutTable
	{
		#region Constructors

		public LookupBuilder2()
		{
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Builds the subtables of one lookup from the font's lookup list entry. A missing entry
		/// leaves the lookup with no subtables and default flags.
		/// </summary>
		protected override void BuildLookup(int index, Lookup lookup)
		{
			LookupTable table = LookupList.GetByIndex(index);
			if (table == null)
				return;

			// The table's flags become the lookup flags that ApplyLookups uses to skip glyph
			// classes.
			MaskKind flags = (MaskKind)table.Flags;
			lookup.Font = flags;

			int subtableCount = table.Count;
			for (int i = 0; i < subtableCount; i++)
			{
				FontTable subtable = table.GetByIndex(i);
				Subtable lookupSubtable = null;

				if (subtable != null)
				{
					//call the right factory for the lookup type
					switch ((LookupType)table.Type)
					{
						case LookupType.Single:
							// The single-substitution table type decides its form: an AnchorTable
							// holds a glyph delta, and any other type holds an array of
							// substitutes.
							if (subtable is AnchorTable)
							{
								lookupSubtable = SingleSubstitution.CreateFromOffset(flags, (AnchorTable)subtable);
							}
							else
							{
								lookupSubtable = SingleSubstitution.CreateFromArray(flags, (LigatureAttach)subtable);
							}
							break;
						case LookupType.Multiple:
							// Each case casts to the table type it expects; a table of another
							// type throws InvalidCastException.
							lookupSubtable = MultipleSubstitution.Create(flags, (CoverageTable)subtable);
							break;
						case LookupType.Alternate:
							lookupSubtable = AlternateSubstitution.Create(flags, (FeatureList)subtable);
							break;
						case LookupType.Ligature:
							lookupSubtable = LigatureSubstitution.Create(flags, (FeatureVariations)subtable);
							break;
						case LookupType.Context:
							lookupSubtable = ContextualSubtable.Create(this, flags, subtable);
							break;
						case LookupType.ChainingContext:
							lookupSubtable = ContextRuleBuilder.Create(this, flags, subtable);
							break;
						case LookupType.ReverseChainingSingle:
							lookupSubtable = ReverseChainSingleSubstitution.CreateFromTable(this, flags, (MarkArray)subtable);
							break;
						// Extension lookups and unknown types produce no subtable.
						case LookupType.Extension:
						default:
							lookupSubtable = null;
							break;
					}
				}

				if (lookupSubtable != null)
				{
					lookup.Subtables.Add(lookupSubtable);
				}
			}
		}

		#endregion
	}

	//stores a ligature and the components following its first glyph
	internal struct LigatureEntry
	{
		/// <summary>
		/// Glyph that replaces the first glyph and its components.
		/// </summary>
		internal ushort LigatureGlyph;
		/// <summary>
		/// Glyphs that must follow the first glyph, in order.
		/// </summary>
		internal ushort[] Components;

		public LigatureEntry(ushort[] components, ushort ligatureGlyph)
		{
			this.Components = components;
			this.LigatureGlyph = ligatureGlyph;
		}
	}

	internal class LigatureSubstitution : GlyphSubtable
	{
		#region Fields

		internal NMap<ushort, LigatureEntry[]> Ligatures;

		#endregion

		#region Constructors

		public LigatureSubstitution(MaskKind flags, GlyphRange range, NMap<ushort, LigatureEntry[]> ligatures)
			: base(flags, range)
		{
			this.Ligatures = ligatures;
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// Tries the ligatures for the current glyph in stored order and applies only the first
		/// full match. For glyphs A B C with an entry whose components are B and C, A becomes the
		/// ligature glyph and B and C are deleted.
		/// </summary>
		internal override bool TryApply(GlyphSequenceCursor cursor)
		{
			//try to get all ligatures starting with this glyph
			LigatureEntry[] ligatures;
			if (!this.Ligatures.TryGet(cursor.CurrentGlyph, out ligatures))
				return false;

			int ligatureCount = ligatures.Length;
			NGlyphRun run = cursor.Run;

			//search for a match inside the ligature array
			for (int i = 0; i < ligatureCount; i++)
			{
				LigatureEntry ligature = ligatures[i];

				//loop the ligature components and compare against subsequent glyphs in the stream
				int componentCount = ligature.Components.Length;
				bool match = true;

				// Each candidate starts from the first glyph again, because the previous candidate
				// may have moved the cursor.
				cursor.Reset();

				for (int j = 0; j < componentCount; j++)
				{
					// Next goes to the following glyph the lookup can see, and returns -1 at the
					// end of the range.
					int nextIndex = cursor.Next();
					if (nextIndex == -1) //match failed because no next glyph was found
					{
						match = false;
						break;
					}

					if (run.Glyphs[nextIndex].GlyphIndex != ligature.Components[j])
					{
						match = false;
						break;
					}
				}

				if (match)
				{
					//substitute the current glyph with the ligature
					cursor.Reset();
					cursor.SetCurrentGlyph(ligature.LigatureGlyph);

					//remove the rest of the matched glyphs
					for (int j = 0; j < componentCount; j++)
					{
						// The cursor steps to each matched component and deletes it, so the
						// ligature glyph takes the place of the whole sequence.
						cursor.Next();

						//remove the ligature component
						cursor.DeleteCurrent();
					}

					return true;
				}
			}

			return false;
		}

		#endregion

		#region Factory Methods

		/// <summary>
		/// Builds the ligature map keyed by first glyph. It returns null when the coverage has no
		/// mappings.
		/// </summary>
		internal static LigatureSubstitution Create(MaskKind flags, FeatureVariations table)
		{
			NMap<ushort, LigatureEntry[]> ligatures = new NMap<ushort, LigatureEntry[]>();

			CharacterMap coverage = table.Substitutions;
			NList<CodeMapping> mappings = coverage.Mappings;
			int mappingCount = mappings.ItemCount;
			if (mappingCount == 0)
				return null;

			//for each ligature set
			for (int i = 0; i < mappingCount; i++)
			{
				CodeMapping mapping = mappings[i];
				// The mapping's GlyphIndex selects the ligature set for the covered glyph,
				// mapping.Code.
				ClassSubRuleList ligatureSet = table.GetByIndex(mapping.GlyphIndex);
				int ligatureCount = ligatureSet.Count;
				LigatureEntry[] entries = new LigatureEntry[ligatureSet.Count];

				//for each ligature inside set
				for (int j = 0; j < ligatureCount; j++)
				{
					ClassSubRule ligature = ligatureSet.GetByIndex(j);
					// Format holds the ligature glyph, and Glyphs the following components.
					entries[j] = new LigatureEntry(ligature.Glyphs, ligature.Format);
				}

				ligatures.Add(mapping.Code, entries);
			}

			return new LigatureSubstitution(flags, coverage.GetCodeRange(), ligatures);
		}

		#endregion
	}

	internal class MultipleSubstitution : GlyphSubtable
	{
		#region Fields

		internal NMap<ushort, ushort[]> Sequences;

		#endregion

		#region Constructors

		public MultipleSubstitution(MaskKind flags, GlyphRange range, NMap<ushort, ushort[]> sequences)
			: base(flags, range)
		{
			this.Sequences = sequences;
		}

		#endregion

		#region Internal Methods

		internal override bool TryApply(GlyphSequenceCursor cursor)
		{
			ushort[] sequence;
			// Glyphs without a sequence are left unchanged.
			if (!this.Sequences.TryGet(cursor.CurrentGlyph, out sequence))
				return false;

			//replace the glyph and move the anchor past the inserted glyphs
			cursor.ReplaceWith(sequence);
			// Moving the anchor by Length - 1 makes the scan resume after the inserted glyphs; a
			// sequence of 3 moves it by 2.
			cursor.AnchorIndex += sequence.Length - 1;
			return true;
		}

		#endregion

		#region Factory Methods

		/// <summary>
		/// Maps each covered glyph to its replacement sequence, selected by coverage index. It
		/// returns null when the coverage has no mappings.
		/// </summary>
		internal static MultipleSubstitution Create(MaskKind flags, CoverageTable table)
		{
			NMap<ushort, ushort[]> sequences = new NMap<ushort, ushort[]>();

			CharacterMap coverage = table.Coverage;
			NList<CodeMapping> mappings = coverage.Mappings;
			int mappingCount = mappings.ItemCount;
			if (mappingCount == 0)
				return null;

			for (int i = 0; i < mappingCount; i++)
			{
				CodeMapping mapping = mappings[i];
				sequences.Add(mapping.Code, table.GetByIndex(mapping.GlyphIndex).Glyphs);
			}

			return new MultipleSubstitution(flags, coverage.GetCodeRange(), sequences);
		}

		#endregion
	}

	internal class AlternateSubstitution : GlyphSubtable
	{
		#region Fields

		internal NMap<ushort, ushort[]> Alternates;

		#endregion

		#region Constructors

		public AlternateSubstitution(MaskKind flags, GlyphRange range, NMap<ushort, ushort[]> alternates)
			: base(flags, range)
		{
			this.Alternates = alternates;
		}

		#endregion

		#region Internal Methods

		internal override bool TryApply(GlyphSequenceCursor cursor)
		{
			ushort[] alternates;
			if (!this.Alternates.TryGet(cursor.CurrentGlyph, out alternates))
				return false;

			//always use the first alternate
			cursor.SetCurrentGlyph(alternates[0]);
			return true;
		}

		#endregion

		#region Factory Methods

		/// <summary>
		/// Maps each covered glyph to its alternates, selected by coverage index. It returns null
		/// when the coverage has no mappings.
		/// </summary>
		internal static AlternateSubstitution Create(MaskKind flags, FeatureList table)
		{
			NMap<ushort, ushort[]> alternates = new NMap<ushort, ushort[]>();

			CharacterMap coverage = table.CoverageMap;
			NList<CodeMapping> mappings = coverage.Mappings;
			int mappingCount = mappings.ItemCount;
			if (mappingCount == 0)
				return null;

			for (int i = 0; i < mappingCount; i++)
			{
				CodeMapping mapping = mappings.Storage[i];
				alternates.Add(mapping.Code, table.GetByIndex(mapping.GlyphIndex).Glyphs);
			}

			return new AlternateSubstitution(flags, coverage.GetCodeRange(), alternates);
		}

		#endregion
	}

	internal class SingleSubstitution : GlyphSubtable
	{
		#region Fields

		internal NMap<ushort, ushort> Substitutes;

		#endregion

		#region Constructors

		public SingleSubstitution(MaskKind flags, GlyphRange range, NMap<ushort, ushort> substitutes)
			: base(flags, range)
		{
			this.Substitutes = substitutes;
		}

		#endregion

		#region Internal Methods

		internal override bool TryApply(GlyphSequenceCursor cursor)
		{
			//get the substitute glyph index
			ushort glyph;
			if (!this.Substitutes.TryGet(cursor.CurrentGlyph, out glyph))
				return false;

			// Only the glyph at the current index changes; the glyph count stays the same.
			cursor.Run.ReplaceGlyph(cursor.CurrentIndex, glyph);
			return true;
		}

		#endregion

		#region Factory Methods

		//the substitute is the original glyph plus a delta
		internal static SingleSubstitution CreateFromOffset(MaskKind flags, AnchorTable table)
		{
			NMap<ushort, ushort> substitutes = new NMap<ushort, ushort>();

			CharacterMap coverage = table.Anchor;
			NList<CodeMapping> mappings = coverage.Mappings;
			int mappingCount = mappings.ItemCount;
			if (mappingCount == 0)
				return null;

			for (int i = 0; i < mappingCount; i++)
			{
				CodeMapping mapping = mappings[i];
				try
				{
					// The sum is cast to ushort, keeping the low 16 bits; glyph 65535 with a delta
					// of 2 maps to 1.
					substitutes.Add(mapping.Code, (ushort)(mapping.Code + table.Value));
				}
				catch (Exception ex)
				{
					// A failed mapping is logged and skipped, so the other substitutes are still
					// kept.
					NTrace.WriteException("glyphToSubstituteGlyph.Add failed", ex);
				}
			}

			return new SingleSubstitution(flags, coverage.GetCodeRange(), substitutes);
		}

		//the substitutes are stored in an array indexed by coverage index
		internal static SingleSubstitution CreateFromArray(MaskKind flags, LigatureAttach table)
		{
			NMap<ushort, ushort> substitutes = new NMap<ushort, ushort>();

			CharacterMap coverage = table.Coverage;
			NList<CodeMapping> mappings = coverage.Mappings;
			int mappingCount = mappings.ItemCount;
			if (mappingCount == 0)
				return null;

			for (int i = 0; i < mappingCount; i++)
			{
				CodeMapping mapping = mappings[i];
				try
				{
					// Offsets is indexed by coverage index; an index beyond the array lands in the
					// catch and is skipped.
					substitutes.Add(mapping.Code, table.Offsets[mapping.GlyphIndex]);
				}
				catch (Exception ex)
				{
					NTrace.WriteException("glyphToSubstituteGlyph.Add failed", ex);
				}
			}

			return new SingleSubstitution(flags, coverage.GetCodeRange(), substitutes);
		}

		#endregion
	}

	internal class PassThroughSubtable : GlyphSubtable
	{
		#region Constructors

		public PassThroughSubtable(MaskKind flags, GlyphRange range)
			: base(flags, range)
		{
		}

		#endregion

		#region Internal Methods

		internal override bool TryApply(GlyphSequenceCursor cursor)
		{
			// Reports success without changing the run, so ApplyLookups tries no later subtable
			// for that glyph.
			return true;
		}

		#endregion
	}

	#endregion
}
