/*
 * Generic predicate that reports whether two items of type T count as the same.
 */
namespace Nevron.Nov.Internal
{
	internal interface IItemEquality<T>
	{
		bool IsSame(T first, T second);
	}
}
