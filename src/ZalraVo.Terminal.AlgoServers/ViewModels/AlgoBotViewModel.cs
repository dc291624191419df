/*
 * Wraps one algo bot for binding. It exposes the bot's ids, a state text and start, stop and
 * remove flags, each flag combining the bot's plugin state with a permission from the server's
 * access manager. It listens to the bot's StateChanged and Updated events and to the server's
 * AccessLevelChanged. StateChanged re-notifies the state-derived properties, and Updated also
 * re-notifies AccountId. When the model is replaced, the handlers move from the old bot to the new
 * one; OnDispose detaches all of them.
 */
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Misc.ViewModels;

namespace ZalraVo.Terminal.AlgoServers.ViewModels
{
    public class AlgoBotViewModel : ViewModelBase<IAlgoBot>
    {
        public AlgoBotViewModel(IAlgoBot model, AlgoServerViewModel serverViewModel) : base(model)
        {
            ServerViewModel = serverViewModel;

            SubscribeToModelEvents(Model);
            ServerViewModel.Model.AccessLevelChanged += OnAccessLevelChanged;
        }

        public AlgoServerViewModel ServerViewModel { get; }

        public string InstanceId => Model.InstanceId;

        public string AccountId => Model.Info.AccountId;

        public AlgoPluginState State => Model.Info.State;

        public string StateStr
        {
            get
            {
                var baseState = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", Model.Info.State.GetAttributeOfType<System.ComponentModel.DescriptionAttribute>().Description, null);

                string strStatus;

                // A fault is appended only when its text is non-blank and the bot is not Running;
                // for example, "Stopped" with fault "crash" gives "Stopped - crash", while a
                // Running bot shows its state alone even if a fault message is set.
                if (string.IsNullOrWhiteSpace(Model.Info.FaultMessage) || Model.Info.State == AlgoPluginState.Running)
                {
                    strStatus = baseState;
                }
                else
                {
                    strStatus = baseState + " - " + Model.Info.FaultMessage;
                }

                return strStatus;
            }
        }

        public bool IsRunning => Model.Info.State.IsBotRunning();

        /// <summary>
        /// Each command flag needs both the matching state condition and the access-manager
        /// permission.
        /// </summary>
        public bool CanStart => Model.Info.State.IsBotStopped() && ServerViewModel.Model.AccessManager.CanStartPlugin();

        public bool CanStop => Model.Info.State.IsBotRunning() && ServerViewModel.Model.AccessManager.CanStopPlugin();

        public bool CanRemove => !Model.Info.State.IsBotRunning() && ServerViewModel.Model.AccessManager.CanRemovePlugin();

        /// <summary>
        /// AccountId is raised here because the accounts' live-filtered bot views re-filter on it.
        /// </summary>
        private void Update()
        {
            RaisePropertyChanged(nameof(AccountId));

            UpdateState();
        }

        private void UpdateState()
        {
            RaisePropertyChanged(nameof(State));
            RaisePropertyChanged(nameof(StateStr));
            RaisePropertyChanged(nameof(IsRunning));
            RaisePropertyChanged(nameof(CanStart));
            RaisePropertyChanged(nameof(CanStop));
            RaisePropertyChanged(nameof(CanRemove));
        }

        private void OnStateChanged(IAlgoBot bot)
        {
            UpdateState();
        }

        private void OnUpdated(IAlgoBot bot)
        {
            Update();
        }

        /// <summary>
        /// The access level affects only the permission half of the three command flags.
        /// </summary>
        private void OnAccessLevelChanged()
        {
            RaisePropertyChanged(nameof(CanStart));
            RaisePropertyChanged(nameof(CanStop));
            RaisePropertyChanged(nameof(CanRemove));
        }

        /// <summary>
        /// The old bot is unsubscribed first, so its events no longer drive this view model; then
        /// the new bot is subscribed and every property is re-notified.
        /// </summary>
        public override void OnModelChanged(IAlgoBot oldValue, IAlgoBot newValue)
        {
            base.OnModelChanged(oldValue, newValue);

            UnsubscribeFromModelEvents(oldValue);
            SubscribeToModelEvents(newValue);

            Update();
        }

        protected override void OnDispose()
        {
            base.OnDispose();

            UnsubscribeFromModelEvents(Model);
            ServerViewModel.Model.AccessLevelChanged -= OnAccessLevelChanged;
        }

        private void SubscribeToModelEvents(IAlgoBot bot)
        {
            bot.StateChanged += OnStateChanged;
            bot.Updated += OnUpdated;
        }

        private void UnsubscribeFromModelEvents(IAlgoBot bot)
        {
            bot.StateChanged -= OnStateChanged;
            bot.Updated -= OnUpdated;
        }
    }
}
