namespace Nevron.Nov.DataStructures
{
	/// <summary>
	/// Specifies a set that provides FIFO functionality (first in first out).
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public interface INQueue<T> : INSet<T>, INClearable
	{		
		/// <summary>
		/// Adds an item to the end of the queue.
		/// </summary>
		/// <param name="item">The item to add.</param>
		void Enqueue(T item);

		/// <summary>
		/// Removes an item from the start of the queue and returns its value.
		/// </summary>
		/// <returns>The item that was removed.</returns>
		T Dequeue();

		/// <summary>
		/// Peeks an item from the start of the queue and returns its value.
		/// </summary>
		/// <returns>The value of the item at front of the queue.</returns>
		T Peek();
	}
}
