/*
 * Immutable name/value pair for a crypto asset detail, with Type telling the view whether to show
 * the value as a link or as plain text.
 */
using System;
using ZalraVo.Terminal.Core.Interfaces;

namespace ZalraVo.Terminal.Core.ViewModels
{
    public class CryptoAssetProperty : ICryptoAssetProperty
    {
        public CryptoAssetProperty(string name, object value, CryptoAssetPropertyType type)
        {
            Name = name;
            Value = value;
            Type = type;
        }

        public String Name { get; }
        public Object Value { get; }
        public CryptoAssetPropertyType Type { get; }

        public bool IsLink => Type == CryptoAssetPropertyType.Link;
        /// <summary>
        /// Defined as the negation of IsLink, so each property is exactly one of the two.
        /// </summary>
        public bool IsSimpleText => !IsLink;
    }
}
