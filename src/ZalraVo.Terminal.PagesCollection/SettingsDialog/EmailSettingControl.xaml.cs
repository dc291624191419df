/*
 * A WPF user control for entering SMTP email settings that also exposes bindable state for a
 * waiting message and a service-disabled flag. The constructor makes the control its own binding
 * source, and the setters of IsShowWaitingLabel, LoadingStr and IsServiceDisabled each raise
 * PropertyChanged. ResetControls blanks every input, while IsEmpty looks only at server, login and
 * password.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using ZalraVo.Terminal.PagesCollection.Annotations;

namespace ZalraVo.Terminal.PagesCollection.SettingsDialog
{
    /// <summary>
    /// Interaction logic for EmailSettingControl.xaml
    /// </summary>
    public partial class EmailSettingControl : UserControl, INotifyPropertyChanged
    {
        private bool _isShowWaitingLabel;
        private string _loadingStr;
        private bool _isServiceDisabled;

        public EmailSettingControl()
        {
            this.InitializeComponent();
            // With the control as its own DataContext, bindings resolve against these properties
            // without a separate view model.
            DataContext = this;
        }

        #region WaitingLabel
        public bool IsShowWaitingLabel
        {
            get { return _isShowWaitingLabel; }
            set
            {
                _isShowWaitingLabel = value;
                OnPropertyChanged("IsShowWaitingLabel");
            }
        }

        internal void ShowWaitingLabel(string message)
        {
            IsShowWaitingLabel = true;
            // The flag is set before the text, so bindings may briefly see the label shown with
            // the previous message.
            LoadingStr = message;
        }

        internal void HideWaitingLabel()
        {
            // LoadingStr is left as it was, so the last message stays until the next
            // ShowWaitingLabel call.
            IsShowWaitingLabel = false;
        }
        #endregion

        public string LoadingStr
        {
            get { return _loadingStr; }
            set
            {
                _loadingStr = value;
                OnPropertyChanged("LoadingStr");
            }
        }

        public void ResetControls()
        {
            textBoxEmailSmtpServer.Text = string.Empty;
            textBoxEmailSmtpLogin.Text = string.Empty;
            emailPassword.PasswordStr = string.Empty;
            checkBoxEmailEnableSsl.IsChecked = false;
            textBoxEmailFrom.Text = string.Empty;
            textBoxEmailTo.Text = string.Empty;
        }

        public bool IsEmpty
        {
            get
            {
                // True only when all three are null or empty; for example, a form with just the
                // From and To addresses filled still counts as empty.
                return string.IsNullOrEmpty(textBoxEmailSmtpServer.Text) &&
                    string.IsNullOrEmpty(textBoxEmailSmtpLogin.Text) &&
                    string.IsNullOrEmpty(emailPassword.PasswordStr);
            }
        }

        public bool IsServiceDisabled
        {
            get { return _isServiceDisabled; }
            set
            {
                _isServiceDisabled = value;
                OnPropertyChanged("IsServiceDisabled");
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // With no subscribers the event is null and the call does nothing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
