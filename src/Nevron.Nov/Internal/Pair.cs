/*
 * Value type of an unsigned 16-bit Low and a signed 16-bit High.
 */
namespace Nevron.Nov.Internal
{
	internal struct Pair
	{
		public ushort Low;

		public short High;
	}
}
