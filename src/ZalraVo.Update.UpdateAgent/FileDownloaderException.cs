using System;

namespace ZalraVo.Update.UpdateAgent
{
    /// <summary>
    /// A file that could not be downloaded; FileName and Size name it for DownloadFailedEventArgs.
    /// </summary>
    public class FileDownloaderException : Exception
    {
        public string FileName { get; set; }

        public long Size { get; set; }

        public FileDownloaderException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
