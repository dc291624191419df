/*
 * Wraps one economic calendar record for display. It converts the record's UTC timestamp into the
 * configured trading time kind and localizes country and volatility text in the calendar's
 * configured language. Every display property reads the model live, so OnModelChanged only needs
 * to raise change notices for all of them through UpdateAllFields. ToClipboardString builds one
 * tab-separated row from the same properties and substitutes a localized "noData" text when the
 * timestamp is missing.
 */
using System;
using System.Text;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Core.Interfaces;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.News.ViewModels
{
    public class EconomicCalendarItemViewModel : ViewModelBase<EconomicCalendarItem>, IClipboardSupportable
    {
        public EconomicCalendarItemViewModel(EconomicCalendarItem model) : base(model)
        {
        }

        public DateTime? Date
        {
            get
            {
                if (Model.DateTimeInUtc != null)
                {
                    // The conversion happens before the time of day is dropped, so the calendar
                    // day follows the trading time kind rather than UTC.
                    var time = TimeCommon.UtcToTimeKind(Model.DateTimeInUtc.Value, Config.Instance.Trading.TradeTimeKind);
                    return new DateTime(time.Year, time.Month, time.Day);
                }
                return null;
            }
        }

        /// <summary>
        /// Uses the same conversion as Date but keeps the time of day, and returns null when the
        /// model has no timestamp.
        /// </summary>
        public DateTime? DateTime => Model.DateTimeInUtc == null ? null : (DateTime?)TimeCommon.UtcToTimeKind(Model.DateTimeInUtc.Value, Config.Instance.Trading.TradeTimeKind);

        public string CountryCode => Model.CountryCode;

        public string CountryName
        {
            get
            {
                var language = Config.Instance.NewsConfig.EconomicCalendarLanguage.GetCultureInfo();
                try
                {
                    // The resource key is "Country_" followed by the model's code. If the lookup
                    // throws for any reason, the model's own CountryName is shown instead.
                    return LocalizeDictionary.GetLocalizedString("Strings", "Country_" + Model.CountryCode, language);
                }
                catch
                {
                    return Model.CountryName;
                }
            }
        }

        public string CountryCurrency => Model.CountryCurrency;
        public string Event => Model.Event;
        public int Volatility => Model.Volatility;

        public string VolatilityAsString
        {
            get
            {
                var language = Config.Instance.NewsConfig.EconomicCalendarLanguage.GetCultureInfo();
                // Values 1, 2 and 3 map to low, moderate and high. Any other value, including 0 or
                // a negative number, falls to the noVolatility text.
                switch (Model.Volatility)
                {
                    case 1: return LocalizeDictionary.GetLocalizedString("Strings", "lowVolatility", language);
                    case 2: return LocalizeDictionary.GetLocalizedString("Strings", "moderateVolatility", language);
                    case 3: return LocalizeDictionary.GetLocalizedString("Strings", "highVolatility", language);
                    default: return LocalizeDictionary.GetLocalizedString("Strings", "noVolatility", language);
                }
            }
        }

        
        public string Actual => Model.Actual;
        public string Consensus => Model.Consensus;
        public string Previous => Model.Previous;
        public string Url => Model.Url;

        /// <summary>
        /// Both arguments are ignored. Every display property forwards to Model, so refreshing all
        /// of them covers any change.
        /// </summary>
        public override void OnModelChanged(EconomicCalendarItem oldValue, EconomicCalendarItem newValue)
        {
            UpdateAllFields();
        }

        /// <summary>
        /// Raises change notices for every shown property, including VolatilityAsString, so
        /// bindings are told when the model changes.
        /// </summary>
        public void UpdateAllFields()
        {
            RaisePropertyChanged(nameof(Date));
            RaisePropertyChanged(nameof(DateTime));
            RaisePropertyChanged(nameof(CountryCode));
            RaisePropertyChanged(nameof(CountryName));
            RaisePropertyChanged(nameof(CountryCurrency));
            RaisePropertyChanged(nameof(Event));
            RaisePropertyChanged(nameof(Volatility));
            RaisePropertyChanged(nameof(VolatilityAsString));
            RaisePropertyChanged(nameof(Actual));
            RaisePropertyChanged(nameof(Consensus));
            RaisePropertyChanged(nameof(Previous));
            RaisePropertyChanged(nameof(Url));
        }

        public string ToClipboardString()
        {
            var sb = new StringBuilder();
            var culture = Config.Instance.NewsConfig.EconomicCalendarLanguage.GetCultureInfo();

            // The date is formatted as weekday, abbreviated month and two-digit day, for example
            // "Monday, Mar 04" under an English culture. The time below uses 24-hour HH:mm. Both
            // use the calendar language's culture.
            sb.Append(Date == null ? LocalizeDictionary.GetLocalizedString("Strings", "noData", culture) : Date.Value.ToString("dddd, MMM dd", culture));
            sb.Append("\t");
            sb.Append(DateTime == null ? LocalizeDictionary.GetLocalizedString("Strings", "noData", culture) : DateTime.Value.ToString("HH:mm", culture));
            sb.Append("\t");
            sb.Append(CountryCurrency);
            sb.Append("\t");
            sb.Append(CountryName);
            sb.Append("\t");
            sb.Append(Event);
            sb.Append("\t");
            // The raw number is appended here, not the localized VolatilityAsString. Url is not
            // included in the row.
            sb.Append(Volatility);
            sb.Append("\t");
            sb.Append(Actual);
            sb.Append("\t");
            sb.Append(Consensus);
            sb.Append("\t");
            sb.Append(Previous);

            return sb.ToString();
        }
    }
}
