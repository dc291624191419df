namespace Nevron.Nov.DataStructures
{
	/// <summary>
	/// Specifies a set that can be iterated in reverse using a reverse iterator.
	/// </summary>
	/// <typeparam name="T">The type of the items.</typeparam>
	public interface INReverseIterable<T>
	{
		/// <summary>
		/// Gets a reverse iterator for the set.
		/// </summary>
		/// <returns>A reverse iterator for the set.</returns>
		INIterator<T> GetReverseIterator();
	}
}
