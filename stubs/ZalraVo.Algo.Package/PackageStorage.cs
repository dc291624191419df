// Stand-in for the ZalraVo algo engine (ZalraVo.Algo.Package), which is not part of this commit: the local package storage. No package assembly is read here: the storage reports the one sample package its data file beside it describes (the plugins' descriptors and the bar reductions), and the mappings its reductions make.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using ZalraVo.Algo.Domain;

namespace ZalraVo.Algo.Package
{
    public class PackageStorage : IPkgStorage
    {
        private const string SamplePackageFileName = "SamplePackage.json";

        private readonly List<PackageInfo> _packages = new List<PackageInfo>();
        private readonly UpdateSource<PackageUpdate> _pkgUpdated;
        private readonly UpdateSource<PackageStateUpdate> _pkgStateUpdated = new UpdateSource<PackageStateUpdate>(Enumerable.Empty<PackageStateUpdate>);

        public PackageStorage()
        {
            var path = Path.Combine(Path.GetDirectoryName(typeof(PackageStorage).Assembly.Location), SamplePackageFileName);
            if (File.Exists(path))
                _packages.Add(ReadPackage(path));
            _pkgUpdated = new UpdateSource<PackageUpdate>(() => _packages.Select(p => new PackageUpdate { Id = p.PackageId, Action = Update.Types.Action.Added, Package = p }));
            Mappings = GetMappings(_packages.SelectMany(p => p.Reductions).ToList());
        }

        public IUpdateSource<PackageUpdate> OnPkgUpdated => _pkgUpdated;

        public IUpdateSource<PackageStateUpdate> OnPkgStateUpdated => _pkgStateUpdated;

        /// <summary>
        /// A bar mapping for each bar-to-bar reduction ("Bid") and a value mapping for each of
        /// them with each bar-to-double reduction ("Bid.Close"); the first of each is the default.
        /// </summary>
        public MappingCollectionInfo Mappings { get; }

        private static PackageInfo ReadPackage(string path)
        {
            var file = new FileInfo(path);
            var package = JsonParser.Default.Parse<PackageInfo>(File.ReadAllText(path));
            package.Identity = new PackageIdentity { FileName = file.Name, FilePath = file.FullName, Size = file.Length, CreatedUtc = Timestamp.FromDateTime(file.CreationTimeUtc), LastModifiedUtc = Timestamp.FromDateTime(file.LastWriteTimeUtc) };
            foreach (var plugin in package.Plugins)
                plugin.Key = new PluginKey { PackageId = package.PackageId, DescriptorId = plugin.Descriptor_.Id };
            foreach (var reduction in package.Reductions)
                reduction.Key = new ReductionKey(package.PackageId, reduction.Descriptor_.Id);
            return package;
        }

        private static MappingCollectionInfo GetMappings(List<ReductionInfo> reductions)
        {
            var mappings = new MappingCollectionInfo();
            foreach (var bar in reductions.Where(r => r.Descriptor_.Type == Metadata.Types.ReductionType.FullBarToBar))
            {
                mappings.BarToBarMappings.Add(new MappingInfo { DisplayName = bar.Descriptor_.DisplayName, Key = new MappingKey { PrimaryReduction = bar.Key } });
                foreach (var value in reductions.Where(r => r.Descriptor_.Type == Metadata.Types.ReductionType.BarToDouble))
                    mappings.BarToDoubleMappings.Add(new MappingInfo { DisplayName = bar.Descriptor_.DisplayName + "." + value.Descriptor_.DisplayName, Key = new MappingKey { PrimaryReduction = bar.Key, SecondaryReduction = value.Key } });
            }
            mappings.DefaultBarToBarMapping = mappings.BarToBarMappings.FirstOrDefault();
            mappings.DefaultBarToDoubleMapping = mappings.BarToDoubleMappings.FirstOrDefault();
            return mappings;
        }

        /// <summary>
        /// A new subscriber gets the current state first, then the updates.
        /// </summary>
        private class UpdateSource<T> : IUpdateSource<T>
        {
            private readonly List<Action<T>> _handlers = new List<Action<T>>();
            private readonly Func<IEnumerable<T>> _snapshot;

            public UpdateSource(Func<IEnumerable<T>> snapshot)
            {
                _snapshot = snapshot;
            }

            public IDisposable Subscribe(Action<T> handler)
            {
                lock (_handlers)
                    _handlers.Add(handler);
                foreach (var update in _snapshot())
                    handler(update);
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
