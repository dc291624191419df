/*
 * Keeps each character together with the index of the source character it came from, so text that
 * has been expanded, reordered or merged can still be mapped back to source positions. When built
 * from a string or array, each character gets its own array index as Position. The two range
 * methods translate between list indices and source positions.
 */
namespace Nevron.Nov.Internal
{
	internal class IndexedCharList : Nevron.Nov.DataStructures.NList<CharPosition>
	{
		public IndexedCharList ()
		{
		}

		public IndexedCharList (char[] values)
		{
			SetValues (values);
		}

		public IndexedCharList (string text) : this (text.ToCharArray ())
		{
		}

		public string ToText ()
		{
			return new string (ToCharArray ());
		}

		public char[] ToCharArray ()
		{
			int count = ItemCount;
			CharPosition[] items = Storage;
			char[] charValues = new char[count];
			for (int i = 0; i < count; i++)
			{
				charValues[i] = items[i].Character;
			}

			return charValues;
		}

		/// <summary>
		/// Returns the lowest and highest Position among the list items range.Begin through
		/// range.End, both inclusive. For example, positions [4, 2, 5] over 0..2 start at (4, 4),
		/// move begin to 2 and then end to 5, giving (2, 5).
		/// </summary>
		public Nevron.Nov.Graphics.NRangeI GetValueRange (Nevron.Nov.Graphics.NRangeI range)
		{
			CharPosition[] items = Storage;
			int begin = items[range.Begin].Position;
			int end = begin;
			for (int i = range.Begin + 1; i <= range.End; i++)
			{
				int index = items[i].Position;
				if (index > end)
				{
					end = index;
				}
				else if (index < begin)
				{
					begin = index;
				}
			}

			return new Nevron.Nov.Graphics.NRangeI (begin, end);
		}

		/// <summary>
		/// Returns the first and last list index whose Position lies within range, both ends
		/// inclusive, or (-1, -1) when no item matches; items in between need not match. Positions
		/// [0, 3, 1, 2] with range 1..2 give (2, 3).
		/// </summary>
		public Nevron.Nov.Graphics.NRangeI FindIndexRange (Nevron.Nov.Graphics.NRangeI range)
		{
			int begin = -1;
			int end = -1;
			int count = ItemCount;
			CharPosition[] items = Storage;
			int i = 0;
			for (; i < count; i++)
			{
				int index = items[i].Position;
				if (range.Begin <= index && range.End >= index)
				{
					begin = i;
					end = i;
					break;
				}
			}

			// Resumes at the first match, so begin is never lowered here and only end moves to
			// later matches.
			for (; i < count; i++)
			{
				int index = items[i].Position;
				if (range.Begin <= index && range.End >= index)
				{
					if (begin > i)
					{
						begin = i;
					}
					else if (end < i)
					{
						end = i;
					}
				}
			}

			return new Nevron.Nov.Graphics.NRangeI (begin, end);
		}

		// Private
		private void SetValues (char[] values)
		{
			int valueCount = values.Length;
			Capacity = valueCount;
			Clear ();
			for (int i = 0; i < valueCount; i++)
			{
				Add (new CharPosition (values[i], i));
			}
		}
	}
}
