/*
 * Value0 to Value5 are single bits. Value6 (33) is Value0 | Value5, Value8 (11) is Value0 | Value1
 * | Value3, and Value9 (15) joins Value0 to Value3.
 */
namespace Nevron.Nov.Internal
{
	internal enum ShiftFlags
	{
		Value0 = 1,
		Value1 = 2,
		Value2 = 4,
		Value3 = 8,
		Value4 = 16,
		Value5 = 32,
		Value6 = 33,
		Value7 = 7,
		Value8 = 11,
		Value9 = 15
	}
}
