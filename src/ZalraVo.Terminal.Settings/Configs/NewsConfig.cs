/*
 * Holds news and economic-calendar settings: feature flags, per-source languages, a refresh period
 * and a list of calendar country codes, all persisted through data contracts. The language
 * properties accept only languages whose LanguageName appears in the matching list from Config,
 * and fall back to English/en-US otherwise. The refresh period is clamped to 1–1000 minutes when
 * read and in LoadDefaults. A favorite-news profile is kept apart from the contract and is read
 * from and written to its own file by LoadFavoriteNews and SaveFavoriteNews.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Xml;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Settings.Profiles;


namespace ZalraVo.Terminal.Settings.Configs
{
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class NewsConfig : BaseConfig
    {
        /// <summary>
        /// The defaults are private constants; only the two period bounds below are public.
        /// </summary>
        private const bool DefaultEnableLiveNewsAnalytics = true;
        private const bool DefaultEnableEconomicCalendar = true;
        private const string DefaultLanguageName = "English";
        private const string DefaultCulture = "en-US";
        private const int DefaultUpdateNewsPeriodInMinutes = 60;

        /// <summary>
        /// These are inclusive bounds applied by CorrectUpdateNewsPeriodInMinutes.
        /// </summary>
        public const int MinUpdateNewsPeriodInMinutes = 1;
        public const int MaxUpdateNewsPeriodInMinutes = 1000;

        [DataMember(Name = "EnableLiveNewsAnalytics")]
        private bool _enableLiveNewsAnalytics;
        [DataMember(Name = "LiveNewsAnalyticsLanguage")]
        private NewsLanguage _liveNewsAnalyticsLanguage;
        [DataMember(Name = "EnableEconomicCalendar")]
        private bool _enableEconomicCalendar;
        [DataMember(Name = "EconomicCalendarLanguage")]
        private NewsLanguage _economicCalendarLanguage;
        [DataMember(Name = "LiveCryptoNewsLanguage")]
        private NewsLanguage _liveCryptoNewsLanguage;
        [DataMember(Name = "CryptoPanicNewsLanguage")]
        private NewsLanguage _cryptoPanicNewsLanguage;
        [DataMember(Name = "UpdateNewsPeriodInMinutes")]
        private int _updateNewsPeriodInMinutes;
        /// <summary>
        /// After a load this stays null when the member is absent; the property and LoadDefaults
        /// then substitute the default list.
        /// </summary>
        [DataMember(Name = "CalendarCountryCodes")]
        private List<string> _calendarCountryCodes;

        /// <summary>
        /// Builds a new object on each call, so two properties never share one default instance.
        /// </summary>
        private NewsLanguage GetDefaultNewsLanguage()
        {
            return new NewsLanguage {LanguageName = DefaultLanguageName, Culture = DefaultCulture};
        }

        /// <summary>
        /// Returns a new list on every call, so edits to one config's list never change the
        /// defaults handed out later.
        /// </summary>
        private List<string> GetDefaultCalendarCountryCodes()
        {
            return new List<string>
            {
                "BE",
                "IN",
                "GR",
                "CH",
                "ZA",
                "HU",
                "RU",
                "CL",
                "BR",
                "ID",
                "FR",
                "ES",
                "IL",
                "IR",
                "IT",
                "IE",
                "EE",
                "RO",
                "QA",
                "JP",
                "EMU",
                "NZ",
                "CA",
                "PL",
                "TR",
                "CN",
                "HK",
                "LT",
                "CZ",
                "KR",
                "DK",
                "IS",
                "CO",
                "FI",
                "AU",
                "PE",
                "AE",
                "PT",
                "LV",
                "NO",
                "DE",
                "AR",
                "MX",
                "US",
                "UK",
                "SE",
                "SK",
                "AT",
                "SG",
                "NL",
                "CO"
            };
        }

        public bool EnableLiveNewsAnalytics
        {
            get { return _enableLiveNewsAnalytics; }
            set { _enableLiveNewsAnalytics = value; }
        }

        public NewsLanguage LiveNewsAnalyticsLanguage
        {
            get
            {
                // A language counts as valid only if its LanguageName is a key in Config's list. A
                // null or unlisted value is replaced by the default and, unlike the other language
                // getters, stored back into the field.
                if(_liveNewsAnalyticsLanguage == null || !Config.GetLiveNewsAnalyticsLanguages().ContainsKey(_liveNewsAnalyticsLanguage.LanguageName))
                {
                    return _liveNewsAnalyticsLanguage = GetDefaultNewsLanguage();
                }
                return _liveNewsAnalyticsLanguage;
            }
            set
            {
                // The setter applies the same check, so assigning null or an unknown language
                // stores English/en-US instead.
                _liveNewsAnalyticsLanguage = value != null && Config.GetLiveNewsAnalyticsLanguages().ContainsKey(value.LanguageName) ? value : GetDefaultNewsLanguage();
            }
        }

        public bool EnableEconomicCalendar
        {
            get { return _enableEconomicCalendar; }
            set { _enableEconomicCalendar = value; }
        }

        public NewsLanguage EconomicCalendarLanguage
        {
            get
            {
                if (_economicCalendarLanguage == null || !Config.GetEconomicCalendarLanguages().ContainsKey(_economicCalendarLanguage.LanguageName))
                {
                    // Returns the default without storing it, so the field keeps its null or
                    // unlisted value until it is set.
                    return GetDefaultNewsLanguage();
                }
                return _economicCalendarLanguage;
            }
            set
            {
                _economicCalendarLanguage = value != null && Config.GetEconomicCalendarLanguages().ContainsKey(value.LanguageName) ? value : GetDefaultNewsLanguage();
            }
        }

        public NewsLanguage CryptoPanicNewsLanguage
        {
            get
            {

                if (_cryptoPanicNewsLanguage == null || !Config.GetCryptoPanicNewsLanguages().ContainsKey(_cryptoPanicNewsLanguage.LanguageName))
                {
                    return GetDefaultNewsLanguage();
                }
                return _cryptoPanicNewsLanguage;
            }
            set
            {
                _cryptoPanicNewsLanguage = value != null && Config.GetCryptoPanicNewsLanguages().ContainsKey(value.LanguageName) ? value : GetDefaultNewsLanguage();
            }
        }

        /// <summary>
        /// Neither the constructor nor LoadDefaults assigns this field, so a null value is covered
        /// only by this getter.
        /// </summary>
        public NewsLanguage LiveCryptoNewsLanguage
        {
            get
            {

                // Checked against the live news analytics list, not a crypto-specific one; the
                // setter uses the same list.
                if (_liveCryptoNewsLanguage == null || !Config.GetLiveNewsAnalyticsLanguages().ContainsKey(_liveCryptoNewsLanguage.LanguageName))
                {
                    return GetDefaultNewsLanguage();
                }
                return _liveCryptoNewsLanguage;
            }
            set
            {
                _liveCryptoNewsLanguage = value != null && Config.GetLiveNewsAnalyticsLanguages().ContainsKey(value.LanguageName) ? value : GetDefaultNewsLanguage();
            }
        }

        public int UpdateNewsPeriodInMinutes
        {
            get
            {
                // Clamping on read also rewrites the field: a stored 0 reads as 1, 5000 reads as
                // 1000, and the corrected value is kept.
                CorrectUpdateNewsPeriodInMinutes();
                return _updateNewsPeriodInMinutes;
            }
            // The setter does not clamp; an out-of-range value is corrected on the next read or by
            // LoadDefaults.
            set { _updateNewsPeriodInMinutes = value; }
        }

        private void CorrectUpdateNewsPeriodInMinutes()
        {
            if (_updateNewsPeriodInMinutes < MinUpdateNewsPeriodInMinutes) _updateNewsPeriodInMinutes = MinUpdateNewsPeriodInMinutes;
            if (_updateNewsPeriodInMinutes > MaxUpdateNewsPeriodInMinutes) _updateNewsPeriodInMinutes = MaxUpdateNewsPeriodInMinutes;
        }

        /// <summary>
        /// Not a data member, so it is never written with this config; a null value is filled on
        /// first read.
        /// </summary>
        private string _cryptoPanicToken2;
        public string CryptoPanicToken
        {
            get
            {
                if (_cryptoPanicToken2 == null)
                {
                    _cryptoPanicToken2 = SecurityExtension.Protect(SecurityExtension.Decrypt(""), true);
                }

                return _cryptoPanicToken2;
            }
            set { _cryptoPanicToken2 = value; }
        }

        public List<string> CalendarCountryCodes
        {
            // Returns the stored list itself, so callers that add or remove codes change this
            // config directly. Setting null brings the default list back on the next read.
            get { return _calendarCountryCodes ?? (_calendarCountryCodes = GetDefaultCalendarCountryCodes()); }
            set { _calendarCountryCodes = value; }
        }

        /// <summary>
        /// FavoriteNews and GetFavoriteNews return the same instance.
        /// </summary>
        public FavoriteNewsProfile FavoriteNews
        {
            get
            {
                return _favoriteNews;
            }
        }

        /// <summary>
        /// Not a data member; it is persisted only through its own file. Field initializers do not
        /// run under data-contract deserialization, which is why LoadDefaults checks it for null.
        /// </summary>
        private FavoriteNewsProfile _favoriteNews = new FavoriteNewsProfile();

        /// <summary>
        /// Not run for deserialized instances; LoadDefaults restores the same reference-type
        /// defaults for those.
        /// </summary>
        public NewsConfig()
        {
            _enableLiveNewsAnalytics = DefaultEnableLiveNewsAnalytics;
            _liveNewsAnalyticsLanguage = GetDefaultNewsLanguage();
            _enableEconomicCalendar = DefaultEnableEconomicCalendar;
            _economicCalendarLanguage = GetDefaultNewsLanguage();
            _cryptoPanicNewsLanguage = GetDefaultNewsLanguage();
            _updateNewsPeriodInMinutes = DefaultUpdateNewsPeriodInMinutes;
            _calendarCountryCodes = GetDefaultCalendarCountryCodes();
        }

        /// <summary>
        /// Fills each null reference with its default and clamps the period. The two bool fields
        /// are not nullable, so a member absent from loaded data simply stays false here.
        /// </summary>
        internal override void LoadDefaults()
        {
            if (_favoriteNews == null) _favoriteNews = new FavoriteNewsProfile();
            if (_liveNewsAnalyticsLanguage == null) _liveNewsAnalyticsLanguage = GetDefaultNewsLanguage();
            if (_economicCalendarLanguage == null) _economicCalendarLanguage = GetDefaultNewsLanguage();
            if (_cryptoPanicNewsLanguage == null) _cryptoPanicNewsLanguage = GetDefaultNewsLanguage();
            if (_calendarCountryCodes == null) _calendarCountryCodes = GetDefaultCalendarCountryCodes();
            CorrectUpdateNewsPeriodInMinutes();
        }

        public void LoadFavoriteNews(string favoriteNewsFile)
        {
            try
            {
                // If reading or parsing throws, the exception is logged at debug level and the
                // previous profile is kept.
                _favoriteNews =
                    DataContractXmlSerializer<FavoriteNewsProfile>.Deserialize(favoriteNewsFile);
            }
            catch (System.Exception e)
            {
                LoggerClass.Instance.Debug(LogSource.System, e.ToString());
            }

            // Also covers a null result from the deserializer, so the profile is never null after
            // this method returns.
            if (_favoriteNews == null)
                _favoriteNews = new FavoriteNewsProfile();
        }

        public void SaveFavoriteNews(FavoriteNewsProfile favoriteNewsProfile, string favoriteNewsFile)
        {
            // The profile is assigned before writing, so the in-memory profile changes even if the
            // write throws; a failure is only logged.
            _favoriteNews = favoriteNewsProfile;
            try { DataContractXmlSerializer<FavoriteNewsProfile>.Serialize(_favoriteNews, favoriteNewsFile); } catch (System.Exception e) { LoggerClass.Instance.Debug(LogSource.System, e.ToString()); }
        }

        public FavoriteNewsProfile GetFavoriteNews()
        {
            return _favoriteNews;
        }
    }
}
