/*
 * Presents an algo package along with a sorted list of its non-agent plugins. The list is rebuilt
 * in the constructor and whenever the model is replaced, and each plugin view model is created
 * with a reference to this package.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Misc.ViewModels;

namespace ZalraVo.Terminal.PagesCollection.Algo.Common
{
    public class AlgoPackageViewModel : ViewModelBase<AlgoPackageInfo>
    {
        public AlgoPackageViewModel(AlgoPackageInfo model) : base(model)
        {
            UpdatePlugins(model);
        }

        public string PackageId => Model.PackageId;
        /// <summary>
        /// The null-conditional access makes a package without identity yield null for both
        /// FileName and FullPackagePath.
        /// </summary>
        public string FileName => Model.Identity?.FileName;
        public string FullPackagePath => Model.Identity?.FilePath;
        public IReadOnlyList<AlgoPackagePluginViewModel> BotPlugins { get; private set; }

        public override void OnModelChanged(AlgoPackageInfo oldValue, AlgoPackageInfo newValue)
        {
            base.OnModelChanged(oldValue, newValue);
            RaisePropertyChanged(nameof(PackageId));
            RaisePropertyChanged(nameof(FileName));
            RaisePropertyChanged(nameof(FullPackagePath));
            UpdatePlugins(newValue);
        }

        private void UpdatePlugins(AlgoPackageInfo package)
        {
            // Plugins with no descriptor, or of Agent type, are skipped and the rest are ordered
            // by display name. A null package or plugin list sets BotPlugins to null, not to an
            // empty list.
            BotPlugins = package?.Plugins?.Where(p => p.Descriptor != null && p.Descriptor.Type != AlgoPluginType.Agent)
                .Select(p => new AlgoPackagePluginViewModel(p, this)).OrderBy(vm => vm.DisplayName).ToList();
            RaisePropertyChanged(nameof(BotPlugins));
        }
    }
}
