using Nevron.Nov.Graphics;

namespace Nevron.Nov.Internal
{
	/// <summary>
	/// Describes a Font Collection header within a font collection file.
	/// </summary>
	internal class FontMetricsTable : FontTable
	{
		/// <summary>
		/// CTOR.
		/// </summary>
		/// <param name="nodeParent"></param>
		public FontMetricsTable(FontTable nodeParent)
			: base(nodeParent, 0)
		{
		}

        /// <summary>
        /// Reads the table data.
        /// </summary>
        public override void Read()
		{
			// The base is built with offset 0, so reading starts at the parent's absolute offset.
			BufferedStreamReader tS = CreateReader();
			// Four single bytes are read in stream order and combined by TagHelper.muj.
			tag = TagHelper.muj(tS.ReadByte(), tS.ReadByte(), tS.ReadByte(), tS.ReadByte());

			// Each value is assembled from four bytes read one at a time. ByteOrder.MakeUInt32
			// decides how they combine.
			firstValue = ByteOrder.MakeUInt32(tS.ReadByte(), tS.ReadByte(), tS.ReadByte(), tS.ReadByte());
			secondValue = ByteOrder.MakeUInt32(tS.ReadByte(), tS.ReadByte(), tS.ReadByte(), tS.ReadByte());
		}

		private uint tag;
		private uint firstValue;
		private uint secondValue;
	};

	/// <summary>
    /// Describes a Font Collection header v1.0 within a font collection file.
	/// </summary>
	internal class ExtendedFontMetricsTable : FontMetricsTable
	{
		/// <summary>
		/// CTOR.
		/// </summary>
		/// <param name="node"></param>
		public ExtendedFontMetricsTable(FontTable node)
			: base(node)
		{
		}

	};
}
