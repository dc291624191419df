/*
 * Seven sequential values 0 to 6; default(RankLevel) is Value0.
 */
namespace Nevron.Nov.Internal
{
	internal enum RankLevel
	{
		Value0 = 0,
		Value1 = 1,
		Value2 = 2,
		Value3 = 3,
		Value4 = 4,
		Value5 = 5,
		Value6 = 6
	}
}
