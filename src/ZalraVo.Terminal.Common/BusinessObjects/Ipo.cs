/*
 * Holds the details of one initial public offering (company and contacts, advisers, offer terms
 * and financial figures) and supports value equality, cloning and conversion to a CorpAction.
 * ToCorpAction builds a localized, semicolon-separated summary of the main offer terms and returns
 * a CorpAction that points back at this object. UpdateSymbolProperties can replace Symbol with the
 * instance a symbol provider returns. ToCorpAction reads Symbol at the moment it runs, so a
 * CorpAction made before an update keeps the old Symbol.
 */
using System;
using System.Globalization;
using System.Text;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Miscellaneous;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class Ipo : IEquatable<Ipo>, ICloneable, IConvertableToCorpAction
    {
        #region Properties

        public Symbol Symbol { get; set; }

        public string CompanyName { get; set; }

        public DateTime? ExpectedDate { get; set; }

        public string[] LeadUnderwriters { get; set; }

        public string[] Underwriters { get; set; }

        public string[] CompanyCounsel { get; set; }

        public string[] UnderwriterCounsel { get; set; }

        public string Auditor { get; set; }

        public string Market { get; set; }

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
        /// Whole numbers; ToCorpAction shows them with two decimals, so a PriceLow of 25 prints as
        /// 25.00.
        /// </summary>
        public long? PriceLow { get; set; }

        public long? PriceHigh { get; set; }

        public long? OfferAmount { get; set; }

        public long? TotalExpenses { get; set; }

        public long? SharesOverAlloted { get; set; }

        public long? ShareholderShares { get; set; }

        public long? SharesOutstanding { get; set; }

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

        public string PercentOffered { get; set; }

        public string Id { get; set; }

        #endregion Properties

        #region IEquatable

        public bool Equals(Ipo other)
        {
            // The same instance returns at once, before the long field walk; this == is reference
            // equality because Ipo defines no operator of its own.
            if (other == this)
                return true;

            if (other == null)
                return false;

            // Every property takes part. The four string arrays go through Arrays.IsEquals instead
            // of ==, which on arrays would only compare references. Symbol uses its own ==
            // operator, and a null nullable figure equals only another null.
            return Symbol == other.Symbol &&
                   CompanyName == other.CompanyName &&
                   ExpectedDate == other.ExpectedDate &&
                   Arrays.IsEquals(LeadUnderwriters, other.LeadUnderwriters) &&
                   Arrays.IsEquals(Underwriters, other.Underwriters) &&
                   Arrays.IsEquals(CompanyCounsel, other.CompanyCounsel) &&
                   Arrays.IsEquals(UnderwriterCounsel, other.UnderwriterCounsel) &&
                   Auditor == other.Auditor &&
                   Market == other.Market &&
                   Cik == other.Cik &&
                   Address == other.Address &&
                   City == other.City &&
                   State == other.State &&
                   Zip == other.Zip &&
                   Phone == other.Phone &&
                   Ceo == other.Ceo &&
                   Employees == other.Employees &&
                   Url == other.Url &&
                   Status == other.Status &&
                   SharesOffered == other.SharesOffered &&
                   PriceLow == other.PriceLow &&
                   PriceHigh == other.PriceHigh &&
                   OfferAmount == other.OfferAmount &&
                   TotalExpenses == other.TotalExpenses &&
                   SharesOverAlloted == other.SharesOverAlloted &&
                   ShareholderShares == other.ShareholderShares &&
                   SharesOutstanding == other.SharesOutstanding &&
                   LockupPeriodExpiration == other.LockupPeriodExpiration &&
                   QuietPeriodExpiration == other.QuietPeriodExpiration &&
                   Revenue == other.Revenue &&
                   NetIncome == other.NetIncome &&
                   TotalAssets == other.TotalAssets &&
                   TotalLiabilities == other.TotalLiabilities &&
                   StockholderEquity == other.StockholderEquity &&
                   CompanyDescription == other.CompanyDescription &&
                   BusinessDescription == other.BusinessDescription &&
                   UseOfProceeds == other.UseOfProceeds &&
                   Competition == other.Competition &&
                   Amount == other.Amount &&
                   PercentOffered == other.PercentOffered &&
                   Id == other.Id;
        }

        #endregion IEquatable

        #region ICloneable

        /// <summary>
        /// Scalar and string properties are assigned directly and the Symbol instance is shared
        /// with the clone. The four string arrays are passed through Arrays.CopyArray instead of
        /// being assigned as they are.
        /// </summary>
        public object Clone()
        {
            var item = new Ipo();
            item.Symbol = Symbol;
            item.CompanyName = CompanyName;
            item.ExpectedDate = ExpectedDate;
            item.LeadUnderwriters = Arrays.CopyArray(LeadUnderwriters);
            item.Underwriters = Arrays.CopyArray(Underwriters);
            item.CompanyCounsel = Arrays.CopyArray(CompanyCounsel);
            item.UnderwriterCounsel = Arrays.CopyArray(UnderwriterCounsel);
            item.Auditor = Auditor;
            item.Market = Market;
            item.Cik = Cik;
            item.Address = Address;
            item.City = City;
            item.State = State;
            item.Zip = Zip;
            item.Phone = Phone;
            item.Ceo = Ceo;
            item.Employees = Employees;
            item.Url = Url;
            item.Status = Status;
            item.SharesOffered = SharesOffered;
            item.PriceLow = PriceLow;
            item.PriceHigh = PriceHigh;
            item.OfferAmount = OfferAmount;
            item.TotalExpenses = TotalExpenses;
            item.SharesOverAlloted = SharesOverAlloted;
            item.ShareholderShares = ShareholderShares;
            item.SharesOutstanding = SharesOutstanding;
            item.LockupPeriodExpiration = LockupPeriodExpiration;
            item.QuietPeriodExpiration = QuietPeriodExpiration;
            item.Revenue = Revenue;
            item.NetIncome = NetIncome;
            item.TotalAssets = TotalAssets;
            item.TotalLiabilities = TotalLiabilities;
            item.StockholderEquity = StockholderEquity;
            item.CompanyDescription = CompanyDescription;
            item.BusinessDescription = BusinessDescription;
            item.UseOfProceeds = UseOfProceeds;
            item.Competition = Competition;
            item.Amount = Amount;
            item.PercentOffered = PercentOffered;
            item.Id = Id;
            return item;
        }

        #endregion ICloneable

        #region IConvertableToCorpAction

        /// <summary>
        /// Builds the description as "label: value; " pairs, each label looked up by key in the
        /// Strings resource dictionary, in this order: companyHeader, exchangeMarket, lowPrice,
        /// highPrice, shares, amount. For example, PriceLow 10, PriceHigh 12, SharesOffered 5000000
        /// and Amount 60000000 give the values name, market, 10.00, 12.00, 5000000 and 60000000.
        /// The text ends with a trailing "; ".
        /// </summary>
        public CorpAction ToCorpAction(CorpActionTypes type)
        {
            var sb = new StringBuilder();
            sb.AppendFormat("{0}: {1}; ", LocalizeDictionary.GetLocalizedString("Strings", "companyHeader", null), CompanyName);
            sb.AppendFormat("{0}: {1}; ", LocalizeDictionary.GetLocalizedString("Strings", "exchangeMarket", null), Market);
            // A missing price drops its whole entry. A present one is widened from long to double
            // and formatted with the invariant culture, so the decimal separator is a dot whatever
            // the user's culture.
            if (PriceLow != null)
                sb.AppendFormat("{0}: {1}; ", LocalizeDictionary.GetLocalizedString("Strings", "lowPrice", null), ((double)PriceLow.Value).ToString("F2", CultureInfo.InvariantCulture));
            if (PriceHigh != null)
                sb.AppendFormat("{0}: {1}; ", LocalizeDictionary.GetLocalizedString("Strings", "highPrice", null), ((double)PriceHigh.Value).ToString("F2", CultureInfo.InvariantCulture));
            // Unlike the prices, these entries always appear; a null SharesOffered or Amount, like
            // a null CompanyName or Market above, leaves the value after the colon empty.
            sb.AppendFormat("{0}: {1}; ", LocalizeDictionary.GetLocalizedString("Strings", "shares", null), SharesOffered);
            sb.AppendFormat("{0}: {1}; ", LocalizeDictionary.GetLocalizedString("Strings", "amount", null), Amount);

            var item = new CorpAction();
            // The date stays null when ExpectedDate is unset.
            item.Date = ExpectedDate;
            item.Type = type;
            item.Symbol = Symbol;
            // Symbols is null when there is no Symbol, while Symbol itself is copied as the same
            // instance.
            item.Symbols = Symbol?.DisplayName;
            item.Description = sb.ToString();
            // Keeps a reference to this Ipo itself, not a clone, so later changes to it are
            // visible through the CorpAction.
            item.LinkToAction = this;
            return item;
        }

        /// <summary>
        /// Does nothing when the provider is null or has no symbol for the current UniqueName. When
        /// Symbol is null, the lookup is made with a null name.
        /// </summary>
        public void UpdateSymbolProperties(ISymbolProvider symbolProvider)
        {
            if (symbolProvider != null)
            {
                // Only a non-null result replaces Symbol, so a failed lookup leaves the existing
                // Symbol in place.
                var updated = symbolProvider.GetSymbolOrNull(Symbol?.UniqueName);
                if (updated != null)
                    Symbol = updated;
            }
        }

        #endregion IConvertableToCorpAction
    }
}
