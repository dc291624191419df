namespace Nevron.Nov.DataStructures
{
	/// <summary>
	/// Interface for sets that can be iterated using an iterator.
	/// </summary>
	/// <typeparam name="T">The type of the items in the set.</typeparam>
	public interface INIterable<T>
	{
		/// <summary>
		/// Gets an iterator for the set.
		/// </summary>
		/// <returns>An INIterator instance for the set.</returns>
		INIterator<T> GetIterator();
	}
}
