/*
 * Holds an optional availability range; either end may be left unset as null.
 */
using System;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class HistoryInfo
    {
        public DateTime? AvailableFrom { get; set; }

        public DateTime? AvailableTo { get; set; }
    }
}
