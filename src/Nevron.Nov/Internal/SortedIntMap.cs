using System;
using Nevron.Nov.DataStructures;

namespace Nevron.Nov.Internal
{
	/// <summary>
	/// Keeps Keys sorted ascending in parallel with Values, with only the first Count slots in use.
	/// Capacity grows in steps of DefaultCapacity and shrinks back once 4 slots are free.
	/// </summary>
	class SortedIntMap<TValue>
	{
		#region Constructors

		internal SortedIntMap()
		{
			Capacity = Count = 0;
			Keys = NArrayHelpers<int>.Empty;
			Values = NArrayHelpers<TValue>.Empty;
		}
		internal SortedIntMap(int key, TValue value)
		{
			Keys = new int[DefaultCapacity];
			Values = new TValue[DefaultCapacity];

			Keys[0] = key;
			Values[0] = value;

			Capacity = DefaultCapacity;
			Count = 1;
		}
		/// <summary>
		/// Count is set equal to capacity, so every slot counts as a used entry with key 0 and a
		/// default value until the caller fills it.
		/// </summary>
		internal SortedIntMap(int capacity)
		{
			if (capacity == 0)
			{
				Capacity = Count = 0;
				Keys = NArrayHelpers<int>.Empty;
				Values = NArrayHelpers<TValue>.Empty;
				return;
			}

			Capacity = Count = capacity;

			Keys = new int[capacity];
			Values = new TValue[capacity];
		}
		internal SortedIntMap(SortedIntMap<TValue> map)
		{
			// count is ok as we are cloning exactly 
			int count = map.Count;

			if (count == 0)
			{
				Capacity = Count = 0;
				Keys = NArrayHelpers<int>.Empty;
				Values = NArrayHelpers<TValue>.Empty;
				return;
			}

			Capacity = Count = count;
			Keys = new int[count];
			Values = new TValue[count];

			Array.Copy(map.Keys, Keys, count);
			Array.Copy(map.Values, Values, count);
		}

		#endregion

		#region Public Methods

		// try to get the value for the given key, returns a falose when value could not be found
		internal bool TryGetValue(int key, out TValue value)
		{
			if (Count == 0)
			{
				value = default(TValue);
				return false;
			}
			// search in the map items between 0 and the last item
			int start = 0, end = Count - 1;
			// This is a lower-bound search, so start ends at the first key that is >= key. For
			// keys {2,5,9} and key 5: mid=1, Keys[1]=5 is not < 5, so end=1; then mid=0, Keys[0]=2
			// < 5, so start=1, and a match is found at 1.
			while(start < end)
			{
				// get the middle index
				int mid = (start + end) >> 1;

				if (Keys[mid] < key)
					start = mid + 1;
				else
					end = mid;
			}
			if (start == end && Keys[end] == key)
			{
				value = Values[end];
				return true;
			}

			value = default(TValue);
			return false;
		}
		// add a key value pair to the map if key exists replaces its value
		internal void Set(int key, TValue value)
		{
			int keyInsertIndex;
			// get the insert index, if the key already exists - the index of the key is turned else the insert index is returned and the corespoding bool is set to false
			if (!FindSlot(key, out keyInsertIndex))
			{
				// when key is not found then we need to insert at keyInsertIndex
				OpenSlot(keyInsertIndex);
				Keys[keyInsertIndex] = key;
			}
			// if key was found then the item is replaced
			Values[keyInsertIndex] = value;
		}
		// removes the key value pair from the map corresponding to key
		internal bool Remove(int key)
		{
			int keyIndex;
			// check if the key exists and gets its index in the map
			if (!FindSlot(key, out keyIndex))
			{
				// if the key was not found - return false
				return false;
			}
			// removes the item at index keyIndex
			return RemoveAt(keyIndex);
		}
		// gets the index of the key or -1 when the key is not found
		internal int IndexOfKey(int key)
		{
			int last = Count - 1;
			// Maps of up to 5 entries use direct comparisons, and the ordering of the keys allows
			// an early exit when key is outside the first or last key.
			if (last < 4)
			{
				// map is small, compare the items directly
				if (last < 2)
				{
					// When Count is 0, last is -1 and no branch matches, so the method returns -1.
					if (last == 0)
					{
						if (Keys[0] != key)
						{
							return -1;
						}
						return 0;
					}
					if (last == 1)
					{
						if (Keys[0] == key)
						{
							return 0;
						}
						if (Keys[1] == key)
						{
							return 1;
						}
					}
				}
				else
				{
					var items = Keys;
					// The key is known to be greater than Keys[0], so only positions 1 and 2
					// remain to check.
					if (last == 2)
					{
						if (items[0] >= key)
						{
							if (items[0] != key)
							{
								return -1;
							}
							return 0;
						}
						if (items[2] == key)
						{
							return 2;
						}
						if (items[1] == key)
						{
							return 1;
						}
					}
					else
					{
						if (items[0] >= key)
						{
							if (items[0] != key)
							{
								return -1;
							}
							return 0;
						}
						if (items[3] <= key)
						{
							if (items[3] != key)
							{
								return -1;
							}
							return 3;
						}
						if (items[1] == key)
						{
							return 1;
						}
						if (items[2] == key)
						{
							return 2;
						}
					}
				}
			}
			else
			{
				// binary search
				int index;

				// search in the items between 0 and the last item
				int start = 0, end = last;
				int[] items = Keys;
				while (start < end)
				{
					// get the middle index
					index = (start + end) >> 1;

					if (items[index] < key)
						start = index + 1;
					else
						end = index;
				}
				if (start == end && items[end] == key)
				{
					return end;
				}
			}
			return -1;
		}
		// gets the index of the key if it exists or the insert index when the key is not found as bool out
		internal bool FindSlot(int key, out int insertIndex)
		{
			if (Count == 0)
			{
				insertIndex = 0;
				return false;
			}

			int index;

			// search in the items between 0 and the last item
			int start = 0, end = Count - 1;
			int[] items = Keys;
			while (start < end)
			{
				// get the middle index
				index = (start + end) >> 1;

				if (items[index] < key)
					start = index + 1;
				else
					end = index;
			}

			// The search returns the index of a matching key, or the position that keeps Keys
			// sorted. For keys {2,5,9} and key 7, end stops at 2 (Keys[2]=9), and 7 < 9 gives an
			// insert index of 2. For key 12, end stops at 2 and the insert index is 3.
			int foundKey = items[end];
			// check if the current end matches the key (when both are equal to count)
			if (start == end && foundKey == key)
			{
				// key is found - insert index is the end index
				insertIndex = end;
				return true;
			}
			else
			{
				// get the insert index, if the searched key is before the found key - end is the insert index else end+1 is the insert index
				insertIndex = key < foundKey ? end : end + 1;
				// key is not found
				return false;
			}
		}
		// removes the item at the given index
		internal bool RemoveAt(int index)
		{
			// Count is decremented first, so below Count equals the old last index and Count -
			// index is the number of items after the removed one.
			Count--;

			// Returns true only when the map becomes empty; in every other case it returns false.
			if (Count == 0)
			{
				// if we removed the last item then reset the arrays
				Keys = NArrayHelpers<int>.Empty;
				Values = NArrayHelpers<TValue>.Empty;
				Capacity = 0;
				return true; 
			}
			else if (Capacity - Count == 4)
			{
				// copy into new arrays
				Capacity = Count;
				int[] newKeyArray = new int[Capacity];
				TValue[] newValueArray = new TValue[Capacity];

				if (index == 0)
				{
					// copy after index
					Array.Copy(Keys, 1, newKeyArray, 0, Count);
					Array.Copy(Values, 1, newValueArray, 0, Count);
				}
				else if (index == Count)
				{
					// just copy before as nothing is copied after the index
					Array.Copy(Keys, 0, newKeyArray, 0, index);
					Array.Copy(Values, 0, newValueArray, 0, index);
				}
				else
				{
					// copy before index
					Array.Copy(Keys, 0, newKeyArray, 0, index);
					Array.Copy(Values, 0, newValueArray, 0, index);
					// copy after index
					Array.Copy(Keys, index + 1, newKeyArray, index, Count - index );
					Array.Copy(Values, index + 1, newValueArray, index, Count - index);
				}

				Keys = newKeyArray;
				Values = newValueArray;
			}
			else
			{
				// shift the arrays to overwrite the item at index
				if (index != Count)
				{
					Array.Copy(Keys, index + 1, Keys, index, Count - index);
					Array.Copy(Values, index + 1, Values, index, Count - index);
				}
				// The freed slot is cleared so the map no longer references the removed value.
				Values[Count] = default(TValue);
			}
			return false;
		}
		// clears the map
		internal void Clear()
		{
			Keys = NArrayHelpers<int>.Empty;
			Values = NArrayHelpers<TValue>.Empty;
			Count = 0;
			Capacity = 0;
		}

		// inserts the space into the map at the specified index, the insert index must be from FindSlot
		internal void OpenSlot(int index)
		{
			// A full array grows by DefaultCapacity (0, then 4, then 8, and so on). Opening the
			// gap during the copy avoids shifting a second time.
			if (Count == Capacity)
			{
				// increase the capacity
				Capacity = Capacity == 0 ? DefaultCapacity : Capacity + DefaultCapacity;

				int[] itemsCopy = new int[Capacity];
				TValue[] valuesCopy = new TValue[Capacity];

				if (index == 0)
				{
					// copy the after the index
					Array.Copy(Keys, 0, itemsCopy, 1, Count);
					Array.Copy(Values, 0, valuesCopy, 1, Count);
				}
				else
				{
					if (index == Count)
					{
						// copy before the index
						Array.Copy(Keys, 0, itemsCopy, 0, index);
						Array.Copy(Values, 0, valuesCopy, 0, index);
					}
					else
					{
						// copy before the index
						Array.Copy(Keys, 0, itemsCopy, 0, index);
						Array.Copy(Values, 0, valuesCopy, 0, index);

						// copy after the index
						Array.Copy(Keys, index, itemsCopy, index + 1, Count- index);
						Array.Copy(Values, index, valuesCopy, index + 1, Count - index);
					}
				}
				Keys = itemsCopy;
				Values = valuesCopy;
			}
			else
			{
				if (index != Count)
				{
					// shift everyting to the back by one
					Array.Copy(Keys, index, Keys, index + 1, Count - index);
					Array.Copy(Values, index, Values, index + 1, Count - index);
				}
			}
			// The slot at index holds a stale or default key and value until the caller writes it,
			// as Set does.
			Count++;
		}

		#endregion

		#region Fields
		// the array with the keys
		internal int[] Keys;
		// the array with the values
		internal TValue[] Values;
		// the number items in the arrays
		internal int Count;
		// the capacity of the array
		internal int Capacity;

		// default capacity of the arrays
		private const int DefaultCapacity = 4;

		#endregion
	}
}
