/*
 * Edits the terminal's sound settings: one global on/off switch and, for each trading event, an
 * enabled flag and a sound file. SoundsConfigViewModel copies the SoundsConfig into an
 * EventSoundViewModel per entry. Edits stay in these view models until SaveToModel pushes them
 * back. Two stateless ICommand objects are shared by all rows and get the target row as their
 * command parameter.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.Core.ViewModels
{
    public class EventSoundViewModel : ViewModelBase<EventSound>
    {
        private bool _isEnabled;
        private string _eventString;
        private TradingEventType _event;
        private string _sound;

        /// <summary>
        /// Static, so one prompt text is shared by every row's sound list; it is always the first
        /// entry.
        /// </summary>
        public static string ChooseOtherSoundPrompt { get; set; } = "...";

        public bool IsEnabled
        {
            get { return this._isEnabled; }
            set { this._isEnabled = value; RaisePropertyChanged(nameof(IsEnabled)); }
        }

        public string EventString
        {
            get { return this._eventString; }
            set { this._eventString = value; RaisePropertyChanged("TypeString"); }
        }

        /// <summary>
        /// Looks up the lower-cased enum name in the current UI culture's "Strings" resources; if
        /// the lookup throws, the raw enum name is shown.
        /// </summary>
        public string EventStr { get { try { return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", this._event.ToString().ToLower(), WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture); } catch { return this._event.ToString(); } } }

        public TradingEventType Event
        {
            get { return this._event; }
            set { this._event = value; RaisePropertyChanged(nameof(EventStr)); }
        }

        public string Sound
        {
            get { return this._sound; }
            set { this._sound = value; RaisePropertyChanged(nameof(Sound)); }
        }

        /// <summary>
        /// Builds a fresh list on each read: the prompt, then the configured sounds, then the row's
        /// current sound if it is not already listed. For example, with configured sounds a.wav and
        /// b.wav and a current sound of c.wav, the list is "...", a.wav, b.wav, c.wav.
        /// </summary>
        public IEnumerable<string> AvailableSounds
        {
            get
            {
                var sounds = new List<string>(Config.GetSounds());
                sounds.Insert(0, ChooseOtherSoundPrompt);
                if (!string.IsNullOrEmpty(_sound) && !sounds.Contains(_sound))
                    sounds.Add(_sound);
                return sounds;
            }
        }

        /// <summary>
        /// Copies the model values so edits do not reach the model before SaveToModel.
        /// </summary>
        public EventSoundViewModel(EventSound model)
            : base(model)
        {
            this._isEnabled = model.IsEnabled;
            this._eventString = model.Event.ToString();
            this._event = model.Event;
            this._sound = model.Sound;
        }

        /// <summary>
        /// Writes back only IsEnabled and Sound; the event type is never changed from here.
        /// </summary>
        public override void SaveToModel()
        {
            Model.IsEnabled = _isEnabled;
            Model.Sound = _sound;
        }
    }

    public class ToggleEnableEventSoundCommand : ICommand
    {
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event System.EventHandler CanExecuteChanged;

        /// <summary>
        /// Ignores any parameter that is not an EventSoundViewModel. Otherwise it flips IsEnabled,
        /// whose setter raises the change notification.
        /// </summary>
        public void Execute(object parameter)
        {
            var model = parameter as EventSoundViewModel;
            if (model != null)
                model.IsEnabled = !model.IsEnabled;
        }
    }

    public class ChosseOtherSoundCommand : ICommand
    {
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event System.EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
        }
    }

    public class SoundsConfigViewModel : ViewModelBase<SoundsConfig>
    {
        private bool _enableSounds;
        private ObservableCollection<EventSoundViewModel> _events;
        private readonly ToggleEnableEventSoundCommand _toggleEnableEventSoundCommand;
        private readonly ChosseOtherSoundCommand _chosseOtherSoundCommand;

        public bool EnableSounds
        {
            get { return _enableSounds; }
            set
            {
                _enableSounds = value;
                RaisePropertyChanged(nameof(EnableSounds));
            }
        }

        public ObservableCollection<EventSoundViewModel> Events
        {
            get
            {
                return this._events;
            }
            set
            {
                this._events = value;
            }
        }

        public IEnumerable<string> AvailableSounds
        {
            get
            {
                return Config.GetSounds();
            }
        }

        public ToggleEnableEventSoundCommand ToggleEnableEventSoundCommand
        {
            get { return _toggleEnableEventSoundCommand; }
        }

        public ChosseOtherSoundCommand ChosseOtherSoundCommand
        {
            get { return _chosseOtherSoundCommand; }
        }

        public SoundsConfigViewModel()
            : this(Config.Instance.Sounds)
        {
        }

        /// <summary>
        /// Wraps each configured EventSound in its own row view model, keeping the configuration
        /// order.
        /// </summary>
        public SoundsConfigViewModel(SoundsConfig sounds)
            : base(sounds)
        {
            this._enableSounds = sounds.EnableSounds;
            _events = new ObservableCollection<EventSoundViewModel>(sounds.Sounds.Select(e => new EventSoundViewModel(e)));
            _toggleEnableEventSoundCommand = new ToggleEnableEventSoundCommand();
            _chosseOtherSoundCommand = new ChosseOtherSoundCommand();
        }

        /// <summary>
        /// The global flag is written to Config.Instance.Sounds, while each row saves into the
        /// EventSound it was built from.
        /// </summary>
        public override void SaveToModel()
        {
            Config.Instance.Sounds.EnableSounds = EnableSounds;
            foreach (var item in _events)
                item.SaveToModel();
        }
    }
}
