namespace Nevron.Nov.DataStructures
{
	/// <summary>
	/// Specifies a key/value indexed set type.
	/// <typeparam name="K">The type of the keys.</typeparam>
	/// <typeparam name="V">The type of the values.</typeparam>
	/// </summary>
	public interface INMap<K, V> : INDynamicSet<NKeyValuePair<K, V>>, INContains<K>, INRemovable<K>
	{
		/// <summary>
		/// Gets the a value for a given key.
		/// </summary>
		/// <param name="key">The key to search by.</param>
		/// <returns>The value for the given key, otherwise default(T).</returns>
		V Get(K key);

		/// <summary>
		/// Tries to get the value by key.
		/// </summary>
		/// <param name="key">The key to search by.</param>
		/// <param name="value">The value of the item with the given key, if found.</param>
		/// <returns>True if the value was found by the specified key, false otherwise.</returns>
		bool TryGet(K key, out V value);

		/// <summary>
		/// Sets the specified key to the given value. If the given key does not already exists, a new record will be created for it.
		/// </summary>
		/// <param name="key">The key to set.</param>
		/// <param name="value">The value to set.</param>
		void Set(K key, V value);
				
		/// <summary>
		/// Adds a new value by key to the set.
		/// </summary>
		/// <param name="key">The key to search by.</param>
		/// <param name="value">The value to add.</param>
		void Add(K key, V value);

		/// <summary>
		/// Indexer. Equivalent to calling Get or Set.
		/// </summary>
		V this[K key]
		{
			// Get behaves like Get(key).
			get;
			// Set behaves like Set(key, value), which creates the record when the key is missing.
			set;
		}

		/// <summary>
		/// Gets a set with all the keys in the set.
		/// </summary>
		INSet<K> Keys
		{
			// A set of all keys in the map.
			get;
		}

		/// <summary>
		/// Gets a set with all the values in the set.
		/// </summary>
		INSet<V> Values
		{
			// A set of all values in the map, one for each key.
			get;
		}
	}
}
