/*
 * Four sequential values 0 to 3; default(QualityKind) is Value0.
 */
namespace Nevron.Nov.Internal
{
	internal enum QualityKind
	{
		Value0 = 0,
		Value1 = 1,
		Value2 = 2,
		Value3 = 3
	}
}
