/*
 * Parses a font file's table directory from the host reader: a big-endian header, then one
 * fixed-size record per table, each holding a four-byte tag, checksum, offset and length. IndexOf
 * and GetOffset search the parsed records by tag, so Read must run first, because TableRecords
 * stays null until then.
 */
using System;

using Nevron.Nov.Graphics;

namespace Nevron.Nov.Internal
{
	/// <summary>
	/// Font table directory.
	/// </summary>
	internal class FontTableDirectory : FontTable
	{
		/// <summary>
		/// CTOR.
		/// </summary>
		/// <param name="host"></param>
		public FontTableDirectory(FontFileReader host)
			: base(null, 0)
		{
			// The host is kept here and exposed through Source, since the base constructor gets
			// null.
			font = host;
		}

		/// <summary>
		/// Returns the host font
		/// </summary>
		protected override FontFileReader Source
		{
			get
			{
				return font;
			}
		}

		public int GetOffset(SignatureKind tag)
		{
			int index = IndexOf(tag);
			if (index == -1)
			{
				// The tag is absent from the directory.
				return -1;
			}
			return (int)TableRecords[index].Length;
		}

		public int IndexOf(SignatureKind tag)
		{
			// Linear scan where the first matching tag wins, so duplicate tags resolve to the
			// lowest index.
			for (int i = TableRecords.Length, index = 0; index < i; index++)
			{
				TableRecord item = TableRecords[index];
				if (item.Tag == tag)
					return index;
			}
			return -1;
		}

		/// <summary>
		/// Parse.
		/// </summary>
		public override void Read()
		{
			BufferedStreamReader reader = font;
			Version = new FontVersion(reader.ReadUInt32BE());
			TableCount = reader.ReadUInt16BE();
			SearchRange = reader.ReadUInt16BE();
			EntrySelector = reader.ReadUInt16BE();
			RangeShift = reader.ReadUInt16BE();
			// Sized by TableCount, so a count of zero leaves an empty array and both lookups
			// return -1.
			TableRecords = new TableRecord[TableCount];

			for (int index = 0; index < TableCount; index++)
			{
				TableRecords[index].Read(reader);
			}
		}

		public FontVersion Version;
		public ushort TableCount;
		public ushort SearchRange;
		public ushort EntrySelector;
		public ushort RangeShift;
		public TableRecord[] TableRecords;
		private FontFileReader font;
	};

	internal struct TableRecord : IFontRecord
	{
		public SignatureKind Tag;
		public uint Checksum;
		public uint Offset;
		public uint Length;

		public void Read(BufferedStreamReader reader)
		{
			// The tag is built from four single bytes in stream order.
			Tag = (SignatureKind)TagHelper.muj(reader.ReadByte(), reader.ReadByte(), reader.ReadByte(), reader.ReadByte());
			Checksum = reader.ReadUInt32BE();
			Offset = reader.ReadUInt32BE();
			Length = reader.ReadUInt32BE();
		}
	};
}
