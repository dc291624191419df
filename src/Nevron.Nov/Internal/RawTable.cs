using Nevron.Nov.Graphics;

namespace Nevron.Nov.Internal
{
	/// <summary>
	/// Raw table data.
	/// </summary>
	internal class RawTable : FontTable
	{
		/// <summary>
		/// CTOR.
		/// </summary>
		/// <param name="node"></param>
		/// <param name="offset"></param>
		public RawTable(FontTable node, uint offset)
			: base(node, offset)
		{
		}

		/// <summary>
		/// Parse.
		/// </summary>
		public override void Read()
		{
			// With no directory, nothing is read and Data stays null.
			FontTableDirectory directory = Source.xnj;
			if (directory == null)
			{
				return;
			}

			// The byte count is the directory length for SignatureKind.Value12, whatever this
			// table is, and -1 when that record is absent.
			int length = directory.GetOffset(SignatureKind.Value12);

			BufferedStreamReader reader = CreateReader();
			Data = reader.ReadBytes(length);
		}

		public byte[] Data;
	};
}
