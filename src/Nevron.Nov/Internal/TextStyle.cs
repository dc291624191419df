/*
 * Value0 to Value12 are single bits 1 to 4096; Value13 onward are unions of them.
 */
namespace Nevron.Nov.Internal
{
	internal enum TextStyle : ushort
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
		Value13 = 127,
		Value14 = 15,
		Value15 = 112,
		Value16 = 124,
		Value17 = 3,
		/// <summary>
		/// Value13 | Value9 (127 + 512 = 639). Value20 repeats it, as Value19 repeats Value13.
		/// </summary>
		Value18 = 639,
		Value19 = 127,
		Value20 = 639,
		Value21 = 2047,
		Value22 = 3711
	}
}
