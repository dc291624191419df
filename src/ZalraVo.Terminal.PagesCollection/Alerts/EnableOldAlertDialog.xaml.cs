/*
 * Asks whether an older alert should be enabled again, with wording chosen by alert type.
 * Order-status alerts get an order or position message filled with the alert's order text, and
 * economic-calendar alerts get a fixed message. Yes returns DialogResult true. No and Remove both
 * return false, and only Remove sets IsRemoveAlert, so callers must check that flag to tell them
 * apart.
 */
using System.Windows;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.PagesCollection.Alerts
{
    public partial class EnableOldAlertDialog
    {
        public Alert DialogAlert { get; set; }
        public bool IsRemoveAlert { get; private set; }

        public EnableOldAlertDialog(Alert alert)
        {
            InitializeComponent();
            DialogAlert = alert;
            Init();
        }

        private void Init()
        {
            // The flag is reset before the text is built, so it stays false unless the Remove
            // button is pressed.
            IsRemoveAlert = false;
            // If the alert is null, or its type is neither OrderStatus nor EconomicCalendarEvent,
            // the message text stays empty.
            if (DialogAlert != null)
            {
                // For order-status alerts the localized template receives the alert's order
                // description, with volumes shown in lots or not according to the trading config.
                if (DialogAlert.AlertType == AlertType.OrderStatus)
                {
                    // Position and NetPosition use the position wording. Every other order type
                    // uses the order wording.
                    txtMsg.Text = string.Format(
                        DialogAlert.OrderType == AlertOrderType.Position || DialogAlert.OrderType == AlertOrderType.NetPosition
                            ? WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrEnableOldPositionAlertDialogMessage")
                            : WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrEnableOldOrderAlertDialogMessage"),
                        DialogAlert.AlertOrderToLocalizedString(Config.Instance.Trading.IsVolumeInLots));
                }
                else if(DialogAlert.AlertType == AlertType.EconomicCalendarEvent)
                {
                    txtMsg.Text = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "enableOldEconomicCalendarAlertMessage2");
                }
            }
        }

        private void BtnYes_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void BtnNo_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void BtnRemoveAlert_OnClick(object sender, RoutedEventArgs e)
        {
            // DialogResult false matches No, so IsRemoveAlert is the only thing that marks a
            // removal.
            DialogResult = false;
            IsRemoveAlert = true;
            Close();
        }
    }
}
