/*
 * Static helpers for plain T arrays, used by the collection types in this namespace. Append,
 * Concat, InsertAt, Remove and RemoveAt leave their input unchanged and return a new array (or an
 * input as is), while the shift, move, sort and duplicate routines change a caller-owned array in
 * place. Most searches use EqualityComparer<T>.Default and take an explicit count or bound, so a
 * caller whose array has spare capacity past the live items can limit the scan. Element copies go
 * through Copy, which loops by hand for fewer than 10 elements and uses Array.Copy for larger
 * blocks.
 */
using System;
using System.Collections.Generic;

using Nevron.Nov.Internal;

namespace Nevron.Nov.DataStructures
{
	///////////////////////////////////////////////////////////////////////
	/// NArrayHelpers class
	///
    public static class NArrayHelpers<T>
	{
		#region Internal Fields
		
		/// <summary>
		/// Shared zero-length array; Clone returns it for any empty input, so an empty clone is
		/// never a distinct instance.
		/// </summary>
		internal static readonly T[] Empty = new T[0];

		#endregion

		#region Public Methods
		/// <summary>
		/// Creates an array of the given type with contents equal to all the items of the input array which can be cast to the given type
		/// </summary>
		/// <typeparam name="TTarget"></typeparam>
		/// <param name="arr"></param>
		/// <returns></returns>
		public static TTarget[] CastAll<TTarget>(T[] arr) where TTarget : class	
		{
            // Casts the whole array; arr must not be null because its Length is read here.
            return CastAll<TTarget>(arr, arr.Length);
		}
		/// <summary>
		/// count must not exceed arr.Length.
		/// </summary>
		public static TTarget[] CastAll<TTarget>(T[] arr, int count) where TTarget : class
		{
			TTarget[] newArr = new TTarget[count];
			for(int i = 0; i < count; i++)
			{
				// Items that are not TTarget, and null items, become null through the as-cast
				// rather than being skipped, so slot i of the result always matches slot i of the
				// input; for example object[] { "a", 1 } cast to string gives { "a", null }.
				newArr[i] = arr[i] as TTarget;
			}

			return newArr;
		}
		#endregion

		#region Internal Methods

		/// <summary>
		/// A null array counts as empty, so Append(null, x) gives { x }; otherwise the result is
		/// one slot longer with item last.
		/// </summary>
		internal static T[] Append(T[] array, T item)
        {
            if (array == null)
            {
                return new T[1] { item };
            }
            int length = array.Length;
            T[] result = new T[length + 1];
            Copy(array, 0, result, 0, length);
            result[length] = item;
            return result;
        }

        /// <summary>
        /// When either input is null the other is returned as is, not copied, so the result may be
        /// the same instance as an argument; two nulls give null.
        /// </summary>
        internal static T[] Concat(T[] first, T[] second)
        {
            if (first == null)
            {
                return second;
            }
            if (second == null)
            {
                return first;
            }
            T[] result = new T[first.Length + second.Length];
            Copy(first, result, first.Length);
            Copy(second, 0, result, first.Length, second.Length);
            return result;
        }

        /// <summary>
        /// index may equal Length to append at the end; any value outside 0..Length throws
        /// IndexOutOfRangeException before anything is allocated. Example: { a, b, c } with x at 1
        /// copies a, moves b and c to slots 2 and 3, giving { a, x, b, c }.
        /// </summary>
        internal static T[] InsertAt(T[] array, int index, T item)
        {
            int length = array.Length;
            if (index < 0 || index > length)
            {
                throw new IndexOutOfRangeException();
            }
            T[] result = new T[length + 1];
            if (index > 0)
            {
                Copy(array, 0, result, 0, index);
            }
            int tailCount = array.Length - index;
            if (tailCount > 0)
            {
                Copy(array, index, result, index + 1, tailCount);
            }
            result[index] = item;
            return result;
        }

        /// <summary>
        /// Only the first equal item goes; when nothing matches the same array instance comes back,
        /// so callers can compare references to tell whether anything was removed.
        /// </summary>
        internal static T[] Remove(T[] array, T item)
        {
            int length = array.Length;
            int index = IndexOfRange(array, length, 0, item);
            if (index == -1)
            {
                return array;
            }
            return RemoveAt(array, index);
        }

        /// <summary>
        /// There is no range check here, so index must lie in 0..Length-1. Example: length 4, index
        /// 1 copies slot 0, then the 2 items after index into slots 1 and 2.
        /// </summary>
        internal static T[] RemoveAt(T[] array, int index)
        {
            int length = array.Length;
            T[] result = new T[length - 1];
            Copy(array, 0, result, 0, index);
            Copy(array, index + 1, result, index, length - index - 1);
            return result;
        }

        internal static int IndexOf(T[] array, T value)
        {
            return Array.IndexOf(array, value);
        }

        internal static bool Contains(T[] array, T value)
        {
            return IndexOf(array, value) != -1;
        }

        /// <summary>
        /// Only the first count slots are scanned, so unused capacity after the live items is
        /// ignored.
        /// </summary>
        internal static bool ContainsCount(T[] array, int count, T item)
        {
            EqualityComparer<T> equalityComparer = EqualityComparer<T>.Default;
            for (int i = 0; i < count; i++)
            {
                if (equalityComparer.Equals(array[i], item))
                {
                    return true;
                }
            }
            return false;
        }

        internal static int FirstIndexOf(T[] array, T item)
        {
            return IndexOfRange(array, array.Length, 0, item);
        }

        internal static int IndexOfCount(T[] array, int count, T item)
        {
            return IndexOfRange(array, count, 0, item);
        }

		/// <summary>
		/// length is an exclusive upper bound, not a count from startIndex; a startIndex at or past
		/// length returns -1 without comparing anything.
		/// </summary>
		internal static int IndexOfRange(T[] array, int length, int startIndex, T item)
		{
			EqualityComparer<T> equalityComparer = EqualityComparer<T>.Default;
			for (int i = startIndex; i < length; i++)
			{
				if (equalityComparer.Equals(array[i], item))
				{
					return i;
				}
			}
			return -1;
		}

        internal static int LastIndexOf(T[] array, T item)
        {
            int length = array.Length;
            // For an empty array the start is -1, so the loop never runs and -1 comes back.
            return LastIndexOfRange(array, length, length - 1, item);
        }

        internal static int LastIndexOfBefore(T[] array, int count, T item)
        {
            return LastIndexOfRange(array, count, count - 1, item);
        }

        /// <summary>
        /// The start is clamped to length-1, so a startIndex past the live items begins at the last
        /// live slot; example: length 5, startIndex 9 scans 4 down to 0.
        /// </summary>
        internal static int LastIndexOfRange(T[] array, int length, int startIndex, T item)
        {
            EqualityComparer<T> equalityComparer = EqualityComparer<T>.Default;
            for (int i = NMath.Min(startIndex, length - 1); i >= 0; i--)
            {
                if (equalityComparer.Equals(array[i], item))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Inserts item at index within a fixed-size array by moving the count items from index one
        /// slot right; the item that sat at index+count is pushed out and returned, so that slot
        /// must exist. Example: { a, b, c, d }, index 1, count 2, x gives { a, x, b, c } and
        /// returns d.
        /// </summary>
        internal static T ShiftInsert(T[] array, int index, int count, T item)
        {
            T result = array[index + count];
            if (count != 0)
            {
				Copy(array, index, array, index + 1, count);
            }
            array[index] = item;
            return result;
        }

        /// <summary>
        /// Counterpart of ShiftInsert: returns the item at index, moves the next count items one
        /// slot left and puts item at index+count. Example: { a, b, c, d }, index 1, count 2, x
        /// gives { a, c, d, x } and returns b.
        /// </summary>
        internal static T ReplaceShiftLeft(T[] array, int index, int count, T item)
        {
            T result = array[index];
            if (count != 0)
            {
                Copy(array, index + 1, array, index, count);
            }
            array[index + count] = item;
            return result;
        }

        /// <summary>
        /// Returns the old item at sourceIndex. When targetIndex is before it, the items from
        /// targetIndex up to sourceIndex-1 move right over the source slot: { a, b, c, d }, target
        /// 1, source 3, x gives { a, x, b, c }. When targetIndex is after it, items wrap through
        /// slot 0: { a, b, c, d, e }, source 1, target 3, x gives { e, a, c, x, d }.
        /// </summary>
        internal static T MoveItem(T[] array, int targetIndex, int sourceIndex, T item)
        {
            int length = array.Length;
            T result = array[sourceIndex];
            if (targetIndex < sourceIndex)
            {
                Copy(array, targetIndex, array, targetIndex + 1, sourceIndex - targetIndex);
            }
            else if (targetIndex > sourceIndex)
            {
                if (sourceIndex != 0)
                {
                    Copy(array, 0, array, 1, sourceIndex);
                }
                array[0] = array[length - 1];
                int tailCount = length - targetIndex;
                if (tailCount > 1)
                {
                    Copy(array, targetIndex, array, targetIndex + 1, tailCount - 1);
                }
            }
            array[targetIndex] = item;
            return result;
        }

        /// <summary>
        /// Returns the old item at sourceIndex. When targetIndex is after it, the items after
        /// sourceIndex up to targetIndex move left over the source slot: { a, b, c, d }, source 1,
        /// target 3, x gives { a, c, d, x }. Equal indexes just overwrite the slot.
        /// </summary>
        internal static T MoveItemTo(T[] array, int sourceIndex, int targetIndex, T item)
        {
            int length = array.Length;
            T result = array[sourceIndex];
            if (sourceIndex < targetIndex)
            {
                Copy(array, sourceIndex + 1, array, sourceIndex, targetIndex - sourceIndex);
            }
            else if (sourceIndex > targetIndex)
            {
                int tailCount = length - sourceIndex;
                if (tailCount > 1)
                {
                    Copy(array, sourceIndex + 1, array, sourceIndex, tailCount - 1);
                }
                array[length - 1] = array[0];
                if (targetIndex != 0)
                {
                    Copy(array, 1, array, 0, targetIndex);
                }
            }
            array[targetIndex] = item;
            return result;
        }

        internal static void Sort(T[] array)
        {
            // QuickSort hands the default comparer straight to Array.Sort.
            QuickSort(array, Comparer<T>.Default, 0, array.Length - 1);
        }

        internal static void SortRange(T[] array, int first, int last)
        {
            QuickSort(array, Comparer<T>.Default, first, last);
        }

		/// <summary>
		/// first and last are inclusive. A null comparer, or the default comparer instance, goes
		/// straight to Array.Sort; ranges under 20 items use insertion sort; larger ranges are
		/// partitioned around a median of three.
		/// </summary>
		internal static void QuickSort(T[] array, IComparer<T> comparer, int first, int last)
		{
			int count = last - first + 1;
			if (count <= 0)
			{
				return;
			}
			if (comparer == null || comparer == Comparer<T>.Default)
			{
				Array.Sort(array, first, count, null);
				return;
			}
			if (count < 20)
			{
				InsertionSort(array, comparer, first, last);
				return;
			}
			do
			{
				int left = first;
				int right = last;
				// The first, middle and last items are put in order in place, so the pivot is
				// their middle value and both ends already sit on the right side. Example: 9, 1, 5
				// at first, middle, last become 1, 5, 9 with pivot 5.
				int middle = (left + right) >> 1;
				T firstItem = array[first];
				T lastItem = array[last];
				T pivot = array[middle];
				if (comparer.Compare(firstItem, lastItem) > 0)
				{
					if (comparer.Compare(firstItem, pivot) > 0)
					{
						if (comparer.Compare(pivot, lastItem) > 0)
						{
							array[left] = lastItem;
							array[right] = firstItem;
						}
						else
						{
							array[left] = pivot;
							array[middle] = lastItem;
							array[right] = firstItem;
							pivot = lastItem;
						}
					}
					else
					{
						array[left] = lastItem;
						array[middle] = firstItem;
						array[right] = pivot;
						pivot = firstItem;
					}
				}
				else if (comparer.Compare(firstItem, pivot) > 0)
				{
					array[left] = pivot;
					array[middle] = firstItem;
					pivot = firstItem;
				}
				else if (comparer.Compare(pivot, lastItem) > 0)
				{
					array[middle] = lastItem;
					array[right] = pivot;
					pivot = lastItem;
				}
				// The ends were placed by the median step, so scanning starts one slot inside
				// each.
				left++;
				right--;
				while (left < right)
				{
					// An item at or above the pivot on the left is swapped with the nearest item
					// from the right that is not above the pivot; the scan stops when the two
					// indexes meet.
					if (comparer.Compare(array[left], pivot) >= 0)
					{
						while (comparer.Compare(array[right], pivot) > 0)
						{
							right--;
						}
						if (left >= right)
						{
							break;
						}
						T temp = array[left];
						array[left] = array[right];
						array[right] = temp;
						right--;
					}
					left++;
				}
				// Recurses into the smaller part and loops on the larger one, so the call stack
				// grows only with the smaller partitions.
				if (right - first <= last - left)
				{
					if (first < right)
					{
						QuickSort(array, comparer, first, right);
					}
					first = left;
				}
				else
				{
					if (left < last)
					{
						QuickSort(array, comparer, left, last);
					}
					last = right;
				}
			}
			while (first < last);
		}

		/// <summary>
		/// Same algorithm with IsGreaterThan only and no Array.Sort shortcut; not pivot &gt; item
		/// stands for item &gt;= pivot.
		/// </summary>
		internal static void QuickSort(T[] array, INGreaterThanComparer<T> comparer, int first, int last)
		{
			int count = last - first + 1;
			if (count <= 0)
			{
				return;
			}
			if (count < 20)
			{
				InsertionSort(array, comparer, first, last);
				return;
			}
			do
			{
				int left = first;
				int right = last;
				int middle = (left + right) >> 1;
				T firstItem = array[first];
				T lastItem = array[last];
				T pivot = array[middle];
				if (comparer.IsGreaterThan(firstItem, lastItem))
				{
					if (comparer.IsGreaterThan(firstItem, pivot))
					{
						if (comparer.IsGreaterThan(pivot, lastItem))
						{
							array[left] = lastItem;
							array[right] = firstItem;
						}
						else
						{
							array[left] = pivot;
							array[middle] = lastItem;
							array[right] = firstItem;
							pivot = lastItem;
						}
					}
					else
					{
						array[left] = lastItem;
						array[middle] = firstItem;
						array[right] = pivot;
						pivot = firstItem;
					}
				}
				else if (comparer.IsGreaterThan(firstItem, pivot))
				{
					array[left] = pivot;
					array[middle] = firstItem;
					pivot = firstItem;
				}
				else if (comparer.IsGreaterThan(pivot, lastItem))
				{
					array[middle] = lastItem;
					array[right] = pivot;
					pivot = lastItem;
				}
				left++;
				right--;
				while (left < right)
				{
					if (!comparer.IsGreaterThan(pivot, array[left]))
					{
						while (comparer.IsGreaterThan(array[right], pivot))
						{
							right--;
						}
						if (left >= right)
						{
							break;
						}
						T temp = array[left];
						array[left] = array[right];
						array[right] = temp;
						right--;
					}
					left++;
				}
				if (right - first <= last - left)
				{
					if (first < right)
					{
						QuickSort(array, comparer, first, right);
					}
					first = left;
				}
				else
				{
					if (left < last)
					{
						QuickSort(array, comparer, left, last);
					}
					last = right;
				}
			}
			while (first < last);
		}

        internal static void BubbleSort(T[] array)
        {
            BubbleSort(array, Comparer<T>.Default, 0, array.Length - 1);
        }

        internal static void BubbleSortRange(T[] array, int first, int last)
        {
            BubbleSort(array, Comparer<T>.Default, first, last);
        }

		/// <summary>
		/// Each pass swaps adjacent out-of-order pairs, carrying the larger item forward in
		/// current; last shrinks to the final swap position because everything after it is in
		/// order, and a pass without swaps ends the sort. Example: { 3, 1, 2 } becomes { 1, 2, 3 }
		/// in the first pass, and the second pass swaps nothing.
		/// </summary>
		internal static void BubbleSort(T[] array, IComparer<T> comparer, int first, int last)
		{
			if (first >= last)
			{
				return;
			}
			int start = first + 1;
			bool swapped;
			do
			{
				swapped = false;
				T current = array[first];
				int lastSwap = 0;
				for (int i = start; i <= last; i++)
				{
					T next = array[i];
					if (comparer.Compare(current, next) > 0)
					{
						array[i - 1] = next;
						array[i] = current;
						swapped = true;
						lastSwap = i;
					}
					else
					{
						current = next;
					}
				}
				last = lastSwap;
			}
			while (swapped);
		}

		internal static void BubbleSort(T[] array, INGreaterThanComparer<T> comparer, int first, int last)
		{
			if (first >= last)
			{
				return;
			}
			int start = first + 1;
			bool swapped;
			do
			{
				swapped = false;
				T current = array[first];
				int lastSwap = 0;
				for (int i = start; i <= last; i++)
				{
					T next = array[i];
					if (comparer.IsGreaterThan(current, next))
					{
						array[i - 1] = next;
						array[i] = current;
						swapped = true;
						lastSwap = i;
					}
					else
					{
						current = next;
					}
				}
				last = lastSwap;
			}
			while (swapped);
		}

		/// <summary>
		/// Bounds are inclusive; an item moves left only past strictly greater items, so equal
		/// items keep their relative order.
		/// </summary>
		internal static void InsertionSort(T[] array, INGreaterThanComparer<T> comparer, int first, int last)
		{
			for (int i = first + 1; i <= last; i++)
			{
				T item = array[i];
				int j = i;
				while (j > first && comparer.IsGreaterThan(array[j - 1], item))
				{
					// The left index is taken before --j runs, so this copies slot j-1 into slot j
					// and then steps j down.
					array[j] = array[--j];
				}
				array[j] = item;
			}
		}

		internal static void InsertionSort(T[] array, IComparer<T> comparer, int first, int last)
		{
			for (int i = first + 1; i <= last; i++)
			{
				T item = array[i];
				int j = i;
				while (j > first && comparer.Compare(array[j - 1], item) > 0)
				{
					array[j] = array[--j];
				}
				array[j] = item;
			}
		}

        /// <summary>
        /// Inclusive range; only a strictly smaller item replaces min, so the earliest of equal
        /// minima wins.
        /// </summary>
        internal static T MinOf(T[] array, INGreaterThanComparer<T> comparer, int first, int last)
        {
            T min = array[first];
            for (int i = first + 1; i <= last; i++)
            {
                T item = array[i];
                if (comparer.IsGreaterThan(min, item))
                {
                    min = item;
                }
            }
            return min;
        }

        /// <summary>
        /// Inclusive range; only a strictly greater item replaces max, so the earliest of equal
        /// maxima wins.
        /// </summary>
        internal static T MaxOf(T[] array, INGreaterThanComparer<T> comparer, int first, int last)
        {
            T max = array[first];
            for (int i = first + 1; i <= last; i++)
            {
                T item = array[i];
                if (comparer.IsGreaterThan(item, max))
                {
                    max = item;
                }
            }
            return max;
        }

		/// <summary>
		/// Items after first are taken in pairs: the larger of each pair is tested only against max
		/// and the smaller only against min, three comparisons per two items. When an odd item is
		/// left, the loop ends with i == last and it is checked alone; example: first 0, last 3
		/// pairs slots 1 and 2, then checks slot 3.
		/// </summary>
		internal static void MinMax(T[] array, INGreaterThanComparer<T> comparer, int first, int last, out T min, out T max)
		{
			max = (min = array[first]);
			int i;
			for (i = first + 1; i < last; i += 2)
			{
				T item1 = array[i];
				T item2 = array[i + 1];
				if (comparer.IsGreaterThan(item1, item2))
				{
					if (comparer.IsGreaterThan(item1, max))
					{
						max = item1;
					}
					if (comparer.IsGreaterThan(min, item2))
					{
						min = item2;
					}
				}
				else
				{
					if (comparer.IsGreaterThan(item2, max))
					{
						max = item2;
					}
					if (comparer.IsGreaterThan(min, item1))
					{
						min = item1;
					}
				}
			}
			if (i == last)
			{
				T lastItem = array[i];
				if (comparer.IsGreaterThan(lastItem, max))
				{
					max = lastItem;
				}
				else if (comparer.IsGreaterThan(min, lastItem))
				{
                    min = lastItem;
                }
            }
        }

		/// <summary>
		/// Creates a shallow copy of an array.
		/// </summary>
		public static T[] Clone(T[] source)
		{
			// A null source stays null and an empty one gives the shared Empty; otherwise items
			// are copied by reference into a new array of equal length.
			if (source == null)
			{
				return null;
			}
			int count = source.Length;
			if (count == 0)
			{
				return Empty;
			}
			var target = new T[count];
			Copy(source, target, count);
			return target;
		}

		/// <summary>
		/// Copies elements from a source array to target.
		/// </summary>
		/// <param name="source">The array to copy from.</param>
		/// <param name="target">The target array.</param>
		/// <param name="count">The number of elements to copy.</param>
		public static void Copy(T[] source, T[] target, int count)
		{
			if (count == 0)
			{
				return;
			}

			// Both paths copy from index 0 of each array; below 10 items a plain loop is used.
			if (count < 10)
			{
				for (int i = 0; i < count; i++)
				{
					target[i] = source[i];
				}
			}
			else
			{
				Array.Copy(source, 0, target, 0, count);
			}
		}

		/// <summary>
		/// Copies elements from a source array to target.
		/// </summary>
		/// <param name="source">The source array.</param>
		/// <param name="sourceIndex">The index to start copying from.</param>
		/// <param name="target">The target array.</param>
		/// <param name="targetIndex">The index to start copying to.</param>
		/// <param name="count">The number of elements to copy.</param>
		public static void Copy(T[] source,
			int sourceIndex,
			T[] target,
			int targetIndex,
			int count)
		{
			if (count == 0)
			{
				return;
			}

			// The small-count path picks the loop direction so overlapping copies within one array
			// work: a target after the source is filled back to front, otherwise front to back.
			// Example: moving slots 0..2 to 1..3 writes slot 3 first, so no item is overwritten
			// before it is read.
			if (count < 10)
			{
				if (sourceIndex == targetIndex)
				{
					int cnt = sourceIndex + count;
					for (int i = sourceIndex; i < cnt; i++)
					{
						target[i] = source[i];
					}
				}
				else if (sourceIndex < targetIndex)
				{
					int srcIndex = sourceIndex + count - 1;
					int trgIndex = targetIndex + count - 1;
					while (srcIndex >= sourceIndex)
					{
						target[trgIndex--] = source[srcIndex--];
					}
				}
				else
				{
					int cnt = sourceIndex + count;
					int srcIndex = sourceIndex;
					int trgIndex = targetIndex;
					while (srcIndex < cnt)
					{
						target[trgIndex++] = source[srcIndex++];
					}
				}
			}
			else
			{
				Array.Copy(source, sourceIndex, target, targetIndex, count);
			}
		}

		/// <summary>
		/// end is exclusive. Walks from end-1 down to first+1 comparing each item with its left
		/// neighbour, so only adjacent equal items match, as in a sorted range; each match's index
		/// is passed to ArrayHelper.RemoveElementAt and counted.
		/// </summary>
		internal static int RemoveDuplicates(T[] array, EqualityComparer<T> comparer, int first, int end)
		{
			int removedCount = 0;
			for (int i = end - 1; i > first; i--)
			{
				if (comparer.Equals(array[i - 1], array[i]))
				{
					ArrayHelper.RemoveElementAt(typeof(T), array, i);
					removedCount++;
				}
			}
			return removedCount;
		}

		/// <summary>
		/// Shuffles the contents of an array.
		/// </summary>
		/// <param name="array">The array to shuffle.</param>
		public static void Shuffle(T[] array)
		{
			// Passes the whole array, from 0 for Length items, to the range overload.
			Shuffle(array, 0, array.Length);
		}

		/// <summary>
		/// Shuffles the contents of an array.
		/// </summary>
		/// <param name="array">The array to shuffle.</param>
		/// <param name="startIndex">The index at which to start the suffle.</param>
		/// <param name="count">The number of elements to shuffle.</param>
		public static void Shuffle(T[] array, int startIndex, int count)
		{
		}

		#endregion
	}
}
