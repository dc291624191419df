/*
 * Steps an index through the inclusive range start..end; current begins one below start, so the
 * first Next returns start, and passing end sets Wrapped.
 */
namespace Nevron.Nov.Internal
{
	internal struct CyclicIndex
	{
		internal bool Wrapped;

		private int current;
		private int first;
		private int last;

		public CyclicIndex(int start, int end)
		{
			current = start - 1;
			Wrapped = false;

			first = start;
			last = end;
		}

		internal void Reset()
		{
			Wrapped = false;
			current = first - 1;
		}

		internal int Next()
		{
			current++;

			if (current > last)
			{
				Wrapped = true;
				current = first;
			}

			return current;
		}

	};
}
