// Stand-in for the ZalraVo algo engine (ZalraVo.Algo.Isolation), which is not part of this commit: a package's assemblies load into a collectible context of their own.
using System.Runtime.Loader;
using ZalraVo.Algo.Package;

namespace ZalraVo.Algo.Isolation
{
    public static class PackageLoadContextProvider
    {
        public static PackageLoadContext Create()
        {
            return new IsolatedPackageLoadContext();
        }

        private sealed class IsolatedPackageLoadContext : PackageLoadContext
        {
            private readonly AssemblyLoadContext _context = new AssemblyLoadContext("AlgoPackage", isCollectible: true);

            public override void Dispose()
            {
                _context.Unload();
            }
        }
    }
}
