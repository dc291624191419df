/*
 * Unsigned masks, mostly single bits from bit 31 down to bit 17, with Value15 as zero.
 */
namespace Nevron.Nov.Internal
{
	internal enum BitPattern : uint
	{
		Value0 = 2147483648u,
		Value1 = 1073741824u,
		Value2 = 536870912u,
		Value3 = 268435456u,
		Value4 = 134217728u,
		Value5 = 67108864u,
		Value6 = 33554432u,
		/// <summary>
		/// Spans bits 24 and 23 (16777216 + 8388608), so it overlaps Value8.
		/// </summary>
		Value7 = 25165824u,
		Value8 = 8388608u,
		Value9 = 4194304u,
		Value10 = 2097152u,
		Value11 = 1048576u,
		Value12 = 524288u,
		Value13 = 262144u,
		Value14 = 131072u,
		Value15 = 0u,
		Value16 = 2415788032u,
		/// <summary>
		/// Bits 31 to 28 (2^32 − 2^28), the same bits as Value0 through Value3.
		/// </summary>
		Value17 = 4026531840u
	}
}
