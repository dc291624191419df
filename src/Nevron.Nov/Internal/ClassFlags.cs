/*
 * One member per bit of a 32-bit int, with Value n being 1 << n.
 */
namespace Nevron.Nov.Internal
{
	internal enum ClassFlags
	{
		Value0 = 1,
		Value1 = 2,
		Value2 = 4,
		Value3 = 8,
		Value4 = 16,
		Value5 = 32,
		Value6 = 64,
		Value7 = 128,
		Value8 = 256,
		Value9 = 512,
		Value10 = 1024,
		Value11 = 2048,
		Value12 = 4096,
		Value13 = 8192,
		Value14 = 16384,
		Value15 = 32768,
		Value16 = 65536,
		Value17 = 131072,
		Value18 = 262144,
		Value19 = 524288,
		Value20 = 1048576,
		Value21 = 2097152,
		Value22 = 4194304,
		Value23 = 8388608,
		Value24 = 16777216,
		Value25 = 33554432,
		Value26 = 67108864,
		Value27 = 134217728,
		Value28 = 268435456,
		Value29 = 536870912,
		Value30 = 1073741824,
		/// <summary>
		/// Bit 31 is the sign bit of the int backing type, so this member is negative
		/// (int.MinValue) and compares below every other member.
		/// </summary>
		Value31 = -2147483648
	}
}
