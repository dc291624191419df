/*
 * Holds one merger or acquisition event between an acquirer and a target and turns it into a
 * CorpAction for display. IsUpcoming classifies the event against a time the caller supplies.
 * ToCorpAction builds a localized symbols line and description. UpdateProperties replaces the two
 * symbols and the price currency with the providers' instances. Equals compares every property by
 * value. Clone copies the properties into a new instance that shares the same Symbol and Currency
 * objects.
 */
using System;
using System.Text;
using ZalraVo.Terminal.Common.Interfaces;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class MergerAndAcquisition : IEquatable<MergerAndAcquisition>, ICloneable, IConvertableToCorpAction
    {
        public string EventId { get; set; }

        public string ActionType { get; set; }

        public string ActionStatus { get; set; }

        public long AcquirerCompanyId { get; set; }

        public Symbol AcquirerSymbol { get; set; }

        public string AcquirerName { get; set; }

        public long TargetCompanyId { get; set; }

        public Symbol TargetSymbol { get; set; }

        public string TargetName { get; set; }

        public DateTime? AnnounceDate { get; set; }

        public string EtFlag { get; set; }

        public string SrFlag { get; set; }

        public string NewsReferences { get; set; }

        public string ActionNotes { get; set; }

        public DateTime? Updated { get; set; }

        public string Source { get; set; }

        public string Key { get; set; }

        public string Subkey { get; set; }

        public DateTime? Date { get; set; }

        public DateTime? CloseDate { get; set; }

        public Currency PricePerShareCurrency { get; set; }

        public double? PurchasePricePerShare { get; set; }

        public string Id { get; set; }

        /// <summary>
        /// Nullable pairs match when both are null, and strings compare by value. A property added
        /// to the class must also be added here and in Clone.
        /// </summary>
        public bool Equals(MergerAndAcquisition other)
        {
            if (ReferenceEquals(other, this))
                return true;

            return other != null &&
                   EventId == other.EventId &&
                   ActionType == other.ActionType &&
                   ActionStatus == other.ActionStatus &&
                   AcquirerCompanyId == other.AcquirerCompanyId &&
                   AcquirerSymbol == other.AcquirerSymbol &&
                   AcquirerName == other.AcquirerName &&
                   TargetCompanyId == other.TargetCompanyId &&
                   TargetSymbol == other.TargetSymbol &&
                   TargetName == other.TargetName &&
                   AnnounceDate == other.AnnounceDate &&
                   EtFlag == other.EtFlag &&
                   SrFlag == other.SrFlag &&
                   NewsReferences == other.NewsReferences &&
                   ActionNotes == other.ActionNotes &&
                   Updated == other.Updated &&
                   Source == other.Source &&
                   Key == other.Key &&
                   Subkey == other.Subkey &&
                   Date == other.Date &&
                   CloseDate == other.CloseDate &&
                   PricePerShareCurrency == other.PricePerShareCurrency &&
                   PurchasePricePerShare == other.PurchasePricePerShare &&
                   Id == other.Id;
        }

        public object Clone()
        {
            return new MergerAndAcquisition() {
                EventId = this.EventId,
                ActionType = this.ActionType,
                ActionStatus = this.ActionStatus,
                AcquirerCompanyId = this.AcquirerCompanyId,
                AcquirerSymbol = this.AcquirerSymbol,
                AcquirerName = this.AcquirerName,
                TargetCompanyId = this.TargetCompanyId,
                TargetSymbol = this.TargetSymbol,
                TargetName = this.TargetName,
                AnnounceDate = this.AnnounceDate,
                EtFlag = this.EtFlag,
                SrFlag = this.SrFlag,
                NewsReferences = this.NewsReferences,
                ActionNotes = this.ActionNotes,
                Updated = this.Updated,
                Source = this.Source,
                Key = this.Key,
                Subkey = this.Subkey,
                Date = this.Date,
                CloseDate = this.CloseDate,
                PricePerShareCurrency = this.PricePerShareCurrency,
                PurchasePricePerShare = this.PurchasePricePerShare,
                Id = this.Id
            };
        }

        /// <summary>
        /// When CloseDate is set it decides alone: the event is upcoming only if CloseDate is
        /// strictly later than now, even if the status says COMPLETED. Without CloseDate,
        /// COMPLETED, REJECTED and CANCELED in any letter case mean not upcoming, and every other
        /// status, including null, means upcoming. Example: no CloseDate and status "Pending" give
        /// true; a CloseDate equal to now gives false.
        /// </summary>
        public bool IsUpcoming(DateTime now)
        {
            if (CloseDate != null)
            {
                return CloseDate > now;
            }

            if (string.Equals(ActionStatus, "COMPLETED", StringComparison.InvariantCultureIgnoreCase)
                || string.Equals(ActionStatus, "REJECTED", StringComparison.InvariantCultureIgnoreCase)
                || string.Equals(ActionStatus, "CANCELED", StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }

            return true;
        }

        public CorpAction ToCorpAction(CorpActionTypes type)
        {
            var corpSymbols = new StringBuilder();
            if (AcquirerSymbol != null)
            {
                corpSymbols.AppendFormat("{0}: {1}",
                    LocalizeDictionary.GetLocalizedString("Strings", "acquirerSymbol"),
                    AcquirerSymbol.DisplayName);
            }

            // The separator (a semicolon and two spaces) is added only when the acquirer part
            // already wrote text, so a lone target gets no leading separator.
            if (TargetSymbol != null)
            {
                if (corpSymbols.Length > 0)
                    corpSymbols.Append(";  ");

                corpSymbols.AppendFormat("{0}: {1}",
                    LocalizeDictionary.GetLocalizedString("Strings", "targetSymbol"),
                    TargetSymbol.DisplayName);
            }

            var actionInfo = new StringBuilder();
            // Type and status are always written. A null value formats as empty, which leaves
            // nothing after the colon.
            actionInfo.AppendFormat("{0}: {1}; {2}: {3}",
                LocalizeDictionary.GetLocalizedString("Strings", "actionType"),
                ActionType,
                LocalizeDictionary.GetLocalizedString("Strings", "actionStatus"),
                ActionStatus);
            // The number of decimals follows the currency's Precision through an "F" format
            // string. Example: Precision 2 and 12.5 give "12.50", with a '.' separator from the
            // invariant culture.
            if (PurchasePricePerShare != null)
            {
                actionInfo.AppendFormat("; {0}: {1}",
                    LocalizeDictionary.GetLocalizedString("Strings", "purchasePricePerShare"),
                    ((double)PurchasePricePerShare).ToString("F" + PricePerShareCurrency.Precision, System.Globalization.CultureInfo.InvariantCulture));
            }


            // Dated by AnnounceDate, not CloseDate. Assets carries the currency name, and
            // LinkToAction holds this live instance.
            var corpAction = new CorpAction()
            {
                Date = AnnounceDate,
                Type = type,
                Symbols = corpSymbols.ToString(),
                Assets = PricePerShareCurrency.Name,
                Description = actionInfo.ToString(),
                LinkToAction = this,
            };

            return corpAction;
        }

        /// <summary>
        /// Each provider is optional and each of the three lookups stands alone: a miss keeps the
        /// current object, so one unresolved symbol does not block the others. The lookups use
        /// UniqueName and Name, which are null when the object is null.
        /// </summary>
        public void UpdateProperties(ISymbolProvider symbolProvider, ICurrencyProvider currencyProvider)
        {
            if (symbolProvider != null)
            {
                var symbol = symbolProvider.GetSymbolOrNull(AcquirerSymbol?.UniqueName);
                if (symbol != null)
                {
                    AcquirerSymbol = symbol;
                }

                symbol = symbolProvider.GetSymbolOrNull(TargetSymbol?.UniqueName);
                if (symbol != null)
                {
                    TargetSymbol = symbol;
                }
            }

            if (currencyProvider != null)
            {
                var currency = currencyProvider.GetCurrencyOrNull(PricePerShareCurrency?.Name);
                if (currency != null)
                {
                    PricePerShareCurrency = currency;
                }
            }
        }
    }
}
