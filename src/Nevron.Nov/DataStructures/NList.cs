using System;
using System.Collections;
using System.Collections.Generic;

using Nevron.Nov.Internal;

namespace Nevron.Nov.DataStructures
{
	/// <summary>
	/// Implements a resizable list.
	/// </summary>
	public class NList<T> : NDynamicArray<T>, INList<T>, INDeque<T>, INIterable<T>, INRecyclable
	{
		#region Constructors

		/// <summary>
		/// Default constructor.
		/// </summary>
		public NList()
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="NList{T}"/> class 
		/// that is empty and has the specified initial capacity.
		/// </summary>
		/// <param name="capacity"></param>
		public NList(int capacity)
			: base(capacity)
		{
		}
		/// <summary>
		/// Copy constructor. The newly constructed list will not be linked to
		/// the other set in any way.
		/// </summary>
		public NList(INSet<T> set)
			: base(set)
		{
		}
		/// <summary>
		/// Constructor from iterator.
		/// </summary>
		public NList(INIterator<T> it)
			: base(it)
		{
		}
		/// <summary>
		/// Constructor from iterator.
		/// </summary>
		public NList(int capacity, INIterator<T> it)
			: base(capacity, it)
		{
		}
		/// <summary>
		/// Constructor based on the specified C# array. The new NList<T> will not be linked to the C# array - all it's YArray items 
		/// will be copied to the new NList<T>.
		/// </summary>
		public NList(T[] items)
			: base(items)
		{
		}
		/// <summary>
		/// Constructor based on the specified C# array. The new NList<T> will not be linked to the C# array - count items 
		/// of the C# array will be copied to the new NList<T>.
		/// </summary>
		public NList(T[] items, int count)
			: base(items, count)
		{
		}
		#endregion

        // === Recyclable implementation
        public virtual void Recycle()
        {
            // Recycling only empties the list; the allocated storage is not released here.
            Clear();
        }

		#region Inser, Remove, Add, AddNoDuplicats..., Push, Pop...


		/// <summary>
		/// Inserts the specified item at the specified index. Pushes all items located above this index are moved up one
		/// position. The capacity of the list is increased one position.
		/// </summary>
		public void Insert(int index, T item)
		{
			// Appending at index == ItemCount is allowed. A negative index is not checked here and
			// fails later when the array is accessed.
			if (index > ItemCount)
				throw new Exception("Cannot insert items past the end of the list");
			// When the list is full, the new array is built with a gap at index in one pass,
			// instead of growing first and then shifting.
			if (ItemCount == AllocatedLength)
			{
				// Capacity grows 0 -> 4 -> 8 -> 16, doubling each time.
				AllocatedLength = (AllocatedLength == 0) ? 4 : AllocatedLength << 1;
				T[] newItems = new T[AllocatedLength];
                
				NArrayHelpers<T>.Copy(Storage, newItems, index);
				newItems[index] = item;
			    int countToCopy = ItemCount - index;
			    // There is nothing to move when the insert is at the end.
			    if (countToCopy != 0)
				    NArrayHelpers<T>.Copy(Storage, index, newItems, index + 1, countToCopy);

				Storage = newItems;
			}
			else
			{
				int countToCopy = ItemCount - index;
				// The overlapping copy moves items up by one; this relies on the copy helper
				// handling overlapping source and target the way Array.Copy does.
				if (countToCopy != 0)
					NArrayHelpers<T>.Copy(Storage, index, Storage, index + 1, countToCopy);
				Storage[index] = item;
			}
			// The count changes only after the storage holds the new item.
			ItemCount += 1;
		}
		/// <summary>
		/// Removes the specified item at the specified index. Shifts all items, located above this index
		/// down one position.
		/// </summary>
		public void RemoveAt(int index)
		{
			// A negative index is not checked here; it fails at the array access below.
			if (index >= ItemCount)
				throw new ArgumentOutOfRangeException("Index cannot be larger than or equal to the count of entires in this list");

			// After the decrement, ItemCount is the index of the old last slot.
			ItemCount -= 1;
			if (index < ItemCount)
			{
				NArrayHelpers<T>.Copy(Storage, index + 1, Storage, index, ItemCount - index);
			}
			// The vacated slot is cleared so the array does not keep a reference to the removed
			// item.
			Storage[ItemCount] = default(T);
		}
		/// <summary>
		/// Adds an item to the end of the list. When the capacity is reached, the capacity is doubled,
		/// except when it is 0, in this case the capacity will be 4.
		/// </summary>
		public void Add(T item)
		{
			if (ItemCount == AllocatedLength)
			{
				// Same growth rule as Insert: 4 first, then doubling.
				AllocatedLength = (AllocatedLength == 0) ? 4 : AllocatedLength << 1;
				T[] newItems = new T[AllocatedLength];

				NArrayHelpers<T>.Copy(Storage, 0, newItems, 0, ItemCount);
				Storage = newItems;
			}
			// The write happens before the count is incremented, so ItemCount is the index of the
			// free slot.
			Storage[ItemCount++] = item;
		}
		/// <summary>
		/// Removes the first occurrence of the specified item in this list. 
		/// If no such item is found, no action is taken.
		/// </summary>
		public void Remove(T item)
		{
			int index = IndexOf(item);
			if (index != -1)
				RemoveAt(index);
		}
		/// <summary>
		/// Removes the first occurrence of the specified item in this list.
		/// </summary>
		/// <returns>Index of the first poistion of the item removed.</returns>
		public int Remove(T item, int startFrom)
		{
			int index = IndexOf(item, startFrom);
			if (index != -1)
				RemoveAt(index);
			return index;
		}
		/// <summary>
		/// Removes the last occurrence of the specified item in this list. 
		/// If no such item is found, no action is taken.
		/// </summary>
		public void RemoveLast(T item)
		{
			int index = LastIndexOf(item);
			if (index != -1)
				RemoveAt(index);
		}
		/// <summary>
		/// Removes the last occurrence of the specified item in this list, starting the search from startFrom position to the start of the list.
		/// </summary>
		/// <param name="startFrom">The index to start searching from.</param>
		/// <returns>Index of the first position of the item removed.</returns>
		public int RemoveLast(T item, int startFrom)
		{
			int index = LastIndexOf(item, startFrom);
			if (index != -1)
				RemoveAt(index);
			return index;
		}
		/// <summary>
		/// Removes all occurrences of the specified item from this list. 
		/// </summary>
		public bool RemoveAll(T item)
		{
			bool removed = false;
			// RemoveLast returns the index it removed, so the scan goes on below that index; the
			// loop's i-- then skips the slot that was just shifted into.
			for (int i = ItemCount - 1; i >= 0; i--)
			{
				// i is overwritten with the removed index, or -1 when no more matches exist before
				// i.
				i = this.RemoveLast(item, i);
				if (i == -1)
					break;

				removed = true;
			}

			return removed;
		}
		/// <summary>
		/// Pushes an item in the beggining of the collection. This moves all items one position up.
		/// </summary>
		/// <param name="item"></param>
		public void PushFront(T item)
		{
			Insert(0, item);
		}
		/// <summary>
		/// Pushes an item in the end of the collection.
		/// </summary>
		/// <param name="item"></param>
		public void PushBack(T item)
		{
			Add(item);
		}
		/// <summary>
		/// Pops the first item in the collection, remvoes it and returns it.
		/// </summary>
		public T PopFront()
		{
			// The empty case needs its own check because Storage[0] may exist even when the list
			// is empty.
			if (ItemCount == 0)
				throw new InvalidOperationException("Cannot RemoveFirst from empty NList");
			T item = Storage[0];
			this.RemoveAt(0);
			return item;
		}
		/// <summary>
		/// Pops the last item in the collection, remvoes it and returns it.
		/// </summary>
		public T PopBack()
		{
			if (ItemCount == 0)
				throw new InvalidOperationException("Cannot PopBack from empty NList");
			// The count is decremented first, so the read uses the index of the last item.
			T item = Storage[--ItemCount];
			// The popped slot is cleared so the array does not keep a reference to the item.
			Storage[ItemCount] = default(T);
			return item;
		}
		/// <summary>
		/// Returns the first element in this collection.
		/// </summary>
		public T PeekFront()
		{
			// No empty check: on an empty list this returns a stale or default slot, or throws if
			// no storage is allocated.
			return Storage[0];
		}
		/// <summary>
		/// Returns the last element in this collection.
		/// </summary>
		public T PeekBack()
		{
			// On an empty list this reads index -1 and throws.
			return Storage[ItemCount - 1];
		}
		/// <summary>
		/// Adds two items to the end of the list. Much faster than using two Add() calls
		/// in a row. Use this for building a node list, edge list, etc.
		/// </summary>
		/// <param name="item1"></param>
		/// <param name="item2"></param>
		public void Add(T item1, T item2)
		{
			// One capacity check covers both writes.
			EnsureCapacity(ItemCount + 2);
			Storage[ItemCount++] = item1;
			Storage[ItemCount++] = item2;
		}
		/// <summary>
		/// Adds three items to the end of the list. Much faster than using three Add() calls
		/// in a row. Use this for building a node list of JuliaSets, edge list, etc.
		/// </summary>
		public void Add(T item1, T item2, T item3)
		{
			EnsureCapacity(ItemCount + 3);
			Storage[ItemCount++] = item1;
			Storage[ItemCount++] = item2;
			Storage[ItemCount++] = item3;
		}
		/// <summary>
		/// Adds four items to the end of the list. Much faster than using four times the
		/// Add() method. Use this for building a node list of a Quad tree, edge list, etc.
		/// </summary>
		public void Add(T item1, T item2, T item3, T item4)
		{
			EnsureCapacity(ItemCount + 4);
			Storage[ItemCount++] = item1;
			Storage[ItemCount++] = item2;
			Storage[ItemCount++] = item3;
			Storage[ItemCount++] = item4;
		}
		/// <summary>
		/// Adds one item at the end of this NList<T> if the item was not already present
		/// </summary>
		/// <param name="item">The item to add.</param>
		public void AddNoDuplicates(T item)
		{
			if (this.Contains(item))
				return;
			this.Add(item);
		}
		/// <summary>
		/// Adds the whole source NList<T> at the end of this NList<T>, skipping all duplicate
		/// items.
		/// </summary>
		/// <param name="source">The NList<T> to add in this</param>
		public void AddNoDuplicates(NList<T> source)
		{
			// Reads the source's backing array directly, limited to its Count, so unused tail
			// slots are never added.
			T[] otherItems = source.Storage;
			for (int i = 0, count = source.Count; i < count; i++)
				this.AddNoDuplicates(otherItems[i]);
		}
		/// <summary>
		/// Adds one item at the end of this NList<T>, if the item is not null.
		/// </summary>
		/// <param name="item">The item to add.</param>
		public void AddNoNull(T item)
		{
			// Casting to object makes the null check work for any T; value types are never null,
			// so they are always added.
			if ((object)item == null)
				return;
			this.Add(item);
		}
		/// <summary>
		/// Adds a whole INSet<T> (be it NList<T>, NDictionary, NBinaryTree, NSkipList or any other set) at the end of this NList<T>.
		/// </summary>
		/// <param name="set">The list to insert.</param>
		public void AddRange(INSet<T> set)
		{
			int newCount = set.Count;
			// The capacity must be reserved before CopyTo, because the set writes straight into
			// Storage at ItemCount.
			EnsureCapacity(ItemCount + newCount);
			set.CopyTo(Storage, ItemCount);
			// This trusts the set to write exactly Count items.
			ItemCount += newCount;
		}
		/// <summary>
		/// Adds all items from the specified iterator.
		/// </summary>
		/// <param name="it"></param>
		public void AddRange(INIterator<T> it)
		{
			while (it.MoveNext())
				Add(it.Current);
		}

		/// <summary>
		/// Adds a whole YArray (not linked and not copyBacked) at the end of this NList<T>, copying all it's items.
		/// </summary>
		public void AddRange(T[] arr)
		{
			int newCount = arr.Length;

			// One growth covers the whole array, instead of one check per item as Add would need.
			EnsureCapacity(ItemCount + newCount);
			NArrayHelpers<T>.Copy(arr, 0, Storage, ItemCount, newCount);

			ItemCount += newCount;
		}
		/// <summary>
		/// Adds a whole YArray's first n items (not linked and not copyBacked) - that is the first count items - at the 
		/// end of this NList<T>, copying all it's items.
		/// </summary>
		public void AddRange(T[] arr, int count)
		{
			int newSize = ItemCount + count;
			EnsureCapacity(newSize);

			NArrayHelpers<T>.Copy(arr, 0, Storage, ItemCount, count);

			ItemCount = newSize;
		}

		/// <summary>
		/// Adds count items of a YArray (not linked and not copyBacked) starting from the given 'start' index, at the
		/// end of this NList<T>, copying all it's items.
		/// </summary>
		public void AddRange(T[] arr, int start, int count)
		{
			int newSize = ItemCount + count;
			EnsureCapacity(newSize);

			NArrayHelpers<T>.Copy(arr, start, Storage, ItemCount, count);

			ItemCount = newSize;
		}
		/// <summary>
		/// Adds the range.
		/// </summary>
		/// <param name="iterable">The iterable.</param>
		public void AddRangeNoDuplicates(INIterable<T> iterable)
		{
			this.AddRangeNoDuplicates(iterable.GetIterator());
		}
		/// <summary>
		/// Adds the range.
		/// </summary>
		/// <param name="it">The iterator.</param>
		public void AddRangeNoDuplicates(INIterator<T> it)
		{
			while (it.MoveNext())
			{
				this.AddNoDuplicates(it.Current);
			}
		}
		/// <summary>
		/// Adds the range.
		/// </summary>
		/// <param name="arr">The arr.</param>
		public void AddRangeNoDuplicates(T[] arr)
		{
			this.AddRangeNoDuplicates(arr, 0, arr.Length);
		}
		/// <summary>
		/// Adds the range.
		/// </summary>
		/// <param name="arr">The arr.</param>
		/// <param name="count">The count.</param>
		public void AddRangeNoDuplicates(T[] arr, int count)
		{
			this.AddRangeNoDuplicates(arr, 0, count);
		}
		/// <summary>
		/// Adds the range.
		/// </summary>
		/// <param name="arr">The arr.</param>
		/// <param name="start">The start.</param>
		/// <param name="count">The count.</param>
		public void AddRangeNoDuplicates(T[] arr, int start, int count)
		{
			// count becomes the exclusive end index; for example start 2, count 3 gives i = 2, 3,
			// 4.
			count += start;
			for (int i = start; i < count; i++)
				this.AddNoDuplicates(arr[i]);
		}

		internal void AddArrayRange(System.Array list, int count)
		{
			int newSize = ItemCount + count;
			EnsureCapacity(newSize);

			// Array.Copy is used here for an untyped array; it throws if the element type cannot
			// be stored into T.
			Array.Copy(list, 0, Storage, ItemCount, count);

			ItemCount = newSize;
		}

		internal void AddArrayRangeFrom(System.Array list, int index, int count)
		{
			int newSize = ItemCount + count;
			EnsureCapacity(newSize);

            Array.Copy(list, index, Storage, ItemCount, count);

			ItemCount = newSize;
		}
		

		/// <summary>
		/// Inserts all of the items in another NList<T> into this NList<T> at a specified position.
		/// </summary>
		public void InsertRange(int index, NList<T> list)
		{
			// The index may be equal to ItemCount, which appends the list at the end.
			CollectionChecks.CheckRange(index, ItemCount);
			// Returning early on an empty source avoids allocating when nothing changes.
			if (list.ItemCount == 0)
				return;

			int countToInsert = list.ItemCount;

			// Increase capacity, if necessary
			int newCount = ItemCount + list.ItemCount;

			if (newCount > AllocatedLength)
			{
				// Doubling may still be too small, so capacity becomes at least newCount; for
				// example capacity 4, count 3, inserting 6 gives 9.
				AllocatedLength = AllocatedLength << 1;
				if (AllocatedLength < newCount)
					AllocatedLength = newCount;
				T[] temp = new T[AllocatedLength];
				if (index != 0)
					NArrayHelpers<T>.Copy(Storage, 0, temp, 0, index);
				// Copying into a fresh buffer writes the prefix, the inserted block and the suffix
				// in their final places, so no shifting is needed.
				NArrayHelpers<T>.Copy(list.Storage, 0, temp, index, countToInsert);
				if (index < ItemCount)
					NArrayHelpers<T>.Copy(Storage, index, temp, index + countToInsert, ItemCount - index);
				Storage = temp;
			}
			else
			{
				// Shift elements above this index up by countToInsert 
				if (index < ItemCount)
					NArrayHelpers<T>.Copy(Storage, index, Storage, index + countToInsert, ItemCount - index);
				// When a list is inserted into itself, the source storage has just been shifted,
				// so the wrong items are copied.
				NArrayHelpers<T>.Copy(list.Storage, 0, Storage, index, countToInsert);
			}
			ItemCount += countToInsert;

		}

		/// <summary>
		/// Adds all items from the specified iterator to this list at the given index.
		/// </summary>
		/// <param name="index">The index to start inserting the items of the iterator.</param>
		/// <param name="it">The iterator whose items to add to this list.</param>
		public void InsertRange(int index, INIterator<T> it)
		{
			// Each iterator item goes in right after the previous one, which keeps the iterator's
			// order; each Insert shifts the tail again.
			CollectionChecks.CheckRange(index, ItemCount);
			while (it.MoveNext())
				Insert(index++, it.Current);
		}

		#endregion

		#region RemoveRange, Reverse, Sort, BinarySearch, CopyTo, TryGetFirst/Last, GetRange, Filter, Swap, ConvertAll, CastAll, Clear

		/// <summary>
		/// Removes the specified range of items from this list.
		/// </summary>
		/// <param name="index">The zero-based index of the range of elements to remove.</param>
		/// <param name="count">The number of elements to remove.</param>
		public void RemoveRange(int index, int count)
		{
			CollectionChecks.CheckRange(index, count, ItemCount);

			// This runs after the range check, so a zero count is valid and does nothing.
			if (count <= 0)
				return;

			ItemCount -= count;
			// Only items above the removed block need to move down.
			if (index < ItemCount)
				NArrayHelpers<T>.Copy(Storage, index + count, Storage, index, ItemCount - index);

			// The freed tail slots are cleared so the array does not keep references.
			System.Array.Clear(Storage, ItemCount, count);
		}
		/// <summary>
		/// Reverses all the items in this list.
		/// </summary>
		public void Reverse()
		{
            // Only the live items are reversed, not the unused capacity.
            System.Array.Reverse(Storage, 0, ItemCount);
		}
		/// <summary>
		/// Reverses the items in this list starting from the specified index.
		/// </summary>
		/// <param name="index">The index to start from.</param>
		/// <param name="count">The number of items to reverse.</param>
		public void Reverse(int index, int count)
		{
			CollectionChecks.CheckRange(index, count, ItemCount);
			
            System.Array.Reverse(Storage, index, count);
		}
		/// <summary>
		/// Sorts all of the items in this list using the default comparer.
		/// </summary>
		public void Sort()
		{
            // The sort is limited to ItemCount so default slots in the unused capacity are not
            // mixed in.
            System.Array.Sort<T>(Storage, 0, ItemCount);
		}
		/// <summary>
		/// Uses quick-sort to sort all of the items in this list.
		/// </summary>
		/// <param name="comparer">The comparer to use when comparing items.</param>
		public void Sort(IComparer<T> comparer)
		{
			// The helper takes an inclusive end index; an empty list passes 0..-1.
			NArrayHelpers<T>.QuickSort(Storage, comparer, 0, ItemCount - 1);
		}
		/// <summary>
		/// Uses quick-sort to sort all of the items in this list.
		/// </summary>
		/// <param name="comparer">The comparer to use when comparing items. This comparer must only implement 
		///  a IsGreater() method without implementing IComparer<T> - this is a bit faster.</param>
		public void Sort(INGreaterThanComparer<T> comparer)
		{
			NArrayHelpers<T>.QuickSort(Storage, comparer, 0, ItemCount - 1);
		}
		/// <summary>
		/// Sorts the specified item range using the quick sort algorithm and the specified comparer.
		/// </summary>
		/// <param name="index">The index to start sorting from.</param>
		/// <param name="count">The number of items to sort.</param>
		/// <param name="comparer">The comparer to use when comparing items. This comparer must only implement a 
		/// IsGreater() method without implementing IComparer<T> - this is a bit faster.</param>
		public void Sort(int index, int count, INGreaterThanComparer<T> comparer)
		{
			// The range is not checked here, unlike RemoveRange and Reverse.
			NArrayHelpers<T>.QuickSort(Storage, comparer, index, index + count - 1);
		}
		/// <summary>
		/// Uses quick-sort to sort all of the specified items in this list.
		/// </summary>
		/// <param name="index">The index to sort from.</param>
		/// <param name="count">The number of items to sort.</param>
		/// <param name="comparer">The comparer to use when comparing items.</param>
		public void Sort(int index, int count, IComparer<T> comparer)
		{
			
            NArrayHelpers<T>.QuickSort(Storage, comparer, index, index + count - 1);
		}
		/// <summary>
		/// Uses bubble to sort all of the items in this list.
		/// </summary>
		public void BubbleSort()
		{
			NArrayHelpers<T>.BubbleSortRange(Storage, 0, ItemCount - 1);
		}
		/// <summary>
		/// Uses bubble-sort to sort all of the items in this list.
		/// </summary>
		/// <param name="comparer">The comparer to use when comparing items.</param>
		public void BubbleSort(IComparer<T> comparer)
		{
			NArrayHelpers<T>.BubbleSort(Storage, comparer, 0, ItemCount - 1);
		}
		/// <summary>
		/// Uses bubble-sort to sort all of the items in this list.
		/// </summary>
		/// <param name="comparer">The comparer to use when comparing items. This comparer must only implement 
		/// a IsGreater method without implementing IComparer<T> - this is a bit faster.</param>
		public void BubbleSort(INGreaterThanComparer<T> comparer)
		{
			NArrayHelpers<T>.BubbleSort(Storage, comparer, 0, ItemCount - 1);
		}
		/// <summary>
		/// Uses bubble-sort to sort the specified items in this list.
		/// </summary>
		/// <param name="index">The index to sort from.</param>
		/// <param name="count">The number of items to sort.</param>
		/// <param name="comparer">The comparer to use when comparing items.</param>
		public void BubbleSort(int index, int count, IComparer<T> comparer)
		{
			NArrayHelpers<T>.BubbleSort(Storage, comparer, index, index + count - 1);
		}
		/// <summary>
		/// Binary search for the specified item. This assumes that the items in this list are 
		/// already sorted using the default comparer. 
		/// If it's not true then the result of this method is undefined.
		/// </summary>
		/// <param name="item">The value to locate.</param>
		/// <returns>
		/// The zero-based index of value in this NList<T>, if value is found; otherwise, a negative number.
		/// </returns>
		public int BinarySearch(T item)
		{
			// A null comparer makes Array.BinarySearch use Comparer<T>.Default.
			return BinarySearch(0, ItemCount, item, null);
		}
		/// <summary>
		/// Binary search for the specified item. This assumes that the items in this list are 
		/// already sorted using the specified comparer. If it's not true then the result of this method is undefined.
		/// </summary>
		/// <param name="item">The value to locate.</param>
		/// <returns>
		/// The zero-based index of value in this NList<T>, if value is found; otherwise, a negative number.
		/// </returns>
		public int BinarySearch(T item, IComparer<T> comparer)
		{
			return BinarySearch(0, ItemCount, item, comparer);
		}
		/// <summary>
		/// Performs binary search in the specified item range. The items of this NList<T> are considered to be sorted, this
		/// is assumed to be true. If they are not sorted the result of the method is undefined.
		/// </summary>
		/// <param name="index">The index to start from.</param>
		/// <param name="count">The number of items to search.</param>
		/// <param name="item">The item to search for.</param>
		/// <param name="comparer">The comparer to use for the item comparison.</param>
		/// <returns>The zero-based index of item in this list, if it's found, otherwise - a negative number.</returns>
		public int BinarySearch(int index, int count, T item, IComparer<T> comparer)
		{
			CollectionChecks.CheckRange(index, count, ItemCount);

            // A miss returns the bitwise complement of the insertion point, as Array.BinarySearch
            // does.
            return System.Array.BinarySearch<T>(Storage, index, count, item, comparer);
		}
		/// <summary>
		/// Copies all the items in this list to the given Generics "C#" array.
		/// </summary>
		public void CopyTo(T[] targetArray)
		{
			this.CopyTo(targetArray, 0);
		}

		/// <summary>
		/// Copies all the items in this list to the given Generics "C#" array starting from the given 
		/// source and target positions.
		/// </summary>
		public void CopyTo(int sourceIndex, T[] targetArray, int targetIndex, int itemsToCopy)
		{
			CollectionChecks.CheckRange(sourceIndex, itemsToCopy, ItemCount);

            NArrayHelpers<T>.Copy(Storage, sourceIndex, targetArray, targetIndex, itemsToCopy);
		}

		/// <summary>
		/// Tries to get the first item in this NList<T> that satisfies the specified filter.
		/// If no such item is found it returns false.
		/// </summary>
		public bool TryGetFirst(INFilter<T> filter, out T item)
		{
			int index;
			if (this.TryGetFirstIndex(filter, out index))
			{
				item = Storage[index];
				return true;
			}
			item = default(T);

			return false;
		}
		/// <summary>
		/// Tries the get first index.
		/// </summary>
		/// <param name="filter">The filter.</param>
		/// <param name="index">The index.</param>
		public bool TryGetFirstIndex(INFilter<T> filter, out int index)
		{
			if (ItemCount == 0)
			{
				index = -1;
				return false;
			}

			// A null filter matches everything, so the first item is the answer.
			if (filter == null)
			{
				index = 0;
				return true;
			}

		    for (int i = 0; i < ItemCount; i++)
		    {
		        T obj = Storage[i];
				if (filter.Filter(obj))
				{
					index = i;
					return true;
				}
			}

			index = -1;
			return false;
		}

		/// <summary>
		/// Tries to get the last item in this NList<T> that satisfies the specified filter.
		/// If no such item is found it returns false.
		/// </summary>
		public bool TryGetLast(INFilter<T> filter, out T item)
		{
			int index;
			if (this.TryGetLastIndex(filter, out index))
			{
				item = Storage[index];
				return true;
			}
			item = default(T);

			return false;
		}
		/// <summary>
		/// Tries the get last index.
		/// </summary>
		/// <param name="filter">The filter.</param>
		/// <param name="index">The index.</param>
		public bool TryGetLastIndex(INFilter<T> filter, out int index)
		{
			if (ItemCount == 0)
			{
				index = -1;
				return false;
			}

			// A null filter matches everything, so the last item is the answer.
			if (filter == null)
			{
				index = ItemCount - 1;
				return true;
			}

			for (int i = ItemCount - 1; i >= 0; i--)
			{
				T obj = Storage[i];
				if (filter.Filter(obj))
				{
					index = i;
					return true;
				}
			}

			index = -1;
			return false;
		}

		/// <summary>
		/// Returns a new dynamic array that consists of the items between the
		/// specified range.
		/// </summary>
		/// <param name="index">The zero-based index of the range.</param>
		/// <param name="count">The number of elements to include in the result dynamic array.</param>
		/// <returns>A new NList<T> that contains count elements copied
		/// from this NList<T> starting at index.</returns>
		public NList<T> GetRange(int index, int count)
		{
			CollectionChecks.CheckRange(index, count, ItemCount);

			NList<T> resultRange = new NList<T>(count);
			// NList(count) is assumed to allocate at least count slots, so the copy writes
			// straight into them.
			NArrayHelpers<T>.Copy(Storage, index, resultRange.Storage, 0, count);
			resultRange.ItemCount = count;
			return resultRange;
		}
		/// <summary>
		/// Returns a new dynamic array containing only the items that satisfy the specified filter.
		/// </summary>
		/// <param name="filter">The filter which specifies which items should be copied.</param>
		public NList<T> Filter(INFilter<T> filter)
		{
			if (filter == null)
				return new NList<T>(this);

			NList<T> ret = new NList<T>();

		    for (int i = 0, count = ItemCount; i < count; i++)
		    {
		        T item = Storage[i];
				if (filter.Filter(item))
					ret.Add(item);
			}

			return ret;
		}
		/// <summary>
		/// Returns the count of all items that pass the specified filter.
		/// </summary>
		/// <param name="filter">The filter which specifies which items should be counted.</param>
		public int FilterCount(INFilter<T> filter)
		{
			if (filter == null)
				return ItemCount;

			int ret = 0;

		    // Every item is tested once, so the order of the scan does not affect the count.
		    for (int i = ItemCount - 1; i >= 0; i--)
		    {
		        if (filter.Filter(Storage[i]))
		            ret++;
		    }

		    return ret;
		}

		/// <summary>
		/// Swaps the items and count of this NList<T> with those of the other NList<T>.
		/// </summary>
		/// <param name="other">The other list</param>
		public void Swap(NList<T> other)
		{
			// The storage, count and capacity are swapped together so each list stays consistent.
			T[] newItems = Storage;
			int newCount = ItemCount;
			int newcapacity = AllocatedLength;

			Storage = other.Storage;
			ItemCount = other.ItemCount;
			AllocatedLength = other.AllocatedLength;

			other.Storage = newItems;
			other.ItemCount = newCount;
			other.AllocatedLength = newcapacity;
		}

		/// <summary>
		/// Casts all items in this list to the specified type and returns them as an array.
		/// </summary>
		/// <typeparam name="TOutput">The type of the items of the result array.</typeparam>
		public TOutput[] ToArray<TOutput>() where TOutput : class
		{
			// An empty list returns the shared empty array instead of a new one.
			if (ItemCount == 0)
				return NArrayHelpers<TOutput>.Empty;

			return NArrayHelpers<T>.CastAll<TOutput>(Storage, ItemCount);
		}
		/// <summary>
		/// Converts all the items of this NList<T> from type T to type TOutput, using the specified converter.
		/// </summary>
		/// <typeparam name="TOutput">The output type of the items of the result NList<T>.</typeparam>
		/// <param name="converter">The converter.</param>
		/// <returns>A new list instance, all of whose items are instances of tyoe TOutput and 
		/// the value of item 'i' in the new list is initialized by calling converter 
		/// delegate of the item 'i' of this NList<T></returns>
		public NList<TOutput> ConvertAll<TOutput>(FunctionResult<TOutput, T> converter)
		{
			if (converter == null)
				throw new ArgumentNullException("converter cannot be  null");
			int count = ItemCount;
			// The capacity is preset to count, so the Adds below never grow the array.
			NList<TOutput> ret = new NList<TOutput>(count);

		    for (int i = 0; i < count; i++)
		        ret.Add(converter(Storage[i]));

		    return ret;
		}
		/// <summary>
		/// Casts all the items of this NList<T> to the specified type. If the conversion of an item fails 
		/// a default value of TTarget will be placed in the output list. It is a similar operation to ListConvert()
		/// but the items of the other are casted directly instead of being converted
		/// </summary>
		/// <typeparam name="TTarget">The type of the items of the result NList<T>.</typeparam>
		public NList<TTarget> CastAll<TTarget>() where TTarget : class
		{
			NList<TTarget> ret = new NList<TTarget>(ItemCount);
			for (int i = 0; i < ItemCount; i++)
				ret.Storage[i] = ((object)Storage[i] as TTarget);
			ret.ItemCount = ItemCount;
			return ret;

		}
		/// <summary>
		/// Shuffles items in this list randomly.
		/// </summary>
		public void Shuffle()
		{
			NArrayHelpers<T>.Shuffle(Storage, 0, ItemCount);
		}
		/// <summary>
		///  Removes all duplicates of an item from this list, moving the items with smaller indices
		///  to they places.
		/// </summary>
		/// <param name="comparer">The comparer.</param>
		internal void RemoveDuplicates(EqualityComparer<T> comparer)
		{
			// The helper takes an inclusive end index and returns how many items it dropped; the
			// count shrinks by that number.
			int removedCount = NArrayHelpers<T>.RemoveDuplicates(this.Storage, comparer, 0, ItemCount - 1);
			this.ItemCount -= removedCount;
		}
		#endregion

		#region Public Static Methods

		/// <summary>
		/// Constructs a list that initially contains only one item.
		/// </summary>
		public static NList<T> FromItem(T item)
		{
			// Capacity 4 lets a direct write at index 0 skip Add's growth check.
			NList<T>list = new NList<T>(4);
			list.Storage[0] = item;
			list.ItemCount = 1;
			return list;
		}
		#endregion

		/// <summary>
		/// This reserves room for count more items; AddFast and AddFastNoNull rely on it and never
		/// check capacity.
		/// </summary>
		public void BeginFastAdd(int count)
		{
			EnsureCapacity(ItemCount + count);
		}

		public void AddFast(T item)
		{
			// There is no bounds or capacity check; calling more times than reserved overruns
			// Storage.
			Storage[ItemCount++] = item;
		}

		public void AddFastNoNull(T item)
		{
			// For value types, item != null is always true, so every item is added.
			if (item != null)
				Storage[ItemCount++] = item;
		}
	}
}
