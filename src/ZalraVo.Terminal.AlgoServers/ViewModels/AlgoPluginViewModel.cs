/*
 * Wraps plugin info for binding and pairs it with its package info. The server-based constructor
 * looks the package up by the key's PackageId in the server's package map and leaves PackageInfo
 * null when there is no match. The other constructor takes the package directly and has no server.
 * FileName returns null when the package or its identity is missing.
 */
using System;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Misc.ViewModels;

namespace ZalraVo.Terminal.AlgoServers.ViewModels
{
    public class AlgoPluginViewModel : ViewModelBase<AlgoPluginInfo>
    {
        public AlgoPluginViewModel(AlgoPluginInfo model, AlgoServerViewModel serverViewModel) : base(model)
        {
            ServerViewModel = serverViewModel;

            if (serverViewModel.Model.Packages.TryGetValue(model.Key.PackageId, out AlgoPackageInfo packageInfo))
            {
                PackageInfo = packageInfo;
            }
        }

        /// <summary>
        /// With this constructor, ServerViewModel is null, so callers must not rely on a server.
        /// </summary>
        public AlgoPluginViewModel(AlgoPluginInfo model, AlgoPackageInfo packageInfo) : base(model)
        {
            ServerViewModel = null;
            PackageInfo = packageInfo;
        }


        public AlgoServerViewModel ServerViewModel { get; }

        public AlgoPluginInfo PluginInfo => Model;

        public AlgoPluginKey Key => Model.Key;

        public AlgoPackageInfo PackageInfo { get; }

        public string FileName => PackageInfo?.Identity?.FileName;

        public AlgoPluginType Type => PluginInfo.Descriptor.Type;

        public string DisplayName => PluginInfo.Descriptor.UiDisplayName;

        /// <summary>
        /// PackageInfo is set only in the constructors, so after a model swap it still refers to
        /// the package found at construction.
        /// </summary>
        public override void OnModelChanged(AlgoPluginInfo oldValue, AlgoPluginInfo newValue)
        {
            base.OnModelChanged(oldValue, newValue);

            RaisePropertyChanged(nameof(PluginInfo));
            RaisePropertyChanged(nameof(Key));
            RaisePropertyChanged(nameof(Type));
            RaisePropertyChanged(nameof(DisplayName));
        }

        protected override void OnDispose()
        {
            base.OnDispose();
        }
    }
}
