/*
 * Twelve sequential values 0 to 11, so the first member is the default.
 */
namespace Nevron.Nov.Internal
{
	internal enum MonthKind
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
		Value9 = 9,
		Value10 = 10,
		Value11 = 11
	}
}
