/*
 * Finds where a run of measured characters should end so that it fits a width. Callers supply
 * either per-character widths or running positions, where positions[i] minus positions[start - 1]
 * is the width of characters start to i, plus a breaks array indexed the same way. In these scans
 * a Value2 entry ends the run at once and Value1 marks a character the run should not end after.
 * In the width-limited scans, when no allowed ending fits, the last fitting character is used,
 * which splits the word.
 */
using System;
using Nevron.Nov.DataStructures;

namespace Nevron.Nov.Internal
{
	internal class LineBreakMeasurer
	{
		private const char TabChar = '\t';
		/// <summary>
		/// Sums widths from start up to but not including end and stops after the first Value2
		/// entry, whose width counts. It returns that index, or end if there is none. Example:
		/// widths {2, 3, 4}, breaks {Value1, Value2, Value1} and range 0 to 3 give width 5 and
		/// index 1.
		/// </summary>
		internal static int GetWidthToBreak(int start, int end, double[] widths, SmallKind[] breaks, out double width)
		{
			if (start > end)
			{
				width = 0.0;
				return -1;
			}
			width = 0.0;
			for (int i = start; i < end; i++)
			{
				width += widths[i];
				if (breaks[i] == SmallKind.Value2)
				{
					return i;
				}
			}
			return end;
		}
		/// <summary>
		/// Adds widths to the incoming width from start through end and stops at the first
		/// character that would pass maxWidth. It returns the last fitting candidate after start,
		/// or else the last fitting ordinary character. A tab, a non-Value1 entry, a zero-width
		/// character or breakChar (when useBreakChar is set) is a candidate; a Value2 entry, a tab
		/// or breakChar also ends the walk.
		/// </summary>
		internal static int GetNextBreakIndex(double maxWidth, double width, int start, int end, char[] text, double[] widths, SmallKind[] breaks, bool useBreakChar, char breakChar)
		{
			try
			{
				int lastFit = start;
				int lastBreak = start;
				int lastInside = start;
				bool isBreakChar = false;
				for (int i = start; i <= end; i++)
				{
					double charWidth = widths[i];
					char c = text[i];
					width += charWidth;
					if (width > maxWidth)
					{
						break;
					}
					lastFit = i;
					SmallKind kind = breaks[i];
					if (useBreakChar)
					{
						isBreakChar = (c == breakChar);
					}
					if (c == '\t' || kind != SmallKind.Value1 || charWidth == 0.0 || isBreakChar)
					{
						lastBreak = lastFit;
						if (!(kind == SmallKind.Value2 || c == '\t' || isBreakChar))
						{
							continue;
						}
						break;
					}
					else
					{
						lastInside = lastFit;
					}
				}
				// Example: maxWidth 10, all widths 3, breaks {Value1, Value0, Value1, Value1}.
				// Index 1 is a candidate at 6 and index 2 fits at 9. Index 3 would reach 12, so 1
				// is returned.
				if (lastBreak > start)
				{
					return lastBreak;
				}
				return lastInside;
			}
			catch (Exception ex)
			{
				NTrace.WriteException("Get next break index failed.", ex);
			}
			return end;
		}

		/// <summary>
		/// Works like GetNextBreakIndex without the tab or breakChar tests, except that the start
		/// character is taken before any width test, so the result always covers it even when it
		/// alone overflows. resultWidth is the incoming width plus the widths through the returned
		/// index. Example: widths {4, 4, 4}, breaks {Value1, Value1, Value0} and maxWidth 10 return
		/// 1 with resultWidth 8.
		/// </summary>
		internal static int GetNextBreakIndexByWidth(double maxWidth, double width, int start, int end, double[] widths, SmallKind[] breaks, out double resultWidth)
		{
			if (start > end)
			{
				resultWidth = 0.0;
				return -1;
			}
			int lastFit = start;
			int lastBreak = start;
			int lastInside = start;
			SmallKind kind = breaks[start];
			width += widths[start];
			double insideWidth = width;
			double breakWidth = width;
			if (kind != SmallKind.Value2)
			{
				for (int i = start + 1; i <= end; i++)
				{
					double charWidth = widths[i];
					width += charWidth;
					if (width > maxWidth)
					{
						break;
					}
					lastFit = i;
					kind = breaks[i];
					if (kind != SmallKind.Value1 || charWidth == 0.0)
					{
						lastBreak = lastFit;
						breakWidth = width;
						if (kind != SmallKind.Value2)
						{
							continue;
						}
						break;
					}
					else
					{
						lastInside = lastFit;
						insideWidth = width;
					}
				}
			}
			if (lastBreak > start)
			{
				resultWidth = breakWidth;
				return lastBreak;
			}
			resultWidth = insideWidth;
			return lastInside;
		}

		internal static double SumWidths(int start, int end, double[] widths)
		{
			double sum = 0.0;
			for (int i = start; i <= end; i++)
			{
				sum += widths[i];
			}
			return sum;
		}

		/// <summary>
		/// Returns the first Value2 index in start..end, or end if there is none, with width
		/// measured from the edge before start. Example: positions {5, 12, 20}, start 1 and no
		/// Value2 give index 2 and width 15.
		/// </summary>
		internal static int FindMandatoryBreak(int start, int end, double[] positions, SmallKind[] breaks, out double width)
		{
			if (start > end)
			{
				width = 0.0;
				return -1;
			}
			double origin;
			if (start > 0)
			{
				origin = positions[start - 1];
			}
			else
			{
				origin = 0.0;
			}
			for (int i = start; i <= end; i++)
			{
				if (breaks[i] == SmallKind.Value2)
				{
					width = positions[i] - origin;
					return i;
				}
			}
			width = positions[end] - origin;
			return end;
		}

		/// <summary>
		/// Returns the first Value2 entry met while scanning fitting characters; otherwise the last
		/// fitting Value0 entry after start; otherwise the last fitting character, which splits the
		/// word. Positions must not decrease, because the probing skips entries and treats every
		/// index before a fitting probe as fitting.
		/// </summary>
		internal static int FindBreakBefore(double maxWidth, int start, int end, double[] positions, SmallKind[] breaks, out double width)
		{
			if (start > end)
			{
				width = 0.0;
				return -1;
			}
			if (start == end)
			{
				if (start == 0)
				{
					width = positions[start];
				}
				else
				{
					width = positions[start] - positions[start - 1];
				}
				return start;
			}
			SmallKind kind = breaks[start];
			// A Value2 at start ends the line there with zero width reported.
			if (kind == SmallKind.Value2)
			{
				width = 0.0;
				return start;
			}
			double limit;
			double origin;
			if (start > 0)
			{
				origin = positions[start - 1];
				limit = origin + maxWidth;
			}
			else
			{
				limit = maxWidth;
				origin = 0.0;
			}
			int index = start + 1;
			int fallback;
			int probe = index;
			// Before each jump, every index up to the probe is checked for Value2, so an earlier
			// forced end wins over any later one.
			while (probe <= end)
			{
				if (positions[probe] > limit)
				{
					break;
				}
				while (index < probe)
				{
					if (breaks[index] == SmallKind.Value2)
					{
						width = positions[index] - origin;
						return index;
					}
					index++;
				}
				double remaining = positions[end] - positions[probe];
				if (remaining <= 0.0)
				{
					break;
				}
				int count = end - probe;
				// The jump is half a line's worth of characters at the average width of what
				// remains, with a minimum of 10. Example: maxWidth 100 and 160 units left over 80
				// characters give 100 * 80 / 320 = 25.
				int step = (int)(maxWidth * (double)count / (2.0 * remaining));
				if (step < 10)
				{
					step = 10;
				}
				probe += step;
			}
			while (index <= end)
			{
				if (breaks[index] == SmallKind.Value2)
				{
					width = positions[index] - origin;
					return index;
				}
				if (positions[index] > limit)
				{
					break;
				}
				index++;
			}
			if (index > end)
			{
				index = end;
			}
			// Back up to the last character whose right edge fits; that becomes the split point if
			// no Value0 entry is found.
			while (index > start && positions[index] > limit)
			{
				index--;
			}
			fallback = index;
			while (index > start)
			{
				if (breaks[index] == SmallKind.Value0)
				{
					width = positions[index] - origin;
					return index;
				}
				index--;
			}
			width = positions[fallback] - origin;
			return fallback;
		}

		/// <summary>
		/// Uses the same measuring and backward Value0 search as FindBreakBefore, but Value2
		/// entries after start are never tested, so only width and Value0 entries decide the end.
		/// </summary>
		internal static int FindBreakBeforeByWidth(double maxWidth, int start, int end, double[] positions, SmallKind[] breaks, out double width)
		{
			if (start > end)
			{
				width = 0.0;
				return -1;
			}
			if (start == end)
			{
				if (start == 0)
				{
					width = positions[start];
				}
				else
				{
					width = positions[start] - positions[start - 1];
				}
				return start;
			}
			SmallKind kind = breaks[start];
			if (kind == SmallKind.Value2)
			{
				width = 0.0;
				return start;
			}
			double limit;
			double origin;
			if (start > 0)
			{
				origin = positions[start - 1];
				limit = origin + maxWidth;
			}
			else
			{
				limit = maxWidth;
				origin = 0.0;
			}
			int index = start + 1;
			int fallback;
			int probe = index;
			while (probe <= end)
			{
				if (positions[probe] > limit)
				{
					break;
				}
				index = probe;
				double remaining = positions[end] - positions[probe];
				if (remaining <= 0.0)
				{
					break;
				}
				int count = end - probe;
				int step = (int)(maxWidth * (double)count / (2.0 * remaining));
				if (step < 10)
				{
					step = 10;
				}
				probe += step;
			}
			while (index < end && positions[index] <= limit)
			{
				index++;
			}
			while (index > start && positions[index] > limit)
			{
				index--;
			}
			fallback = index;
			while (index > start)
			{
				if (breaks[index] == SmallKind.Value0)
				{
					width = positions[index] - origin;
					return index;
				}
				index--;
			}
			width = positions[fallback] - origin;
			return fallback;
		}

		/// <summary>
		/// Works like FindBreakBefore with two changes: the room is maxWidth minus offset past the
		/// edge before start, and a tab or breakChar (when useBreakChar is set) ends the line as
		/// Value2 does. Probes step a fixed 10 characters, and any exception is traced and returned
		/// as end with zero width.
		/// </summary>
		internal static int FindNextBreakFromPositions(double maxWidth, double offset, int start, int end, double[] positions, SmallKind[] breaks, char[] text, bool useBreakChar, char breakChar, out double width)
		{
			int result;
			try
			{
				if (start > end)
				{
					width = 0.0;
					result = -1;
				}
				else if (start == end)
				{
					if (start == 0)
					{
						width = positions[start];
					}
					else
					{
						width = positions[start] - positions[start - 1];
					}
					result = start;
				}
				else
				{
					SmallKind kind = breaks[start];
					if (kind == SmallKind.Value2)
					{
						width = 0.0;
						result = start;
					}
					else
					{
						double limit;
						double origin;
						if (start > 0)
						{
							// Example: positions[start - 1] 40, maxWidth 100 and offset 15 give a
							// limit of 125.
							limit = positions[start - 1] + maxWidth - offset;
							origin = positions[start - 1] + offset;
						}
						else
						{
							limit = maxWidth - offset;
							origin = offset;
						}
						int index = start + 1;
						bool isBreakChar = false;
						int fallback;
						for (int i = index; i <= end; i += 10)
						{
							if (positions[i] > limit)
							{
								break;
							}
							while (index < i)
							{
								char c = text[index];
								if (useBreakChar)
								{
									isBreakChar = (c == breakChar);
								}
								if (breaks[index] == SmallKind.Value2 || c == '\t' || isBreakChar)
								{
									width = positions[index] - origin;
									return index;
								}
								index++;
							}
						}
						while (index <= end)
						{
							if (positions[index] > limit)
							{
								break;
							}
							char c2 = text[index];
							if (useBreakChar)
							{
								isBreakChar = (c2 == breakChar);
							}
							if (breaks[index] == SmallKind.Value2 || c2 == '\t' || isBreakChar)
							{
								width = positions[index] - origin;
								return index;
							}
							index++;
						}
						if (index > end)
						{
							index = end;
						}
						while (index > start && positions[index] > limit)
						{
							index--;
						}
						fallback = index;
						while (index > start)
						{
							if (breaks[index] == SmallKind.Value0)
							{
								width = positions[index] - origin;
								return index;
							}
							index--;
						}
						width = positions[fallback] - origin;
						result = fallback;
					}
				}
			}
			catch (Exception ex)
			{
				NTrace.WriteException("GetNextBreakIndexFromPositions failed", ex);
				width = 0.0;
				result = end;
			}
			return result;
		}

		/// <summary>
		/// Walks forward over positions, and each tab adds the next tabWidths entry, taken in order
		/// from the first one, so the list needs an entry for every tab reached. Tabs and
		/// non-Value1 entries are candidates, but only Value2 stops the walk early. The reported
		/// width is the segment width through the result plus the extras of the tabs in that span.
		/// </summary>
		internal static int FindBreakWithExtraWidths(double maxWidth, int start, int end, double[] positions, SmallKind[] breaks, char[] text, NList<double> tabWidths, out double width)
		{
			int breakIndex;
			int lastFit = start;
			int lastBreak = start;
			int lastInside = start;
			double tabExtra = 0.0;
			double origin = positions[start];
			int tabIndex = 0;
			for (int i = start; i <= end; i++)
			{
				char c = text[i];
				if (c == '\t')
				{
					tabExtra += tabWidths[tabIndex++];
				}
				double currentWidth = positions[i] - origin + tabExtra;
				if (currentWidth > maxWidth)
				{
					break;
				}
				lastFit = i;
				SmallKind kind = breaks[i];
				if (c == '\t' || kind != SmallKind.Value1)
				{
					lastBreak = lastFit;
					if (kind != SmallKind.Value2)
					{
						continue;
					}
					break;
				}
				else
				{
					lastInside = lastFit;
				}
			}
			if (lastBreak > start)
			{
				breakIndex = lastBreak;
			}
			else
			{
				breakIndex = lastInside;
			}
			width = GetSegmentWidth(start, breakIndex, positions);
			tabIndex = 0;
			for (int j = start; j <= breakIndex; j++)
			{
				if (text[j] == '\t')
				{
					width += tabWidths[tabIndex++];
				}
			}
			return breakIndex;
		}

		/// <summary>
		/// Example: positions {5, 12, 20}, start 1 and end 2 give 20 - 5 = 15; start 0 measures
		/// from zero.
		/// </summary>
		internal static double GetSegmentWidth(int start, int end, double[] positions)
		{
			double origin;
			if (start > 0)
			{
				origin = positions[start - 1];
			}
			else
			{
				origin = 0.0;
			}
			return positions[end] - origin;
		}
	}
}
