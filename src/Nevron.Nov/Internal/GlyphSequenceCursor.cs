/*
 * Walks one segment of a glyph run, from StartIndex to EndIndex, for shaping lookups. AnchorIndex
 * is the glyph a lookup applies to, and CurrentIndex is a peek position that the matching methods
 * move ahead or back from the anchor; Reset and MoveBack bring it back to the anchor. Skip-aware
 * stepping (NextIndex, PreviousIndex, AdvanceMatching) passes over deleted glyphs, glyphs whose
 * Flags share no bit with FeatureMask, and glyph kinds excluded by LookupFlags, while the Raw
 * variants pass over deleted glyphs only. Initialize sets up the run and segment before use, and
 * ReplaceWith edits the run and widens EndIndex.
 */
using Nevron.Nov.DataStructures;
using Nevron.Nov.TrueType;

namespace Nevron.Nov.Internal
{
	// General purpose shaping cursor like iterator
	internal sealed class GlyphSequenceCursor
	{
		// Boundaries
		internal int AnchorIndex; // Current gluph index
		internal int CurrentIndex; // Peek gluph index
		// Other
		internal int StartIndex;
		internal int EndIndex;
		/// <summary>
		/// Bit 0x02 skips glyphs with hlj 1, 0x04 those with hlj 2, and 0x08 those with hlj 3; the
		/// high byte, when nonzero, also skips hlj-3 glyphs whose glj differs from it.
		/// </summary>
		internal int LookupFlags;
		internal uint FeatureMask;

		// The gluphrun itself
		internal Nevron.Nov.TrueType.NGlyphRun Run;

		internal ToggleKind Context;

		// First position (gluph index)
		private void MoveToStart()
		{
			// The anchor starts one before StartIndex so that the first AdvanceMatching(1) lands
			// on the first eligible glyph at or after StartIndex.
			AnchorIndex = StartIndex - 1;
			CurrentIndex = AnchorIndex;
		}

		// Setup iteration
		internal void Initialize(Nevron.Nov.TrueType.NGlyphRun run, int start, int end, MaskKind lookupFlags, uint featureMask)
		{
			Run = run;

			StartIndex = start;
			EndIndex = end;

			LookupFlags = (int)lookupFlags;
			FeatureMask = featureMask;

			MoveToStart();
		}

		public GlyphSequenceCursor()
		{
		}

		internal ushort CurrentGlyph
		{
			get { return Run.Glyphs[CurrentIndex].flj; }
		}

		internal int NextNonMarkIndex
		{
			get
			{
				// Uses raw steps, so the feature mask and lookup flags are ignored here; the first
				// glyph whose hlj is not 3 wins, or -1 once past EndIndex.
				int index = CurrentIndex;
				while ((index = NextRawIndex(index)) != -1)
				{
					if (Run.Glyphs[index].hlj != 3)
						return index;
				}

				return -1;
			}
		}

		internal int PreviousNonMarkIndex
		{
			get
			{
				int index = CurrentIndex;
				while ((index = PreviousRawIndex(index)) != -1)
				{
					if (Run.Glyphs[index].hlj != 3)
						return index;
				}

				return -1;
			}
		}

		internal int PreviousAttachIndex
		{
			get
			{
				// Walks back over glyphs with hlj 3 only: with hlj values 2, 3, 3 before the
				// current glyph it returns the index of the 2, while any other value, as in 1, 3,
				// stops the walk with -1.
				int index = CurrentIndex;
				while ((index = PreviousRawIndex(index)) != -1)
				{
					if (Run.Glyphs[index].hlj == 2)
						return index;
					if (Run.Glyphs[index].hlj != 3)
						return -1;
				}

				return -1;
			}
		}

		// Set Peek gluph to first one
		public void Reset()
		{
			CurrentIndex = AnchorIndex;
		}

		/// <summary>
		/// Moves by skip-aware steps from the anchor: a positive offset calls Next that many times,
		/// a negative one calls Previous, and zero leaves the peek on the anchor. If the segment
		/// runs out, the peek goes back to the anchor and false is returned.
		/// </summary>
		public bool MoveBack(int offset)
		{
			// Reset peek index
			CurrentIndex = AnchorIndex;

			bool success = true;

			if (offset > 0)
			{
				for (; offset > 0; offset--)
				{
					if (Next() == -1)
					{
						success = false;
						break;
					}
				}
			}

			while (offset < 0)
			{
				if (Previous() == -1)
				{
					success = false;
					break;
				}
				else
					offset++;
			}

			if (!success)
				Reset();
			return success;
		}

		// Move to next gluph that can be shaped by lookup
		public bool AdvanceMatching(int count)
		{
			// Repeats the ShouldSkip tests inline while stepping the anchor itself. A count of 0
			// returns true with nothing moved. Running past EndIndex sets both indexes to -1 and
			// returns false, so the progress of earlier steps in the same call is lost.
			int index = AnchorIndex;
			var run = Run;

			int matched = 0;

			for (; matched < count; matched++)
			{
				do
				{
					index++;
					if (index > EndIndex)
					{
						AnchorIndex = -1;
						CurrentIndex = AnchorIndex;
						return false;
					}
				}
				while (((run.HasHiddenGlyphs) && (run.IsDeleted[index]))
					||
					((FeatureMask & run.Flags[index]) == 0)  // Feature mask Test
					||
					(
					(((run.Glyphs[index].hlj == 1) && ((LookupFlags & 0x02) != 0)) == true) ||
					(((run.Glyphs[index].hlj == 2) && ((LookupFlags & 0x04) != 0)) == true) ||
					(((run.Glyphs[index].hlj == 3)
						&&
						(((LookupFlags & 0x8) != 0) ||
							(((ushort)((LookupFlags & 0xff00) >> 8)) != ((ushort)0x00)
							&&
							(run.Glyphs[index].glj != (ushort)((LookupFlags & 0xff00) >> 8)))
						))) == true
					)
				);

				AnchorIndex = index;
				CurrentIndex = AnchorIndex;
			}

			return true;
		}

		public bool TryMoveToPreviousValid()
		{
			AnchorIndex = PreviousIndex(AnchorIndex);
			CurrentIndex = AnchorIndex;

			return (AnchorIndex != -1);
		}

		// Set current gluph to next
		public int Next()
		{
			CurrentIndex = NextIndex(CurrentIndex);
			return CurrentIndex;
		}

		// Set current gluph to previous
		public int Previous()
		{
			CurrentIndex = PreviousIndex(CurrentIndex);
			if (CurrentIndex == -1)
				return -1;
			return CurrentIndex;
		}

		// Set Last gluph to next non-skip
		public int AdvanceToNextRaw()
		{
			CurrentIndex = NextRawIndex(CurrentIndex);
			if (CurrentIndex == -1)
				return -1;
			return CurrentIndex;
		}

		// Set Last gluph to previous non-skip
		public int AdvanceToPreviousRaw()
		{
			CurrentIndex = PreviousRawIndex(CurrentIndex);
			if (CurrentIndex == -1)
				return -1;
			return CurrentIndex;
		}

		public void DeleteCurrent()
		{
			Run.MarkDeleted(CurrentIndex);
		}

		public void SetCurrentGlyph(ushort glyph)
		{
			Run.ReplaceGlyph(CurrentIndex, glyph);
		}

		/// <summary>
		/// An empty array changes nothing. For n glyphs, InsertGlyph is called n − 1 times and each
		/// new slot receives a CopyGlyph of the current glyph. The new ids are then written over
		/// the n slots from CurrentIndex, in the current glyph's font, taken from its glyphCache or
		/// fetched through GetGlyph on a miss.
		/// </summary>
		public void ReplaceWith(ushort[] glyphs)
		{
			int count = glyphs.Length;

			if (count == 0)
				return;

			int target;
			int step;

			NGlyphRun run;
			run = Run;

			var infos = run.Glyphs;

			// Right-to-left text reverses the order: for three glyphs at index 5, glyphs[0] goes
			// to 7, glyphs[1] to 6 and glyphs[2] to 5.
			if (Run.IsRtlAt(CurrentIndex))
			{
				step = -1;
				target = count - 1;
			}
			else
			{
				step = 1;
				target = 0;
			}

			int insertAt = CurrentIndex;
			for (int i = 1; i < count; i++)
			{
				run.InsertGlyph(insertAt);
				run.CopyGlyph(CurrentIndex, insertAt);

				insertAt++;
			}

			target += CurrentIndex;
			ScaledFont font = infos[CurrentIndex].rkj;

			for (int k = 0; k < count; k++)
			{
				ushort glyph = glyphs[k];

				var info = font.glyphCache[glyph];
				if (info == null)
					info = font.GetGlyph(glyph);

				infos[target] = info;

				target += step;
			}

			if ((count > 1) && (step == -1))
				run.IsRightToLeft = true;

			// Widening by n − 1 keeps the glyphs that followed the replaced one inside the
			// segment; a single-glyph replacement leaves EndIndex as is.
			EndIndex += glyphs.Length - 1;
		}

		// Check the feature / Forward
		public bool MatchesForward(ushort[] glyphs)
		{
			// Compares from CurrentIndex onward with skip-aware steps and leaves CurrentIndex
			// moved as a side effect. Running out of glyphs right after the last comparison still
			// succeeds, but running out earlier fails; an empty pattern matches.
			int count = glyphs.Length;
			int index = CurrentIndex;

			for (int i = 0; i < count; i++)
			{
				if (index == -1 || Run.Glyphs[index].flj != glyphs[i])
					return false;

				index = Next();
				if (index == -1)
					return (i == (count - 1));
			}

			return true;
		}

		// Check feature / Backward
		public bool MatchesBackward(ushort[] glyphs)
		{
			// Starts at the glyph before CurrentIndex and compares against the array from its end,
			// so glyphs[count − 1] must be the nearest preceding glyph: for {4, 5} the run must
			// read 4, 5, current.
			int count = glyphs.Length;

			for (int i = (count - 1); i >= 0; i--)
			{
				int index = Previous();

				if (index == -1)
					return false;

				if (Run.Glyphs[index].flj != glyphs[i])
					return false;
			}

			return true;
		}

		public bool MatchesForwardWithMap(GlyphMap map, ushort[] classes)
		{
			// Each glyph is first mapped to its class. A glyph missing from the map fails, while a
			// class that differs from the expected one fails only when map.ContainsGlyph(expected)
			// holds.
			int count = classes.Length;
			int index = CurrentIndex;

			for (int i = 0; i < count; i++)
			{
				ushort glyphClass;
				if (index == -1 || !map.TryGetGlyph(Run.Glyphs[index].flj, out glyphClass))
					return false;

				ushort expected = classes[i];

				if ((glyphClass != expected) && map.ContainsGlyph(expected))
					return false;

				index = Next();

				if (index == -1)
					return (i == (count - 1));
			}

			return true;
		}

		public bool MatchesBackwardWithMap(GlyphMap map, ushort[] classes)
		{
			int count = classes.Length;

			for (int i = (count - 1); i >= 0; i--)
			{
				int index = Previous();

				if (index == -1)
					return false;

				ushort glyphClass;
				if (!map.TryGetGlyph(Run.Glyphs[index].flj, out glyphClass))
					return false;

				ushort expected = classes[i];

				if ((glyphClass != expected) && map.ContainsGlyph(expected))
					return false;
			}

			return true;
		}

		public bool MatchesForwardSets(NMap<ushort, ushort>[] sets)
		{
			int count = sets.Length;

			int index = CurrentIndex;

			// With no current glyph, only an empty set list matches.
			if (index == -1)
				return (count == 0) ? true : false;

			for (int i = 0; i < count; i++)
			{
				if (!sets[i].Contains(Run.Glyphs[index].flj))
					return false;

				index = Next();

				if (index == -1)
				{
					if (i == (count - 1))
						return true;
					else
						return false;
				}
			}

			return true;
		}

		public bool MatchesBackwardSets(NMap<ushort, ushort>[] sets)
		{
			int count = sets.Length;

			for (int i = (count - 1); i >= 0; i--)
			{
				int index = Previous();

				if (index == -1)
					return false;

				if (!sets[i].Contains(Run.Glyphs[index].flj))
					return false;
			}

			return true;
		}

		private int NextIndex(int index)
		{
			do
			{
				index++;
				if (index > EndIndex)
					return -1;
			} while (ShouldSkip(index));

			return index;
		}

		private int PreviousIndex(int index)
		{
			do
			{
				index--;
				if (index < StartIndex)
					return -1;
			} while (ShouldSkip(index));

			return index;
		}

		/// <summary>
		/// Shared by NextIndex and PreviousIndex; AdvanceMatching repeats the same tests inline, so
		/// both must change together.
		/// </summary>
		private bool ShouldSkip(int index)
		{
			var run = Run;

			if ((run.HasHiddenGlyphs) && (run.IsDeleted[index]))
				return true;

			// Feature not applied
			if ((FeatureMask & run.Flags[index]) == 0)
				return true;

			// Lookup flag
			switch (run.Glyphs[index].hlj)
			{
				case 1: // Base
					if ((LookupFlags & 0x02) != 0)
						return true;
					break;
				case 2:	// Ligature
					if ((LookupFlags & 0x04) != 0)
						return true;
					break;
				case 3:	// Mark
					if ((LookupFlags & 0x08) != 0)
						return true;

					// Mark Attach Type
					ushort attachType = (ushort)((LookupFlags & 0xff00) >> 8);

					if ((attachType != 0) && (run.Glyphs[index].glj != attachType))
						return true;
					break;

				default:
					break;
			}

			return false;
		}

		private int NextRawIndex(int index)
		{
			if (Run.HasHiddenGlyphs)
			{
				do
				{
					index++;
					if (index > EndIndex)
						return -1;
				} while (Run.IsDeleted[index]);

				return index;
			}
			else
			{
				index++;
				if (index > EndIndex)
					return -1;

				return index;
			}
		}

		private int PreviousRawIndex(int index)
		{
			if (Run.HasHiddenGlyphs)
			{
				do
				{
					index--;
					if (index < StartIndex)
						return -1;
				} while (Run.IsDeleted[index]);

				return index;
			}
			else
			{
				index--;
				if (index < StartIndex)
					return -1;

				return index;
			}
		}
	}
}
