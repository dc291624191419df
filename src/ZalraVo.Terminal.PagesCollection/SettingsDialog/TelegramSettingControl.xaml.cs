/*
 * Holds a Telegram bot token and chat id for the settings dialog, reading and writing them
 * straight through the named child controls instead of keeping its own copy. The waiting label,
 * its text and the disabled-service flag are fields whose setters raise PropertyChanged, so XAML
 * bound to this control follows ShowWaitingLabel, HideWaitingLabel and IsServiceDisabled. Button
 * clicks are raised again with this control as the sender.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using ZalraVo.Terminal.PagesCollection.Annotations;

namespace ZalraVo.Terminal.PagesCollection.SettingsDialog
{
    /// <summary>
    /// Interaction logic for TelegramSettingControl.xaml
    /// </summary>
    public partial class TelegramSettingControl : UserControl, INotifyPropertyChanged
    {
        private bool _isShowWaitingLabel;
        private string _loadingStr;
        private bool _isServiceDisabled;

        /// <summary>
        /// The test and chat-id buttons are passed on as events, so the owner decides whether the
        /// settings go to the local bot or to the alert service.
        /// </summary>
        public event RoutedEventHandler BtnTestTelegramClick;
        public event RoutedEventHandler BtnGetTelegramChatIdClick;

        public TelegramSettingControl()
        {
            this.InitializeComponent();
            // Bindings in the XAML resolve against this control, as in EmailSettingControl.
            DataContext = this;
        }

        public string BotToken
        {
            // The token lives only in the password box, so this property and the box never
            // disagree.
            get { return telegramBotToken.PasswordStr; }
            set { telegramBotToken.PasswordStr = value; }
        }

        public string ChatId
        {
            get { return textBoxTelegramChatId.Text; }
            set { textBoxTelegramChatId.Text = value; }
        }

        #region WaitingLabel
        public bool IsShowWaitingLabel
        {
            get { return _isShowWaitingLabel; }
            set
            {
                // The value is stored and notified even when unchanged, so bindings always read it
                // again.
                _isShowWaitingLabel = value;
                OnPropertyChanged("IsShowWaitingLabel");
            }
        }

        internal void ShowWaitingLabel(string message)
        {
            IsShowWaitingLabel = true;
            LoadingStr = message;
        }

        /// <summary>
        /// LoadingStr keeps its old text; the next ShowWaitingLabel replaces it.
        /// </summary>
        internal void HideWaitingLabel()
        {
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

        /// <summary>
        /// Only the two inputs are cleared; the waiting label and IsServiceDisabled keep their
        /// state.
        /// </summary>
        public void ResetControls()
        {
            telegramBotToken.PasswordStr = string.Empty;
            textBoxTelegramChatId.Text = string.Empty;
        }

        /// <summary>
        /// True only when both the bot token and the chat id are null or empty.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // A token with no chat id, or a chat id with no token, makes this false.
                return string.IsNullOrEmpty(telegramBotToken.PasswordStr) &&
                    string.IsNullOrEmpty(textBoxTelegramChatId.Text);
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

        private void BtnTestTelegram_OnClick(object sender, RoutedEventArgs e)
        {
            // With no subscriber the click does nothing.
            BtnTestTelegramClick?.Invoke(this, e);
        }

        private void BtnGetTelegramChatId_OnClick(object sender, RoutedEventArgs e)
        {
            BtnGetTelegramChatIdClick?.Invoke(this, e);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // propertyName falls back to the caller's name, but every setter here passes its name
            // explicitly.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
