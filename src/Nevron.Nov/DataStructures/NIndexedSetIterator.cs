namespace Nevron.Nov.DataStructures
{
	/// <summary>
	/// Class representing an iterator that can iterate an indexed set.
	/// </summary>
	/// <typeparam name="T">The type of the set items.</typeparam>
	public class NIndexedSetIterator<T> : INIterator<T>
	{
		#region Constructors

		/// <summary>
		/// Constructor creating an instance of NIndexedSetIterator
		/// </summary>
		/// <param name="set">The set for which to create an iterator.</param>
		public NIndexedSetIterator(INIndexedSet<T> set)
		{
			SourceSet = set;
			StartIndex = 0;
			// EndIndex is exclusive. The set's count is captured here, so items added later are
			// not visited.
			EndIndex = set.Count;

			NextIndex = StartIndex;

			CurrentItem = default(T);
		}
		/// <summary>
		/// Constructor creating an instance of NIndexedSetIterator
		/// </summary>
		/// <param name="set">The set for which to create an iterator.</param>
		/// <param name="count">The count of the items to iterate.</param>
		public NIndexedSetIterator(INIndexedSet<T> set, int count)
		{
			SourceSet = set;

			// clamp the target between 0 and the count of items in the set
			StartIndex = 0;
			EndIndex = NMath.Clamp(StartIndex, set.Count, count);

			NextIndex = StartIndex;

			CurrentItem = default(T);
		}
		/// <summary>
		/// Constructor creating an instance of NIndexedSetIterator
		/// </summary>
		/// <param name="set">The set for which to create an iterator.</param>
		/// <param name="start">The start of the iteration.</param>
		/// <param name="count">The count of the items to iterate.</param>
		public NIndexedSetIterator(INIndexedSet<T> set, int start, int count)
		{
			SourceSet = set;

			// clamp the values
			StartIndex = NMath.Clamp(0, set.Count - 1, start);
			// Example: Count 10, start 7, count 5 gives StartIndex 7 and EndIndex 7 + min(5, 3) =
			// 10.
			EndIndex = StartIndex + NMath.Clamp(0, set.Count - StartIndex, count);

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
			if (NextIndex < EndIndex)
			{
				// get the current item and move to the next one                
				CurrentItem = SourceSet[NextIndex++];
				return true;
			}
			else
			{
				// Current falls back to default once the range is exhausted.
				CurrentItem = default(T);
				return false;
			}
		}
		/// <summary>
		/// Resets the iterator back to its start position.
		/// </summary>
		public void Reset()
		{
			// Returns to the captured start; EndIndex is not recomputed, so later count changes
			// are ignored.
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
		internal INIndexedSet<T> SourceSet;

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
