/*
 * Announces the files about to be downloaded and their combined packed size. The size is summed
 * once in the constructor, so later changes to the list do not alter TotalSize, and an empty list
 * gives zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalraVo.Update.UpdateServiceContract.Entities;

namespace ZalraVo.Update.UpdateAgent
{
    public class DownloadInitializedEventArgs : EventArgs
    {
        private readonly List<FileDescriptor> _files;
        private readonly long _totalSize;

        public DownloadInitializedEventArgs(List<FileDescriptor> files)
        {
            _files = files;
            _totalSize = files.Sum(fileDescriptor => fileDescriptor.PackedSize);
        }

        public List<FileDescriptor> Files
        {
            get { return _files; }
        }

        public long TotalSize
        {
            get { return _totalSize; }
        }
    }
}
