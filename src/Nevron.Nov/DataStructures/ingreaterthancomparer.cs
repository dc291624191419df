using Nevron.Nov.Internal;

namespace Nevron.Nov.DataStructures
{
	///////////////////////////////////////////////////////////////////////
	/// INGreaterThanComparer<T> interface		
	///
	/// <summary>
	/// Provides instance-base types that can compare for GreaterThan semantics.
	/// <typeparam name="T">The type whose instances will be compared.</typeparam>
	/// </summary>
	public interface INGreaterThanComparer<T>
	{
		/// <summary>
		/// Determines whether an item is greather than another.
		/// </summary>
		/// <param name="a">The first item to compare.</param>
		/// <param name="b">The second item to compare.</param>
		/// <returns><c>True</c> if the first item is greater than the second one, <c>false</c> otherwise.</returns>
		bool IsGreaterThan(T a, T b);
	}
}
