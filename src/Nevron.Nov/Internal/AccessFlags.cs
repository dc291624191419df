/*
 * Reuses three low bits: Value4 to Value6 repeat Value0 to Value2, Value7 is 6, Value8 is 3 and
 * Value9 (7) sets all three.
 */
namespace Nevron.Nov.Internal
{
	internal enum AccessFlags
	{
		Value0 = 1,
		Value1 = 2,
		Value2 = 4,
		Value3 = 0,
		Value4 = 1,
		Value5 = 2,
		Value6 = 4,
		Value7 = 6,
		Value8 = 3,
		Value9 = 7
	}
}
