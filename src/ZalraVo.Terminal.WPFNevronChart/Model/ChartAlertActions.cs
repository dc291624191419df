/*
 * Alert actions, each with a Description text. The values other than None are distinct powers of
 * two, so a bitwise OR of several stays decodable; for example Sound | File is 3.
 */
using System.ComponentModel;

namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    public enum ChartAlertActions
    {
        [Description("AlertAction_None")]
        None = 0,

        [Description("AlertAction_Sound")]
        Sound = 1,

        [Description("AlertAction_File")]
        File = 2,

        [Description("AlertAction_EmailNotification")]
        MailNotification = 4,

        [Description("AlertAction_Notification")]
        Notification = 8,

        [Description("AlertAction_PushNotification")]
        PushNotification = 16,

        [Description("AlertAction_TelegramNotification")]
        TelegramNotification = 32
    }
}
