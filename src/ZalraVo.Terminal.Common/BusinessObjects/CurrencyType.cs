/*
 * Lists the asset classes a symbol can belong to. Each member carries a Description string and a
 * CurrencyTypeNameMask regular expression. Each mask wraps one or more substrings in .* and joins
 * them with |, so a name matches when it contains any of those substrings.
 */
using System.ComponentModel;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum CurrencyType
    {
        /// <summary>
        /// Default is value 0, which is also what an unset field of this enum holds.
        /// </summary>
        [Description("SymbolAssetType_Default"), CurrencyTypeNameMask("(.*default.*)")]
        Default = 0,

        /// <summary>
        /// This mask matches any name containing fiat, forex or fx. A name like fx future therefore
        /// matches both this mask and the Future mask.
        /// </summary>
        [Description("CurrencyType_Fiat"), CurrencyTypeNameMask("(.*fiat.*)|(.*forex.*)|(.*fx.*)")]
        Fiat = 1,

        [Description("CurrencyType_Share"), CurrencyTypeNameMask("(.*share.*)|(.*stock.*)")]
        Share = 2,

        [Description("SymbolAssetType_Crypto"), CurrencyTypeNameMask("(.*crypto.*)")]
        Crypto = 3,

        [Description("SymbolAssetType_Index"), CurrencyTypeNameMask("(.*index.*)|(.*indices.*)")]
        Index = 4,

        [Description("SymbolAssetType_Commodity"), CurrencyTypeNameMask("(.*commodit.*)")]
        Commodity = 5,

        [Description("SymbolAssetType_Bond"), CurrencyTypeNameMask("(.*bond.*)")]
        Bond = 6,

        [Description("SymbolAssetType_ETF"), CurrencyTypeNameMask("(.*etf.*)")]
        ETF = 7,

        [Description("SymbolAssetType_MF"), CurrencyTypeNameMask("(.*mf.*)")]
        MF = 8,

        [Description("SymbolAssetType_Future"), CurrencyTypeNameMask("(.*future.*)")]
        Future = 9,

        [Description("SymbolAssetType_Option"), CurrencyTypeNameMask("(.*option.*)")]
        Option = 10,

        [Description("SymbolAssetType_CFD"), CurrencyTypeNameMask("(.*cfd.*)")]
        CFD = 11,

        [Description("SymbolAssetType_LIBOR"), CurrencyTypeNameMask("(.*libor.*)")]
        LIBOR = 12
    }
}
