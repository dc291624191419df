/*
 * Holds one balance sheet for one symbol and one period as plain settable properties, with no
 * logic of its own. Every money figure is a nullable long, so a missing value stays null and is
 * not confused with zero. ReportDate is a non-nullable DateTime, so it reads as DateTime.MinValue
 * until it is assigned.
 */
using System;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class FdsBalanceSheet
    {
        public string Symbol { get; set; }
        public string Period { get; set; }
        public DateTime ReportDate { get; set; }
        public long? CurrentCash { get; set; }
        public long? ShortTermInvestments { get; set; }
        public long? Receivables { get; set; }
        public long? Inventory { get; set; }
        public long? OtherCurrentAssets { get; set; }
        public long? CurrentAssets { get; set; }
        public long? LongTermInvestments { get; set; }
        public long? PropertyPlantEquipment { get; set; }
        public long? Goodwill { get; set; }
        public long? IntangibleAssets { get; set; }
        public long? OtherAssets { get; set; }
        public long? TotalAssets { get; set; }
        public long? AccountsPayable { get; set; }
        public long? CurrentLongTermDebt { get; set; }
        public long? OtherCurrentLiabilities { get; set; }
        public long? TotalCurrentLiabilities { get; set; }
        public long? LongTermDebt { get; set; }
        public long? OtherLiabilities { get; set; }
        public long? MinorityInterest { get; set; }
        public long? TotalLiabilities { get; set; }
        public long? CommonStock { get; set; }
        public long? RetainedEarnings { get; set; }
        public long? TreasuryStock { get; set; }
        public long? CapitalSurplus { get; set; }
        public long? ShareholderEquity { get; set; }
        public long? NetTangibleAssets { get; set; }

        /// <summary>
        /// Id is a separate string key from Symbol, and nothing in this class sets it or derives it
        /// from Symbol, Period or ReportDate.
        /// </summary>
        public string Id { get; set; }
    }
}
