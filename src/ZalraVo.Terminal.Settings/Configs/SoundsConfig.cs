/*
 * Keeps per-event sound settings for trading events. A static table maps event types to default
 * wave file names, and the serialized list of EventSound entries is topped up from that table. The
 * constructor and LoadDefaults add any missing event and fill blank file names. The indexer
 * creates an entry on first read, so callers always get an object back.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using ZalraVo.Terminal.Common;

namespace ZalraVo.Terminal.Settings.Configs
{
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class SoundsConfig : BaseConfig
    {
        /// <summary>
        /// Six event types have a built-in file name; GetDefaultSoundByType returns an empty string
        /// for any other type.
        /// </summary>
        private static Dictionary<TradingEventType, string> _defaultSounds = new Dictionary<TradingEventType, string>
        {
            {TradingEventType.Connect, "connect.wav"},
            {TradingEventType.Disconnect, "disconnect.wav"},
            {TradingEventType.TradingSuccess, "ok.wav"},
            {TradingEventType.TradingFail, "error.wav"},
            {TradingEventType.Timeout, "timeout.wav"},
            {TradingEventType.EconomicCalendar, "calendar.wav"},
        };

        [DataMember(Name = "EnableSounds")]
        private bool _enableSounds;
        [DataMember(Name = "Sounds")]
        private List<EventSound> _sounds = new List<EventSound>();
        public bool EnableSounds
        {
            get { return _enableSounds; }
            set { _enableSounds = value; }
        }

        public List<EventSound> Sounds => _sounds;

        public SoundsConfig()
        {
            LoadDefaults();
        }

        internal override void LoadDefaults()
        {
            base.LoadDefaults();
            // Data-contract deserialization runs no constructors or field initializers, so the
            // list can be null when defaults are reapplied after loading.
            if (_sounds == null)
                _sounds = new List<EventSound>();
            foreach (var defaultSound in _defaultSounds)
            {
                var sound = _sounds.Find(s => s.Event == defaultSound.Key);
                // New entries copy the current EnableSounds flag; when the constructor runs, that
                // flag is still false, so entries added there start disabled.
                if (sound == null)
                    _sounds.Add(new EventSound { Event = defaultSound.Key, IsEnabled = EnableSounds, Sound = defaultSound.Value });
                else if (string.IsNullOrEmpty(sound.Sound))
                    sound.Sound = _defaultSounds[sound.Event];
            }
        }

        public static string GetDefaultSoundByType(TradingEventType type)
        {
            if (_defaultSounds.ContainsKey(type))
                return _defaultSounds[type];
            return "";
        }

        public EventSound this[TradingEventType type]
        {
            get
            {
                var sound = _sounds.FirstOrDefault(e => e.Event == type);
                if (sound == null)
                {
                    // An event missing from the list is added here with its default file, so even
                    // a plain read grows the list.
                    sound = new EventSound { Event = type, Sound = GetDefaultSoundByType(type) };
                    _sounds.Add(sound);
                }
                return sound;
            }
            set
            {
                var sound = _sounds.FirstOrDefault(e => e.Event == type);
                if (sound == null)
                    _sounds.Add(value);
                else
                {
                    // Replacing an entry moves it to the end of the list rather than keeping its
                    // position.
                    _sounds.Remove(sound);
                    _sounds.Add(value);
                }
            }
        }
    }
}
