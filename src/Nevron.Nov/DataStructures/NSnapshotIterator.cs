namespace Nevron.Nov.DataStructures
{
	//An iterator, which creates a snapshot copy of the iterated object and the iterates through the copied one
	public class NSnapshotIterator<T> : INIterator<T>
	{
        #region Constructors

        //Constructor which takes the iterator to snapshot
        public NSnapshotIterator(INIterator<T> it)
		{
			// The source is consumed fully at construction, so later changes to it do not affect
			// this iteration.
			NList<T> items = new NList<T>();

			while (it.MoveNext())
				items.Add(it.Current);
			
			// Reads the list storage directly, limited to its item count.
			mImpl = new NArrayIterator<T>(items.Storage, items.ItemCount);
		}

        //Constructor which takes the set to snapshot
        public NSnapshotIterator(INSet<T> set)
		{
			int count = set.Count;

			if (count == 0)
				mImpl = NEmptyIterator<T>.Instance;
			else
			{
				T[] items = new T[count];
				// Count and copy must agree; the array is sized from Count taken just before the
				// copy.
				set.CopyTo(items, 0);
				mImpl = new NArrayIterator<T>(items, count);
			}
		}

		#endregion

        #region INIterator Members

        //Returns the current item
        public T Current
        {
            get { return mImpl.Current; }
        }

        //Moves the iterator to the next item.
        public bool MoveNext()
        {
            return mImpl.MoveNext();
        }

        //Resets the iterator to its start position.
        public void Reset()
        {
            mImpl.Reset();
        }

        #endregion
    
        private INIterator<T> mImpl;
    }
}
