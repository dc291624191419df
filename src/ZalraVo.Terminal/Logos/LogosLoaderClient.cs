/*
 * Keeps an in-memory dictionary of named bitmaps matched to PNG files in a local folder and to a
 * versioned remote folder. LoadLogosAsync first loads whatever is already on disk and raises
 * LogosUpdated. It then fetches the remote version: a newer one leads to a full re-download, and
 * otherwise only the missing files are downloaded. CheckVersionAndUpdateLogosAsync runs the full
 * refresh for names already in memory. Downloads go to temp files that are moved into place under
 * _sync, the lock that guards _logos, and subscribers always get a copy of the dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Misc.Extensions;

namespace ZalraVo.Terminal.Logos
{
    internal class LogosLoaderClient : LogosLoaderClientBase
    {
        public delegate void LogosUpdatedEventHandler(Dictionary<string, BitmapSource> logos);
        /// <summary>
        /// Carries only the name-to-bitmap map.
        /// </summary>
        public event LogosUpdatedEventHandler LogosUpdated;

        public LogosLoaderClient(string clientName, HttpClient httpClient, string baseAddress, string relativeAddress, string versionFileName, string localFolerPath, string localVersionFilePath) : base(clientName,
            httpClient, baseAddress, relativeAddress,
            versionFileName, localFolerPath, localVersionFilePath)
        {
        }

        /// <summary>
        /// The disk pass runs first so subscribers get logos before any network request ends.
        /// </summary>
        public async Task LoadLogosAsync(IEnumerable<string> names)
        {
            // Runs on the thread pool; its result is the list of names that are neither in memory
            // nor on disk.
            var updateExistingLogosTask = Task.Run(() =>
            {
                List<string> missingLocalLogos;
                LoadExistingLogos(names, out missingLocalLogos);
                OnLogosUpdated();
                return missingLocalLogos;
            });

            // Runs after the disk pass, whether it succeeded or not.
            await updateExistingLogosTask.ContinueWith(async task =>
                {
                    var latestVersion = await GetLatestVersionAsync();
                    // When no version comes back (HasValue false), the code falls through to the
                    // missing-only path at the current version.
                    if (latestVersion.HasValue && latestVersion.Value > GetCurrentVersion())
                    {
                        // Download all.
                        await DownloadAllFreshLogosAsync(latestVersion.Value, names.ToList());
                        // The full download already covers the missing names, so the missing-only
                        // step is skipped.
                        return;
                    }

                    // Reading Result rethrows the disk pass's exception if that pass faulted.
                    var missingLocalLogos = task?.Result;
                    if ((missingLocalLogos != null) && (missingLocalLogos.Count > 0))
                    {
                        // Download only missing.
                        await DownloadMissingLogosAsync(missingLocalLogos);
                    }
                }).ConfigureAwait(false);
        }

        /// <summary>
        /// Refreshes only names already held in memory, plus any logo files already on disk, which
        /// DownloadAllFreshLogosAsync adds.
        /// </summary>
        public override async Task CheckVersionAndUpdateLogosAsync()
        {
            await Task.Run(async () =>
            {
                var latestVersion = await GetLatestVersionAsync();
                if (latestVersion.HasValue && latestVersion.Value > GetCurrentVersion())
                {
                    var namesToBeLoaded = new List<string>();
                    lock (_sync)
                    {
                        // The keys are copied under the lock, so the download loop walks a fixed
                        // list while other threads change _logos.
                        namesToBeLoaded = _logos.Keys.ToList();
                    }
                    await DownloadAllFreshLogosAsync(latestVersion.Value, namesToBeLoaded.ToList());
                }
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// The copy is taken under the lock and the event fires after the lock is released, so
        /// handlers never run while _sync is held and get a snapshot they can keep.
        /// </summary>
        private void OnLogosUpdated()
        {
            try
            {
                Dictionary<string, BitmapSource> logos;
                lock (_sync) logos = GetCopyOfLogosCollectionUnsafe();
                LogosUpdated?.Invoke(logos);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.UI, $"{ClientName}. Error during logos update: {ex}");
            }
        }

        /// <summary>
        /// A failure on one logo is logged and swallowed, so the other parallel downloads go on and
        /// that temp file is just absent.
        /// </summary>
        private async Task DownloadLogoAsync(string name, string tempFilePath, int latestVersion)
        {
            try
            {
                var relativeFilePath = GetLogoFileNameWithExtension(name);
                var url = UrlExtensions.CombineUrl(RelativeAddress, relativeFilePath);

                await DownloadFileAsync(url, tempFilePath, latestVersion)
                    .ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.UI, ex.ToString());
            }
        }

        private IEnumerable<string> GetDownloadedLogosNames(string directoryPath)
        {
            var downloadedLogoNames = new HashSet<string>();
            try
            {
                var di = new DirectoryInfo(directoryPath);
                var localLogosFiles = di.GetFiles("*.png");
                foreach (var file in localLogosFiles)
                {
                    if (!string.IsNullOrEmpty(file?.Name))
                    {
                        var withoutExt = Path.GetFileNameWithoutExtension(file.Name);
                        var idxOfSeparator = withoutExt.IndexOf('@');
                        // The index must be above 0, so a name starting with '@', such as "@x", is
                        // kept whole.
                        var withoutPostfix = idxOfSeparator > 0
                            ? withoutExt.Substring(0, idxOfSeparator)
                            : withoutExt;
                        var logoName = withoutPostfix.ToLowerInvariant();
                        if (!downloadedLogoNames.Contains(logoName))
                        {
                            downloadedLogoNames.Add(logoName);
                        }
                    }
                }
            }
            catch
            {
            }

            return downloadedLogoNames;
        }

        /// <summary>
        /// Names already in memory are skipped. A name that appears twice and has no file is added
        /// to missingLogos twice.
        /// </summary>
        private void LoadExistingLogos(IEnumerable<string> names, out List<string> missingLogos)
        {
            missingLogos = new List<string>();
            lock (_sync)
            {
                foreach (var name in names)
                {
                    // If new logo is not added yet
                    if (!_logos.ContainsKey(name))
                    {
                        // See if it is actually present on the disk.
                        var localFilePath = GetLogoLocalPath(name);
                        if (File.Exists(localFilePath))
                        {
                            var logo = BitmapExtension.LoadBitmap(localFilePath);
                            _logos.Add(name, logo);
                        }
                        else
                        {
                            missingLogos.Add(name);
                        }
                    }
                }
            }
        }

        private async Task DownloadAllFreshLogosAsync(int latestVersion, List<string> namesToBeLoaded)
        {
            try
            {
                // Lower-cases the requested names and merges them with the names on disk, with no
                // duplicates: ["BTC","eth"] plus disk {"eth","xrp"} gives ["btc","eth","xrp"].
                var jointNames = namesToBeLoaded
                    .ConvertAll(c => c.ToLowerInvariant())
                    .Union(GetDownloadedLogosNames(LocalFolerPath)).ToList();

                // ForEachAsync gets ProcessorCount − 1 as its second argument, but never less than
                // 2: 8 cores give 7, and 1 or 2 cores give 2.
                await jointNames.ForEachAsync(name =>
                {
                    var tempFilePath = GetLogoLocalPath(name) + TempExtension;
                    return DownloadLogoAsync(name, tempFilePath, latestVersion);
                }, Math.Max(2, Environment.ProcessorCount - 1))
                .ConfigureAwait(false);

                var tempFilePaths = jointNames.Select(name => GetLogoLocalPath(name) + TempExtension).ToList();

                // Swapping files and rebuilding the cache under one lock means readers never see a
                // mix of old and new versions.
                lock (_sync)
                {
                    MoveTempFiles(tempFilePaths);
                    // Only namesToBeLoaded go back into memory; names found only on disk are
                    // refreshed on disk but not cached.
                    _logos.Clear();
                    foreach (var name in namesToBeLoaded)
                    {
                        if (!_logos.ContainsKey(name))
                        {
                            var localFilePath = GetLogoLocalPath(name);
                            if (File.Exists(localFilePath))
                            {
                                var logo = BitmapExtension.LoadBitmap(localFilePath);
                                _logos.Add(name, logo);
                            }
                        }
                    }

                    try
                    {
                        // If the version file can't be written, _currentVersion keeps the old
                        // value, so a later check sees the remote as newer again.
                        File.WriteAllText(LocalVersionFilePath, latestVersion.ToString());
                        _currentVersion = latestVersion;
                    }
                    catch(Exception ex)
                    {
                        LoggerClass.Instance.Debug(LogSource.UI, ex.ToString());
                    }
                }

                OnLogosUpdated();
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.UI, $"{ClientName} failed to update logos: {ex}");
            }
        }

        /// <summary>
        /// Downloads at the current version rather than a newer one, because this path runs only
        /// when the remote is not newer.
        /// </summary>
        private async Task DownloadMissingLogosAsync(List<string> missingLogos)
        {
            try
            {
                if ((missingLogos == null) || (missingLogos.Count == 0))
                {
                    return;
                }

                var currentVersion = GetCurrentVersion();
                await missingLogos.ForEachAsync(name =>
                {
                    var tempFilePath = GetLogoLocalPath(name) + TempExtension;
                    return DownloadLogoAsync(name, tempFilePath, currentVersion);
                }, Math.Max(2, Environment.ProcessorCount - 1))
                .ConfigureAwait(false);

                var tempFilePaths = missingLogos.Select(name => GetLogoLocalPath(name) + TempExtension).ToList();

                lock (_sync)
                {
                    MoveTempFiles(tempFilePaths);
                    foreach (var name in missingLogos)
                    {
                        var currencyIconPath = GetLogoLocalPath(name);
                        if (File.Exists(currencyIconPath))
                        {
                            // Uses the indexer rather than Add, so an entry added by another path
                            // in the meantime is overwritten instead of throwing.
                            _logos[name] = BitmapExtension.LoadBitmap(currencyIconPath);
                        }
                    }
                }

                OnLogosUpdated();
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.UI, $"{ClientName} failed to get missing logos: {ex}");
            }
        }
    }
}
