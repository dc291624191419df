/*
 * Byte-backed values 0 to 2; default(SmallKind) is Value0.
 */
namespace Nevron.Nov.Internal
{
	internal enum SmallKind : byte
	{
		Value0 = 0,
		Value1 = 1,
		Value2 = 2
	}
}
