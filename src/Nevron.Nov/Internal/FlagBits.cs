/*
 * One unsigned member per bit, with Value n being 1u << n, from bit 0 through bit 31.
 */
namespace Nevron.Nov.Internal
{
	internal enum FlagBits : uint
	{
		Value0 = 1u,
		Value1 = 2u,
		Value2 = 4u,
		Value3 = 8u,
		Value4 = 16u,
		Value5 = 32u,
		Value6 = 64u,
		Value7 = 128u,
		Value8 = 256u,
		Value9 = 512u,
		Value10 = 1024u,
		Value11 = 2048u,
		Value12 = 4096u,
		Value13 = 8192u,
		Value14 = 16384u,
		Value15 = 32768u,
		Value16 = 65536u,
		Value17 = 131072u,
		Value18 = 262144u,
		Value19 = 524288u,
		Value20 = 1048576u,
		Value21 = 2097152u,
		Value22 = 4194304u,
		Value23 = 8388608u,
		Value24 = 16777216u,
		Value25 = 33554432u,
		Value26 = 67108864u,
		Value27 = 134217728u,
		Value28 = 268435456u,
		Value29 = 536870912u,
		Value30 = 1073741824u,
		/// <summary>
		/// The backing type is uint, so bit 31 stays positive here (2147483648), unlike the same
		/// bit in an int-backed enum.
		/// </summary>
		Value31 = 2147483648u
	}
}
