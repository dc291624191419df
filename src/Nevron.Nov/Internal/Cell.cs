/*
 * Value type of two int coordinates, an unsigned weight and a flag; a default Cell is all zero and
 * false.
 */
namespace Nevron.Nov.Internal
{
	internal struct Cell
	{
		public int Row;

		public int Column;

		public uint Weight;

		public bool IsActive;
	}
}
