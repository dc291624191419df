/*
 * Reads big-endian signed 16-bit values into doubles. The count is the parent directory's
 * GetOffset value for SignatureKind.Value1, divided by two.
 */
namespace Nevron.Nov.Internal
{
	internal class CoordinateTable : FontTable
	{
		public double[] Coordinates;

		public CoordinateTable(FontTable parent, uint offset) : base(parent, offset)
		{
		}

		public override void Read()
		{
			BufferedStreamReader reader = CreateReader();
			FontTableDirectory directory = (FontTableDirectory)(object)Parent;
			int count = directory.GetOffset(SignatureKind.Value1) / 2;
			if (count == -1)
			{
				Coordinates = new double[0];
				return;
			}
			double[] coordinates = new double[count];
			Coordinates = coordinates;
			// Each value takes two bytes, so the count is half the byte figure; for example, 200
			// gives 100 values.
			for (int i = 0; i < count; i++)
			{
				coordinates[i] = reader.ReadInt16BE();
			}
		}
	}
}
