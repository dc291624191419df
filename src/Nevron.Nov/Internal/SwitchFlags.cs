/*
 * Five single-bit unsigned 16-bit flags, from 1 to 16.
 */
namespace Nevron.Nov.Internal
{
	internal enum SwitchFlags : ushort
	{
		Value0 = 1,
		Value1 = 2,
		Value2 = 4,
		Value3 = 8,
		Value4 = 16
	}
}
