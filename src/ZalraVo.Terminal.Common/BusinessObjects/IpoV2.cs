/*
 * Holds one IPO record and turns it into a CorpAction for display. Share counts and volume are
 * scaled to millions through one shared divisor. GetSharesInMillions and GetVolumeInMillions feed
 * ToCorpAction, which builds a localized "label: value; " description and links back to this
 * instance. Equals compares every property by value. Clone copies the properties into a new
 * instance that shares the same Symbol object. UpdateSymbolProperties replaces Symbol with the
 * provider's instance when the provider finds one.
 */
using System;
using System.Text;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class IpoV2 : IEquatable<IpoV2>, ICloneable, IConvertableToCorpAction
    {
        public string Id { get; set; }
        public Symbol Symbol { get; set; }
        public string CompanyName { get; set; }
        public string Exchange { get; set; }
        public string Status { get; set; }
        public string Industry { get; set; }
        public double? OfferPrice { get; set; }
        public double? PriceRangeHigh { get; set; }
        public double? PriceRangeLow { get; set; }
        public double? FirstDayClose { get; set; }
        public double? CurrentPrice { get; set; }
        public double? Return { get; set; }
        /// <summary>
        /// Raw share count. Its value helps GetToMillionsConversionDenominator choose the divisor,
        /// and that divisor is applied to Volume and to price-times-shares as well as to Shares.
        /// </summary>
        public double? Shares { get; set; }
        public double? Volume { get; set; }
        public string DealType { get; set; }
        public DateTime? FiledDate { get; set; }
        public DateTime? OfferingDate { get; set; }
        public DateTime? LockupPeriod { get; set; }
        public DateTime? QuietPeriod { get; set; }
        public DateTime? Modified { get; set; }
        public string Managers { get; set; }
        public int? Rating { get; set; }
        public string DataSource { get; set; }
        /// <summary>
        /// Not nullable, so the year test in GetToMillionsConversionDenominator always has a date
        /// to read; a default value simply fails that test.
        /// </summary>
        public DateTime FdsUpdateDate { get; set; }


        /// <summary>
        /// Nullable pairs match when both are null, strings compare by value, and Symbol uses its
        /// type's == operator. A property added to the class must also be added here and in Clone,
        /// or equality and copying will disagree.
        /// </summary>
        public bool Equals(IpoV2 other)
        {
            if (ReferenceEquals(other, this))
                return true;

            return other != null &&
                   Id == other.Id &&
                   Symbol == other.Symbol &&
                   CompanyName == other.CompanyName &&
                   Exchange == other.Exchange &&
                   Status == other.Status &&
                   Industry == other.Industry &&
                   OfferPrice == other.OfferPrice &&
                   PriceRangeHigh == other.PriceRangeHigh &&
                   PriceRangeLow == other.PriceRangeLow &&
                   FirstDayClose == other.FirstDayClose &&
                   CurrentPrice == other.CurrentPrice &&
                   Return == other.Return &&
                   Shares == other.Shares &&
                   Volume == other.Volume &&
                   DealType == other.DealType &&
                   FiledDate == other.FiledDate &&
                   OfferingDate == other.OfferingDate &&
                   LockupPeriod == other.LockupPeriod &&
                   QuietPeriod == other.QuietPeriod &&
                   Modified == other.Modified &&
                   Managers == other.Managers &&
                   Rating == other.Rating &&
                   DataSource == other.DataSource &&
                   FdsUpdateDate == other.FdsUpdateDate;
        }

        /// <summary>
        /// Shallow copy: value and string properties are copied, but Symbol refers to the same
        /// object, so changing that object through the clone also changes it for the original.
        /// </summary>
        public object Clone()
        {
            return new IpoV2
            {
                Id = Id,
                Symbol = Symbol,
                CompanyName = CompanyName,
                Exchange = Exchange,
                Status = Status,
                Industry = Industry,
                OfferPrice = OfferPrice,
                PriceRangeHigh = PriceRangeHigh,
                PriceRangeLow = PriceRangeLow,
                FirstDayClose = FirstDayClose,
                CurrentPrice = CurrentPrice,
                Return = Return,
                Shares = Shares,
                Volume = Volume,
                DealType = DealType,
                FiledDate = FiledDate,
                OfferingDate = OfferingDate,
                LockupPeriod = LockupPeriod,
                QuietPeriod = QuietPeriod,
                Modified = Modified,
                Managers = Managers,
                Rating = Rating,
                DataSource = DataSource,
                FdsUpdateDate = FdsUpdateDate
            };
        }

        /// <summary>
        /// Returns 1 when DataSource is exactly "ibkr", Shares is below 10000 and FdsUpdateDate
        /// falls in the year named here, so the figures count as already in millions; otherwise it
        /// returns 1,000,000. A null Shares makes the &lt; test false, which leads to 1,000,000.
        /// Example: "ibkr", Shares 250 and a matching year give 250 / 1 = 250; any other source
        /// with Shares 5,000,000 gives 5.
        /// </summary>
        private int GetToMillionsConversionDenominator()
        {
            return DataSource == "ibkr" && Shares < 10000 && FdsUpdateDate.Year == 2024
                ? 1
                : 1000000;
        }


        /// <summary>
        /// Zero is treated the same as missing, so ToCorpAction omits the shares segment rather
        /// than printing 0.
        /// </summary>
        public double? GetSharesInMillions()
        {
            return Shares == null || Shares == 0.0
                ? null
                : Shares / GetToMillionsConversionDenominator();
        }


        /// <summary>
        /// Tries Volume first, then OfferPrice × Shares, then PriceRangeLow × Shares, and skips
        /// zero prices. A Volume of 0 is still returned as 0. Example: no Volume, Shares 2,000,000,
        /// OfferPrice 0 and PriceRangeLow 15 give 30,000,000 / 1,000,000 = 30.
        /// </summary>
        public double? GetVolumeInMillions()
        {
            if (Volume != null)
            {
                return Volume / GetToMillionsConversionDenominator();
            }


            // Without Shares no amount can be derived, so null is returned even when a price is
            // set.
            if (Shares != null)
            {
                if (OfferPrice != null && OfferPrice != 0.0)
                {
                    return OfferPrice * Shares / GetToMillionsConversionDenominator();
                }

                if (PriceRangeLow != null && PriceRangeLow != 0.0)
                {
                    return PriceRangeLow * Shares / GetToMillionsConversionDenominator();
                }
            }

            return null;
        }


        /// <summary>
        /// Each present field adds a "label: value; " segment, so the text ends with a trailing ";
        /// ". Labels come from the Strings localization resource, while numbers use the invariant
        /// culture, so the decimal separator stays '.' whatever the user's locale.
        /// </summary>
        public CorpAction ToCorpAction(CorpActionTypes type)
        {
            var stringAction = new StringBuilder();

            stringAction.AppendFormat("{0}: {1}; ", LocalizeDictionary.GetLocalizedString("Strings", "companyHeader"), CompanyName);
            stringAction.AppendFormat("{0}: {1}; ", LocalizeDictionary.GetLocalizedString("Strings", "exchangeMarket"), Exchange);

            if (PriceRangeLow != null)
            {
                stringAction.AppendFormat("{0}: {1}; ",
                    LocalizeDictionary.GetLocalizedString("Strings", "lowPrice"),
                    PriceRangeLow.Value.ToDecimalDigitsMoreOrEqualDefined(2).ToString(System.Globalization.CultureInfo.InvariantCulture));
            }

            if (PriceRangeHigh != null)
            {
                stringAction.AppendFormat("{0}: {1}; ",
                    LocalizeDictionary.GetLocalizedString("Strings", "highPrice"),
                    PriceRangeHigh.Value.ToDecimalDigitsMoreOrEqualDefined(2).ToString(System.Globalization.CultureInfo.InvariantCulture));
            }

            // Shares and volume go through ToDecimalDigitsMoreOrEqualDefined with 0, while prices
            // use 2.
            var shares = GetSharesInMillions();
            if (shares != null)
            {
                stringAction.AppendFormat("{0}: {1}; ", LocalizeDictionary.GetLocalizedString("Strings", "sharesInMillions"),
                    shares.Value.ToDecimalDigitsMoreOrEqualDefined(0).ToString(System.Globalization.CultureInfo.InvariantCulture));
            }

            var volume = GetVolumeInMillions();
            if (volume != null)
            {
                stringAction.AppendFormat("{0}: {1}; ", LocalizeDictionary.GetLocalizedString("Strings", "volumeInMillions"),
                    volume.Value.ToDecimalDigitsMoreOrEqualDefined(0).ToString(System.Globalization.CultureInfo.InvariantCulture));
            }

            // Dated by OfferingDate. Symbols is null when there is no Symbol. LinkToAction holds
            // this live instance rather than a copy, so later edits to it show through.
            var corpAction = new CorpAction()
            {
                Date = OfferingDate,
                Type = type,
                Symbol = Symbol,
                Symbols = Symbol?.DisplayName,
                Description = stringAction.ToString(),
                LinkToAction = this
            };

            return corpAction;
        }

        /// <summary>
        /// A null provider or an unresolved lookup leaves Symbol unchanged. The lookup key is the
        /// current Symbol's UniqueName, which is null when Symbol is null.
        /// </summary>
        public void UpdateSymbolProperties(ISymbolProvider symbolProvider)
        {
            if (symbolProvider == null)
            {
                return;
            }

            var symbol = symbolProvider.GetSymbolOrNull(Symbol?.UniqueName);
            if (symbol != null)
            {
                Symbol = symbol;
            }
        }
    }
}
