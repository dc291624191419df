/*
 * Holds one merger or acquisition event between an acquirer and a target, each given by a numeric
 * id, a symbol and a name. It also carries status, flags, notes and a price per share.
 */
using System;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class FdsMergerAndAcquisition
    {
        public string EventId { get; set; }
        public string ActionType { get; set; }
        public string ActionStatus { get; set; }
        /// <summary>
        /// AcquirerCompanyId and TargetCompanyId are non-nullable longs, so an unknown id reads as
        /// 0.
        /// </summary>
        public long AcquirerCompanyId { get; set; }
        public string AcquirerSymbol { get; set; }
        public string AcquirerName { get; set; }
        public long TargetCompanyId { get; set; }
        public string TargetSymbol { get; set; }
        public string TargetName { get; set; }
        /// <summary>
        /// AnnounceDate is a DateTime, while Updated and Date below are longs, and nothing here
        /// converts between the two forms.
        /// </summary>
        public DateTime AnnounceDate { get; set; }
        public string EtFlag { get; set; }
        public string SrFlag { get; set; }
        public string NewsReferences { get; set; }
        public string ActionNotes { get; set; }
        public long Updated { get; set; }
        public string Source { get; set; }
        public string Key { get; set; }
        public string Subkey { get; set; }
        public long Date { get; set; }
        /// <summary>
        /// CloseDate is nullable, so an event that has not closed can leave it null.
        /// </summary>
        public DateTime? CloseDate { get; set; }
        public string PricePerShareCurrency { get; set; }
        public double? PurchasePricePerShare { get; set; }

        public string Id { get; set; }
    }
}
