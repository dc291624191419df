/*
 * View model for one stored feed series. It takes its symbol display name from the owning
 * SymbolDataViewModel, and exposes the size in MiB and a timeframe/side label. It subscribes to
 * the series' update event in the constructor and unsubscribes on dispose, raising Size on each
 * update, so each instance must be disposed to release the model.
 */
using System;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces.FeedStorage;
using ZalraVo.Terminal.Misc.ViewModels;

namespace ZalraVo.Terminal.PagesCollection.FeedStorage.Common
{
    public class SeriesViewModel : ViewModelBase<IStorageSeries>
    {
        #region Public Properties

        public IFeedSeriesKey Key => Model.Key;

        public string Symbol => Model.Key.Symbol;

        public string SymbolDisplayName => SymbolViewModel.DisplayName;

        /// <summary>
        /// Converts bytes to MiB rounded to two decimals; for example 5,000,000 bytes gives 4.77.
        /// </summary>
        public double Size => Math.Round(Model.Size / (1024.0 * 1024), 2);

        public string Info
        {
            get
            {
                // The side is shown only for non-tick timeframes that have a side, giving text
                // such as "{TimeFrame}, {Side}"; otherwise only the timeframe is shown.
                if (Model.Key.Side.HasValue && !Model.Key.TimeFrame.IsTicks())
                    return $"{Model.Key.TimeFrame}, {Model.Key.Side}";
                else
                    return Model.Key.TimeFrame.ToString();
            }
        }

        /// <summary>
        /// Sorts by the enum's underlying integer, so the order follows the TimeFrame values rather
        /// than their names.
        /// </summary>
        public int TimeFrameSortOrder => (int)Model.Key.TimeFrame;
        public SymbolDataViewModel SymbolViewModel { get; }

        #endregion Public Properties

        #region Constructors

        public SeriesViewModel(IStorageSeries model, SymbolDataViewModel symbolViewModel) : base(model)
        {
            SymbolViewModel = symbolViewModel;

            Model.SeriesUpdated += OnSeriesUpdated;
        }

        #endregion Constructors

        #region Methods

        protected override void OnDispose()
        {
            base.OnDispose();

            Model.SeriesUpdated -= OnSeriesUpdated;
        }

        /// <summary>
        /// Only Size is raised, because key-based properties do not change for an existing series.
        /// </summary>
        private void OnSeriesUpdated(IStorageSeries series)
        {
            RaisePropertyChanged(nameof(Size));
        }

        #endregion Methods
    }
}
