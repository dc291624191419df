/*
 * Classifies a message by its type descriptor. Each predicate reads the message's Info and returns
 * whatever MessageInfo.Is reports for the matching descriptor from the Info class. No predicate
 * reads message data, so a test can run before any typed wrapper is built; the typed structs'
 * casting constructors throw on a mismatch, so testing first avoids that exception. Request types
 * get an extra overload that takes a Request, and report types one that takes a Response, so a
 * wrapper that has already been narrowed can be tested directly. Both overloads of a pair give the
 * same answer for the same Info.
 */
namespace SelveRel.Net.QuoteFeed
{
    /// <summary>
    /// Stateless static class: a typical use is to test a message with one of these predicates and
    /// then pass its Info and Data to the matching struct's constructor, such as
    /// BriefSymbolListReport's.
    /// </summary>
    public class Is
    {
        #region LoginRequest
        /// <summary>
        /// Login request, login reject, login report and logout each have only the core Message
        /// overload, so a Request or Response wrapper cannot be passed to them directly.
        /// </summary>
        public static bool LoginRequest(SelveRel.Net.Core.Message message)
        {
            return message.Info.Is(Info.LoginRequest);
        }
        #endregion
        #region LoginReject
        public static bool LoginReject(SelveRel.Net.Core.Message message)
        {
            return message.Info.Is(Info.LoginReject);
        }
        #endregion
        #region Logout
        public static bool Logout(SelveRel.Net.Core.Message message)
        {
            return message.Info.Is(Info.Logout);
        }
        #endregion
        #region Request
        /// <summary>
        /// Tests against the general Request descriptor itself; whether a specific request type
        /// such as SymbolListRequest also passes depends on how MessageInfo.Is matches descriptors.
        /// </summary>
        public static bool Request(SelveRel.Net.Core.Message message)
        {
            return message.Info.Is(Info.Request);
        }
        #endregion
        #region Response
        /// <summary>
        /// The same dependency on MessageInfo.Is applies when a specific report is tested against
        /// the general Response descriptor.
        /// </summary>
        public static bool Response(SelveRel.Net.Core.Message message)
        {
            return message.Info.Is(Info.Response);
        }
        #endregion
        #region Reject
        /// <summary>
        /// Reject has a Response overload, so a Response already in hand can be checked for
        /// rejection before it is narrowed to a specific report type.
        /// </summary>
        public static bool Reject(Response message)
        {
            return message.Info.Is(Info.Reject);
        }
        public static bool Reject(SelveRel.Net.Core.Message message)
        {
            return message.Info.Is(Info.Reject);
        }
        #endregion
        #region CurrencyListRequest
        /// <summary>
        /// From here on, list requests take a Request overload and their reports a Response
        /// overload; for example, CurrencyListRequest accepts a Request and CurrencyListReport a
        /// Response.
        /// </summary>
        public static bool CurrencyListRequest(Request message)
        {
            return message.Info.Is(Info.CurrencyListRequest);
        }
        public static bool CurrencyListRequest(SelveRel.Net.Core.Message message)
        {
            return message.Info.Is(Info.CurrencyListRequest);
        }
        #endregion
        #region CurrencyListReport
        public static bool CurrencyListReport(Response message)
        {
            return message.Info.Is(Info.CurrencyListReport);
        }
        public static bool CurrencyListReport(SelveRel.Net.Core.Message message)
        {
            return message.Info.Is(Info.CurrencyListReport);
        }
        #endregion
        #region SymbolListRequest
        /// <summary>
        /// SymbolListRequest and SymbolListReport pair up the same way; the brief symbol list
        /// further down uses its own separate descriptors, so test with the predicate that matches
        /// the struct you intend to construct.
        /// </summary>
        public static bool SymbolListRequest(Request message)
        {
            return message.Info.Is(Info.SymbolListRequest);
        }
        public static bool SymbolListRequest(SelveRel.Net.Core.Message message)
        {
            return message.Info.Is(Info.SymbolListRequest);
        }
        #endregion
        #region SymbolListReport
        public static bool SymbolListReport(Response message)
        {
            return message.Info.Is(Info.SymbolListReport);
        }
        public static bool SymbolListReport(SelveRel.Net.Core.Message message)
        {
            return message.Info.Is(Info.SymbolListReport);
        }
        #endregion
        #region TradingSessionStatusRequest
        /// <summary>
        /// The status request and status report come in both overload forms, while the status
        /// update below has only the core Message form.
        /// </summary>
        public static bool TradingSessionStatusRequest(Request message)
        {
            return message.Info.Is(Info.TradingSessionStatusRequest);
        }
        public static bool TradingSessionStatusRequest(SelveRel.Net.Core.Message message)
        {
            return message.Info.Is(Info.TradingSessionStatusRequest);
        }
        #endregion
        #region TradingSessionStatusReport
        public static bool TradingSessionStatusReport(Response message)
        {
            return message.Info.Is(Info.TradingSessionStatusReport);
        }
        public static bool TradingSessionStatusReport(SelveRel.Net.Core.Message message)
        {
            return message.Info.Is(Info.TradingSessionStatusReport);
        }
        #endregion
        #region TradingSessionStatusUpdate
        /// <summary>
        /// TradingSessionStatusUpdate, MarketDataUpdate, BarUpdate, Notification and
        /// MarketDataUpdateCompressedBlock take only a core Message; none of them has a Request or
        /// Response overload.
        /// </summary>
        public static bool TradingSessionStatusUpdate(SelveRel.Net.Core.Message message)
        {
            return message.Info.Is(Info.TradingSessionStatusUpdate);
        }
        #endregion
        #region MarketDataReport
        /// <summary>
        /// MarketDataReport takes a Response and MarketDataRequest further down takes a Request, so
        /// each side of that exchange is tested on its own wrapper type.
        /// </summary>
        public static bool MarketDataReport(Response message)
        {
            return message.Info.Is(Info.MarketDataReport);
        }
        public static bool MarketDataReport(SelveRel.Net.Core.Message message)
        {
            return message.Info.Is(Info.MarketDataReport);
        }
        #endregion
        #region MarketDataUpdate
        public static bool MarketDataUpdate(SelveRel.Net.Core.Message message)
        {
            return message.Info.Is(Info.MarketDataUpdate);
        }
        #endregion
        #region Notification
        public static bool Notification(SelveRel.Net.Core.Message message)
        {
            return message.Info.Is(Info.Notification);
        }
        #endregion
        #region MarketDataSubscribeRequest
        /// <summary>
        /// Market data subscribe and unsubscribe give four predicates, requests on Request and
        /// reports on Response, each with a core Message overload as well.
        /// </summary>
        public static bool MarketDataSubscribeRequest(Request message)
        {
            return message.Info.Is(Info.MarketDataSubscribeRequest);
        }
        public static bool MarketDataSubscribeRequest(SelveRel.Net.Core.Message message)
        {
            return message.Info.Is(Info.MarketDataSubscribeRequest);
        }
        #endregion
        #region MarketDataSubscribeReport
        public static bool MarketDataSubscribeReport(Response message)
        {
            return message.Info.Is(Info.MarketDataSubscribeReport);
        }
        public static bool MarketDataSubscribeReport(SelveRel.Net.Core.Message message)
        {
            return message.Info.Is(Info.MarketDataSubscribeReport);
        }
        #endregion
        #region MarketDataUnsubscribeRequest
        public static bool MarketDataUnsubscribeRequest(Request message)
        {
            return message.Info.Is(Info.MarketDataUnsubscribeRequest);
        }
        public static bool MarketDataUnsubscribeRequest(SelveRel.Net.Core.Message message)
        {
            return message.Info.Is(Info.MarketDataUnsubscribeRequest);
        }
        #endregion
        #region MarketDataUnsubscribeReport
        public static bool MarketDataUnsubscribeReport(Response message)
        {
            return message.Info.Is(Info.MarketDataUnsubscribeReport);
        }
        public static bool MarketDataUnsubscribeReport(SelveRel.Net.Core.Message message)
        {
            return message.Info.Is(Info.MarketDataUnsubscribeReport);
        }
        #endregion
        #region MarketDataRequest
        public static bool MarketDataRequest(Request message)
        {
            return message.Info.Is(Info.MarketDataRequest);
        }
        public static bool MarketDataRequest(SelveRel.Net.Core.Message message)
        {
            return message.Info.Is(Info.MarketDataRequest);
        }
        #endregion
        #region LoginReport
        /// <summary>
        /// LoginReport sits apart from the other login predicates, but like them it has only the
        /// core Message overload.
        /// </summary>
        public static bool LoginReport(SelveRel.Net.Core.Message message)
        {
            return message.Info.Is(Info.LoginReport);
        }
        #endregion
        #region MarketDataUpdateCompressedBlock
        /// <summary>
        /// Only the descriptor is compared; this predicate says nothing about the block's contents.
        /// </summary>
        public static bool MarketDataUpdateCompressedBlock(SelveRel.Net.Core.Message message)
        {
            return message.Info.Is(Info.MarketDataUpdateCompressedBlock);
        }
        #endregion
        #region CurrencyTypeListRequest
        /// <summary>
        /// CurrencyTypeListRequest and CurrencyTypeListReport use descriptors distinct from the
        /// CurrencyList pair above, so each pair needs its own predicates.
        /// </summary>
        public static bool CurrencyTypeListRequest(Request message)
        {
            return message.Info.Is(Info.CurrencyTypeListRequest);
        }
        public static bool CurrencyTypeListRequest(SelveRel.Net.Core.Message message)
        {
            return message.Info.Is(Info.CurrencyTypeListRequest);
        }
        #endregion
        #region CurrencyTypeListReport
        public static bool CurrencyTypeListReport(Response message)
        {
            return message.Info.Is(Info.CurrencyTypeListReport);
        }
        public static bool CurrencyTypeListReport(SelveRel.Net.Core.Message message)
        {
            return message.Info.Is(Info.CurrencyTypeListReport);
        }
        #endregion
        #region BarSubscribeRequest
        /// <summary>
        /// Bar subscription mirrors market data subscription: subscribe and unsubscribe requests
        /// take a Request, their reports take a Response, and BarUpdate has only the core Message
        /// overload.
        /// </summary>
        public static bool BarSubscribeRequest(Request message)
        {
            return message.Info.Is(Info.BarSubscribeRequest);
        }
        public static bool BarSubscribeRequest(SelveRel.Net.Core.Message message)
        {
            return message.Info.Is(Info.BarSubscribeRequest);
        }
        #endregion
        #region BarUnsubscribeRequest
        public static bool BarUnsubscribeRequest(Request message)
        {
            return message.Info.Is(Info.BarUnsubscribeRequest);
        }
        public static bool BarUnsubscribeRequest(SelveRel.Net.Core.Message message)
        {
            return message.Info.Is(Info.BarUnsubscribeRequest);
        }
        #endregion
        #region BarSubscribeReport
        public static bool BarSubscribeReport(Response message)
        {
            return message.Info.Is(Info.BarSubscribeReport);
        }
        public static bool BarSubscribeReport(SelveRel.Net.Core.Message message)
        {
            return message.Info.Is(Info.BarSubscribeReport);
        }
        #endregion
        #region BarUpdate
        public static bool BarUpdate(SelveRel.Net.Core.Message message)
        {
            return message.Info.Is(Info.BarUpdate);
        }
        #endregion
        #region BarUnsubscribeReport
        public static bool BarUnsubscribeReport(Response message)
        {
            return message.Info.Is(Info.BarUnsubscribeReport);
        }
        public static bool BarUnsubscribeReport(SelveRel.Net.Core.Message message)
        {
            return message.Info.Is(Info.BarUnsubscribeReport);
        }
        #endregion
        #region OffTimePeriodListRequest
        /// <summary>
        /// The off-time period list request and report follow the same pairing of a Request
        /// overload and a Response overload.
        /// </summary>
        public static bool OffTimePeriodListRequest(Request message)
        {
            return message.Info.Is(Info.OffTimePeriodListRequest);
        }
        public static bool OffTimePeriodListRequest(SelveRel.Net.Core.Message message)
        {
            return message.Info.Is(Info.OffTimePeriodListRequest);
        }
        #endregion
        #region OffTimePeriodListReport
        public static bool OffTimePeriodListReport(Response message)
        {
            return message.Info.Is(Info.OffTimePeriodListReport);
        }
        public static bool OffTimePeriodListReport(SelveRel.Net.Core.Message message)
        {
            return message.Info.Is(Info.OffTimePeriodListReport);
        }
        #endregion
        #region SymbolDownloadBeginReport
        /// <summary>
        /// SymbolDownloadBeginReport, SymbolDownloadReport and SymbolDownloadEndReport are three
        /// response-side predicates, with no request predicate of the same prefix in this class.
        /// </summary>
        public static bool SymbolDownloadBeginReport(Response message)
        {
            return message.Info.Is(Info.SymbolDownloadBeginReport);
        }
        public static bool SymbolDownloadBeginReport(SelveRel.Net.Core.Message message)
        {
            return message.Info.Is(Info.SymbolDownloadBeginReport);
        }
        #endregion
        #region SymbolDownloadReport
        public static bool SymbolDownloadReport(Response message)
        {
            return message.Info.Is(Info.SymbolDownloadReport);
        }
        public static bool SymbolDownloadReport(SelveRel.Net.Core.Message message)
        {
            return message.Info.Is(Info.SymbolDownloadReport);
        }
        #endregion
        #region SymbolDownloadEndReport
        public static bool SymbolDownloadEndReport(Response message)
        {
            return message.Info.Is(Info.SymbolDownloadEndReport);
        }
        public static bool SymbolDownloadEndReport(SelveRel.Net.Core.Message message)
        {
            return message.Info.Is(Info.SymbolDownloadEndReport);
        }
        #endregion
        #region SecurityListRequest
        /// <summary>
        /// The security list request and report follow the same Request and Response pairing.
        /// </summary>
        public static bool SecurityListRequest(Request message)
        {
            return message.Info.Is(Info.SecurityListRequest);
        }
        public static bool SecurityListRequest(SelveRel.Net.Core.Message message)
        {
            return message.Info.Is(Info.SecurityListRequest);
        }
        #endregion
        #region SecurityListReport
        public static bool SecurityListReport(Response message)
        {
            return message.Info.Is(Info.SecurityListReport);
        }
        public static bool SecurityListReport(SelveRel.Net.Core.Message message)
        {
            return message.Info.Is(Info.SecurityListReport);
        }
        #endregion
        #region BriefSymbolListRequest
        /// <summary>
        /// Runs the same MessageInfo.Is check that BriefSymbolListRequest's casting constructor
        /// runs, so a true result means that constructor accepts the same Info.
        /// </summary>
        public static bool BriefSymbolListRequest(Request message)
        {
            return message.Info.Is(Info.BriefSymbolListRequest);
        }
        public static bool BriefSymbolListRequest(SelveRel.Net.Core.Message message)
        {
            return message.Info.Is(Info.BriefSymbolListRequest);
        }
        #endregion
        #region BriefSymbolListReport
        /// <summary>
        /// Matches the check in BriefSymbolListReport's casting constructor, so calling this first
        /// avoids the exception that constructor throws on a mismatch.
        /// </summary>
        public static bool BriefSymbolListReport(Response message)
        {
            return message.Info.Is(Info.BriefSymbolListReport);
        }
        public static bool BriefSymbolListReport(SelveRel.Net.Core.Message message)
        {
            return message.Info.Is(Info.BriefSymbolListReport);
        }
        #endregion
    }
}
