namespace Nevron.Nov.DataStructures
{
	/// <summary>
	/// Double-ended queue. This set type allows adding and removing items from both ends.
	/// </summary>
	public interface INDeque<T> : INSet<T>, INClearable
	{
		/// <summary>
		/// Adds an item at the front of the set.
		/// </summary>
		/// <param name="item">The item to add.</param>
		void PushFront(T item);

		/// <summary>
		/// Adds an item at the back of the set.
		/// </summary>
		/// <param name="item">The item to add.</param>
		void PushBack(T item);

		/// <summary>
		/// Removes the item at the front of the set and returns its value.
		/// </summary>
		/// <returns>The item that was removed.</returns>
		T PopFront();

		/// <summary>
		/// Removes the item at the back of the set and returns its value.
		/// </summary>
		/// <returns>The item that was removed.</returns>
		T PopBack();

		/// <summary>
		/// Peeks the item at the front of the set and returns its value.
		/// </summary>
		/// <returns>The value of the item at the front of the set.</returns>
		T PeekFront();

		/// <summary>
		/// Peeks the item at the back of the set and returns its value.
		/// </summary>
		/// <returns>The value of the item at the back of the set.</returns>
		T PeekBack();
	}
}
