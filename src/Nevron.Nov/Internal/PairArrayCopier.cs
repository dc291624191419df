/*
 * Copies a run of entries from two parallel arrays into two target arrays at the same positions,
 * so the pairs stay aligned.
 */
namespace Nevron.Nov.Internal
{
	internal static class PairArrayCopier<TFirst, TSecond>
	{
		internal static void CopyPairs(TFirst[] sourceFirst, TSecond[] sourceSecond, int sourceIndex, TFirst[] targetFirst, TSecond[] targetSecond, int targetIndex, int count)
		{
			if (count == 0)
			{
				return;
			}
			// Runs shorter than 10 use element loops; longer runs use Array.Copy on each array,
			// which handles overlap itself.
			if (count < 10)
			{
				int end, i;
				if (sourceIndex == targetIndex)
				{
					for (end = sourceIndex + count, i = sourceIndex; i < end; i++)
					{
						targetFirst[i] = sourceFirst[i];
						targetSecond[i] = sourceSecond[i];
					}
					return;
				}
				int lastOffset, source, target;
				// When the target starts later, copying runs from the end backwards so that an
				// overlapping copy reads each source entry before overwriting it. For example,
				// shifting 3 entries from index 2 to index 3 writes 5, 4, 3 in that order.
				if (sourceIndex < targetIndex)
				{
					lastOffset = count - 1;
					source = sourceIndex + lastOffset;
					target = targetIndex + lastOffset;
					while (source >= sourceIndex)
					{
						targetFirst[target] = sourceFirst[source];
						targetSecond[target] = sourceSecond[source];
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
					from++;
					to++;
				}
				return;
			}
			System.Array.Copy(sourceFirst, sourceIndex, targetFirst, targetIndex, count);
			System.Array.Copy(sourceSecond, sourceIndex, targetSecond, targetIndex, count);
		}
	}
}
