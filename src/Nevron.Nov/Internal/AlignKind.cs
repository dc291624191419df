/*
 * Three sequential values 0 to 2; default(AlignKind) is Value0.
 */
namespace Nevron.Nov.Internal
{
	internal enum AlignKind
	{
		Value0 = 0,
		Value1 = 1,
		Value2 = 2
	}
}
