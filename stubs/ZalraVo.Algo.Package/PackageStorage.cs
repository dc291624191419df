// Stand-in for the ZalraVo algo engine (ZalraVo.Algo.Package), which is not part of this commit: the local package storage over the package folders. No package assembly is read here, so the storage reports no package.
using System;
using System.Collections.Generic;
using ZalraVo.Algo.Domain;

namespace ZalraVo.Algo.Package
{
    public class PackageStorage : IPkgStorage
    {
        private readonly UpdateSource<PackageUpdate> _pkgUpdated = new UpdateSource<PackageUpdate>();
        private readonly UpdateSource<PackageStateUpdate> _pkgStateUpdated = new UpdateSource<PackageStateUpdate>();

        public IUpdateSource<PackageUpdate> OnPkgUpdated => _pkgUpdated;

        public IUpdateSource<PackageStateUpdate> OnPkgStateUpdated => _pkgStateUpdated;

        private class UpdateSource<T> : IUpdateSource<T>
        {
            private readonly List<Action<T>> _handlers = new List<Action<T>>();

            public IDisposable Subscribe(Action<T> handler)
            {
                lock (_handlers)
                    _handlers.Add(handler);
                return new Subscription(() => { lock (_handlers) _handlers.Remove(handler); });
            }
        }

        private class Subscription : IDisposable
        {
            private Action _dispose;

            public Subscription(Action dispose)
            {
                _dispose = dispose;
            }

            public void Dispose()
            {
                _dispose?.Invoke();
                _dispose = null;
            }
        }
    }
}
