/*
 * Marks segment starts in a character array and splits the array into copied segments. It uses
 * TextBreakClassifier and the same ordered chain of pair rules as TextRunSplitter. It differs in
 * how a run of Value14 characters followed by another character is settled: the run's flags take
 * the decision made for the character after the run, rather than being cleared. SplitSegments
 * calls ComputeSegmentFlags and starts a new array at each true flag.
 */
namespace Nevron.Nov.Internal
{
	internal class TextSegmenter
	{
		/// <summary>
		/// Returns null for empty input. Otherwise every character lands in exactly one segment, in
		/// order, and one-character segments are kept.
		/// </summary>
		public static Nevron.Nov.DataStructures.NList<char[]> SplitSegments (char[] chars)
		{
			bool[] possibleLineBreaks = ComputeSegmentFlags (chars);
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
		/// Returns null for an empty array. Otherwise entry i tells whether a segment begins at
		/// character i.
		/// </summary>
		public static bool[] ComputeSegmentFlags (char[] chars)
		{
			int length = chars.Length;
			if (length == 0)
			{
				return null;
			}

			bool[] possibleLineBreaks = new bool[length];
			possibleLineBreaks[0] = true;
			int charCountPlus1 = length - 1;
			StyleFlags previousClass = TextBreakClassifier.Classify (chars[0]);
			bool lineBreak;
			int spaceCount = 0;
			bool isPossibleLineBreak = false;
			for (int i = 1; i <= charCountPlus1; i++)
			{
				StyleFlags currentClass = TextBreakClassifier.Classify (chars[i]);
				lineBreak = false;
				// The first matching branch decides. previousClass always belongs to the most
				// recent character that was not Value14.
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
				else if (i != charCountPlus1 && previousClass == StyleFlags.Value7 && (currentClass & StyleFlags.Value15) != 0 && TextBreakClassifier.Classify (chars[i + 1]) == StyleFlags.Value7)
				{
					// The guards on i keep the look-ahead at chars[i + 1] and the look-behind at
					// chars[i - 2] inside the array.
					isPossibleLineBreak = false;
				}
				else if (i > 1 && TextBreakClassifier.Classify (chars[i - 2]) == StyleFlags.Value7 && (previousClass & StyleFlags.Value15) != 0 && currentClass == StyleFlags.Value7)
				{
					isPossibleLineBreak = false;
				}
				else if (previousClass == StyleFlags.Value11 && currentClass == StyleFlags.Value11 || previousClass == StyleFlags.Value7 && currentClass == StyleFlags.Value11 || previousClass == StyleFlags.Value11 && currentClass == StyleFlags.Value7)
				{
					isPossibleLineBreak = false;
				}
				else if (i > 1 && TextBreakClassifier.Classify (chars[i - 2]) == StyleFlags.Value11 && (previousClass & StyleFlags.Value16) != 0 && currentClass == StyleFlags.Value11)
				{
					isPossibleLineBreak = false;
				}
				else if (i != charCountPlus1 && previousClass == StyleFlags.Value11 && (currentClass & StyleFlags.Value16) != 0 && TextBreakClassifier.Classify (chars[i + 1]) == StyleFlags.Value11)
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
					// For example, classes X, S, S, Y, where S is Value14, give indices 1, 2 and 3
					// the same flag: the decision for X followed by Y. When that decision is a
					// break, each S becomes a segment of its own.
					if (spaceCount > 0)
					{
						for (int spaceCountInner = 1; spaceCountInner <= spaceCount; spaceCountInner++)
						{
							possibleLineBreaks[i - spaceCountInner] = isPossibleLineBreak;
						}

						spaceCount = 0;
					}
					possibleLineBreaks[i] = isPossibleLineBreak;
					previousClass = currentClass;
				}
			}

			// Settles a run still open when the loop ends. It reuses the value isPossibleLineBreak
			// had when the run began, which is false if the run started at index 1.
			if (spaceCount > 0)
			{
				for (int spaceCountInner = 1; spaceCountInner <= spaceCount; spaceCountInner++)
				{
					possibleLineBreaks[charCountPlus1 - spaceCountInner] = isPossibleLineBreak;
				}

				spaceCount = 0;
			}

			return possibleLineBreaks;
		}
	}
}
