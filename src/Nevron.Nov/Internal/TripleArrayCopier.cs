/*
 * Copies a run of entries across three parallel arrays at once, so the triples stay aligned. Runs
 * shorter than 10 use element loops; longer runs use Array.Copy on each array.
 */
using System;

namespace Nevron.Nov.Internal
{
	internal static class TripleArrayCopier<TFirst, TSecond, TThird>
	{
		internal static void CopyTriples(TFirst[] sourceFirst, TSecond[] sourceSecond, TThird[] sourceThird, int sourceIndex, TFirst[] targetFirst, TSecond[] targetSecond, TThird[] targetThird, int targetIndex, int count)
		{
			if (count == 0)
			{
				return;
			}
			if (count < 10)
			{
				int end, i;
				// With equal start indices, each position is copied straight across in one forward
				// pass.
				if (sourceIndex == targetIndex)
				{
					for (end = sourceIndex + count, i = sourceIndex; i < end; i++)
					{
						targetFirst[i] = sourceFirst[i];
						targetSecond[i] = sourceSecond[i];
						targetThird[i] = sourceThird[i];
					}
					return;
				}
				int lastOffset, source, target;
				// When the target starts later, the loop runs from the last entry backwards so
				// that overlapping copies read each source entry before overwriting it. For
				// example, 2 entries moved from index 0 to index 1 write position 2 and then
				// position 1.
				if (sourceIndex < targetIndex)
				{
					lastOffset = count - 1;
					source = sourceIndex + lastOffset;
					target = targetIndex + lastOffset;
					while (source >= sourceIndex)
					{
						targetFirst[target] = sourceFirst[source];
						targetSecond[target] = sourceSecond[source];
						targetThird[target] = sourceThird[source];
						source--;
						target--;
					}
					return;
				}
				// Here the target starts earlier, so a forward pass reads each entry before it
				// could be overwritten.
				int sourceEnd = sourceIndex + count;
				int from = sourceIndex;
				int to = targetIndex;
				while (from < sourceEnd)
				{
					targetFirst[to] = sourceFirst[from];
					targetSecond[to] = sourceSecond[from];
					targetThird[to] = sourceThird[from];
					from++;
					to++;
				}
				return;
			}
			// For 10 or more entries, the three arrays are copied separately, and Array.Copy
			// handles overlap itself.
			Array.Copy(sourceFirst, sourceIndex, targetFirst, targetIndex, count);
			Array.Copy(sourceSecond, sourceIndex, targetSecond, targetIndex, count);
			Array.Copy(sourceThird, sourceIndex, targetThird, targetIndex, count);
		}
	}
}
