using System;

namespace Nevron.Nov.DataStructures
{
	//An iterator, which conditionally skips the items of an inner iterator using a supplied filter object
	public class NFilterIterator<T> : INIterator<T>
	{
		#region Constructors

        //Constructor which takes a filter and an inner iterator
        public NFilterIterator(INIterator<T> iterator, INFilter<T> filter)
		{
			if (iterator == null) throw new ArgumentNullException("iterator");
			if (filter == null) throw new ArgumentNullException("filter");

			mIter = iterator;
			mFilter = filter;
			mCurrent = default(T);
		}

		#endregion
		
		#region Public Properties

        //Returns the current item
		public T Current
		{
			get { return mCurrent; }
		}
		#endregion

        #region INIterator Members

        //Moves the iterator to the next item.
        public bool MoveNext()
        {
            bool ret = mIter.MoveNext();
            while (ret)
            {
                mCurrent = mIter.Current;
                // Items the filter rejects still pass through mCurrent, so after a false return
                // Current holds the last item tested.
                if (mFilter.Filter(mCurrent))
                    return true;

                ret = mIter.MoveNext();
            }

            return false;
        }

        //Resets the iterator to its start position.
        public void Reset()
        {
            // Only the inner iterator is reset; Current keeps its value until the next MoveNext.
            mIter.Reset();
        }
        #endregion

        private INFilter<T> mFilter;
        private INIterator<T> mIter;
        private T mCurrent;
    }
}
