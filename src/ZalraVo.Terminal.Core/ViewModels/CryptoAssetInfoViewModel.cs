/*
 * GenerateAllProperties rebuilds the whole row list from the current model when the view model is
 * built, when the model changes and when the language changes. It then swaps the new list in and
 * raises a change for Properties so bound views reload. Rows come out in call order: name, supply
 * and beta figures, market figures, link lists, single links, then the whitepaper. The small Add
 * helpers decide for each value whether a row appears and with what type, and every row name goes
 * through the localized string table.
 */
using System.Collections.Generic;
using System.Globalization;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Core.Interfaces;
using ZalraVo.Terminal.Misc.ViewModels;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.Core.ViewModels
{
    /// <summary>
    /// The details of a crypto asset as rows of name and value: supply and market figures, then
    /// its links. A list of addresses gives one link row per address; missing values give no row.
    /// </summary>
    public class CryptoAssetInfoViewModel : ViewModelBase<CryptoAsset>
    {
        /// <summary>
        /// Always replaced, never edited, so the list handed out by Properties stays as it was
        /// after a rebuild.
        /// </summary>
        private List<CryptoAssetProperty> _properties = new List<CryptoAssetProperty>();

        public CryptoAssetInfoViewModel(CryptoAsset model)
            : base(model)
        {
            GenerateAllProperties();
        }

        public List<CryptoAssetProperty> Properties => _properties;

        public override void OnModelChanged(CryptoAsset oldValue, CryptoAsset newValue)
        {
            GenerateAllProperties();
        }

        /// <summary>
        /// The row names are localized, so they are built again in the new language.
        /// </summary>
        public void UpdateLanguage()
        {
            GenerateAllProperties();
        }

        protected void GenerateAllProperties()
        {
            var properties = new List<CryptoAssetProperty>();
            var model = Model;
            if (model != null)
            {
                // Name is used only when ExtendedName is null.
                AddText(properties, "name", model.ExtendedName ?? model.Name);
                if (model.Stats != null)
                {
                    AddNumber(properties, "circulatingSupply", model.Stats.CirculatingSupply);
                    AddNumber(properties, "totalSupply", model.Stats.TotalSupply);
                    AddNumber(properties, "maxSupply", model.Stats.MaxSupply);
                    AddNumber(properties, "betaValue", model.Stats.BetaValue);
                }
                if (model.Quote != null)
                {
                    AddNumber(properties, "marketCap", model.Quote.MarketCap);
                    AddNumber(properties, "volume24H", model.Quote.Volume24H);
                }
                // Links holds a list for each kind, so each address becomes its own row under the
                // same name; ExtendedLinks and the whitepaper hold one address each.
                if (model.Links != null)
                {
                    AddLinks(properties, "websites", model.Links.Website);
                    AddLinks(properties, "explorer", model.Links.Explorer);
                    AddLinks(properties, "sourceCode", model.Links.SourceCode);
                    AddLinks(properties, "reddit", model.Links.Reddit);
                    AddLinks(properties, "facebook", model.Links.Facebook);
                    AddLinks(properties, "youtube", model.Links.Youtube);
                }
                if (model.ExtendedLinks != null)
                {
                    AddLink(properties, "twitter", model.ExtendedLinks.Twitter);
                    AddLink(properties, "blog", model.ExtendedLinks.Blog);
                    AddLink(properties, "messageBoard", model.ExtendedLinks.MessageBoard);
                    AddLink(properties, "wallet", model.ExtendedLinks.Wallet);
                }
                AddLink(properties, "whitepaper", model.WhitepaperLink);
            }

            // Swapping in a new list and raising a change, rather than editing the old list in
            // place, is what makes a bound view pick up the rows; a null model leaves an empty
            // list.
            _properties = properties;
            RaisePropertyChanged(nameof(Properties));
        }

        private static string GetName(string key)
        {
            // When the table lookup gives null, the key itself is shown as the row name.
            return LocalizeDictionary.GetLocalizedString("Strings", key, null) ?? key;
        }

        private static void AddText(List<CryptoAssetProperty> properties, string key, string value)
        {
            if (!string.IsNullOrEmpty(value))
                properties.Add(new CryptoAssetProperty(GetName(key), value, CryptoAssetPropertyType.String));
        }

        private static void AddNumber(List<CryptoAssetProperty> properties, string key, double value)
        {
            // Zero counts as missing, so a zero supply gives no row. Other values use grouping and
            // at most two decimals in the invariant culture: 1234567.891 shows as 1,234,567.89 and
            // 0.5 as 0.5.
            if (value != 0)
                properties.Add(new CryptoAssetProperty(GetName(key), value.ToString("#,0.##", CultureInfo.InvariantCulture), CryptoAssetPropertyType.Number));
        }

        private static void AddLink(List<CryptoAssetProperty> properties, string key, string url)
        {
            if (!string.IsNullOrEmpty(url))
                properties.Add(new CryptoAssetProperty(GetName(key), url, CryptoAssetPropertyType.Link));
        }

        private static void AddLinks(List<CryptoAssetProperty> properties, string key, List<string> urls)
        {
            // A null list gives no rows; null or empty entries inside it are skipped by AddLink.
            if (urls == null)
                return;
            foreach (var url in urls)
                AddLink(properties, key, url);
        }
    }
}
