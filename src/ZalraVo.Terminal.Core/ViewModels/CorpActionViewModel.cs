/*
 * Presents one corporate action from its model for a history grid, giving a date-only value for
 * display, the full timestamp, a localized type name, symbol and asset flags, and a tab-separated
 * clipboard line.
 */
using System;
using System.ComponentModel;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Core.Interfaces;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.Core.ViewModels
{
    public class CorpActionViewModel : ViewModelBase<CorpAction>, IClipboardSupportable, IAsset2LogoVisible
    {
        public CorpActionViewModel(CorpAction model) : base(model)
        {
        }

        /// <summary>
        /// Drops the time of day, e.g. 14:30 on some day becomes 00:00 of that day; the new value
        /// has Kind Unspecified. Null stays null.
        /// </summary>
        public DateTime? Date
        {
            get
            {
                return Model.Date == null
                    ? (DateTime?)null
                    : new DateTime(Model.Date.Value.Year, Model.Date.Value.Month, Model.Date.Value.Day);
            }
        }

        public DateTime? DateTime => Model.Date;

        public CorpActionTypes Type => Model.Type;

        /// <summary>
        /// The enum value's Description attribute text is the key looked up in the "Strings"
        /// localization dictionary.
        /// </summary>
        public string TypeAsString => LocalizeDictionary.GetLocalizedString("Strings",
                                                                     Model.Type
                                                                          .GetAttributeOfType<DescriptionAttribute>()
                                                                          .Description);

        public string SymbolMarginCurrency => Model.Symbol?.MarginCurrency;

        public string SymbolProfitCurrency => Model.Symbol?.ProfitCurrency;

        /// <summary>
        /// True only when a symbol is set and its UniqueName is non-empty.
        /// </summary>
        public bool IsSymbolExist => Model.Symbol != null && !string.IsNullOrEmpty(Model.Symbol.UniqueName);

        public object LinkToAction => Model.LinkToAction;

        public string Symbols => Model.Symbols;

        public string Assets => Model.Assets;

        public bool IsAssetExist => !string.IsNullOrEmpty(Model.Assets);

        public string Description => Model.Description;

        /// <summary>
        /// Visible whenever the global setting is on; otherwise only when a symbol is set and
        /// reports that it needs the logo.
        /// </summary>
        public bool IsAsset2LogoVisible => Config.Instance.MiscellaneousConfig.ShowStocksAsset2Icons || (Model.Symbol != null && Model.Symbol.IsAsset2LogoRequired());

        #region Clipboard

        /// <summary>
        /// Uses the full timestamp, not the date-only Date; a null timestamp appends nothing, so
        /// the line then begins with a tab. The five fields are separated by tabs and no trailing
        /// newline is added.
        /// </summary>
        public string ToClipboardString()
        {
            var res = new System.Text.StringBuilder();
            res.Append(DateTime);                // Date
            res.Append("\t");
            res.Append(TypeAsString);            // Type
            res.Append("\t");
            res.Append(Symbols);                 // Symbols
            res.Append("\t");
            res.Append(Assets);                  // Assets
            res.Append("\t");
            res.Append(Description);             // Description
            return res.ToString();
        }
        #endregion
    }
}
