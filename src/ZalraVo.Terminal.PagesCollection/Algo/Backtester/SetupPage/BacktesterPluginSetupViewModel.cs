using System;
using System.Linq;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.PagesCollection.Algo.Setup;
using DelegateCommand = DevExpress.Mvvm.DelegateCommand;

namespace ZalraVo.Terminal.PagesCollection.Algo.Backtester.SetupPage
{
    /// <summary>
    /// The settings of the tested plugin. The window edits Setup; only OK turns it into Config,
    /// which is what the backtest runs with.
    /// </summary>
    public class BacktesterPluginSetupViewModel : ViewModelBase
    {
        public BacktesterPluginSetupViewModel(AlgoPluginInfo plugin, AlgoSetupMetadata setupMetadata)
        {
            Plugin = plugin;
            Setup = new AlgoPluginConfigViewModel(plugin, setupMetadata, false, null);
            // The backtest runs a single instance, so the plugin's name serves as its id.
            Setup.InstanceId = plugin.Descriptor?.DisplayName ?? plugin.Key?.DescriptorId;
            Config = Setup.Save();

            OkCommand = new DelegateCommand(OnOkCommand, () => Setup.IsValid);
            CancelCommand = new DelegateCommand(OnCancelCommand);
            ResetCommand = new DelegateCommand(OnResetCommand);
        }

        public event Action ConfigChanged;

        public event Action CloseEvent;

        public AlgoPluginInfo Plugin { get; }

        public AlgoPluginConfigViewModel Setup { get; }

        public AlgoPluginConfig Config { get; private set; }

        public bool IsValid => Config != null && Setup.IsValid;

        public DelegateCommand OkCommand { get; }

        public DelegateCommand CancelCommand { get; }

        public DelegateCommand ResetCommand { get; }

        /// <summary>
        /// A config of another plugin is ignored.
        /// </summary>
        public void Load(AlgoPluginConfig config)
        {
            if (config?.Key == null || !config.Key.Equals(Plugin.Key))
                return;

            Setup.Load(config);
            Config = Setup.Save();
            RaisePropertyChanged(nameof(IsValid));
            ConfigChanged?.Invoke();
        }

        public void UpdateLanguage() => Setup.UpdateLanguage();

        protected override void OnDispose()
        {
            Setup.Dispose();
            base.OnDispose();
        }

        private void OnOkCommand()
        {
            if (!Setup.IsValid)
                return;

            Config = Setup.Save();
            RaisePropertyChanged(nameof(IsValid));
            ConfigChanged?.Invoke();
            CloseEvent?.Invoke();
        }

        /// <summary>
        /// Edits since the last OK are dropped.
        /// </summary>
        private void OnCancelCommand()
        {
            Setup.Load(Config);
            CloseEvent?.Invoke();
        }

        private void OnResetCommand()
        {
            var instanceId = Setup.InstanceId;
            Setup.Reset();
            Setup.InstanceId = instanceId;
        }
    }
}
