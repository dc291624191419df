/*
 * Two values, 0 and 1; default(ToggleKind) is Value0.
 */
namespace Nevron.Nov.Internal
{
	internal enum ToggleKind
	{
		Value0 = 0,
		Value1 = 1
	}
}
