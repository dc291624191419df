/*
 * Unsigned masks, with Value0 to Value16 as single bits from bit 31 down to bit 15.
 */
namespace Nevron.Nov.Internal
{
	internal enum BitFlags : uint
	{
		Value0 = 2147483648u,
		Value1 = 1073741824u,
		Value2 = 536870912u,
		Value3 = 268435456u,
		Value4 = 134217728u,
		Value5 = 67108864u,
		Value6 = 33554432u,
		Value7 = 16777216u,
		Value8 = 8388608u,
		Value9 = 4194304u,
		Value10 = 2097152u,
		Value11 = 1048576u,
		Value12 = 524288u,
		Value13 = 262144u,
		Value14 = 131072u,
		Value15 = 65536u,
		Value16 = 32768u,
		/// <summary>
		/// Value17 to Value20 are Value21 with bits 30–27, 30–28, 30–29 and then only bit 30
		/// cleared. For example, 4294901760 − 1073741824 = 3221159936 gives Value20.
		/// </summary>
		Value17 = 2281635840u,
		Value18 = 2415853568u,
		Value19 = 2684289024u,
		Value20 = 3221159936u,
		/// <summary>
		/// Upper 16 bits (2^32 − 65536), covering Value0 to Value15 but not Value16.
		/// </summary>
		Value21 = 4294901760u
	}
}
