namespace Nevron.Nov.DataStructures
{
	/// <summary>
	/// Specifies a set that provides functionality a list.
	/// </summary>
	/// <typeparam name="T">The type of the items.</typeparam>
	public interface INList<T> : INCollection<T>, INArray<T>, INIndexedMultiSet<T>
	{
		/// <summary>
		/// Removes the first occurrence of an item in sequence.
		/// </summary>
		/// <param name="item">The item to remove.</param>
		/// <param name="startFrom">The index from which to start removed items.</param>
		/// <returns>The number of items that were removed from the set.</returns>
		int Remove(T item, int startFrom);

		/// <summary>
		/// Removes the last occurrence of an item in the set.
		/// </summary>
		/// <param name="item">The item to remove.</param>
		void RemoveLast(T item);

		/// <summary>
		/// Removes the last occurrence of an item in the set from a given index onwards.
		/// </summary>
		/// <param name="item">The item to remove.</param>
		/// <param name="startFrom">The index from which to start removed items.</param>
		/// <returns>The number of items that were removed from the set.</returns>
		int RemoveLast(T item, int startFrom);

		/// <summary>
		/// Removes all occurrences of an item in the set.
		/// </summary>
		/// <param name="item">The item to remove.</param>
		/// <returns><c>True</c> if even one ocurrence of the item has been 
		/// removed, <c>false</c> otherwise.</returns>
		bool RemoveAll(T item);
	}
}
