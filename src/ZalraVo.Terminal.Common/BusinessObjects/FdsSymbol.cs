/*
 * Describes one tradable symbol with its name, type, region, currency and an enabled flag.
 */
using System;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class FdsSymbol
    {
        public string Symbol { get; set; }
        public string Name { get; set; }
        public DateTime Date { get; set; }
        public string Type { get; set; }
        public string Region { get; set; }
        public string Currency { get; set; }
        /// <summary>
        /// IsEnabled defaults to false, so a newly built symbol counts as disabled until the flag
        /// is set.
        /// </summary>
        public bool IsEnabled { get; set; }

        public string Id { get; set; }
    }
}
