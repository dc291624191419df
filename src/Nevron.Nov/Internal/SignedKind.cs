/*
 * Signed 16-bit values from -2 to 2, with the negative members listed last.
 */
namespace Nevron.Nov.Internal
{
	internal enum SignedKind : short
	{
		Value0 = 0,
		Value1 = 1,
		Value2 = 2,
		ValueMinus1 = -1,
		ValueMinus2 = -2
	}
}
