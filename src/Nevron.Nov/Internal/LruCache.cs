using System.Collections.Generic;
using Nevron.Nov.DataStructures;

namespace Nevron.Nov.Internal
{
	/// <summary>
	/// The front of Order is the most recently used entry and the back the least recently used one.
	/// Lookup maps each key to its node for constant-time moves.
	/// </summary>
	internal class LruCache<TKey, TValue>
	{
		public class Entry
		{
			public TKey Key;
			public TValue Value;

			public Entry(TKey key, TValue value)
			{
				Key = key;
				Value = value;
			}
		}

		public Nevron.Nov.DataStructures.NChain<Entry> Order;
		public Nevron.Nov.DataStructures.NMap<TKey, NChainNode<Entry>> Lookup;

		public LruCache()
		{
			Order = new Nevron.Nov.DataStructures.NChain<Entry>();
			Lookup = new Nevron.Nov.DataStructures.NMap<TKey, NChainNode<Entry>>();
		}

		// Add an item to the cache
		public void Put(TKey key, TValue value)
		{
			// Adding a key that is already present throws, so callers must Remove it first to
			// replace a value.
			while (Lookup.Contains(key))
			{
				throw new System.ArgumentException("An item with the same key already exists.");
			}

			// If the cache is filled up or approaches its maximum memory usage - kick some part of the
			// cached values
			while (Order.Count > 0 && !CanEvict(value))
			{
				var entry = Order.PopBack().Value;
				Lookup.Remove(entry.Key);

				OnRemoved(entry.Key, entry.Value);
			}

			var node = new Nevron.Nov.DataStructures.NChainNode<Entry>(new Entry(key, value));
			Order.PushFront(node);
			Lookup.Add(key, node);

			OnAdded(key, value);
		}

		// Retrieve an item from the cache
		public bool TryGet(TKey key, out TValue value)
		{
			Nevron.Nov.DataStructures.NChainNode<Entry> node;
			if (Lookup.TryGet(key, out node))
			{
				value = node.Value.Value;

				// A hit moves the entry to the front, which makes it the last to be evicted.
				if (node != Order.PeekFront()) 
				{ 
					// At the begin of the list is the item that was most recently accessed
					Order.Remove(node);
					Order.PushFront(node);
				}

				return true;
			}

			value = default(TValue);
			return false;
		}

		// Clear the cache
		public void Clear()
		{
			// OnRemoved runs for every entry before the storage is emptied.
			var iterator = Order.GetIterator();
			while (iterator.MoveNext())
			{
				OnRemoved(iterator.Current.Value.Key, iterator.Current.Value.Value);
			}

			Order.Clear();
			Lookup.Clear();
		}

		// Remove an item from the cache
		public void Remove(TKey key)
		{
			// An unknown key does nothing and does not call OnRemoved.
			Nevron.Nov.DataStructures.NChainNode<Entry> node;
			if (Lookup.TryGet(key, out node))
			{
				Lookup.Remove(key);
				Order.Remove(node);

				OnRemoved(key, node.Value.Value);
			}
		}

		// memory available for caching checking
		protected virtual bool CanEvict(TValue value)
		{
			return true;
		}

		// Called after an item was added to the cache
		protected virtual void OnAdded(TKey key, TValue value)
		{
		}

		// Called after an item was removed from the cache
		protected virtual void OnRemoved(TKey key, TValue value)
		{
		}

		public int Count
		{
			get { return Order.Count; }
		}
	}
}
