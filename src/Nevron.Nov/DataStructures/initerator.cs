namespace Nevron.Nov.DataStructures
{
	///////////////////////////////////////////////////////////////////////
	/// INIterator<T> interface
	///
	/// <summary>
	/// An iterator for types of type T.
	/// <typeparam name="T">The type of the items.</typeparam>
	/// </summary>
	public interface INIterator<T>
	{
		/// <summary>
		/// Gets the iterator's current value.
		/// </summary>
		T Current
		{
			// Meaningful only after MoveNext has returned true.
			get;
		}

		/// <summary>
		/// Move the iterator to the next item.
		/// </summary>
		/// <returns><c>True</c> if successfully moved to the next item, <c>false</c> otherwise.</returns>
		bool MoveNext();

		/// <summary>
		/// Resets the iterator to its initial state.
		/// </summary>
		void Reset();
	}
}
