using System;
using Nevron.Nov.TrueType;

namespace Nevron.Nov.Internal
{    
	/// <summary>
	/// One cell of HangulShaper's table: the state to move to, where a negative value ends the
	/// syllable, and bits choosing which parts to write.
	/// </summary>
	internal struct StateTransition
	{
		internal int NextState;

		internal AccessFlags ActionFlags;

		public StateTransition(int nextState, AccessFlags actionFlags)
		{
			this.NextState = nextState;
			this.ActionFlags = actionFlags;
		}
	}

	internal class HangulShaper : MaskedShaperBase
	{
		/// <summary>
		/// Rows are states 0 to 4; columns are the six RankLevel kinds from Classify: leading,
		/// vowel, trailing, two-part syllable, three-part syllable and other. Row 0 has no negative
		/// next state, so every syllable consumes at least one character. Example: leading, vowel,
		/// trailing goes 0→1→2→3, and a following leading char hits -1 in row 3 and starts a new
		/// syllable. Other chars go 0→4 and stay in state 4 while more of them follow.
		/// </summary>
		private static StateTransition[][] Transitions = new StateTransition[][]
		{
			new StateTransition[]
			{
				new StateTransition(1, AccessFlags.Value0),
				new StateTransition(2, AccessFlags.Value8),
				new StateTransition(3, AccessFlags.Value9),
				new StateTransition(2, AccessFlags.Value8),
				new StateTransition(3, AccessFlags.Value9),
				new StateTransition(4, AccessFlags.Value2)
			},
			new StateTransition[]
			{
				new StateTransition(1, AccessFlags.Value0),
				new StateTransition(2, AccessFlags.Value1),
				new StateTransition(3, AccessFlags.Value7),
				new StateTransition(2, AccessFlags.Value8),
				new StateTransition(3, AccessFlags.Value9),
				new StateTransition(-1, AccessFlags.Value1)
			},
			new StateTransition[]
			{
				new StateTransition(-1, AccessFlags.Value3),
				new StateTransition(2, AccessFlags.Value1),
				new StateTransition(3, AccessFlags.Value2),
				new StateTransition(-1, AccessFlags.Value3),
				new StateTransition(-1, AccessFlags.Value3),
				new StateTransition(-1, AccessFlags.Value3)
			},
			new StateTransition[]
			{
				new StateTransition(-1, AccessFlags.Value3),
				new StateTransition(-1, AccessFlags.Value3),
				new StateTransition(3, AccessFlags.Value2),
				new StateTransition(-1, AccessFlags.Value3),
				new StateTransition(-1, AccessFlags.Value3),
				new StateTransition(-1, AccessFlags.Value3)
			},
			new StateTransition[]
			{
				new StateTransition(-1, AccessFlags.Value3),
				new StateTransition(-1, AccessFlags.Value3),
				new StateTransition(-1, AccessFlags.Value3),
				new StateTransition(-1, AccessFlags.Value3),
				new StateTransition(-1, AccessFlags.Value3),
				new StateTransition(4, AccessFlags.Value2)
			}
		};

		internal override TagTable CreateDefaultFeatures()
		{
			// Each entry pairs a tag value with a single mask bit, from bit 31 down to bit 28;
			// AppendChars writes per-glyph flags in these same top bits.
			TagEntry[] tags = new TagEntry[]
			{
				new TagEntry(1667460464u, 2147483648u),
				new TagEntry(1818914159u, 1073741824u),
				new TagEntry(1986686319u, 536870912u),
				new TagEntry(1953131887u, 268435456u)
			};
			return new TagTable(true, tags);
		}

		internal override TagTable CreateAlternateFeatures()
		{
			TagEntry[] tags = new TagEntry[]
			{
				new TagEntry(1667460464u, 2147483648u),
				new TagEntry(1818914159u, 1073741824u),
				new TagEntry(1986686319u, 536870912u),
				new TagEntry(1953131887u, 268435456u)
			};
			return new TagTable(true, tags);
		}

        /// <summary>
        /// Builds entries in local arrays first, because a finished syllable may be rewritten, and
        /// then copies them into the run. Capacity is three entries per input char because one
        /// character writes at most three parts.
        /// </summary>
        internal override void AppendChars(NGlyphRun run, CharClass charClass, char[] text, int start, int end)
        {
            int count = 0;
            int last = end;
            int i = start;
            int length = end - start + 1;
            HangulSyllableTypeTable table = HangulSyllableTypeTable.Instance;
            run.IsRightToLeft = true;
            int capacity = length * 3;
            char[] chars = new char[capacity];
            uint[] flags = new uint[capacity];
            int[] clusters = new int[capacity];
            while (i <= last)
            {
                // Each pass of the outer loop scans one syllable starting from state 0.
                int state = 0;
                int syllableStart = i;
                int outputStart = count;
                for (; i <= last; i++)
                {
                    ushort leading = 0;
                    ushort vowel = 0;
                    ushort trailing = 0;
                    // For a precomposed syllable, Classify fills the parts from its decomposition;
                    // for an unclassified char, trailing holds the char itself.
                    RankLevel kind = HangulShaper.Classify(text[i], ref leading, ref vowel, ref trailing);
                    StateTransition transition = HangulShaper.Transitions[state][(int)kind];
                    if (kind != RankLevel.Value5)
                    {
                        // Leading entries get the top two flag bits; vowel and trailing entries
                        // get the top four.
                        if ((transition.ActionFlags & AccessFlags.Value0) != 0)
                        {
                            chars[count] = (char)leading;
                            clusters[count] = i;
                            flags[count++] = 3221225472u;
                        }
                        if ((transition.ActionFlags & AccessFlags.Value1) != 0)
                        {
                            chars[count] = (char)vowel;
                            clusters[count] = i;
                            flags[count++] = 4026531840u;
                        }
                        if ((transition.ActionFlags & AccessFlags.Value2) != 0)
                        {
                            chars[count] = (char)trailing;
                            clusters[count] = i;
                            flags[count++] = 4026531840u;
                        }
                    }
                    else if ((transition.ActionFlags & AccessFlags.Value2) != 0)
                    {
                        // A char of kind other is passed through unchanged, with zero flags, when
                        // the action has the Value2 bit.
                        chars[count] = (char)trailing;
                        clusters[count] = i;
                        flags[count++] = 0u;
                    }
                    state = transition.NextState;
                    // The break comes before i++, so the rejecting character stays at i and starts
                    // the next syllable instead of being skipped.
                    if (state < 0)
                    {
                        break;
                    }
                }
                int consumed = i - syllableStart;
                int produced = count - outputStart;
                if (consumed >= 1 && consumed <= 3 && (produced == 2 || produced == 3))
                {
                    ushort composed = 0;
                    ushort leadingPart = chars[outputStart];
                    ushort vowelPart = chars[outputStart + 1];
                    ushort trailingPart = (produced != 3) ? (ushort)4519 : chars[outputStart + 2];
                    // Comparing with produced rejects a three-part syllable whose trailing part is
                    // out of range, since ComposeSyllable then reports 2.
                    if (HangulShaper.ComposeSyllable(leadingPart, vowelPart, trailingPart, ref composed) == produced)
                    {
                        count = outputStart;
                        chars[count] = (char)composed;
                        clusters[count] = syllableStart;
                        flags[count++] = 0u;
                        for (int j = syllableStart + 1; j < i; j++)
                        {
                            chars[count] = '\uFFFF';
                            clusters[count] = j;
                            flags[count++] = 0u;
                        }
                    }
                }
            }
            int required = run.GlyphCount + count;
            if (run.Capacity < required)
            {
                run.Grow(required);
            }
            i = 0;
            while (i < count)
            {
                int cluster = clusters[i];
                run.Characters[run.GlyphCount] = chars[i];
                run.CharIndices[run.GlyphCount] = cluster;
                run.CharClasses[run.GlyphCount] = charClass;
                if (chars[i] == 65535)
                {
                    run.MarkDeleted(run.GlyphCount);
                }
                run.Flags[run.GlyphCount] = flags[i];
                run.GlyphCount++;
                i++;
            }
        }

		/// <summary>
		/// Returns 0 when the leading or vowel offset falls outside 0–18 or 0–20, and 2 when the
		/// trailing offset is 0 or at least 28 (trailing is dropped); otherwise it returns 3.
		/// Example: 4352, 4449, 4519 gives offsets 0, 0, 0, so the result is 2 and the syllable is
		/// 44032.
		/// </summary>
		private static int ComposeSyllable(ushort leading, ushort vowel, ushort trailing, ref ushort syllable)
		{
			int leadingIndex = leading - 4352;
			int vowelIndex = vowel - 4449;
			int trailingIndex = trailing - 4519;
			int result = 3;
			if (leadingIndex < 0 || leadingIndex >= 19 || vowelIndex < 0 || vowelIndex >= 21)
			{
				result = 0;
			}
			else
			{
				if (trailingIndex <= 0 || trailingIndex >= 28)
				{
					trailingIndex = 0;
					result = 2;
				}
				syllable = (ushort)((leadingIndex * 21 + vowelIndex) * 28 + trailingIndex + 44032);
			}
			return result;
		}

		/// <summary>
		/// Inverse of ComposeSyllable for the 11172 = 19*21*28 codes from 44032; each block of 588
		/// = 21*28 codes shares one leading part. Example: 44033 has offset 1, giving 4352, 4449,
		/// 4520 and result 3. Outside the range it returns 0 and leaves the refs as they were.
		/// </summary>
		private static int DecomposeSyllable(ushort syllable, ref ushort leading, ref ushort vowel, ref ushort trailing)
		{
			int index = syllable - 44032;
			int result;
			if (index < 0 || index >= 11172)
			{
				result = 0;
			}
			else
			{
				leading = (ushort)(4352 + index / 588);
				vowel = (ushort)(4449 + index % 588 / 28);
				trailing = (ushort)(4519 + index % 28);
				if (trailing == 4519)
				{
					result = 2;
				}
				else
				{
					result = 3;
				}
			}
			return result;
		}

		/// <summary>
		/// Defaults are written first, so the refs are always defined. Leading covers 4352–4441,
		/// vowel 4449–4514 and trailing 4520–4601; after these, two- or three-part precomposed
		/// syllables are checked. Anything else becomes Value5, with trailing set to the character.
		/// </summary>
		private static RankLevel Classify(ushort character, ref ushort leading, ref ushort vowel, ref ushort trailing)
		{
			leading = 4447;
			vowel = 4448;
			trailing = 4519;
			RankLevel result;
			if (character >= 4352 && character <= 4441)
			{
				leading = character;
				result = RankLevel.Value0;
			}
			else
			{
				if (character >= 4449 && character <= 4514)
				{
					vowel = character;
					result = RankLevel.Value1;
				}
				else
				{
					if (character > 4519 && character <= 4601)
					{
						trailing = character;
						result = RankLevel.Value2;
					}
					else
					{
						int parts = HangulShaper.DecomposeSyllable(character, ref leading, ref vowel, ref trailing);
						if (parts == 2)
						{
							result = RankLevel.Value3;
						}
						else
						{
							if (parts == 3)
							{
								result = RankLevel.Value4;
							}
							else
							{
								trailing = character;
								result = RankLevel.Value5;
							}
						}
					}
				}
			}
			return result;
		}
	}
	internal class SimpleScriptShaper : MaskedShaperBase
	{
		internal override TagTable CreateDefaultFeatures()
		{
			TagEntry[] tags = new TagEntry[]
			{
				new TagEntry(1819239276u, 2147483648u),
				new TagEntry(1936552044u, 1073741824u),
				new TagEntry(1953653092u, 536870912u)
			};
			// Three tags on mask bits 31 to 29 with false passed to TagTable; the alternate table
			// below is empty.
			return new TagTable(false, tags);
		}

		internal override TagTable CreateAlternateFeatures()
		{
			TagEntry[] tags = new TagEntry[0];
			return new TagTable(false, tags);
		}
	}
	internal class IndicShaper : FeatureShaper
	{
		internal override TagTable CreateDefaultFeatures()
		{
			TagEntry[] tags = new TagEntry[]
			{
				new TagEntry(1819239276u, 2147483648u),
				new TagEntry(1919969382u, 1073741824u),
				new TagEntry(1651275622u, 536870912u),
				new TagEntry(1751215206u, 268435456u),
				new TagEntry(1886614630u, 134217728u),
				new TagEntry(1853188980u, 67108864u),
				new TagEntry(1634429038u, 33554432u),
				new TagEntry(1986098293u, 16777216u),
				new TagEntry(1886545267u, 8388608u),
				new TagEntry(1651275635u, 4194304u),
				new TagEntry(1633842803u, 2097152u),
				new TagEntry(1886614643u, 1048576u),
				new TagEntry(1751215214u, 524288u),
				new TagEntry(1651275629u, 262144u),
				new TagEntry(1633842797u, 131072u),
				new TagEntry(1684632436u, 65536u),
				new TagEntry(1768843636u, 32768u)
			};
			return new TagTable(true, tags);
		}

		internal override TagTable CreateAlternateFeatures()
		{
			TagEntry[] tags = new TagEntry[]
			{
				new TagEntry(1819239276u, 2147483648u),
				new TagEntry(1919969382u, 1073741824u),
				new TagEntry(1651275622u, 536870912u),
				new TagEntry(1751215206u, 268435456u),
				new TagEntry(1886614630u, 134217728u),
				new TagEntry(1853188980u, 67108864u),
				new TagEntry(1634429038u, 33554432u),
				new TagEntry(1986098293u, 16777216u),
				new TagEntry(1886545267u, 8388608u),
				new TagEntry(1651275635u, 4194304u),
				new TagEntry(1633842803u, 2097152u),
				new TagEntry(1886614643u, 1048576u),
				new TagEntry(1751215214u, 524288u),
				new TagEntry(1651275629u, 262144u),
				new TagEntry(1633842797u, 131072u),
				new TagEntry(1684632436u, 65536u),
				new TagEntry(1768843636u, 32768u)
			};
			return new TagTable(true, tags);
		}

		/// <summary>
		/// This empty override means that, unlike the MaskedShaperBase shapers, no top-byte mask is
		/// ORed into the run's flags before shaping.
		/// </summary>
		internal override void OnBeforeShape(ScaledFont font, ScriptCode script, NGlyphRun run, int start, int end)
		{
		}

		internal override void OnAfterShape(ScaledFont font, ScriptCode script, NGlyphRun run, int start, int end)
		{
			// Applies the spans held by the run, up to end, after shaping.
			run.ApplySpans(end);
		}

		internal override void AppendChars(NGlyphRun run, CharClass charClass, char[] text, int start, int end)
		{
			int length = end - start + 1;
			run.IsRightToLeft = true;
			// Capacity per input char comes from ncf for the script, and only the selected range
			// is copied, so the builder sees indexes from 0 while start travels with the run.
			int capacity = length * ClusterSet.ncf((ScriptCode)charClass);
			char[] chars = new char[length];
			Array.Copy(text, start, chars, 0, length);
			run.IsRightToLeft = true;
			try
			{
				GlyphBuffer buffer = pif.qif(chars, length, (ScriptCode)charClass, capacity, run, start);
                buffer.AppendTo(run, start, (ScriptCode)charClass);
			}
			catch (Exception ex)
			{
				// An exception from building or appending is written to the trace and not
				// rethrown, so AppendChars returns normally.
				NTrace.WriteException("Indic reordering failed", ex);
			}
		}
	}
	internal class ClusterShaper : MaskedShaperBase
	{
		/// <summary>
		/// Created on the first read of Instance and reused after that.
		/// </summary>
		private static ClusterShaper instance;

		internal override TagTable CreateDefaultFeatures()
		{
			TagEntry[] tags = new TagEntry[]
			{
				new TagEntry(1886545254u, 2147483648u),
				new TagEntry(1651275622u, 1073741824u),
				new TagEntry(1633842790u, 536870912u),
				new TagEntry(1886614630u, 268435456u),
				new TagEntry(1886545267u, 134217728u),
				new TagEntry(1651275635u, 67108864u),
				new TagEntry(1633842803u, 33554432u),
				new TagEntry(1886614643u, 16777216u),
				new TagEntry(1668049255u, 8388608u)
			};
			return new TagTable(true, tags);
		}

		internal override TagTable CreateAlternateFeatures()
		{
			TagEntry[] tags = new TagEntry[]
			{
				new TagEntry(1684632436u, 4194304u),
				new TagEntry(1651275629u, 2097152u),
				new TagEntry(1633842797u, 1048576u),
				new TagEntry(1835756907u, 524288u)
			};
			return new TagTable(true, tags);
		}

		/// <summary>
		/// This empty override skips MaskedShaperBase's top-byte masking for this shaper.
		/// </summary>
		internal override void OnBeforeShape(ScaledFont font, ScriptCode script, NGlyphRun run, int start, int end)
		{
		}

		internal override void AppendChars(NGlyphRun run, CharClass charClass, char[] text, int start, int end)
		{
			int length = end - start + 1;
			int capacity = length * 3;
			char[] chars = new char[length];
			run.IsRightToLeft = true;
			Array.Copy(text, start, chars, 0, length);
			// Same copy-and-delegate pattern as IndicShaper, with three entries of room per char
			// and hxe.mxe building the buffer; no exception is caught here.
			PassGlyphBuffer buffer = hxe.mxe(chars, length, capacity);
            buffer.AppendTo(run, start, (ScriptCode)charClass);
		}

		internal static ClusterShaper Instance
		{
			get
			{
				if (ClusterShaper.instance == null)
				{
					ClusterShaper.instance = new ClusterShaper();
				}
				return ClusterShaper.instance;
			}
		}
	}
	internal class SyllableShaper : MaskedShaperBase
	{
		internal override TagTable CreateDefaultFeatures()
		{
			// Same tags and masks as ClusterShaper, plus one leading entry on mask bit 18.
			TagEntry[] tags = new TagEntry[]
			{
				new TagEntry(1667460464u, 262144u),
				new TagEntry(1886545254u, 2147483648u),
				new TagEntry(1651275622u, 1073741824u),
				new TagEntry(1633842790u, 536870912u),
				new TagEntry(1886614630u, 268435456u),
				new TagEntry(1886545267u, 134217728u),
				new TagEntry(1651275635u, 67108864u),
				new TagEntry(1633842803u, 33554432u),
				new TagEntry(1886614643u, 16777216u),
				new TagEntry(1668049255u, 8388608u)
			};
			return new TagTable(true, tags);
		}

		internal override TagTable CreateAlternateFeatures()
		{
			TagEntry[] tags = new TagEntry[]
			{
				new TagEntry(1684632436u, 4194304u),
				new TagEntry(1651275629u, 2097152u),
				new TagEntry(1633842797u, 1048576u),
				new TagEntry(1835756907u, 524288u)
			};
			return new TagTable(true, tags);
		}

		internal override void OnBeforeShape(ScaledFont font, ScriptCode script, NGlyphRun run, int start, int end)
		{
		}

		internal override void AppendChars(NGlyphRun run, CharClass charClass, char[] text, int start, int end)
		{
			int length = end - start + 1;
			// Three per char covers SegmentSyllables' worst case: at most one dotted circle per
			// syllable plus one entry per char, which is at most two entries per char.
			int capacity = length * 3;
			char[] chars = new char[length];
			run.IsRightToLeft = true;
			Array.Copy(text, start, chars, 0, length);
			SyllableBuffer buffer = SyllableSegmenter.SegmentSyllables(chars, length, capacity);
            buffer.AppendTo(run, start, (ScriptCode)charClass);
		}
	}
}
