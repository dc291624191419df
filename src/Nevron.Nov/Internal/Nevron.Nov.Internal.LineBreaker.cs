/*
 * Computes, for each character, the break kind of the boundary after it. ClassifyBreakClasses maps
 * every char to a SlotIndex through a table lookup and folds several classes together.
 * GetBreakTypes, or its while-loop twin GetBreakTypesUnrolled, then walks the classes left to
 * right, pairing a carried current class with each next class in BreakActionTable. Value30,
 * Value28 and Value27 characters are dealt with before the table is read, and runs of Value27 go
 * through SkipCombiningMarks, which updates current by reference. In LineBreakMeasurer's scans,
 * Value2 ends a line, Value1 keeps a character from ending one and Value0 allows it.
 */
using Nevron.Nov.DataStructures;

namespace Nevron.Nov.Internal
{
	internal class LineBreaker
	{
		/// <summary>
		/// Returns one kind per character for the boundary after it, or null for empty text.
		/// current lags behind when Value28 characters or some table operations leave it unchanged,
		/// so a character may be paired with a class from further back. Example with classes
		/// {Value5, Value30, Value6}: at i = 1 the next class is Value30, so breaks[0] becomes
		/// Value1 and current becomes Value30. At i = 2 current is Value30, so breaks[1] becomes
		/// Value2 and current becomes Value6. breaks[2] keeps its default because current is not
		/// Value30 at the end.
		/// </summary>
		public static SmallKind[] GetBreakTypes(char[] text)
		{
			// text must not be null, since ClassifyBreakClasses reads its Length before the empty
			// check here.
			SlotIndex[] classes = ClassifyBreakClasses(text);
			int length = text.Length;
			if (length == 0)
			{
				return null;
			}
			SlotIndex current = classes[0];
			// breaks[i - 1] is the boundary between characters i - 1 and i, so the loop fills
			// entries up to length - 2 and the last entry is settled after the loop.
			SmallKind[] breaks = new SmallKind[length];
			int start = 1;
			// A leading Value28 has no earlier class to keep, so it is paired as Value21; the same
			// substitution is used after Value30 and after mark runs.
			if (current == SlotIndex.Value28)
			{
				current = SlotIndex.Value21;
			}
			else if (current == SlotIndex.Value27)
			{
				// SkipCombiningMarks returns the first non-mark index and has already set current
				// to its class, so the loop starts one past it.
				start = SkipCombiningMarks(ref current, classes, breaks, 0, length) + 1;
			}
			for (int i = start; i < length; i++)
			{
				// Whatever follows a Value30 character, the boundary after it is Value2, and
				// pairing restarts from the next character's own class.
				if (current == SlotIndex.Value30)
				{
					breaks[i - 1] = SmallKind.Value2;
					current = classes[i];
					if (current == SlotIndex.Value28)
					{
						current = SlotIndex.Value21;
					}
					continue;
				}
				SlotIndex next = classes[i];
				// The boundary before a Value30 character is always Value1, and current becomes
				// Value30 so the next iteration writes Value2 after it.
				if (next == SlotIndex.Value30)
				{
					breaks[i - 1] = SmallKind.Value1;
					current = next;
					continue;
				}
				// A Value28 character gets Value1 before it and leaves current as it was, so the
				// character after it is paired with the class before it.
				if (next == SlotIndex.Value28)
				{
					breaks[i - 1] = SmallKind.Value1;
					continue;
				}
				// After the run, the for loop's increment steps past the first non-mark index,
				// whose class SkipCombiningMarks has placed in current.
				if (next == SlotIndex.Value27)
				{
					i = SkipCombiningMarks(ref current, classes, breaks, i, length);
					continue;
				}
				OperationKind operation = OperationKind.Value0;
				// Only pairs without Value27, Value28 or Value30 reach this lookup, and
				// ClassifyBreakClasses has already removed Value31 to Value37.
				operation = BreakActionTable[(int)current, (int)classes[i]];
				switch (operation)
				{
				// Writes Value0 and moves current to the next class.
				case OperationKind.Value0:
					breaks[i - 1] = SmallKind.Value0;
					current = classes[i];
					break;
				// Writes Value0 only when a Value28 character precedes the boundary, otherwise
				// Value1, and always moves current on.
				case OperationKind.Value1:
					// Example: classes {Value5, Value28, Value6}. At i = 1, breaks[0] becomes
					// Value1 and current stays Value5. At i = 2 the table is read for Value5
					// against Value6, and an operation of Value1 then writes Value0 into breaks[1]
					// because classes[1] is Value28.
					if (classes[i - 1] == SlotIndex.Value28)
					{
						breaks[i - 1] = SmallKind.Value0;
					}
					else
					{
						breaks[i - 1] = SmallKind.Value1;
					}
					current = classes[i];
					break;
				// After a Value28 character this acts like Value1; otherwise it writes Value1 but
				// keeps current, so the following characters are still paired with the same
				// earlier class.
				case OperationKind.Value2:
					if (classes[i - 1] == SlotIndex.Value28)
					{
						breaks[i - 1] = SmallKind.Value0;
						current = classes[i];
					}
					else
					{
						breaks[i - 1] = SmallKind.Value1;
					}
					break;
				// Always writes Value1, and moves current on only after a Value28 character.
				case OperationKind.Value3:
					breaks[i - 1] = SmallKind.Value1;
					if (classes[i - 1] == SlotIndex.Value28)
					{
						current = classes[i];
					}
					break;
				// Writes Value1 and moves current on.
				case OperationKind.Value4:
					breaks[i - 1] = SmallKind.Value1;
					current = classes[i];
					break;
				}
			}
			// Only a final Value30 sets the last entry; otherwise that entry keeps the array
			// default.
			if (current == SlotIndex.Value30)
			{
				breaks[length - 1] = SmallKind.Value2;
			}
			return breaks;
		}

		/// <summary>
		/// Pairs classes the same way as GetBreakTypes, using a while loop. It behaves differently
		/// in three ways: a leading mark run is skipped starting from index 1, the last entry is
		/// never set from a final Value30, and a form feed just before the last character has its
		/// boundary rewritten as Value1. Returns null for empty text.
		/// </summary>
		public static SmallKind[] GetBreakTypesUnrolled(char[] text)
		{
			SlotIndex[] classes = ClassifyBreakClasses(text);
			int length = text.Length;
			if (length == 0)
			{
				return null;
			}
			SlotIndex current = classes[0];
			SmallKind[] breaks = new SmallKind[length];
			int index = 1;
			if (current == SlotIndex.Value28)
			{
				current = SlotIndex.Value21;
			}
			else if (current == SlotIndex.Value27)
			{
				index = SkipCombiningMarks(ref current, classes, breaks, index, length);
			}
			while (index < length)
			{
				// Same Value30 handling as GetBreakTypes: Value2 after it, then pairing restarts
				// from the next class.
				if (current == SlotIndex.Value30)
				{
					breaks[index - 1] = SmallKind.Value2;
					current = classes[index];
					if (current == SlotIndex.Value28)
					{
						current = SlotIndex.Value21;
					}
				}
				else
				{
					SlotIndex next = classes[index];
					if (next == SlotIndex.Value30)
					{
						breaks[index - 1] = SmallKind.Value1;
						current = next;
					}
					else if (next == SlotIndex.Value28)
					{
						breaks[index - 1] = SmallKind.Value1;
					}
					else if (next == SlotIndex.Value27)
					{
						// Pairing resumes after the run: current is reread from the first non-mark
						// character, with Value28 read as Value21, and the closing increment moves
						// past it. A run that reaches the end stops the loop.
						index = SkipCombiningMarks(ref current, classes, breaks, index, length);
						if (index >= length)
						{
							break;
						}
						current = classes[index];
						if (current == SlotIndex.Value28)
						{
							current = SlotIndex.Value21;
						}
					}
					else
					{
						OperationKind operation = OperationKind.Value0;
						// Same table and switch as GetBreakTypes, reading next in place of
						// classes[index].
						operation = BreakActionTable[(int)current, (int)next];
						switch (operation)
						{
						case OperationKind.Value0:
							breaks[index - 1] = SmallKind.Value0;
							current = next;
							break;
						case OperationKind.Value1:
							if (classes[index - 1] == SlotIndex.Value28)
							{
								breaks[index - 1] = SmallKind.Value0;
							}
							else
							{
								breaks[index - 1] = SmallKind.Value1;
							}
							current = next;
							break;
						case OperationKind.Value2:
							if (classes[index - 1] == SlotIndex.Value28)
							{
								breaks[index - 1] = SmallKind.Value0;
								current = next;
							}
							else
							{
								breaks[index - 1] = SmallKind.Value1;
							}
							break;
						case OperationKind.Value3:
							breaks[index - 1] = SmallKind.Value1;
							if (classes[index - 1] == SlotIndex.Value28)
							{
								current = next;
							}
							break;
						case OperationKind.Value4:
							breaks[index - 1] = SmallKind.Value1;
							current = next;
							break;
						}
					}
				}
				// Every branch ends here, including the mark branch, so its returned index is
				// stepped past.
				index++;
			}
			// Example: with length 5 and a form feed at index 3, breaks[3] becomes Value1 whatever
			// the loop wrote there.
			if (length > 1 && text[length - 2] == '\u000c')
			{
				breaks[length - 2] = SmallKind.Value1;
			}
			return breaks;
		}

		/// <summary>
		/// Looks up each char's class by its code and folds some classes: Value35, Value36 and
		/// Value37 become Value12, Value34 becomes Value18, and Value31 to Value33 become Value30.
		/// A Value27 char whose CharCategory is bwo or cwo becomes Value20. Both tables are indexed
		/// by the char code, so each needs an entry for every char value that can occur. The result
		/// has one entry per character and never holds Value31 to Value37.
		/// </summary>
		public static SlotIndex[] ClassifyBreakClasses(char[] text)
		{
			SlotIndex[] breakTable = WordBreakData.nym.bmn;
			CharCategory[] categoryTable = UnicodeData.qwm.bmn;
			int length = text.Length;
			SlotIndex[] classes = new SlotIndex[length];
			for (int i = 0; i < length; i++)
			{
				char c = text[i];
				SlotIndex slot = breakTable[(int)c];
				if (slot == SlotIndex.Value36 || slot == SlotIndex.Value35 || slot == SlotIndex.Value37)
				{
					slot = SlotIndex.Value12;
				}
				else if (slot == SlotIndex.Value27)
				{
					// The category table is read only for Value27 chars; those of category bwo or
					// cwo then go through the pair table as Value20 instead of being skipped as
					// marks.
					CharCategory category = categoryTable[(int)c];
					if (category == CharCategory.bwo || category == CharCategory.cwo)
					{
						slot = SlotIndex.Value20;
					}
				}
				else
				{
					if (slot == SlotIndex.Value34)
					{
						slot = SlotIndex.Value18;
					}
					else if (slot == SlotIndex.Value33 || slot == SlotIndex.Value32 || slot == SlotIndex.Value31)
					{
						slot = SlotIndex.Value30;
					}
				}
				// Value28 is stored unchanged, which the pairing loops rely on when they test
				// classes[i - 1] to decide between Value0 and Value1.
				classes[i] = slot;
			}
			return classes;
		}

		/// <summary>
		/// Writes Value0 into breaks[index] through breaks[p - 1], where p is the first index after
		/// index whose class is not Value27, and returns p. When the marks run to the end it writes
		/// through breaks[length - 2] and returns length. current takes p's class, with Value28
		/// read as Value21, only when p exists. Example: classes {Value5, Value27, Value27, Value6}
		/// with index 1 write breaks[1] and breaks[2] and return 3, with current Value6. The
		/// boundary before index is not written here.
		/// </summary>
		private static int SkipCombiningMarks(ref SlotIndex current, SlotIndex[] classes, SmallKind[] breaks, int index, int length)
		{
			if (length == 0)
			{
				return 0;
			}
			int position = index + 1;
			while (position < length)
			{
				// The write comes before the class test, so the boundary just before the first
				// non-mark also gets Value0.
				breaks[position - 1] = SmallKind.Value0;
			    if (classes[position] != SlotIndex.Value27)
			    {
			        break;
			    }

			    position++;
			}
			// When the run reaches the end, current keeps its previous value and the caller's loop
			// ends.
			if (position < length)
			{
				current = classes[position];
				if (current == SlotIndex.Value28)
				{
					current = SlotIndex.Value21;
				}
			}
			return position;
		}

		/// <summary>
		/// Read as BreakActionTable[(int)current, (int)next]. Each cell chooses one of the
		/// OperationKind cases in the pairing switches, and every cell holds one of Value0 to
		/// Value4. Cells are read only for pairs already filtered of Value27, Value28 and Value30,
		/// so editing a cell changes how that pair of classes is split without affecting those
		/// special cases.
		/// </summary>
		private static OperationKind[,] BreakActionTable = new OperationKind[,]
		{
			{
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value3,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4
			},
			{
				OperationKind.Value0,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value4,
				OperationKind.Value2,
				OperationKind.Value4,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0
			},
			{
				OperationKind.Value0,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value4,
				OperationKind.Value2,
				OperationKind.Value4,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0
			},
			{
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value4,
				OperationKind.Value2,
				OperationKind.Value4,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1
			},
			{
				OperationKind.Value1,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value4,
				OperationKind.Value2,
				OperationKind.Value4,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1
			},
			{
				OperationKind.Value0,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value4,
				OperationKind.Value2,
				OperationKind.Value4,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0
			},
			{
				OperationKind.Value0,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value4,
				OperationKind.Value2,
				OperationKind.Value4,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0
			},
			{
				OperationKind.Value0,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value1,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value4,
				OperationKind.Value2,
				OperationKind.Value4,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0
			},
			{
				OperationKind.Value0,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value4,
				OperationKind.Value2,
				OperationKind.Value4,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0
			},
			{
				OperationKind.Value1,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value0,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value4,
				OperationKind.Value2,
				OperationKind.Value4,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1
			},
			{
				OperationKind.Value1,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value4,
				OperationKind.Value2,
				OperationKind.Value4,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0
			},
			{
				OperationKind.Value1,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value0,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value4,
				OperationKind.Value2,
				OperationKind.Value4,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0
			},
			{
				OperationKind.Value1,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value0,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value4,
				OperationKind.Value2,
				OperationKind.Value4,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0
			},
			{
				OperationKind.Value0,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value0,
				OperationKind.Value1,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value4,
				OperationKind.Value2,
				OperationKind.Value4,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0
			},
			{
				OperationKind.Value0,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value4,
				OperationKind.Value2,
				OperationKind.Value4,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0
			},
			{
				OperationKind.Value0,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value1,
				OperationKind.Value0,
				OperationKind.Value1,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value4,
				OperationKind.Value2,
				OperationKind.Value4,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0
			},
			{
				OperationKind.Value0,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value1,
				OperationKind.Value0,
				OperationKind.Value1,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value4,
				OperationKind.Value2,
				OperationKind.Value4,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0
			},
			{
				OperationKind.Value1,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value4,
				OperationKind.Value2,
				OperationKind.Value4,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1
			},
			{
				OperationKind.Value0,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value0,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value2,
				OperationKind.Value4,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0
			},
			{
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value4,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0
			},
			{
				OperationKind.Value0,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value0,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value4,
				OperationKind.Value2,
				OperationKind.Value4,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0
			},
			{
				OperationKind.Value1,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value4,
				OperationKind.Value2,
				OperationKind.Value4,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1
			},
			{
				OperationKind.Value0,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value0,
				OperationKind.Value1,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value4,
				OperationKind.Value2,
				OperationKind.Value4,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value1,
				OperationKind.Value1
			},
			{
				OperationKind.Value0,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value0,
				OperationKind.Value1,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value4,
				OperationKind.Value2,
				OperationKind.Value4,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value1
			},
			{
				OperationKind.Value0,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value0,
				OperationKind.Value1,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value4,
				OperationKind.Value2,
				OperationKind.Value4,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value0
			},
			{
				OperationKind.Value0,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value0,
				OperationKind.Value1,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value4,
				OperationKind.Value2,
				OperationKind.Value4,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value1,
				OperationKind.Value1
			},
			{
				OperationKind.Value0,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value4,
				OperationKind.Value0,
				OperationKind.Value1,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value1,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value4,
				OperationKind.Value2,
				OperationKind.Value4,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value0,
				OperationKind.Value1
			}
		};
    }
}
