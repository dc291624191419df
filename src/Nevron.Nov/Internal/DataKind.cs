/*
 * Unsigned values stepping by 2 from 0 to 12, with Value7 (13) as the only odd one.
 */
namespace Nevron.Nov.Internal
{
	internal enum DataKind : uint
	{
		Value0 = 0u,
		Value1 = 2u,
		Value2 = 4u,
		Value3 = 6u,
		Value4 = 8u,
		Value5 = 10u,
		Value6 = 12u,
		Value7 = 13u
	}
}
