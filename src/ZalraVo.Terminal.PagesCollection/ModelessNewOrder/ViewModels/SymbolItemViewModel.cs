/*
 * Wraps a SymbolItemModel for display in a symbol list, exposing its fields as properties that
 * write through to the model. Most setters raise change notifications only when the value actually
 * changes. Name depends on DisplayName, GroupType and IsPortfolioSymbol, so the setters of all
 * three notify Name. GroupName is localized on each read, and UpdateLanguage re-raises it so bound
 * views pick up a language switch.
 */
using System.ComponentModel;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.PagesCollection.ModelessNewOrder.Models;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection.ModelessNewOrder.ViewModels
{
    public class SymbolItemViewModel : ViewModelBase<SymbolItemModel>
    {
        /// <summary>
        /// Uses the symbol name as both unique and display name; other model fields keep their
        /// defaults.
        /// </summary>
        public SymbolItemViewModel(string symbolName) : base(new SymbolItemModel { UniqueName = symbolName, DisplayName = symbolName })
        {
        }

        public SymbolItemViewModel(SymbolItemModel model) : base(model)
        {
        }

        public string UniqueName => Model.UniqueName;

        /// <summary>
        /// Adds " *" to mark portfolio symbols shown outside the Portfolio group, e.g. "ABC"
        /// grouped as Favorites shows "ABC *", but in the Portfolio group shows "ABC".
        /// </summary>
        public string Name => IsPortfolioSymbol && GroupType != SymbolGroupType.Portfolio ? DisplayName + " *" : DisplayName;

        public string DisplayName
        {
            get { return Model.DisplayName; }
            set
            {
                if (Model.DisplayName == value)
                    return;
                Model.DisplayName = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        public TradingMode TradingMode
        {
            get { return Model.TradingMode; }
            set
            {
                if (Model.TradingMode == value)
                    return;
                Model.TradingMode = value;
                RaisePropertyChanged(nameof(TradingMode));
            }
        }

        public SymbolSessionStatus SessionStatus
        {
            get { return Model.SessionStatus; }
            set
            {
                if (Model.SessionStatus == value)
                    return;
                Model.SessionStatus = value;
                RaisePropertyChanged(nameof(SessionStatus));
            }
        }

        public string StatusGroupId
        {
            get { return Model.StatusGroupId; }
            // Writes through with no equality check and no change notification.
            set { Model.StatusGroupId = value; }
        }

        public SymbolGroupType GroupType
        {
            get => Model.GroupType;
            set
            {
                if (Model.GroupType == value)
                    return;
                Model.GroupType = value;
                RaisePropertyChanged(nameof(GroupType));
                RaisePropertyChanged(nameof(GroupName));
                RaisePropertyChanged(nameof(Name));
            }
        }

        public string GroupName
        {
            get
            {
                switch (GroupType)
                {
                    // Looked up in the "Strings" resource on every read rather than cached, which
                    // is why UpdateLanguage only needs to re-raise this property.
                    case SymbolGroupType.Favorites: return LocalizeDictionary.GetLocalizedString("Strings", "favorites", null);
                    case SymbolGroupType.Portfolio: return LocalizeDictionary.GetLocalizedString("Strings", "portfolio", null);
                    // Groups other than Favorites and Portfolio get no heading text.
                    default: return string.Empty;
                }
            }
        }

        public bool IsPortfolioSymbol
        {
            get => Model.IsPortfolioSymbol;
            set
            {
                if (Model.IsPortfolioSymbol == value)
                    return;
                Model.IsPortfolioSymbol = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        public void UpdateLanguage()
        {
            RaisePropertyChanged(nameof(GroupName));
        }
    }
}
