/*
 * Reads the font header's fields in sequence from big-endian data, skipping 16 bytes after Flags.
 * IndexToLocFormat is later used by the location table to choose between 16-bit and 32-bit
 * offsets.
 */
using System;

namespace Nevron.Nov.Internal
{
	internal class HeaderTable : FontTable
	{
		public FontVersion Version;

		public FontVersion FontRevision;

		public ushort UnitsPerEm;

		public ushort Flags;

		public short XMin;

		public short YMin;

		public short XMax;

		public short YMax;

		public MacStyle MacStyle;

		public uint Created;

		public uint Modified;

		public ushort LowestRecPpem;

		public SignedKind FontDirectionHint;

		public ushort GlyphDataFormat;

		public ushort IndexToLocFormat;

		private static DateTime TimeBase = new DateTime(1904, 1, 1, 11, 0, 0);

		public HeaderTable(FontTable parent, uint offset) : base(parent, offset)
		{
		}

		public override void Read()
		{
			BufferedStreamReader reader = CreateReader();
			Version = new FontVersion(reader);
			FontRevision = new FontVersion(reader);
			// Created and Modified are kept as raw 32-bit values.
			Created = reader.ReadUInt32BE();
			Modified = reader.ReadUInt32BE();
			UnitsPerEm = reader.ReadUInt16BE();
			Flags = reader.ReadUInt16BE();
			reader.Skip(16);
			XMin = reader.ReadInt16BE();
			XMax = reader.ReadInt16BE();
			YMin = reader.ReadInt16BE();
			YMax = reader.ReadInt16BE();
			MacStyle = (MacStyle)reader.ReadUInt16BE();
			LowestRecPpem = reader.ReadUInt16BE();
			// The value is read unsigned and then reinterpreted as signed 16-bit before the enum
			// cast, so raw values above 32767 become negative.
			FontDirectionHint = (SignedKind)(short)reader.ReadUInt16BE();
			IndexToLocFormat = reader.ReadUInt16BE();
			GlyphDataFormat = reader.ReadUInt16BE();
		}
	}
}
