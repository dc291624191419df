using System;

using Nevron.Nov.Internal;

namespace Nevron.Nov.DataStructures
{
	/// <summary>
	/// An immutable array class that implements INSet and INIterable interfaces.
	/// </summary>
	public class NReadonlyArray<T> : INIndexedMultiSet<T>
	{
		#region Constructors

		/// <summary>
		/// A constructor allowing initialization through a C# array.
		/// </summary>
		public NReadonlyArray(T[] items)
			: this(items, items != null ? items.Length : 0)
		{
		}
		/// <summary>
		/// A constructor allowing initialization through a C# array.
		/// </summary>
		public NReadonlyArray(T[] items, int count)
			: this(items, count, false)
		{
		}
		/// <summary>
		/// A constructor allowing initialization through a C# array.
		/// </summary>
		public NReadonlyArray(T[] items, int count, bool copyItems)
		{
			// A null array or a zero count both fall back to the shared empty array, so a null
			// array with a nonzero count fails the range check below instead of throwing a null
			// reference error.
			if (items == null || count == 0)
			{
				// The shared empty array is never copied, which is why copyItems is forced off
				// here.
				items = NArrayHelpers<T>.Empty;
				copyItems = false;
			}
			// Count is checked against the array that will actually be used; for example 5 items
			// with count 6 throws, while count 0 never reaches this check with a null array.
			if (count < 0 || count > items.Length)
				throw new ArgumentException("Count must be in the [0, items.Length] range", "count");

			// Only the first m_Count slots are visible, so the backing array may be longer than
			// the view.
			m_Count = count;
			// Without a copy the view shares the caller's array, and later writes to that array
			// show through this "read-only" view.
			if (copyItems)
			{
				m_Items = new T[count];
				// The copy is sized to count, so slots past count in the source are dropped.
				NArrayHelpers<T>.Copy(items, m_Items, count);
			}
			else
				m_Items = items;
			
		}
		#endregion

		#region INIndexedSet<T> Implementation

		/// <summary>
		/// Starts searching from left to right for the position of item. For best performance use an 
		/// IEquatable or IEqualityComparer<T> implementation for T.
		/// </summary>
		/// <param name="item">The item to search for.</param>
		/// <param name="startFrom">The index to start from.</param>
		/// <returns>The index of the position of item in this set or -1 if the item is not found.</returns>
		public int IndexOf(T item, int startFrom)
		{
			return NArrayHelpers<T>.IndexOfRange(m_Items, m_Count, startFrom, item);
		}
		/// <summary>
		/// Starts searching from right to left for the position of item. For best performance use an 
		/// IEquatable or IEqualityComparer<T> implementation for T.
		/// </summary>
		/// <param name="item">The item to search for.</param>
		/// <returns>The index of the position of item in this set or -1 if the item is not found.</returns>
		public int LastIndexOf(T item)
		{
			return NArrayHelpers<T>.LastIndexOfBefore(m_Items, m_Count, item);
		}
		/// <summary>
		/// Starts searching from the position <param name="startFrom"/> to the begining to find the last occurance of <param name="item"/>.
		/// For best performance use an IEquatable or IEqualityComparer<T> implementation for T.
		/// </summary>
		/// <param name="item">The item to search for.</param>
		/// <param name="startFrom">The index to start from.</param>
		/// <returns>The index of the position of item in this set or -1 if the item is not found.</returns>
		public int LastIndexOf(T item, int startFrom)
		{
			return NArrayHelpers<T>.LastIndexOfRange(m_Items, m_Count, startFrom, item);
		}
		/// <summary>
		/// Gets the item at the index.
		/// </summary>
		/// <param name="index">The index of the item.</param>
		public T this[int index]
		{
			get
			{
				// Only the upper bound is checked here; a negative index is left to the array
				// access, which throws its own IndexOutOfRangeException.
				if (index >= m_Count)
					throw new IndexOutOfRangeException();
				return m_Items[index];
			}
		}
		/// <summary>
		/// Starts searching from left to right for the position of item.
		/// </summary>
		/// <param name="item">The item to search for.</param>
		/// <returns>The index of the position of item in this set or -1 if the item is not found.</returns>
		public int IndexOf(T item)
		{
			return NArrayHelpers<T>.IndexOfCount(m_Items, m_Count, item);
		}
		/// <summary>
		/// Copies all items of this array to the specified array, starting at the specified index.
		/// </summary>
		/// <param name="array">The target array.</param>
		/// <param name="arrayIndex">The index in the target array to start from.</param>
		public void CopyTo(T[] array, int arrayIndex)
		{
			// Only the first m_Count items are copied, never the unused tail of a longer backing
			// array.
			NArrayHelpers<T>.Copy(m_Items, 0, array, arrayIndex, m_Count);
		}
		#endregion

		#region INSet<T> Members

		/// <summary>
		/// Gets the number of elements in this NReadonlyArray<T>.
		/// </summary>
		public int Count
		{
			get
			{
				return m_Count;
			}
		}
		/// <summary>
		/// Returns true if this NReadonlyArray<T> contains <param name="item"/>, false otherwise.
		/// If <param name="item"/> implements IEquatable<T>, then use that implementation
		/// otherwise use the EqualityComparer<T>.Default comparer
		/// </summary>
		/// <param name="item">The item to search for.</param>
		/// <returns>Returns true if the NReadonlyArray<T> contains the specified item, otherwise returns false.</returns>
		public bool Contains(T item)
		{
			return NArrayHelpers<T>.ContainsCount(m_Items, m_Count, item);
		}
		/// <summary>
		/// Gets an enumerator for traversing the items in the array.
		/// </summary>
		/// <returns>An enumerator to be used to iterate the items of the object in a forward manner.</returns>
		public INIterator<T> GetIterator()
		{
			// The iterator reads the backing array directly, so a shared array that changes during
			// iteration is seen by the iterator.
			return new NArrayIterator<T>(m_Items, m_Count);
		}
		/// <summary>
		/// Gets an enumerator for traversing the items in the array in reverse order.
		/// </summary>
		/// <returns>An enumerator to be used to iterate the items of the object in a reversed order.</returns>
		public INIterator<T> GetReverseIterator()
		{
			return new NArrayReverseIterator<T>(m_Items, m_Count);
		}
		/// <summary>
		/// Gets an array of consecutive items from the start of the set.
		/// If the collection's implementation is array backed (as with the NList<T> class) this method will most likely
		/// return a copy of this collection's underlying array. The method will most likely 
		/// return the same array if called several times on a mutable collection. 
		/// Make sure that the items of array are never changed directly. If you don't follow this rule
		/// some collections might be left in an inconsistent state.
		/// </summary>
		/// <returns>An array whose element are the items of the set.</returns>
		public T[] ToArray()
		{
			// The result comes from the shared helper working on this set, not from returning
			// m_Items as is.
			return CollectionChecks.ToArray<T>(this);
		}
		#endregion

		#region Fields

		/// <summary>
		/// Either a private copy or the caller's own array, depending on copyItems in the
		/// constructor.
		/// </summary>
		private T[] m_Items;
		/// <summary>
		/// Always in the range [0, m_Items.Length], as the constructor checks.
		/// </summary>
		private int m_Count;
		#endregion
	}

	/// <summary>
	/// Implements an iterator for iterating of an array's elements.
	/// </summary>
	public class NArrayIterator<T> : INIterator<T>
	{
		#region Constructors

		/// <summary>
		/// The constructor for an iterator that goes over the whole array.
		/// </summary>
		/// <param name="items">The array to iterate over.</param>
		public NArrayIterator(T[] items)
		{
			// Only this overload maps a null array to the empty array; the overloads that take a
			// count read items.Length and so need a non-null array.
			if (items == null)
				items = NArrayHelpers<T>.Empty;
			this.items = items;
			this.startIndex = 0;
			this.endIndex = items.Length;
			this.index = this.startIndex;
			this.currentItem = default(T);
		}
		/// <summary>
		/// The constructor for an iterator that goes over a part of the array.
		/// The part is starting from index 0 and has <param name="count"/> elements.
		/// </summary>
		/// <param name="items">The array to iterate over.</param>
		/// <param name="count">The count of items to iterate over.</param>
		public NArrayIterator(T[] items, int count)
		{
			this.items = items;
			this.startIndex = 0;
			// The count is clamped into [0, items.Length], so a count that is too large or
			// negative does not throw; for example length 4 with count 10 iterates 4 items.
			this.endIndex = NMath.Clamp(0, items.Length, count);
			this.index = this.startIndex;
			this.currentItem = default(T);
		}
		/// <summary>
		/// The constructor for an iterator that goes over a part of the array.
		/// The part is starting from index <param name="start"/> and has <param name="count"/> elements.
		/// </summary>
		/// <param name="items">The array to iterate over.</param>
		/// <param name="start">The index of the first item to return.</param>
		/// <param name="count">The count of items to iterate over.</param>
		public NArrayIterator(T[] items, int start, int count)
		{
			this.items = items;
			// The start is clamped to the last valid index; with an empty array this gives
			// Clamp(0, -1, start), so the result depends on how NMath.Clamp handles an inverted
			// range.
			this.startIndex = NMath.Clamp(0, items.Length - 1, start);
			// The count is clamped to what remains after the start; for example length 10, start
			// 7, count 5 gives endIndex 10, which is 3 items.
			this.endIndex = this.startIndex + NMath.Clamp(0, items.Length - this.startIndex, count);
			this.index = this.startIndex;
			this.currentItem = default(T);
		}
		#endregion

		#region Methods

		/// <summary>
		/// Advances the enumerator to the next element of the collection.
		/// When calling MoveNext you must always check 
		/// its return value to check if you had reached the end of the iteration 
		/// and that the element at the Current property has been calculated and filled in.
		/// </summary>
		/// <returns>true if the enumerator was successfully advanced to the next element; false if the enumerator has passed the end of the collection.</returns>
		public bool MoveNext()
		{
			// The index points at the next item to return, so Current holds the item at index-1
			// after a successful move.
			if (this.index < this.endIndex)
			{
				this.currentItem = this.items[this.index++];
				return true;
			}
			else
			{
				// After the end, Current goes back to default(T) instead of keeping the last item.
				this.currentItem = default(T);
				return false;
			}
		}
		/// <summary>
		/// Sets the enumerator to its initial position, which is before the first element in the collection.
		/// </summary>
		public void Reset()
		{
			// Reset returns to the clamped start, not to 0.
			this.index = this.startIndex;
			this.currentItem = default(T);
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets the current element in the collection.
		/// </summary>
		public T Current
		{
			get
			{
				return this.currentItem;
			}
		}
		#endregion

		#region Fields

		internal T[] items;
		internal int index;
		internal int startIndex;
		internal int endIndex;
		internal T currentItem;
		#endregion
	}
}
