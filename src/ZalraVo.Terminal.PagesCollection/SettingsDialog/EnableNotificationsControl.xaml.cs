using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.PagesCollection.Annotations;

namespace ZalraVo.Terminal.PagesCollection.SettingsDialog
{
    /// <summary>
    /// Interaction logic for EnableNotificationsControl.xaml: one row per notification kind, with
    /// the push, e-mail and Telegram channels switched on or off.
    /// </summary>
    public partial class EnableNotificationsControl : UserControl, INotifyPropertyChanged
    {
        private bool _isShowWaitingLabel;
        private string _loadingStr;
        private bool _isServiceDisabled;
        private bool _isModifyVisible;

        /// <summary>
        /// Raised by the Modify button; the server-side copy sends the rows to the alert service.
        /// </summary>
        public event EventHandler ModifyServerAlertUserSettings;

        public EnableNotificationsControl()
        {
            this.InitializeComponent();
            DataContext = this;
        }

        public ObservableCollection<NotificationEnableViewModel> Items { get; } = new ObservableCollection<NotificationEnableViewModel>();

        /// <summary>
        /// Only the server-side copy shows the Modify button; the local rows are saved with the
        /// dialog.
        /// </summary>
        public bool IsModifyVisible
        {
            get { return _isModifyVisible; }
            set
            {
                _isModifyVisible = value;
                OnPropertyChanged("IsModifyVisible");
            }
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
            LoadingStr = message;
        }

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

        public bool IsServiceDisabled
        {
            get { return _isServiceDisabled; }
            set
            {
                _isServiceDisabled = value;
                OnPropertyChanged("IsServiceDisabled");
            }
        }

        private void BtnModify_OnClick(object sender, RoutedEventArgs e)
        {
            // Pending cell edits are committed first, so the rows sent hold what the user sees.
            notificationsGrid.CommitEdit(DataGridEditingUnit.Row, true);
            ModifyServerAlertUserSettings?.Invoke(this, EventArgs.Empty);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
