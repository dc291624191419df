/*
 * Values start at 1, so default(CountKind), which is 0, matches no member.
 */
namespace Nevron.Nov.Internal
{
	internal enum CountKind
	{
		Value0 = 1,
		Value1 = 2,
		Value2 = 3,
		Value3 = 4,
		Value4 = 5,
		Value5 = 6,
		Value6 = 7,
		Value7 = 8,
		Value8 = 9
	}
}
