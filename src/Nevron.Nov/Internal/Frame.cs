/*
 * Value type pairing a SectionFlags kind with four signed 16-bit edges and four ClassRangeTable
 * fields.
 */
namespace Nevron.Nov.Internal
{
	internal struct Frame
	{
		public SectionFlags Kind;

		public short Left;

		public short Top;

		public short Right;

		public short Bottom;

		public ClassRangeTable Anchor;

		public ClassRangeTable Pivot;

		public ClassRangeTable Origin;

		public ClassRangeTable Margin;
	}
}
