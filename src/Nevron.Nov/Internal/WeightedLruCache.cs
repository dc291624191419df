using Nevron.Nov.DataStructures;

namespace Nevron.Nov.Internal
{
	/// <summary>
	/// Keeps entries ordered from most recently used at the front to least recently used at the
	/// back, and evicts from the back. Each entry's cost is its value's Length, and TotalCost is
	/// kept as the sum of those lengths.
	/// </summary>
	class WeightedLruCache<K, V> : INIterable<NKeyValuePair<K, V>>
		where V : IResizable
	{
		#region Constructor

		/// <summary>
		/// With all limits at zero, only values of Length zero pass the cost check, and MaxCount
		/// zero makes every add first try to evict the oldest entry.
		/// </summary>
		internal WeightedLruCache()
			:
			this(0, 0, 0, 0)
		{
		}

		/// <summary>
		/// The count bound is int.MaxValue, so in practice only cost limits this cache.
		/// </summary>
		internal WeightedLruCache(int maxCost, int minItemCost, int maxItemCost)
			:
			this(int.MaxValue, maxCost, minItemCost, maxItemCost)
		{
		}

		internal WeightedLruCache(int maxCount, int maxCost, int minItemCost, int maxItemCost)
		{
			m_Chain = new NChain<NKeyValuePair<K, V>>();
			m_Map = new NMap<K, NChainNode<NKeyValuePair<K, V>>>();

			m_TotalCost = 0;

			m_MaxCount = maxCount;
			m_MaxCost = maxCost;
			m_MinItemCost = minItemCost;
			m_MaxItemCost = maxItemCost;
		}

		#endregion

		#region INIterable<V> Implementation

		public INIterator<NKeyValuePair<K, V>> GetIterator()
		{
			return m_Chain.Items.GetIterator();
		}

		#endregion

		#region Internal Methods

		// retrieves the value for the given key
		internal bool TryGetAndTouch(K key, out V value)
		{
			NChainNode<NKeyValuePair<K, V>> chainNode;
			if (m_Map.TryGet(key, out chainNode))
			{
				// remove the chain node as we have to move it to the front
				m_Chain.Remove(chainNode);
				// add the chain node to the front
				m_Chain.PushFront(chainNode);

				// return the value
				value = chainNode.Value.Value;
				return true;
			}
			else
			{
				value = default(V);
				return false;
			}
		}
		// adds a value for the key
		internal bool TryAdd(K key, V value)
		{
			int itemCost = value.Length;
			// check for a valid cost
			if (!IsCostValid(itemCost))
			{
				return false;
			}

			// Only one entry is evicted here, which keeps Count within MaxCount as long as nothing
			// raised Count above it beforehand.
			if (Count >= m_MaxCount)
			{
				RemoveNode(m_Chain.PeekBack());
			}

			// Evicts oldest entries until the new item fits in the remaining cost budget. It stops
			// when the map is empty, so an item costing more than MaxCost is still added once
			// everything else is evicted.
			while (m_Map.Count != 0 && m_MaxCost - m_TotalCost < itemCost)
			{
				RemoveNode(m_Chain.PeekBack());
			}

			InsertEntry(key, value);
			return true;
		}
		/// <summary>
		/// Skips every limit check and eviction. The map Add assumes the key is not already
		/// present.
		/// </summary>
		internal void InsertEntry(K key, V value)
		{
			NChainNode<NKeyValuePair<K, V>> chainNode = new NChainNode<NKeyValuePair<K, V>>(new NKeyValuePair<K, V>(key, value));
			m_Chain.PushFront(chainNode);
			m_Map.Add(chainNode.Value.Key, chainNode);
			m_TotalCost += chainNode.Value.Value.Length;
		}
		// removes all from the chain and the map
		internal void Clear()
		{
			// Every value is compacted before the chain and map are dropped, just as single
			// evictions compact theirs.
			INIterator<NChainNode<NKeyValuePair<K, V>>> iterator = m_Chain.GetReverseIterator();
			while (iterator.MoveNext())
			{
				iterator.Current.Value.Value.Compact();
			}

			m_Chain.Clear();
			m_Map.Clear();
			m_TotalCost = 0;
		}
		// checks if the map contains a value for a key
		internal bool ContainsKey(K key)
		{
			return m_Map.Contains(key);
		}
		// removes the node for the given key
		internal void Touch(K key)
		{
			NChainNode<NKeyValuePair<K, V>> chainNode;
			if (m_Map.TryGet(key, out chainNode))
			{
				RemoveNode(chainNode);
			}
		}
		// returns the back node or null if the chain is empty
		internal NChainNode<NKeyValuePair<K, V>> PeekOldest()
		{
			if (Count != 0)
			{
				return m_Chain.PeekBack();
			}
			else
			{
				return null;
			}
		}
		// removes nodes from the chain when Count is bigger or equal to MaxCount
		internal void TrimCount()
		{
			// This loop uses ">=", so it leaves at most MaxCount - 1 entries. That makes room for
			// one more add.
			while (Count != 0 && Count >= m_MaxCount)
			{
				RemoveNode(m_Chain.PeekBack());
			}
		}
		// removes nodes from the chain when TotalCost is bigger than MaxCost
		internal void TrimCost()
		{
			// Evicts oldest entries until TotalCost is no more than MaxCost. Call it after
			// lowering MaxCost.
			while (m_Map.Count != 0 && m_MaxCost < m_TotalCost)
			{
				RemoveNode(m_Chain.PeekBack());
			}
		}

		// removes nodes from the chain when the item cost is not in bounds
		internal void RemoveUnfit()
		{
			if (m_Chain.ItemCount == 0)
			{
				return;
			}
			NChainNode<NKeyValuePair<K, V>> itemNode = m_Chain.PeekBack();
			while (itemNode != null)
			{
				if (!IsCostValid(itemNode.Value.Value.Length))
				{
					NChainNode<NKeyValuePair<K, V>> prevItemNode = itemNode.PrevNode;

					RemoveNode(itemNode);
					itemNode = prevItemNode;
				}
				else
				{
					itemNode = itemNode.PrevNode;
				}
			}
		}

		#endregion

		#region Public Properties
		// gets the Count (number of items in the map)
		internal int Count
		{
			get
			{
				return m_Map.ItemCount;
			}
		}
		// gets/sets the MaxCount
		internal int MaxCount
		{
			get
			{
				return m_MaxCount;
			}
			set
			{
				m_MaxCount = value;
			}

		}
		// gets/sets the MaxCost
		internal int MaxCost
		{
			get
			{
				return m_MaxCost;
			}
			set
			{
				m_MaxCost = value;
			}
		}
		// gets/sets the MaxItemCost
		internal int MaxItemCost
		{
			get
			{
				return m_MaxItemCost;
			}
			set
			{
				m_MaxItemCost = value;
			}
		}
		// gets/sets the MinItemCost
		internal int MinItemCost
		{
			get
			{
				return m_MinItemCost;
			}
			set
			{
				m_MinItemCost = value;
			}
		}
		// gets/sets the TotalCost
		internal int TotalCost
		{
			get
			{
				return m_TotalCost;
			}
			// Setting this directly bypasses the sum of the item lengths, so later evictions
			// subtract from whatever value was set.
			set
			{
				m_TotalCost = value;
			}
		}
		#endregion

		#region Implementation
		// checks if the cost is in bounds
		private bool IsCostValid(int cost)
		{
			return cost >= m_MinItemCost && cost <= m_MaxItemCost;
		}
		// removes chainNode from the Chain and the Map, updates the TotalCost and compacts the value
		private void RemoveNode(NChainNode<NKeyValuePair<K, V>> chainNode)
		{
			m_Chain.Remove(chainNode);
			m_Map.Remove(chainNode.Value.Key);

			// Subtracts the same Length that was added, which relies on the value's Length not
			// changing while it is cached.
			m_TotalCost -= chainNode.Value.Value.Length;

			chainNode.Value.Value.Compact();
		}

		#endregion

		#region Fields

		private NChain<NKeyValuePair<K, V>> m_Chain;
		private NMap<K, NChainNode<NKeyValuePair<K, V>>> m_Map;

		private int m_TotalCost;
		private int m_MaxCost;
		private int m_MaxItemCost;
		private int m_MinItemCost;
		private int m_MaxCount;

		#endregion

	}
}
