namespace Nevron.Nov.DataStructures
{
	//An iterator, which represents an empty collection
	public sealed class NEmptyIterator<T> : INIterator<T>
	{
		#region Public

        //Moves the iterator to the next item.
		public bool MoveNext()
		{
			return false;
		}

        //Resets the iterator to its start position.
		public void Reset()
		{ }

        //Returns the current item
		public T Current
		{
			get
			{
				// Reading Current here always throws, because there is never a current item.
				throw new System.InvalidOperationException("Iterator Ended");
			}
		}
		#endregion

        //Constructor.
        public NEmptyIterator() { }

        //Shared instance.
        public static NEmptyIterator<T> Instance = new NEmptyIterator<T>();
    }
}
