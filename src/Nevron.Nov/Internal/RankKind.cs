/*
 * Values 0 to 4, then Value5 jumps to 6, leaving 5 unnamed.
 */
namespace Nevron.Nov.Internal
{
	internal enum RankKind
	{
		Value0 = 0,
		Value1 = 1,
		Value2 = 2,
		Value3 = 3,
		Value4 = 4,
		Value5 = 6
	}
}
