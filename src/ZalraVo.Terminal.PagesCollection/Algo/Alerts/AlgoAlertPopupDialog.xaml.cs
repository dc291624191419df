/*
 * Shows alert pop-up windows that stay open side by side and tracks them in one static list shared
 * by every instance, capped at 100. ShowPopup builds a window, sets its owner, subscribes to
 * Closed, records it and shows it. The Closed handler unsubscribes and removes the window from the
 * list. The OK command closes only its own window, while Close All closes every tracked one.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using ZalraVo.Terminal.Logger;
using DevExpress.Xpf.Core;
using DevExpress.Mvvm;
using ZalraVo.Terminal.PagesCollection.Annotations;

namespace ZalraVo.Terminal.PagesCollection.Algo.Alerts
{
    /// <summary>
    /// Interaction logic for AlgoAlertPopupDialog.xaml
    /// </summary>
    public partial class AlgoAlertPopupDialog : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Holds every pop-up shown and not yet closed; entries leave only through Popup_Closed.
        /// </summary>
        private static readonly List<AlgoAlertPopupDialog> _popups =
            new List<AlgoAlertPopupDialog>(MaxPopupsCount);

        private string _notification;
        private string _notificationTitle;
        private ICommand _okCommand;
        private ICommand _closeAllCommand;

        private const int MaxPopupsCount = 100;

        private AlgoAlertPopupDialog()
        {
            InitializeComponent();
        }

        private AlgoAlertPopupDialog(string notificationTitle, string notification)
            : this()
        {
            this.NotificationTitle = notificationTitle;
            this.Notification = notification;
        }

        public string Notification
        {
            get { return _notification; }
            set
            {
                _notification = value;
                // CallerMemberName fills in the property name, so bindings on the title and text
                // refresh.
                OnPropertyChanged();
            }
        }

        public string NotificationTitle
        {
            get { return _notificationTitle; }
            set
            {
                _notificationTitle = value;
                OnPropertyChanged();
            }
        }

        public ICommand OkCommand
        {
            get
            {
                // Created on first read and cached, so bindings always get the same command
                // object.
                return _okCommand ??
                       (_okCommand = new DelegateCommand(OnOkCommand));
            }
        }

        public ICommand CloseAllCommand
        {
            get
            {
                return _closeAllCommand ??
                       (_closeAllCommand = new DelegateCommand(OnCloseAllCommand));
            }
        }

        private void OnOkCommand() => Close();

        private void OnCloseAllCommand() => CloseAllPopups();

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public static void ShowPopup(string notificationTitle, string notification, Window owner = null)
        {
            // At the cap the oldest pop-up is closed, and Popup_Closed then removes it from the
            // list.
            if (_popups.Count == MaxPopupsCount)
            {
                _popups[0].Close();
            }

            // Falls back to the application's main window; the owner stays null if there is no
            // current Application.
            var popup = new AlgoAlertPopupDialog(notificationTitle, notification) { Owner = owner ?? Application.Current?.MainWindow };
            popup.Closed += Popup_Closed;

            _popups.Add(popup);

            popup.Show();
        }

        private static void Popup_Closed(object sender, System.EventArgs e)
        {
            if (sender is AlgoAlertPopupDialog popup)
            {
                // Detaching the static handler keeps the closed window from being referenced
                // again.
                popup.Closed -= Popup_Closed;
                _popups.Remove(popup);
            }
        }

        private static void CloseAllPopups()
        {
            // Iterates a copy because each Close removes an entry from the list through
            // Popup_Closed. A failed close is logged and the loop moves on to the next pop-up.
            foreach (var popup in new List<AlgoAlertPopupDialog>(_popups))
            {
                try
                {
                    popup.Close();
                }
                catch (System.Exception exception)
                {
                    LoggerClass.Instance.DebugFormat(LogSource.Algo, "Failed to close pop-up: {0}", exception);
                }
            }
        }
    }
}
