/*
 * Unsigned 16-bit values 21, 24 and 6, neither sequential nor ordered.
 */
namespace Nevron.Nov.Internal
{
	internal enum ScaleKind : ushort
	{
		Value0 = 21,
		Value1 = 24,
		Value2 = 6
	}
}
