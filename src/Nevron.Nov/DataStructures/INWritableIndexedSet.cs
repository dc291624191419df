using Nevron.Nov.Internal;

namespace Nevron.Nov.DataStructures
{
	///////////////////////////////////////////////////////////////////////
	/// INWritableIndexedSet<T> interface
	///
	/// <summary>
	/// Defines a base indexed set type.
	/// <typeparam name="T">The type of the items in the set.</typeparam>
	/// </summary>
	public interface INWritableIndexedSet<T> : INIndexedSet<T>
	{
		/// <summary>
		/// Gets or sets the item at a given index.
		/// </summary>
		/// <param name="index">The index of the item to get or set.</param>
		/// <returns>The item at the specified index.</returns>
		new T this[int index] 
		{ 
			// Hides the read-only indexer and adds write access.
			get;
			set;
		}
	}
}
