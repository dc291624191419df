// Stand-in for the ZalraVo algo engine (ZalraVo.Algo.Package), which is not part of this commit: where the engine takes the load context for a package's assemblies and the explorer that reads a package's plugins from.
using System;

namespace ZalraVo.Algo.Package
{
    public abstract class PackageLoadContext : IDisposable
    {
        public static Func<PackageLoadContext> Factory { get; private set; }

        public static void Init(Func<PackageLoadContext> factory)
        {
            Factory = factory;
        }

        public abstract void Dispose();
    }

    public abstract class PackageExplorer
    {
        public static Type ExplorerType { get; private set; }

        public static void Init<T>() where T : PackageExplorer, new()
        {
            ExplorerType = typeof(T);
        }
    }
}
