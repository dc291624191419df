/*
 * Eight sequential values 0 to 7, all fitting in three bits.
 */
namespace Nevron.Nov.Internal
{
	internal enum FieldKind
	{
		Value0 = 0,
		Value1 = 1,
		Value2 = 2,
		Value3 = 3,
		Value4 = 4,
		Value5 = 5,
		Value6 = 6,
		Value7 = 7
	}
}
