/*
 * Runs one update download from start to finish. It gets the server's file list, waiting for
 * server-side preparation when the service supports it, and hashes the local application files.
 * Server files whose path, size or check code differ from the local copies are selected. It then
 * reuses or cleans the update folder, writes updateInfo.txt, fetches each packed file through
 * FileDownloader, and extracts and deletes the zip archives. Progress goes out only through
 * events, and _currentFile and _downloadedSize link the downloader's per-part callback to
 * batch-wide totals.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Ionic.Zip;
using log4net;
using ZalraVo.Update.UpdateServiceContract;
using ZalraVo.Update.UpdateServiceContract.Entities;

namespace ZalraVo.Update.UpdateAgent
{
    public class DownloadManager
    {
        private readonly FileManager _fileManager;
        private readonly IUpdateService _service;
        private readonly FileDownloader _downloader;
        /// <summary>
        /// Set by DownloadFiles before each file starts, so part events from the downloader are
        /// reported against the right descriptor.
        /// </summary>
        private FileDescriptor _currentFile;
        /// <summary>
        /// Sum of PackedSize for files already finished in this batch. It is reset to zero when
        /// DownloadFiles starts and added to only after a file completes.
        /// </summary>
        private long _downloadedSize;
        private readonly ILog _logger = LogManager.GetLogger(typeof(DownloadManager));
        /// <summary>
        /// Delay after each status notification and between polls of the server's preparation
        /// status.
        /// </summary>
        private readonly TimeSpan _pause = TimeSpan.FromSeconds(0.5);

        public event EventHandler NoFilesDownloaded;
        public event EventHandler DownloadCompleted;
        public event EventHandler<DownloadFailedEventArgs> DownloadFailed;
        public event EventHandler<DownloadEventArgs> FilePartDownloaded;
        public event EventHandler<DownloadInitializedEventArgs> DownloadInitialized;

        public event EventHandler<TypedEventArgs<string>> DownloadNotification;

        /// <summary>
        /// Raised with the number of archives found before extraction; UnpackingFileCompleted then
        /// follows once per archive with its full path.
        /// </summary>
        public event EventHandler<TypedEventArgs<int>> UnpackingFilesStarting;
        public event EventHandler<TypedEventArgs<string>> UnpackingFileCompleted;

        /// <summary>
        /// FileComparisionInitialized gives the raw count of local files, and
        /// FileComparisionProgress then gives the 1-based index of each file as it is hashed.
        /// </summary>
        public event EventHandler<TypedEventArgs<int>> FileComparisionInitialized;
        public event EventHandler<TypedEventArgs<int>> FileComparisionProgress;

        public event EventHandler<TypedEventArgs<string>> FilePreparingStatusChanged;

        public DownloadManager(FileManager fileManager, IUpdateService service)
        {
            _fileManager = fileManager;
            _service = service;
            // The downloader uses the same service instance, and its per-part event is routed into
            // FilePartDownloaded with batch totals added.
            _downloader = new FileDownloader(service);
            _downloader.FilePartLoaded += Downloader_FilePartLoaded;
        }

        private void OnFilePreparingStatusChanged(string status)
        {
            if (FilePreparingStatusChanged != null)
                FilePreparingStatusChanged(this, new TypedEventArgs<string>(status));
        }

        private void OnFileComparisionInitialized(int totalFiles)
        {
            if (FileComparisionInitialized != null)
                FileComparisionInitialized(this, new TypedEventArgs<int>(totalFiles));
        }

        private void OnFileComparisionProgress(int fileNumber)
        {
            if (FileComparisionProgress != null)
                FileComparisionProgress(this, new TypedEventArgs<int>(fileNumber));
        }

        /// <summary>
        /// e.Value is the cumulative byte count of the current file, not the size of the last part.
        /// </summary>
        private void Downloader_FilePartLoaded(object sender, TypedEventArgs<int> e)
        {
            OnFilePartDownloaded(_currentFile, e.Value);
        }

        private void OnDownloadInitialized(List<FileDescriptor> files)
        {
            if (DownloadInitialized != null)
                DownloadInitialized(this, new DownloadInitializedEventArgs(files));
        }

        private void OnNoFilesDownloaded()
        {
            if (NoFilesDownloaded != null)
                NoFilesDownloaded(this, EventArgs.Empty);
        }

        private void OnDownloadCompleted()
        {
            if (DownloadCompleted != null)
                DownloadCompleted(this, EventArgs.Empty);
        }

        /// <summary>
        /// Called without an exception, the arguments carry a null file name, zero size and a null
        /// exception.
        /// </summary>
        protected virtual void OnDownloadFailed(FileDownloaderException exception = null)
        {
            var handler = DownloadFailed;
            if (handler != null)
                handler(this, new DownloadFailedEventArgs(exception));
        }

        /// <summary>
        /// TotalPosition is bytes from finished files plus the position within the current one.
        /// </summary>
        private void OnFilePartDownloaded(FileDescriptor fileDescriptor, int position)
        {
            if (FilePartDownloaded != null)
                FilePartDownloaded(this, new DownloadEventArgs(fileDescriptor, position, _downloadedSize + position));
        }

        private void OnDownloadNotification(string msg)
        {
            var handler = DownloadNotification;
            if (handler != null)
                handler(this, new TypedEventArgs<string>(msg));
        }

        private void OnUnpackingFilesStarting(int count)
        {
            var handler = UnpackingFilesStarting;
            if (handler != null)
                handler(this, new TypedEventArgs<int>(count));
        }

        private void OnUnpackingFileCompleted(string file)
        {
            var handler = UnpackingFileCompleted;
            if (handler != null)
                handler(this, new TypedEventArgs<string>(file));
        }


        /// <summary>
        /// Works synchronously on the calling thread, with half-second sleeps after notifications.
        /// It ends by raising NoFilesDownloaded, DownloadCompleted or DownloadFailed. Exceptions
        /// from any step, including from event handlers, are caught and reported as DownloadFailed
        /// instead of being thrown to the caller.
        /// </summary>
        public void StartDownloading(string applicationType, string version)
        {
            try
            {
                // Read once at the start. Unless FileManager.TargetUpdateFolder was set, it is an
                // Update folder under the application folder.
                string updateFolder = FileManager.TargetUpdateFolder;
                _logger.DebugFormat("Update Folder = {0}", updateFolder);

                OnDownloadNotification("Receiving a list of files from server...");
                Thread.Sleep(_pause);

                // May block while the server prepares the update. A failed preparation throws and
                // lands in the outer catch.
                var serverFiles = GetApplicationFiles(applicationType, version);

                OnDownloadNotification("Checking existing application files...");
                Thread.Sleep(_pause);

                // Lists every file under the application folder recursively, so files in an update
                // folder placed there are included too.
                var localFiles = _fileManager.GetAppFilesRawList();
                var localDescriptors = new List<FileDescriptor>();

                OnFileComparisionInitialized(localFiles.Length);
                int i = 0;
                // Every local file is hashed here, so this step grows with the size of the
                // installation. Progress counts every raw file, including ones ToFileDescriptor
                // drops.
                foreach (var localFile in localFiles)
                {
                    i++;
                    var file = _fileManager.ToFileDescriptor(localFile);
                    OnFileComparisionProgress(i);

                    // Null means the file was skipped (excluded extension, vanished, or unreadable
                    // length), so a server file with that path counts as missing.
                    if (file != null)
                        localDescriptors.Add(file);
                }

                // Only server files with no matching local copy are kept. Local files the server
                // does not list play no part.
                var unmatchedFiles = FindUnmatchedFiles(serverFiles, localDescriptors);

                if (!unmatchedFiles.Any())
                {
                    _logger.DebugFormat("No files to download. Downloading stopped.");
                    OnNoFilesDownloaded();
                    return;
                }

                _logger.DebugFormat("Server files count: {0}, local files: {1}", serverFiles.Count, localDescriptors.Count);
                _logger.DebugFormat("Files to download: {0}", unmatchedFiles.Count);

                // An existing folder may hold files from an earlier attempt, so they are verified
                // and reused instead of fetched again.
                if (Directory.Exists(updateFolder))
                {
                    //выкачаем только отсутствующие файлы
                    _logger.Debug("Checking existing update files.");
                    OnDownloadNotification("Checking existing update files...");
                    Thread.Sleep(_pause);
                    // Removes already valid entries from unmatchedFiles in place and deletes
                    // everything else in the folder.
                    CheckExistingUpdateFiles(updateFolder, unmatchedFiles);
                    // Finishing here skips writing updateInfo.txt and unpacking, so the folder's
                    // verified contents are used as they are.
                    if (!unmatchedFiles.Any())
                    {
                        //такое возможно если скачали предыдущую версию обновления, затем изменился UpdateServer
                        //и теперь UpdateAgent скачал файлы новой версии обновления, а предыдущие скачанные файлы точно такие же
                        OnDownloadCompleted();
                        return;
                    }
                }
                else
                {
                    _logger.DebugFormat("Create folder: '{0}'", updateFolder);
                    Directory.CreateDirectory(updateFolder);
                }

                OnDownloadNotification("Saving update information...");
                Thread.Sleep(_pause);
                // Written after the folder is cleaned. It lists every server file, not just the
                // ones to fetch, under the requested version.
                SaveUpdateInfoFile(serverFiles, version, updateFolder);

                OnDownloadInitialized(unmatchedFiles);

                try
                {
                    // A FileDownloaderException gives handlers the file name and size. Any other
                    // exception raises DownloadFailed with empty arguments.
                    DownloadFiles(unmatchedFiles, updateFolder);
                }
                catch (FileDownloaderException ex)
                {
                    _logger.Error("Failed to download files.", ex);
                    OnDownloadFailed(ex);
                    Thread.Sleep(_pause);
                    return;
                }
                catch (Exception ex)
                {
                    _logger.Error("Failed to download files.", ex);
                    OnDownloadFailed();
                    Thread.Sleep(_pause);
                    return;
                }

                OnDownloadNotification("Unpacking files...");
                Thread.Sleep(_pause);

                try
                {
                    // Runs only after every file has downloaded. If extraction fails, the archives
                    // not yet processed remain in the folder.
                    UnpackFiles(updateFolder);
                }
                catch (Exception ex)
                {
                    _logger.Error("Failed to unpack files.", ex);
                    OnDownloadFailed();
                    Thread.Sleep(_pause);
                    return;
                }

                OnDownloadCompleted();
            }
            catch (Exception ex)
            {
                // Catches errors from every earlier step, including a failed server-side
                // preparation, and reports them without details.
                _logger.Error("Failed to download files.", ex);
                OnDownloadFailed();
                Thread.Sleep(_pause);
                return;
            }
        }

        /// <summary>
        /// Takes one of three routes. If GetServiceVersion yields null or empty, the service is
        /// treated as not preparing updates and the list is fetched directly. It is also fetched
        /// directly when the update is already ready. Otherwise a preparation task is started and
        /// polled every half second, with each status text forwarded, until the server reports
        /// completion or failure; the task is then cleared.
        /// </summary>
        private List<FileDescriptor> GetApplicationFiles(string applicationType, string version)
        {
            var serviceVersion = GetServiceVersion(_service);
            if (string.IsNullOrEmpty(serviceVersion))
                return _service.GetApplicationFiles(applicationType, version);

            if (_service.IsUpdateReady(applicationType, version))
                return _service.GetApplicationFiles(applicationType, version);

            var taskId = _service.StartPreparingUpdateFiles(applicationType, version);
            bool complete = false;
            AsyncProcessResult asyncResult = null;
            while (!complete)
            {
                asyncResult = _service.GetPreparingUpdateStatus(taskId);
                // The loop ends on either flag, and the last result is kept for the failure check
                // below.
                complete = asyncResult.IsComplete || asyncResult.IsFailed;
                OnFilePreparingStatusChanged(asyncResult.Status);
                if (!complete)
                    Thread.Sleep(_pause);
            }
            _service.ClearPreparingUpdateStatus(taskId);

            // The server's error text becomes the exception message with no inner exception. The
            // outer catch in StartDownloading logs it and raises DownloadFailed without arguments.
            if (asyncResult.IsFailed)
                throw new FileDownloaderException(asyncResult.Error, null);

            return _service.GetApplicationFiles(applicationType, version);
        }

        /// <summary>
        /// Any exception from the call counts as a service without version support, and null is
        /// returned.
        /// </summary>
        private string GetServiceVersion(IUpdateService service)
        {
            try
            {
                return service.GetServiceVersion();
            }
            catch
            {
                _logger.Debug("Current update service is not support GetServiceVersion method");
                return null;
            }
        }

        /// <summary>
        /// Format: the version on the first line, then one relative path per line in server order.
        /// An existing file is overwritten.
        /// </summary>
        private void SaveUpdateInfoFile(IEnumerable<FileDescriptor> versionFiles, string version, string updateFolder)
        {
            var sb = new System.Text.StringBuilder();
            sb.AppendLine(version);
            foreach (var file in versionFiles)
                sb.AppendLine(file.RelativePath);
            string fileName = Path.Combine(updateFolder, "updateInfo.txt");
            _fileManager.SaveTextFile(fileName, sb.ToString());
        }

        /// <summary>
        /// Each file is saved under the file-name part of its ServerPath, directly in the download
        /// folder. Entries whose ServerPath yields no file name are skipped. A failure from the
        /// downloader propagates and stops the rest of the batch.
        /// </summary>
        private void DownloadFiles(List<FileDescriptor> files, string downloadFolder)
        {
            _logger.DebugFormat("Start downloading {0} files", files.Count());
            _downloadedSize = 0;
            foreach (var file in files)
            {
                string fName = Path.GetFileName(file.ServerPath);
                if (!string.IsNullOrEmpty(fName))
                {
                    string folder = Path.Combine(downloadFolder, fName);
                    _currentFile = file;
                    _logger.DebugFormat("Downloading file from {0} to {1} size {2}", file.ServerPath, folder, file.PackedSize);
                    _downloader.DownloadFile(file.ServerPath, file.PackedSize, folder);
                    // Added only after the file finishes, so FilePartDownloaded totals for the
                    // next file start from the right base.
                    _downloadedSize += file.PackedSize;
                }
            }
        }

        /// <summary>
        /// Extracts every .zip at the top level of the folder into that same folder and then
        /// deletes it. This covers archives from earlier attempts as well as the ones just
        /// downloaded.
        /// </summary>
        private void UnpackFiles(string folder)
        {
            _logger.Debug("Unpacking files...");
            var files = Directory.GetFiles(folder, "*.zip").ToList();
            OnUnpackingFilesStarting(files.Count);
            foreach (var file in files)
            {
                _logger.DebugFormat("Unpacking file '{0}'", file);
                using (var zip = new ZipFile(file))
                {
                    zip.ExtractAll(folder);
                }
                _logger.DebugFormat("Delete file '{0}'", file);
                File.Delete(file);
                OnUnpackingFileCompleted(file);
            }
        }

        /// <summary>
        /// A server file is selected when no local file has the same relative path (ignoring case),
        /// or when the sizes differ, or when the check codes differ. A local file whose hash failed
        /// has a null check code, so it differs from any non-null server code.
        /// </summary>
        private List<FileDescriptor> FindUnmatchedFiles(IEnumerable<FileDescriptor> serverFiles, List<FileDescriptor> localFiles)
        {
            var unmatchedFiles = new List<FileDescriptor>();
            foreach (var serverFile in serverFiles)
            {
                // A linear search per server file, so the cost is server count times local count.
                var localFile = localFiles.Find(item => item.RelativePath.Equals(serverFile.RelativePath, StringComparison.InvariantCultureIgnoreCase));

                if (localFile == null)
                    unmatchedFiles.Add(serverFile);
                else if (localFile.Size != serverFile.Size)
                    unmatchedFiles.Add(serverFile);
                else if (localFile.CheckCode != serverFile.CheckCode)
                    unmatchedFiles.Add(serverFile);
            }

            return unmatchedFiles;
        }

        /// <summary>
        /// Makes two passes. The first drops from updateFiles, the caller's list, every file
        /// already present under its relative path with a hash equal to its CheckCode. The second
        /// deletes every file in the folder tree that was not confirmed, including any old
        /// updateInfo.txt and archives. An exception in either pass ends that pass without being
        /// reported.
        /// </summary>
        private void CheckExistingUpdateFiles(string updateFolder, List<FileDescriptor> updateFiles)
        {
            // The loop walks a copy because entries are removed from updateFiles while iterating.
            var files = new List<FileDescriptor>(updateFiles);
            var unchangedFiles = new List<FileDescriptor>();

            try
            {
                foreach (var file in files)
                {
                    string fullFileName = Path.Combine(updateFolder, file.RelativePath);
                    if (File.Exists(fullFileName))
                    {
                        if (CommonMethods.CalculateFileHash(fullFileName) == file.CheckCode)
                        {
                            //update file already loaded and have correct data
                            updateFiles.Remove(file);
                            unchangedFiles.Add(file);
                        }
                    }
                }
            }
            catch
            {
            }

            try
            {
                foreach (var file in Directory.GetFiles(updateFolder, "*.*", SearchOption.AllDirectories).ToList())
                {
                    if (File.Exists(file))
                    {
                        // Strips the folder and one separator, so "C:\App\Update\bin\a.dll" under
                        // "C:\App\Update" gives "bin\a.dll".
                        var relativePath = file.Substring(updateFolder.Length + 1);
                        // Ordinal, case-sensitive comparison, unlike the case-insensitive match in
                        // FindUnmatchedFiles.
                        var unchangedFile = unchangedFiles.FirstOrDefault(d => d.RelativePath == relativePath);
                        if (unchangedFile == null)
                            File.Delete(file);
                    }
                }
            }
            catch
            {
            }
        }
    }
}
