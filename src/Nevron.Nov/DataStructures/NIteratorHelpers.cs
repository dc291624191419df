namespace Nevron.Nov.DataStructures
{
	//Copies the items of an iterator to an array
	public static class NIteratorHelpers<T>
	{
		//implementation of the ToArray method which takes a pre-allocated buffer
		public static void CopyTo(INIterator<T> it, T[] array, int arrayIndex)
		{
			// The array must have room from arrayIndex on for every remaining item, or an index
			// exception stops the copy partway through.
			while(it.MoveNext())
			{
				array[arrayIndex++] = it.Current;
			}
		}
	}
}
