namespace Nevron.Nov.DataStructures
{
	/// <summary>
	/// Represents an hash based map.
	/// </summary>
	/// <typeparam name="TKey">The type of the keys in the map.</typeparam>
	/// <typeparam name="TValue">The type of the values in the map.</typeparam>
	public class NMap<TKey, TValue> : INMap<TKey, TValue>, INRecyclable
    {
		#region Internal Fields

		/// <summary>
		/// The layout matches NUniqueSet, with NextFreeIndex playing the role of UsedSlotCount.
		/// </summary>
		internal Internal.MapEntry<TKey, TValue>[] Entries;
		internal int[] Buckets;
		internal int BucketCount;
		internal int ItemCount;
		internal int FreeListHead;
		internal int NextFreeIndex;
		internal KeysCollection KeysCache;
		internal ValuesCollection ValuesCache;
		/// <summary>
		/// TryGet and SetInternal compare keys with KeyComparer, while Contains and Remove call the
		/// key's own Equals.
		/// </summary>
		internal System.Collections.Generic.EqualityComparer<TKey> KeyComparer;

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor creating an instance of NMap
		/// </summary>
		public NMap()
		{
			// The default 3 passes through GetPrime, unlike NUniqueSet's default.
			Initialize(DefaultCapacity);
		}
		/// <summary>
		/// Constructor creating an instance of NMap with the specified capacity.
		/// </summary>
		/// <param name="capacity">The initial capacity of the map.</param>
		public NMap(int capacity)
		{
			Initialize(capacity);
		}
		/// <summary>
		/// Constructor creating an instance of NMap.
		/// </summary>
		/// <param name="it">Iterator, used to copy the pairs from.</param>
		public NMap(INIterator<NKeyValuePair<TKey, TValue>> it)
		{
			Initialize(DefaultCapacity);

			// Add throws ArgumentException when the source repeats a key.
			while (it.MoveNext())
				Add(it.Current);
		}
		/// <summary>
		/// Constructor creating an instance of NMap.
		/// </summary>
		/// <param name="set">Set, used to copy the pairs from.</param>
		public NMap(INSet<NKeyValuePair<TKey, TValue>> set)
		{
			Initialize(set.Count);

			INIterator<NKeyValuePair<TKey, TValue>> it = set.GetIterator();
			while (it.MoveNext())
			{
				NKeyValuePair<TKey, TValue> item = it.Current;
				// Add throws ArgumentException when the source repeats a key.
				Add(item.Key, item.Value);
			}
		}
		#endregion

		#region INRecyclable Members

		/// <summary>
		/// Recycles the internal state of the object.
		/// </summary>
		public void Recycle()
		{
			Clear();
		}

		#endregion

		#region INIterable<T> Implementation

		/// <summary>
		/// Returns an iterator that can iterate the items in the set.
		/// </summary>
		/// <returns>The iterator.</returns>
		public INIterator<NKeyValuePair<TKey, TValue>> GetIterator()
		{
			return new Internal.MapEnumerator<TKey, TValue>(this);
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

		#region INContains<TKey> Members

		/// <summary>
		/// Determines whether the specified key is contained in the map.
		/// </summary>
		/// <param name="key">The item to check.</param>
		/// <returns>true if the key is contained, false otherwise</returns>
		public bool Contains(TKey key)
		{
			// A null reference key throws at GetHashCode. The mask keeps the bucket index
			// non-negative.
			int hash_code = key.GetHashCode() & 0x7FFFFFFF;
			int target_bucket = hash_code % BucketCount;

			Internal.MapEntry<TKey, TValue> cur;
			TKey other = default(TKey);
			bool otherDefined = false;

			for (int i = Buckets[target_bucket]; i >= 0; i = cur.m_Next)
			{
				cur = Entries[i];
				if (cur.m_HashCode == hash_code)
				{
					// calculate other only once if needed
					if (!otherDefined)
					{
						other = key;
						otherDefined = true;
					}

					if (cur.m_Key.Equals(other))
						return true;
				}
			}

			return false;
		}

		#endregion

		#region INMap<TKey, TValue> Members

		/// <summary>
		/// Tries to get the value of the specified key.
		/// </summary>
		/// <param name="key">The key whoes value to get.</param>
		/// <param name="value">Outparameter holding the value if the operation succeeeds.</param>
		/// <returns>true if the operation succeeds, false otherwise</returns>
		public bool TryGet(TKey key, out TValue value)
		{
			int hash_code = key.GetHashCode() & 0x7FFFFFFF;
			int target_bucket = hash_code % BucketCount;

			Internal.MapEntry<TKey, TValue> cur;

			for (int i = Buckets[target_bucket]; i >= 0; i = cur.m_Next)
			{
				cur = Entries[i];
				if (cur.m_HashCode == hash_code && KeyComparer.Equals(cur.m_Key, key))
				{
					value = cur.m_Value;
					return true;
				}
			}

			value = default(TValue);
			return false;
		}
		/// <summary>
		/// Gets the value for the specified key.
		/// </summary>
		/// <param name="key">The key whoes value to get.</param>
		/// <returns>The value.</returns>
		public TValue Get(TKey key)
		{
			TValue ret;
			if (TryGet(key, out ret))
				return ret;

			// A missing key raises a plain System.Exception, not ArgumentException.
			throw new System.Exception("Key not found");
		}
		/// <summary>
		/// Allows you to sets/gets the value for the specified key in the dictionary.
		/// </summary>
		/// <param name="key">The key of the item to set.</param>
		/// <returns>The value of the item for the specified key.</returns>
		/// <exception cref="System.Exception">key not found</exception>
		public TValue this[TKey key]
		{
			get
			{
				TValue ret;
				if (TryGet(key, out ret))
					return ret;

				throw new System.Exception("Key not found");
			}
			set
			{
				// The setter inserts or overwrites and never throws on an existing key.
				SetInternal(key, value, false);
			}
		}
		/// <summary>
		/// Sets the value for the specified key.
		/// </summary>
		/// <param name="key">The key whoes value to set.</param>
		/// <param name="value">The value that must be stored.</param>
		public void Set(TKey key, TValue value)
		{
			SetInternal(key, value, false);
		}

		/// <summary>
		/// Removes an item by its specified key.
		/// </summary>
		/// <param name="key">The key of the item to remove.</param>
		public void Remove(TKey key)
		{
			// Same masking as SetInternal, so stored hash codes compare equal.
			int hash_code = key.GetHashCode() & 0x7FFFFFFF;
			int target_bucket = hash_code % BucketCount;
			int prev = -1;

			Internal.MapEntry<TKey, TValue> cur;

			for (int i = Buckets[target_bucket]; i >= 0; i = cur.m_Next)
			{
				cur = Entries[i];
				if (cur.m_HashCode == hash_code && key.Equals(cur.m_Key))
				{
					// item found. remove it
					if (prev < 0)
					{
						Buckets[target_bucket] = cur.m_Next;
					}
					else
					{
						Entries[prev].m_Next = cur.m_Next;
					}
                   
					// reset this free node's state
					cur.m_HashCode = -1;
					cur.m_Next = FreeListHead;
					cur.m_Key = default(TKey);
					cur.m_Value = default(TValue);

					// update the node
					Entries[i] = cur;

					// this node is now the first free node. 
					// The previous first free node is now the node next to this one
					FreeListHead = i;
					ItemCount--;
					return;
				}

				// prev lets a match in the middle of a chain be unlinked from its predecessor.
				prev = i;
			}
		}

		#endregion

		#region INAddable<NKeyValuePair<TKey, TValue>> Members

		/// <summary>
		/// Adds a KeyValuePair to the map
		/// </summary>
		/// <param name="item">The item to add</param>
		public void Add(NKeyValuePair<TKey, TValue> item)
		{
			SetInternal(item.Key, item.Value, true);
		}

		#endregion

		#region INClearable Members

		/// <summary>
		/// Clears the items in the map.
		/// </summary>
		public void Clear()
		{
			if (ItemCount == 0)
				return;

			for (int i = 0; i < BucketCount; i++)
				Buckets[i] = -1;

			// Only entries actually used are reset. The arrays keep their size.
			for (int i = 0; i < NextFreeIndex; i++)
			{
				Entries[i] = Internal.MapEntry<TKey, TValue>.FreeNode;
			}

			ItemCount = 0;

			FreeListHead = -1;
			NextFreeIndex = 0;
		}

		#endregion

		#region INArray<NKeyValuePair<TKey, TValue>> Implementation

		/// <summary>
		/// Ensures that the map contains the specified item.
		/// </summary>
		/// <param name="item">The item to check.</param>
		/// <returns>true if the map contains the item, false otherwise.</returns>
		public bool Contains(NKeyValuePair<TKey, TValue> item)
		{
			TValue v;
			if (!TryGet(item.Key, out v))
			{
				// item not found
				return false;
			}

			// The key matched, so the pair is present only if the values are also equal;
			// SafeEquals covers null values.
			return NSystem.SafeEquals(item.Value, v);
		}
		/// <summary>
		/// Removes an item from the set.
		/// </summary>
		/// <param name="item">The item to remove.</param>
		public void Remove(NKeyValuePair<TKey, TValue> item)
		{
			if (Contains(item))
			{
				// Checking first means a pair whose value differs leaves the key in place.
				Remove(item.Key);
			}
		}
		/// <summary>
		/// Copies the elements of the set to the specified array starting from the specified index.
		/// </summary>
		/// <param name="array">The array to copy to.</param>
		/// <param name="arrayIndex">The index in the provided array from which the dynamic array will be copied.</param>
		public void CopyTo(NKeyValuePair<TKey, TValue>[] array, int arrayIndex)
		{
			Internal.MapEnumerator<TKey, TValue> it = new Internal.MapEnumerator<TKey, TValue>(this);
			while (it.MoveNext())
			{
				array[arrayIndex++] = it.Current;
			}
		}
		/// <summary>
		/// Creates and returns an array that contains copy of the values in the set.
		/// </summary>
		/// <returns>The new C# array.</returns>
		public NKeyValuePair<TKey, TValue>[] ToArray()
		{
			return Internal.CollectionChecks.ToArray<NKeyValuePair<TKey, TValue>>(this);
		}

		#endregion

		#region INDynamicDictionary<TKey, TValue> Members

	   /// <summary>
	   /// Returns the keys contained in this dictionary.
	   /// </summary>
		public INSet<TKey> Keys
		{
			get
			{
				// The view is created lazily and reads the map live, so later changes show through
				// it. Initialize sets it back to null.
				if (KeysCache == null)
				{
					KeysCache = new KeysCollection(this);
				}

				return KeysCache;
			}
		}
		/// <summary>
		/// Returns the values contained in this dictionary.
		/// </summary>
		public INSet<TValue> Values
		{
			get
			{
				if (ValuesCache == null)
				{
					ValuesCache = new ValuesCollection(this);
				}

				return ValuesCache;
			}
		}
		/// <summary>
		/// Adds the specified key and value to the dictionary.
		/// </summary>
		/// <param name="key">The key whoes value to add.</param>
		/// <param name="value">The value to add.</param>
		/// <exception cref="System.ArgumentException">Key already exists</exception>
		public void Add(TKey key, TValue value)
		{
			SetInternal(key, value, true);
		}

		#endregion

		#region Implementation

		/// <summary>
		/// Initializes local fields
		/// </summary>
		/// <param name="capacity">The initial capacity</param>
		private void Initialize(int capacity)
		{
			// initialize the local fields                        
			KeyComparer = System.Collections.Generic.EqualityComparer<TKey>.Default;
			// Negative capacities are raised to 0, and the bucket count is always a prime from
			// GetPrime.
			BucketCount = capacity = Internal.PrimeHelper.GetPrime(NMath.Max(0, capacity));
			ItemCount = 0;

			// create the buckets array and fill it with invalid entry
			int[] buckets = new int[capacity];
			for (int i = 0; i < capacity; i++)
				buckets[i] = -1;
			Buckets = buckets;
			
			// allocate the initial nodes array
			Internal.MapEntry<TKey, TValue>[] nodes = new Internal.MapEntry<TKey, TValue>[capacity];

			// reset each node
			for (int i = 0; i < capacity; i++)
				nodes[i] = Internal.MapEntry<TKey, TValue>.FreeNode;
			Entries = nodes;

			// no flag node is present
			FreeListHead = -1;

			// allocate 0 items in the nodes
			NextFreeIndex = 0;

			// reset the readonly wrappers
			KeysCache = null;
			ValuesCache = null;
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

			// store the current item count localy
			int cur_item_count = NextFreeIndex;

			// create the new buckets array
			int[] new_buckets = new int[new_bucket_count];

			// reset each element
			for (i = 0; i < new_bucket_count; i++)
				new_buckets[i] = -1;

			// create the new array of nodes
			Internal.MapEntry<TKey, TValue>[] new_nodes = new Internal.MapEntry<TKey, TValue>[new_bucket_count];

			// copy the old nodes to the new ones
			NArrayHelpers<Internal.MapEntry<TKey, TValue>>.Copy(Entries, 0, new_nodes, 0, cur_item_count);

			// process each node and store it in the new buckets
			for (i = 0; i < cur_item_count; i++)
			{
				// The entry is read, relinked and written back, so the new link lands in the array
				// whether MapEntry is a struct or a class.
				Internal.MapEntry<TKey, TValue>  n = new_nodes[i];
				int target_bucket = n.m_HashCode % new_bucket_count;
				n.m_Next = new_buckets[target_bucket];
				new_buckets[target_bucket] = i;

				new_nodes[i] = n;
			}

			// init the free nodes
			for (i = cur_item_count; i < new_bucket_count; i++)
			{
				new_nodes[i] = Internal.MapEntry<TKey, TValue>.FreeNode;
			}

			// reset the local fields
			Buckets = new_buckets;
			Entries = new_nodes;
		}

		/// <summary>
		/// Sets the value for the specified key.
		/// </summary>
		/// <param name="key">The key whoes value to set.</param>
		/// <param name="value">The value that must be stored.</param>
		/// <param name="add">determines if we SHOULD or SHOULD NOT add the vlaue.</param>
		/// <exception cref="System.ArgumentException">Key already exists;key</exception>
		private void SetInternal(TKey key, TValue value, bool add)
		{
			// calculate the hash of the key
			int hash_code = key.GetHashCode() & 0x7fffffff;
			int target_bucket = hash_code % BucketCount;

			// search if the key exists. if yes see if we must 'add' it or update it.
			Internal.MapEntry<TKey, TValue> cur;

			for (int i = Buckets[target_bucket]; i >= 0; i = cur.m_Next)
			{
				cur = Entries[i];
				if (cur.m_HashCode == hash_code && KeyComparer.Equals(cur.m_Key, key))
				{
					// The duplicate check throws before anything is changed, so a failed Add
					// leaves the map intact.
					if (add)
						throw new System.ArgumentException("Key already exists", "key");

					// just store the new value and leave
					cur.m_Value = value;
					// Writing back keeps the updated value whether MapEntry is a struct or a
					// class.
					Entries[i] = cur;
					return;
				}
			}

			int target_node;

			// if no flag node is free see if we must grow the map
			if (FreeListHead < 0)
			{
				// The entries array has length BucketCount, so fresh slots run out at load factor
				// 1.
				if (ItemCount == BucketCount)
				{
					// grow the map and rehash it
					Grow();

					// get the target bucket in the new state
					target_bucket = hash_code % BucketCount;
				}

				// allocate a new node
				target_node = NextFreeIndex++;
			}
			else
			{
				// use the flag node
				target_node = FreeListHead;

				// update the first flag node
				FreeListHead = Entries[target_node].m_Next;
			}

			// store the node in the target bucket
			cur.m_Next = Buckets[target_bucket];
			// New entries go to the head of their bucket chain.
			cur.m_HashCode = hash_code;
			cur.m_Key = key;
			cur.m_Value = value;

			Entries[target_node] = cur;
			Buckets[target_bucket] = target_node;

			ItemCount++;
		}

		#endregion

		/// <summary>
		/// Class representing an pseudo-readonly, map keys set.
		/// </summary>
		internal class KeysCollection : INSet<TKey>
		{
			#region Constructors

			/// <summary>
			/// Constructor creating an instance of KeysCollection
			/// </summary>
			/// <param name="dictionary">The underlying map.</param>
			internal KeysCollection(NMap<TKey, TValue> dictionary)
			{
				m_Map = dictionary;
			}

			#endregion

			#region INCountable<TKey> Members

			/// <summary>
			/// Gets the count of the items in the set.
			/// </summary>
			public int Count
			{
				get { return m_Map.ItemCount; }
			}

			#endregion

			#region INContains<TKey> Members

			/// <summary>
			/// Calls Contains(item) on the underlying map.
			/// </summary>
			/// <param name="item">The key to check.</param>
			/// <returns>True if the map contains the key, False otherwise.</returns>
			public bool Contains(TKey item)
			{
				return m_Map.Contains(item);
			}

			#endregion

			#region INIterable<TKey> Members

			/// <summary>
			/// Gets the iterator
			/// </summary>
			/// <returns>The iterator.</returns>
			public INIterator<TKey> GetIterator()
			{
				// The key iterator walks the map's entries live, so changing the map during
				// iteration affects what it returns.
				return new KeyIterator(new Internal.MapEnumerator<TKey, TValue>(m_Map));
			}

			#endregion

			#region INArray<TKey> Members

			/// <summary>
			/// Copies the mapo items to the specified array starting from arrayIndex.
			/// </summary>
			/// <param name="array">The array to copy to</param>
			/// <param name="arrayIndex">The index of the first element in the array</param>
			public void CopyTo(TKey[] array, int arrayIndex)
			{
				Internal.MapEnumerator<TKey, TValue> it = new Internal.MapEnumerator<TKey, TValue>(m_Map);
				while (it.MoveNext())
				{
					// get the current key
					array[arrayIndex++] = it.m_CurNode.m_Key;
				}
			}
			/// <summary>
			/// Copies the map items to a new c# array and returns it.
			/// </summary>
			/// <returns>The array</returns>
			public TKey[] ToArray()
			{
				return Internal.CollectionChecks.ToArray<TKey>(this);
			}

			#endregion

			#region Public Methods

			/// <summary>
			/// A struct used for iterating through the keys set.
			/// </summary>
			private struct KeyIterator : INIterator<TKey>
			{
				#region Constructors

				internal KeyIterator(Internal.MapEnumerator<TKey, TValue> it)
				{
					m_Iterator = it;
				}

				#endregion

				#region Current

				public TKey Current
				{
					// Reads the key of the entry the enumerator is currently on.
					get { return m_Iterator.m_CurNode.m_Key; }
				}

				#endregion

				#region Public Methods

				public bool MoveNext()
				{
					return m_Iterator.MoveNext();
				}
				public void Reset()
				{
					m_Iterator.Reset();
				}

				#endregion

				#region Fields

				private Internal.MapEnumerator<TKey, TValue> m_Iterator;

				#endregion
			}
			#endregion
            
			#region Fields

			/// <summary>
			/// Holds the underlying map.
			/// </summary>
			private NMap<TKey, TValue> m_Map;

			#endregion
		}
		/// <summary>
		/// Class representing an pseudo-readonly, map values set.
		/// </summary>
		internal class ValuesCollection : INSet<TValue>
		{
			#region Constructors

			/// <summary>
			/// Constructor creating an instance of ValuesCollection.
			/// </summary>
			/// <param name="dictionary">The underlying map.</param>
			internal ValuesCollection(NMap<TKey, TValue> dictionary)
			{
				m_Map = dictionary;
			}

			#endregion

			#region INCountable<TValue> Members

			/// <summary>
			/// Gets the count of the items in the set.
			/// </summary>
			public int Count
			{
				get { return m_Map.ItemCount; }
			}

			#endregion

			#region INContains<TValue> Members

			/// <summary>
			/// Iterates this set and returns true if any value of this set equals item
			/// </summary>
			/// <param name="item">The value to check.</param>
			/// <returns>True if the value is found, False otherwise.</returns>
			public bool Contains(TValue item)
			{
				Internal.MapEnumerator<TKey, TValue> it = new Internal.MapEnumerator<TKey, TValue>(m_Map);
				// The null case is kept separate because item.Equals would throw on a null item.
				if (item == null)
				{
					while (it.MoveNext())
					{
						if (it.m_CurNode.m_Value == null)
							return true;
					}
				}
				else
				{
					while (it.MoveNext())
					{
						// A linear scan over all entries, since values are not hashed.
						if (item.Equals(it.m_CurNode.m_Value))
							return true;
					}
				}

				return false;
			}

			#endregion

			#region INIterable<TValue> Members

			/// <summary>
			/// Gets the iterator
			/// </summary>
			/// <returns>The iterator.</returns>
			public INIterator<TValue> GetIterator()
			{
				return new ValueIterator(new Internal.MapEnumerator<TKey, TValue>(m_Map));
			}

			#endregion

			#region INArray<TValue> Members

			/// <summary>
			/// Copies the mapo items to the specified array starting from arrayIndex.
			/// </summary>
			/// <param name="array">The array to copy to</param>
			/// <param name="arrayIndex">The index of the first element in the array</param>
			public void CopyTo(TValue[] array, int arrayIndex)
			{
				Internal.MapEnumerator<TKey, TValue> it = new Internal.MapEnumerator<TKey, TValue>(m_Map);
				while (it.MoveNext())
				{
					array[arrayIndex++] = it.m_CurNode.m_Value;
				}
			}
			/// <summary>
			/// Copies the map items to a new c# array and returns it.
			/// </summary>
			/// <returns>The array</returns>
			public TValue[] ToArray()
			{
				return Internal.CollectionChecks.ToArray<TValue>(this);
			}

			#endregion

			#region Public Methods

			/// <summary>
			/// A struct used for iterating through the values set.
			/// </summary>
			private struct ValueIterator : INIterator<TValue>
			{
				#region Constructors

				internal ValueIterator(Internal.MapEnumerator<TKey, TValue> it)
				{
					m_Iterator = it;
				}

				#endregion

				#region Current

				public TValue Current
				{
					get { return m_Iterator.m_CurNode.m_Value; }
				}

				#endregion

				#region Public Methods

				public bool MoveNext()
				{
					return m_Iterator.MoveNext();
				}
				public void Reset()
				{
					m_Iterator.Reset();
				}

				#endregion

				#region Fields

				private Internal.MapEnumerator<TKey, TValue> m_Iterator;

				#endregion
			}
			#endregion
            
			#region Fields

			/// <summary>
			/// Holds the underlying map.
			/// </summary>
			private NMap<TKey, TValue> m_Map;

			#endregion
		}

		#region Constants

		/// <summary>
		/// Holds the default assumed capacity.
		/// </summary>
		private const int DefaultCapacity = 3;

		#endregion
	}
}
