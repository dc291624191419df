/*
 * Describes one listed company with optional numeric facts and free-text profile fields, as a
 * plain property bag with no behaviour.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class FdsCompany
    {
        public string CompanyName { get; set; }
        public string Symbol { get; set; }
        public string Exchange { get; set; }
        /// <summary>
        /// PrimarySicCode is a nullable int, while MarketCap and Employees below are nullable
        /// longs.
        /// </summary>
        public int? PrimarySicCode { get; set; }
        public string Country { get; set; }
        public string City { get; set; }
        public string Industry { get; set; }
        public string Sector { get; set; }
        public string SecurityName { get; set; }
        public string IssueType { get; set; }
        public long? MarketCap { get; set; }
        public long? Employees { get; set; }
        public string Phone { get; set; }
        public string Ceo { get; set; }
        public string Website { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Tags may be null as well as empty, because nothing here initialises the array.
        /// </summary>
        public string[] Tags { get; set; }

        public string Id { get; set; }
        public string Logo { get; set; }


    }
}
