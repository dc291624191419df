/*
 * Fetches one remote file in chunks through IUpdateService.GetFilePart, writing to a temporary
 * "<target>.download" file that is renamed to the target only after the full size has arrived. A
 * FilePartLoaded event with the cumulative byte count is raised after each chunk.
 * BreakDownloading, called while a download runs, sets flags that the chunk loop checks on every
 * iteration. A failed chunk is retried a limited number of times.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using log4net;
using ZalraVo.Update.UpdateServiceContract;

namespace ZalraVo.Update.UpdateAgent
{
    public class FileDownloader
    {
        private const string _tempExt = "download";
        private static readonly ILog _logger = LogManager.GetLogger(typeof(FileDownloader));
        private bool _breakDownloading;
        private bool _downloading;
        private readonly IUpdateService _client;
        private bool _paused;
        /// <summary>
        /// The requested chunk length in bytes (256 KB by default). The offset advances by however
        /// many bytes the service actually returns.
        /// </summary>
        private int _partSize = 256 * 1024;

        public event EventHandler<TypedEventArgs<int>> FilePartLoaded;
        public event EventHandler<CancelEventArgs> DownloadingInterrupted;

        public FileDownloader(IUpdateService client)
        {
            _client = client;
        }

        public int PartSize
        {
            get { return _partSize; }
            set { _partSize = value; }
        }

        public bool IsDownloading
        {
            get { return _downloading; }
        }

        /// <summary>
        /// Returns true unless some handler sets Cancel.
        /// </summary>
        protected bool OnDownloadingInterrupted()
        {
            _logger.Info("Downloading Interrupted");
            CancelEventArgs e = new CancelEventArgs();
            if (DownloadingInterrupted != null)
                DownloadingInterrupted(this, e);

            return !e.Cancel;
        }

        protected void OnFilePartLoaded(int totalLoaded)
        {
            if (FilePartLoaded != null)
                FilePartLoaded(this, new TypedEventArgs<int>(totalLoaded));
        }

        /// <summary>
        /// Example: "C:\Update\a.zip" becomes "C:\Update\a.zip.download".
        /// </summary>
        private static string CreateTempFileName(string fullPath)
        {
            var fileName = Path.GetFileName(fullPath);
            var path = Path.GetDirectoryName(fullPath);
            fileName = String.Format("{0}.{1}", fileName, _tempExt);
            return Path.Combine(path, fileName);
        }

        /// <summary>
        /// Returns true when the whole file is written and renamed, and false when BreakDownloading
        /// stopped it. Any other error is wrapped in a FileDownloaderException carrying the file
        /// name and expected size.
        /// </summary>
        public bool DownloadFile(string fileName, long fileSize, string targetFile)
        {
            _downloading = true;
            int totalLength = 0;
            Int32 totalFails = 0;
            _logger.InfoFormat("Downloading file: {0}", fileName);
            string tempFileName = CreateTempFileName(targetFile);
            // Both the target and any leftover temporary file are removed first, so every call
            // starts from offset zero and nothing is resumed.
            try
            {
                //remove prev files
                if (File.Exists(targetFile))
                    File.Delete(targetFile);
                if (File.Exists(tempFileName))
                    File.Delete(tempFileName);

                using (var fileStream = new FileStream(tempFileName, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    // totalLength is both the bytes received so far and the offset of the next
                    // request.
                    while (totalLength < fileSize)
                    {
                        if (_breakDownloading)
                            break;
                        // While paused, the loop waits half a second and checks again without
                        // requesting data.
                        if (_paused)
                        {
                            Thread.Sleep(500);
                            continue;
                        }

                        byte[] data;
                        try
                        {
                            data = _client.GetFilePart(fileName, totalLength, PartSize);
                        }
                        catch (Exception e)
                        {
                            _logger.Error("An error occured while file part downloading:", e);
                            totalFails++;
                            // The counter is reset after any successful chunk. Failures one to
                            // four each wait a second and retry the same offset, and a fifth
                            // consecutive failure rethrows into the outer catch.
                            if (totalFails > 4)
                                throw;

                            Thread.Sleep(1000);
                            continue;
                        }
                        totalFails = 0;

                        totalLength += data.Length;
                        fileStream.Write(data, 0, data.Length);
                        OnFilePartLoaded(totalLength);
                    }
                }

                // When broken, the partial temporary file is deleted and the flag is cleared so
                // the next call starts clean. Otherwise the temporary file is renamed to the
                // target, which was deleted at the start.
                if (_breakDownloading)
                {
                    if (File.Exists(tempFileName))
                        File.Delete(tempFileName);

                    _breakDownloading = false;
                    _downloading = false;
                    return false;
                }

                //return temp file to original name
                File.Move(tempFileName, targetFile);
                _downloading = false;
                return true;
            }
            catch (Exception ex)
            {
                _downloading = false;
                // The original exception is kept as InnerException, which DownloadFailedEventArgs
                // later exposes.
                throw new FileDownloaderException("Failed to download file " + fileName, ex)
                {
                    FileName = fileName,
                    Size = fileSize
                };
            }
        }

        /// <summary>
        /// Holds the loop in its pause branch while DownloadingInterrupted handlers decide. A break
        /// is flagged only if no handler cancels and a download is running, so a call made while
        /// idle leaves the next download unaffected.
        /// </summary>
        public void BreakDownloading()
        {
            _paused = true;
            _breakDownloading = OnDownloadingInterrupted() && _downloading;
            _paused = false;
        }
    }
}
