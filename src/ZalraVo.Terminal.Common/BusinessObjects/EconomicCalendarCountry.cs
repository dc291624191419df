/*
 * Holds one economic-calendar country with its currency and code as strings. Clone returns a new
 * instance with the same three values.
 */
using System;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class EconomicCalendarCountry : ICloneable
    {
        public string Country { get; set; }
        public string Currency { get; set; }
        public string Code { get; set; }

        public object Clone()
        {
            return new EconomicCalendarCountry()
            {
                Country = Country,
                Currency = Currency,
                Code = Code
            };
        }
    }
}
