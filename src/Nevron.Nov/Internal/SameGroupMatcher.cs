/*
 * Treats two glyph positions as matching when their CharClasses entries are equal.
 */
namespace Nevron.Nov.Internal
{
	internal class SameGroupMatcher : GlyphMatcher
	{
		public override bool Matches(Nevron.Nov.TrueType.NGlyphRun run, int first, int second)
		{
			return run.CharClasses[first] == run.CharClasses[second];
		}
	}
}
