/*
 * Value13 equals Value7 × Value10 (21 × 28 = 588), and Value12 equals Value3 × Value13 (19 × 588 =
 * 11172).
 */
namespace Nevron.Nov.Internal
{
	internal enum JamoKind
	{
		Value0 = 4352,
		Value1 = 4441,
		Value2 = 4447,
		Value3 = 19,
		Value4 = 4449,
		Value5 = 4514,
		Value6 = 4448,
		Value7 = 21,
		Value8 = 4519,
		Value9 = 4601,
		Value10 = 28,
		Value11 = 44032,
		Value12 = 11172,
		Value13 = 588
	}
}
