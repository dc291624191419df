/*
 * Holds per-glyph advance widths and left side bearings. Read needs the horizontal header and
 * maximum profile already loaded. It reads NumberOfHMetrics advance/bearing pairs, then one
 * bearing for each remaining glyph. Lookups fall back to the last pair's advance or to the
 * separate bearing list.
 */
namespace Nevron.Nov.Internal
{
	internal class HorizontalMetricsTable2 : FontTable
	{
		public short[] LeftSideBearings;

		public HorizontalMetric[] HorizontalMetrics;

		public HorizontalMetricsTable2(FontTable parent, uint offset) : base(parent, offset)
		{
		}

		internal int GetAdvanceWidth(int glyphIndex, int metricCount)
		{
			// Glyphs past the pair list take the last pair's advance; for example, with 3 pairs,
			// glyph 7 uses pair 2.
			if (glyphIndex >= metricCount)
			{
				glyphIndex = metricCount - 1;
			}
			return HorizontalMetrics[glyphIndex].AdvanceWidth;
		}

		internal int GetLeftSideBearing(int glyphIndex, int metricCount)
		{
			if (glyphIndex < metricCount)
			{
				return HorizontalMetrics[glyphIndex].LeftSideBearing;
			}
			if (LeftSideBearings == null)
			{
				return 0;
			}
			// The bearing list starts at glyph metricCount, so with 3 pairs glyph 7 reads entry 4.
			// A missing list or an index beyond it gives 0.
			glyphIndex -= metricCount;
			if (glyphIndex >= LeftSideBearings.Length)
			{
				return 0;
			}
			return LeftSideBearings[glyphIndex];
		}

		public override void Read()
		{
			HorizontalHeaderTable horizontalHeader = Source.HorizontalHeader;
			MaximumProfileTable maximumProfile = Source.MaximumProfile;
			// Without either table nothing is read, and both arrays stay null.
			if (horizontalHeader == null || maximumProfile == null)
			{
				return;
			}
			BufferedStreamReader reader = CreateReader();
			int metricCount = horizontalHeader.NumberOfHMetrics;
			int bearingCount = maximumProfile.NumGlyphs - metricCount;
			HorizontalMetrics = new HorizontalMetric[metricCount];
			for (int i = 0; i < metricCount; i++)
			{
				HorizontalMetric metric;
				metric = default(HorizontalMetric);
				metric.AdvanceWidth = reader.ReadUInt16BE();
				metric.LeftSideBearing = reader.ReadInt16BE();
				HorizontalMetrics[i] = metric;
			}
			if (bearingCount > 0)
			{
				LeftSideBearings = new short[bearingCount];
				for (int i = 0; i < bearingCount; i++)
				{
					LeftSideBearings[i] = reader.ReadInt16BE();
				}
			}
		}
	}
}
