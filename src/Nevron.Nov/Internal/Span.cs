/*
 * Value type of a ScaledFontMetrics Anchor and two doubles, Start and End.
 */
using System;

namespace Nevron.Nov.Internal
{
	internal struct Span
	{
		internal ScaledFontMetrics Anchor;

		internal double Start;

		internal double End;
	}
}
