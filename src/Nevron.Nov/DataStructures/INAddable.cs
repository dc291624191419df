using Nevron.Nov.Internal;

namespace Nevron.Nov.DataStructures
{
	///////////////////////////////////////////////////////////////////////
	/// INAddable<T> interface
	///
	/// <summary>
	/// Provides instance-based types that can add items.
	/// <typeparam name="T">The type of the items.</typeparam>
	/// </summary>
	public interface INAddable<T>
	{
		/// <summary>
		/// Adds an item to the set.
		/// </summary>
		/// <param name="item">The item to add.</param>
		void Add(T item);
	}
}
