/*
 * Value0 sets no bits, Value1 to Value12 are single bits 1 to 2048, and the rest combine them.
 */
namespace Nevron.Nov.Internal
{
	internal enum StyleFlags
	{
		Value0 = 0,
		Value1 = 1,
		Value2 = 2,
		Value3 = 4,
		Value4 = 8,
		Value5 = 16,
		Value6 = 32,
		Value7 = 64,
		Value8 = 128,
		Value9 = 256,
		Value10 = 512,
		Value11 = 1024,
		Value12 = 2048,
		Value13 = 7,
		Value14 = 24,
		Value15 = 384,
		Value16 = 640,
		/// <summary>
		/// Value6 | Value7 | Value11 | Value12, which is 32 + 64 + 1024 + 2048 = 3168.
		/// </summary>
		Value17 = 3168,
		Value18 = 1120
	}
}
