/*
 * Drives a dialog that writes one stored feed series to a file over a chosen date range, in a
 * chosen format. The constructor fills the format list, sets the date range from the series' own
 * From/To, and sets a default folder and file name. The window-loaded command then finds the
 * symbol in the online or custom catalog collection and subscribes to its removal events, asking
 * the view to close if the symbol or series is missing or later removed. The export command
 * streams slices from an asynchronous enumerator and updates a progress string. It then reports
 * either the item count or the error. IsRangeInitialized and IsLoading together decide CanLoad,
 * and _exportSrc is shared by the export, the close command and disposal.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Comparers;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Interfaces.FeedStorage;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.PagesCollection.Algo.Common;
using ZalraVo.Terminal.PagesCollection.FeedStorage.Common;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection.FeedStorage.LoadingSeries
{
    public class ExportSeriresViewModel : ZalraVo.Terminal.Misc.ViewModels.ViewModelBase, IDataErrorInfo
    {
        private readonly IController _controller;
        private readonly IStorageSeries _storageSeries;

        /// <summary>
        /// Null until the window-loaded command resolves them. OnDispose detaches their removal
        /// handlers and clears both fields.
        /// </summary>
        private ISymbolCollection _symbolsCollection;
        private ISymbolData _symbolData;

        /// <summary>
        /// Replaced on every export. CancelExport cancels it, but the export loop only checks it
        /// between slices.
        /// </summary>
        private CancellationTokenSource _exportSrc;

        private bool _isRangeInitialized;
        private StorageSeriesFileExtensionsOptions _exportedFormat;
        private string _folderPath;
        private string _fileName;
        private bool _isLoading;

        public event NotificationEventHandler2 NotificationEvent;
        public event Action CloseEvent;

        /// <summary>
        /// Uses the symbol's display name once _symbolData is resolved, and the raw symbol before
        /// that. Tick series use a different format string. InitSymbolAndSeriesTracking raises a
        /// change for this property after the lookup.
        /// </summary>
        public string Title => string.Format(LocalizeDictionary.GetLocalizedString("Strings", _storageSeries.Key.TimeFrame.IsTicks() ? "fmtStrExportSeries" : "fmtStrExportSeries2"),
            _symbolData?.Info?.DisplayName ?? _storageSeries.Key.Symbol, LocalizeDictionary.GetLocalizedString("Strings", _storageSeries.Key.Origin == AlgoSymbolOrigin.Custom ? "custom" : "online"), _storageSeries.Key.TimeFrame, _storageSeries.Key.Side);

        /// <summary>
        /// Kept false while UpdateAvailableRange rebuilds Range, so CanLoad is false during the
        /// rebuild.
        /// </summary>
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

        // UI binding
        public IReadOnlyCollection<StorageSeriesFileExtensionsOptions> ExportedFormats { get; }
        /// <summary>
        /// OnExportedFormatUpdated runs before the notifications, so FileName already has the new
        /// extension when listeners see the format change. For example, switching from Csv to Txt
        /// turns "a.csv" into "a.txt".
        /// </summary>
        public StorageSeriesFileExtensionsOptions ExportedFormat
        {
            get => _exportedFormat;
            set
            {
                if (_exportedFormat == value)
                    return;
                _exportedFormat = value;
                OnExportedFormatUpdated(value);
                RaisePropertyChanged(nameof(ExportedFormat));
                RaisePropertyChanged(nameof(Filter));
            }
        }
        /// <summary>
        /// Any format other than Csv or Txt gets the all-files filter.
        /// </summary>
        public string Filter => ExportedFormat switch
        {
            StorageSeriesFileExtensionsOptions.Csv => LocalizeDictionary.GetLocalizedString("Strings", "csvFilter"),
            StorageSeriesFileExtensionsOptions.Txt => LocalizeDictionary.GetLocalizedString("Strings", "txtFilter"),
            _ => LocalizeDictionary.GetLocalizedString("Strings", "allFilesFilter"),
        };

        /// <summary>
        /// Folder "C:\cache" with name "a.csv" gives "C:\cache\a.csv". A blank name returns the
        /// folder alone, even if that folder is null. A blank folder returns the name alone.
        /// </summary>
        public string FilePath
        {
            get
            {
                if (string.IsNullOrWhiteSpace(FileName))
                    return FolderPath;

                return string.IsNullOrWhiteSpace(FolderPath)
                    ? FileName
                    : Path.Combine(FolderPath, FileName);
            }
        }
        public string FolderPath
        {
            get => _folderPath;
            set
            {
                if (_folderPath == value)
                    return;
                _folderPath = value;
                RaisePropertyChanged(nameof(FolderPath));
                RaisePropertyChanged(nameof(FilePath));
            }
        }
        public string FileName
        {
            get => _fileName;
            set
            {
                if (_fileName == value)
                    return;
                _fileName = value;
                RaisePropertyChanged(nameof(FileName));
                RaisePropertyChanged(nameof(FilePath));
            }
        }

        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                if (_isLoading == value)
                    return;
                _isLoading = value;
                RaisePropertyChanged(nameof(IsLoading));
                RaisePropertyChanged(nameof(CanLoad));
            }
        }
        /// <summary>
        /// Keeps the export command's guard from starting a second export while one runs, or before
        /// the range is set.
        /// </summary>
        public bool CanLoad => IsRangeInitialized && !IsLoading;

        public DateRangeSelectionViewModel Range { get; } = new DateRangeSelectionViewModel();


        /// <summary>
        /// InitFileName runs here while _symbolData is still null, so the name uses the raw symbol
        /// and the default format. The window-loaded command rebuilds the name once the display
        /// name is known.
        /// </summary>
        public ExportSeriresViewModel(IController controller, IStorageSeries storageSeries)
        {
            ExportedFormats = Enum.GetValues(typeof(StorageSeriesFileExtensionsOptions))
                .Cast<StorageSeriesFileExtensionsOptions>()
                .ToList();

            _controller = controller;
            _storageSeries = storageSeries;

            UpdateAvailableRange((storageSeries.From, storageSeries.To));

            FolderPath = Settings.Configs.Config.FeedCacheDirectory;
            InitFileName();
        }

        /// <summary>
        /// Cancels the export before disposing its source. Detaching from the catalog events stops
        /// the collections from keeping this view model reachable or invoking it after the dialog
        /// is gone.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();

            CancelExport();
            _exportSrc?.Dispose();

            if (_symbolsCollection != null)
            {
                _symbolsCollection.SymbolRemoved -= OnSymbolRemoved;
                _symbolsCollection = null;
            }
            if (_symbolData != null)
            {
                _symbolData.SeriesRemoved -= OnSeriresRemoved;
                _symbolData = null;
            }
        }

        #region Logic

        private string _loadingStr = LocalizeDictionary.GetLocalizedString("Strings", "pleaseWait");
        public string LoadingStr
        {
            get => _loadingStr;
            set
            {
                if (_loadingStr == value)
                    return;
                _loadingStr = value;
                RaisePropertyChanged(nameof(LoadingStr));
            }
        }

        /// <summary>
        /// SymbolRemoved is hooked before the lookup. SeriesRemoved is hooked only when the symbol
        /// exists. Close is requested when the symbol is absent or does not contain this series
        /// key. Title is refreshed before these checks, so it shows the display name whenever one
        /// was found.
        /// </summary>
        private void InitSymbolAndSeriesTracking()
        {
            _symbolsCollection = _storageSeries.Key.Origin == AlgoSymbolOrigin.Online
                ? _controller.GetFeedStorageCatalog().OnlineCollection
                : _controller.GetFeedStorageCatalog().CustomCollection;

            _symbolsCollection.SymbolRemoved += OnSymbolRemoved;

            _symbolData = _symbolsCollection[_storageSeries.Key.Symbol];
            RaisePropertyChanged(nameof(Title));

            if (_symbolData == null)
            {
                CloseEvent?.Invoke();
                return;
            }

            _symbolData.SeriesRemoved += OnSeriresRemoved;

            if (!_symbolData.ContainsSeriesKey(_storageSeries.Key))
            {
                CloseEvent?.Invoke();
                return;
            }
        }

        /// <summary>
        /// Matches by symbol key rather than by reference. A null key on either side is ignored.
        /// </summary>
        private void OnSymbolRemoved(ISymbolData smb)
        {
            if (smb?.Key == null || _symbolData?.Key == null)
                return;

            if (smb.Key.Equals(_symbolData.Key))
                CloseEvent?.Invoke();
        }

        /// <summary>
        /// Uses the series-key comparer rather than reference equality, so an equal key from
        /// another instance still closes the dialog.
        /// </summary>
        private void OnSeriresRemoved(IFeedSeriesKey seriesKey)
        {
            if (seriesKey == null)
                return;

            if (FeedSeriesKeyEqualityComparer.Instance.Equals(seriesKey, _storageSeries.Key))
                CloseEvent?.Invoke();
        }

        private void OnExportedFormatUpdated(StorageSeriesFileExtensionsOptions format)
        {
            SetFileNameWithExtension(FileName);
        }

        /// <summary>
        /// Joins symbol (display name if known), origin and time frame with underscores, appends
        /// the side when present, then adds the lowercase format name as the extension. For
        /// example, symbol ABC with origin Custom, no side and format Csv gives
        /// "ABC_Custom_&lt;timeframe&gt;.csv". This overwrites any name the user typed.
        /// </summary>
        private void InitFileName()
        {
            if (_storageSeries?.Key == null)
                return;

            var fileName = string.Join("_", _symbolData?.Info?.DisplayName ?? _storageSeries.Key.Symbol, _storageSeries.Key.Origin, _storageSeries.Key.TimeFrame);

            if (_storageSeries.Key.Side != null)
                fileName = string.Join("_", fileName, _storageSeries.Key.Side);

            FileName = $"{fileName}.{ExportedFormat.ToString().ToLowerInvariant()}";
        }

        /// <summary>
        /// Path.ChangeExtension replaces an existing extension or adds one, so "data.csv" becomes
        /// "data.txt" and "data" becomes "data.txt". A null or empty name is left alone, which
        /// avoids a bare ".txt".
        /// </summary>
        private void SetFileNameWithExtension(string fileName)
        {
            if (!string.IsNullOrEmpty(fileName))
            {
                var ext = ExportedFormat.ToString().ToLowerInvariant();
                FileName = Path.ChangeExtension(fileName, $".{ext}");
            }
        }

        /// <summary>
        /// If either bound of the series is null, both collapse to today's date in the configured
        /// trade time kind, giving a one-day range. Range is reset before its new boundaries are
        /// set.
        /// </summary>
        private void UpdateAvailableRange((DateTime? From, DateTime? To) range)
        {
            IsRangeInitialized = false;

            Range.Reset();

            var minDate = TimeCommon.Now(Settings.Configs.Config.Instance.Trading.TradeTimeKind).Date;
            var maxDate = minDate;

            if (range.From != null && range.To != null)
            {
                minDate = range.From.Value;
                maxDate = range.To.Value;
            }

            Range.UpdateBoundaries(minDate, maxDate);

            IsRangeInitialized = true;
        }

        /// <summary>
        /// Only signals the source. A read already in progress is not interrupted. Clearing
        /// IsLoading right away turns CanLoad back on.
        /// </summary>
        private void CancelExport()
        {
            _exportSrc?.Cancel();
            IsLoading = false;
        }

        #endregion

        #region Commands

        private DelegateCommand _windowLoadedCommand;
        public DelegateCommand WindowLoadedCommand
        {
            get
            {
                // Created lazily once and reused on later reads.
                return _windowLoadedCommand ??= new DelegateCommand(OnWindowLoadedCommand);
            }
        }

        /// <summary>
        /// Tracking runs first so that InitFileName can use the resolved display name.
        /// </summary>
        private void OnWindowLoadedCommand()
        {
            InitSymbolAndSeriesTracking();
            InitFileName();
        }

        private DelegateCommand _exportSeriesCommand;
        public DelegateCommand ExportSeriesCommand
        {
            get
            {
                return _exportSeriesCommand ??= new DelegateCommand(OnExportSeriesCommand);
            }
        }

        /// <summary>
        /// Being async void, it relies on its own catch for errors after the first await. The
        /// CanLoad guard, with IsLoading set before the first await, blocks a second export from a
        /// repeated click.
        /// </summary>
        private async void OnExportSeriesCommand()
        {
            if (!CanLoad)
                return;

            var settings = new ExportFeedStorageSeriesSettings()
            {
                FileType = ExportedFormat,
                FilePath = FilePath,
                From = Range.From,
                To = Range.To + TimeSpan.FromMilliseconds(1), // including 'ToIsSelected' point
            };
            var isTicksSeries = _storageSeries.Key.TimeFrame.IsTicks();
            LoadingStr = LocalizeDictionary.GetLocalizedString("Strings", "pleaseWait");
            IsLoading = true;

            try
            {
                _exportSrc?.Cancel();
                _exportSrc?.Dispose();
                // The loop checks this local source, not the field, so it still sees its own
                // cancellation if a later export replaces _exportSrc.
                var exportSrc = new CancellationTokenSource();
                _exportSrc = exportSrc;

                // Each slice adds its Count to the total shown in LoadingStr. Null slices are
                // skipped. Reading stops when ReadNextAsync returns false.
                var enumerator = await _storageSeries.ExportSeriesToFileAsync(settings);
                long downloadedCount = 0;

                var processingMessageFormat = LocalizeDictionary.GetLocalizedString("Strings", isTicksSeries ? "fmtStrProcessingTicksExport" : "fmtStrProcessingBarsExport");

                try
                {
                    while (await enumerator.ReadNextAsync())
                    {
                        // Leaving here still runs the finally block, which closes the enumerator.
                        // No completion notice is shown, and IsLoading was already cleared by
                        // CancelExport.
                        if (exportSrc.IsCancellationRequested)
                            return;

                        var slice = enumerator.Current;

                        if (slice != null)
                        {
                            downloadedCount += slice.Count;
                            LoadingStr = string.Format(processingMessageFormat, downloadedCount);
                        }
                    }
                }
                finally
                {
                    // Closes the enumerator on normal completion, cancellation or an exception
                    // from the read loop.
                    await enumerator.CloseAsync();
                }

                IsLoading = false;
                NotificationEvent?.Invoke(string.Format(LocalizeDictionary.GetLocalizedString("Strings", isTicksSeries ? "fmtStrCompletedTicksExport" : "fmtStrCompletedBarsExport"), downloadedCount), Title);
            }
            catch (Exception e)
            {
                // Failures while starting, reading or closing end up here. They are logged with
                // the title and path, and IsLoading is reset so the user can try again.
                LoggerClass.Instance.ErrorFormat(LogSource.FeedStorage, "Failed to {0}, FilePath='{1}': {2}", Title, settings.FilePath, e);

                IsLoading = false;
                NotificationEvent?.Invoke(string.Format(LocalizeDictionary.GetLocalizedString("Strings", isTicksSeries ? "fmtStrErrorTicksExport" : "fmtStrErrorBarsExport"), e.Message), Title);
            }
        }

        private DelegateCommand _closeCommand;
        public DelegateCommand CloseCommand
        {
            get
            {
                return _closeCommand ??= new DelegateCommand(OnCloseCommand);
            }
        }

        /// <summary>
        /// The window closes in response, and its Closing handler disposes this view model.
        /// </summary>
        private void OnCloseCommand()
        {
            CancelExport();
            CloseEvent?.Invoke();
        }
        #endregion

        #region Error handling

        /// <summary>
        /// IDataErrorInfo support. Only FileName is validated: a null, empty or whitespace name
        /// returns the localized "specify path" message, and every other property reports no error.
        /// Error is always null.
        /// </summary>
        public string Error => null;
        public string this[string name]
        {
            get
            {
                string result = null;

                if (name == nameof(FileName) && string.IsNullOrWhiteSpace(FileName))
                    result = LocalizeDictionary.GetLocalizedString("Strings", "specifyFilePath");

                return result;
            }
        }
        #endregion
    }
}
