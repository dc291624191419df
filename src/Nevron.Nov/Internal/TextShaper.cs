/*
 * Turns a character array into an IndexedCharList in which every output character keeps the index
 * of the input character it came from. ShapeCharacters expands characters through
 * ReplacementTable.yjn and places characters whose CharClassTable class is not tmo. MergeLigatures
 * then replaces pairs found in LigatureTable.ujn with single characters. The public entry points
 * choose the keepJoiningForms flag and whether merging follows.
 */
namespace Nevron.Nov.Internal
{
	internal class TextShaper
	{
		public static IndexedCharList ProcessWithJoining (char[] chars)
		{
			return ShapeCharacters (chars, true);
		}

		public static IndexedCharList ProcessWithJoiningAndLigatures (char[] chars)
		{
			IndexedCharList runs = ShapeCharacters (chars, true);
			return MergeLigatures (runs);
		}

		public static IndexedCharList ProcessWithoutJoining (char[] chars)
		{
			return ShapeCharacters (chars, false);
		}

		public static IndexedCharList ProcessWithoutJoiningAndLigatures (char[] chars)
		{
			IndexedCharList runs = ShapeCharacters (chars, false);
			return MergeLigatures (runs);
		}

		public static IndexedCharList ApplyLigatures (char[] chars)
		{
			return MergeLigatures (new IndexedCharList (chars));
		}

		/// <summary>
		/// Builds a new list, so values is only read. lastClosingRunIndex points at the most recent
		/// tmo-class character in the output. lastCharValue holds that character's current value,
		/// which already includes any earlier merges.
		/// </summary>
		public static IndexedCharList MergeLigatures (IndexedCharList values)
		{
			IndexedCharList mergedValues = new IndexedCharList ();
			char lastCharValue = (char)0;
			int lastClosingRunIndex = -1;
			char closingRun;
			ScriptFlag previousClass = ScriptFlag.tmo;
			CharClassTable classTable = CharClassTable.cqm;
			LigatureTable ligatures = LigatureTable.ujn;
			GlyphFlagTable glyphFlags = GlyphFlagTable.ktm;
			for (int i = 0; i < values.ItemCount; i++)
			{
				CharPosition run = values.Storage[i];
				ScriptFlag currentClass = classTable.Table[(int)run.Character];
				bool isCurrentOpen = currentClass == ScriptFlag.tmo;
				// The key is the two-character string made of the stored character and the current
				// one. Merging applies only when the result's GlyphFlagTable entry is lmo and
				// either the current class is above the previous one or the previous class is tmo.
				// For example, stored a followed by b, with a pair entry giving c, leaves c at a's
				// Position and drops b.
				if (lastClosingRunIndex != -1 && ligatures.TryGet (lastCharValue + "" + run.Character, out closingRun))
				{
					FormRole currentClosingType = glyphFlags.Table[closingRun];
					if (currentClosingType == FormRole.lmo && (previousClass < currentClass || previousClass == ScriptFlag.tmo))
					{
						mergedValues.Storage[lastClosingRunIndex] = new CharPosition (closingRun, mergedValues.Storage[lastClosingRunIndex].Position);
						lastCharValue = closingRun;
						// Skipping the rest leaves previousClass unchanged. Because lastCharValue
						// now holds the merged character, a following character can merge with it
						// again.
						continue;
					}
				}

				mergedValues.Add (run);
				// Only tmo-class characters become merge targets. Other characters are appended
				// and leave the target in place, so a later character can still merge with it
				// across them.
				if (isCurrentOpen)
				{
					lastClosingRunIndex = mergedValues.ItemCount - 1;
					lastCharValue = run.Character;
				}

				previousClass = currentClass;
			}

			return mergedValues;
		}

		/// <summary>
		/// With keepJoiningForms true, only characters whose GlyphFlagTable entry is lmo are
		/// replaced; with false, every character with a ReplacementTable entry is replaced.
		/// </summary>
		public static IndexedCharList ShapeCharacters (char[] chars, bool keepJoiningForms)
		{
			int charCount = chars.Length;
			IndexedCharList runs = new IndexedCharList ();
			// Pending characters are pushed downward from the top of a 256-entry stack, which caps
			// how many characters can be pending for one input character at a time.
			int stackSize = 256;
			CharPosition[] stack = new CharPosition[stackSize];
			int stackTop = stackSize - 1;
			bool isDirectionCharacter;
			string canonicalValue;
			ReplacementTable compatibilityTable = ReplacementTable.yjn;
			GlyphFlagTable glyphFlags = GlyphFlagTable.ktm;
			CharClassTable classTable = CharClassTable.cqm;
			for (int i = 0; i < charCount; i++)
			{
				stackTop = stackSize - 1;
				stack[stackTop] = new CharPosition (chars[i], i);
				while (stackTop < stackSize)
				{
					// Popping moves stackTop up, and the inner loop ends once the stack is empty
					// again.
					CharPosition open = stack[stackTop++];
					isDirectionCharacter = true;
					if (compatibilityTable.TryGet (open.Character, out canonicalValue))
					{
						if (keepJoiningForms)
						{
							if (glyphFlags.Table[open.Character] == FormRole.lmo)
							{
								isDirectionCharacter = false;
							}
						}
						else
						{
							isDirectionCharacter = false;
						}
					}

					if (isDirectionCharacter)
					{
						ScriptFlag bracketClass = classTable.Table[open.Character];
						bool bracketClassInserted = false;
						// Characters of class tmo are always appended; for any other class, the
						// code first searches for an insert point.
						if (bracketClass != ScriptFlag.tmo)
						{
							// Walks back through the trailing non-zero-class characters and
							// inserts before the nearest one whose class is greater than the new
							// class. The walk stops at a class-zero character.
							for (int j = runs.ItemCount - 1; j >= 0; j--)
							{
								char insertRunValue = runs.Storage[j].Character;
								ScriptFlag insertRunClass = classTable.Table[insertRunValue];
								if (insertRunClass == ScriptFlag.tmo)
								{
									break;
								}
								else if (bracketClass < insertRunClass)
								{
									bracketClassInserted = true;
									runs.Insert (j, open);
									break;
								}
							}
						}

						// Appended when the walk reached a tmo-class character or the start of the
						// list without finding a greater class.
						if (!bracketClassInserted)
						{
							runs.Add (open);
						}
					}
					else
					{
						// Pushes the replacement in reverse so that it pops in its original order,
						// with each character keeping the source Position. A pushed character is
						// looked up again, so nested replacements expand fully.
						for (int j = canonicalValue.Length - 1; j >= 0; j--)
						{
							stack[--stackTop] = new CharPosition (canonicalValue[j], open.Position);
						}
					}
				}
			}

			return runs;
		}
	}
}
