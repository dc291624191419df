/*
 * Caches values by key through weak references, so cached values can still be garbage-collected.
 * Lookups and additions first drop entries whose target has been collected, then scan the list in
 * insertion order.
 */
using System;

namespace Nevron.Nov.Internal
{
	internal struct WeakEntry<TKey, TValue>
	{
		public TKey Key;
		private System.WeakReference reference;

		public WeakEntry(TKey key, TValue value)
		{
			Key = key;
			reference = new System.WeakReference(value);
		}

		public TValue Value
		{
			get { return (TValue)reference.Target; }
		}
	}

	internal class WeakEntryCache<TKey, TValue>
	{
		internal Nevron.Nov.DataStructures.NList<WeakEntry<TKey, TValue>> Entries;

		public WeakEntryCache()
		{
			Entries = new Nevron.Nov.DataStructures.NList<WeakEntry<TKey, TValue>>();
		}

		internal bool TryGetValue(TKey key, ref TValue value)
		{
			RemoveDeadEntries();

			for (int count = Entries.rk, i = 0; i < count; i++)
			{
				var entry = Entries[i];
				// Keys are compared with Equals. Add does not check for duplicates, so the first
				// matching entry wins.
				if (entry.Key.Equals(key))
				{
					value = entry.Value;
					// The target can be collected after the sweep, so a null here also removes the
					// entry.
					if (value == null)
					{
						Entries.RemoveAt(i);
						return false;
					}

					return true;
				}
			}

			return false;
		}

		internal void Add(TKey key, TValue value)
		{
			RemoveDeadEntries();
			Entries.Add(new WeakEntry<TKey, TValue>(key, value));
		}

		private void RemoveDeadEntries()
		{
			// usefull for validation since there may be many and the storage might have no eviction policy/method
			for (int i = Entries.rk - 1; i >= 0; i--)
			{
				if (Entries[i].Value == null)
					Entries.RemoveAt(i);
			}
		}
	}
}
