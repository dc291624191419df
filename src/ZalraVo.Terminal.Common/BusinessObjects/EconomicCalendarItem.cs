using System;
using System.Runtime.Serialization;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// Carries DataMember attributes but no DataContract, so a DataContractSerializer ignores these
    /// names and serializes all public properties.
    /// </summary>
    public class EconomicCalendarItem : IEquatable<EconomicCalendarItem>, ICloneable
    {
        /// <summary>
        /// The datetime the event occurrs
        /// </summary>
        [DataMember(Name = "DateTimeInUtc")]
        public DateTime? DateTimeInUtc { get; set; }

        /// <summary>
        /// Country's code the event belongs to
        /// </summary>
        [DataMember(Name = "CountryCode")]
        public string CountryCode { get; set; }

        /// <summary>
        /// Country's name the event belongs to
        /// </summary>
        [DataMember(Name = "CountryName")]
        public string CountryName { get; set; }

        /// <summary>
        /// Country's currency the event belongs to
        /// </summary>
        [DataMember(Name = "CountryCurrency")]
        public string CountryCurrency { get; set; }

        /// <summary>
        /// Event
        /// </summary>
        [DataMember(Name = "Event")]
        public string Event { get; set; }

        /// <summary>
        /// The event's volatility
        /// </summary>
        [DataMember(Name = "Volatility")]
        public int Volatility { get; set; }

        /// <summary>
        /// Actual return
        /// </summary>
        [DataMember(Name = "Actual")]
        public string Actual { get; set; }

        /// <summary>
        /// Forecast
        /// </summary>
        [DataMember(Name = "Consensus")]
        public string Consensus { get; set; }

        /// <summary>
        /// Value of previous event
        /// </summary>
        [DataMember(Name = "Previous")]
        public string Previous { get; set; }

        /// <summary>
        /// Url to the reference
        /// </summary>
        [DataMember(Name = "Url")]
        public string Url { get; set; }

        /// <summary>
        /// Event's id
        /// </summary>
        [DataMember(Name = "Id")]
        public string Id { get; set; }

        /// <summary>
        /// Local state for whether an alert already fired for this event; it takes part in Equals
        /// and Clone.
        /// </summary>
        [DataMember(Name = "IsAlertTriggered")]
        public bool IsAlertTriggered { get; set; }

        public EconomicCalendarItem()
        {
            IsAlertTriggered = false;
        }

        /// <summary>
        /// Actual, Consensus and Previous are left out, so two items that differ only in reported
        /// figures compare equal.
        /// </summary>
        public bool Equals(EconomicCalendarItem other)
        {
            return other != null
                   && DateTimeInUtc == other.DateTimeInUtc
                   && CountryCode == other.CountryCode
                   && CountryName == other.CountryName
                   && CountryCurrency == other.CountryCurrency
                   && Event == other.Event
                   && Volatility == other.Volatility
                   && Url == other.Url
                   && Id == other.Id
                   && IsAlertTriggered == other.IsAlertTriggered;
        }

        public object Clone()
        {
            return new EconomicCalendarItem()
            {
                DateTimeInUtc = DateTimeInUtc,
                CountryCurrency = CountryCurrency,
                CountryCode = CountryCode,
                CountryName = CountryName,
                Event = Event,
                Volatility = Volatility,
                Actual = Actual,
                Consensus = Consensus,
                Previous = Previous,
                Url = Url,
                Id = Id,
                IsAlertTriggered = IsAlertTriggered
            };
        }
    }
}
