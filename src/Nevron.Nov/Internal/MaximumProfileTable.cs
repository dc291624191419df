/*
 * Reads the maximum profile's 16-bit counts in sequence after the version. NumGlyphs sizes the
 * glyph cache, the location offsets and the bearing count in the other tables.
 */
namespace Nevron.Nov.Internal
{
	internal class MaximumProfileTable : FontTable
	{
		public FontVersion Version;

		public ushort NumGlyphs;

		public ushort MaxPoints;

		public ushort MaxContours;

		public ushort MaxCompositePoints;

		public ushort MaxCompositeContours;

		public ushort MaxZones;

		public ushort MaxTwilightPoints;

		public ushort MaxStorage;

		public ushort MaxFunctionDefs;

		public ushort MaxInstructionDefs;

		/// <summary>
		/// Kept private so that callers see it only through MaxStackDepth, which adds a margin.
		/// </summary>
		private ushort maxStackElements;

		public ushort MaxSizeOfInstructions;

		public ushort MaxComponentElements;

		public ushort MaxComponentDepth;

		public int MaxStackDepth
		{
			get
			{
				// Adds 100 to the stored value; for example, 256 gives 356.
				return (int)maxStackElements + 100;
			}
		}

		public MaximumProfileTable(FontTable parent, uint offset) : base(parent, offset)
		{
		}

		public override void Read()
		{
			BufferedStreamReader reader = CreateReader();
			Version = new FontVersion(reader);
			NumGlyphs = reader.ReadUInt16BE();
			MaxPoints = reader.ReadUInt16BE();
			MaxContours = reader.ReadUInt16BE();
			MaxCompositePoints = reader.ReadUInt16BE();
			MaxCompositeContours = reader.ReadUInt16BE();
			MaxZones = reader.ReadUInt16BE();
			MaxTwilightPoints = reader.ReadUInt16BE();
			MaxStorage = reader.ReadUInt16BE();
			MaxFunctionDefs = reader.ReadUInt16BE();
			MaxInstructionDefs = reader.ReadUInt16BE();
			maxStackElements = reader.ReadUInt16BE();
			MaxSizeOfInstructions = reader.ReadUInt16BE();
			MaxComponentElements = reader.ReadUInt16BE();
			MaxComponentDepth = reader.ReadUInt16BE();
		}
	}
}
