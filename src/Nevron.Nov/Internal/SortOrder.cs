/*
 * Unsigned values 2 and 1, listed in descending order; 0 has no member.
 */
namespace Nevron.Nov.Internal
{
	internal enum SortOrder : uint
	{
		Value0 = 2u,
		Value1 = 1u
	}
}
