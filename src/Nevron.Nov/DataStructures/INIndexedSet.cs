namespace Nevron.Nov.DataStructures
{
	/// <summary>
	/// Specifies a set that can be accessed by index.
	/// </summary>
	/// <typeparam name="T">The type of the items.</typeparam>
	public interface INIndexedSet<T> : INSet<T>, INReverseIterable<T>
	{
		/// <summary>
		/// Gets the item at a given index.
		/// </summary>
		/// <param name="index">The index of the item to retrieve.</param>
		/// <returns>The item at the specified index.</returns>
		T this[int index]
		{ 
			// Index range is zero to Count minus one.
			get;
		}

		/// <summary>
		/// Gets the index of an item in the set.
		/// </summary>
		/// <param name="item">The item to search for.</param>
		/// <returns>The index of the item in the set.</returns>
		int IndexOf(T item);
	}
}
