using Nevron.Nov.Internal;
namespace Nevron.Nov.DataStructures
{
	///////////////////////////////////////////////////////////////////////
	/// INCollection<T> interface
	///
	/// <summary>
	/// Provides instance-based types that can hold a collection of items.
	/// <typeparam name="T">The type of the items.</typeparam>
	/// </summary>
	public interface INCollection<T> : INDynamicSet<T>, INWritableIndexedSet<T>
	{
		/// <summary>
		/// Insert an items at the given index.
		/// </summary>
		/// <param name="index">The index to insert at.</param>
		/// <param name="item">The item to insert.</param>
		void Insert(int index, T item);
		/// <summary>
		/// Remove an item at the given index.
		/// </summary>
		/// <param name="index">The index to remove at.</param>
		void RemoveAt(int index);
	}
}
