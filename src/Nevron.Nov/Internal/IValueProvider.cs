/*
 * Returns one value typed as object, so value types come back boxed and need a cast.
 */
namespace Nevron.Nov.Internal
{
	internal interface IValueProvider
	{
		object Fetch();
	}
}
