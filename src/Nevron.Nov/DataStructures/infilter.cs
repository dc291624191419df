using Nevron.Nov.Internal;

namespace Nevron.Nov.DataStructures
{
	///////////////////////////////////////////////////////////////////////
	/// INFilter<T> interface
	///
	/// <summary>
	/// Defines a filter method for item of type T.
	/// <typeparam name="T">The type of the items.</typeparam>
	/// </summary>
	public interface INFilter<T>
	{
		/// <summary>
		/// Checks whether the item passes the filter.
		/// </summary>
		/// <param name="item">The item to check.</param>
		/// <returns><c>True</c> if the item passes the filter, <c>false</c> otherwise.</returns>
		bool Filter(T item);
	}
}
