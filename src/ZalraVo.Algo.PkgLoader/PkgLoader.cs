/*
 * Sets up default package loading in one call, handing PackageLoadContextProvider.Create to
 * PackageLoadContext.Init and PackageV1Explorer to PackageExplorer.Init.
 */
using System.IO;
using ZalraVo.Algo.Isolation;
using ZalraVo.Algo.Package;
using ZalraVo.Algo.CoreV1;

namespace ZalraVo.Algo.PkgLoader
{
    public static class PkgLoader
    {
        public static void InitDefaults()
        {
            PackageLoadContext.Init(PackageLoadContextProvider.Create);
            PackageExplorer.Init<PackageV1Explorer>();
        }
    }
}
