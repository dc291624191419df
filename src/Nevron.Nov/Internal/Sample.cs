/*
 * Value type pairing a double Time with one GlyphEdge Reading.
 */
namespace Nevron.Nov.Internal
{
	internal struct Sample
	{
		internal double Time;

		internal GlyphEdge Reading;
	}
}
