/*
 * Plays a sound file whenever the view model raises PropertyChanged for Sound. The constructor
 * subscribes to the event, and the handler points the player at the new path and starts it.
 */
using System;
using System.ComponentModel;
using System.Media;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.ViewModels;

namespace ZalraVo.Terminal
{
    public class EventSoundsPlayer
    {
        private SoundViewModel _viewModel;
        private SoundPlayer _player = new SoundPlayer();

        public EventSoundsPlayer(SoundViewModel viewModel)
        {
            this._viewModel = viewModel;
            // The subscription keeps this player reachable from the view model's event for as long
            // as the view model lives.
            _viewModel.PropertyChanged += OnViewModel_PropertyChanged;
        }

        private void OnViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // nameof yields "Sound", so changes to any other property are ignored.
            if (e.PropertyName == nameof(_viewModel.Sound))
            {
                try
                {
                    _player.SoundLocation = _viewModel.Sound;
                    _player.Play();
                }
                catch (Exception ex)
                {
                    // Errors from setting the location or playing are logged at debug level with
                    // the path and are not rethrown.
                    LoggerClass.Instance.DebugFormat(LogSource.UI, "EventSoundsPlayer can't play {0}. An exception occurred {1}", _player.SoundLocation, ex);
                }
            }
        }
    }

}
