using Nevron.Nov.Graphics;

namespace Nevron.Nov.Internal
{
	/// <summary>
	/// OpenType Horizontal Metrics table parser.
	/// </summary>
	internal class HorizontalMetricsTable : FontTable
	{
		/// <summary>
		/// CTOR.
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="offset"></param>
		public HorizontalMetricsTable(FontTable parent, uint offset)
			: base(parent, offset)
		{
		}

		internal int GetAdvanceWidth(int glyphIndex, int metricCount)
		{
			// Glyphs past the full records reuse the last record's advance. For example, with 3
			// records glyph 7 uses record 2. metricCount must be at least 1.
			if (glyphIndex >= metricCount)
			{
				glyphIndex = metricCount - 1;
			}
			return HorizontalMetrics[glyphIndex].Low;
		}

		/// <summary>
		/// Returns the left side bearing of a glyph.
		/// </summary>
		/// <param name="glyphIndex"></param>
		/// <param name="metricCount"></param>
		/// <returns></returns>
		internal int GetLeftSideBearing(int glyphIndex, int metricCount)
		{
			if (glyphIndex < metricCount)
			{
				return HorizontalMetrics[glyphIndex].High;
			}
			// Later glyphs read from the trailing bearing array. For example, with metricCount 3,
			// glyph 5 reads LeftSideBearings[2].
			glyphIndex -= metricCount;
			return LeftSideBearings[glyphIndex];
		}


		/// <summary>
		/// Reads the table data.
		/// </summary>
		public override void Read()
		{
			OS2Table cReader = Source.knj;
			MaximumProfileTable mReader = Source.inj;
			// Both tables must already be loaded. Otherwise nothing is read and both arrays stay
			// null.
			if (cReader == null || mReader == null)
			{
				return;
			}
			BufferedStreamReader reader = CreateReader();
			int metricCount = cReader.FamilyClass;
			// Glyphs beyond the full records carry only a bearing. Zero or a negative count leaves
			// LeftSideBearings null.
			int num = mReader.NumGlyphs - metricCount;
			HorizontalMetrics = new Pair[metricCount];
			for (int i = 0; i < metricCount; i++)
			{
				Pair e;
				// Order matters here: first the unsigned advance, then the signed bearing.
				e.Low = reader.ReadUInt16BE();
				e.High = reader.ReadInt16BE();
				HorizontalMetrics[i] = e;
			}
			if (num > 0)
			{
				LeftSideBearings = new short[num];
				for (int j = 0; j < num; j++)
				{
					LeftSideBearings[j] = reader.ReadInt16BE();
				}
			}
		}

		internal short[] LeftSideBearings;
		internal Pair[] HorizontalMetrics;
	};
}
