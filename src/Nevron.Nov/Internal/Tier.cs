/*
 * Ten sequential values 0 to 9; default(Tier) is Value0.
 */
namespace Nevron.Nov.Internal
{
	internal enum Tier
	{
		Value0 = 0,
		Value1 = 1,
		Value2 = 2,
		Value3 = 3,
		Value4 = 4,
		Value5 = 5,
		Value6 = 6,
		Value7 = 7,
		Value8 = 8,
		Value9 = 9
	}
}
