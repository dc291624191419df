/*
 * Static pass-through to ZalraVo.FDK.Common.Library for the library path, version and dump
 * writing. The two dump-on-error properties add a local field that remembers the last path set.
 */
using System;

namespace ZalraVo.Terminal.BusinessAdapter
{
    public static class FdkLibraryAdapter
    {
        private static string _dumpFile;

        public static string LibraryPath
        {
            get { return ZalraVo.FDK.Common.Library.Path; }
            set { ZalraVo.FDK.Common.Library.Path = value; }
        }

        public static string Version
        {
            get {return ZalraVo.FDK.Common.Library.Version; }
        }

        /// <summary>
        /// Shares _dumpFile with NormalDumpFileOnError, so either getter returns whichever path was
        /// set last. Assigning the same path again makes no library call, and null or empty only
        /// updates the field.
        /// </summary>
        public static string FullDumpFileOnError
        {
            get { return _dumpFile; }
            set
            {
                if (value == _dumpFile)
                    return;
                _dumpFile = value;
                if (!string.IsNullOrEmpty(_dumpFile))
                    ZalraVo.FDK.Common.Library.WriteFullDumpOnError(_dumpFile);
            }
        }

        /// <summary>
        /// Registers a path for a normal dump on error. If the path equals the one
        /// FullDumpFileOnError last stored, the early return skips the library call.
        /// </summary>
        public static string NormalDumpFileOnError
        {
            get { return _dumpFile; }
            set
            {
                if (value == _dumpFile)
                    return;
                _dumpFile = value;
                if (!string.IsNullOrEmpty(_dumpFile))
                    ZalraVo.FDK.Common.Library.WriteNormalDumpOnError(_dumpFile);
            }
        }

        public static void WriteNormalDump(string path)
        {
            ZalraVo.FDK.Common.Library.WriteNormalDump(path);
        }

        public static void WriteFullDump(string path)
        {
            ZalraVo.FDK.Common.Library.WriteFullDump(path);
        }
    }
}
