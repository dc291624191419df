/*
 * Keeps a set of per-symbol logo bitmaps grouped by asset type, loads them from local subfolders
 * and fetches missing or outdated ones from a remote server. InitAndLoadLogosAsync records the
 * requested symbols per type under the shared _sync lock. It then loads whatever is on disk and
 * raises LogosUpdated, and after that either re-downloads everything when the server version is
 * newer or fetches only the missing files. Downloads go first to temp files, falling back to the
 * folder of the mapped type on a not-found status. Under the lock, the temp files are moved into
 * place, the logos config is updated and the in-memory collections are rebuilt.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Misc.Extensions;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.Logos
{
    internal class AssetLogosLoaderClient : LogosLoaderClientBase
    {
        /// <summary>
        /// Entry for the shared "default" folder, which holds the common fallback logo and the
        /// per-mapped-type fallbacks named with DefaultLogoPrefix. Using the DefaultType constant
        /// declared below is fine, because constants are not subject to field initialization order.
        /// </summary>
        private static readonly AssetType DefaultAssetType = CreateAssetType(DefaultType);

        private const string DefaultType = "default";
        private const string DefaultLogoKey = "default";
        private const string DefaultLogoPrefix = "default-";

        /// <summary>
        /// Requested symbols per asset type; also includes DefaultAssetType with the names of all
        /// fallback logos. Read and written only under _sync.
        /// </summary>
        private readonly Dictionary<AssetType, IEnumerable<string>> _assetsByType = new Dictionary<AssetType, IEnumerable<string>>();
        /// <summary>
        /// Loaded bitmaps keyed by local folder name (a lowercased server or mapped type), then by
        /// logo name. Inner dictionaries built in LoadExistingLogos ignore case.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, BitmapSource>> _logosByType = new Dictionary<string, Dictionary<string, BitmapSource>>();

        /// <summary>
        /// Raised by OnLogosUpdated outside the lock; in InitAndLoadLogosAsync this happens on a
        /// thread-pool thread, so handlers must marshal to the UI thread themselves if needed.
        /// </summary>
        public event LogosUpdatedEventHandler LogosUpdated;

        public AssetLogosLoaderClient(
            string clientName,
            HttpClient httpClient,
            string baseAddress,
            string relativeAddress,
            string versionFileName,
            string localFolerPath,
            string localVersionFilePath)
            : base(clientName, httpClient, baseAddress, relativeAddress, versionFileName, localFolerPath, localVersionFilePath)
        {
        }

        /// <summary>
        /// A null argument leaves all state untouched. Each call replaces the previous set of
        /// requested types.
        /// </summary>
        public async Task InitAndLoadLogosAsync(IReadOnlyDictionary<string, IEnumerable<string>> assetsByType)
        {
            if (assetsByType == null)
                return;

            try
            {
                Task<Dictionary<AssetLogosLoaderClient.AssetType, List<AssetLogosLoaderClient.MissingLogo>>> initialLoadTask;
                lock (_sync)
                {
                    _assetsByType.Clear();
                    assetsByType.ForEach(pair =>
                    {
                        var assetType = CreateAssetType(pair.Key);
                        // A null symbol list becomes an empty one, so later loops never check for
                        // null values.
                        _assetsByType[assetType] = pair.Value ?? Array.Empty<string>();
                    });

                    // At this point the keys of _assetsByType may have been modified by mapping
                    var mappedTypes = _assetsByType.Keys.ToList();
                    // For every type this adds "default-" plus its mapped type, plus the bare
                    // "default" key. If a type maps to "abc", the default folder is expected to
                    // hold "default-abc" as well as "default".
                    var defaultLogos = new HashSet<string>(GetDefaultLogos(mappedTypes), StringComparer.InvariantCultureIgnoreCase);

                    // Default-folder names supplied by the caller are merged in rather than
                    // replaced.
                    if (_assetsByType.TryGetValue(DefaultAssetType, out var defaultAssetsList))
                        defaultLogos.UnionWith(defaultAssetsList);

                    _assetsByType[DefaultAssetType] = defaultLogos;
                }

                // Try to load existing logos first and then check for updates.
                initialLoadTask = Task.Run(() =>
                {
                    // Passing true discards previously loaded bitmaps, so a repeated init never
                    // shows logos for types that are no longer requested.
                    LoadExistingLogos(true, out var missing);
                    OnLogosUpdated();
                    return missing;
                });

                // Those steps (check for updated LogosVersion -> (DownloadAllFreshLogosAsync || DownloadMissingLogosAsync))
                // are combined into one task compounded of sub-tasks and this compound task is not awaited ('fired and forget').
                await initialLoadTask.ContinueWith(async task =>
                {
                    // The version check runs only after the disk load, so callers get local logos
                    // first and network data later.
                    var latestVersion = await GetLatestVersionAsync();

                    // A newer server version triggers a full re-download, which also covers
                    // anything missing. Only otherwise are the missing logos fetched on their own.
                    if(latestVersion.HasValue && latestVersion.Value > GetCurrentVersion())
                        await DownloadAllFreshLogosAsync(latestVersion.Value);
                    else
                    {
                        // The missing set comes from the disk load above; an empty dictionary
                        // means every requested logo was found locally.
                        var missingLogosByType = task?.Result;
                        if(missingLogosByType?.Count > 0)
                            await DownloadMissingLogosAsync(missingLogosByType);
                    }
                }).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // Catches only failures raised before the continuation is started; errors inside
                // the download paths are logged by those methods.
                LoggerClass.Instance.Error(LogSource.AssetLogosClient, $"{ClientName} failed to load logos: {ex}");
            }
        }

        /// <summary>
        /// Unlike initialization, this only reacts to a newer version and does not try to fill
        /// individual missing logos.
        /// </summary>
        public override async Task CheckVersionAndUpdateLogosAsync()
        {
            await Task.Run(async () =>
            {
                var latestVersion = await GetLatestVersionAsync();

                if (latestVersion.HasValue && latestVersion.Value > GetCurrentVersion())
                    await DownloadAllFreshLogosAsync(latestVersion.Value);

            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Server and mapped types are both lowercased by the AssetType constructor, so keys built
        /// here match regardless of the server's casing.
        /// </summary>
        private static AssetType CreateAssetType(string serverType) => new AssetType(serverType, serverType.GetMappedCurrencyType(false));

        /// <summary>
        /// Lazily yields one fallback name per type and then the common one; the caller
        /// materializes it into a HashSet at once.
        /// </summary>
        private IEnumerable<string> GetDefaultLogos(IEnumerable<AssetType> mappedTypes)
        {
            foreach (var type in mappedTypes)
                yield return GetLogoNameByType(type);

            // Default logo for 'unknown' currency type
            yield return DefaultLogoKey;
        }

        /// <summary>
        /// Uses the mapped type, so all server types sharing a mapped type share one fallback file.
        /// </summary>
        private string GetLogoNameByType(AssetType assetType) => DefaultLogoPrefix + assetType.MappedType;

        /// <summary>
        /// Returns null until something from the "default" folder has been loaded.
        /// </summary>
        private Dictionary<string, BitmapSource> GetDefaultLogosUnsafe() => _logosByType.GetOrDefault(DefaultLogoKey);

        /// <summary>
        /// Null when either the default folder or its "default" logo is absent; consumers must
        /// tolerate a null default logo.
        /// </summary>
        private BitmapSource GetDefaultLogoUnsafe() => _logosByType.GetOrDefault(DefaultLogoKey)?.GetOrDefault(DefaultLogoKey);

        /// <remarks>
        /// Unsafe - must be modified with synchronization (locked).
        /// </remarks>
        private Dictionary<string, BitmapSource> GetCopyOfLogosByMappedAssetTypeUnsafe()
        {
            // Builds a new dictionary, so event handlers get a snapshot that later reloads do not
            // change.
            var result = new Dictionary<string, BitmapSource>();

            var defaultTypeLogos = GetDefaultLogosUnsafe();
            if (defaultTypeLogos != null)
            {
                // Keyed by mapped type: if two server types map to the same type, they look up the
                // same fallback name and produce the same entry.
                foreach (var assetType in _assetsByType.Keys)
                {
                    var logo = defaultTypeLogos.GetOrDefault(GetLogoNameByType(assetType));
                    if(logo != null)
                        result[assetType.MappedType] = logo;
                }
            }

            return result;
        }

        private void OnLogosUpdated()
        {
            try
            {
                // Snapshots are taken under the lock, but the event fires after it is released, so
                // a handler cannot deadlock by calling back into this client.
                Dictionary<string, BitmapSource> logos, logosByMappedAssetType;
                BitmapSource defaultLogo;
                lock (_sync)
                {
                    logos = GetCopyOfLogosCollectionUnsafe();
                    logosByMappedAssetType = GetCopyOfLogosByMappedAssetTypeUnsafe();
                    defaultLogo = GetDefaultLogoUnsafe();
                }

                LogosUpdated?.Invoke(logos, logosByMappedAssetType, defaultLogo);
            }
            catch (Exception ex)
            {
                // Errors from handlers are logged at Debug level and not rethrown, so a failing
                // subscriber does not abort a load or download.
                LoggerClass.Instance.Debug(LogSource.AssetLogosClient, $"{ClientName}. Error during logos update: {ex}");
            }
        }

        /// <remarks>
        /// Unsafe - must be modified with synchronization (locked).
        /// </remarks>
        private void UpdateCollectionFromLoadedLogosUnsafe()
        {
            // The flat collection is rebuilt from scratch each time, so symbols that are no longer
            // requested drop out.
            _logos.Clear();

            var defaultLogos = GetDefaultLogosUnsafe();
            var defaultLogo = GetDefaultLogoUnsafe();

            // Find logos for each symbol (all cases):
            // (1) First - by symbol's base/quote type.
            // (2) If not found and mapping is applicable - by symbol's mapped base/quote type.
            // (3) If still not found - use default logo if it's loaded.
            foreach (var typeAndSymbols in _assetsByType)
            {
                var type = typeAndSymbols.Key;
                var symbols = typeAndSymbols.Value;

                var logosByServerType = _logosByType.GetOrDefault(type.ServerType);
                // A null here means no second lookup; for types whose mapped type equals the
                // server type, the server folder is the only source.
                var logosByMappedType = type.IsMappedTypeDifferent ? _logosByType.GetOrDefault(type.MappedType) : null;

                // Check the default logo for the mapped type first, then the common default logo.
                var defaultLogoByMappedType = defaultLogos?.GetOrDefault(GetLogoNameByType(type));
                if (defaultLogoByMappedType == null)
                    defaultLogoByMappedType = defaultLogo;

                // The flat collection is keyed only by symbol. A symbol listed under several types
                // ends with the value from whichever type is enumerated last.
                foreach (var symbol in symbols)
                {
                    if (logosByServerType != null && logosByServerType.TryGetValue(symbol, out var symbolLogo))
                        _logos[symbol] = symbolLogo;
                    else if (logosByMappedType != null && logosByMappedType.TryGetValue(symbol, out symbolLogo))
                        _logos[symbol] = symbolLogo;
                    else if (defaultLogoByMappedType != null) _logos[symbol] = defaultLogoByMappedType;
                }
            }
        }

        /// <summary>
        /// The mapped folder is created only when it differs, so a type never creates the same
        /// folder twice.
        /// </summary>
        private void EnsureSubfoldersExists(AssetType assetType)
        {
            EnsureSubfolderExists(assetType.ServerType);

            if (assetType.IsMappedTypeDifferent)
                EnsureSubfolderExists(assetType.MappedType);
        }

        /// <summary>
        /// Failures are logged and swallowed; the download into that folder will then fail on its
        /// own and be reported as a non-success result.
        /// </summary>
        private void EnsureSubfolderExists(string subfolderName)
        {
            try
            {
                var path = Path.Combine(LocalFolerPath, subfolderName);
                if(!Directory.Exists(path))
                    Directory.CreateDirectory(path);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.AssetLogosClient, $"{ClientName}. Error creating subfolder '{subfolderName}': {ex}");
            }
        }

        /// <summary>
        /// Called after temp files are moved, so only folders left without any logo files are
        /// removed.
        /// </summary>
        private void RemoveSubfoldersIfEmpty(AssetType assetType)
        {
            RemoveSubfolderIfEmpty(assetType.ServerType);

            if (assetType.IsMappedTypeDifferent)
                RemoveSubfolderIfEmpty(assetType.MappedType);
        }

        private void RemoveSubfolderIfEmpty(string subfolderName)
        {
            try
            {
                var path = Path.Combine(LocalFolerPath, subfolderName);
                // The file check is recursive, so a folder is kept if any nested file exists; any
                // exception is logged and the folder is left in place.
                if(Directory.Exists(path) && !Directory.EnumerateFiles(path, "*", SearchOption.AllDirectories).Any())
                    Directory.Delete(path);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.AssetLogosClient, $"{ClientName}. Error removing subfolder '{subfolderName}': {ex}");
            }
        }

        /// <summary>
        /// Outcome of one download attempt, carrying enough context to retry a not-found logo from
        /// the mapped folder and to record successes in the config.
        /// </summary>
        private class DownloadAssetLogoResult
        {
            public bool IsSuccess { get; }
            public HttpStatusCode StatusCode { get; }
            public string TempPath { get; }
            
            public AssetType AssetType { get; }
            public MissingLogo Logo { get; }

            public bool IsDownloadFromMappedFolder { get; }

            public DownloadAssetLogoResult(
                HttpStatusCode statusCode,
                string tempPath,
                AssetType assetType,
                MissingLogo logo,
                bool isDownloadFromMappedFolder)
            {
                IsSuccess = IsSuccessStatusCode(statusCode);
                StatusCode = statusCode;
                TempPath = tempPath;
                AssetType = assetType;
                Logo = logo;
                IsDownloadFromMappedFolder = isDownloadFromMappedFolder;
            }

            /// <summary>
            /// Treats only 200 to 299 as success, so a 404 or the synthetic 500 from a thrown
            /// exception both count as failures.
            /// </summary>
            private static bool IsSuccessStatusCode(HttpStatusCode statusCode) => (int)statusCode >= 200 && (int)statusCode <= 299;
        }

        /// <summary>
        /// Downloads one logo into a temp file next to its final location; the caller later moves
        /// or discards it under the lock.
        /// </summary>
        private async Task<DownloadAssetLogoResult> DownloadLogoAsync(
            AssetType assetType,
            MissingLogo missingLogo,
            bool isDownloadFromMappedFolder,
            int latestVersion)
        {
            // Choose remote folder
            var remoteFolder = isDownloadFromMappedFolder ? assetType.MappedType : assetType.ServerType;
            // Prepare local file path
            var logoName = missingLogo.Name;
            var logoFileName = GetLogoFileNameWithExtension(logoName);
            var remoteAddress = UrlExtensions.CombineUrl(new[] { RelativeAddress, remoteFolder, logoFileName });
            // The temp suffix keeps partial downloads away from the real file name, which
            // LoadExistingLogos requires to exist.
            var tempFilePath = GetLogoLocalPath(remoteFolder, logoName) + TempExtension;

            try
            {
                var statusCode = await DownloadFileAsync(remoteAddress, tempFilePath, latestVersion).ConfigureAwait(false);

                return new DownloadAssetLogoResult(statusCode, tempFilePath, assetType, missingLogo, isDownloadFromMappedFolder);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.AssetLogosClient, ex.ToString());
            }

            // A thrown exception is reported as InternalServerError. That is not a not-found
            // status, so such logos are not retried from the mapped folder.
            return new DownloadAssetLogoResult(HttpStatusCode.InternalServerError, tempFilePath, assetType, missingLogo, isDownloadFromMappedFolder);
        }

        /// <summary>
        /// Constructs collections of existing logos (default + actual).
        /// Updates _collection with the actual logos. Overwrites previous logos if any.
        /// Returns missing logos.
        /// </summary>
        private void LoadExistingLogos(
            bool clearPreviouslyLoadedLogos,
            out Dictionary<AssetType, List<MissingLogo>> missingLogosByType)
        {
            // Stores symbols that don't have own logos - to download them from a server
            missingLogosByType = new Dictionary<AssetType, List<MissingLogo>>();

            // The whole scan runs under the lock because it mutates _logosByType and finally
            // _logos, both shared with the download paths.
            lock (_sync)
            {
                // With false (the missing-logo path), existing bitmaps are kept and only new files
                // are added.
                if (clearPreviouslyLoadedLogos)
                    _logosByType.Clear();

                // Keys - logos folders (server currency types). Values - names of locally stored logos.
                var logosNamesByServerType = Config.Instance.AssetLogosConfig.GetAssetsByType();

                foreach (var typeAndSymbols in _assetsByType)
                {
                    var type = typeAndSymbols.Key;
                    var symbols = typeAndSymbols.Value;

                    // Ensures a per-folder dictionary exists even if nothing is loaded, so the
                    // lookups below never hit a missing key.
                    if(!_logosByType.TryGetValue(type.ServerType, out var logosByServerType))
                    {
                        logosByServerType = new Dictionary<string, BitmapSource>(StringComparer.InvariantCultureIgnoreCase);
                        _logosByType[type.ServerType] = logosByServerType;
                    }

                    Dictionary<string, BitmapSource> logosByMappedType = null;
                    // When the mapped type equals the server type, the condition short-circuits
                    // and logosByMappedType stays null, which disables every mapped step below.
                    if (type.IsMappedTypeDifferent && !_logosByType.TryGetValue(type.MappedType, out logosByMappedType))
                    {
                        logosByMappedType = new Dictionary<string, BitmapSource>(StringComparer.InvariantCultureIgnoreCase);
                        _logosByType[type.MappedType] = logosByMappedType;
                    }

                    foreach (var symbol in symbols)
                    {
                        // If logo is already loaded - skip it.
                        if (logosByServerType.ContainsKey(symbol))
                            continue;

                        var isMappedLogoExist = false;
                        var isLogoExist = false;

                        var logoNamesByServerType = logosNamesByServerType.GetOrDefault(type.ServerType);
                        // A file is loaded only if the config lists it and it is also present on
                        // disk; either alone is not enough.
                        if (logoNamesByServerType?.Contains(symbol) ?? false)
                        {
                            var logoPath = GetLogoLocalPath(type.ServerType, symbol);
                            if(File.Exists(logoPath))
                            {
                                var bitmapImage = BitmapExtension.LoadBitmap(logoPath);
                                logosByServerType.Add(symbol, bitmapImage);
                                isLogoExist = true;
                            }
                        }

                        if(logosByMappedType != null)
                        {
                            if(!logosByMappedType.ContainsKey(symbol))
                            {
                                var logoNamesByMappedType = logosNamesByServerType.GetOrDefault(type.MappedType);
                                if (logoNamesByMappedType?.Contains(symbol) ?? false)
                                {
                                    var mappedLogoPath = GetLogoLocalPath(type.MappedType, symbol);
                                    if (File.Exists(mappedLogoPath))
                                    {
                                        var mappedBitmapImage = BitmapExtension.LoadBitmap(mappedLogoPath);
                                        logosByMappedType.Add(symbol, mappedBitmapImage);
                                        isMappedLogoExist = true;
                                    }
                                }
                            }
                            else
                            {
                                // A mapped logo loaded earlier counts as present, which stops the
                                // download step from fetching it again from the mapped folder.
                                isMappedLogoExist = true;
                            }
                        }

                        // Missing status depends only on the server-folder logo. A symbol that has
                        // only a mapped logo is still queued, with the mapped flag set.
                        if (!isLogoExist)
                        {
                            if (!missingLogosByType.TryGetValue(type, out var missingLogos))
                            {
                                missingLogos = new List<MissingLogo>();
                                missingLogosByType[type] = missingLogos;
                            }

                            missingLogos.Add(new MissingLogo(symbol, isMappedLogoExist));
                        }
                    }
                }

                // Rebuilt inside the same lock, so readers never see _logosByType updated while
                // _logos is stale.
                UpdateCollectionFromLoadedLogosUnsafe();
            }
        }

        /// <summary>
        /// Re-downloads every logo named in the config plus every currently requested symbol, then
        /// records latestVersion as the local version.
        /// </summary>
        private async Task DownloadAllFreshLogosAsync(int latestVersion)
        {
            try
            {
                var assetsByType = Config.Instance.AssetLogosConfig.GetAssetsByType()
                    .SafeToDictionary(pair => CreateAssetType(pair.Key), pair => pair.Value);

                Dictionary<AssetType, List<MissingLogo>> allLogosByType;

                lock (_sync)
                {
                    // Merges the requested symbols into the config's sets so that logos requested
                    // but never fetched before are included in the refresh.
                    foreach (var typeAndSymbols in _assetsByType)
                    {
                        if (!assetsByType.TryGetValue(typeAndSymbols.Key, out var symbols))
                        {
                            symbols = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
                            assetsByType[typeAndSymbols.Key] = symbols;
                        }
                        symbols.UnionWith(typeAndSymbols.Value);
                    }
                }

                // Every entry is marked as having no mapped logo, so not-found logos can fall back
                // to their mapped folder again.
                allLogosByType = assetsByType.ToDictionary(kv => kv.Key, kv2 => kv2.Value.Select(n => new MissingLogo(n, false)).ToList());

                await DownloadLogosAsync(allLogosByType, true, latestVersion);

                // Clearing drops bitmaps of the previous version before the new files are loaded.
                LoadExistingLogos(true, out var _);
                OnLogosUpdated();
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Error(LogSource.AssetLogosClient, $"{ClientName} failed to update logos: {ex}");
            }
        }

        /// <summary>
        /// Uses the current version for the request and leaves the version file unchanged, so it
        /// only fills gaps.
        /// </summary>
        private async Task DownloadMissingLogosAsync(Dictionary<AssetType, List<MissingLogo>> missingLogosByType)
        {
            try
            {
                if (missingLogosByType == null || missingLogosByType.Count == 0)
                    return;

                await DownloadLogosAsync(missingLogosByType, false, GetCurrentVersion());

                // Passing false keeps the bitmaps already shown; only newly downloaded files are
                // added.
                LoadExistingLogos(false, out var _);
                OnLogosUpdated();
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Error(LogSource.AssetLogosClient, $"{ClientName} failed to get missing logos: {ex}");
            }
        }

        /// <summary>
        /// updateCurrentVersion is true only on the full refresh path; latestVersion is passed to
        /// every file request.
        /// </summary>
        private async Task DownloadLogosAsync(
            Dictionary<AssetType, List<MissingLogo>> logosByType,
            bool updateCurrentVersion,
            int latestVersion)
        {
            if (logosByType == null || logosByType.Count == 0)
            {
                return;
            }

            // Keys - logos folders (server currency types). Values - names of logos received from the server.
            var logosNamesByServerType = new Dictionary<string, HashSet<string>>();

            foreach (var typeAndLogos in logosByType)
            {
                var containsServerType = true;
                if (!logosNamesByServerType.TryGetValue(typeAndLogos.Key.ServerType, out var logosNames))
                {
                    logosNames = new HashSet<string>(typeAndLogos.Value.Select(l => l.Name).ToList(), StringComparer.InvariantCultureIgnoreCase);
                    logosNamesByServerType[typeAndLogos.Key.ServerType] = logosNames;
                    containsServerType = false;
                }

                if (containsServerType)
                    logosNames.UnionWith(typeAndLogos.Value.Select(l => l.Name));
            }

            foreach(var serverType in logosByType.Keys)
                EnsureSubfolderExists(serverType.ServerType);

            // Define loop independent of rebinding of logosByType values
            var logos = logosByType
                .SelectMany(pair => pair.Value.Select(logo => new Tuple<AssetType, MissingLogo>(pair.Key, logo)))
                .ToList();

            // Download of all logos was launched with parallelization
            var downloadResults = await logos.ForEachAsync(
                pair => DownloadLogoAsync(pair.Item1, pair.Item2, false, latestVersion),
                Math.Max(2, Environment.ProcessorCount - 1))
                .ConfigureAwait(false);

            #region Temporary logic: search for correct logos by mapped types and download from additional server folders

            var tempFiles = downloadResults.Select(r => r.TempPath).ToList();

            // Only successful first-pass downloads are grouped by server folder for the config
            // update.
            var assetsToSave = downloadResults
                .Where(r => r != null && r.IsSuccess)
                .GroupBy(r => r.AssetType.ServerType)
                .ToDictionary(g => g.Key, g => g.Select(r => r.Logo.Name).ToList().AsEnumerable());

            Dictionary<string, IEnumerable<string>> mappedAssetsToSave;

            // If folder wasn't found for a specified logo then try to find appropriate folder
            // by mapping and get the logo from there.
            var logosByMappedType = downloadResults.Where(result =>
                {
                    // A fallback is tried only for a not-found result on a type with a distinct
                    // mapped type and no mapped logo on disk, and only when that name was not
                    // already requested directly in the mapped folder.
                    if (result != null && IsNotFoundStatus(result.StatusCode) &&
                        result.AssetType.IsMappedTypeDifferent && !result.Logo.IsMappedLogoExist)
                    {
                        var containsMappedType = logosNamesByServerType.GetOrDefault(result.AssetType.MappedType)?
                            .Contains(result.Logo.Name) ?? false;

                        return !containsMappedType;
                    }

                    return false;
                })
                .GroupBy(r => r.AssetType.MappedType)
                .ToDictionary(g => g.Key, g => g.Select(r => Tuple.Create(r.AssetType, r.Logo)).DistinctBy(t => t.Item2.Name).ToList());

            if (logosByMappedType.Count > 0)
            {
                foreach (var mappedType in logosByMappedType.Keys)
                    EnsureSubfolderExists(mappedType);

                var mappedTypeLogos = logosByMappedType
                    .SelectMany(pair => pair.Value)
                    .ToList();

                var mappedTypeDownloadResults = await mappedTypeLogos.ForEachAsync(
                    pair => DownloadLogoAsync(pair.Item1, pair.Item2, true, latestVersion),
                    Math.Max(2, Environment.ProcessorCount - 1))
                    .ConfigureAwait(false);

                tempFiles.AddRange(mappedTypeDownloadResults.Select(r => r.TempPath));

                // Successful fallbacks are recorded under the mapped folder, where they were
                // saved.
                mappedAssetsToSave = mappedTypeDownloadResults.Where(r => r != null && r.IsSuccess)
                    .GroupBy(r => r.AssetType.MappedType)
                    .ToDictionary(g => g.Key, g => g.Select(r => r.Logo.Name).ToList().AsEnumerable());
            }
            else
            {
                mappedAssetsToSave = new Dictionary<string, IEnumerable<string>>();
            }
            #endregion Temporary logic

            lock (_sync)
            {
                // Temp files are moved and the config updated in the same locked section, so a
                // concurrent LoadExistingLogos never sees config names without files.
                MoveTempFiles(tempFiles);

                // Clear empty folders
                logosByType.Keys.ForEach(type => RemoveSubfoldersIfEmpty(type));

                var modified = Config.Instance.AssetLogosConfig.UpdateAssets(assetsToSave);
                var mappedModified = Config.Instance.AssetLogosConfig.UpdateAssets(mappedAssetsToSave);

                // Both UpdateAssets calls have already run; the config is saved once if either
                // changed it.
                if (modified | mappedModified)
                    Config.Instance.SaveAssetsLogosConfig();

                if (updateCurrentVersion)
                {
                    try
                    {
                        // The version file is written before _currentVersion is set; if writing
                        // fails, the in-memory version keeps its old value and the error is
                        // logged.
                        File.WriteAllText(LocalVersionFilePath, latestVersion.ToString());
                        _currentVersion = latestVersion;
                    }
                    catch (Exception ex)
                    {
                        LoggerClass.Instance.Error(LogSource.AssetLogosClient, $"{ClientName} failed to set current version {ex}");
                    }
                }
            }
        }

        /// <summary>
        /// Pairs the server type with its mapped type. Both are lowercased, so equality and hashing
        /// ignore the server's casing. Used as a dictionary key throughout.
        /// </summary>
        private struct AssetType : IEquatable<AssetType>
        {
            public string ServerType { get;  }
            public string MappedType { get; }

            /// <summary>
            /// Ordinal comparison of the lowercased values; for example "x" mapped to "x" is not
            /// different, so no mapped folder is used.
            /// </summary>
            public bool IsMappedTypeDifferent => ServerType != MappedType;

            public AssetType(string serverType, string mappedType)
            {
                // Null becomes an empty string, so properties of a constructed value are never
                // null; only default(AssetType) has nulls, which the hash code tolerates.
                ServerType = serverType?.ToLowerInvariant() ?? string.Empty;
                MappedType = mappedType?.ToLowerInvariant() ?? string.Empty;
            }

            public bool Equals(AssetType other)
            {
                return string.Equals(ServerType, other.ServerType) && string.Equals(MappedType, other.MappedType);
            }

            public override bool Equals(object obj)
            {
                if (obj?.GetType() != GetType()) return false;
                return Equals((AssetType)obj);
            }

            public override int GetHashCode()
            {
                unchecked
                {
                    // Combines the two hashes with the usual multiply-by-397 and XOR; unchecked
                    // lets the multiplication wrap instead of throwing on overflow.
                    return ((ServerType != null ? ServerType.GetHashCode() : 0) * 397) ^ (MappedType != null ? MappedType.GetHashCode() : 0);
                }
            }
        }

        /// <summary>
        /// A logo still needed from the server folder, and whether a copy already exists in the
        /// mapped folder, which rules out the mapped fallback.
        /// </summary>
        private struct MissingLogo
        {
            public string Name { get;  }
            public bool IsMappedLogoExist { get;  }

            public MissingLogo(string name, bool isMappedLogoExist)
            {
                Name = name;
                IsMappedLogoExist = isMappedLogoExist;
            }
        }

        /// <summary>
        /// Receives the per-symbol snapshot, the per-mapped-type fallback logos and the common
        /// default logo, which may be null.
        /// </summary>
        public delegate void LogosUpdatedEventHandler(
            Dictionary<string, BitmapSource> logos,
            Dictionary<string, BitmapSource> logosByMappedAssetType,
            BitmapSource defaultLogo);
    }
}
