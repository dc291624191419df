/*
 * Single method taking an int offset and an int delta and returning nothing.
 */
namespace Nevron.Nov.Internal
{
	internal interface IOffsetAdjuster
	{
		void Shift(int offset, int delta);
	}
}
