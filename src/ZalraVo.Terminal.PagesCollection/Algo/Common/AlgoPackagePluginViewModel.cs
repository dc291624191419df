/*
 * Exposes one plugin of an algo package to the UI, together with a link back to the owning package
 * view model.
 */
using System;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Misc.ViewModels;

namespace ZalraVo.Terminal.PagesCollection.Algo.Common
{
    public class AlgoPackagePluginViewModel : ViewModelBase<AlgoPluginInfo>
    {
        public AlgoPackagePluginViewModel(AlgoPluginInfo model, AlgoPackageViewModel package) : base(model)
        {
            Package = package;
        }

        public AlgoPackageViewModel Package { get; }
        public string DisplayName => Model.Descriptor.UiDisplayName;
        public AlgoPluginType PluginType => Model.Descriptor.Type;

        /// <summary>
        /// DisplayName and PluginType are read through Model, so listeners must be notified after a
        /// model swap; Package is left unchanged.
        /// </summary>
        public override void OnModelChanged(AlgoPluginInfo oldValue, AlgoPluginInfo newValue)
        {
            base.OnModelChanged(oldValue, newValue);
            RaisePropertyChanged(nameof(DisplayName));
            RaisePropertyChanged(nameof(PluginType));
        }
    }
}
