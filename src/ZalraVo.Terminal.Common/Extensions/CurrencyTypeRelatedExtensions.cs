using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using ZalraVo.Terminal.Common.BusinessObjects;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.Common.Extensions
{
    /// <summary>
    /// Maps the asset type names the server gives (e.g. "FIAT_USD", "Stocks US") onto the
    /// CurrencyType members through their name masks, and answers questions about symbols and
    /// assets by those mapped types.
    /// </summary>
    public static class CurrencyTypeRelatedExtensions
    {
        public const string DefaultCurrencyType = nameof(CurrencyType.Default);

        /// <summary>
        /// The name of the first CurrencyType whose mask matches the type name, case ignored. A
        /// name no mask matches gives DefaultCurrencyType when isDefaultIfNotMapped is set, else
        /// the name itself.
        /// </summary>
        public static string GetMappedCurrencyType(this string typeName, bool isDefaultIfNotMapped)
        {
            if (string.IsNullOrEmpty(typeName))
                return DefaultCurrencyType;

            foreach (var field in typeof(CurrencyType).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                var mask = field.GetCustomAttribute<CurrencyTypeNameMaskAttribute>()?.Mask;
                if (mask != null && Regex.IsMatch(typeName, "^(" + mask + ")$", RegexOptions.IgnoreCase))
                    return field.Name;
            }

            return isDefaultIfNotMapped ? DefaultCurrencyType : typeName;
        }

        /// <summary>
        /// The asset types of the symbol's margin and profit currencies, each once, as given and
        /// as mapped.
        /// </summary>
        public static void GetAssetTypeGroups(this Symbol symbol, out string[] assetTypeGroups, out string[] mappedAssetTypeGroups)
        {
            var currencies = new[] { symbol.MarginCurrencyObj, symbol.ProfitCurrencyObj };
            assetTypeGroups = currencies.Select(c => c.TypeId ?? DefaultCurrencyType).Distinct().ToArray();
            mappedAssetTypeGroups = currencies.Select(c => c.MappedTypeId ?? DefaultCurrencyType).Distinct().ToArray();
        }

        /// <summary>
        /// A symbol whose margin currency is a share.
        /// </summary>
        public static bool IsStock(this Symbol symbol) => symbol.MarginCurrencyObj.MappedTypeId == nameof(CurrencyType.Share);

        public static bool IsProfitCurrencyIsFiat(this Symbol symbol) => symbol.ProfitCurrencyObj.MappedTypeId == nameof(CurrencyType.Fiat);

        /// <summary>
        /// The logo of the second asset is shown for every symbol but stocks, whose second asset
        /// is only the currency they are quoted in.
        /// </summary>
        public static bool IsAsset2LogoRequired(this Symbol symbol) => !symbol.IsStock();

        /// <summary>
        /// The ISIN is shown for stocks that have one.
        /// </summary>
        public static bool GetIsShowISIN(this Symbol symbol) => symbol.IsStock() && !string.IsNullOrEmpty(symbol.ISIN);

        public static bool IsCryptoAsset(this Asset asset) => asset.MappedCurrencyType == nameof(CurrencyType.Crypto);

        public static bool IsCrypto(this Currency currency) => currency?.MappedTypeId == nameof(CurrencyType.Crypto);

        /// <summary>
        /// The text of an asset type group for menus and lists: a CurrencyType member name gives
        /// its resource text, any other name shows as it is.
        /// </summary>
        public static string GetSymbolGroupTypeLocalizedString(this string groupType)
        {
            if (string.IsNullOrEmpty(groupType) || !Enum.IsDefined(typeof(CurrencyType), groupType))
                return groupType;

            var type = (CurrencyType)Enum.Parse(typeof(CurrencyType), groupType);
            return LocalizeDictionary.GetLocalizedString("Strings", type.GetAttributeOfType<DescriptionAttribute>().Description, null);
        }
    }
}
