/*
 * Pairs a symbol with its next report date.
 */
using System;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class FdsUpcomingEarning
    {
        public string Symbol { get; set; }
        /// <summary>
        /// ReportDate is nullable, so a symbol with no scheduled date keeps null.
        /// </summary>
        public DateTime? ReportDate { get; set; }

        public string Id { get; set; }
    }
}
