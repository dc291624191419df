namespace Nevron.Nov.DataStructures
{
	/// <summary>
	/// Specifies a set that can remove an item.
	/// </summary>
	/// <typeparam name="T">The type of the items.</typeparam>
	public interface INRemovable<T>
	{
		/// <summary>
		/// Removes the first occurrence of the specified item.
		/// </summary>
		/// <param name="item">The item to remove.</param>
		void Remove(T item);
	}
}
