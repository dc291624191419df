/*
 * Keeps a local folder of PNG logos in step with a versioned remote location, as shared plumbing
 * for concrete loader clients. The constructor reads the local version number once, and subclasses
 * compare it (through GetCurrentVersion) with the remote number from GetLatestVersionAsync. Files
 * are fetched with DownloadFileAsync and then renamed by MoveTempFiles, which cuts the temp suffix
 * off each path. _sync guards both _currentVersion and the _logos cache that subclasses fill and
 * read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Cache;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Media.Imaging;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Misc.Extensions;

namespace ZalraVo.Terminal.Logos
{
    [SuppressMessage("Minor Code Smell", "S1066:Collapsible \"if\" statements should be merged", Justification = "Target framework is netcoreapp3.0. Ability to merge ifs was added in C# 9.")]
    internal abstract class LogosLoaderClientBase
    {
        /// <summary>
        /// MoveTempFiles cuts this many characters off the end of each path without checking that
        /// the path really ends with it.
        /// </summary>
        protected const string TempExtension = ".temp";
        protected const string LogosTypeExtension = ".png";
        protected const char LogosNameSeparator = '@';
        /// <summary>
        /// Single lock shared with subclasses for _currentVersion and _logos; the Unsafe copy
        /// method relies on callers already holding it.
        /// </summary>
        protected readonly object _sync = new object();
        /// <summary>
        /// -1 means no usable local version, so any real remote version compares as newer.
        /// </summary>
        protected int _currentVersion;

        private const int MoveFileMaxRetryCount = 5;
        private const int MoveFileTimoutMs = 200;
        private const int DownloadFileMaxRetryCount = 5;
        private const int DownloadFileTimoutMs = 500;

        /// <summary>
        /// Keys are case-insensitive, so "ABC" and "abc" hit the same entry, which matches the
        /// lowercased file names from GetLogoFileNameWithExtension.
        /// </summary>
        protected readonly Dictionary<string, BitmapSource> _logos = new Dictionary<string, BitmapSource>(StringComparer.InvariantCultureIgnoreCase);

        public LogosLoaderClientBase(string clientName, HttpClient httpClient, string baseAddress, string relativeAddress, string versionFileName, string localFolerPath, string localVersionFilePath)
        {
            ClientName = clientName;
            HttpClient = httpClient;
            BaseAddress = baseAddress;
            RelativeAddress = relativeAddress;
            VersionFileName = versionFileName;
            LocalFolerPath = localFolerPath;
            LocalVersionFilePath = localVersionFilePath;

            // Runs after every property above is assigned, because it reads LocalVersionFilePath;
            // the base constructor finishes before a subclass constructor body runs.
            InitVersion();
        }

        public string ClientName { get; }
        protected HttpClient HttpClient { get; }
        protected string BaseAddress { get; }
        protected string RelativeAddress { get; }
        protected string VersionFileName { get; }
        protected string LocalFolerPath { get; }
        protected string LocalVersionFilePath { get; }

        public abstract Task CheckVersionAndUpdateLogosAsync();
        
        private void InitVersion()
        {
            lock (_sync)
            {
                // Reset first so that a missing file, or a read that throws, leaves the -1 marker.
                _currentVersion = -1;

                if (File.Exists(LocalVersionFilePath))
                {
                    try
                    {
                        var text = File.ReadAllText(LocalVersionFilePath);
                        // Returning from inside the lock still releases it.
                        if (int.TryParse(text, out _currentVersion))
                            return;
                    }
                    catch (Exception ex)
                    {
                        LoggerClass.Instance.Debug(LogSource.Terminal, $"{ClientName} failed to get current version of logos from {LocalVersionFilePath}: {ex}");
                    }
                }
            }
        }
        
        /// <summary>
        /// Yields null on any network or read failure, or when the body is not an integer, so
        /// callers must treat null as unknown rather than as zero.
        /// </summary>
        protected async Task<int?> GetLatestVersionAsync()
        {
            HttpWebRequest request = null;

            try
            {
                // The ticks query makes each request URL unique, so intermediate caches cannot
                // serve an old version number; the no-cache policy below covers the local cache.
                var latestVersionUrl = new Uri($"{UrlExtensions.CombineUrl(BaseAddress, RelativeAddress, VersionFileName)}?t={DateTime.UtcNow.Ticks}");

                request = (HttpWebRequest)WebRequest.Create(latestVersionUrl);
                request.CachePolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);

                using (HttpWebResponse response = (HttpWebResponse)await request.GetResponseAsync().ConfigureAwait(false))
                {
                    using (Stream stream = response.GetResponseStream())
                    {
                        using (StreamReader reader = new StreamReader(stream))
                        {
                            var text = await reader.ReadToEndAsync().ConfigureAwait(false);
                            if (int.TryParse(text, out var version))
                                return version;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.Terminal, $"{ClientName} failed to get the latest version of logos: {ex}");
            }
            finally
            {
                // Runs on success too, after the response has been disposed, so the request is
                // always torn down.
                request?.Abort();
            }

            return null;
        }

        /// <summary>
        /// Read under the lock so that a caller on another thread sees the value written by
        /// InitVersion or by a subclass.
        /// </summary>
        protected int GetCurrentVersion()
        {
            lock (_sync)
            {
                return _currentVersion;
            }
        }

        protected Dictionary<string, BitmapSource> GetCopyOfLogosCollection()
        {
            lock (_sync)
            {
                // Copies the dictionary but not the bitmaps, so callers can enumerate without
                // holding the lock while the original changes.
                return new Dictionary<string, BitmapSource>(_logos);
            }
        }

        /// <summary>
        /// No lock is taken; call this only while already holding _sync.
        /// </summary>
        protected Dictionary<string, BitmapSource> GetCopyOfLogosCollectionUnsafe()
        {
            return new Dictionary<string, BitmapSource>(_logos);
        }
        
        /// <summary>
        /// Makes at most five attempts and returns the status of the last one, with exceptions
        /// reported as InternalServerError. For example, with repeated timeouts it waits 500, 1000,
        /// 2000 and 4000 ms, and the fifth failure ends the loop.
        /// </summary>
        protected async Task<HttpStatusCode> DownloadFileAsync(string fileRelativeUrl, string targetFilePath, int latestVersion)
        {
            var counter = 0;
            var isRetry = false;
            HttpStatusCode httpStatusCode;

            do
            {
                isRetry = false;
                counter++;

                // A fresh ticks value on each attempt keeps retries from hitting a cached failure.
                var downloadFileRelativeUrl = HttpUtility.UrlPathEncode($"{fileRelativeUrl}?t={DateTime.UtcNow.Ticks}");

                try
                {
                    using (var response = await HttpClient.GetAsync(downloadFileRelativeUrl).ConfigureAwait(false))
                    {
                        httpStatusCode = response.StatusCode;

                        if (response.IsSuccessStatusCode)
                        {
                            using (var contentStream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                            {
                                // FileMode.Create truncates any partial file left by an earlier
                                // failed attempt.
                                using (var fileStream = new FileStream(targetFilePath, FileMode.Create, FileAccess.Write, FileShare.None))
                                {
                                    await contentStream.CopyToAsync(fileStream).ConfigureAwait(false);
                                }
                            }
                        }
                        else
                        {
                            // 404 and 403 are treated as permanent, so they end the loop at once
                            // with that status.
                            if (!IsNotFoundStatus(httpStatusCode))
                                isRetry = counter < DownloadFileMaxRetryCount;

                            LoggerClass.Instance.Debug(LogSource.Terminal, $"{ClientName} failed to download file from '{response.RequestMessage?.RequestUri}': {response.ReasonPhrase}. Retrying: {isRetry}");
                        }
                    }
                }
                catch (Exception ex)
                {
                    httpStatusCode = HttpStatusCode.InternalServerError;
                    isRetry = counter < DownloadFileMaxRetryCount;

                    LoggerClass.Instance.Debug(LogSource.Terminal, $"{ClientName} failed to download file from '{downloadFileRelativeUrl}': {ex.Message}. Retrying: {isRetry}");
                }

                if (isRetry)
                    await Task.Delay(DownloadFileTimoutMs * (int)Math.Pow(2, counter - 1)).ConfigureAwait(false);

            } while (isRetry);

            return httpStatusCode;
        }

        protected static bool IsNotFoundStatus(HttpStatusCode httpStatusCode)
        {
            // Forbidden is grouped with NotFound, so neither is retried.
            return httpStatusCode == HttpStatusCode.NotFound || httpStatusCode == HttpStatusCode.Forbidden;
        }

        protected string GetLogoLocalPath(string name)
        {
            return Path.Combine(LocalFolerPath, GetLogoFileNameWithExtension(name));
        }

        protected string GetLogoLocalPath(string subfolder, string name)
        {
            return Path.Combine(LocalFolerPath, subfolder, GetLogoFileNameWithExtension(name));
        }

        /// <summary>
        /// Lowercased so that lookups stay consistent with the case-insensitive cache; for example,
        /// "AAPL" becomes "aapl.png".
        /// </summary>
        protected string GetLogoFileNameWithExtension(string name)
        {
            return name.ToLowerInvariant() + LogosTypeExtension;
        }

        protected void MoveTempFiles(IEnumerable<string> sourceFiles)
        {
            if (sourceFiles == null)
                return;

            // Removing duplicates stops two parallel workers from deleting and moving the same
            // file at once.
            var items = sourceFiles.Distinct();

            Parallel.ForEach(items, (sourceFile) =>
            {
                if (sourceFile == null)
                    return;

                // Cuts the suffix by length; for example, "x.png.temp" (10 characters) minus 5
                // gives "x.png".
                var targetFile = sourceFile.Length - TempExtension.Length > 0 ? sourceFile.Substring(0, sourceFile.Length - TempExtension.Length) : sourceFile;
                var counter = 0;
                var isRetry = false;

                do
                {
                    isRetry = false;
                    counter++;

                    try
                    {
                        // The target is deleted first because File.Move without an overwrite flag
                        // throws when the target exists.
                        if (File.Exists(sourceFile) && File.Exists(targetFile))
                            File.Delete(targetFile);

                        // A missing source is skipped silently, so a file that was never
                        // downloaded leaves the existing target in place.
                        if (File.Exists(sourceFile))
                            File.Move(sourceFile, targetFile);
                    }
                    catch (Exception ex)
                    {
                        // Only access and IO errors, such as a file locked by a reader, are
                        // retried: up to five tries with 200 ms sleeps. Thread.Sleep blocks a
                        // Parallel.ForEach worker thread while it waits.
                        if (ex is UnauthorizedAccessException || ex is IOException)
                            isRetry = counter < MoveFileMaxRetryCount;

                        LoggerClass.Instance.Debug(LogSource.Terminal, $"{ClientName}: Fail to move file {sourceFile} to {targetFile}, retring: {isRetry}: {ex}");
                    }

                    if (isRetry)
                        Thread.Sleep(MoveFileTimoutMs);
                }
                while (isRetry);
            });
        }
    }
}
