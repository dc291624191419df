/*
 * Turns trading events into a sound file path. When sounds are enabled and the event has an
 * enabled config entry, the resolved path goes into Sound, which raises a property change for
 * bound views.
 */
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.ViewModels
{
    public class SoundViewModel : ViewModelBase
    {
        private string _sound;

        public string Sound
        {
            get => _sound;
            set
            {
                // The change is raised on every assignment, even when the same path is set again.
                _sound = value;
                RaisePropertyChanged(nameof(Sound));
            }
        }

        public SoundViewModel(INotification model)
        {
            model.SubscribeOnTradingEvent(OnTradingEventHandler);
        }

        public void Init(INotification model)
        {
            // The handler is removed before it is added, so calling Init with the model the
            // constructor already subscribed to does not register it twice, provided unsubscribing
            // removes that earlier registration.
            model.UnsubscribeOnTradingEvent(OnTradingEventHandler);
            model.SubscribeOnTradingEvent(OnTradingEventHandler);
        }

        private void OnTradingEventHandler(object sender, TradingEventArgs e)
        {
            if (Config.Instance.Sounds.EnableSounds)
            {
                var sound = Config.Instance.Sounds[e.Event];
                if (sound != null && sound.IsEnabled)
                {
                    Sound = Config.GetSoundPath(sound.Sound);
                }
            }
        }
    }
}
