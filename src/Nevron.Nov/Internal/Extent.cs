/*
 * Value type of three int sizes and three double factors, all fields internal.
 */
namespace Nevron.Nov.Internal
{
	internal struct Extent
	{
		internal int Width;

		internal int Height;

		internal int Depth;

		internal double Scale;

		internal double Offset;

		internal double Ratio;
	}
}
