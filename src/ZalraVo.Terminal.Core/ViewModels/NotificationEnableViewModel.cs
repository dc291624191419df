/*
 * Holds one named item's on/off flags for push, email and Telegram notifications as plain
 * properties that raise no change notifications.
 */
using ZalraVo.Terminal.Misc.ViewModels;

namespace ZalraVo.Terminal.Core.ViewModels
{
    public class NotificationEnableViewModel : ViewModelBase
    {
        public string Name { get; set; }
        public bool IsPushEnable { get; set; }
        public bool IsEmailEnable { get; set; }
        public bool IsTelegramEnable { get; set; }
    }
}
