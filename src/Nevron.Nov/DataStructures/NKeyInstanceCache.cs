using Nevron.Nov.Internal;

namespace Nevron.Nov.DataStructures
{
	/// <summary>
	/// Provides a key based instance cache. Instances are actually created on demand.
	/// Creation should be implemented in the CreateValue() method
	/// </summary>
	public abstract class NKeyInstanceCache<K, V> where V : class
	{
		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		protected NKeyInstanceCache(int maxItemsCount)
		{
			// One private lock object guards the LRU map, so lookup, creation and insertion happen
			// as one step.
			m_SyncRoot = new object();
			// Each entry weighs 1, so maxItemsCount limits the number of cached instances.
			m_Map = new WeightedLruCache<K, CacheEntry>(maxItemsCount, 1, 1);

		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Fetches the instance for the specified key
		/// </summary>
		public V Fetch(K key)
		{
			CacheEntry fontItem;

            lock (m_SyncRoot)
            {
                // A hit also marks the entry as recently used, so it survives eviction longer.
                if (m_Map.TryGetAndTouch(key, out fontItem))
                    return fontItem.Item;

                // CreateValue runs while the lock is held. A slow factory blocks every other
                // Fetch, and a factory that calls Fetch again on the same thread re-enters this
                // lock.
                fontItem = new CacheEntry(CreateValue(key));
                // The return value of TryAdd is ignored; the new instance is returned even if the
                // map does not keep it.
                m_Map.TryAdd(key, fontItem);

                return fontItem.Item;
            }
		}
		#endregion

		#region Abstract Methods

		/// <summary>
		/// Should create a new instance
		/// </summary>
		protected abstract V CreateValue(K key);
		#endregion

		#region Nested Classes

		/// <summary>
		/// A wrapper that gives every cached value a fixed size of 1 for the weighted cache.
		/// </summary>
		internal class CacheEntry : IResizable
		{
			internal CacheEntry(V item)
			{
				Item = item;
			}

			public int Length
			{
				get
				{
					return 1;
				}
			}

			/// <summary>
			/// There is nothing to compact because the wrapper has a fixed size.
			/// </summary>
			public void Compact()
			{
			}

			internal V Item;
		}
		#endregion

		#region Fields

		private WeightedLruCache<K, CacheEntry> m_Map;
		private object m_SyncRoot;
		#endregion
	}
}
