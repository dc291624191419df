/*
 * Exposes a read-only int Size; each implementer decides what it counts.
 */
namespace Nevron.Nov.Internal
{
	internal interface ISized
	{
		int Size
		{
			get;
		}
	}
}
