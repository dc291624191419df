/*
 * Three sequential values 0 to 2; default(ResultKind) is Value0.
 */
namespace Nevron.Nov.Internal
{
	internal enum ResultKind
	{
		Value0 = 0,
		Value1 = 1,
		Value2 = 2
	}
}
