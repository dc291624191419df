namespace Nevron.Nov.DataStructures
{
	/// <summary>
	/// Specifies a set that can check whether it contains an item.
	/// </summary>
	/// <typeparam name="T">The type of the items.</typeparam>
	public interface INContains<T>
	{
		/// <summary>
		/// Checks whether the set contains the specified item.
		/// </summary>
		/// <param name="item">The item to check.</param>
		/// <returns><c>True</c> if the set contains the item, <c>false</c> otherwise.</returns>
		bool Contains(T item);
	}
}
