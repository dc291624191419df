/*
 * Unsigned 32-bit masks. Value0 to Value12 are single bits from bit 31 down to bit 19, and Value13
 * to Value17 are unions drawn only from those same bits.
 */
namespace Nevron.Nov.Internal
{
	internal enum AccessMask : uint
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
		/// <summary>
		/// Value13 is Value0 | Value4 | Value8 | Value9, which is 2147483648 + 134217728 + 8388608
		/// + 4194304.
		/// </summary>
		Value13 = 2294284288u,
		Value14 = 584581120u,
		Value15 = 3722444800u,
		Value16 = 1156055040u,
		Value17 = 3438804992u
	}
}
