using System.Collections.Generic;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// An algo package with the plugins and reductions it holds.
    /// </summary>
    public class AlgoPackageInfo
    {
        public string PackageId { get; set; }

        public AlgoPackageIdentity Identity { get; set; }

        public bool IsValid { get; set; }

        public bool IsLocked { get; set; }

        public List<AlgoPluginInfo> Plugins { get; set; }

        public List<AlgoReductionInfo> Reductions { get; set; }
    }
}
