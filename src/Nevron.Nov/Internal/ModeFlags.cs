/*
 * Value0 covers the low 16 bits, and Value1 to Value6 are bits 24 to 29.
 */
namespace Nevron.Nov.Internal
{
	internal enum ModeFlags : uint
	{
		Value0 = 65535u,
		Value1 = 16777216u,
		Value2 = 33554432u,
		Value3 = 67108864u,
		Value4 = 134217728u,
		Value5 = 268435456u,
		Value6 = 536870912u,
		Value7 = 524288u,
		Value8 = 262144u,
		Value9 = 131072u,
		Value10 = 65536u,
		/// <summary>
		/// Bits 16 to 19 together, the same as Value7 to Value10: 524288 + 262144 + 131072 + 65536
		/// = 983040.
		/// </summary>
		Value11 = 983040u
	}
}
