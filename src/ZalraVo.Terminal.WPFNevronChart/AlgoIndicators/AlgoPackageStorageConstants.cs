/*
 * Holds three fixed string ids for package repositories: indicators, local and common.
 */
using ZalraVo.Algo.Package;
using ZalraVo.Algo.PkgLoader;
using System.Security.Cryptography;

namespace ZalraVo.Terminal.WPFNevronChart.AlgoIndicators
{
    public static class AlgoPackageStorageConstants
    {
        public const string IndicatorsRepositoryId = "indicators";
        public const string LocalRepositoryId = "local";
        public const string CommonRepositoryId = "common";
    }
}
