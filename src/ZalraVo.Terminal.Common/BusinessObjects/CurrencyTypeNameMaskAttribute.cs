using System;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    // Attribute is used to get currency type mask (starting word of name, like 'FIAT' etc.)
    // Since all currencies type names have the following structure: 'FIAT', 'FIAT_USD', 'FIAT_EUR', etc.,
    // it means that currency functional may be defined by checking starting word of corresponding currency type name

    [AttributeUsage(AttributeTargets.Field)]
    public class CurrencyTypeNameMaskAttribute : Attribute
    {
        /// <summary>
        /// Mask is the leading word of a currency type name, e.g. "FIAT" for "FIAT_USD".
        /// </summary>
        public CurrencyTypeNameMaskAttribute(string mask)
        {
            Mask = mask;
        }

        public string Mask { get; }
    }
}
