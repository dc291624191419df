namespace Nevron.Nov.DataStructures
{
	//T-stack which allows to add items on top and remove them in reverse order
    public class NStack<T> : NDynamicArray<T>, INStack<T>
	{
		public NStack()
		{ }

		/// <summary>
		/// Capacity only presizes the storage; the stack still starts empty.
		/// </summary>
		public NStack(int capacity)
			: base(capacity)
		{ }

		public NStack(INSet<T> set)
			: base(set)
		{ }

        public NStack(INIterator<T> it)
            : base(it)
        { }

        public NStack(int capacity, INIterator<T> it)
            : base(capacity, it)
        { }

		public NStack(T[] items)
			: base(items)
		{ }

		public NStack(T[] items, int count)
			: base(items, count)
		{ }

		#region INStack Members

        //Pushes the passed item on top of the stack
		public void Push(T item)
		{							
			//resize the underlying array if it's too small
			if(ItemCount == AllocatedLength)
			{ 
                // Growth doubles the storage, starting at 4 for an empty store, so pushes cost
                // amortised O(1).
                AllocatedLength = AllocatedLength == 0 ? 4 : AllocatedLength * 2;
				T[] newItems = new T[AllocatedLength];
				
				//copy the items to the new store
				NArrayHelpers<T>.Copy(Storage, 0, newItems, 0, ItemCount);
				Storage = newItems;
			}
			
			Storage[ItemCount++] = item;
		}

        //Returns the item at the top of the stack and removes it
		public T Pop()
		{
            if (ItemCount == 0)
                throw new System.Exception("Cannot pop from an empty stack");

            T result = Storage[--ItemCount];
            // Clearing the vacated slot lets the storage drop its reference to the popped item.
            Storage[ItemCount] = default(T);
            
            return result;
		}

        //Returns top element of the stack without popping it from the stack
		public T Peek()
		{
            if (ItemCount == 0)
                throw new System.Exception("Cannot peek an empty stack");

            return Storage[ItemCount - 1];
		}

        //Keeps a limited number of elements on the top of the stack
        public void EnforceDepth(int depth)
		{
            // A negative depth counts as 0 and clears the stack, e.g. 5 items with depth 2 gives
            // remove = 3.
            int remove = ItemCount - NMath.Max(0, depth);

            if (remove <= 0)
                return;

            // Shifts the newest items down to index 0, so the oldest entries at the bottom are
            // discarded.
            NArrayHelpers<T>.Copy(Storage, remove, Storage, 0, ItemCount - remove);
            for (int i = 0; i < remove; i++)
            {
                // Clears the now unused upper slots while shrinking the count.
                Storage[--ItemCount] = default(T);
            }
		}

        #endregion
    }
}
