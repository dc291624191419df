/*
 * Parses a fixed sequence of big-endian fields from this table's position in the font stream into
 * public fields. The reads must stay in declaration order so that each value lands at the right
 * byte offset. Read starts with CreateReader, which positions the source reader at this table's
 * absolute offset, and it must run before any field is used. TableVersion, read first, decides
 * whether trailing fields are present: version 1 adds two 32-bit values, and version 2 or higher
 * adds five more 16-bit ones.
 */
using System;
using Nevron.Nov.Graphics;

namespace Nevron.Nov.Internal
{
	internal class FontHeaderTable : FontTable
	{
		/// <summary>
		/// CTOR.
		/// </summary>
		/// <param name="node"></param>
		/// <param name="offset"></param>
		public FontHeaderTable(FontTable node, uint offset)
			: base(node, offset)
		{
		}

		/// <summary>
		/// Parse.
		/// </summary>
		public override void Read()
		{
			// Every read below advances this reader, so inserting, removing or reordering a read
			// shifts every field that follows it.
			BufferedStreamReader reader = CreateReader();

			this.TableVersion = reader.ReadUInt16BE();
			this.FontRevision = reader.ReadInt16BE();
			this.Flags2 = reader.ReadUInt16BE();

			this.UnitsPerEm = reader.ReadUInt16BE();
			this.CreatedTimeLow = reader.ReadUInt16BE();

			this.XMin = reader.ReadInt16BE();
			this.YMin = reader.ReadInt16BE();
			this.XMax = reader.ReadInt16BE();
			this.YMax = reader.ReadInt16BE();
			this.LowestRecPpem = reader.ReadInt16BE();
			this.FontDirectionHint = reader.ReadInt16BE();
			this.IndexToLocFormat = reader.ReadInt16BE();
			this.GlyphDataFormat = reader.ReadInt16BE();
			this.Padding1 = reader.ReadInt16BE();
			this.Padding2 = reader.ReadInt16BE();
			this.Padding3 = reader.ReadInt16BE();

			// The 10- and 4-byte runs are kept as raw arrays, and the four 32-bit values are cast
			// to enum types without checking that the value is defined.
			this.Timestamps = reader.ReadBytes(10);
			this.Flags = (FlagBits)reader.ReadUInt32BE();
			this.Direction = (ClassFlags)(int)reader.ReadUInt32BE();
			this.Format = (GlyphFormat)(int)reader.ReadUInt32BE();
			this.IndexFormat = (OptionFlags2)(int)reader.ReadUInt32BE();

			this.Reserved = reader.ReadBytes(4);
			this.AdvanceWidthMax = reader.ReadUInt16BE();
			this.MinLeftSideBearing = reader.ReadUInt16BE();
			this.MinRightSideBearing = reader.ReadUInt16BE();

			this.XMaxExtent = reader.ReadInt16BE();
			this.CaretSlopeRise = reader.ReadInt16BE();
			this.CaretSlopeRun = reader.ReadInt16BE();

			this.CaretOffset = reader.ReadUInt16BE();
			this.Reserved2 = reader.ReadUInt16BE();

			// Extended fields
			if (1 <= this.TableVersion)
			{
				// For TableVersion 0 these and the fields below stay at their default of zero.
				this.Reserved3 = reader.ReadUInt32BE();
				this.Reserved4 = reader.ReadUInt32BE();

				if (2 <= this.TableVersion)
				{
					// Read only when TableVersion is 2 or more; for version 1 these five remain
					// zero.
					this.Reserved5 = reader.ReadInt16BE();
					this.Reserved6 = reader.ReadInt16BE();
					this.MetricDataFormat = reader.ReadUInt16BE();
					this.GlyphCount = reader.ReadUInt16BE();
					this.LongHorMetricCount = reader.ReadUInt16BE();
				}
			}
		}

		public ushort TableVersion;

		public short FontRevision;
		public ushort Flags2;
		public ushort UnitsPerEm;
		public ushort CreatedTimeLow;
		public short XMin;
		public short YMin;
		public short XMax;
		public short YMax;
		public short LowestRecPpem;
		public short FontDirectionHint;
		public short IndexToLocFormat;
		public short GlyphDataFormat;
		public short Padding1;
		public short Padding2;
		public short Padding3;
		public byte[] Timestamps;
		public FlagBits Flags;
		public ClassFlags Direction;
		public GlyphFormat Format;
		public OptionFlags2 IndexFormat;
		public byte[] Reserved;
		public ushort AdvanceWidthMax;
		public ushort MinLeftSideBearing;
		public ushort MinRightSideBearing;
		public short XMaxExtent;
		public short CaretSlopeRise;
		public short CaretSlopeRun;
		public ushort CaretOffset;
		public ushort Reserved2;
		public uint Reserved3;
		public uint Reserved4;
		public short Reserved5;
		public short Reserved6;
		public ushort MetricDataFormat;
		public ushort GlyphCount;
		public ushort LongHorMetricCount;
	};
}
