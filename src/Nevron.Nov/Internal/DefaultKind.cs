/*
 * Only member is zero, so every default(DefaultKind) is Value0.
 */
namespace Nevron.Nov.Internal
{
	internal enum DefaultKind
	{
		Value0 = 0
	}
}
