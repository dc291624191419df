/*
 * Generic sink that receives items one call at a time through Accept.
 */
namespace Nevron.Nov.Internal
{
	internal interface IItemWriter<T>
	{
		void Accept(T item);
	}
}
