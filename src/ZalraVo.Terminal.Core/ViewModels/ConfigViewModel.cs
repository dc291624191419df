/*
 * Wraps a Config profile and exposes a SoundsConfigViewModel built once from its Sounds section;
 * replacing it through the setter raises no change notification.
 */
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.Core.ViewModels
{
    public class ConfigViewModel : ViewModelBase
    {
        public ConfigViewModel(Config profile)
        {
            _soundsViewModel = new SoundsConfigViewModel(profile.Sounds);
        }

        private SoundsConfigViewModel _soundsViewModel;

        public SoundsConfigViewModel SoundsViewModel
        {
            get { return _soundsViewModel; }
            set { _soundsViewModel = value; }
        }
    }
}
