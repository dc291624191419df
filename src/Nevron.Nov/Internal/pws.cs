/*
 * Two positioning-table types that take all their parsing from PositioningTable. GposTable's type
 * decides which branch LookupTable.CreateEntry uses.
 */
using Nevron.Nov.DataStructures;

namespace Nevron.Nov.Internal
{
	internal class GposTable : PositioningTable
	{
		public GposTable(FontTable parent, uint offset) : base(parent, offset)
		{
		}
	}

	internal class GsubTable : PositioningTable
	{
		public GsubTable(FontTable parent, uint offset) : base(parent, offset)
		{
		}
	}
}
