/*
 * Eight single-bit byte values, one for each bit from 1 up to 128.
 */
namespace Nevron.Nov.Internal
{
	internal enum ByteFlags : byte
	{
		Value0 = 1,
		Value1 = 2,
		Value2 = 4,
		Value3 = 8,
		Value4 = 16,
		Value5 = 32,
		Value6 = 64,
		Value7 = 128
	}
}
