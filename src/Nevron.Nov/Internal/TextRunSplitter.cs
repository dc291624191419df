/*
 * Splits a character array into segments by marking, for each character, whether a segment starts
 * there. ComputeSegmentMask classifies each character with ClusterBreakClassifier and runs an
 * ordered chain of rules on the previous and current classes, with one character of look-ahead or
 * look-behind for some rules. GetSegmentRanges turns the mask into inclusive index ranges, and
 * SplitIntoSegments turns it into copied character arrays. A run of Value14 characters after the
 * first character is never a segment start, so it stays with the text before it.
 */
namespace Nevron.Nov.Internal
{
	internal class TextRunSplitter
	{
		/// <summary>
		/// Returns null for empty input. Ranges are inclusive, and a segment of a single character
		/// gets no range. For example, the mask [T, F, T, T, F] gives (0, 1) and (3, 4), while the
		/// one-character segment at index 2 is skipped.
		/// </summary>
		internal static Nevron.Nov.DataStructures.NList<Nevron.Nov.Graphics.NRangeI> GetSegmentRanges (char[] chars)
		{
			bool[] possibleLineBreaks = ComputeSegmentMask (chars);
			if (possibleLineBreaks == null)
			{
				return null;
			}

			Nevron.Nov.DataStructures.NList<Nevron.Nov.Graphics.NRangeI> elementRanges = new Nevron.Nov.DataStructures.NList<Nevron.Nov.Graphics.NRangeI> ();
			int elementBegin = 0;
			int indexPlus1;
			int count = possibleLineBreaks.Length;
			for (indexPlus1 = 1; indexPlus1 < count; ++indexPlus1)
			{
				if (possibleLineBreaks[indexPlus1])
				{
					if (indexPlus1 > elementBegin + 1)
					{
						elementRanges.Add (new Nevron.Nov.Graphics.NRangeI (elementBegin, indexPlus1 - 1));
					}
					elementBegin = indexPlus1;
				}
			}

			// The loop leaves indexPlus1 equal to count, so it is stepped back to the last index
			// before the final segment is closed.
			indexPlus1--;
			if (indexPlus1 > elementBegin)
			{
				elementRanges.Add (new Nevron.Nov.Graphics.NRangeI (elementBegin, indexPlus1));
			}

			return elementRanges;
		}

		/// <summary>
		/// Unlike GetSegmentRanges, this keeps one-character segments. Every character is copied
		/// into exactly one segment, in order. The true flag at index 0 does not flush anything,
		/// because the current element is still empty.
		/// </summary>
		internal static Nevron.Nov.DataStructures.NList<char[]> SplitIntoSegments (char[] chars)
		{
			bool[] possibleLineBreaks = ComputeSegmentMask (chars);
			if (possibleLineBreaks == null)
			{
				return null;
			}

			Nevron.Nov.DataStructures.NList<char[]> elements = new Nevron.Nov.DataStructures.NList<char[]> ();
			Nevron.Nov.DataStructures.NList<char> currentElement = new Nevron.Nov.DataStructures.NList<char> ();
			int count = possibleLineBreaks.Length;
			for (int i = 0; i < count; ++i)
			{
				if (possibleLineBreaks[i] && currentElement.ItemCount > 0)
				{
					elements.Add (currentElement.ToArray ());
					currentElement.Clear ();
				}
				currentElement.Add (chars[i]);
			}

			if (currentElement.ItemCount > 0)
			{
				elements.Add (currentElement.ToArray ());
			}

			return elements;
		}

		/// <summary>
		/// Returns null for an empty array; a null array throws on chars.Length. Index 0 is set to
		/// true and is never overwritten, because run clearing only reaches indices 1 and above.
		/// </summary>
		internal static bool[] ComputeSegmentMask (char[] chars)
		{
			int length = chars.Length;
			if (length == 0)
			{
				return null;
			}

			bool[] possibleLineBreaks = new bool[length];
			possibleLineBreaks[0] = true;
			// Holds the last index, length - 1.
			int charCountPlus1 = length - 1;
			StyleFlags previousClass = ClusterBreakClassifier.Classify (chars[0]);
			bool lineBreak;
			int spaceCount = 0;
			bool isPossibleLineBreak = false;
			for (int i = 1; i <= charCountPlus1; i++)
			{
				StyleFlags currentClass = ClusterBreakClassifier.Classify (chars[i]);
				lineBreak = false;
				// The branches are tried in order and the first match decides. Value13 on either
				// side forces a break unless the pair is Value1 followed by Value2.
				if (previousClass == StyleFlags.Value1 && currentClass == StyleFlags.Value2)
				{
					isPossibleLineBreak = false;
				}
				else if ((currentClass & StyleFlags.Value13) != 0 || (previousClass & StyleFlags.Value13) != 0)
				{
					isPossibleLineBreak = true;
				}
				else if ((currentClass & StyleFlags.Value14) != 0)
				{
					lineBreak = true;
				}
				else if (previousClass == StyleFlags.Value7 && currentClass == StyleFlags.Value7)
				{
					isPossibleLineBreak = false;
				}
				else if (i != charCountPlus1 && previousClass == StyleFlags.Value7 && (currentClass & StyleFlags.Value15) != 0 && ClusterBreakClassifier.Classify (chars[i + 1]) == StyleFlags.Value7)
				{
					isPossibleLineBreak = false;
				}
				else if (i > 1 && ClusterBreakClassifier.Classify (chars[i - 2]) == StyleFlags.Value7 && (previousClass & StyleFlags.Value15) != 0 && currentClass == StyleFlags.Value7)
				{
					isPossibleLineBreak = false;
				}
				else if (previousClass == StyleFlags.Value11 && currentClass == StyleFlags.Value11 || previousClass == StyleFlags.Value7 && currentClass == StyleFlags.Value11 || previousClass == StyleFlags.Value11 && currentClass == StyleFlags.Value7)
				{
					isPossibleLineBreak = false;
				}
				else if (i > 1 && ClusterBreakClassifier.Classify (chars[i - 2]) == StyleFlags.Value11 && (previousClass & StyleFlags.Value16) != 0 && currentClass == StyleFlags.Value11)
				{
					isPossibleLineBreak = false;
				}
				else if (i != charCountPlus1 && previousClass == StyleFlags.Value11 && (currentClass & StyleFlags.Value16) != 0 && ClusterBreakClassifier.Classify (chars[i + 1]) == StyleFlags.Value11)
				{
					isPossibleLineBreak = false;
				}
				else if (previousClass == StyleFlags.Value6 && currentClass == StyleFlags.Value6)
				{
					isPossibleLineBreak = false;
				}
				else if ((previousClass & StyleFlags.Value17) != 0 && currentClass == StyleFlags.Value12 || currentClass == StyleFlags.Value12 && (currentClass & StyleFlags.Value18) != 0)
				{
					isPossibleLineBreak = false;
				}
				else
				{
					isPossibleLineBreak = true;
				}

				if (lineBreak)
				{
					++spaceCount;
				}
				else
				{
					// Closing a run clears the run's flags and gives the next character the
					// decision made against the character before the run. For example, classes X,
					// S, S, Y, where S is Value14, give false at indices 1 and 2, and at index 3
					// the result of the rules for X followed by Y.
					if (spaceCount > 0)
					{
						for (int spaceCountInner = 1; spaceCountInner <= spaceCount; spaceCountInner++)
						{
							possibleLineBreaks[i - spaceCountInner] = false;
						}

						spaceCount = 0;
					}
					possibleLineBreaks[i] = isPossibleLineBreak;
					previousClass = currentClass;
				}
			}

			if (spaceCount > 0)
			{
				// A Value14 run at the end gets the same treatment.
				for (int spaceCountInner = 1; spaceCountInner <= spaceCount; spaceCountInner++)
				{
					// With length 5 and two trailing run characters, indices 4 and 3 are cleared.
					// spaceCount never exceeds length - 1, so index 0 is untouched.
					possibleLineBreaks[length - spaceCountInner] = false;
				}

				spaceCount = 0;
			}

			return possibleLineBreaks;
		}
	}
}
