namespace Nevron.Nov.DataStructures
{
	/// <summary>
	/// Represents a hash based butch-array unique set.
	/// </summary>
	/// <typeparam name="T">The type of the items in the set.</typeparam>
	public class NUniqueSet<T> : INDynamicSet<T>, INRecyclable
	{
		#region Constructors

		/// <summary>
		/// Constructor creating an instance of NUniqueSet
		/// </summary>
		public NUniqueSet()
		{
			// The default capacity 7 is used as the bucket count directly, without going through
			// GetPrime.
			Initialize(DefaultCapacity, false);
		}
		/// <summary>
		/// Constructor creating an instance of NUniqueSet
		/// </summary>
		/// <param name="capacity">The initial capacity of the set</param>
		public NUniqueSet(int capacity)
		{
			// A capacity given by the caller is rounded through GetPrime.
			Initialize(capacity, true);
		}
		/// <summary>
		/// Constructor creating an instance of NUniqueSet
		/// </summary>
		/// <param name="iterator">Iterator, used to copy the set from</param>
		public NUniqueSet(INIterator<T> iterator)
		{
			Initialize(DefaultCapacity, false);

			while (iterator.MoveNext())
			{
				Add(iterator.Current);
			}
		}
		/// <summary>
		/// Constructor creating an instance of NUniqueSet
		/// </summary>
		/// <param name="set">Set, used to copy the set from</param>
		public NUniqueSet(INSet<T> set)
			: this(set.GetIterator())
		{
			Initialize(set.Count, true);

			INIterator<T> it = set.GetIterator();

			while (it.MoveNext())
				Add(it.Current);
		}
		/// <summary>
		/// Constructor creating an instance of NUniqueSet
		/// </summary>
		/// <param name="array">Array containing the items for the set</param>
		public NUniqueSet(T[] array)
		{
			// Pre-sized to the array length. Duplicates in the array collapse to one item.
			Initialize(array.Length, true);
			for (int i = 0; i < array.Length; i++)
				Add(array[i]);
		}

		#endregion
		
		#region INRecyclable Members

		/// <summary>
		/// Recycles the internal state of the object.
		/// </summary>
		public void Recycle()
		{
			// Recycling only clears the set. The bucket and entry arrays keep their grown size.
			Clear();
		}

		#endregion

		#region INIterable<T> Implementation

		/// <summary>
		/// Returns an iterator that can iterate the items in the set.
		/// </summary>
		/// <returns>The iterator.</returns>
		public INIterator<T> GetIterator()
		{
			return new Internal.UniqueSetIterator<T>(this);
		}

		#endregion

		#region INCountable<T> Implementation
		
		/// <summary>
		/// Returns the number of items in the set.
		/// </summary>
		public int Count
		{
			get { return ItemCount; }
		}

		#endregion

		#region INContains<T> Implementation

		/// <summary>
		/// Tests to see if a specified value is present in a set.
		/// </summary>
		/// <param name="item">The item to test for</param>
		/// <returns>True if the value is found, False otherwise.</returns>
		public bool Contains(T item)
		{
			// The mask clears the sign bit so the modulo is never negative; a hash of -1 becomes
			// 0x7FFFFFFF. A null reference item throws at GetHashCode.
			int hash_code = item.GetHashCode() & 0x7FFFFFFF;
			int target_bucket = hash_code % BucketCount;
           
			Internal.HashEntry<T> cur;

			// Bucket chains are linked through m_Next and end at -1.
			for (int i = Buckets[target_bucket]; i >= 0; i = cur.m_Next)
			{
				cur = Entries[i];
				if (cur.m_HashCode == hash_code && item.Equals(cur.m_Item))
					return true;
			}

			return false;
		}

		#endregion
		
		#region INRemovable<T> Implementation

		/// <summary>
		/// Removes an item from the set.
		/// </summary>
		/// <param name="item">The item to remove.</param>
		public void Remove(T item)
		{
			// Same masking as in Contains, so the stored hash codes compare equal.
			int hash_code = item.GetHashCode() & 0x7FFFFFFF;
			int target_bucket = hash_code % BucketCount;
			int prev = -1;

			Internal.HashEntry<T> cur;

			for (int i = Buckets[target_bucket]; i >= 0; i = cur.m_Next)
			{
				cur = Entries[i];
				if (cur.m_HashCode == hash_code && item.Equals(cur.m_Item))
				{
					// item found. remove it
					if (prev < 0)
					{
						// remove from start
						Buckets[target_bucket] = cur.m_Next;
					}
					else
					{
						// remove at middle
						Entries[prev].m_Next = cur.m_Next;
					}
                   
					// reset this free node's state
					cur.m_HashCode = -1;
					// The free list is threaded through m_Next, and this freed entry becomes its
					// head.
					cur.m_Next = FreeListHead;
					cur.m_Item = default(T);

					// update the node
					Entries[i] = cur;

					// this node is now the first free node. 
					// The previous first free node is now the second one
					FreeListHead = i;

					// one item less in the map
					ItemCount--;
					return;
				}

				// prev lets a match in the middle of a chain be unlinked from its predecessor.
				prev = i;
			}
		}

		#endregion

		#region INAddable<T> Implementation

		/// <summary>
		/// Adds an item to the set.
		/// </summary>
		/// <param name="item">The item to add.</param>
		public void Add(T item)
		{
			int hash_code = item.GetHashCode() & 0x7FFFFFFF;
			int target_bucket = hash_code % BucketCount;

			Internal.HashEntry<T> cur;
			for (int i = Buckets[target_bucket]; i >= 0; i = cur.m_Next)
			{
				cur = Entries[i];

				// An equal item replaces the stored one, so Count is unchanged and the latest
				// instance is kept.
				if (cur.m_HashCode == hash_code && item.Equals(cur.m_Item))
				{
					// store the new one and leave
					Entries[i].m_Item = item;
					return;
				}
			}
           
			int target_node;

			// Freed entries are reused before fresh slots, so Grow runs only when no entry is
			// free.
			if (FreeListHead < 0)
			{
				// if no flag node is free see if we must grow the map
				if (ItemCount == BucketCount)
				{
					// grow the map and rehash it
					Grow();

					// get the target bucket in the new state
					target_bucket = hash_code % BucketCount;
				}
                
				// allocate a new node
				target_node = UsedSlotCount++;
			}
			else
			{
				// use the flag node
				target_node = FreeListHead;

				// update the first flag node
				FreeListHead = Entries[target_node].m_Next;
			}

			// New entries go to the head of their bucket chain.
			cur.m_Next = Buckets[target_bucket];
			cur.m_HashCode = hash_code;
			cur.m_Item = item;

			Entries[target_node] = cur;
			Buckets[target_bucket] = target_node;

			ItemCount++;
		}

		#endregion

		#region INClearable Implemenetation

		/// <summary>
		/// Removes all items from the set.
		/// </summary>
		public void Clear()
		{
			if (ItemCount == 0)
				return;

			// Clear resets only the entries actually used. The arrays keep their size.
			for (int i = 0; i < BucketCount; i++)
				Buckets[i] = -1;

			// reset all nodes
			for (int i = 0; i < UsedSlotCount; i++)
			{
				Entries[i] = Internal.HashEntry<T>.FreeNode;
			}

			ItemCount = 0;

			FreeListHead = -1;
			UsedSlotCount = 0;
		}

		#endregion
        
		#region INArrayable<T> Implementation

		/// <summary>
		/// Copies the elements of the set to the specified array starting from the specified index.
		/// </summary>
		/// <param name="array">The array to copy to.</param>
		/// <param name="arrayIndex">The index in the provided array from which the dynamic array will be copied.</param>
		public void CopyTo(T[] array, int arrayIndex)
		{
			Internal.UniqueSetIterator<T> it = new Internal.UniqueSetIterator<T>(this);
			while (it.MoveNext())
			{
				// The array needs room for Count items from arrayIndex.
				array[arrayIndex++] = it.m_CurNode.m_Item;
			}
		}		

		#endregion

		#region INDynamicSet<T> Implementation

		/// <summary>
		/// Adds an item to the set if it is not equal to null.
		/// </summary>
		/// <param name="item">The item to add.</param>
		public void AddNoNull(T item)
		{
			// Filters null for reference types, because Add would throw on item.GetHashCode().
			if (item == null)
				return;
			Add(item);
		}
		/// <summary>
		/// Adds a range of items to the set.
		/// </summary>
		/// <param name="set">The iterator to get the items from.</param>
		public void AddRange(INSet<T> set)
		{
			AddRange(set.GetIterator());
		}
		/// <summary>
		/// Adds a range of items to the set.
		/// </summary>
		/// <param name="it">The iterator to get the items from.</param>
		public void AddRange(INIterator<T> it)
		{
			while (it.MoveNext())
				Add(it.Current);
		}
		/// <summary>
		/// Adds a range of items to the set.
		/// </summary>
		/// <param name="arr">The array to get the items from.</param>
		public void AddRange(T[] arr)
		{
			int count = arr.Length;
			for (int i = 0; i < count; i++)
				Add(arr[i]);
		}
		/// <summary>
		/// Adds a range of items to the set.
		/// </summary>
		/// <param name="arr">The array to get the items from.</param>
		/// <param name="count">The count of the items to add.</param>
		public void AddRange(T[] arr, int count)
		{
			for (int i = 0; i < count; i++)
				Add(arr[i]);
		}
		/// <summary>
		/// Adds a range of items to the set.
		/// </summary>
		/// <param name="arr">The array to get the items from.</param>
		/// <param name="start">The index where to start.</param>
		/// <param name="count">The count of the items to add.</param>
		public void AddRange(T[] arr, int start, int count)
		{
			// count becomes the exclusive end. Example: start 2 and count 3 add indices 2, 3 and
			// 4.
			count += start;
			for (int i = start; i < count; i++)
				Add(arr[i]);
		}        
		/// <summary>
		/// Creates and returns an array that contains copy the values from the set.
		/// </summary>
		/// <returns>The new C# array.</returns>
		public T[] ToArray()
		{
			if (ItemCount == 0)
				return NArrayHelpers<T>.Empty;

			T[] ret = new T[ItemCount];

			CopyTo(ret, 0);

			return ret;
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// Tries to find the stored item that equals the specified one.
		/// </summary>
		/// <param name="item">The item to search for.</param>
		/// <param name="value">Out parameter holsing the value of the item.</param>
		/// <returns>True if item is found, False otherwise</returns>
		internal bool TryFind(T item, out T value)
		{
			int hash_code = item.GetHashCode() & 0x7FFFFFFF;
			int target_bucket = hash_code % BucketCount;

			Internal.HashEntry<T> cur;

			for (int i = Buckets[target_bucket]; i >= 0; i = cur.m_Next)
			{
				cur = Entries[i];
				if (cur.m_HashCode == hash_code && item.Equals(cur.m_Item))
				{
					value = cur.m_Item;
					return true;
				}
			}

			value = default(T);
			return false;
		}

		#endregion

		#region Implementation

		/// <summary>
		/// Initializes the set with the specified parameters.
		/// </summary>
		/// <param name="capacity">The capacity to initialize the set with.</param>
		/// <param name="capacityIsSpecified">specifies if the specified capacity is known before creating the object (if the user specifies specific capacity).</param>
		private void Initialize(int capacity, bool capacityIsSpecified)
		{
			// initialize the local fields
			if (!capacityIsSpecified)
			{
				// Without a caller capacity the value is taken as-is, with no prime rounding.
				BucketCount = capacity;
			}
			else
			{
				// Negative values are raised to 0 before GetPrime.
				BucketCount = Internal.PrimeHelper.GetPrime(NMath.Max(0, capacity));
			}

			ItemCount = 0;

			// create the buckets array and fill it with invalid entry
			Buckets = new int[BucketCount];
			for (int i = 0; i < BucketCount; i++)
				Buckets[i] = -1;

			// allocate the initial nodes array
			Entries = new Internal.HashEntry<T>[BucketCount];

			// reset each node
			for (int i = 0; i < BucketCount; i++)
				Entries[i] = Internal.HashEntry<T>.FreeNode;

			// no flag node is present
			FreeListHead = -1;

			// allocate 0 items in the nodes
			UsedSlotCount = 0;
		}

		/// <summary>
		/// Called when the map must grow
		/// </summary>
		private void Grow()
		{
			// set the new bucket count according to the current one
			BucketCount = Internal.PrimeHelper.GetPrime(BucketCount * 2);

			int i;

			// store the new bucket count localy
			int new_bucket_count = BucketCount;

			// create the new buckets array
			int[] new_buckets = new int[new_bucket_count];

			// reset each element
			for (i = 0; i < new_bucket_count; i++)
				new_buckets[i] = -1;

			// create the new array of nodes
			Internal.HashEntry<T>[] new_nodes = new Internal.HashEntry<T>[new_bucket_count];

			// copy the old nodes to the new ones
			NArrayHelpers<Internal.HashEntry<T>>.Copy(Entries, 0, new_nodes, 0, UsedSlotCount);

			// process each node and store it in the new buckets
			for (i = 0; i < UsedSlotCount; i++)
			{
				// Grow runs only when the free list is empty, so every slot below UsedSlotCount is
				// live with a non-negative hash. A free -1 entry here would give a negative bucket
				// index. Prepending reverses the order within each bucket.
				int target_bucket = new_nodes[i].m_HashCode % new_bucket_count;
				new_nodes[i].m_Next = new_buckets[target_bucket];
				new_buckets[target_bucket] = i;
			}

			// init the free nodes
			for (i = UsedSlotCount; i < new_bucket_count; i++)
			{
				// Slots beyond the used range start out marked free.
				new_nodes[i] = Internal.HashEntry<T>.FreeNode;
			}

			// reset the local fields
			Buckets = new_buckets;
			Entries = new_nodes;
		}

		#endregion

		#region Fields

		/// <summary>
		/// Holds the nodes array
		/// </summary>
		internal Internal.HashEntry<T>[] Entries;

		/// <summary>
		/// Holds the array of buckets in the map
		/// </summary>
		internal int[] Buckets;

		/// <summary>
		/// Holds the amount of buckets in the map
		/// </summary>
		internal int BucketCount;

		/// <summary>
		/// Holds the count of the items in the map.
		/// </summary>
		internal int ItemCount;

		/// <summary>
		/// Holds the count of the items in the nodes array.
		/// </summary>
		internal int UsedSlotCount;

		/// <summary>
		/// Holds the first flag node
		/// </summary>
		internal int FreeListHead;
               
		/// <summary>
		/// Holds the default capacity
		/// </summary>
		private const int DefaultCapacity = 7;

		#endregion
	}
}
