/*
 * Reads a block of raw bytes whose length is the table directory's GetOffset value for
 * SignatureKind.Value2. With no directory, RawData stays null.
 */
namespace Nevron.Nov.Internal
{
	internal class RawDataTable : FontTable
	{
		public byte[] RawData;

		public RawDataTable(FontTable parent, uint offset) : base(parent, offset)
		{
		}

		public override void Read()
		{
			FontTableDirectory directory = Source.TableDirectory;
			if (directory == null)
			{
				return;
			}
			int length = directory.GetOffset(SignatureKind.Value2);
			BufferedStreamReader reader = CreateReader();
			RawData = reader.ReadBytes(length);
		}
	}
}
