using Nevron.Nov.Internal;
namespace Nevron.Nov.DataStructures
{
	///////////////////////////////////////////////////////////////////////
	/// INStack<T> interface		
	///
	/// <summary>
	/// Provides instance-base types that implement a stack of items.
	/// <typeparam name="T">The type whose instances will be stored in the set.</typeparam>
	/// </summary>
	public interface INStack<T> : INSet<T>, INClearable
	{
		/// <summary>
		/// Pushes an item on top of the stack.
		/// </summary>
		/// <param name="item">The item to push.</param>
		void Push(T item);

		/// <summary>
		/// Pops an item from the top of the stack.
		/// </summary>
		/// <returns>The popped item, default(T).<c>null</c> if the stack is empty.</returns>
		T Pop();

		/// <summary>
		/// Does not pop the topmost item from the stack. Just returns it.
		/// <returns>The popped item, default(T).<c>null</c> if the stack is empty.</returns>
		/// </summary>
		T Peek();
	}
}
