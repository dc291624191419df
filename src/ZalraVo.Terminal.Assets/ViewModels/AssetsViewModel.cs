using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Mvvm;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Miscellaneous;
using ZalraVo.Terminal.Misc.Events;
using ZalraVo.Terminal.Misc.ViewModels;

namespace ZalraVo.Terminal.Assets.ViewModels
{
    /// <summary>
    /// The assets of the account: one row per asset, updated in place from each account state, the
    /// pie chart of their values in the deposit currency, and the commands of the assets grids.
    /// Crypto assets get their details requested once; the answer fills the row's pop-up.
    /// </summary>
    public class AssetsViewModel : CollectionViewModelBase<AssetViewModel>
    {
        private static readonly Color[] Palette =
        {
            Colors.SteelBlue, Colors.Orange, Colors.SeaGreen, Colors.IndianRed, Colors.MediumPurple,
            Colors.Goldenrod, Colors.CadetBlue, Colors.Chocolate, Colors.OliveDrab, Colors.Orchid
        };

        private IController _controller;
        private AccountingType _accountType;
        private ObservableCollection<PieChartItem> _pieChartItems = new ObservableCollection<PieChartItem>();
        private List<PieChartDisplayMode> _graphTypes = new List<PieChartDisplayMode>();
        private List<AssetValue> _assetValues = new List<AssetValue>();
        private ControlTemplate _assetPopularContentValues;

        public event NewOrderPressedHandler NewOrderPressedEvent = delegate { };
        public event Action<LoginInfo> AddFundsRequested = delegate { };
        public event Action<IEnumerable<string>> SellMultipleAssetsEvent = delegate { };
        public event Action<IEnumerable<string>> ApplyFilterByAssetsEvent = delegate { };
        public event EventHandler<TradesExportEventArgs> ReportToDevexpress;

        public AssetsViewModel()
        {
            NewOrderCommand = new DelegateCommand<string>(OnNewOrder, _ => GetSymbolOfSelectedAsset() != null);
            SellSelectedAssetsCommand = new DelegateCommand(() => SellMultipleAssetsEvent(SelectedCurrencies()), () => SelectedItems.Count > 0);
            ShowTradesOfSelectedAssetsCommand = new DelegateCommand(() => ApplyFilterByAssetsEvent(SelectedCurrencies()), () => SelectedItems.Count > 0);
            AddFundsCommand = new DelegateCommand(() => AddFundsRequested(_controller?.GetCurrentLogin()), () => _controller != null);
            ExportCommand = new DelegateCommand<string>(exportTo => ReportToDevexpress?.Invoke(this, new TradesExportEventArgs { ExportTo = exportTo }));
        }

        public DelegateCommand<string> NewOrderCommand { get; }
        public DelegateCommand SellSelectedAssetsCommand { get; }
        public DelegateCommand ShowTradesOfSelectedAssetsCommand { get; }
        public DelegateCommand AddFundsCommand { get; }
        public DelegateCommand<string> ExportCommand { get; }

        /// <summary>
        /// A new controller is followed for account states and crypto details; the old one is let
        /// go first.
        /// </summary>
        public IController Controller
        {
            get { return _controller; }
            set
            {
                if (_controller == value)
                    return;

                if (_controller != null)
                {
                    _controller.UnsubscribeOnAccountStateUpdate(OnAccountStateUpdate);
                    _controller.UnsubscribeOnCryptoAssetsEvent(OnCryptoAssets);
                }

                _controller = value;

                if (_controller != null)
                {
                    _controller.SubscribeOnAccountStateUpdate(OnAccountStateUpdate);
                    _controller.SubscribeOnCryptoAssetsEvent(OnCryptoAssets);
                }
                RaisePropertyChanged(nameof(Controller));
            }
        }

        /// <summary>
        /// Cash accounts show the cash grid, the others the exposure grid.
        /// </summary>
        public AccountingType AccountType
        {
            get { return _accountType; }
            private set
            {
                if (_accountType == value)
                    return;
                _accountType = value;
                RaisePropertyChanged(nameof(AccountType));
            }
        }

        public bool ShowPieChart => _pieChartItems.Count > 0;

        public ObservableCollection<PieChartItem> PieChartItems => _pieChartItems;

        /// <summary>
        /// The pie chart's display modes that the held assets give data for: Total while any asset
        /// is held; Locked and Available once some volume is locked (before that both equal
        /// Total).
        /// </summary>
        public List<PieChartDisplayMode> GraphTypes => _graphTypes;

        /// <summary>
        /// The currencies of the held assets, in the pie chart's order: the choices of the cash grid's
        /// "Amount in" combo.
        /// </summary>
        public List<AssetValue> AssetValues => _assetValues;

        /// <summary>
        /// The popup of the "Amount in" combo: the list of AssetValues by name. Built on first read
        /// after the currencies change.
        /// </summary>
        public ControlTemplate AssetPopularContentValues
        {
            get
            {
                if (_assetPopularContentValues == null)
                {
                    var list = new FrameworkElementFactory(typeof(ListBox), "PART_Content");
                    list.SetValue(ItemsControl.ItemsSourceProperty, _assetValues);
                    list.SetValue(ItemsControl.DisplayMemberPathProperty, nameof(AssetValue.Name));
                    _assetPopularContentValues = new ControlTemplate { VisualTree = list };
                }
                return _assetPopularContentValues;
            }
        }

        public List<AssetViewModel> GetCurrentAssetList()
        {
            lock (_itemsLock)
                return Items.ToList();
        }

        /// <summary>
        /// One slice per asset with a value, its value in the deposit currency, negative for a short
        /// asset, which the report charts apart; the share is of the absolute values. Colors follow
        /// the assets' order, so an asset keeps its color while the list stays the same.
        /// </summary>
        public ObservableCollection<PieChartItem> GetPieChartItems(AccountState accountState)
        {
            var items = new ObservableCollection<PieChartItem>();
            var assets = accountState?.Assets?.Values.Where(a => a.DepositCurrency != 0).OrderBy(a => a.CurrencySortOrder).ThenBy(a => a.Currency).ToList();
            if (assets == null || assets.Count == 0)
                return items;

            var total = assets.Sum(a => Math.Abs(a.DepositCurrency));
            for (var i = 0; i < assets.Count; i++)
            {
                var value = assets[i].DepositCurrency;
                items.Add(new PieChartItem
                {
                    Title = assets[i].Currency,
                    Value = value,
                    Percentage = total > 0 ? Math.Abs(value) / total * 100 : 0,
                    Color = Palette[i % Palette.Length]
                });
            }
            return items;
        }

        public void UpdateLanguage()
        {
            foreach (var item in GetCurrentAssetList())
                item.UpdateLanguage();
        }

        private void OnAccountStateUpdate(AccountStateUpdatedEventArgs e)
        {
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher != null && !dispatcher.CheckAccess())
            {
                dispatcher.BeginInvoke(new Action(() => OnAccountStateUpdate(e)));
                return;
            }

            var accountInfo = _controller?.GetAccountInfo();
            if (accountInfo != null)
                AccountType = accountInfo.AccountingType;

            if (e?.AccountState?.Assets == null)
                return;

            var requestCryptoInfo = UpdateAssets(e.AccountState);
            if (requestCryptoInfo.Count > 0)
                _controller.CryptoAssetsRequest(requestCryptoInfo);

            _pieChartItems = GetPieChartItems(e.AccountState);
            foreach (var item in _pieChartItems)
            {
                var asset = GetCurrentAssetList().FirstOrDefault(a => a.Currency == item.Title);
                if (asset != null)
                    asset.Color = item.Color;
            }
            RaisePropertyChanged(nameof(PieChartItems));
            RaisePropertyChanged(nameof(ShowPieChart));
        }

        /// <summary>
        /// Rows are matched to assets by currency: known ones are updated, new ones added, and rows
        /// of assets the account no longer holds removed. Returns the crypto assets whose details
        /// are still to be asked for.
        /// </summary>
        internal List<string> UpdateAssets(AccountState accountState)
        {
            var assets = accountState.Assets.Values.ToList();
            var maxAssetInCurrency = assets.Count > 0 ? assets.Max(a => a.AssetInCurrency) : 0;
            var sumLong = assets.Where(a => a.DepositCurrency > 0).Sum(a => a.DepositCurrency);
            var sumShort = assets.Where(a => a.DepositCurrency < 0).Sum(a => a.DepositCurrency);
            var requestCryptoInfo = new List<string>();

            lock (_itemsLock)
            {
                foreach (var row in Items.Where(r => !accountState.Assets.ContainsKey(r.Currency)).ToList())
                    Items.Remove(row);

                foreach (var asset in assets)
                {
                    var row = Items.FirstOrDefault(r => r.Currency == asset.Currency);
                    if (row == null)
                    {
                        row = new AssetViewModel(asset.Clone());
                        row.PropertyChanged += OnAssetPropertyChanged;
                        Items.Add(row);
                    }

                    row.UpdateFromModel(asset, maxAssetInCurrency, sumLong, sumShort, out bool isRequestCryptoInfo);
                    UpdateRateToAsset(row);
                    if (isRequestCryptoInfo)
                        requestCryptoInfo.Add(asset.Currency);
                }
            }
            UpdateGraphTypesAndAssetValues(assets);
            return requestCryptoInfo;
        }

        private void OnAssetPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(AssetViewModel.RateToAsset))
                UpdateRateToAsset((AssetViewModel)sender);
        }

        /// <summary>
        /// "Amount in": a row whose currency was chosen takes the controller's rate into that
        /// currency in place of the deposit currency's rate that the account state gives.
        /// </summary>
        private void UpdateRateToAsset(AssetViewModel row)
        {
            if (_controller == null || string.IsNullOrEmpty(row.RateToAsset))
                return;

            var rate = new AssetRate { Currency = row.Currency, RateToAsset = row.RateToAsset, Volume = row.Volume };
            _controller.GetAssetRates(new[] { rate });
            row.Rate = rate.Rate;
        }

        /// <summary>
        /// Each list is replaced, and announced, only when its content changes.
        /// </summary>
        private void UpdateGraphTypesAndAssetValues(List<Asset> assets)
        {
            var graphTypes = new List<PieChartDisplayMode>();
            if (assets.Count > 0)
            {
                var hasLocked = assets.Any(a => a.LockedVolume != 0);
                graphTypes.Add(PieChartDisplayMode.Total);
                if (hasLocked)
                    graphTypes.AddRange(new[] { PieChartDisplayMode.Locked, PieChartDisplayMode.Available });
            }
            if (!graphTypes.SequenceEqual(_graphTypes))
            {
                _graphTypes = graphTypes;
                RaisePropertyChanged(nameof(GraphTypes));
            }

            var currencies = assets.OrderBy(a => a.CurrencySortOrder).ThenBy(a => a.Currency).Select(a => a.Currency).ToList();
            if (!currencies.SequenceEqual(_assetValues.Select(v => v.Data)))
            {
                _assetValues = currencies.Select(c => new AssetValue { Name = c, Data = c }).ToList();
                _assetPopularContentValues = null;
                RaisePropertyChanged(nameof(AssetValues));
                RaisePropertyChanged(nameof(AssetPopularContentValues));
            }
        }

        /// <summary>
        /// The currencies come with the symbols. Once they have arrived, the rows of a cash account
        /// take their descriptions, precisions and types from them.
        /// </summary>
        public void UpdateCashCurrencies(bool symbolsArrived)
        {
            if (!symbolsArrived || _accountType != AccountingType.Cash)
                return;

            var accountState = _controller?.GetAccountState();
            if (accountState?.Assets == null)
                return;

            var currencies = _controller.GetCurrenciesDataStorage();
            if (currencies != null)
                accountState.SetAssetsCurrencies(accountState.Assets.Keys.Where(c => currencies.Get(c, false) != null).ToDictionary(c => c, c => currencies.Get(c, false)));
            UpdateAssets(accountState);
        }

        private void OnCryptoAssets(List<CryptoAsset> cryptoAssets)
        {
            if (cryptoAssets == null)
                return;

            foreach (var cryptoAsset in cryptoAssets)
            {
                var row = GetCurrentAssetList().FirstOrDefault(a => a.Currency == cryptoAsset?.Name);
                row?.UpdateCryptoAssetInfo(cryptoAsset);
            }
        }

        private List<string> SelectedCurrencies()
        {
            return SelectedItems.Select(a => a.Currency).ToList();
        }

        /// <summary>
        /// The symbol that trades the selected asset against the account's balance currency.
        /// </summary>
        private Symbol GetSymbolOfSelectedAsset()
        {
            var currency = SelectedItem?.Currency;
            var balanceCurrency = _controller?.GetAccountInfo()?.BalanceCurrency;
            if (currency == null || balanceCurrency == null)
                return null;

            return _controller.GetSymbolsDataStorage()?.Values.OfType<Symbol>()
                .FirstOrDefault(s => s.MarginCurrency == currency && s.ProfitCurrency == balanceCurrency);
        }

        private void OnNewOrder(string parameter)
        {
            var symbol = GetSymbolOfSelectedAsset();
            if (symbol != null)
                NewOrderPressedEvent(symbol.UniqueName, parameter);
        }
    }
}
