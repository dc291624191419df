/*
 * Holds a snapshot of one Symbol for binding. The constructor copies the symbol's names,
 * currencies, description, ISIN, security text, colour, group sort order, asset type groups and
 * flags into fields, and most properties just return those copies, so later changes to the Symbol
 * are not seen. Only IsVisible and SessionStatus can change afterwards, and each raises a change
 * notification when set. UpdateAssetLogos re-raises notifications for the two currency properties
 * without changing them, so bound views read them again.
 */
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.DataModel.Extensions;
using ZalraVo.Terminal.Misc.Extensions;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.PagesCollection.SymbolsInfoDialog
{
    public class SymbolItemViewModel : ViewModelBase
    {
        private readonly string _symbolName;
        private readonly string _uniqueSymbolName;
        private readonly string _marginCurrency;
        private readonly string _profitCurrency;
        private readonly string _symbolDescription;
        private readonly string _isin;
        private readonly string _securityName;
        private readonly string _securityDescription;
        private readonly int _groupSortOrder;
        private readonly string[] _assetTypeGroups;
        private readonly bool _isAsset2LogoVisible;

        private bool _isVisible;
        private bool _isTradeEnabled;
        private TradingMode _tradingMode;
        private string _statusGroupId;
        /// <summary>
        /// Not copied from the Symbol; it stays at the enum's default value until the SessionStatus
        /// setter assigns it.
        /// </summary>
        private SymbolSessionStatus _sessionStatus;
        private uint _colorRef;

        public SymbolItemViewModel(Symbol symbol)
        {
            _symbolName = symbol.DisplayName;
            _uniqueSymbolName = symbol.UniqueName;
            _marginCurrency = symbol.MarginCurrency;
            _profitCurrency = symbol.ProfitCurrency;
            // A null Description becomes an empty string, so bindings never receive null for it.
            _symbolDescription = symbol?.Description ?? "";
            _isin = symbol.ISIN;
            _isVisible = symbol.IsVisible;
            _isTradeEnabled = symbol.IsTradeEnabled;
            _tradingMode = symbol.TradingMode;
            _statusGroupId = symbol.StatusGroupId;
            _securityName = symbol.SecurityName;
            // A null or empty security description falls back to the security name.
            _securityDescription = !string.IsNullOrEmpty(symbol.SecurityDescription) ? symbol.SecurityDescription : symbol.SecurityName;
            _colorRef = symbol.ColorRef;
            _groupSortOrder = symbol.GroupSortOrder;
            _assetTypeGroups = symbol.AssetTypeGroups;
            // Evaluated once here, so if the config setting changes later, this item keeps its old
            // value.
            _isAsset2LogoVisible = Config.Instance.MiscellaneousConfig.ShowStocksAsset2Icons || symbol.IsAsset2LogoRequired();
        }

        public string SymbolName => _symbolName;
        public string UniqueSymbolName => _uniqueSymbolName;
        public string MarginCurrency => _marginCurrency;
        public string ProfitCurrency => _profitCurrency;
        public string SymbolDescription => _symbolDescription;
        public string ISIN => _isin;

        public bool IsVisible
        {
            get => _isVisible;
            // Raises the notification on every set, even when the value is unchanged.
            set
            {
                _isVisible = value;
                RaisePropertyChanged(nameof(IsVisible));
            }
        }
        public bool IsTradeEnabled => _isTradeEnabled;
        public TradingMode TradingMode => _tradingMode;

        public SymbolSessionStatus SessionStatus
        {
            get => _sessionStatus;
            set
            {
                // Assigning the current value again returns early, so no notification is raised.
                if (_sessionStatus == value)
                    return;

                _sessionStatus = value;
                RaisePropertyChanged(nameof(SessionStatus));
            }
        }

        public string StatusGroupId => _statusGroupId;
        public string SecurityName => _securityName;
        public string SecurityDescription => _securityDescription;
        public uint ColorRef => _colorRef;
        public int GroupSortOrder => _groupSortOrder;
        public string[] AssetTypeGroups => _assetTypeGroups;

        public bool IsAsset2LogoVisible => _isAsset2LogoVisible;

        /// <summary>
        /// The values stay the same; the notifications only make bindings on both currency
        /// properties re-evaluate.
        /// </summary>
        public void UpdateAssetLogos()
        {
            RaisePropertyChanged(nameof(MarginCurrency));
            RaisePropertyChanged(nameof(ProfitCurrency));
        }
    }
}
