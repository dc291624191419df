/*
 * Two public int bounds with no constructor or checks; a default Extent2 has both at zero.
 */
namespace Nevron.Nov.Internal
{
	internal struct Extent2
	{
		public int Min;

		public int Max;
	}
}
