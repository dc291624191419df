namespace Nevron.Nov.DataStructures
{
	/// <summary>
	/// Implements a dynamic array.
	/// </summary>
	/// <typeparam name="T">The type of the dynamic array items</typeparam>
	public abstract class NDynamicArray<T> : INArray<T>
	{
		#region Internal Fields

		/// <summary>
		/// AllocatedLength tracks Storage.Length and ItemCount &lt;= AllocatedLength. Slots from
		/// ItemCount onward are stale.
		/// </summary>
		internal T[] Storage;
		internal int AllocatedLength;
		internal int ItemCount;

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor creating an instance of NDynamicArray
		/// </summary>
		public NDynamicArray()
		{
			// A shared empty array with AllocatedLength 0, so the first add must grow.
			Storage = NArrayHelpers<T>.Empty;
		}
		/// <summary>
		/// Constructor creating an instance of NDynamicArray
		/// </summary>
		public NDynamicArray(int capacity)
		{
			// Capacity 0 reuses the shared empty array instead of allocating.
			Storage = capacity == 0 ? NArrayHelpers<T>.Empty : new T[capacity];
			AllocatedLength = capacity;
		}
		/// <summary>
		/// Constructor creating an instance of NDynamicArray
		/// </summary>
		public NDynamicArray(INSet<T> set)
		{
			// Sized exactly to the set, so the next add triggers a grow.
			int count = set.Count;
			Storage = new T[count];
			AllocatedLength = count;

			set.CopyTo(Storage, 0);

			ItemCount = count;
		}
		/// <summary>
		/// Constructor creating an instance of NDynamicArray
		/// </summary>
		public NDynamicArray(INIterator<T> it)
			: this(0)
		{
			while (it.MoveNext())
			{
				// Growth doubles. From capacity 0 the sizes go 1, 2, 4, 8 as items arrive.
				EnsureCapacity(ItemCount + 1);

				Storage[ItemCount++] = it.Current;
			}
		}
		/// <summary>
		/// Constructor creating an instance of NDynamicArray
		/// </summary>
		public NDynamicArray(int capacity, INIterator<T> it)
			: this(capacity)
		{
			while (it.MoveNext())
			{
				EnsureCapacity(ItemCount + 1);

			   Storage[ItemCount++] = it.Current;
			}
		}
		/// <summary>
		/// Constructor creating an instance of NDynamicArray
		/// </summary>
		public NDynamicArray(T[] items)
			: this(items.Length)
		{
			// Copies items.Length elements, so the array starts full with Count equal to Capacity.
			NArrayHelpers<T>.Copy(items, Storage, AllocatedLength);

			ItemCount = AllocatedLength;
		}
		/// <summary>
		/// Constructor creating an instance of NDynamicArray
		/// </summary>
		public NDynamicArray(T[] items, int count)
			: this(count)
		{
			NArrayHelpers<T>.Copy(items, Storage, count);

			ItemCount = count;
		}

		#endregion

		#region INIterable<T> Implementation

		/// <summary>
		/// Get iterator from the underlying array
		/// </summary>
		/// <returns>iterator</returns>
		public INIterator<T> GetIterator()
		{
			// Iterators are bounded by ItemCount, not Storage.Length, so stale slots are never
			// visited.
			return new NArrayIterator<T>(Storage, ItemCount);
		}
		/// <summary>
		/// Get reverse iterator from the underlying array
		/// </summary>
		/// <returns>iterator</returns>
		public INIterator<T> GetReverseIterator()
		{
			return new NArrayReverseIterator<T>(Storage, ItemCount);
		}

		#endregion

		#region INCountable<T> Implementation

		/// <summary>
		/// Gets the items count.
		/// </summary>
		public int Count
		{
			get { return ItemCount; }
		}

		#endregion

		#region INarray<T> Members

		/// <summary>
		/// Allows you to get the item at the specified index.
		/// </summary>
		/// <param name="index">The index of the item to get</param>
		/// <returns>The item</returns>
		/// <remarks>
		/// It is fastest to use this method, rather than an iterator for sequential access of the elements in the array
		/// </remarks>
		/// <exception cref="System.ArgumentOutOfRangeException">If index specified is greater of equal to the item count</exception>
		public T this[int index]
		{
			get
			{
				// Only the upper bound is checked; a negative index goes on to the array access,
				// which throws IndexOutOfRangeException.
				if (index >= ItemCount)
					throw new System.ArgumentOutOfRangeException("index", "Index must be in the [0: Count) range");

				return Storage[index];
			}
			set
			{
				if (index >= ItemCount)
					throw new System.ArgumentOutOfRangeException("index", "Index must be in the [0: Count) range");

				Storage[index] = value;
			}
		}
		/// <summary>
		/// Checks if an item is contained in this set.
		/// </summary>
		/// <param name="item">The item to check</param>
		/// <returns>True if the item is found, otherwise False</returns>
		public bool Contains(T item)
		{
			return NArrayHelpers<T>.IndexOfCount(Storage, ItemCount, item) != -1;
		}
		/// <summary>
		/// Copies the items in the array to the specified array starting from the specified 
		/// arrayIndex.
		/// </summary>
		/// <param name="array">The array to copy to.</param>
		/// <param name="arrayIndex">The index in the provided array from which the dynamic array will be copied.</param>
		public void CopyTo(T[] array, int arrayIndex)
		{
			NArrayHelpers<T>.Copy(Storage, 0, array, arrayIndex, ItemCount);
		}
		/// <summary>
		/// Returns the index of the first occurrence of the given item.
		/// </summary>
		/// <param name="item">The item to search.</param>
		/// <returns>The 0-based index of the item, if found, -1 otherwise.</returns>
		public int IndexOf(T item)
		{
			return NArrayHelpers<T>.IndexOfCount(Storage, ItemCount, item);
		}
		/// <summary>
		/// Returns the index of the first occurrence of the given item starting 
		/// from the specified index in the array..
		/// </summary>
		/// <param name="item">The item to search.</param>
		/// <param name="startFrom">The index from where to start the search.</param>
		/// <returns>The 0-based index of the item, if found, -1 otherwise.</returns>
		/// <remarks>Use this overload if you plan to do many sequential searches.</remarks>
		public int IndexOf(T item, int startFrom)
		{
			return NArrayHelpers<T>.IndexOfRange(Storage, ItemCount, startFrom, item);
		}
		/// <summary>
		/// Returns the index of the first occurrence of the given item in the 
		/// array starting from the last item and iterating backwards the array.
		/// </summary>
		/// <param name="item">The item to search.</param>
		/// <returns>The 0-based index of the item, if found, -1 otherwise.</returns>
		public int LastIndexOf(T item)
		{
			return NArrayHelpers<T>.LastIndexOfBefore(Storage, ItemCount, item);
		}
		/// <summary>
		/// Returns the index of the first occurrence of the given item in the 
		/// array in the specified index and iterating backwards the array.
		/// </summary>
		/// <param name="item">The item to search.</param>
		/// <param name="startFrom">The index from where to start the search.</param>
		/// <returns>The 0-based index of the item, if found, -1 otherwise.</returns>
		public int LastIndexOf(T item, int startFrom)
		{
			return NArrayHelpers<T>.LastIndexOfRange(Storage, ItemCount, startFrom, item);
		}

		#endregion

		#region INClearable Members

		/// <summary>
		/// Clears the items in the array.
		/// </summary>
		public void Clear()
		{
			// Only the count is reset. Old references stay in Storage until they are overwritten
			// or the array is replaced.
			if (ItemCount == 0)
				return;

			// set the count to 0
			ItemCount = 0;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets/Sets the array capacity
		/// </summary>
		public int Capacity
		{
			get { return AllocatedLength; }
			set
			{
				// Sets the exact size with no doubling. Shrinking below Count is rejected before
				// anything is allocated.
				if (value == AllocatedLength)
					return;
				if (value < ItemCount)
					throw new System.ArgumentOutOfRangeException("Cannot set a capacity that is smaller than the count of items in this set");
                
				// create a new items array and copy the old ones to it
				T[] newItems = new T[value];

				NArrayHelpers<T>.Copy(Storage, 0, newItems, 0, ItemCount);

				Storage = newItems;
				AllocatedLength = value;
			}
		}
		/// <summary>
		/// Returns the array containing the items in the set
		/// </summary>		
		public T[] Items
		{
			// Returns the backing array itself, which can be longer than Count. It is replaced on
			// every grow, so references held by callers go stale.
			get { return Storage; }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Ensures the specified capacity for the array.
		/// </summary>
		/// <param name="capacity">The capacity.</param>
		public void EnsureCapacity(int capacity)
		{
			if (AllocatedLength < capacity)
			{
				// Example: with 5 allocated, asking for 6 gives 10, while asking for 20 gives 20.
				AllocatedLength = NMath.Max(AllocatedLength * 2, capacity);
                
				// create a new items array and copy the old ones to it
				T[] newItems = new T[AllocatedLength];

				// The copy is skipped when there is nothing to move, including when Storage is the
				// shared empty array.
				if (ItemCount > 0)
					NArrayHelpers<T>.Copy(Storage, 0, newItems, 0, ItemCount);

				Storage = newItems;
			}
		}
		/// <summary>
		/// Converts the array to a C# array
		/// </summary>
		/// <returns>The resulting array</returns>
		public T[] ToArray()
		{
			// Returns the shared empty array instead of allocating a new one.
			if (ItemCount == 0)
				return NArrayHelpers<T>.Empty;

			T[] ret = new T[ItemCount];

			NArrayHelpers<T>.Copy(Storage, 0, ret, 0, ItemCount);

			return ret;
		}

		#endregion
	}
}
