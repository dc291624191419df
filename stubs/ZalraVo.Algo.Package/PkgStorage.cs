// Stand-in for the ZalraVo algo engine (ZalraVo.Algo.Package), which is not part of this commit: the local package storage as its users see it, a source of package and package state updates.
using System;
using ZalraVo.Algo.Domain;

namespace ZalraVo.Algo.Package
{
    public interface IUpdateSource<T>
    {
        IDisposable Subscribe(Action<T> handler);
    }

    public interface IPkgStorage
    {
        IUpdateSource<PackageUpdate> OnPkgUpdated { get; }
        IUpdateSource<PackageStateUpdate> OnPkgStateUpdated { get; }
    }
}
