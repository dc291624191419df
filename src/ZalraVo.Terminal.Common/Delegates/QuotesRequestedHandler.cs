/*
 * Handler taking one RequestedBooksReport object and returning nothing.
 */
using ZalraVo.Terminal.Common.Reports;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void QuotesRequestedHandler(RequestedBooksReport requestedBooks);
}
