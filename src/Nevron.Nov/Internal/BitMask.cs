/*
 * Unsigned masks. Value0 to Value4 are bits 31 to 27, Value5 is the low 16 bits and Value6 the low
 * 15 bits (32767).
 */
namespace Nevron.Nov.Internal
{
	internal enum BitMask : uint
	{
		Value0 = 2147483648u,
		Value1 = 1073741824u,
		Value2 = 536870912u,
		Value3 = 268435456u,
		Value4 = 134217728u,
		Value5 = 65535u,
		Value6 = 32767u,
		/// <summary>
		/// Value7 to Value15 join high bits with low ones. For example, Value9 = 134217728 + 32767
		/// = Value4 | Value6, and Value13 is bits 31 and 27 plus 3.
		/// </summary>
		Value7 = 671121407u,
		Value8 = 1207992319u,
		Value9 = 134250495u,
		/// <summary>
		/// Value10 repeats Value9, and Value11, Value14 and Value16 repeat Value8, Value13 and
		/// Value6, so each pair is indistinguishable at run time.
		/// </summary>
		Value10 = 134250495u,
		Value11 = 1207992319u,
		Value12 = 402685951u,
		Value13 = 2281701379u,
		Value14 = 2281701379u,
		Value15 = 268468223u,
		Value16 = 32767u
	}
}
