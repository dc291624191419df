using System;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// The file an algo package came from.
    /// </summary>
    public class AlgoPackageIdentity
    {
        public string FileName { get; set; }

        public string FilePath { get; set; }

        public DateTime? CreatedUtc { get; set; }

        public DateTime? LastModifiedUtc { get; set; }

        public long Size { get; set; }

        public string Hash { get; set; }
    }
}
