/*
 * Reads the horizontal header's fields in sequence from big-endian data. NumberOfHMetrics is what
 * the horizontal metrics table uses to split full advance/bearing pairs from bare bearings.
 */
using System;

namespace Nevron.Nov.Internal
{
	internal class HorizontalHeaderTable : FontTable
	{
		public FontVersion Version;

		public short Ascender;

		public short Descender;

		public short LineGap;

		public ushort AdvanceWidthMax;

		public short MinLeftSideBearing;

		public short MinRightSideBearing;

		public short XMaxExtent;

		public short CaretSlopeRise;

		public short CaretSlopeRun;

		public short CaretOffset;

		public short MetricDataFormat;

		/// <summary>
		/// Count of full advance/bearing pairs. Glyphs past this count reuse the last pair's
		/// advance width.
		/// </summary>
		public ushort NumberOfHMetrics;

		public HorizontalHeaderTable(FontTable parent, uint offset) : base(parent, offset)
		{
		}

		public override void Read()
		{
			BufferedStreamReader reader = CreateReader();
			Version = new FontVersion(reader);
			Ascender = reader.ReadInt16BE();
			Descender = reader.ReadInt16BE();
			LineGap = reader.ReadInt16BE();
			AdvanceWidthMax = reader.ReadUInt16BE();
			MinLeftSideBearing = reader.ReadInt16BE();
			MinRightSideBearing = reader.ReadInt16BE();
			XMaxExtent = reader.ReadInt16BE();
			CaretSlopeRise = reader.ReadInt16BE();
			CaretSlopeRun = reader.ReadInt16BE();
			CaretOffset = reader.ReadInt16BE();
			// Eight bytes between CaretOffset and MetricDataFormat are skipped unread.
			reader.Skip(8);
			MetricDataFormat = reader.ReadInt16BE();
			NumberOfHMetrics = reader.ReadUInt16BE();
		}
	}
}
