/*
 * Reuses the upcoming-IPO grid view model for recent IPOs, changing only its grid settings; the
 * base class checks for this type to title the details window.
 */
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.News.ViewModels
{
    public class RecentIposViewModel : UpcomingIposViewModel
    {
        public RecentIposViewModel(IController controller)
            : base(controller, Config.Instance.ToolBox.RecentIpos)
        { }
    }
}
