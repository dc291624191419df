/*
 * Holds the filing details of one upcoming offering: parties and counsel as string arrays, company
 * contact data, offering terms and summary financials. Its nullability is mixed. Offering and
 * financial amounts are nullable longs, but Cik and Employees are plain longs that default to 0.
 * Dates of lockup and quiet periods are kept as strings, and only ExpectedDate is a typed,
 * nullable DateTime.
 */
using System;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class FdsIpo
    {
        public string Symbol { get; set; }
        public string CompanyName { get; set; }
        /// <summary>
        /// ExpectedDate is null when no date is known, unlike the non-nullable dates on the other
        /// classes here.
        /// </summary>
        public DateTime? ExpectedDate { get; set; }
        /// <summary>
        /// The four party lists are arrays that nothing here initialises, so each one may be null.
        /// </summary>
        public string[] LeadUnderwriters { get; set; }
        public string[] Underwriters { get; set; }
        public string[] CompanyCounsel { get; set; }
        public string[] UnderwriterCounsel { get; set; }
        public string Auditor { get; set; }
        public string Market { get; set; }
        /// <summary>
        /// Cik and Employees are non-nullable, so a missing value cannot be told apart from 0.
        /// </summary>
        public long Cik { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Phone { get; set; }
        public string Ceo { get; set; }
        public long Employees { get; set; }
        public string Url { get; set; }
        public string Status { get; set; }
        public long? SharesOffered { get; set; }
        /// <summary>
        /// PriceLow and PriceHigh are whole numbers, whereas FdsIpoV2 holds its price range as
        /// nullable doubles.
        /// </summary>
        public long? PriceLow { get; set; }
        public long? PriceHigh { get; set; }
        public long? OfferAmount { get; set; }
        public long? TotalExpenses { get; set; }
        public long? SharesOverAlloted { get; set; }
        public long? ShareholderShares { get; set; }
        public long? SharesOutstanding { get; set; }
        /// <summary>
        /// Both expirations are raw strings, and no date parsing is done on them.
        /// </summary>
        public string LockupPeriodExpiration { get; set; }
        public string QuietPeriodExpiration { get; set; }
        public long? Revenue { get; set; }
        public long? NetIncome { get; set; }
        public long? TotalAssets { get; set; }
        public long? TotalLiabilities { get; set; }
        public long? StockholderEquity { get; set; }
        public string CompanyDescription { get; set; }
        public string BusinessDescription { get; set; }
        public string UseOfProceeds { get; set; }
        public string Competition { get; set; }
        public long? Amount { get; set; }
        /// <summary>
        /// PercentOffered is a string, not a number.
        /// </summary>
        public string PercentOffered { get; set; }

        public string Id { get; set; }
    }
}
