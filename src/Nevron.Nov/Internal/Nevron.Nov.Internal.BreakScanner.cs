/*
 * Scans forward from position + 1 or backward from position - 2 for a breaks entry other than
 * Value1 and returns the index after it; otherwise it returns the array length or zero.
 */
namespace Nevron.Nov.Internal
{
	internal class BreakScanner
	{
		internal static int FindNextBreakPosition(int position, SmallKind[] breaks)
		{
			int length = breaks.Length;
			int last = length - 1;
			position++;
			while (position < last)
			{
				if (breaks[position] != SmallKind.Value1)
				{
					return position + 1;
				}
				position++;
			}
			return length;
		}

		internal static int FindPreviousBreakPosition(int position, SmallKind[] breaks)
		{
			position -= 2;
			while (position >= 0)
			{
				if (breaks[position] != SmallKind.Value1)
				{
					return position + 1;
				}
				position--;
			}
			return 0;
		}
	}
}
