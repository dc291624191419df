/*
 * Builds the request body for upcoming earnings: an array of symbols plus a property filter. The
 * property names are lower case, as they are meant to appear in the serialized request. Two
 * factory methods produce the two request shapes. Both set the same Symbol filter value and differ
 * only in how symbols is filled.
 */
using System.Collections.Generic;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class FdsUpcomingEarningPostMessage
    {
        /// <summary>
        /// Leaves symbols and propertyFilters null, so callers must set both, as AllSymbolsRequest
        /// does.
        /// </summary>
        public FdsUpcomingEarningPostMessage()
        {

        }

        public FdsUpcomingEarningPostMessage(List<string> lstSymbol)
        {
            // A null or empty list gives an empty array, so this constructor never leaves symbols
            // null.
            if (lstSymbol == null || lstSymbol.Count == 0)
            {
                symbols = new string[0];
                return;
            }

            // Copies the items into a new array, so later changes to the caller's list do not
            // reach the request. For example, a list of "A" and "B" gives a two-element array.
            symbols = new string[lstSymbol.Count];
            for (int i = 0; i < lstSymbol.Count; i++)
            {
                symbols[i] = lstSymbol[i];
            }
        }

        public string[] symbols { get; set; }

        public propertyFilters propertyFilters { get; set; }


        /// <summary>
        /// Produces a request with no symbols and the Symbol filter set to ".*".
        /// </summary>
        public static FdsUpcomingEarningPostMessage AllSymbolsRequest()
        {
            return new FdsUpcomingEarningPostMessage()
            {
                symbols = new string[0],
                propertyFilters = new propertyFilters()
                {
                    Symbol = @".*"
                }
            };
        }

        /// <summary>
        /// Copies the given symbols and sets the same filter as AllSymbolsRequest. With a null or
        /// empty list the result matches AllSymbolsRequest exactly.
        /// </summary>
        public static FdsUpcomingEarningPostMessage RequestBySymbols(List<string> lstSymbol)
        {
            return new FdsUpcomingEarningPostMessage(lstSymbol)
            {
                propertyFilters = new propertyFilters()
                {
                    Symbol = @".*"
                }
            };
        }


    }

    /// <summary>
    /// Holds the filter object nested inside the request. Its only field is a Symbol string.
    /// </summary>
    public class propertyFilters
    {
        public string Symbol { get; set; }
    }
}
