/*
 * Five sequential values 0 to 4; default(StepKind) is Value0.
 */
namespace Nevron.Nov.Internal
{
	internal enum StepKind
	{
		Value0 = 0,
		Value1 = 1,
		Value2 = 2,
		Value3 = 3,
		Value4 = 4
	}
}
