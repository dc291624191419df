/*
 * Byte flags where Value3 (13) is 1 | 4 | 8 and Value4 (21) is 1 | 4 | 16.
 */
namespace Nevron.Nov.Internal
{
	internal enum PermissionFlags : byte
	{
		Value0 = 1,
		Value1 = 2,
		Value2 = 4,
		Value3 = 13,
		Value4 = 21
	}
}
