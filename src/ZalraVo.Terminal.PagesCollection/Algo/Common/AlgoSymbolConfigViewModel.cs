/*
 * Wraps a symbol config for symbol pickers. It exposes the name, the origin and a localized origin
 * label, looked up in the Strings resource by the origin's Description attribute text.
 */
using System.ComponentModel;
using System.Globalization;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces.FeedStorage;
using ZalraVo.Terminal.Misc.ViewModels;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection.Algo.Common
{
    public class AlgoSymbolConfigViewModel : ViewModelBase<AlgoSymbolConfig>
    {
        public AlgoSymbolConfigViewModel(AlgoSymbolConfig config) : base(config)
        {
        }

        public string Name => Model.Name;
        public AlgoSymbolOrigin Origin => Model.Origin;
        /// <summary>
        /// The label is computed on each read, so raising a change notification is enough to
        /// refresh it after a language change.
        /// </summary>
        public string OriginName => LocalizeDictionary.GetLocalizedString("Strings", Model.Origin.GetAttributeOfType<DescriptionAttribute>().Description, (CultureInfo)null);

        public override void OnModelChanged(AlgoSymbolConfig oldValue, AlgoSymbolConfig newValue)
        {
            base.OnModelChanged(oldValue, newValue);

            RaisePropertyChanged(nameof(Name));
            RaisePropertyChanged(nameof(Origin));
            RaisePropertyChanged(nameof(OriginName));
        }

        /// <summary>
        /// OriginName is the only property that depends on the language, so it is the only one
        /// re-raised.
        /// </summary>
        public void UpdateLanguage()
        {
            RaisePropertyChanged(nameof(OriginName));
        }
    }
}
