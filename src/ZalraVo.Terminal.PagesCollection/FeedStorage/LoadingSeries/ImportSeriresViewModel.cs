/*
 * Dialog view model that imports a file into feed storage for the symbol, timeframe and price type
 * selected in the base class. Choosing a format sets a default for header skipping, rewrites the
 * file name's extension and changes the file filter; folder and name combine into FilePath, which
 * is validated through IDataErrorInfo. The import command builds settings, starts a tick or bar
 * import, reads progress batches to update a running count, closes the reader, then shows a
 * completion or error notification. Closing or disposing cancels through the shared cancellation
 * source.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using DevExpress.Mvvm;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Interfaces.FeedStorage;
using ZalraVo.Terminal.Logger;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection.FeedStorage.LoadingSeries
{
    public class ImportSeriresViewModel : BaseSeriresLoadingViewModel, IDataErrorInfo
    {
        /// <summary>
        /// Source for the current import, replaced at the start of each one. It is not passed to
        /// the import calls; the read loop checks it between batches.
        /// </summary>
        private CancellationTokenSource _importSrc;

        /// <summary>
        /// Csv is the default; the constructor applies its header-skip default explicitly.
        /// </summary>
        private StorageSeriesFileExtensionsOptions _exportedFormat = StorageSeriesFileExtensionsOptions.Csv;
        private bool _isSkipHeader;
        private string _folderPath;
        private string _fileName;
        private DelegateCommand _importSeriesCommand;
        private DelegateCommand _closeCommand;

        /// <summary>
        /// All enum values in declaration order.
        /// </summary>
        public IReadOnlyCollection<StorageSeriesFileExtensionsOptions> ExportedFormats { get; }

        public StorageSeriesFileExtensionsOptions ExportedFormat
        {
            get => _exportedFormat;
            set
            {
                if (_exportedFormat == value)
                    return;

                _exportedFormat = value;

                // Applied before the notifications so that IsSkipHeader and FileName are already
                // updated when views re-read.
                OnExportedFormatUpdated(value);

                RaisePropertyChanged(nameof(ExportedFormat));
                RaisePropertyChanged(nameof(Filter));
            }
        }

        /// <summary>
        /// Localized file filter per format; any format other than Csv or Txt gets the all-files
        /// filter.
        /// </summary>
        public string Filter
        {
            get
            {
                switch (ExportedFormat)
                {
                    case StorageSeriesFileExtensionsOptions.Csv:
                        return LocalizeDictionary.GetLocalizedString("Strings", "csvFilter", (CultureInfo)null);
                    case StorageSeriesFileExtensionsOptions.Txt:
                        return LocalizeDictionary.GetLocalizedString("Strings", "txtFilter", (CultureInfo)null);
                    default:
                        return LocalizeDictionary.GetLocalizedString("Strings", "allFilesFilter", (CultureInfo)null);
                }
            }
        }

        public bool IsSkipHeader
        {
            get => _isSkipHeader;
            set
            {
                if (_isSkipHeader == value)
                    return;

                _isSkipHeader = value;

                RaisePropertyChanged(nameof(IsSkipHeader));
            }
        }

        /// <summary>
        /// A blank name yields the folder alone, a blank folder yields the name alone, and
        /// otherwise both are combined, for example a folder "C:\data" with "x.csv" gives
        /// "C:\data\x.csv".
        /// </summary>
        public string FilePath
        {
            get
            {
                if (string.IsNullOrWhiteSpace(FileName))
                    return FolderPath;

                if (string.IsNullOrWhiteSpace(FolderPath))
                    return FileName;

                return Path.Combine(FolderPath, FileName);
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

        public ImportSeriresViewModel(IController controller, ISymbolKey symbolKey) : base(controller, symbolKey, false)
        {
            ExportedFormats = Enum.GetValues(typeof(StorageSeriesFileExtensionsOptions))
            .Cast<StorageSeriesFileExtensionsOptions>()
            .ToList();

            // Starts in the feed cache folder with no file name, so validation reports FileName
            // until one is chosen.
            FolderPath = Settings.Configs.Config.FeedCacheDirectory;

            // Called directly because the ExportedFormat setter returns early for the default Csv
            // value and would never apply its defaults.
            OnExportedFormatUpdated(ExportedFormat);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            CancelImport();

            _importSrc?.Dispose();
        }

        /// <summary>
        /// Csv turns header skipping on and Txt turns it off; other formats keep the user's
        /// setting. The extension is then re-applied to the current name.
        /// </summary>
        private void OnExportedFormatUpdated(StorageSeriesFileExtensionsOptions format)
        {
            switch (format)
            {
                case StorageSeriesFileExtensionsOptions.Csv:
                    IsSkipHeader = true;
                    break;
                case StorageSeriesFileExtensionsOptions.Txt:
                    IsSkipHeader = false;
                    break;
            }
            
            SetFileNameWithExtension(FileName);
        }

        /// <summary>
        /// Replaces any existing extension with the lowercased format name, for example "data.txt"
        /// with Csv becomes "data.csv"; a null or empty name is left alone so validation still
        /// flags it.
        /// </summary>
        internal void SetFileNameWithExtension(string fileName)
        {
            if (!string.IsNullOrEmpty(fileName))
                FileName = Path.ChangeExtension(fileName, '.' + ExportedFormat.ToString().ToLowerInvariant());
        }

        /// <summary>
        /// Clears IsLoading immediately without waiting for the read loop, which stops at its next
        /// batch check; the source is not disposed here.
        /// </summary>
        private void CancelImport()
        {
            _importSrc?.Cancel();
            IsLoading = false;
        }

        public DelegateCommand ImportSeriesCommand => _importSeriesCommand ??= new DelegateCommand(OnImportSeriesCommand);

        /// <summary>
        /// Because this is async void, failures are caught below rather than returned to the
        /// caller; CanLoad comes from the base class.
        /// </summary>
        private async void OnImportSeriesCommand()
        {
            if (!CanLoad)
                return;

            var settings = new ImportFeedStorageSeriesSettings
            {
                FileType = ExportedFormat,
                FilePath = FilePath,
                SkipHeaderLine = IsSkipHeader
            };

            // Selections are captured before any await so that later UI changes do not alter this
            // run's log or notification.
            var symbol = SelectedSymbol.Model;
            var priceType = SelectedPriceType;
            var timeframe = SelectedTimeframe;
            var isTicksSeries = timeframe.IsTicks();

            InitLoadingMessage();
            IsLoading = true;
            try
            {
                // A previous run is cancelled and its source disposed before the new one is
                // created.
                _importSrc?.Cancel();
                _importSrc?.Dispose();

                // The local copy means this run checks its own source even after a later import
                // replaces _importSrc.
                var importSrc = _importSrc = new CancellationTokenSource();

                // Tick imports take no price type; the awaited call returns a reader of progress
                // batches.
                var enumerator = isTicksSeries
                    ? await symbol.ImportTickSeriesToStorageAsync(settings, timeframe)
                    : await symbol.ImportBarSeriesToStorageAsync(settings, timeframe, priceType);

                var downloadedCount = 0L;
                var processingMessageFormat = LocalizeDictionary.GetLocalizedString("Strings", isTicksSeries ? "fmtStrProcessingTicksImport" : "fmtStrProcessingBarsImport", (CultureInfo)null);

                try
                {
                    while (await enumerator.ReadNextAsync())
                    {
                        // Returning here skips the IsLoading reset and the notification, so a
                        // newer run's loading state is not disturbed; the finally block still
                        // closes the reader.
                        if (importSrc.IsCancellationRequested)
                            return;

                        var info = enumerator.Current;
                        if (info != null)
                        {
                            // Counts accumulate across batches; batches of 500 and then 300 show
                            // 500 and then 800.
                            downloadedCount += info.Count;

                            var msg = string.Format(processingMessageFormat, downloadedCount);
                            UpdateLoadingMessage(msg);
                        }
                    }
                }
                finally
                {
                    // Runs on normal end, cancellation and read failure alike.
                    await enumerator.CloseAsync();
                }

                IsLoading = false;

                ShowNotification(string.Format(LocalizeDictionary.GetLocalizedString("Strings", isTicksSeries ? "fmtStrCompletedTicksImport" : "fmtStrCompletedBarsImport", (CultureInfo)null), downloadedCount));
            }
            catch (Exception ex)
            {
                // Any failure while starting, reading or closing is logged with the captured
                // selection and path, then loading is cleared and the exception message is shown.
                LoggerClass.Instance.ErrorFormat(LogSource.FDK,
                    "Failed to import series. Symbol='{0}', Timeframe={1}, PriceType={2}, FilePath='{3}': {4}",
                    symbol.Name, timeframe, priceType, settings.FilePath, ex);
                IsLoading = false;
                ShowNotification(string.Format(LocalizeDictionary.GetLocalizedString("Strings", isTicksSeries ? "fmtStrErrorTicksImport" : "fmtStrErrorBarsImport", (CultureInfo)null), ex.Message));
            }
        }

        public DelegateCommand CloseCommand => _closeCommand ??= new DelegateCommand(OnCloseCommand);

        /// <summary>
        /// Cancels first so an import in progress stops its updates before the dialog closes.
        /// </summary>
        private void OnCloseCommand()
        {
            CancelImport();
            CloseDialog();
        }

        /// <summary>
        /// No object-level error is reported; validation is per property only.
        /// </summary>
        public string Error => null;

        /// <summary>
        /// Only FileName is validated: a null or whitespace name returns the localized message, and
        /// every other property returns null, which means valid.
        /// </summary>
        public string this[string name]
        {
            get
            {
                string result = null;

                if (name == nameof(FileName) && string.IsNullOrWhiteSpace(FileName))
                {
                    result = LocalizeDictionary.GetLocalizedString("Strings", "specifyFilePath", (CultureInfo)null);
                }

                return result;
            }
        }
    }
}
