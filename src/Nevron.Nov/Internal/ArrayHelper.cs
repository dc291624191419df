/*
 * Grows, shrinks and searches untyped arrays. Each insert, append or removal builds a new array of
 * the given element type, so callers must keep the returned array rather than the one they passed
 * in. Searches use Array.IndexOf over the full length.
 */
using System;

namespace Nevron.Nov.Internal
{
	internal static class ArrayHelper
	{
		/// <summary>
		/// When array is null, a one-element array holding item is returned. Otherwise the old
		/// elements are copied and item goes at the last index, so a length of 3 gives a 4-element
		/// result with item at index 3.
		/// </summary>
		internal static Array AppendElement(Type elementType, Array array, object item)
		{
			Array result;
			if (array == null)
			{
				result = Array.CreateInstance(elementType, 1);
				result.SetValue(item, 0);
				return result;
			}
			int length = array.Length;
			Array extended = Array.CreateInstance(elementType, length + 1);
			Array.Copy(array, 0, extended, 0, length);
			extended.SetValue(item, length);
			return extended;
		}

		internal static bool ContainsElement(Array array, object item)
		{
			return !(IndexOfElement(array, item) == -1);
		}

		internal static int IndexOfElement(Array array, object item)
		{
			return Array.IndexOf(array, item, 0, array.Length);
		}

		/// <summary>
		/// index may equal Length, which appends. For example, inserting at 1 into [a, b] copies a,
		/// moves b to index 2, then writes item at index 1.
		/// </summary>
		internal static Array InsertElement(Type elementType, Array array, int index, object item)
		{
			int length = array.Length;
			if (index < 0 || index > length)
			{
				throw new IndexOutOfRangeException();
			}
			Array result = Array.CreateInstance(elementType, length + 1);
			if (index > 0)
			{
				Array.Copy(array, 0, result, 0, index);
			}
			int tailLength = array.Length - index;
			if (tailLength > 0)
			{
				Array.Copy(array, index, result, index + 1, tailLength);
			}
			result.SetValue(item, index);
			return result;
		}

		/// <summary>
		/// The result is one element shorter, and the second copy shifts the tail left over the
		/// removed slot.
		/// </summary>
		internal static Array RemoveElementAt(Type elementType, Array array, int index)
		{
			int length = array.Length;
			if (index < 0 || index >= length)
			{
				throw new ArgumentOutOfRangeException();
			}
			Array result = Array.CreateInstance(elementType, length - 1);
			Array.Copy(array, 0, result, 0, index);
			Array.Copy(array, index + 1, result, index, length - index - 1);
			return result;
		}
	}
}
