/*
 * View model for one symbol's stored data. It keeps an observable collection of SeriesViewModel in
 * step with the model's add, remove and update events, and exposes DiskSize as the sum of the
 * series sizes. The constructor builds children from the current series, passing itself as owner,
 * before subscribing; OnDispose unsubscribes, then disposes and clears the children. The Update
 * methods only raise notifications so that bindings re-read values depending on config or logos.
 */
using System.Collections.ObjectModel;
using System.Linq;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.Comparers;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces.FeedStorage;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.PagesCollection.FeedStorage.Common
{
    public class SymbolDataViewModel : ViewModelBase<ISymbolData>
    {
        #region Public Properties

        public ISymbolKey Key => Model.Key;
        public ZalraVo.Terminal.Common.BusinessObjects.Symbol Info => Model.Info;
        public string Name => Model.Name;
        public string DisplayName => Model.Info.DisplayName;
        public string MarginCurrency => Model.Info.MarginCurrency;
        public string ProfitCurrency => Model.Info.ProfitCurrency;
        public string Description => Model.Info.Description;
        public string[] AssetTypes => Model.Info.AssetTypeGroups;
        public bool IsCustom => Model.IsCustom;
        /// <summary>
        /// Sums the per-series sizes, which are already rounded to two decimals, so the total can
        /// differ slightly from rounding the byte total; it is recomputed on every read.
        /// </summary>
        public double DiskSize => Series.Sum(u => u.Size);

        /// <summary>
        /// Read live from config and symbol info, so the view sees a config change only after
        /// UpdateAsset2LogoVisibility raises the notification.
        /// </summary>
        public bool IsAsset2LogoVisible => Config.Instance.MiscellaneousConfig.ShowStocksAsset2Icons || Model.Info.IsAsset2LogoRequired();

        public ObservableCollection<SeriesViewModel> Series { get; }

        #endregion Public Properties

        #region Constructors

        public SymbolDataViewModel(ISymbolData model) : base(model)
        {
            Series = new ObservableCollection<SeriesViewModel>(Model.Series.Select(s => new SeriesViewModel(s, this)));

            Model.SeriesAdded += OnSeriesAdded;
            Model.SeriesRemoved += OnSeriesRemoved;
            Model.SeriesUpdated += OnSeriesUpdated;
        }

        #endregion Constructors

        #region Methods

        protected override void OnDispose()
        {
            base.OnDispose();

            Model.SeriesAdded -= OnSeriesAdded;
            Model.SeriesRemoved -= OnSeriesRemoved;
            Model.SeriesUpdated -= OnSeriesUpdated;

            // Disposing each child detaches its own handler from its series before the collection
            // is emptied.
            Series.ForEach(s => s.Dispose());
            Series.Clear();
        }

        /// <summary>
        /// New series are appended at the end, after those present at construction.
        /// </summary>
        private void OnSeriesAdded(IStorageSeries series)
        {
            Series.Add(new SeriesViewModel(series, this));
            RaisePropertyChanged(nameof(DiskSize));
        }

        private void OnSeriesRemoved(IFeedSeriesKey seriesKey)
        {
            // Matches by FeedSeriesKeyEqualityComparer and removes only the first match; an
            // unknown key changes nothing and raises no notification.
            var toRemove = Series.FirstOrDefault(u => FeedSeriesKeyEqualityComparer.Instance.Equals(seriesKey, u.Key));
            if (toRemove != null)
            {
                Series.Remove(toRemove);
                RaisePropertyChanged(nameof(DiskSize));
            }
        }

        /// <summary>
        /// The model-level event refreshes the total, while each child separately raises its own
        /// Size from its series' event.
        /// </summary>
        private void OnSeriesUpdated(IStorageSeries series)
        {
            RaisePropertyChanged(nameof(DiskSize));
        }

        public void UpdateAsset2LogoVisibility()
        {
            RaisePropertyChanged(nameof(IsAsset2LogoVisible));
        }

        public void UpdateAssetLogos()
        {
            RaisePropertyChanged(nameof(MarginCurrency));
            RaisePropertyChanged(nameof(ProfitCurrency));
        }

        #endregion Methods
    }
}
