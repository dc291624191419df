/*
 * Six sequential values 0 to 5; default(ItemKind) is Value0.
 */
namespace Nevron.Nov.Internal
{
	internal enum ItemKind
	{
		Value0 = 0,
		Value1 = 1,
		Value2 = 2,
		Value3 = 3,
		Value4 = 4,
		Value5 = 5
	}
}
