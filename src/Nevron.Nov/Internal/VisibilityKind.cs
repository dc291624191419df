/*
 * Two values, 0 and 1; default(VisibilityKind) is Value0.
 */
namespace Nevron.Nov.Internal
{
	internal enum VisibilityKind
	{
		Value0 = 0,
		Value1 = 1
	}
}
