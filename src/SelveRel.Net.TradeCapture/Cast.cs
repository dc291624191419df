/*
 * Converts messages between three levels: the generic Core.Message, the intermediate Request and
 * Response wrappers, and the specific login, trade, account and trigger-history types. Every
 * method reads only its argument's Info and Data and passes them, Info first, to the target type's
 * constructor. This lets a value go up from a specific type to Core.Message and back down, with
 * only that pair carried at each step. No method inspects the content, so the conversion the
 * caller picks alone decides the result's type. The class holds no state and every method is
 * static, so calls need no setup or order.
 */
namespace SelveRel.Net.TradeCapture
{
    /// <summary>
    /// The conversions are static overloads. Those returning Core.Message are all named Message and
    /// differ only in parameter type, so the compiler picks one by the argument's static type.
    /// Every conversion in the other direction is named after the type it returns, so
    /// Cast.Request(...) yields a Request and Cast.Reject(...) yields a Reject.
    /// </summary>
    public class Cast
    {
        /// <summary>
        /// The login and two-factor types convert only to and from Core.Message and have no Request
        /// or Response step here. For example, Message(LoginRequest) followed by
        /// LoginRequest(Core.Message) passes Info and Data through two constructors and ends with a
        /// new LoginRequest.
        /// </summary>
        public static Core.Message Message(LoginRequest message)
        {
            // The argument is read through member access before any constructor runs. If the
            // parameter type is a class, a null argument throws NullReferenceException here, and
            // the same holds for every method in this class.
            return new Core.Message(message.Info, message.Data);
        }

        /// <summary>
        /// Nothing here checks that the Core.Message actually holds a login request. Whatever Info
        /// and Data it carries become a LoginRequest, so choosing the right conversion is up to the
        /// caller.
        /// </summary>
        public static LoginRequest LoginRequest(Core.Message message)
        {
            return new LoginRequest(message.Info, message.Data);
        }

        /// <summary>
        /// LoginReport, like LoginRequest, has only this Core.Message pair, so code holding a
        /// Response cannot turn it into a LoginReport through this class.
        /// </summary>
        public static Core.Message Message(LoginReport message)
        {
            return new Core.Message(message.Info, message.Data);
        }

        public static LoginReport LoginReport(Core.Message message)
        {
            return new LoginReport(message.Info, message.Data);
        }

        /// <summary>
        /// Unlike Reject further down, LoginReject has no conversion to or from Response or Reject.
        /// It pairs only with Core.Message.
        /// </summary>
        public static Core.Message Message(LoginReject message)
        {
            return new Core.Message(message.Info, message.Data);
        }

        public static LoginReject LoginReject(Core.Message message)
        {
            return new LoginReject(message.Info, message.Data);
        }

        /// <summary>
        /// Logout converts with Core.Message only. Its reverse conversion directly below uses the
        /// same constructor argument order, Info then Data.
        /// </summary>
        public static Core.Message Message(Logout message)
        {
            return new Core.Message(message.Info, message.Data);
        }

        public static Logout Logout(Core.Message message)
        {
            return new Logout(message.Info, message.Data);
        }

        /// <summary>
        /// Same pattern as the login conversions: the TwoFactorLogin's Info and Data become the two
        /// Core.Message constructor arguments, and every call creates a new value with new.
        /// </summary>
        public static Core.Message Message(TwoFactorLogin message)
        {
            return new Core.Message(message.Info, message.Data);
        }

        public static TwoFactorLogin TwoFactorLogin(Core.Message message)
        {
            return new TwoFactorLogin(message.Info, message.Data);
        }

        /// <summary>
        /// TwoFactorReject, like LoginReject, does not go through Response or Reject. It is
        /// reachable only from a Core.Message.
        /// </summary>
        public static Core.Message Message(TwoFactorReject message)
        {
            return new Core.Message(message.Info, message.Data);
        }

        public static TwoFactorReject TwoFactorReject(Core.Message message)
        {
            return new TwoFactorReject(message.Info, message.Data);
        }

        /// <summary>
        /// Request is the intermediate level for the request types below. Each of them converts to
        /// Request and Request converts to Core.Message, so Message(Request(x)) reaches
        /// Core.Message through two constructors while Message(x) reaches it through one.
        /// </summary>
        public static Core.Message Message(Request message)
        {
            return new Core.Message(message.Info, message.Data);
        }

        /// <summary>
        /// No check is made on the content. Any Core.Message becomes a Request, which can then be
        /// narrowed with one of the request-specific conversions further down.
        /// </summary>
        public static Request Request(Core.Message message)
        {
            return new Request(message.Info, message.Data);
        }

        /// <summary>
        /// Response is the intermediate level for the report types below, and Reject also converts
        /// through it. Each report type offers both a Response pair and a direct Core.Message pair.
        /// </summary>
        public static Core.Message Message(Response message)
        {
            return new Core.Message(message.Info, message.Data);
        }

        /// <summary>
        /// The reverse of the conversion above. The Core.Message's Info and Data go to the Response
        /// constructor unexamined.
        /// </summary>
        public static Response Response(Core.Message message)
        {
            return new Response(message.Info, message.Data);
        }

        /// <summary>
        /// Reject sits under Response like the report types. Response(Reject) lets a Reject be
        /// handled together with other Response values, and Reject(Response) below builds a Reject
        /// again from a Response's Info and Data.
        /// </summary>
        public static Response Response(Reject message)
        {
            return new Response(message.Info, message.Data);
        }

        /// <summary>
        /// Any Response can be turned into a Reject here, including one built from a report type.
        /// No test distinguishes the two, because only Info and Data are passed along.
        /// </summary>
        public static Reject Reject(Response message)
        {
            return new Reject(message.Info, message.Data);
        }

        /// <summary>
        /// Reject also has a direct route to Core.Message, so it can reach the generic level either
        /// directly or through Response(Reject) and then Message(Response).
        /// </summary>
        public static Core.Message Message(Reject message)
        {
            return new Core.Message(message.Info, message.Data);
        }

        /// <summary>
        /// Direct route from Core.Message to Reject, skipping the Response step.
        /// </summary>
        public static Reject Reject(Core.Message message)
        {
            return new Reject(message.Info, message.Data);
        }

        /// <summary>
        /// Every request type from here on has four conversions: to and from Request, and to and
        /// from Core.Message. For example, TradeDownloadRequest to Request to Core.Message calls
        /// two constructors, while Message(TradeDownloadRequest) reaches Core.Message with one.
        /// </summary>
        public static Request Request(TradeDownloadRequest message)
        {
            return new Request(message.Info, message.Data);
        }

        /// <summary>
        /// Converting down from Request performs no type test. A Request built from any request
        /// type becomes a TradeDownloadRequest holding its Info and Data.
        /// </summary>
        public static TradeDownloadRequest TradeDownloadRequest(Request message)
        {
            return new TradeDownloadRequest(message.Info, message.Data);
        }

        /// <summary>
        /// Direct route to the generic level, not passing through Request.
        /// </summary>
        public static Core.Message Message(TradeDownloadRequest message)
        {
            return new Core.Message(message.Info, message.Data);
        }

        /// <summary>
        /// Builds the TradeDownloadRequest in one constructor call, where going through
        /// Request(Core.Message) first would take two.
        /// </summary>
        public static TradeDownloadRequest TradeDownloadRequest(Core.Message message)
        {
            return new TradeDownloadRequest(message.Info, message.Data);
        }

        /// <summary>
        /// Report types follow the same four-method pattern as the request types but go through
        /// Response instead of Request. Here a TradeDownloadBeginReport becomes a Response from its
        /// Info and Data.
        /// </summary>
        public static Response Response(TradeDownloadBeginReport message)
        {
            return new Response(message.Info, message.Data);
        }

        /// <summary>
        /// Any Response, whichever report it came from, becomes a TradeDownloadBeginReport here,
        /// because nothing is checked.
        /// </summary>
        public static TradeDownloadBeginReport TradeDownloadBeginReport(Response message)
        {
            return new TradeDownloadBeginReport(message.Info, message.Data);
        }

        public static Core.Message Message(TradeDownloadBeginReport message)
        {
            return new Core.Message(message.Info, message.Data);
        }

        public static TradeDownloadBeginReport TradeDownloadBeginReport(Core.Message message)
        {
            return new TradeDownloadBeginReport(message.Info, message.Data);
        }

        /// <summary>
        /// Same Response pair as the begin report above. Only the target type differs, and the
        /// constructor arguments are again Info then Data.
        /// </summary>
        public static Response Response(TradeDownloadEndReport message)
        {
            return new Response(message.Info, message.Data);
        }

        public static TradeDownloadEndReport TradeDownloadEndReport(Response message)
        {
            return new TradeDownloadEndReport(message.Info, message.Data);
        }

        public static Core.Message Message(TradeDownloadEndReport message)
        {
            return new Core.Message(message.Info, message.Data);
        }

        public static TradeDownloadEndReport TradeDownloadEndReport(Core.Message message)
        {
            return new TradeDownloadEndReport(message.Info, message.Data);
        }

        /// <summary>
        /// The cancel request joins the Request level like TradeDownloadRequest.
        /// Request(TradeDownloadCancelRequest) and then TradeDownloadCancelRequest(Request) gives a
        /// new instance built from the Request's Info and Data.
        /// </summary>
        public static Request Request(TradeDownloadCancelRequest message)
        {
            return new Request(message.Info, message.Data);
        }

        public static TradeDownloadCancelRequest TradeDownloadCancelRequest(Request message)
        {
            return new TradeDownloadCancelRequest(message.Info, message.Data);
        }

        public static Core.Message Message(TradeDownloadCancelRequest message)
        {
            return new Core.Message(message.Info, message.Data);
        }

        public static TradeDownloadCancelRequest TradeDownloadCancelRequest(Core.Message message)
        {
            return new TradeDownloadCancelRequest(message.Info, message.Data);
        }

        /// <summary>
        /// The report for the cancel goes through Response, not Request, so a caller holding a
        /// Request cannot get one here without going through Core.Message.
        /// </summary>
        public static Response Response(TradeDownloadCancelReport message)
        {
            return new Response(message.Info, message.Data);
        }

        public static TradeDownloadCancelReport TradeDownloadCancelReport(Response message)
        {
            return new TradeDownloadCancelReport(message.Info, message.Data);
        }

        public static Core.Message Message(TradeDownloadCancelReport message)
        {
            return new Core.Message(message.Info, message.Data);
        }

        public static TradeDownloadCancelReport TradeDownloadCancelReport(Core.Message message)
        {
            return new TradeDownloadCancelReport(message.Info, message.Data);
        }

        /// <summary>
        /// The subscribe family repeats the download family's layout: a Request-level request, then
        /// begin, end and other reports at the Response level.
        /// </summary>
        public static Request Request(TradeSubscribeRequest message)
        {
            return new Request(message.Info, message.Data);
        }

        public static TradeSubscribeRequest TradeSubscribeRequest(Request message)
        {
            return new TradeSubscribeRequest(message.Info, message.Data);
        }

        public static Core.Message Message(TradeSubscribeRequest message)
        {
            return new Core.Message(message.Info, message.Data);
        }

        public static TradeSubscribeRequest TradeSubscribeRequest(Core.Message message)
        {
            return new TradeSubscribeRequest(message.Info, message.Data);
        }

        /// <summary>
        /// Converts up to Response. The Core.Message pair for this report type follows two methods
        /// below.
        /// </summary>
        public static Response Response(TradeSubscribeBeginReport message)
        {
            return new Response(message.Info, message.Data);
        }

        public static TradeSubscribeBeginReport TradeSubscribeBeginReport(Response message)
        {
            return new TradeSubscribeBeginReport(message.Info, message.Data);
        }

        public static Core.Message Message(TradeSubscribeBeginReport message)
        {
            return new Core.Message(message.Info, message.Data);
        }

        public static TradeSubscribeBeginReport TradeSubscribeBeginReport(Core.Message message)
        {
            return new TradeSubscribeBeginReport(message.Info, message.Data);
        }

        /// <summary>
        /// Same construction as the other end reports. A new Response is created on each call and
        /// nothing is cached.
        /// </summary>
        public static Response Response(TradeSubscribeEndReport message)
        {
            return new Response(message.Info, message.Data);
        }

        public static TradeSubscribeEndReport TradeSubscribeEndReport(Response message)
        {
            return new TradeSubscribeEndReport(message.Info, message.Data);
        }

        public static Core.Message Message(TradeSubscribeEndReport message)
        {
            return new Core.Message(message.Info, message.Data);
        }

        public static TradeSubscribeEndReport TradeSubscribeEndReport(Core.Message message)
        {
            return new TradeSubscribeEndReport(message.Info, message.Data);
        }

        /// <summary>
        /// The unsubscribe request has the usual four conversions, with Request as the intermediate
        /// level.
        /// </summary>
        public static Request Request(TradeUnsubscribeRequest message)
        {
            return new Request(message.Info, message.Data);
        }

        public static TradeUnsubscribeRequest TradeUnsubscribeRequest(Request message)
        {
            return new TradeUnsubscribeRequest(message.Info, message.Data);
        }

        public static Core.Message Message(TradeUnsubscribeRequest message)
        {
            return new Core.Message(message.Info, message.Data);
        }

        public static TradeUnsubscribeRequest TradeUnsubscribeRequest(Core.Message message)
        {
            return new TradeUnsubscribeRequest(message.Info, message.Data);
        }

        /// <summary>
        /// Unlike the download and subscribe families, the unsubscribe family here has a single
        /// report type, converted through Response as usual.
        /// </summary>
        public static Response Response(TradeUnsubscribeReport message)
        {
            return new Response(message.Info, message.Data);
        }

        public static TradeUnsubscribeReport TradeUnsubscribeReport(Response message)
        {
            return new TradeUnsubscribeReport(message.Info, message.Data);
        }

        public static Core.Message Message(TradeUnsubscribeReport message)
        {
            return new Core.Message(message.Info, message.Data);
        }

        public static TradeUnsubscribeReport TradeUnsubscribeReport(Core.Message message)
        {
            return new TradeUnsubscribeReport(message.Info, message.Data);
        }

        /// <summary>
        /// TradeUpdateReport has no Response pair, unlike the other trade reports. It converts only
        /// to and from Core.Message.
        /// </summary>
        public static Core.Message Message(TradeUpdateReport message)
        {
            return new Core.Message(message.Info, message.Data);
        }

        public static TradeUpdateReport TradeUpdateReport(Core.Message message)
        {
            return new TradeUpdateReport(message.Info, message.Data);
        }

        /// <summary>
        /// TradeSubscribeReport converts through Response like the begin and end reports, so it can
        /// be reached from a Response value as well as from Core.Message.
        /// </summary>
        public static Response Response(TradeSubscribeReport message)
        {
            return new Response(message.Info, message.Data);
        }

        public static TradeSubscribeReport TradeSubscribeReport(Response message)
        {
            return new TradeSubscribeReport(message.Info, message.Data);
        }

        public static Core.Message Message(TradeSubscribeReport message)
        {
            return new Core.Message(message.Info, message.Data);
        }

        public static TradeSubscribeReport TradeSubscribeReport(Core.Message message)
        {
            return new TradeSubscribeReport(message.Info, message.Data);
        }

        /// <summary>
        /// TradeDownloadReport follows the same Response-level pattern as TradeSubscribeReport
        /// above.
        /// </summary>
        public static Response Response(TradeDownloadReport message)
        {
            return new Response(message.Info, message.Data);
        }

        public static TradeDownloadReport TradeDownloadReport(Response message)
        {
            return new TradeDownloadReport(message.Info, message.Data);
        }

        public static Core.Message Message(TradeDownloadReport message)
        {
            return new Core.Message(message.Info, message.Data);
        }

        public static TradeDownloadReport TradeDownloadReport(Core.Message message)
        {
            return new TradeDownloadReport(message.Info, message.Data);
        }

        /// <summary>
        /// Notification, like TradeUpdateReport, pairs only with Core.Message, so a Response or
        /// Request cannot be turned into one here.
        /// </summary>
        public static Core.Message Message(Notification message)
        {
            return new Core.Message(message.Info, message.Data);
        }

        public static Notification Notification(Core.Message message)
        {
            return new Notification(message.Info, message.Data);
        }

        /// <summary>
        /// The account download family mirrors the trade download family: a request at the Request
        /// level, then begin, end, cancel and report types at the Response level.
        /// </summary>
        public static Request Request(AccountDownloadRequest message)
        {
            return new Request(message.Info, message.Data);
        }

        public static AccountDownloadRequest AccountDownloadRequest(Request message)
        {
            return new AccountDownloadRequest(message.Info, message.Data);
        }

        public static Core.Message Message(AccountDownloadRequest message)
        {
            return new Core.Message(message.Info, message.Data);
        }

        public static AccountDownloadRequest AccountDownloadRequest(Core.Message message)
        {
            return new AccountDownloadRequest(message.Info, message.Data);
        }

        /// <summary>
        /// Passes the begin report's Info and Data to the Response constructor. The reverse
        /// conversion is directly below.
        /// </summary>
        public static Response Response(AccountDownloadBeginReport message)
        {
            return new Response(message.Info, message.Data);
        }

        public static AccountDownloadBeginReport AccountDownloadBeginReport(Response message)
        {
            return new AccountDownloadBeginReport(message.Info, message.Data);
        }

        public static Core.Message Message(AccountDownloadBeginReport message)
        {
            return new Core.Message(message.Info, message.Data);
        }

        public static AccountDownloadBeginReport AccountDownloadBeginReport(Core.Message message)
        {
            return new AccountDownloadBeginReport(message.Info, message.Data);
        }

        /// <summary>
        /// End report conversion up to Response, built exactly like the begin report's.
        /// </summary>
        public static Response Response(AccountDownloadEndReport message)
        {
            return new Response(message.Info, message.Data);
        }

        public static AccountDownloadEndReport AccountDownloadEndReport(Response message)
        {
            return new AccountDownloadEndReport(message.Info, message.Data);
        }

        public static Core.Message Message(AccountDownloadEndReport message)
        {
            return new Core.Message(message.Info, message.Data);
        }

        public static AccountDownloadEndReport AccountDownloadEndReport(Core.Message message)
        {
            return new AccountDownloadEndReport(message.Info, message.Data);
        }

        /// <summary>
        /// Cancel request for the account download, placed at the Request level with the usual four
        /// conversions.
        /// </summary>
        public static Request Request(AccountDownloadCancelRequest message)
        {
            return new Request(message.Info, message.Data);
        }

        public static AccountDownloadCancelRequest AccountDownloadCancelRequest(Request message)
        {
            return new AccountDownloadCancelRequest(message.Info, message.Data);
        }

        public static Core.Message Message(AccountDownloadCancelRequest message)
        {
            return new Core.Message(message.Info, message.Data);
        }

        public static AccountDownloadCancelRequest AccountDownloadCancelRequest(Core.Message message)
        {
            return new AccountDownloadCancelRequest(message.Info, message.Data);
        }

        /// <summary>
        /// The cancel report goes through Response. Its direct Core.Message pair comes two methods
        /// later.
        /// </summary>
        public static Response Response(AccountDownloadCancelReport message)
        {
            return new Response(message.Info, message.Data);
        }

        public static AccountDownloadCancelReport AccountDownloadCancelReport(Response message)
        {
            return new AccountDownloadCancelReport(message.Info, message.Data);
        }

        public static Core.Message Message(AccountDownloadCancelReport message)
        {
            return new Core.Message(message.Info, message.Data);
        }

        public static AccountDownloadCancelReport AccountDownloadCancelReport(Core.Message message)
        {
            return new AccountDownloadCancelReport(message.Info, message.Data);
        }

        /// <summary>
        /// AccountDownloadReport converts through Response, so it can be recovered from any
        /// Response without a type check.
        /// </summary>
        public static Response Response(AccountDownloadReport message)
        {
            return new Response(message.Info, message.Data);
        }

        public static AccountDownloadReport AccountDownloadReport(Response message)
        {
            return new AccountDownloadReport(message.Info, message.Data);
        }

        public static Core.Message Message(AccountDownloadReport message)
        {
            return new Core.Message(message.Info, message.Data);
        }

        public static AccountDownloadReport AccountDownloadReport(Core.Message message)
        {
            return new AccountDownloadReport(message.Info, message.Data);
        }

        /// <summary>
        /// The trigger-history download family repeats the account download layout, with the
        /// request at the Request level.
        /// </summary>
        public static Request Request(TriggerHistoryDownloadRequest message)
        {
            return new Request(message.Info, message.Data);
        }

        public static TriggerHistoryDownloadRequest TriggerHistoryDownloadRequest(Request message)
        {
            return new TriggerHistoryDownloadRequest(message.Info, message.Data);
        }

        public static Core.Message Message(TriggerHistoryDownloadRequest message)
        {
            return new Core.Message(message.Info, message.Data);
        }

        public static TriggerHistoryDownloadRequest TriggerHistoryDownloadRequest(Core.Message message)
        {
            return new TriggerHistoryDownloadRequest(message.Info, message.Data);
        }

        /// <summary>
        /// Converts the begin report up to Response using Info then Data, as everywhere in this
        /// class.
        /// </summary>
        public static Response Response(TriggerHistoryDownloadBeginReport message)
        {
            return new Response(message.Info, message.Data);
        }

        public static TriggerHistoryDownloadBeginReport TriggerHistoryDownloadBeginReport(Response message)
        {
            return new TriggerHistoryDownloadBeginReport(message.Info, message.Data);
        }

        public static Core.Message Message(TriggerHistoryDownloadBeginReport message)
        {
            return new Core.Message(message.Info, message.Data);
        }

        public static TriggerHistoryDownloadBeginReport TriggerHistoryDownloadBeginReport(Core.Message message)
        {
            return new TriggerHistoryDownloadBeginReport(message.Info, message.Data);
        }

        /// <summary>
        /// End report up to Response, following the same construction as the begin report.
        /// </summary>
        public static Response Response(TriggerHistoryDownloadEndReport message)
        {
            return new Response(message.Info, message.Data);
        }

        public static TriggerHistoryDownloadEndReport TriggerHistoryDownloadEndReport(Response message)
        {
            return new TriggerHistoryDownloadEndReport(message.Info, message.Data);
        }

        public static Core.Message Message(TriggerHistoryDownloadEndReport message)
        {
            return new Core.Message(message.Info, message.Data);
        }

        public static TriggerHistoryDownloadEndReport TriggerHistoryDownloadEndReport(Core.Message message)
        {
            return new TriggerHistoryDownloadEndReport(message.Info, message.Data);
        }

        /// <summary>
        /// Cancel request at the Request level. Its reverse and direct Core.Message conversions
        /// follow.
        /// </summary>
        public static Request Request(TriggerHistoryDownloadCancelRequest message)
        {
            return new Request(message.Info, message.Data);
        }

        public static TriggerHistoryDownloadCancelRequest TriggerHistoryDownloadCancelRequest(Request message)
        {
            return new TriggerHistoryDownloadCancelRequest(message.Info, message.Data);
        }

        public static Core.Message Message(TriggerHistoryDownloadCancelRequest message)
        {
            return new Core.Message(message.Info, message.Data);
        }

        public static TriggerHistoryDownloadCancelRequest TriggerHistoryDownloadCancelRequest(Core.Message message)
        {
            return new TriggerHistoryDownloadCancelRequest(message.Info, message.Data);
        }

        /// <summary>
        /// The cancel report goes through Response, not Request, matching the other cancel reports
        /// in this class.
        /// </summary>
        public static Response Response(TriggerHistoryDownloadCancelReport message)
        {
            return new Response(message.Info, message.Data);
        }

        public static TriggerHistoryDownloadCancelReport TriggerHistoryDownloadCancelReport(Response message)
        {
            return new TriggerHistoryDownloadCancelReport(message.Info, message.Data);
        }

        public static Core.Message Message(TriggerHistoryDownloadCancelReport message)
        {
            return new Core.Message(message.Info, message.Data);
        }

        public static TriggerHistoryDownloadCancelReport TriggerHistoryDownloadCancelReport(Core.Message message)
        {
            return new TriggerHistoryDownloadCancelReport(message.Info, message.Data);
        }

        /// <summary>
        /// The trigger-history subscribe family mirrors the trade subscribe family: a request at
        /// the Request level and begin and end reports at the Response level.
        /// </summary>
        public static Request Request(TriggerHistorySubscribeRequest message)
        {
            return new Request(message.Info, message.Data);
        }

        public static TriggerHistorySubscribeRequest TriggerHistorySubscribeRequest(Request message)
        {
            return new TriggerHistorySubscribeRequest(message.Info, message.Data);
        }

        public static Core.Message Message(TriggerHistorySubscribeRequest message)
        {
            return new Core.Message(message.Info, message.Data);
        }

        public static TriggerHistorySubscribeRequest TriggerHistorySubscribeRequest(Core.Message message)
        {
            return new TriggerHistorySubscribeRequest(message.Info, message.Data);
        }

        /// <summary>
        /// Begin report conversion up to Response.
        /// </summary>
        public static Response Response(TriggerHistorySubscribeBeginReport message)
        {
            return new Response(message.Info, message.Data);
        }

        public static TriggerHistorySubscribeBeginReport TriggerHistorySubscribeBeginReport(Response message)
        {
            return new TriggerHistorySubscribeBeginReport(message.Info, message.Data);
        }

        public static Core.Message Message(TriggerHistorySubscribeBeginReport message)
        {
            return new Core.Message(message.Info, message.Data);
        }

        public static TriggerHistorySubscribeBeginReport TriggerHistorySubscribeBeginReport(Core.Message message)
        {
            return new TriggerHistorySubscribeBeginReport(message.Info, message.Data);
        }

        /// <summary>
        /// End report conversion up to Response, built like the begin report above.
        /// </summary>
        public static Response Response(TriggerHistorySubscribeEndReport message)
        {
            return new Response(message.Info, message.Data);
        }

        public static TriggerHistorySubscribeEndReport TriggerHistorySubscribeEndReport(Response message)
        {
            return new TriggerHistorySubscribeEndReport(message.Info, message.Data);
        }

        public static Core.Message Message(TriggerHistorySubscribeEndReport message)
        {
            return new Core.Message(message.Info, message.Data);
        }

        public static TriggerHistorySubscribeEndReport TriggerHistorySubscribeEndReport(Core.Message message)
        {
            return new TriggerHistorySubscribeEndReport(message.Info, message.Data);
        }

        /// <summary>
        /// The unsubscribe request converts through Request, like every other request type here.
        /// </summary>
        public static Request Request(TriggerHistoryUnsubscribeRequest message)
        {
            return new Request(message.Info, message.Data);
        }

        public static TriggerHistoryUnsubscribeRequest TriggerHistoryUnsubscribeRequest(Request message)
        {
            return new TriggerHistoryUnsubscribeRequest(message.Info, message.Data);
        }

        public static Core.Message Message(TriggerHistoryUnsubscribeRequest message)
        {
            return new Core.Message(message.Info, message.Data);
        }

        public static TriggerHistoryUnsubscribeRequest TriggerHistoryUnsubscribeRequest(Core.Message message)
        {
            return new TriggerHistoryUnsubscribeRequest(message.Info, message.Data);
        }

        /// <summary>
        /// A single report type for the unsubscribe, converted through Response like
        /// TradeUnsubscribeReport.
        /// </summary>
        public static Response Response(TriggerHistoryUnsubscribeReport message)
        {
            return new Response(message.Info, message.Data);
        }

        public static TriggerHistoryUnsubscribeReport TriggerHistoryUnsubscribeReport(Response message)
        {
            return new TriggerHistoryUnsubscribeReport(message.Info, message.Data);
        }

        public static Core.Message Message(TriggerHistoryUnsubscribeReport message)
        {
            return new Core.Message(message.Info, message.Data);
        }

        public static TriggerHistoryUnsubscribeReport TriggerHistoryUnsubscribeReport(Core.Message message)
        {
            return new TriggerHistoryUnsubscribeReport(message.Info, message.Data);
        }

        /// <summary>
        /// TriggerHistoryUpdateReport, like TradeUpdateReport, has no Response pair and is
        /// reachable only from Core.Message.
        /// </summary>
        public static Core.Message Message(TriggerHistoryUpdateReport message)
        {
            return new Core.Message(message.Info, message.Data);
        }

        /// <summary>
        /// Last conversion in the class. Like every other one, it builds a new instance from the
        /// argument's Info and Data without examining them.
        /// </summary>
        public static TriggerHistoryUpdateReport TriggerHistoryUpdateReport(Core.Message message)
        {
            return new TriggerHistoryUpdateReport(message.Info, message.Data);
        }
    }
}
