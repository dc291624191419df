/*
 * Unsigned 16-bit values 0 to 6 in sequence; Value0 is the default.
 */
namespace Nevron.Nov.Internal
{
	internal enum SeverityKind : ushort
	{
		Value0 = 0,
		Value1 = 1,
		Value2 = 2,
		Value3 = 3,
		Value4 = 4,
		Value5 = 5,
		Value6 = 6
	}
}
