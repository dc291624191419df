/*
 * Extends read-only property access with Set and a settable indexer keyed by T.
 */
namespace ZalraVo.Terminal.Common.Interfaces
{
    public interface IProperties<in T> : IReadOnlyProperties<T>
    {
        void Set(T property, object data);

        new object this[T property] { get; set; }
    }
}
