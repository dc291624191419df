/*
 * Drives a dialog that converts several held assets into one target asset through market orders.
 * Account state updates fill _assets with the assets whose available volume is positive, and these
 * feed the grouped SourceAssetItems list. Selecting source items rebuilds TargetAssets from the
 * conversion maps that InitConversionsBySymbols derives from tradable symbols and currencies.
 * Choosing a target subscribes to its symbols' quotes, runs Validate and recomputes the estimated
 * amount, and OnTick re-runs the checks when a quote that was missing arrives. Controller
 * callbacks do their work through the WPF dispatcher, _quoteLocker guards the quote sets shared
 * with OnTick, and OnDispose undoes the subscriptions the constructor made.
 */
using DevExpress.Mvvm;
using Infragistics.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.Common.Requests;
using ZalraVo.Terminal.DataModel.Extensions;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Settings.Profiles;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection.SellMultipleAssets.ViewModels
{
    /// <summary>
    /// Implements IQuoteSubscriber so the controller can deliver ticks to OnTick for the symbols
    /// subscribed through _moduleQuoteSubscribeRequest.
    /// </summary>
    public class SellMultipleAssetsViewModel : ZalraVo.Terminal.Misc.ViewModels.ViewModelBase, IQuoteSubscriber
    {
        /// <summary>
        /// Raised by CloseDialog on submit, on cancel or when the connection drops; exceptions from
        /// handlers are logged rather than propagated.
        /// </summary>
        public event Action CloseEvent;

        /// <summary>
        /// Joins asset and symbol names in the selection text and in the error and warning
        /// messages.
        /// </summary>
        private const string SymbolsSeparator = ", ";

        private readonly IController _controller;
        /// <summary>
        /// The single all-assets entry kept first in SourceAssetItems; it is created once and only
        /// refilled on each rebuild.
        /// </summary>
        private readonly AllAssetsViewModel _allAssetsVm = new AllAssetsViewModel();
        private readonly ISellMultipleAssetsManager _sellMultipleAssetsManager;
        /// <summary>
        /// Type header view models keyed by asset type, reused across rebuilds so each is hooked to
        /// CollectionSelectionChanged only once, when its type first appears.
        /// </summary>
        private readonly Dictionary<string, AssetTypeViewModel> _assetTypesCache = new Dictionary<string, AssetTypeViewModel>();
        /// <summary>
        /// One view model per held asset with positive available volume, keyed by currency name;
        /// Validate, the target lookup and the volume calculation all read this set.
        /// </summary>
        private readonly Dictionary<String, AssetNameViewModel> _assets = new Dictionary<string, AssetNameViewModel>();
        private readonly SourceAssetItemViewModel _separator;

        /// <summary>
        /// Guards _missingQuotes and _subscribedQuotes, which OnTick reads before dispatching any
        /// UI work.
        /// </summary>
        private readonly object _quoteLocker = new object();
        /// <summary>
        /// Symbols that had no usable quote at the latest Validate run; OnTick revalidates only
        /// when a tick for one of them arrives.
        /// </summary>
        private readonly HashSet<string> _missingQuotes = new HashSet<string>();
        /// <summary>
        /// Symbols whose quotes are currently subscribed; ManageQuoteSubscription diffs it against
        /// the selected target's symbols and OnDispose releases all of them.
        /// </summary>
        private readonly HashSet<string> _subscribedQuotes = new HashSet<string>();
        /// <summary>
        /// Built once in the constructor with this view model as the subscriber and reused for
        /// every SubscribeToQuotes call.
        /// </summary>
        private readonly ModuleQuoteSubscribeRequest _moduleQuoteSubscribeRequest;

        /// <summary>
        /// Conversions keyed by the asset they spend; used when exactly one source asset is
        /// selected.
        /// </summary>
        private Dictionary<string,List<SymbolConversionInfo>> _symbolConversionsBySourceAssets;
        /// <summary>
        /// Conversions grouped by the asset they yield; used to find targets reachable from every
        /// selected source when more than one is selected.
        /// </summary>
        private Dictionary<String, TargetAssetConversions> _conversionsByTargetAssets;
        /// <summary>
        /// Asks the host to confirm the built requests; only a true result sends them. Set to null
        /// on dispose.
        /// </summary>
        private ConfirmSellAssetsCallBackHandler _confirmSellAssetsCallBack;
        /// <summary>
        /// Shows the message listing assets too small to trade. Set to null on dispose.
        /// </summary>
        private ShowNotificationCallBackHandler _showNotificationCallBack;

        /// <summary>
        /// Flat list shown as the source picker: the all-assets entry, then for each asset type a
        /// separator entry, the type header and its assets.
        /// </summary>
        public Infragistics.Collections.ObservableCollectionExtended<SourceAssetItemViewModel> SourceAssetItems { get; } = new Infragistics.Collections.ObservableCollectionExtended<SourceAssetItemViewModel>();
        /// <summary>
        /// Targets reachable from the current selection, kept sorted by asset name.
        /// </summary>
        public Infragistics.Collections.ObservableCollectionExtended<TargetAssetViewModel> TargetAssets { get; } = new Infragistics.Collections.ObservableCollectionExtended<TargetAssetViewModel>();

        private String _selectedSourceAssetsText;
        public String SelectedSourceAssetsText
        {
            get
            {
                return _selectedSourceAssetsText;
            }

            set
            {
                // Equal values return early so no change notification and no recalculation happen.
                if(_selectedSourceAssetsText == value)
                {
                    return;
                }

                _selectedSourceAssetsText = value;
                RaisePropertyChanged(nameof(SelectedSourceAssetsText));
            }
        }

        /// <summary>
        /// Starts with the plural label; UpdateSellButtonText switches to the singular one when
        /// exactly one asset is selected.
        /// </summary>
        private String _sellButtonText = LocalizeDictionary.GetLocalizedString("Strings", "sellAssets", null);
        public String SellButtonText
        {
            get
            {
                return _sellButtonText;
            }

            set
            {
                if(_sellButtonText == value)
                {
                    return;
                }

                _sellButtonText = value;
                RaisePropertyChanged(nameof(SellButtonText));
            }
        }

        private TargetAssetViewModel _selectedTargetAsset;
        public TargetAssetViewModel SelectedTargetAsset
        {
            get
            {
                return _selectedTargetAsset;
            }

            set
            {
                if(_selectedTargetAsset == value)
                {
                    return;
                }

                _selectedTargetAsset = value;
                RaisePropertyChanged(nameof(SelectedTargetAsset));
                // The text and its visibility depend on the target as well as on the value, so
                // both are raised here.
                RaisePropertyChanged(nameof(ApproximateValueToReceiveStr));
                RaisePropertyChanged(nameof(IsApproximateValueToReceiveVisible));
                // Order matters: quotes for the new target are subscribed first, Validate then
                // sets Errors, and the estimate comes last because
                // CalculateApproximateValueToReceive returns null whenever HasErrors is true.
                ManageQuoteSubscription();
                Validate();
                CalculateApproximateValueToReceive();
            }
        }

        public Boolean IsAssetLogosVisible
        {
            // Read from the global config on each get; OnAssetLogosVisibilityChanged raises the
            // notification when that setting changes.
            get { return Config.Instance.MiscellaneousConfig.ShowAssetIcons; }
        }

        private Boolean _isSellPartially;
        public Boolean IsSellPartially
        {
            get { return _isSellPartially; }
            set
            {
                if(_isSellPartially == value)
                {
                    return;
                }

                _isSellPartially = value;
                RaisePropertyChanged(nameof(IsSellPartially));
                // The flag decides whether SellPercentage reaches the volume rounding, so the
                // estimate is redone.
                CalculateApproximateValueToReceive();
            }
        }

        /// <summary>
        /// Fraction passed to the volume rounding for each source, used only while IsSellPartially
        /// is true; starts at 1.0.
        /// </summary>
        private Decimal _sellPercentage = 1.0M;
        public Decimal SellPercentage
        {
            get { return _sellPercentage; }
            set
            {
                if(_sellPercentage == value)
                {
                    return;
                }

                _sellPercentage = value;
                RaisePropertyChanged(nameof(SellPercentage));
                CalculateApproximateValueToReceive();
            }
        }


        private String _errors;
        public String Errors
        {
            get { return _errors; }

            set
            {
                if(_errors == value)
                {
                    return;
                }

                _errors = value;
                RaisePropertyChanged(nameof(Errors));
                RaisePropertyChanged(nameof(HasErrors));
                // Recomputing here clears the estimate as soon as an error appears, since
                // CalculateApproximateValueToReceive returns null while HasErrors is true.
                CalculateApproximateValueToReceive();
            }
        }

        public Boolean HasErrors
        {
            // An empty string counts as no error; Validate assigns null when all checks pass
            // without messages.
            get { return !String.IsNullOrEmpty(Errors); }
        }

        private String _warnings;
        public String Warnings
        {
            get { return _warnings; }

            set
            {
                if (_warnings == value)
                {
                    return;
                }

                _warnings = value;
                RaisePropertyChanged(nameof(Warnings));
                RaisePropertyChanged(nameof(HasWarnings));
            }
        }

        public Boolean HasWarnings
        {
            get { return !String.IsNullOrEmpty(Warnings); }
        }

        private Decimal? _approximateValueToReceive;
        public Decimal? ApproximateValueToReceive
        {
            get
            {
                return _approximateValueToReceive;
            }

            set
            {
                if(_approximateValueToReceive == value)
                {
                    return;
                }

                _approximateValueToReceive = value;
                RaisePropertyChanged(nameof(ApproximateValueToReceive));
                RaisePropertyChanged(nameof(ApproximateValueToReceiveStr));
                RaisePropertyChanged(nameof(IsApproximateValueToReceiveVisible));
            }
        }

        public Boolean IsApproximateValueToReceiveVisible
        {
            // Both the value and a target are needed, since the shown text names the target asset.
            get { return ApproximateValueToReceive != null && SelectedTargetAsset != null; }
        }

        public String ApproximateValueToReceiveStr
        {
            get 
            {
                var asset = SelectedTargetAsset;
             
                if (asset == null)
                {
                    return String.Empty;
                }

                if (ApproximateValueToReceive == null)
                {
                    return String.Empty;
                }

                // Formats the value with the target's precision and name and inserts it into the
                // localized template; empty when there is no target or no value.
                var volumeWithCurrency = SellMultipleAssetsHelper.AssetVolumeWithCurrency(ApproximateValueToReceive.Value, asset.AssetPrecision, asset.AssetName);

                return String.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrApproximateValueToReceive", null), volumeWithCurrency);
            }
        }

        public SellMultipleAssetsViewModel(IController controller, ISellMultipleAssetsManager sellMultipleAssetsManager, IEnumerable<string> selectedAssets, ConfirmSellAssetsCallBackHandler confirmSellAssetsCallBack, ShowNotificationCallBackHandler showNotificationCallBack)
        {
            _controller = controller;
            // Every controller subscription made here is undone in OnDispose.
            _controller.SubscribeOnAccountStateUpdate(OnAccountStateUpdate);
            _controller.SubscribeOnAccountInfo(OnAccountInfo);
            _controller.SubscribeOnTradeSessionUpdate(OnTradeSessionUpdate);
            _controller.SubscribeOnSymbolsUpdate(OnSymbolsUpdate);
            _controller.SubscribeOnConnectionStatusUpdate(OnConnectionStatusUpdate);
            _controller.SubscribeOnAssetLogosChanged(OnAssetLogosChanged);
            _controller.SubscribeOnAssetLogosVisibilityChanged(OnAssetLogosVisibilityChanged);
            _controller.LanguageChanged += OnLanguageChanged;

            _sellMultipleAssetsManager = sellMultipleAssetsManager;
            _confirmSellAssetsCallBack = confirmSellAssetsCallBack;
            _showNotificationCallBack = showNotificationCallBack;
            // Created before the account state is applied, because that step can set
            // SelectedTargetAsset, which subscribes to quotes through this request.
            _moduleQuoteSubscribeRequest = new ModuleQuoteSubscribeRequest(this, 1, false, 1)
            {
                ModuleName = ModuleNameEnum.SellMultipleAssetsDialog
            };

            // Hooked before any asset exists so selection changes on the all-assets entry reach
            // CollectionItemViewModel_CollectionSelectionChanged.
            InitViewModel(_allAssetsVm);
            // Conversion maps are built before the account state is applied, because applying it
            // rebuilds the target list from these maps.
            InitConversionsBySymbols();
            UpdateLatestAccountState(_controller.GetAccountState());

            if(selectedAssets != null)
            {
                foreach (String str in selectedAssets)
                {
                    // Preselects requested assets by currency name; names with no positive-balance
                    // asset are ignored.
                    if (_assets.TryGetValue(str, out var asset))
                    {
                        asset.UpdateSelectionInternal(true, true);
                    }
                }
            }

            // Refreshes texts, targets and estimate once after preselection, since
            // UpdateLatestAccountState ran before it and does so only when the asset set changed.
            UpdateDisplayStringsBasedOnAssetsSelection();
            UpdateTargetAssetsCollection();
            CalculateApproximateValueToReceive();

            // The commands are get-only properties, so they are assigned here and nowhere else.
            SubmitCommand = new DelegateCommand(OnSubmitCommand);
            CancelCommand = new DelegateCommand(OnCancelCommand);
        }

        protected override void OnDispose()
        {
            base.OnDispose();

            _controller.UnsubscribeOnAccountStateUpdate(OnAccountStateUpdate);
            _controller.UnsubscribeOnAccountInfo(OnAccountInfo);
            _controller.UnsubscribeOnTradeSessionUpdate(OnTradeSessionUpdate);
            _controller.UnsubscribeOnSymbolsUpdate(OnSymbolsUpdate);
            _controller.UnsubscribeOnConnectionStatusUpdate(OnConnectionStatusUpdate);
            _controller.UnsubscribeOnAssetLogosChanged(OnAssetLogosChanged);
            _controller.UnsubscribeOnAssetLogosVisibilityChanged(OnAssetLogosVisibilityChanged);
            _controller.LanguageChanged -= OnLanguageChanged;

            // Releases every symbol still subscribed and forgets missing quotes, under the lock
            // shared with OnTick.
            lock(_quoteLocker)
            {
                _controller.UnsubscribeOfQuotes(_subscribedQuotes.ToArray(), this);
                _subscribedQuotes.Clear();
                _missingQuotes.Clear();
            }


            // Selection handlers are detached from all view models, cached type headers included,
            // so they no longer call back into this instance.
            ResetViewModel(_allAssetsVm);
            _allAssetsVm.Clear();
            _assetTypesCache.Values.ForEach(vm => { ResetViewModel(vm); vm.Clear(); });
            _assetTypesCache.Clear();
            _assets.Values.ForEach(vm => { ResetViewModel(vm); });
            _assets.Clear();

            // Dropping the callbacks keeps a late submit from reaching the host after disposal.
            _confirmSellAssetsCallBack = null;
            _showNotificationCallBack = null;
        }

        private void UpdateLatestAccountState( AccountState accountState)
        {
            // A null state leaves the current assets untouched.
            if(accountState == null)
            {
                return;
            }

            Boolean assetsUpdated = false;
            // A null Assets map counts as zero positive balances, which takes the branch that
            // clears every asset.
            Int32 assetsWithPositiveBalance = accountState.Assets?.Values.Count(a => HasPositiveBalance(a)) ?? 0;
            if (assetsWithPositiveBalance > 0)
            {
                // Keys to drop are those missing from the new state or with no positive volume;
                // they are copied to a list first because removing from _assets while enumerating
                // its keys would throw.
                foreach(String assetName in _assets.Keys.Where(a => !accountState.Assets.TryGetValue(a, out Asset asset1) || !HasPositiveBalance(asset1)).ToList())
                {
                    if(_assets.TryGetValue(assetName, out var vm))
                    {
                        ResetViewModel(vm);
                        _assets.Remove(assetName);
                        assetsUpdated = true;
                    }
                }

                foreach (Asset asset in accountState.Assets.Values)
                {
                    if (HasPositiveBalance(asset))
                    {
                        AssetNameViewModel assetVm;
                        // New assets get a view model hooked to selection changes; existing ones
                        // are updated in place so their selection survives, and they mark the set
                        // changed only when Update returns true.
                        if (!_assets.TryGetValue(asset.Currency, out assetVm))
                        {
                            assetVm = new AssetNameViewModel(asset.Currency, asset.CurrencyType, asset.AvailableVolume);
                            InitViewModel(assetVm);
                            _assets[asset.Currency] = assetVm;
                            assetsUpdated = true;
                        }
                        else if (assetVm.Update(asset.CurrencyType, asset.AvailableVolume))
                        {
                            assetsUpdated = true;
                        }
                    }
                }
            }
            else if (_assets.Count > 0)
            {
                // With no positive balance left, every asset view model is unhooked and removed.
                _assets.Values.ForEach(vm => ResetViewModel(vm));
                _assets.Clear();
                assetsUpdated = true;
            }

            if(assetsUpdated)
            {
                // Lists, texts and estimate are rebuilt only when the asset set or a balance
                // actually changed.
                UpdateAssetItemsCollection();
                UpdateDisplayStringsBasedOnAssetsSelection();
                UpdateTargetAssetsCollection();
                CalculateApproximateValueToReceive();
            }
        }

        /// <summary>
        /// Only strictly positive available volume counts; zero or negative balances are left out
        /// of the picker.
        /// </summary>
        private Boolean HasPositiveBalance(Asset asset)
        {
            return asset.AvailableVolume > 0;
        }

        private void UpdateAssetItemsCollection()
        {
            // Clears the flat list and every collection entry before refilling, so removed assets
            // vanish from each group.
            SourceAssetItems.Clear();
            _allAssetsVm.Clear();
            // Type headers are emptied but stay cached, keeping their event hooks for the next
            // rebuild.
            _assetTypesCache.Values.ForEach(vm => { vm.Clear(); });

            if (_assets.Count > 0)
            {
                _allAssetsVm.UpdateAssets(_assets.Values);
                SourceAssetItems.Add(_allAssetsVm);

                // Groups assets by type; each group's view model comes from _assetTypesCache,
                // created and hooked the first time that type appears.
                var assetsByAssetTypeGroups = _assets.Values.GroupBy(a => a.AssetType);
                var typeViewModels = new List<AssetTypeViewModel>(assetsByAssetTypeGroups.Count());
                foreach (var assetTypeGroup in assetsByAssetTypeGroups)
                {
                    var assetType = assetTypeGroup.Key;

                    AssetTypeViewModel assetTypeVm;
                    if (!_assetTypesCache.TryGetValue(assetType, out assetTypeVm))
                    {
                        assetTypeVm = new AssetTypeViewModel(assetType);
                        InitViewModel(assetTypeVm);
                        _assetTypesCache[assetType] = assetTypeVm;
                    }

                    // Assets within a type are ordered by display text, and the type groups are
                    // ordered by header text below.
                    var assetsOrderedByName = assetTypeGroup.AsEnumerable().OrderBy(vm => vm.DisplayText).ToList();

                    assetTypeVm.UpdateAssets(assetsOrderedByName);
                    typeViewModels.Add(assetTypeVm);
                }

                var sortedTypeVms = typeViewModels.OrderBy(vm => vm.DisplayText).ToList();
                foreach (var assetTypeVm in sortedTypeVms)
                {
                    // Each type adds a separator entry, its header and its assets; with type A
                    // holding X and Y and type B holding Z the list becomes [all, separator, A, X,
                    // Y, separator, B, Z], the layout UpdateSelectedSourceAssetsText walks by
                    // index.
                    SourceAssetItems.Add(_separator);
                    SourceAssetItems.Add(assetTypeVm);
                    SourceAssetItems.AddRange(assetTypeVm.Assets.Values);
                }
            }
        }

        private void InitViewModel(AssetNameViewModel assetNameViewModel)
        {
            if(assetNameViewModel == null)
            {
                return;
            }

            // Paired with ResetViewModel, which runs whenever an asset view model is dropped and
            // on dispose.
            assetNameViewModel.SelectionChanged += AssetNameViewModel_SelectionChanged;
        }

        private void ResetViewModel(AssetNameViewModel assetNameViewModel)
        {
            if (assetNameViewModel == null)
            {
                return;
            }

            assetNameViewModel.SelectionChanged -= AssetNameViewModel_SelectionChanged;
        }

        private void InitViewModel(AssetsCollectionItemViewModel collectionItemViewModel)
        {
            if (collectionItemViewModel == null)
            {
                return;
            }

            // Hooks the all-assets entry and each type header; the matching ResetViewModel
            // detaches them on dispose.
            collectionItemViewModel.CollectionSelectionChanged += CollectionItemViewModel_CollectionSelectionChanged;
        }

        private void ResetViewModel(AssetsCollectionItemViewModel collectionItemViewModel)
        {
            if (collectionItemViewModel == null)
            {
                return;
            }

            collectionItemViewModel.CollectionSelectionChanged -= CollectionItemViewModel_CollectionSelectionChanged;
        }

        /// <summary>
        /// Changes flagged as part of a collection update are ignored here; only direct changes to
        /// a single asset refresh the texts and the target list.
        /// </summary>
        private void AssetNameViewModel_SelectionChanged(bool isCollectionUpdate)
        {
            if(!isCollectionUpdate)
            {
                UpdateDisplayStringsBasedOnAssetsSelection();
                UpdateTargetAssetsCollection();
            }
        }

        private void CollectionItemViewModel_CollectionSelectionChanged()
        {
            UpdateDisplayStringsBasedOnAssetsSelection();
            UpdateTargetAssetsCollection();
        }

        private void UpdateDisplayStringsBasedOnAssetsSelection()
        {
            UpdateSelectedSourceAssetsText();
            UpdateSellButtonText();
        }

        private void UpdateSelectedSourceAssetsText()
        {
            // Walks SourceAssetItems by index because a selected group lets the loop jump over its
            // members.
            int i = 0;
            var assetNames = new List<String>();
            Int32 insertIndex = 0;

            while (i < SourceAssetItems.Count)
            {
                var list = SourceAssetItems[i];

                // if current element of selected items list is collection :
                // if it has multiple assets and is in selected state - add its display text to the beginning of result list and skip other nested elements
                if (list is AssetsCollectionItemViewModel collection)
                {
                    // A one-asset group falls through, so its asset is listed by its own name.
                    // Group names go to insertIndex, so they stay ahead of individual names in the
                    // order the groups appear.
                    if (collection.Assets.Count > 1 && collection.IsSelected == true)
                    {
                        assetNames.Insert(insertIndex, collection.DisplayText);
                        insertIndex++;
                        // The all-assets entry sits first and covers everything, so nothing after
                        // it is listed.
                        if (collection is AllAssetsViewModel)
                        {
                            break;
                        }
                        else
                        {
                            // Skips the header and its members and lands on the next separator: in
                            // [all, separator, A, X, Y, separator, B, Z] a selected A at index 2
                            // moves i to 5.
                            i += collection.Assets.Count + 1;
                            continue;
                        }
                    }
                }
                else if (list is AssetNameViewModel obj && obj.IsSelected)
                {
                    // if current element is asset - add its display text to the result list
                    assetNames.Add(obj.DisplayText);
                }
                i++;
            }

            if (assetNames.Count > 0)
            {
                // use only individual asset names and display texts of individually selected collections
                SelectedSourceAssetsText = string.Join(SymbolsSeparator, assetNames);
            }
            else
            {
                // With nothing selected the localized prompt is shown instead.
                SelectedSourceAssetsText = LocalizeDictionary.GetLocalizedString("Strings", "selectAssetsText", null);
            }
        }

        private void UpdateSellButtonText()
        {
            // Counts only individual asset entries, so group headers never add to the number;
            // exactly one selected asset picks the singular label.
            int selectedNumber = 0;
            foreach (var item in SourceAssetItems)
            {
                if (item is AssetNameViewModel itemVm && itemVm.IsSelected)
                {
                    selectedNumber++;
                }
            }

            SellButtonText = LocalizeDictionary.GetLocalizedString("Strings", selectedNumber == 1 ? "sellAsset" : "sellAssets", null);
        }

        private void UpdateTargetAssetsCollection()
        {
            // Snapshot of the selected sources keyed by currency name; its size picks the lookup
            // below, and with none selected the target list ends up empty.
            var selectedSourceAssets = _assets.Where(pair => pair.Value.IsSelected).ToDictionary(pair => pair.Key, pair => pair.Value);
            List<TargetAssetViewModel> targetAssets = null;
            if (selectedSourceAssets.Count > 1)
            {
                if (_conversionsByTargetAssets != null)
                {
                    targetAssets = new List<TargetAssetViewModel>();

                    foreach (var targetAssetPair in _conversionsByTargetAssets)
                    {
                        int numberOfMatches = 0;
                        foreach (var conversion in targetAssetPair.Value.Conversions)
                        {
                            if (selectedSourceAssets.ContainsKey(conversion.SourceAssetName))
                            {
                                numberOfMatches++;
                            }
                        }

                        // A target qualifies only when its conversions from selected sources
                        // number as many as the selected sources: with A and B selected, target T
                        // needs conversions from both A and B.
                        if (numberOfMatches == selectedSourceAssets.Count)
                        {
                            // Only symbol conversions from selected sources are kept for the view
                            // model; other ConversionInfo kinds count toward the match but are
                            // filtered out here.
                            var compoundConversions = targetAssetPair.Value.Conversions.Where(c => c is SymbolConversionInfo && selectedSourceAssets.ContainsKey(c.SourceAssetName)).Select(c => (SymbolConversionInfo)c).ToArray();

                            targetAssets.Add(new TargetAssetViewModel(targetAssetPair.Value.TargetAssetName, targetAssetPair.Value.TargetAssetPrecision, compoundConversions));
                        }
                    }
                }
            }
            else if (selectedSourceAssets.Count == 1)
            {
                var asset = selectedSourceAssets.First().Value;
                // A single source lists one target per conversion that spends it, each target
                // carrying just that conversion.
                if (_symbolConversionsBySourceAssets != null && _symbolConversionsBySourceAssets.TryGetValue(asset.AssetName, out var symbolConversions))
                {
                    targetAssets = symbolConversions.Select(c => new TargetAssetViewModel(c.TargetAssetName, c.TargetAssetPrecision, c.Yield())).ToList();
                }
            }

            // The previous choice is remembered by asset name because the list is rebuilt with new
            // view models; if that name is gone the first target is chosen, and an empty list
            // leaves no selection.
            var prevSelectedTargetAsset = SelectedTargetAsset;

            TargetAssets.Clear();
            if(targetAssets != null)
            {
                TargetAssets.AddRange(targetAssets.OrderBy(a => a.AssetName));
            }

            if(prevSelectedTargetAsset != null)
            {
                SelectedTargetAsset = TargetAssets.FirstOrDefault(a => a.AssetName == prevSelectedTargetAsset.AssetName) ?? TargetAssets.FirstOrDefault();
            }
            else
            {
                SelectedTargetAsset = TargetAssets.FirstOrDefault();
            }

            // The setter returns early when the selection stays null, so Validate is called here
            // to report the empty cases.
            Validate();
        }

        private void InitConversionsBySymbols()
        {
            // Symbols in Disabled or FullForceClosePosition mode give no conversions at all.
            var symbols = _controller.GetSymbolsDataStorage().Values.OfType<Symbol>().Where(s => s.TradingMode != TradingMode.Disabled && s.TradingMode != TradingMode.FullForceClosePosition).ToList();
            var currencies = _controller.GetCurrenciesDataStorage().Values.OfType<Currency>().ToList();

            // Each symbol gives up to two conversions, hence the capacity: a sell unless its mode
            // is CloseOnly and a buy unless it is OpenOnly, so a symbol in any other remaining
            // mode yields both.
            var symbolConversions = new List<SymbolConversionInfo>(symbols.Count * 2);
            foreach (Symbol symbol in symbols)
            {
                if (symbol.TradingMode != TradingMode.CloseOnly)
                {
                    symbolConversions.Add(new SymbolConversionInfo(symbol, OrderSide.Sell));
                }

                if (symbol.TradingMode != TradingMode.OpenOnly)
                {
                    symbolConversions.Add(new SymbolConversionInfo(symbol, OrderSide.Buy));
                }
            }

            // Source-side map keyed by the SourceAssetName each SymbolConversionInfo reports for
            // its side.
            _symbolConversionsBySourceAssets = symbolConversions.GroupBy(c => c.SourceAssetName).ToDictionary(g => g.Key, g => g.ToList());

            // One trivial conversion per currency joins the symbol conversions in the target
            // grouping; targets are grouped by name and precision and then keyed by name.
            var trivialConversions = currencies.Select(c => new TrivialConversionInfo(c.Name, c.Precision));
            _conversionsByTargetAssets = symbolConversions.AsEnumerable<ConversionInfo>().Concat(trivialConversions).GroupBy(c => new {c.TargetAssetName, c.TargetAssetPrecision}).SafeToDictionary(g => g.Key.TargetAssetName, g => new TargetAssetConversions(g.Key.TargetAssetName, g.Key.TargetAssetPrecision, g.ToList()), null);
        }

        private void Validate()
        {
            // Checks run in a fixed order and the first failure sets Errors, clears Warnings and
            // returns; only the session and quote checks at the end can collect several messages.
            if(_assets.Count == 0)
            {
                Errors = LocalizeDictionary.GetLocalizedString("Strings", "noAssetsWithPositiveBalanceError", null);
                Warnings = null;
                return;
            }

            if(_assets.Values.All(vm => !vm.IsSelected))
            {
                Errors = LocalizeDictionary.GetLocalizedString("Strings", "sourceAssetNotSelectedError", null);
                Warnings = null;
                return;
            }

            if (TargetAssets.Count == 0)
            {
                Errors = LocalizeDictionary.GetLocalizedString("Strings", "noSuitableTargetAssetsError", null);
                Warnings = null;
                return;
            }

            var targetAsset = SelectedTargetAsset;

            if (targetAsset == null)
            {
                Errors = LocalizeDictionary.GetLocalizedString("Strings", "targetAssetNotSelectedError", null);
                Warnings = null;
                return;
            }

            // Trading needs an online controller plus both session and account info.
            var sesssion = _controller.GetTradeSessionInfo();
            var accounInfo = _controller.GetAccountInfo();

            if(!_controller.IsOnline || sesssion == null || accounInfo == null)
            {
                Errors = LocalizeDictionary.GetLocalizedString("Strings", "traderNotReady", null);
                Warnings = null;
                return;
            }

            if(accounInfo.Blocked)
            {
                Errors = LocalizeDictionary.GetLocalizedString("Strings", "blockedAccount", null);
                Warnings = null;
                return;
            }

            if (accounInfo.IsReadOnly)
            {
                Errors = LocalizeDictionary.GetLocalizedString("Strings", "readOnlyAccount", null);
                Warnings = null;
                return;
            }

            String tradeSessionError = null;
            String tradeSessionWarning = null;

            if (sesssion != null && sesssion.LatestSessionInfo != null)
            {
                // A closed session blocks everything before any per-symbol check.
                if (sesssion.LatestSessionInfo.Status == SessionStatus.Closed)
                {
                    Errors = LocalizeDictionary.GetLocalizedString("Strings", "OrderRejectReason_TradeSessionIsClosed", null);
                    Warnings = null;
                    return;
                }

                if (targetAsset.Conversions != null)
                {
                    // Groups the target's symbols by session status group so one status lookup
                    // covers all symbols sharing it; Distinct drops repeats within a group.
                    var symbolsBySessionGroup = targetAsset.Conversions.Select(s => s.Symbol).GroupBy(s => s.StatusGroupId).ToDictionary(pair => pair.Key, pair => pair.Distinct());
                    StringBuilder symsWithClosedSession = new StringBuilder();
                    StringBuilder symsWithSessionAdditionalTrading = new StringBuilder();
                    int closedSessionSymCount = 0;
                    int additionalTradingCount = 0;

                    foreach (var sessGroupIdSymsPair in symbolsBySessionGroup)
                    {
                        var statusGroupId = sessGroupIdSymsPair.Key;
                        var statusGroup = sesssion.LatestSessionInfo.StatusGroups?.Find(g => g.StatusGroupId == statusGroupId);

                        // Groups absent from the session info are skipped and produce neither an
                        // error nor a warning.
                        if (statusGroup != null)
                        {
                            var sessionStatus = statusGroup.DisabledFeatures.GetClientSymbolSessionStatus();

                            // Closed groups become an error and groups open for additional trading
                            // a warning; the counts pick singular or plural templates, so two
                            // symbols in closed groups use the plural one.
                            if (sessionStatus == SymbolSessionStatus.Closed)
                            {
                                if(symsWithClosedSession.Length > 0)
                                {
                                    symsWithClosedSession.Append(SymbolsSeparator);
                                }

                                symsWithClosedSession.Append(String.Join(SymbolsSeparator, sessGroupIdSymsPair.Value.Select(s => s.DisplayName)));
                                closedSessionSymCount += sessGroupIdSymsPair.Value.Count();
                            }
                            else if (sessionStatus == SymbolSessionStatus.OpenAdditional)
                            {
                                if (symsWithSessionAdditionalTrading.Length > 0)
                                {
                                    symsWithSessionAdditionalTrading.Append(SymbolsSeparator);
                                }

                                symsWithSessionAdditionalTrading.Append(String.Join(SymbolsSeparator, sessGroupIdSymsPair.Value.Select(s => s.DisplayName)));
                                additionalTradingCount += sessGroupIdSymsPair.Value.Count();
                            }
                        }
                    }

                    if (symsWithClosedSession.Length > 0)
                    {
                        tradeSessionError = String.Format(LocalizeDictionary.GetLocalizedString("Strings", closedSessionSymCount > 1 ? "fmtStrTradeSessionIsClosedForSymbolsPlural" : "fmtStrTradeSessionIsClosedForSymbol", null), symsWithClosedSession.ToString());
                    }

                    if (symsWithSessionAdditionalTrading.Length > 0)
                    {
                        tradeSessionWarning = String.Format(LocalizeDictionary.GetLocalizedString("Strings", additionalTradingCount > 1 ? "fmtStrAdditionalSessionTradingWarningPlural" : "fmtStrAdditionalSessionTradingWarning", null), symsWithSessionAdditionalTrading.ToString());
                    }
                }
            }

            if (targetAsset.Conversions != null)
            {
                StringBuilder offQuotes = new StringBuilder();
                StringBuilder priceIndicativeOnlySyms = new StringBuilder();
                int indicativePriceSymbolCount = 0;

                lock (_quoteLocker)
                {
                    // Rebuilt on every run, so OnTick reacts only to symbols that lacked a quote
                    // at the latest check.
                    _missingQuotes.Clear();
                    foreach (SymbolConversionInfo sym in targetAsset.Conversions)
                    {
                        FeedTick tick = _controller.GetLastTick(sym.Symbol.UniqueName);
                        // A missing tick, or a buy with no ask price, marks the symbol off quotes
                        // and skips the indicative check for it.
                        if(tick == null || sym.OrderSide == OrderSide.Buy && tick.BestAskPrice == null)
                        {
                            _missingQuotes.Add(sym.Symbol.UniqueName);

                            if(offQuotes.Length > 0)
                            {
                                offQuotes.Append(SymbolsSeparator);
                            }

                            offQuotes.Append(sym.Symbol.DisplayName);
                            continue;
                        }

                        // Sells are flagged when the bid is indicative and buys when the ask is,
                        // with IndicativeBidAsk flagging either side.
                        if(sym.OrderSide == OrderSide.Sell && (tick.TickType == TickType.IndicativeBid || tick.TickType == TickType.IndicativeBidAsk))
                        {
                            if (priceIndicativeOnlySyms.Length > 0)
                            {
                                priceIndicativeOnlySyms.Append(SymbolsSeparator);
                            }

                            priceIndicativeOnlySyms.Append(sym.Symbol.DisplayName);
                            indicativePriceSymbolCount++;
                        }
                        else if(sym.OrderSide == OrderSide.Buy && (tick.TickType == TickType.IndicativeAsk || tick.TickType == TickType.IndicativeBidAsk))
                        {
                            if (priceIndicativeOnlySyms.Length > 0)
                            {
                                priceIndicativeOnlySyms.Append(SymbolsSeparator);
                            }

                            priceIndicativeOnlySyms.Append(sym.Symbol.DisplayName);
                            indicativePriceSymbolCount++;
                        }
                    }
                }

                if(offQuotes.Length > 0)
                {
                    var offQuotesError = String.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrOffQuotes", null), offQuotes.ToString());
                    // Quote problems are appended to any session error, one per line, so several
                    // can show at once.
                    tradeSessionError = AppendError(tradeSessionError, offQuotesError);
                }

                if(priceIndicativeOnlySyms.Length > 0)
                {
                    var priceIndicativeOnlyError = String.Format(LocalizeDictionary.GetLocalizedString("Strings", indicativePriceSymbolCount > 1 ? "fmtStrIndicativePriceForSymbols" : "fmtStrIndicativePriceForSymbol", null), priceIndicativeOnlySyms.ToString());
                    tradeSessionError = AppendError(tradeSessionError, priceIndicativeOnlyError);
                }
            }

            // With no problem found both end up null, which clears HasErrors and HasWarnings.
            Errors = tradeSessionError;
            Warnings = tradeSessionWarning;
        }

        /// <summary>
        /// A null or empty accumulated text yields only the new error, so no leading newline
        /// appears.
        /// </summary>
        private String AppendError(String errors, String newError)
        {
            if(!String.IsNullOrEmpty(errors))
            {
                return errors + Environment.NewLine + newError;
            }
            
            return newError;
        }

        /// <summary>
        /// Exceptions from CloseEvent handlers are logged, so a failing handler cannot break submit
        /// or a connection callback.
        /// </summary>
        private void CloseDialog()
        {
            try
            {
                CloseEvent?.Invoke();
            }
            catch(Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.UI, "Error in close event: {0}", ex);
            }
        }

        /// <summary>
        /// Brings _subscribedQuotes in line with the selected target's symbols: names no longer
        /// needed are unsubscribed, new ones subscribed, and the set updated to match. With no
        /// target or no conversions the current subscriptions stay as they are.
        /// </summary>
        private void ManageQuoteSubscription()
        {
            var conversion = SelectedTargetAsset?.Conversions;
            if (conversion != null)
            {
                // Conversions without a symbol name are left out of the required set.
                var requiredSymbols = new HashSet<string>(conversion.Where(c => c.Symbol?.UniqueName != null).Select(c => c.Symbol.UniqueName));

                lock (_quoteLocker)
                {
                    var symbolsToUnsubscribe = _subscribedQuotes.Where(s => !requiredSymbols.Contains(s)).ToArray();

                    if (symbolsToUnsubscribe.Length > 0)
                    {
                        _controller.UnsubscribeOfQuotes(symbolsToUnsubscribe, this);
                        symbolsToUnsubscribe.ForEach(s => _subscribedQuotes.Remove(s));
                    }

                    var symbolsToSubscribe = requiredSymbols.Where(s => !_subscribedQuotes.Contains(s)).ToArray();

                    if (symbolsToSubscribe.Length > 0)
                    {
                        _controller.SubscribeToQuotes(symbolsToSubscribe, _moduleQuoteSubscribeRequest);
                        symbolsToSubscribe.ForEach(s => _subscribedQuotes.Add(s));
                    }
                }
            }
        }

        private void CalculateApproximateValueToReceive()
        {
            // Any validation error hides the estimate.
            if (HasErrors)
            {
                ApproximateValueToReceive = null;
                return;
            }

            var selectedTargetAsset = SelectedTargetAsset;
            if (selectedTargetAsset?.Conversions != null && _assets != null)
            {
                // The percentage reaches the rounding only in partial mode; otherwise null is
                // passed.
                Decimal? sellPercentage = IsSellPartially ? (Decimal?)SellPercentage : null;

                Decimal sum = 0M;

                foreach (var conversion in selectedTargetAsset.Conversions)
                {
                    // Conversions whose source asset is no longer held are skipped.
                    if (_assets.TryGetValue(conversion.SourceAssetName, out var selectedSourceAsset))
                    {
                        decimal availableAmount = (Decimal)selectedSourceAsset.AvailableVolume;
                        var amountToSell = SellMultipleAssetsHelper.RoundVolume(availableAmount, sellPercentage, conversion.SourceAssetPrecision);
                        FeedTick tick = _controller.GetLastTick(conversion.Symbol.UniqueName);

                        decimal? bestMarketPrice = SellMultipleAssetsHelper.GetBestPriceForVolumeConversion(tick, conversion.OrderSide);
                        // Without a usable market price the symbol's pip value is used as the
                        // price.
                        var price = bestMarketPrice ?? conversion.Symbol.GetPip();

                        SellAssetRestriction restriction;
                        IEnumerable<decimal> splittedVolumes;

                        // Buys go through the helper that also takes the price and returns its own
                        // price and spend; sells are corrected on volume alone.
                        if (conversion.OrderSide == OrderSide.Buy)
                        {
                            SellMultipleAssetsHelper.GetTradeVolumeCorrectedForBuy(amountToSell, availableAmount, conversion.Symbol, price, out var amountToSellCalculated, out bestMarketPrice, out splittedVolumes, out restriction);
                        }
                        else
                        {
                            SellMultipleAssetsHelper.GetTradeVolumeCorrected(amountToSell, availableAmount, conversion.Symbol, out splittedVolumes, out restriction);
                        }

                        // Volumes under the minimum trade size add nothing. Buy volumes are added
                        // as they are; sell volumes are multiplied by price, so split volumes 1.5
                        // and 0.5 sold at 100 add 200.
                        if (restriction != SellAssetRestriction.LessThanMinTradeVolume && splittedVolumes != null)
                        {
                            var sumOfVolumes = splittedVolumes.Sum();
                            sum += conversion.OrderSide == OrderSide.Buy ? sumOfVolumes : sumOfVolumes * price;
                        }
                    }
                }

                // The sum covers all conversions of the target and stays 0 if every source fell
                // below the minimum.
                ApproximateValueToReceive = sum;
            }
            else
            {
                ApproximateValueToReceive = null;
            }
        }
        #region SubmitCommand

        public DelegateCommand SubmitCommand { get; }
        private void OnSubmitCommand()
        {
            // Does nothing while validation reports errors.
            if(HasErrors)
            {
                return;
            }

            try
            {
                var selectedTargetAsset = SelectedTargetAsset;
                if (selectedTargetAsset?.Conversions != null && _assets != null)
                {
                    // Built the same way as in the estimate, so the orders match the shown amount.
                    Decimal? sellPercentage = IsSellPartially ? (Decimal?)SellPercentage : null;

                    var nonEmptyRequests = new List<SellAssetRequest>(selectedTargetAsset.Conversions.Count);
                    var assetsWithAmountLessThanMinConversionAmount = new List<String>();

                    foreach (var conversion in selectedTargetAsset.Conversions)
                    {
                        if (_assets.TryGetValue(conversion.SourceAssetName, out var selectedSourceAsset))
                        {
                            decimal availableAmount = (Decimal)selectedSourceAsset.AvailableVolume;
                            var amountToSell = SellMultipleAssetsHelper.RoundVolume(availableAmount, sellPercentage, conversion.SourceAssetPrecision);
                            FeedTick tick = _controller.GetLastTick(conversion.Symbol.UniqueName);

                            decimal? bestMarketPrice = SellMultipleAssetsHelper.GetBestPriceForVolumeConversion(tick, conversion.OrderSide);
                            var price = bestMarketPrice ?? conversion.Symbol.GetPip();

                            SellAssetRestriction restriction;
                            IEnumerable<decimal> splittedVolumes;
                            
                            if(conversion.OrderSide == OrderSide.Buy)
                            {
                                SellMultipleAssetsHelper.GetTradeVolumeCorrectedForBuy(amountToSell, availableAmount, conversion.Symbol, price, out var amountToSellCalculated, out bestMarketPrice, out splittedVolumes, out restriction);
                                // For buys the helper's recalculated spend replaces the rounded
                                // amount, and its price output replaces the market price recorded
                                // in the request.
                                amountToSell = amountToSellCalculated;
                            }
                            else
                            {
                                SellMultipleAssetsHelper.GetTradeVolumeCorrected(amountToSell, availableAmount, conversion.Symbol, out splittedVolumes, out restriction);
                                // For sells the request records the same price the orders use.
                                bestMarketPrice = price;
                            }

                            if (restriction != SellAssetRestriction.LessThanMinTradeVolume && splittedVolumes != null)
                            {
                                var marketOrders = new List<NewOrderRequest>();
                                Decimal newVolumeSum = 0M;

                                var marketSlippage = Config.GetSlippageControlProfile(conversion.Symbol);

                                // One market order per split volume, each with a fresh client
                                // order id and slippage taken from the symbol's profile, all at
                                // the same price.
                                foreach (decimal splittedVolume in splittedVolumes)
                                {
                                    newVolumeSum += splittedVolume;

                                    var marketOrderRequest = new NewOrderRequest()
                                    {
                                        Type = OrderType.Market,
                                        InitialType = OrderType.Market,
                                        Volume = splittedVolume,
                                        Price = price,
                                        Symbol = conversion.Symbol,
                                        Side = conversion.OrderSide,
                                        CliendOrderId = Guid.NewGuid().ToString(),
                                        PartOf = RequestPartOfEnum.SellMultipleAssets
                                    };
                                    SymbolVolumeExtension.DefineSlippageForMarket(ref marketOrderRequest, marketSlippage.IsDefaultSlippageForMarket, (decimal?)marketSlippage.SlippageForMarket, marketSlippage.SlippageType, tick, false);

                                    marketOrders.Add(marketOrderRequest);
                                }
                                // For buys the request records the spent source amount and the
                                // bought volume; for sells the sold volume and its value at price,
                                // mirroring the estimate.
                                var preparedVolumeWithFractionalPart = conversion.OrderSide == OrderSide.Buy ? amountToSell : newVolumeSum;
                                var preparedAmountToEarnFractionalPart = conversion.OrderSide == OrderSide.Buy ? newVolumeSum : newVolumeSum * price;
                                nonEmptyRequests.Add(new SellAssetRequest(conversion.Symbol, conversion.OrderSide, preparedVolumeWithFractionalPart, bestMarketPrice, preparedAmountToEarnFractionalPart, restriction, marketOrders));
                            }
                            else
                            {
                                // Sources below the minimum are listed with amount and currency
                                // instead of producing orders.
                                assetsWithAmountLessThanMinConversionAmount.Add(SellMultipleAssetsHelper.AssetVolumeWithCurrency(amountToSell, conversion.SourceAssetPrecision, conversion.SourceAssetName));
                            }
                        }
                    }

                    if(assetsWithAmountLessThanMinConversionAmount.Count > 0)
                    {
                        // The notice is shown before confirmation and even when other assets go on
                        // to be sold.
                        String msg = String.Format(LocalizeDictionary.GetLocalizedString("Strings", assetsWithAmountLessThanMinConversionAmount.Count > 1 ? "fmtStrSomeAssetsLessThanMinTradeAmountPlural" : "fmtStrSomeAssetsLessThanMinTradeAmountSingle", null), Environment.NewLine + String.Join(SymbolsSeparator, assetsWithAmountLessThanMinConversionAmount));
                        _showNotificationCallBack?.Invoke(msg);
                    }

                    if (nonEmptyRequests.Count > 0)
                    {
                        // Only an explicit true from the confirmation sends the requests and
                        // closes the dialog; false, null or a missing callback leaves it open.
                        bool? needSell = _confirmSellAssetsCallBack?.Invoke(nonEmptyRequests);

                        if (needSell == true)
                        {
                            _sellMultipleAssetsManager.SellAssets(nonEmptyRequests);
                            CloseDialog();
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                // Any exception while building or sending is logged and the dialog stays open.
                LoggerClass.Instance.ErrorFormat(LogSource.Trading, "Error in submit command: {0}", ex);
            }
        }

        #endregion

        #region CancelCommand

        public DelegateCommand CancelCommand { get; }
        private void OnCancelCommand()
        {
            CloseDialog();
        }
        #endregion

        private void OnAccountStateUpdate(AccountStateUpdatedEventArgs e)
        {
            // The state is read on the calling thread and applied on the dispatcher; with no
            // Application or dispatcher the update is dropped.
            var accountState = e?.AccountState;
            Application.Current?.Dispatcher?.BeginInvoke((Action)(() =>
            {
                UpdateLatestAccountState(accountState);
            }));
        }

        private void OnAccountInfo(AccountInfo prevAccInfo, AccountInfo accInfo)
        {
            Application.Current?.Dispatcher?.BeginInvoke((Action)(() =>
            {
                try
                {
                    // Failures during revalidation are swallowed so the dispatcher callback never
                    // throws.
                    Validate();
                }
                catch
                {
                }

            }));
        }

        private void OnTradeSessionUpdate(object sender, SessionInfoEventArgs e)
        {
            Application.Current?.Dispatcher?.BeginInvoke((Action)(() =>
            {
                try
                {
                    Validate();
                }
                catch
                {
                }

            }));
        }

        private void OnSymbolsUpdate(SymbolListReport symbolsListReport)
        {
            Application.Current?.Dispatcher?.BeginInvoke((Action)(() =>
            {
                // Maps are rebuilt before the target list, which reads them.
                InitConversionsBySymbols();
                UpdateTargetAssetsCollection();
            }));
        }

        private void OnConnectionStatusUpdate(object sender, ConnectionStatusEventArgs e)
        {
            Application.Current?.Dispatcher?.BeginInvoke((Action)(() =>
            {
                // Disconnected, failed and reconnecting states close the dialog; any other state
                // revalidates.
                if(e.State == ConnectionState.Disconnected || e.State == ConnectionState.ConnectionFailed || e.State == ConnectionState.Reconnecting)
                {
                    CloseDialog();
                }
                else
                {
                    Validate();
                }
            }));
        }

        private void OnLanguageChanged(object sender, EventArgs e)
        {
            Application.Current?.Dispatcher.BeginInvoke((Action)(() =>
            {
                // Item texts are refreshed first and the list rebuilt after, so type groups are
                // re-sorted by their new names.
                SourceAssetItems.ForEach(vm => { vm?.UpdateLanguage(); });
                UpdateAssetItemsCollection();

                UpdateDisplayStringsBasedOnAssetsSelection();
                Validate();
                // The estimate text comes from a localized template, so its change is raised
                // explicitly.
                RaisePropertyChanged(nameof(ApproximateValueToReceiveStr));
            }));
        }

        public void OnAssetLogosChanged(object sender, System.EventArgs eventArgs)
        {
            Application.Current?.Dispatcher.BeginInvoke((Action)(() =>
            {
                // Logos are refreshed on held assets and current targets without rebuilding either
                // list.
                _assets.Values.ForEach(vm => vm?.UpdateAssetLogos());
                TargetAssets.ForEach(vm => vm?.UpdateAssetLogos());
            }));
        }

        public void OnAssetLogosVisibilityChanged(object sender, EventArgs eventArgs)
        {
            Application.Current?.Dispatcher.BeginInvoke((Action)(() =>
            {
                RaisePropertyChanged(nameof(IsAssetLogosVisible));
            }));
        }

        public void OnTick(FeedTick tick)
        {
            if (tick == null)
            {
                return;
            }

            var updateNeeded = false;
            lock (_quoteLocker)
            {
                // Only ticks for symbols that lacked a quote at the last Validate trigger work;
                // the lock is held just for the lookup, and UI work goes to the dispatcher.
                if (_missingQuotes.Contains(tick.Symbol))
                {
                    updateNeeded = true;
                }
            }

            if (updateNeeded)
            {
                Application.Current?.Dispatcher?.BeginInvoke((Action)(() =>
                {
                    Validate();
                    CalculateApproximateValueToReceive();
                }));
            }
        }
    }
}
