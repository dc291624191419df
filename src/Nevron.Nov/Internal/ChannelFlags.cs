/*
 * Value0 sets no bits; Value6 (7) joins Value1 to Value3, and Value7 (24) joins Value4 and Value5.
 */
namespace Nevron.Nov.Internal
{
	internal enum ChannelFlags
	{
		Value0 = 0,
		Value1 = 1,
		Value2 = 2,
		Value3 = 4,
		Value4 = 8,
		Value5 = 16,
		Value6 = 7,
		Value7 = 24
	}
}
