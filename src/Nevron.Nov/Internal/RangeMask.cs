/*
 * Value0 to Value3 are bits 31 to 28, Value4 is zero, Value5 joins bits 31 and 30, and Value6 and
 * Value7 both hold all four bits.
 */
namespace Nevron.Nov.Internal
{
	internal enum RangeMask : uint
	{
		Value0 = 2147483648u,
		Value1 = 1073741824u,
		Value2 = 536870912u,
		Value3 = 268435456u,
		Value4 = 0u,
		Value5 = 3221225472u,
		Value6 = 4026531840u,
		Value7 = 4026531840u
	}
}
