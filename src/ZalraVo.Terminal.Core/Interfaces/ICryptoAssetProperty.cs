/*
 * Pairs a named value with a type tag. Value is typed only as object, so callers read Type to
 * decide whether to show it as text, a number, a single link or a list of links.
 */
using System;

namespace ZalraVo.Terminal.Core.Interfaces
{
    public interface ICryptoAssetProperty
    {
        string Name { get; }
        object Value { get; }
        CryptoAssetPropertyType Type { get; }
    }

    public enum CryptoAssetPropertyType
    {
        Unknown,
        String,
        Number,
        Link,
        LinksList
    }
}
