namespace Nevron.Nov.DataStructures
{
	/// <summary>
	/// Class representing a reverse iterator that can iterate an indexed set.
	/// </summary>
	/// <typeparam name="T">The type of the set items.</typeparam>
	public class NIndexedSetReverseIterator<T> : INIterator<T>
	{
		#region Constructors

		/// <summary>
		/// Constructor creating an instance of NIndexedSetReverseIterator
		/// </summary>
		/// <param name="set">The set for which to create an iterator.</param>
		public NIndexedSetReverseIterator(INWritableIndexedSet<T> set)
		{
			SourceSet = set;
			EndIndex = set.Count;
			// Starts at the last index. For an empty set this is -1, so MoveNext returns false at
			// once.
			StartIndex = EndIndex - 1;
			NextIndex = StartIndex;
			CurrentItem = default(T);
		}
		/// <summary>
		/// Constructor creating an instance of NIndexedSetReverseIterator
		/// </summary>
		/// <param name="set">The set for which to create an iterator.</param>
		/// <param name="count">The count of the items to iterate.</param>
		public NIndexedSetReverseIterator(INWritableIndexedSet<T> set, int count)
		{
			SourceSet = set;

			// clamp the target between 0 and the count of items in the set
			EndIndex = NMath.Clamp(0, set.Count, count);
			StartIndex = EndIndex - 1;
			NextIndex = StartIndex;

			CurrentItem = default(T);
		}
		/// <summary>
		/// Constructor creating an instance of NIndexedSetReverseIterator
		/// </summary>
		/// <param name="set">The set for which to create an iterator.</param>
		/// <param name="start">The start of the iteration.</param>
		/// <param name="count">The count of the items to iterate.</param>
		public NIndexedSetReverseIterator(INWritableIndexedSet<T> set, int start, int count)
		{
			SourceSet = set;

			// clamp the values
			StartIndex = NMath.Clamp(0, set.Count - 1, start);
			EndIndex = NMath.Clamp(0, StartIndex + 1, count);

			NextIndex = StartIndex;

			CurrentItem = default(T);
		}

		#endregion

		/// <summary>
		/// Moves the iterator to the next item in the set.
		/// </summary>
		/// <returns>True if the iterator could be moved and is pointing to a value, False otherwise</returns>
		public bool MoveNext()
		{
			// Walks down at most EndIndex items, never past index 0.
			if (NextIndex >= 0 && NextIndex > StartIndex - EndIndex)
			{
				// get the current item and move to the next one                
				CurrentItem = SourceSet[NextIndex--];
				return true;
			}
			else
			{
				// Current falls back to default once the walk ends.
				CurrentItem = default(T);
				return false;
			}
		}
		/// <summary>
		/// Resets the iterator back to its start position.
		/// </summary>
		public void Reset()
		{
			NextIndex = StartIndex;

			CurrentItem = default(T);
		}

		#region Current

		/// <summary>
		/// Gets the current item pointed by the iterator.
		/// </summary>
		public T Current
		{
			get { return CurrentItem; }
		}

		#endregion

		#region Fields

		/// <summary>
		/// Holds the set the iterator is iterating
		/// </summary>
		internal INWritableIndexedSet<T> SourceSet;

		/// <summary>
		/// The current position of the iterator
		/// </summary>
		internal int NextIndex;

		/// <summary>
		/// The start end of the set
		/// </summary>
		internal int StartIndex;

		/// <summary>
		/// The end end of the set
		/// </summary>
		internal int EndIndex;

		/// <summary>
		/// Holds the current objects for the iterator
		/// </summary>
		internal T CurrentItem;

		#endregion
	}
}
