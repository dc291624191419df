/*
 * Holds what the user enters in the password prompt for an existing server config. The name,
 * server, port and login come read-only from the model. The password and the save flag are kept in
 * fields of this view model and are never written back to the config. Both are seeded from the
 * config when the view model is built. Only the password is validated, and connect or cancel is
 * signalled to the view by events.
 */
using System;
using System.ComponentModel;
using DevExpress.Mvvm;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Misc.ViewModels;

using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection.Algo.Login
{
    public class AlgoServerPasswordDialogViewModel : ViewModelBase<AlgoServerConfig>, IDataErrorInfo
    {
        private bool _isSavePassword;
        /// <summary>
        /// The entered password lives in this ProtectedString rather than in the model. The window
        /// hands out this same instance as its Password.
        /// </summary>
        private ProtectedString _password = new ProtectedString();

        public AlgoServerPasswordDialogViewModel(AlgoServerConfig algoServerConfig)
            : base(algoServerConfig)
        {
            // Seeding goes through the property setters. A password equal to the initial value of
            // the empty ProtectedString causes no change notification.
            Password = algoServerConfig.Password;
            IsSavePassword = algoServerConfig.SavePassword;

            ConnectCommand = new DelegateCommand(OnConnectCommand);
            CancelCommand = new DelegateCommand(OnCancelCommand);
        }

        #region Properties

        public string Name => Model.Name;
        public string Server => Model.ServerAddress;
        public ushort Port => Model.Port;
        public string Login => Model.Login;
        public ProtectedString ProtectedPassword => _password;

        /// <summary>
        /// Reads and writes the protected value directly, comparing against it to skip unchanged
        /// assignments.
        /// </summary>
        public string Password
        {
            get => _password.Value;
            set
            {
                if (_password.Value == value)
                    return;

                _password.Value = value;
                RaisePropertyChanged(nameof(Password));
            }
        }

        public bool IsSavePassword
        {
            get => _isSavePassword;
            set
            {
                if (_isSavePassword == value)
                    return;

                _isSavePassword = value;
                RaisePropertyChanged(nameof(IsSavePassword));
            }
        }

        #endregion

        #region Commands

        public event EventHandler ConnectEvent;
        public DelegateCommand ConnectCommand { get; }
        /// <summary>
        /// Only raises the event; whether the password is filled in is left to the view.
        /// </summary>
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
        /// Only Password is checked. A null, empty or whitespace value yields the localized
        /// "specify password" message, and every other name returns null.
        /// </summary>
        public string this[string name]
        {
            get
            {
                string res = null;
                switch (name)
                {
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
