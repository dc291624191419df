/*
 * Abstract test of whether two glyph positions in a run match.
 */
namespace Nevron.Nov.Internal
{
	internal abstract class GlyphMatcher
	{
		public abstract bool Matches(Nevron.Nov.TrueType.NGlyphRun run, int first, int second);
	}
}
