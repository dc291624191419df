namespace Nevron.Nov.DataStructures
{
	/// <summary>
	/// List implementing the <see cref="INList{T}"/> interface, that is backed-up by a <see cref="NChain{T}"/>.
	/// </summary>
	/// <typeparam name="T">The type of the list items.</typeparam>
	public partial class NChainList<T> : INList<T>, INDeque<T>
	{
		#region Internal Fields

		/// <summary>
		/// The list keeps no items of its own; every operation goes to this chain, so changes made
		/// through Chain show up here and the reverse.
		/// </summary>
		internal NChain<T> InnerChain;

		#endregion

		#region Constructors

		/// <summary>
		/// A constructor creating an instance of NChaintList.
		/// </summary>
		public NChainList()
		{
			// The chain is created with this list as its owner.
			InnerChain = new NChain<T>(this);
		}
		/// <summary>
		/// A constructor creating an instance of NChainList.
		/// </summary>
		/// <param name="chain">The chain to back up the list with.</param>
		internal NChainList(NChain<T> chain)
		{
			// Wraps an existing chain without copying it, so the list and the caller share the
			// same nodes.
			InnerChain = chain;
		}

		#endregion

		#region INCountable<T> Implementation

		/// <summary>
		/// Returns the number of items in the set.
		/// </summary>
		public int Count
		{
			get { return InnerChain.ItemCount; }
		}

		#endregion

		#region INIterable<T> Implmenetation

		/// <summary>
		/// Returns the default iterator for the set.
		/// </summary>
		/// <returns>The iterator.</returns>
		public INIterator<T> GetIterator()
		{
			return new Internal.ChainIteratorAdapter<T>(InnerChain.GetIterator());
		}
		/// <summary>
		/// Returns the reverse iterator for the set.
		/// </summary>
		/// <returns>The iterator.</returns>
		public INIterator<T> GetReverseIterator()
		{
			return new Internal.ChainIteratorAdapter<T>(InnerChain.GetReverseIterator());
		}

		#endregion

		#region INList<T> Implementation

		/// <summary>
		/// Gets/sets the value of the item at the specified index.
		/// </summary>
		/// <param name="index">The index of the item.</param>
		/// <returns>The item at the specified index.</returns>
		public T this[int index]
		{
			get
			{
				// Reads the node's Value, so the node object itself stays in place in the chain.
				return InnerChain[index].Value;
			}
			set
			{
				// Writes into the existing node instead of replacing it, so links and count are
				// left unchanged.
				InnerChain[index].Value = value;
			}
		}
		/// <summary>
		/// Checks if an item is contained in this list.
		/// </summary>
		/// <param name="item">The item to check.</param>
		/// <returns>True if the item is found, False otherwise.</returns>
		public bool Contains(T item)
		{
			// Relies on IndexOf returning -1 when the item is absent.
			return IndexOf(item) != -1;
		}
		/// <summary>
		/// Gets the index of the given item in this list starting from index 0.
		/// </summary>
		/// <param name="item">The item to search.</param>
		/// <returns>The 0-based index of the item, if the list contains it, -1 if not found.</returns>
		public int IndexOf(T item)
		{
			int ret;
			// ret receives the index, or -1 when no node matches.
			FindFirstNodeWithIndex(item, 0, out ret);
			return ret;
		}
		/// <summary>
		/// Gets the index of the first occurrence of the given item starting from the specified
		/// index in the list.
		/// </summary>
		/// <param name="item">The item to search.</param>
		/// <param name="startFrom">The index where to start the search.</param>
		/// <returns>The 0-based index of the item, if found, -1 otherwise.</returns>
		/// <remarks>Use this overload if you plan to do many sequential searches.</remarks>
		public int IndexOf(T item, int startFrom)
		{
			int ret;
			FindFirstNodeWithIndex(item, startFrom, out ret);
			return ret;
		}
		/// <summary>
		/// Gets the index of the given item in this list starting from the last item (Count - 1 index).
		/// </summary>
		/// <param name="item">The item to search.</param>
		/// <returns>The 0-based index of the item, if the list contains it, -1 if not found.</returns>
		public int LastIndexOf(T item)
		{
			int ret;
			// On an empty list the start index is -1.
			FindLastNodeWithIndex(item, InnerChain.ItemCount - 1, out ret);
			return ret;
		}
		/// <summary>
		/// Gets the index of the first occurrence of the given item starting from the last item 
		/// (Count - 1 index) and iterating backwards the list.
		/// </summary>
		/// <param name="item">The item to search.</param>
		/// <param name="startFrom">The index where to start the search.</param>
		/// <returns>The 0-based index of the item, if found, -1 otherwise.</returns>
		/// <remarks>Use this overload if you plan to do many sequential searches.</remarks>
		public int LastIndexOf(T item, int startFrom)
		{
			int ret;
			FindLastNodeWithIndex(item, startFrom, out ret);
			return ret;
		}
		/// <summary>
		/// Removes the first occurrence of the given item if the list contains it.
		/// </summary>
		/// <param name="item">The item to remove.</param>
		public void Remove(T item)
		{
			// Only the first match is removed. Nothing happens when the item is absent.
			NChainNode<T> node = InnerChain.FindFirst(item);
			if (node == null)
				return;

			InnerChain.Remove(node);
		}
		/// <summary>
		/// Removes the first occurrence of the given item if the list contains it.
		/// </summary>
		/// <param name="item">The item to remove.</param>
		/// <param name="startFrom">The index where to start the search.</param>
		/// <returns>The index where the item as found or -1 if not found.</returns>
		/// <remarks>
		/// Use this overload if you plan to do many sequential searches and removals.
		/// </remarks>
		public int Remove(T item, int startFrom)
		{
			int index;
			// index is returned even when nothing was removed, so callers get -1 for a miss.
			NChainNode<T> itemToRemove = FindFirstNodeWithIndex(item, startFrom, out index);

			if (itemToRemove != null)
			{
				// remove it
				InnerChain.Remove(itemToRemove);
			}

			return index;
		}
		/// <summary>
		/// Removes the first occurrence of the given item starting from the last item (Count - 1 index) 
		/// and iterating backwards the list.
		/// </summary>
		/// <param name="item">The item to remove.</param>
		public void RemoveLast(T item)
		{
			// Starts the backward search at the last index, which is -1 for an empty list.
			RemoveLast(item, InnerChain.ItemCount - 1);
		}
		/// <summary>
		/// Removes the first occurrence of the given item starting from the second last item (Count - 1 index) 
		/// and iterating backwards the list.
		/// </summary>
		/// <param name="item">The item to remove.</param>
		/// <param name="startFrom">The index where to start the search.</param>
		/// <returns>The index where the item as found or -1 if not found.</returns>
		/// <remarks>Use this overload if you plan to do many sequential searches and removals.</remarks>
		public int RemoveLast(T item, int startFrom)
		{
			int index;
			// index is returned even when nothing was removed, so callers get -1 for a miss.
			NChainNode<T> itemToRemove = FindLastNodeWithIndex(item, startFrom, out index);

			if (itemToRemove != null)
			{
				// remove it
				InnerChain.Remove(itemToRemove);
			}

			return index;
		}
		/// <summary>
		/// Removes all occurrences of the given item and returns if any of them were removed.
		/// </summary>
		/// <param name="item">The item to remove.</param>
		/// <returns>True if any were removed, False otherwise.</returns>
		public bool RemoveAll(T item)
		{
			// This early return is needed because both loops below read Head and dereference it at
			// least once.
			if (InnerChain.ItemCount == 0)
				return false;

			bool ret = false;

			// get the first node
			NChainNode<T> cur = InnerChain.Head;
			NChainNode<T> next;

			// The null case is kept separate because calling item.Equals on a null item would
			// throw.
			if (item == null)
			{
				do
				{
					next = cur.NextLink; // cache the next, because when we remove the current one we lose it

					if (cur.Value == null)
					{
						InnerChain.Remove(cur);
						ret = true;
					}

					cur = next;
				}
				while (cur != null);
			}
			else
			{
				do
				{
				   next = cur.NextLink; // cache the next, because when we remove the current one we lose it

					// item's own Equals is used, so nodes holding null are compared without
					// throwing.
					if (item.Equals(cur.Value))
					{
						InnerChain.Remove(cur);
						ret = true;
					}

					cur = next;
				}
				while (cur != null);
			}

			// True if at least one node was removed, even if several matched.
			return ret;
		}
		/// <summary>
		/// Removes all items from the list clearing the list.
		/// </summary>
		public void Clear()
		{
			InnerChain.Clear();
		}
		/// <summary>
		/// Insert a new value at the specified index.
		/// </summary>
		/// <param name="index">The 0-based index of the item to be inserted.</param>
		/// <param name="item">The item to insert.</param>
		public void Insert(int index, T item)
		{
			// create a new node and insert it at the specified index
			InnerChain.Insert(index, new NChainNode<T>(item));
		}
		/// <summary>
		/// Removes the item at the specified index.
		/// </summary>
		/// <param name="index">The index of the item to remove.</param>
		public void RemoveAt(int index)
		{
			InnerChain.RemoveAt(index);
		}
		/// <summary>
		/// Adds a new item at the end of the list.
		/// </summary>
		/// <param name="item">The item to add.</param>
		public void Add(T item)
		{
			// Uses the chain's item overload, while PushBack below wraps the item in a node
			// explicitly.
			InnerChain.PushBack(item);
		}
		/// <summary>
		/// Copies the elements of the list to the specified array starting from the specified index.
		/// </summary>
		/// <param name="array">The array to copy to.</param>
		/// <param name="arrayIndex">The index in the provided array from which the dynamic array will be copied.</param>
		public void CopyTo(T[] array, int arrayIndex)
		{
			// Walks from Head. The array needs room for Count items from arrayIndex, otherwise the
			// indexer throws partway through the copy.
			Internal.ChainForwardIterator<T> itr = new Internal.ChainForwardIterator<T>(InnerChain.Head);
			while (itr.MoveNext())
			{
				array[arrayIndex++] = itr.Current.Value;
			}
		}
		/// <summary>
		/// Creates and returns an array that contains copies of each item of the list.
		/// </summary>
		/// <returns>The array</returns>
		public T[] ToArray()
		{
			return Internal.CollectionChecks.ToArray<T>(this);
		}

		#endregion

		#region Deque Implementation

		/// <summary>
		/// Adds an item at the front of the list.
		/// </summary>
		/// <param name="item">The item to add.</param>
		public void PushFront(T item)
		{
			// Each push wraps the item in a new node, so the same value can sit in several nodes.
			InnerChain.PushFront(new NChainNode<T>(item));
		}
		/// <summary>
		/// Adds an item at the end of the list.
		/// </summary>
		/// <param name="item">The item to add.</param>
		public void PushBack(T item)
		{
			InnerChain.PushBack(new NChainNode<T>(item));
		}
		/// <summary>
		/// Removes and returns the first item in the list.
		/// </summary>
		/// <returns>The item.</returns>
		public T PopFront()
		{
			return InnerChain.PopFront().Value;
		}
		/// <summary>
		/// Removes and returns the last item in the list.
		/// </summary>
		/// <returns>The item.</returns>
		public T PopBack()
		{
			return InnerChain.PopBack().Value;
		}
		/// <summary>
		/// Returns the first item in the list.
		/// </summary>
		/// <returns>the item</returns>
		public T PeekFront()
		{
			return InnerChain.PeekFront().Value;
		}
		/// <summary>
		/// Returns the last in the list.
		/// </summary>
		/// <returns>The item.</returns>
		public T PeekBack()
		{
			return InnerChain.PeekBack().Value;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Returns the internal NChain instance, used by this list.
		/// </summary>
		public NChain<T> Chain
		{
			get { return InnerChain; }
		}

		#endregion
	}
}
