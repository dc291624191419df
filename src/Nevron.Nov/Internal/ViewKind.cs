/*
 * Even values only, not in order; Value6 duplicates Value3 (8) and Value7 is 6.
 */
namespace Nevron.Nov.Internal
{
	internal enum ViewKind
	{
		Value0 = 0,
		Value1 = 2,
		Value2 = 4,
		Value3 = 8,
		Value4 = 10,
		Value5 = 12,
		Value6 = 8,
		Value7 = 6
	}
}
