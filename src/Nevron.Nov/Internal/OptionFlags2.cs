/*
 * Mostly single bits from 1 up to 67108864 (bit 26), and no member uses 4 (bit 2).
 */
namespace Nevron.Nov.Internal
{
	internal enum OptionFlags2
	{
		Value0 = 1,
		Value1 = 2,
		/// <summary>
		/// Repeats Value1 (2), as Value7 below repeats Value6 (64), so those pairs cannot be told
		/// apart at run time.
		/// </summary>
		Value2 = 2,
		Value3 = 8,
		Value4 = 16,
		Value5 = 32,
		Value6 = 64,
		Value7 = 64,
		Value8 = 128,
		Value9 = 256,
		Value10 = 512,
		Value11 = 1024,
		Value12 = 2048,
		Value13 = 4096,
		Value14 = 8192,
		Value15 = 16384,
		Value16 = 32768,
		Value17 = 65536,
		Value18 = 131072,
		Value19 = 262144,
		Value20 = 524288,
		Value21 = 1048576,
		Value22 = 2097152,
		Value23 = 4194304,
		Value24 = 8388608,
		Value25 = 16777216,
		Value26 = 33554432,
		Value27 = 67108864
	}
}
