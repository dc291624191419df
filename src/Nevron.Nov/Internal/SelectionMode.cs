/*
 * Three sequential values 0 to 2; default(SelectionMode) is Value0.
 */
namespace Nevron.Nov.Internal
{
	internal enum SelectionMode
	{
		Value0 = 0,
		Value1 = 1,
		Value2 = 2
	}
}
