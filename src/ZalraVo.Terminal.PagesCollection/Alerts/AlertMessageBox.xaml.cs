/*
 * Shows a triggered alert as a window whose title and text come from the alert's triggered info,
 * and records whether the user chose to switch the alert off. No DialogResult is set, so callers
 * read IsSwitchOffAlert once the window has closed.
 */
using System.Windows;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;

namespace ZalraVo.Terminal.PagesCollection.Alerts
{
    public partial class AlertMessageBox
    {
        public Alert MsgBoxAlert { get; set; }
        public bool IsSwitchOffAlert { get; private set; }

        public AlertMessageBox(Alert alert)
        {
            InitializeComponent();
            MsgBoxAlert = alert;
            // Init dereferences the alert and its TriggeredAlertInfo, so neither may be null when
            // the dialog is built.
            Init();
        }

        private void Init()
        {
            IsSwitchOffAlert = false;
            Title = MsgBoxAlert.TriggeredAlertInfo.GetNotificationTitle(MsgBoxAlert.IsTestAlert);
            txtMsg.Text = MsgBoxAlert.TriggeredAlertInfo
                .GetNotificationBody(null,
                    MsgBoxAlert.NotificationSource);
        }

        private void BtnSwitchOff_OnClick(object sender, RoutedEventArgs e)
        {
            IsSwitchOffAlert = true;
            Close();
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
