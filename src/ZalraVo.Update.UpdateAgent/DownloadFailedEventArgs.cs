/*
 * Describes a failed download. Built from a FileDownloaderException, it copies the file name and
 * size and exposes that exception's inner exception. Built without one, every property stays null
 * or zero.
 */
using System;

namespace ZalraVo.Update.UpdateAgent
{
    public class DownloadFailedEventArgs : EventArgs
    {
        public string FileName { get; set; }

        public long Size { get; set; }

        public Exception Exception { get; set; }

        public DownloadFailedEventArgs(FileDownloaderException exception = null)
        {
            if (exception != null)
            {
                FileName = exception.FileName;
                Size = exception.Size;
                Exception = exception.InnerException;
            }
        }
    }
}
