/*
 * Carries one progress step of a download: the descriptor of the file being fetched, the bytes
 * received for that file, and a running total for the whole batch.
 */
using System;
using ZalraVo.Update.UpdateServiceContract.Entities;

namespace ZalraVo.Update.UpdateAgent
{
    public class DownloadEventArgs : EventArgs
    {
        private readonly FileDescriptor _descriptor;
        private readonly int _position;
        private readonly long _totalPosition;

        public DownloadEventArgs(FileDescriptor descriptor, int position, long totalPosition)
        {
            _totalPosition = totalPosition;
            _descriptor = descriptor;
            _position = position;
        }

        /// <summary>
        /// Bytes of earlier finished files plus Position. With 1000 bytes done before and Position
        /// 200, it is 1200.
        /// </summary>
        public long TotalPosition
        {
            get { return _totalPosition; }
        }

        public int Position
        {
            get { return _position; }
        }

        public FileDescriptor Descriptor
        {
            get { return _descriptor; }
        }
    }
}
