/*
 * Value0 sets no bits; Value1 to Value8 are single bits from 1 to 128.
 */
namespace Nevron.Nov.Internal
{
	internal enum SectionFlags
	{
		Value0 = 0,
		Value1 = 1,
		Value2 = 2,
		Value3 = 4,
		Value4 = 8,
		Value5 = 16,
		Value6 = 32,
		Value7 = 64,
		Value8 = 128
	}
}
