/*
 * Value0 to Value3 are the single bits of the low nibble; Value4 is 0xF0 and Value5 is 0xFF00.
 */
namespace Nevron.Nov.Internal
{
	internal enum MaskKind
	{
		Value0 = 1,
		Value1 = 2,
		Value2 = 4,
		Value3 = 8,
		Value4 = 240,
		Value5 = 65280
	}
}
