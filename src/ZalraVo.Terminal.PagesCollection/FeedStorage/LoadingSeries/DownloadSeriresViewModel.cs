/*
 * View model for downloading a series of the selected online symbol into storage and exporting it.
 * Each change of symbol, timeframe or price type fetches the stored date range asynchronously and
 * rechecks whether the matching series key exists, which sets CanExport. Downloading reads slices,
 * shows a running count and speed, and then reports the total or the error. Two
 * CancellationTokenSources mark stale work: a newer range query or download cancels the previous
 * source, and the older continuation checks its own token and stops. CanLoad also requires that a
 * range has been initialized.
 */
using System;
using System.Diagnostics;
using System.Threading;
using DevExpress.Mvvm;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Interfaces.FeedStorage;
 using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.PagesCollection.FeedStorage.Common;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.PagesCollection.FeedStorage.LoadingSeries
{
    public class DownloadSeriresViewModel : BaseSeriresLoadingViewModel
    {
        private CancellationTokenSource _updateSrc;
        private CancellationTokenSource _downloadSrc;

        private bool _isRangeInitialized;
        private bool _canExport;

        public DateRangeSelectionViewModel Range { get; } = new DateRangeSelectionViewModel();

        public bool IsRangeInitialized
        {
            get => _isRangeInitialized;
            set
            {
                if (_isRangeInitialized == value)
                    return;

                _isRangeInitialized = value;
                RaisePropertyChanged(nameof(IsRangeInitialized));
                RaisePropertyChanged(nameof(CanLoad));
            }
        }

        /// <summary>
        /// Keeps the download unavailable until a range query has succeeded and set the boundaries.
        /// </summary>
        public override bool CanLoad => IsRangeInitialized && base.CanLoad;

        public bool CanExport
        {
            get => _canExport;
            set
            {
                if (_canExport == value)
                    return;

                _canExport = value;
                RaisePropertyChanged(nameof(CanExport));
            }
        }

        public event FeedStorageSymbolSeriesEventHandler ExportSeriesEvent;


        /// <summary>
        /// Passes true, so only the online collection is listed and subscribed.
        /// </summary>
        public DownloadSeriresViewModel(IController controller, ISymbolKey symbolKey) : base(controller, symbolKey, true)
        {
        }

        protected override void OnDispose()
        {
            base.OnDispose();

            // Cancelling lets a running download loop stop at its next slice instead of updating a
            // disposed view model.
            CancelDownload();
            _updateSrc?.Dispose();
            _downloadSrc?.Dispose();
        }


        protected override void UpdateSeriesMetadata()
        {
            base.UpdateSeriesMetadata();
            UpdateAvailableRange();
            CheckExistingKey();
        }

        /// <summary>
        /// This is async void, so every exception must be caught here; a failure is logged and
        /// leaves the range uninitialized.
        /// </summary>
        private async void UpdateAvailableRange()
        {
            var smb = SelectedSymbol?.Model;

            if (smb == null)
            {
                IsRangeInitialized = false;
                Range.Reset();

                return;
            }

            _updateSrc?.Cancel();
            _updateSrc?.Dispose();
            // The local copy keeps this call's own source. If a later call replaces _updateSrc
            // while this one awaits, that call cancels this source, and the checks after the await
            // then drop the stale result or error.
            var updateSrc = _updateSrc = new CancellationTokenSource();

            try
            {
                var range = await smb.GetAvailableRangeAsync(SelectedTimeframe, SelectedPriceType);

                if (updateSrc.IsCancellationRequested)
                    return;

                UpdateAvailableRange(range);
            }
            catch (Exception ex)
            {
                if (updateSrc.IsCancellationRequested)
                    return;

                LoggerClass.Instance.DebugFormat(LogSource.Controller, "Failed to update available range: {0}", ex);
                IsRangeInitialized = false;
            }
        }

        /// <summary>
        /// The boundaries fall back to today (in the configured trade time kind) for both ends
        /// unless both dates are present. For example, a range with only maxDate set still yields
        /// today to today.
        /// </summary>
        private void UpdateAvailableRange((DateTime? minDate, DateTime? maxDate) range)
        {
            IsRangeInitialized = false;
            Range.Reset();

            var today = TimeCommon.Now(Config.Instance.Trading.TradeTimeKind).Date;
            var from = today;
            var to = today;

            if (range.minDate.HasValue && range.maxDate.HasValue)
            {
                from = range.minDate.Value;
                to = range.maxDate.Value;
            }

            Range.UpdateBoundaries(from, to);
            IsRangeInitialized = true;
        }

        private void CheckExistingKey()
        {
            if (SelectedSymbol?.Model == null)
                return;

            var model = SelectedSymbol.Model;
            var priceType = SelectedPriceType;
            var timeframe = SelectedTimeframe;

            // Tick series keys carry no price type, so for ticks the key uses null whatever price
            // type is selected. OnExportSeriesCommand builds the same key.
            var seriesKey = new FeedSeriesKey(model.Name, timeframe, IsTicksSelected ? (PriceType?) null : priceType, model.Origin);

            CanExport = model.ContainsSeriesKey(seriesKey);
        }

        private void CancelDownload()
        {
            _downloadSrc?.Cancel();
            // IsLoading is cleared right away, without waiting for the loop to notice the
            // cancellation.
            IsLoading = false;
        }


        #region Commands

        private DelegateCommand _downloadSeriesCommand;

        public DelegateCommand DownloadSeriesCommand => _downloadSeriesCommand ?? (_downloadSeriesCommand = new DelegateCommand(OnDownloadSeriesCommand));

        /// <summary>
        /// The command has no can-execute predicate, so this method checks CanLoad itself. The
        /// selection and range are copied before any await, so later UI changes do not affect this
        /// download.
        /// </summary>
        private async void OnDownloadSeriesCommand()
        {
            if (!CanLoad)
                return;

            var symbol = SelectedSymbol.Model;
            var priceType = SelectedPriceType;
            var timeframe = SelectedTimeframe;
            var isTicksSeries = timeframe.IsTicks();
            var from = Range.From;
            var to = Range.To;

            InitLoadingMessage();
            IsLoading = true;

            try
            {
                _downloadSrc?.Cancel();
                _downloadSrc?.Dispose();
                // Cancelling the previous source makes any earlier download loop exit, and the
                // local copy is what this loop checks.
                var downloadSrc = _downloadSrc = new CancellationTokenSource();

                IAsyncReader<ISliceInfo> enumerator;

                if (isTicksSeries)
                    enumerator = await symbol.DownloadTickSeriesToStorageAsync(timeframe, from, to);
                else
                    enumerator = await symbol.DownloadBarSeriesToStorageAsync(timeframe, priceType, from, to);

                long downloadedCount = 0;
                var processingMessageFormat = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", isTicksSeries ? "fmtStrProcessingTicksDownload" : "fmtStrProcessingBarsDownload");
                var watch = Stopwatch.StartNew();

                try
                {
                    while (await enumerator.ReadNextAsync())
                    {
                        // Returning still runs the finally block that closes the reader. It skips
                        // the completion notice and, because it leaves the method, also skips
                        // CheckExistingKey.
                        if (downloadSrc.IsCancellationRequested)
                            return;

                        var sliceInfo = enumerator.Current;

                        if (sliceInfo != null)
                        {
                            downloadedCount += sliceInfo.Count;
                            // Items per second since the start: for example, 50000 items after
                            // 2000 ms gives 25000. At 0 ms the speed is 0, which avoids a division
                            // by zero.
                            var speed = watch.ElapsedMilliseconds > 0 ? Math.Round(downloadedCount * 1000.0 / watch.ElapsedMilliseconds) : 0;
                            // Count, line break and speed are passed as format arguments 0, 1 and
                            // 2.
                            var message = string.Format(processingMessageFormat, downloadedCount, Environment.NewLine, speed);
                            UpdateLoadingMessage(message);
                        }
                    }
                }
                finally
                {
                    watch.Stop();
                    // Closes the reader on normal end, on cancellation and on error. An exception
                    // from closing goes to the outer catch.
                    await enumerator.CloseAsync();
                }

                IsLoading = false;
                ShowNotification(string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", isTicksSeries ? "fmtStrCompletedTicksDownload" : "fmtStrCompletedBarsDownload"), downloadedCount));
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.Controller, "Failed to download series. Symbol='{0}', Timeframe={1}, PriceType={2}, From={3}, To={4}: {5}", symbol.Name, timeframe, priceType, from, to, ex);
                IsLoading = false;
                ShowNotification(string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", isTicksSeries ? "fmtStrErrorTicksDownload" : "fmtStrErrorBarsDownload"), ex.Message));
            }

            // Refreshes CanExport, since the download may have stored the series; this also runs
            // after a failure.
            CheckExistingKey();
        }

        private DelegateCommand _exportSeriesCommand;

        public DelegateCommand ExportSeriesCommand => _exportSeriesCommand ?? (_exportSeriesCommand = new DelegateCommand(OnExportSeriesCommand));

        private void OnExportSeriesCommand()
        {
            // Like the download command, this command has no can-execute predicate, so the guard
            // is here.
            if (!CanExport)
                return;

            var model = SelectedSymbol?.Model;

            if (model == null)
                return;

            var priceType = SelectedPriceType;
            var timeframe = SelectedTimeframe;
            var seriesKey = new FeedSeriesKey(model.Name, timeframe, IsTicksSelected ? (PriceType?) null : priceType, model.Origin);

            // If the series is not found, nothing is raised.
            if (!model.TryGetSeries(seriesKey, out var series))
                return;

            ExportSeriesEvent?.Invoke(series);
        }

        private DelegateCommand _closeCommand;

        public DelegateCommand CloseCommand => _closeCommand ?? (_closeCommand = new DelegateCommand(OnCloseCommand));

        private void OnCloseCommand()
        {
            // The download is cancelled before the dialog closes, so the loop stops instead of
            // reporting into a closed window.
            CancelDownload();
            CloseDialog();
        }

        #endregion
    }
}
