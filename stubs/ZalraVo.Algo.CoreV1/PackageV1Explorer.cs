// Stand-in for the ZalraVo algo engine (ZalraVo.Algo.CoreV1), which is not part of this commit: the explorer of packages built against the engine's first plugin API.
using ZalraVo.Algo.Package;

namespace ZalraVo.Algo.CoreV1
{
    public class PackageV1Explorer : PackageExplorer
    {
    }
}
