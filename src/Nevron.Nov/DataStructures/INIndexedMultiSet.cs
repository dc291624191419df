namespace Nevron.Nov.DataStructures
{
	/// <summary>
	/// Specifies a set that can contains multiple items and can be accessed by index.
	/// </summary>
	/// <typeparam name="T">The type of the items.</typeparam>
	public interface INIndexedMultiSet<T> : INIndexedSet<T>
	{
		/// <summary>
		/// Gets the index of the first occurrence of an item in a sequence starting from a given index.
		/// </summary>
		/// <param name="item">The item to search for.</param>
		/// <param name="startFrom">The index from which to start the search.</param>
		/// <returns>The index of the first occurrence of the item starting from the 
		/// given index. If not found returns -1.</returns>
		int IndexOf(T item, int startFrom);

		/// <summary>
		/// Gets the last index of an item in the set.
		/// </summary>
		/// <param name="item">The item to search for.</param>
		/// <returns>The last index of the item in the set.</returns>
		int LastIndexOf(T item);

		/// <summary>
		/// Gets the last index of an item in a sequence starting from a given index.
		/// </summary>
		/// <param name="item">The item to search for.</param>
		/// <param name="startFrom">The index from which to start the search.</param>
		/// <returns>The last index of the item starting from the 
		/// given index. If not found returns -1.</returns>
		int LastIndexOf(T item, int startFrom);
	}
}
