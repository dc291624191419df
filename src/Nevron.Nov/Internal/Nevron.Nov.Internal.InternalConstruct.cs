/*
 * Tables and helpers for breaking a character range into syllables. IndicPropertyTable gives each
 * character a property word. SyllableSegmenter runs a state machine over the low 16 bits of those
 * words to find where each syllable ends. It then writes each syllable into a SyllableBuffer,
 * adding a dotted-circle entry or a split marker where higher property bits ask for one and
 * choosing flags from the position bits. MaskedShaperBase sets the top byte of the run's flags
 * before shaping.
 */
using System;
using Nevron.Nov.TrueType;

namespace Nevron.Nov.Internal
{	
	internal struct IndexSpan
	{
		internal int Start;

		internal int End;

		/// <summary>
		/// Stores both indexes as given, with no check on their order.
		/// </summary>
		public IndexSpan(int start, int end)
		{
			this.Start = start;
			this.End = end;
		}
	}
	internal class IndicPropertyTable
	{
		internal static uint GetCategory(char character)
		{
			// Characters outside RangeStart..RangeEnd get property 0; as the first char of a
			// syllable, such a char forms a syllable of one character.
			if (character < IndicPropertyTable.RangeStart || character > IndicPropertyTable.RangeEnd)
			{
				return 0u;
			}
			return IndicPropertyTable.Properties[character - IndicPropertyTable.RangeStart];
		}

		internal static uint DottedCircle = 9676u;

		internal static uint SplitMarker = 3903u;

		/// <summary>
		/// The Properties table has 256 entries, one for each char from RangeStart to RangeEnd
		/// inclusive.
		/// </summary>
		internal static char RangeStart = 'ༀ';

		internal static char RangeEnd = '\u0fff';

		private static uint Category0 = 0u;

		private static uint Category1 = 1u;

		/// <summary>
		/// The low 16 bits of each value select a StateTable column, so they must stay below 17;
		/// SegmentSyllables tests the higher bits.
		/// </summary>
		private static uint Category2 = 67371010u;

		private static uint Category3 = 67239939u;

		private static uint Category4 = 67371012u;

		private static uint Category5 = 67371013u;

		private static uint Category6 = 67371014u;

		private static uint Category7 = 67371015u;

		private static uint Category8 = 67239944u;

		private static uint Category9 = 67239945u;

		private static uint Category10 = 67239946u;

		private static uint Category11 = 67174411u;

		private static uint Category12 = 67239948u;

		private static uint Category13 = 67371021u;

		private static uint Category14 = 16777230u;

		private static uint Category15 = 101187599u;

		private static uint Category16 = 67174416u;

		private static uint[] Properties = new uint[]
		{
			Category0, Category1, Category0, Category0, Category1, Category1, Category0, Category0, Category0, Category0, Category0, Category0, Category0, Category0, Category0, Category0,
			Category0, Category0, Category0, Category0, Category0, Category0, Category0, Category0, Category16, Category16, Category0, Category0, Category0, Category0, Category0, Category0,
			Category14, Category14, Category14, Category14, Category14, Category14, Category14, Category14, Category14, Category14, Category0, Category0, Category0, Category0, Category0, Category0,
			Category0, Category0, Category0, Category0, Category0, Category13, Category0, Category13, Category0, Category3, Category0, Category0, Category0, Category0, Category16, Category15,
			Category1, Category1, Category1, Category1, Category1, Category1, Category1, Category1, Category0, Category1, Category1, Category1, Category1, Category1, Category1, Category1,
			Category1, Category1, Category1, Category1, Category1, Category1, Category1, Category1, Category1, Category1, Category1, Category1, Category1, Category1, Category1, Category1,
			Category1, Category1, Category1, Category1, Category1, Category1, Category1, Category1, Category1, Category1, Category1, Category0, Category0, Category0, Category0, Category0,
			Category0, Category4, Category8, Category5, Category7, Category7, Category5, Category5, Category5, Category5, Category8, Category8, Category8, Category8, Category9, Category11,
			Category8, Category5, Category10, Category10, Category6, Category0, Category12, Category12, Category1, Category1, Category1, Category1, Category0, Category0, Category0, Category0,
			Category2, Category2, Category2, Category2, Category2, Category2, Category2, Category2, Category0, Category2, Category2, Category2, Category2, Category2, Category2, Category2,
			Category2, Category2, Category2, Category2, Category2, Category2, Category2, Category2, Category2, Category2, Category2, Category2, Category2, Category2, Category2, Category2,
			Category2, Category2, Category2, Category2, Category2, Category2, Category2, Category2, Category2, Category2, Category2, Category2, Category2, Category0, Category2, Category2,
			Category0, Category0, Category0, Category0, Category0, Category0, Category13, Category0, Category0, Category0, Category0, Category0, Category0, Category0, Category0, Category0,
			Category0, Category0, Category0, Category0, Category0, Category0, Category0, Category0, Category0, Category0, Category0, Category0, Category0, Category0, Category0, Category0,
			Category0, Category0, Category0, Category0, Category0, Category0, Category0, Category0, Category0, Category0, Category0, Category0, Category0, Category0, Category0, Category0,
			Category0, Category0, Category0, Category0, Category0, Category0, Category0, Category0, Category0, Category0, Category0, Category0, Category0, Category0, Category0, Category0
		};
	}
	internal class SyllableSegmenter
	{
		/// <summary>
		/// Returns the index just past the last accepted character, or end. Row 0 of StateTable has
		/// no negative entry, so when start &lt; end the result is greater than start, which keeps
		/// SegmentSyllables advancing.
		/// </summary>
		internal static int FindSyllableEnd(char[] text, int start, int end)
		{
			int i = start;
			short state = 0;
			while (i < end)
			{
				uint category = IndicPropertyTable.GetCategory(text[i]) & 65535u;
				state = SyllableSegmenter.StateTable[(int)state][(int)category];
				if (state < 0)
				{
					break;
				}
				i++;
			}
			return i;
		}

		internal static SyllableBuffer SegmentSyllables(char[] text, int length, int capacity)
		{
			// Entries are appended in input order; capacity must also allow one dotted-circle
			// entry per syllable.
			SyllableBuffer buffer = new SyllableBuffer(capacity);
			int start = 0;
			while (start < length)
			{
				int end = SyllableSegmenter.FindSyllableEnd(text, start, length);
				buffer.BeginSyllable();
				// Bit 26 on a syllable's first character inserts a DottedCircle entry ahead of it,
				// at the same cluster.
				if ((IndicPropertyTable.GetCategory(text[start]) & 67108864u) != 0u)
				{
					buffer.AppendEntry((char)IndicPropertyTable.DottedCircle, start, 3439067136u);
				}
                for (int i = start; i < end; i++)
				{
					uint properties = IndicPropertyTable.GetCategory(text[i]);
					// A char with bit 24, followed inside the syllable by one with bit 25, becomes
					// two entries: SplitMarker at cluster i, then a second entry at cluster i+1.
					// The extra i++ skips the following char.
					if ((16777216u & properties) != 0u && i + 1 < end && (IndicPropertyTable.GetCategory(text[i + 1]) & 33554432u) != 0u)
					{
                        buffer.AppendEntry((char)IndicPropertyTable.SplitMarker, i, 2294546432u);
                        buffer.AppendEntry(text[i], i + 1, 2294546432u);
						i++;
					}
					else
					{
						// Bits 16–19 pick one of four flag words; any position value not matched
						// below gets the default word.
						uint position = properties & 983040u;
                        if (position != 131072u)
                        {
                            if (position != 65536u)
                            {
                                if (position != 262144u)
                                {
                                    buffer.AppendEntry(text[i], i, 3439067136u);
                                }
                                else
                                {
                                    buffer.AppendEntry(text[i], i, 1156317184u);
                                }
                            }
                            else
                            {
                                buffer.AppendEntry(text[i], i, 3722706944u);
                            }
                        }
                        else
                        {
                            buffer.AppendEntry(text[i], i, 584843264u);
                        }
					}
				}
				start = end;
			}
			return buffer;
		}

		/// <summary>
		/// Rows are states and columns are the 17 categories; -1 rejects the character. Example:
		/// category 2 from state 0 goes to 4, and further category 2 chars stay in 4. A category 0
		/// char moves to state 1, whose row rejects everything.
		/// </summary>
		private static short[][] StateTable = new short[][]
		{
			new short[] { 1, 2, 4, 3, 8, 7, 9, 10, 14, 13, 17, 18, 19, 19, 20, 21, 21 },
			new short[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 },
			new short[] { -1, -1, 4, 3, 8, 7, 9, 10, 14, 13, 17, 18, 19, 19, -1, -1, -1 },
			new short[] { -1, -1, 5, -1, 8, 7, -1, 10, 14, 13, 17, 18, 19, 19, -1, -1, -1 },
			new short[] { -1, -1, 4, 6, 8, 7, 9, 10, 14, 13, 17, 18, 19, 19, -1, -1, -1 },
			new short[] { -1, -1, 5, -1, 8, 7, -1, 10, 14, 13, 17, 18, 19, 19, -1, -1, -1 },
			new short[] { -1, -1, -1, -1, 8, 7, -1, 10, 14, 13, 17, 18, 19, 19, -1, -1, -1 },
			new short[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, 19, 19, -1, -1, -1 },
			new short[] { -1, -1, -1, -1, -1, -1, -1, 10, 14, 13, 17, 18, 19, 19, -1, -1, -1 },
			new short[] { -1, -1, -1, -1, -1, -1, -1, -1, 14, 13, 17, -1, 19, 19, -1, -1, -1 },
			new short[] { -1, -1, -1, -1, -1, -1, -1, 11, 14, 13, 17, 18, 19, 19, -1, -1, -1 },
			new short[] { -1, -1, -1, -1, -1, -1, -1, 12, 14, 13, 17, 18, 19, 19, -1, -1, -1 },
			new short[] { -1, -1, -1, -1, -1, -1, -1, -1, 14, 13, 17, 18, 19, 19, -1, -1, -1 },
			new short[] { -1, -1, -1, -1, -1, -1, -1, -1, 14, 17, 17, 18, 19, 19, -1, -1, -1 },
			new short[] { -1, -1, -1, -1, -1, -1, -1, -1, 15, 17, 17, 18, 19, 19, -1, -1, -1 },
			new short[] { -1, -1, -1, -1, -1, -1, -1, -1, 16, 17, 17, 18, 19, 19, -1, -1, -1 },
			new short[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, 17, 17, 18, 19, 19, -1, -1, -1 },
			new short[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, 18, 19, 19, -1, -1, -1 },
			new short[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, 19, 19, -1, -1, -1 },
			new short[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 },
			new short[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, 21, 21 },
			new short[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 }
		};
	}
	internal class SyllableBuffer : GlyphBuffer2
	{
		private int syllableCount;

		public SyllableBuffer(int capacity)
			: base(capacity)
		{
		}

		internal void BeginSyllable()
		{
			this.syllableCount++;
		}

		internal void AppendEntry(char character, int cluster, uint flags)
		{
			// No bounds check: appending more entries than capacity throws
			// IndexOutOfRangeException.
			this.Chars[this.Filled] = character;
			this.Clusters[this.Filled] = cluster;
			this.Flags[this.Filled] = flags;
			this.Filled++;
		}
	}
	internal abstract class MaskedShaperBase : FeatureShaper
	{
		internal override void OnBeforeShape(ScaledFont font, ScriptCode script, NGlyphRun run, int start, int end)
		{
			// Sets bits 24–31 on each flag from start to end inclusive and keeps the other bits;
			// end must be a valid index in run.Flags.
			uint mask = 4278190080u;
			uint[] flags = run.Flags;
			for (int i = start; i <= end; i++)
			{
				flags[i] |= mask;
			}
		}
	}

}
