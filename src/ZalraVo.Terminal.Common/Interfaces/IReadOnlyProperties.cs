/*
 * Reads an object value for a property key of type T, by Get or by the indexer.
 */
namespace ZalraVo.Terminal.Common.Interfaces
{
    public interface IReadOnlyProperties<in T>
    {
        object Get(T property);

        object this[T property] { get; }
    }
}
