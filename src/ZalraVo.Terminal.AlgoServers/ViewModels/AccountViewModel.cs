/*
 * Wraps an algo account model for WPF binding. It exposes the account's connection details, a
 * localized status string and permission flags, plus a live-filtered, sorted view of the server's
 * bots that belong to this account. The constructor subscribes to three events on the shared
 * server model, and each handler re-raises notifications for the derived properties it affects.
 * OnDispose removes those handlers and detaches the bot view. Localized text is looked up on every
 * get, so UpdateLanguage only has to re-notify the bindings.
 */
using System;
using System.Linq;
using System.Windows.Data;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Misc.ViewModels;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.AlgoServers.ViewModels
{
    public class AccountViewModel : ViewModelBase<AlgoAccountModel>
    {
        public AccountViewModel(AlgoAccountModel model, AlgoServerViewModel serverViewModel) : base(model)
        {
            ServerViewModel = serverViewModel;

            // These events come from the server model shared by all accounts, so every account
            // view model receives every event; OnDispose must remove the handlers, or the server
            // model keeps a reference to this instance.
            ServerViewModel.Model.AccountConnectionStateChanged += OnAccountConnectionStateChanged;
            ServerViewModel.Model.AccessLevelChanged += OnAccessLevelChanged;
            ServerViewModel.Model.AlgoBotStateChanged += OnAlgoBotStateChanged;

            // Live filtering on AccountId re-runs the filter for a bot when its AccountId
            // notification fires, so bots move between account views without rebuilding the view.
            var botsView = new ListCollectionView(serverViewModel.Bots)
            {
                IsLiveFiltering = true,
                LiveFilteringProperties = { "AccountId" }
            };
            // Keeps only bots whose AccountId equals this account's, using ordinal string
            // equality.
            botsView.Filter = bot => FilerAccountBots((AlgoBotViewModel)bot);
            botsView.IsLiveSorting = true;
            botsView.LiveSortingProperties.Add("InstanceId");
            BotsCollection = botsView;
            // Sorted ascending by InstanceId; live sorting re-places a bot when that property
            // notifies.
            BotsCollection.SortDescriptions.Add(new System.ComponentModel.SortDescription("InstanceId", System.ComponentModel.ListSortDirection.Ascending));
        }

        public AlgoServerViewModel ServerViewModel { get; }

        public System.ComponentModel.ICollectionView BotsCollection { get; }

        public string AccountId => Model.AccountId;

        public AlgoConnectionState ConnectionState => Model.ConnectionState;
        public string ConnectionStateStr
        {
            get
            {
                // The enum value's Description text is used as the resource key in the "Strings"
                // dictionary.
                var baseState = LocalizeDictionary.GetLocalizedString("Strings", Model.ConnectionState.GetAttributeOfType<System.ComponentModel.DescriptionAttribute>().Description, null);
                string strStatus;
                // A null error and code NoConnectionError both show the bare state; an unknown error
                // adds its own text unlocalized, and any other code adds its localized description.
                if (Model.LastError == null || Model.LastError.Code == AlgoErrorCode.NoConnectionError)
                    strStatus = baseState;
                else if (Model.LastError.Code == AlgoErrorCode.UnknownConnectionError)
                    strStatus = baseState + " - " + Model.LastError.TextMessage;
                else
                    strStatus = baseState + " - " + LocalizeDictionary.GetLocalizedString("Strings", Model.LastError.Code.GetAttributeOfType<System.ComponentModel.DescriptionAttribute>().Description, null);

                // The status is placed into the localized fmtStrConnectionStatus format; for
                // example, state text "Offline" with unknown-error text "timeout" is formatted as
                // "Offline - timeout".
                return string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrConnectionStatus", null), strStatus);
            }
        }

        public string Server => Model.Server;

        public string Login => Model.Login;

        public string DisplayName => Model.DisplayName;

        /// <summary>
        /// For example, Server "srv" and Login "user" give "srv - user", then a newline and the
        /// formatted status.
        /// </summary>
        public string ToolTip => $"{Server} - {Login}{Environment.NewLine}{ConnectionStateStr}";

        /// <summary>
        /// Enumerates the filtered view, so only this account's bots are checked.
        /// </summary>
        public bool HasRunningBots => BotsCollection.OfType<AlgoBotViewModel>().Any(b => b.IsRunning);

        /// <summary>
        /// Running bots block removal whatever the access level allows.
        /// </summary>
        public bool CanRemoveAccount => !HasRunningBots && ServerViewModel.Model.AccessManager.CanRemoveAccount();

        public bool CanChangeAccount => ServerViewModel.Model.AccessManager.CanChangeAccount();

        public bool CanTestAccount => ServerViewModel.Model.AccessManager.CanTestAccount();

        private bool FilerAccountBots(AlgoBotViewModel viewModel)
        {
            return viewModel.AccountId == AccountId;
        }

        public void UpdateLanguage()
        {
            RaisePropertyChanged(nameof(ConnectionStateStr));
            RaisePropertyChanged(nameof(ToolTip));
        }

        private void OnAccountConnectionStateChanged(AlgoAccountModel model)
        {
            // Every account's connection change arrives here, so the ids are compared to ignore
            // the other accounts.
            if (AccountId.Equals(model.AccountId))
            {
                RaisePropertyChanged(nameof(ConnectionState));
                RaisePropertyChanged(nameof(ConnectionStateStr));
                RaisePropertyChanged(nameof(ToolTip));
            }
        }

        private void OnAccessLevelChanged()
        {
            RaisePropertyChanged(nameof(CanChangeAccount));
            RaisePropertyChanged(nameof(CanRemoveAccount));
            RaisePropertyChanged(nameof(CanTestAccount));
        }

        /// <summary>
        /// Only the two properties that depend on bot state need re-notifying.
        /// </summary>
        private void OnAlgoBotStateChanged(IAlgoBot bot)
        {
            // A bot with null Info yields null here, so Equals is false and nothing is raised.
            if (AccountId.Equals(bot.Info?.AccountId))
            {
                RaisePropertyChanged(nameof(HasRunningBots));
                RaisePropertyChanged(nameof(CanRemoveAccount));
            }
        }

        /// <summary>
        /// Every model-backed property is re-raised, because the bindings still point at values
        /// read from the old model.
        /// </summary>
        public override void OnModelChanged(AlgoAccountModel oldValue, AlgoAccountModel newValue)
        {
            base.OnModelChanged(oldValue, newValue);

            RaisePropertyChanged(nameof(ConnectionState));
            RaisePropertyChanged(nameof(ConnectionStateStr));
            RaisePropertyChanged(nameof(Server));
            RaisePropertyChanged(nameof(Login));
            RaisePropertyChanged(nameof(DisplayName));
            RaisePropertyChanged(nameof(ToolTip));
        }

        protected override void OnDispose()
        {
            base.OnDispose();

            ServerViewModel.Model.AccountConnectionStateChanged -= OnAccountConnectionStateChanged;
            ServerViewModel.Model.AccessLevelChanged -= OnAccessLevelChanged;
            ServerViewModel.Model.AlgoBotStateChanged -= OnAlgoBotStateChanged;

            (BotsCollection as CollectionView)?.DetachFromSourceCollection();
        }
    }
}
