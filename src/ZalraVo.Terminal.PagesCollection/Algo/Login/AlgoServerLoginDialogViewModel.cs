/*
 * Backs the dialog that registers a new algo server connection or edits an existing one, writing
 * each field straight through to an AlgoServerConfig model. The constructor takes the controller's
 * current server names and subscribes to its add and remove notifications, so the duplicate-name
 * check stays current while the dialog is open. Validation goes through the IDataErrorInfo
 * indexer, which the bindings query for each property. The Connect and Cancel commands only raise
 * events for the view to act on. OnDispose must run to detach from the controller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Mvvm;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Misc.ViewModels;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection.Algo.Login
{
    public class AlgoServerLoginDialogViewModel : ViewModelBase<AlgoServerConfig>, IDataErrorInfo
    {
        #region Construction

        private readonly IController _controller;
        /// <summary>
        /// Server names the controller already knows, used to reject a duplicate name when
        /// registering.
        /// </summary>
        private readonly HashSet<string> _existingNames = new HashSet<string>();

        /// <summary>
        /// A null config means register mode, with a fresh default model. A supplied config means
        /// edit mode, where that config is edited in place.
        /// </summary>
        public AlgoServerLoginDialogViewModel(IController controller, AlgoServerConfig algoServerConfig = null)
            : base(algoServerConfig ?? AlgoServerConfig.CreateDefault(false))
        {
            _controller = controller;
            _controller.SubscribeOnAlgoServerAdded(OnAlgoServerAdded);
            _controller.SubscribeOnAlgoServerRemoved(OnAlgoServerRemoved);
            // Snapshot of the controller's server names; from here on the two handlers keep it
            // updated.
            _existingNames = new HashSet<string>(_controller.GetAlgoServers().Keys);

            Title = LocalizeDictionary.GetLocalizedString("Strings", algoServerConfig == null ? "registerAlgoServerConnection" : "changeAlgoServerConnection", null);
            Servers = _controller.GetPredefinedAlgoServers();
            // In edit mode the name cannot change, which also switches off the duplicate-name
            // check in the indexer.
            IsNameReadonly = algoServerConfig != null;

            ConnectCommand = new DelegateCommand(OnConnectCommand);
            CancelCommand = new DelegateCommand(OnCancelCommand);
        }

        /// <summary>
        /// Removes both controller subscriptions so the controller no longer calls into a disposed
        /// view model.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();

            _controller.UnsubscribeOnAlgoServerAdded(OnAlgoServerAdded);
            _controller.UnsubscribeOnAlgoServerRemoved(OnAlgoServerRemoved);
        }

        private void OnAlgoServerAdded(IAlgoServerModel model)
        {
            // HashSet.Add returns false for a name already held, so Name is re-raised only when
            // the set really changes. Re-raising makes the binding re-query validation, so a "name
            // already exists" error can appear or clear while the user is typing.
            if (_existingNames.Add(model.Name))
                RaisePropertyChanged(nameof(Name));
        }

        private void OnAlgoServerRemoved(string serverName)
        {
            // Same as the add handler: removing a held name re-raises Name, so a name that was
            // taken can become valid.
            if (_existingNames.Remove(serverName))
                RaisePropertyChanged(nameof(Name));
        }

        #endregion

        #region Properties

        public string Title { get; }
        public IEnumerable<string> Servers { get; }
        public bool IsNameReadonly { get; }

        /// <summary>
        /// Each setter returns early on an equal value, so bindings see no redundant change
        /// notifications.
        /// </summary>
        public string Name
        {
            get => this.Model.Name;
            set
            {
                if (this.Model.Name == value)
                    return;

                this.Model.Name = value;
                this.RaisePropertyChanged(nameof(Name));
            }
        }

        public string Server
        {
            get => this.Model.ServerAddress;
            set
            {
                if (this.Model.ServerAddress == value)
                    return;

                this.Model.ServerAddress = value;
                this.RaisePropertyChanged(nameof(Server));
            }
        }

        public ushort Port
        {
            get => this.Model.Port;
            set
            {
                if (this.Model.Port == value)
                    return;

                this.Model.Port = value;
                this.RaisePropertyChanged(nameof(Port));
            }
        }

        public string Login
        {
            get => this.Model.Login;
            set
            {
                if (this.Model.Login == value)
                    return;

                this.Model.Login = value;
                this.RaisePropertyChanged(nameof(Login));

                // A new login clears the password. The password field then shows as empty, and its
                // validation asks for it again.
                Password = null;
            }
        }

        public string Password
        {
            get => this.Model.Password;
            set
            {
                if (this.Model.Password == value)
                    return;

                this.Model.Password = value;
                this.RaisePropertyChanged(nameof(Password));
            }
        }

        public bool IsSavePassword
        {
            get => this.Model.SavePassword;
            set
            {
                if (this.Model.SavePassword == value)
                    return;

                this.Model.SavePassword = value;
                this.RaisePropertyChanged(nameof(IsSavePassword));
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Connect only raises this event; the command itself does no validation check.
        /// </summary>
        public event EventHandler ConnectEvent;
        public DelegateCommand ConnectCommand { get; }
        private void OnConnectCommand()
        {
            ConnectEvent?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler CloseEvent;
        public DelegateCommand CancelCommand { get; }
        private void OnCancelCommand()
        {
            CloseEvent?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region implementation IDataErrorInfo

        public string Error => null;

        /// <summary>
        /// Returns a localized message for the named property, or null when it is valid. Port and
        /// IsSavePassword, like any other name, always return null.
        /// </summary>
        public string this[string name]
        {
            get
            {
                string res = null;
                switch (name)
                {
                    case nameof(Name):
                        // The empty check comes first. For example, "   " reports a missing name
                        // even in edit mode, while an existing name is reported only when the name
                        // is editable.
                        if (string.IsNullOrWhiteSpace(Name))
                            res = LocalizeDictionary.GetLocalizedString("Strings", "specifyAlgoServerName", null);
                        else if (!IsNameReadonly && _existingNames.Contains(Name))
                            res = LocalizeDictionary.GetLocalizedString("Strings", "specifiedAlgoServerNameAlreadyExists", null);
                        break;
                    case nameof(Server):
                        if (string.IsNullOrWhiteSpace(Server))
                            res = LocalizeDictionary.GetLocalizedString("Strings", "specifyServer", null);
                        break;
                    case nameof(Login):
                        if (string.IsNullOrWhiteSpace(Login))
                            res = LocalizeDictionary.GetLocalizedString("Strings", "specifyLogin", null);
                        break;
                    case nameof(Password):
                        if (string.IsNullOrWhiteSpace(Password))
                            res = LocalizeDictionary.GetLocalizedString("Strings", "specifyPassword", null);
                        break;
                }
                return res;
            }
        }

        #endregion
    }
}
