using SelveRel.Net.Core;

namespace SelveRel.Net.QuoteFeed
{
	/// <summary>
	/// Every method here builds a new wrapper around the source's Info and Data and does nothing
	/// else. No method checks that the message really is of the target kind, so any such check
	/// rests in the target type's constructor. Casting a message to the wrong type gets no guard in
	/// this class.
	/// </summary>
	public class Cast
	{
		#region Session level messages
		/// <summary>
		/// Converts session Message to LoginRequest
		/// </summary>
		/// <param name="message">Session Message</param>
		/// <returns>LoginRequest - non session message, can be sent by application</returns>
		public static LoginRequest LoginRequest(Message message)
		{
			// A null argument throws NullReferenceException when Info is read, before any
			// constructor runs. The same holds for every method in this class.
			return new LoginRequest(message.Info, message.Data);
		}

		/// <summary>
		/// Converts LoginRequest to session Message to be sent by application.
		/// </summary>
		/// <param name="message">LoginRequest message object to cast</param>
		/// <returns>Session Message</returns>
		public static Message Message(LoginRequest message)
		{
			// The Message overloads are told apart only by parameter type. A bare null argument
			// matches several of them and will not compile without a cast.
			return new Message(message.Info, message.Data);
		}

		/// <summary>
		/// Converts session Message to LoginReject.
		/// </summary>
		/// <param name="message">Session Message</param>
		/// <returns>LoginReject - non session message, can be sent by application</returns>
		public static LoginReject LoginReject(Message message)
		{
			return new LoginReject(message.Info, message.Data);
		}

		/// <summary>
		/// Converts LoginReject to session Message to be sent by application.
		/// </summary>
		/// <param name="message">LoginReject message object to cast</param>
		/// <returns>Session Message</returns>
		public static Message Message(LoginReject message)
		{
			return new Message(message.Info, message.Data);
		}

		/// <summary>
		/// Converts session Message to Logout.
		/// </summary>
		/// <param name="message">Session Message</param>
		/// <returns>Logout - non session message, can be sent by application</returns>
		public static Logout Logout(Message message)
		{
			return new Logout(message.Info, message.Data);
		}

		/// <summary>
		/// Converts Logout to session Message to be sent by application.
		/// </summary>
		/// <param name="message">Logout message object to cast</param>
		/// <returns>Session Message</returns>
		public static Message Message(Logout message)
		{
			return new Message(message.Info, message.Data);
		}
		#endregion

        #region Business level messages

        /// <summary>
        /// Converts Message to Request
        /// </summary>
        /// <param name="message">Message to cast</param>
        /// <returns>Request message object</returns>
        public static Request Request(Message message)
        {
            // Request and Response are the middle layer: typed requests go through Request and
            // typed reports go through Response. Both can also be cast straight to and from the
            // session Message.
            return new Request(message.Info, message.Data);
        }

        /// <summary>
        /// Converts Request to session Message to be sent by application.
        /// </summary>
        /// <param name="message">Request message object to cast</param>
        /// <returns>Session Message</returns>
        public static Message Message(Request message)
        {
            return new Message(message.Info, message.Data);
        }

        /// <summary>
        /// Converts session Message to Response.
        /// </summary>
        /// <param name="message">Session Message</param>
        /// <returns>Response - non session message, can be sent by application</returns>
        public static Response Response(Message message)
        {
            return new Response(message.Info, message.Data);
        }

        /// <summary>
        /// Converts Response to session Message to be sent by application.
        /// </summary>
        /// <param name="message">Response message object to cast</param>
        /// <returns>Session Message</returns>
        public static Message Message(Response message)
        {
            return new Message(message.Info, message.Data);
        }

        /// <summary>
        /// Converts Reject to Response.
        /// </summary>
        /// <param name="message">Reject message object to cast</param>
        /// <returns>Response object</returns>
        public static Response Response(Reject message)
        {
            // Reject can be cast to and from Response. A rejected request can therefore come back
            // through the same Response path as a normal report, and the caller picks the typed
            // view.
            return new Response(message.Info, message.Data);
        }

        /// <summary>
        /// Converts Response to Reject.
        /// </summary>
        /// <param name="message">Response message object to cast</param>
        /// <returns>Reject - non generic message, can be sent by application</returns>
        public static Reject Reject(Response message)
        {
            return new Reject(message.Info, message.Data);
        }

        /// <summary>
        /// Converts Reject message to session Message to be sent by application. 
        /// </summary>
        /// <param name="message">Reject message object to cast</param>
        /// <returns>Session Message</returns>
        public static Message Message(Reject message)
        {
            return new Message(message.Info, message.Data);
        }

        /// <summary>
        /// Converts session Message to Reject.
        /// </summary>
        /// <param name="message">Session Message</param>
        /// <returns>Reject - non session message, can be sent by application</returns>
        public static Reject Reject(Message message)
        {
            return new Reject(message.Info, message.Data);
        }

        /// <summary>
        /// Converts CurrencyListRequest to Request.
        /// </summary>
        /// <param name="message">CurrencyListRequest message object to cast</param>
        /// <returns>Request object</returns>
        public static Request Request(CurrencyListRequest message)
        {
            return new Request(message.Info, message.Data);
        }

        /// <summary>
        /// Converts Request message to CurrencyListRequest.
        /// </summary>
        /// <param name="message">Request message</param>
        /// <returns>CurrencyListRequest - non generic message, can be sent by application</returns>
        public static CurrencyListRequest CurrencyListRequest(Request message)
        {
            return new CurrencyListRequest(message.Info, message.Data);
        }

        /// <summary>
        /// Converts CurrencyListRequest message to session Message.
        /// </summary>
        /// <param name="message">CurrencyListRequest message object to cast</param>
        /// <returns>Session message</returns>
        public static SelveRel.Net.Core.Message Message(CurrencyListRequest message)
        {
            // Here the session type is written out in full as SelveRel.Net.Core.Message, while the
            // earlier methods write Message. Both forms name the same type, so the overloads stay
            // interchangeable.
            return new SelveRel.Net.Core.Message(message.Info, message.Data);
        }

        /// <summary>
        /// Converts session Message to CurrencyListRequest.
        /// </summary>
        /// <param name="message">Session Message</param>
        /// <returns>CurrencyListRequest - non session message, can be sent by application</returns>
        public static CurrencyListRequest CurrencyListRequest(SelveRel.Net.Core.Message message)
        {
            return new CurrencyListRequest(message.Info, message.Data);
        }

        /// <summary>
        /// Converts CurrencyListReport to Response.
        /// </summary>
        /// <param name="message">CurrencyListReport message object to cast</param>
        /// <returns>Response object</returns>
        public static Response Response(CurrencyListReport message)
        {
            return new Response(message.Info, message.Data);
        }

        /// <summary>
        /// Converts Response message to CurrencyListReport.
        /// </summary>
        /// <param name="message">Response message</param>
        /// <returns>CurrencyListReport - non generic message, can be sent by application</returns>
        public static CurrencyListReport CurrencyListReport(Response message)
        {
            return new CurrencyListReport(message.Info, message.Data);
        }

        /// <summary>
        /// Converts CurrencyListReport message to session Message.
        /// </summary>
        /// <param name="message">CurrencyListReport message object to cast</param>
        /// <returns>Session message</returns>
        public static SelveRel.Net.Core.Message Message(CurrencyListReport message)
        {
            return new SelveRel.Net.Core.Message(message.Info, message.Data);
        }

        /// <summary>
        /// Converts session Message to CurrencyListReport.
        /// </summary>
        /// <param name="message">Session Message</param>
        /// <returns>CurrencyListReport - non session message, can be sent by application</returns>
        public static CurrencyListReport CurrencyListReport(SelveRel.Net.Core.Message message)
        {
            return new CurrencyListReport(message.Info, message.Data);
        }

        /// <summary>
        /// Converts SymbolListRequest to Request.
        /// </summary>
        /// <param name="message">SymbolListRequest message object to cast</param>
        /// <returns>Request object</returns>
        public static Request Request(SymbolListRequest message)
        {
            return new Request(message.Info, message.Data);
        }

        /// <summary>
        /// Converts Request message to SymbolListRequest.
        /// </summary>
        /// <param name="message">Request message</param>
        /// <returns>SymbolListRequest - non generic message, can be sent by application</returns>
        public static SymbolListRequest SymbolListRequest(Request message)
        {
            return new SymbolListRequest(message.Info, message.Data);
        }

        /// <summary>
        /// Converts SymbolListRequest message to session Message.
        /// </summary>
        /// <param name="message">SymbolListRequest message object to cast</param>
        /// <returns>Session message</returns>
        public static SelveRel.Net.Core.Message Message(SymbolListRequest message)
        {
            return new SelveRel.Net.Core.Message(message.Info, message.Data);
        }

        /// <summary>
        /// Converts session Message to SymbolListRequest.
        /// </summary>
        /// <param name="message">Session Message</param>
        /// <returns>SymbolListRequest - non session message, can be sent by application</returns>
        public static SymbolListRequest SymbolListRequest(SelveRel.Net.Core.Message message)
        {
            return new SymbolListRequest(message.Info, message.Data);
        }

        /// <summary>
        /// Converts SymbolListReport to Response.
        /// </summary>
        /// <param name="message">SymbolListReport message object to cast</param>
        /// <returns>Response object</returns>
        public static Response Response(SymbolListReport message)
        {
            return new Response(message.Info, message.Data);
        }

        /// <summary>
        /// Converts Response message to SymbolListReport.
        /// </summary>
        /// <param name="message">Response message</param>
        /// <returns>SymbolListReport - non generic message, can be sent by application</returns>
        public static SymbolListReport SymbolListReport(Response message)
        {
            return new SymbolListReport(message.Info, message.Data);
        }

        /// <summary>
        /// Converts SymbolListReport message to session Message.
        /// </summary>
        /// <param name="message">SymbolListReport message object to cast</param>
        /// <returns>Session message</returns>
        public static SelveRel.Net.Core.Message Message(SymbolListReport message)
        {
            return new SelveRel.Net.Core.Message(message.Info, message.Data);
        }

        /// <summary>
        /// Converts session Message to SymbolListReport.
        /// </summary>
        /// <param name="message">Session Message</param>
        /// <returns>SymbolListReport - non session message, can be sent by application</returns>
        public static SymbolListReport SymbolListReport(SelveRel.Net.Core.Message message)
        {
            return new SymbolListReport(message.Info, message.Data);
        }

        /// <summary>
        /// Converts TradingSessionStatusRequest to Request.
        /// </summary>
        /// <param name="message">TradingSessionStatusRequest message object to cast</param>
        /// <returns>Request object</returns>
        public static Request Request(TradingSessionStatusRequest message)
        {
            return new Request(message.Info, message.Data);
        }

        /// <summary>
        /// Converts Request message to TradingSessionStatusRequest.
        /// </summary>
        /// <param name="message">Request message</param>
        /// <returns>TradingSessionStatusRequest - non generic message, can be sent by application</returns>
        public static TradingSessionStatusRequest TradingSessionStatusRequest(Request message)
        {
            return new TradingSessionStatusRequest(message.Info, message.Data);
        }

        /// <summary>
        /// Converts TradingSessionStatusRequest message to session Message.
        /// </summary>
        /// <param name="message">TradingSessionStatusRequest message object to cast</param>
        /// <returns>Session message</returns>
        public static SelveRel.Net.Core.Message Message(TradingSessionStatusRequest message)
        {
            return new SelveRel.Net.Core.Message(message.Info, message.Data);
        }

        /// <summary>
        /// Converts session Message to TradingSessionStatusRequest.
        /// </summary>
        /// <param name="message">Session Message</param>
        /// <returns>TradingSessionStatusRequest - non session message, can be sent by application</returns>
        public static TradingSessionStatusRequest TradingSessionStatusRequest(SelveRel.Net.Core.Message message)
        {
            return new TradingSessionStatusRequest(message.Info, message.Data);
        }

        /// <summary>
        /// Converts TradingSessionStatusReport to Response.
        /// </summary>
        /// <param name="message">TradingSessionStatusReport message object to cast</param>
        /// <returns>Response object</returns>
        public static Response Response(TradingSessionStatusReport message)
        {
            return new Response(message.Info, message.Data);
        }

        /// <summary>
        /// Converts Response message to TradingSessionStatusReport.
        /// </summary>
        /// <param name="message">Response message</param>
        /// <returns>TradingSessionStatusReport - non generic message, can be sent by application</returns>
        public static TradingSessionStatusReport TradingSessionStatusReport(Response message)
        {
            return new TradingSessionStatusReport(message.Info, message.Data);
        }

        /// <summary>
        /// Converts TradingSessionStatusReport message to session Message.
        /// </summary>
        /// <param name="message">TradingSessionStatusReport message object to cast</param>
        /// <returns>Session message</returns>
        public static SelveRel.Net.Core.Message Message(TradingSessionStatusReport message)
        {
            return new SelveRel.Net.Core.Message(message.Info, message.Data);
        }

        /// <summary>
        /// Converts session Message to TradingSessionStatusReport.
        /// </summary>
        /// <param name="message">Session Message</param>
        /// <returns>TradingSessionStatusReport - non session message, can be sent by application</returns>
        public static TradingSessionStatusReport TradingSessionStatusReport(SelveRel.Net.Core.Message message)
        {
            return new TradingSessionStatusReport(message.Info, message.Data);
        }

        /// <summary>
        /// Converts TradingSessionStatusUpdate to session Message.
        /// </summary>
        /// <param name="message">TradingSessionStatusUpdate message object to cast</param>
        /// <returns>Session message</returns>
        public static SelveRel.Net.Core.Message Message(TradingSessionStatusUpdate message)
        {
            // TradingSessionStatusUpdate has no Request or Response conversion here, only the
            // session Message one. Code that routes by Response cannot reach it through this
            // class.
            return new SelveRel.Net.Core.Message(message.Info, message.Data);
        }

        /// <summary>
        /// Converts session Message to TradingSessionStatusUpdate.
        /// </summary>
        /// <param name="message">Session Message</param>
        /// <returns>TradingSessionStatusUpdate - non session message, can be sent by application</returns>
        public static TradingSessionStatusUpdate TradingSessionStatusUpdate(SelveRel.Net.Core.Message message)
        {
            return new TradingSessionStatusUpdate(message.Info, message.Data);
        }

        /// <summary>
        /// Converts MarketDataReport to Response.
        /// </summary>
        /// <param name="message">MarketDataReport message object to cast</param>
        /// <returns>Response object</returns>
        public static Response Response(MarketDataReport message)
        {
            return new Response(message.Info, message.Data);
        }

        /// <summary>
        /// Converts Response message to MarketDataReport.
        /// </summary>
        /// <param name="message">Response message</param>
        /// <returns>MarketDataReport - non generic message, can be sent by application</returns>
        public static MarketDataReport MarketDataReport(Response message)
        {
            return new MarketDataReport(message.Info, message.Data);
        }

        /// <summary>
        /// Converts MarketDataReport message to session Message.
        /// </summary>
        /// <param name="message">MarketDataReport message object to cast</param>
        /// <returns>Session message</returns>
        public static SelveRel.Net.Core.Message Message(MarketDataReport message)
        {
            return new SelveRel.Net.Core.Message(message.Info, message.Data);
        }

        /// <summary>
        /// Converts session Message to MarketDataReport.
        /// </summary>
        /// <param name="message">Session Message</param>
        /// <returns>MarketDataReport - non session message, can be sent by application</returns>
        public static MarketDataReport MarketDataReport(SelveRel.Net.Core.Message message)
        {
            return new MarketDataReport(message.Info, message.Data);
        }

        /// <summary>
        /// Converts MarketDataUpdate to session Message.
        /// </summary>
        /// <param name="message">MarketDataUpdate message object to cast</param>
        /// <returns>Session message</returns>
        public static SelveRel.Net.Core.Message Message(MarketDataUpdate message)
        {
            // MarketDataUpdate, like the other update types, converts only to and from the session
            // Message.
            return new SelveRel.Net.Core.Message(message.Info, message.Data);
        }

        /// <summary>
        /// Converts session Message to MarketDataUpdate.
        /// </summary>
        /// <param name="message">Session Message</param>
        /// <returns>MarketDataUpdate - non session message, can be sent by application</returns>
        public static MarketDataUpdate MarketDataUpdate(SelveRel.Net.Core.Message message)
        {
            return new MarketDataUpdate(message.Info, message.Data);
        }

        /// <summary>
        /// Converts session Message to Notification.
        /// </summary>
        /// <param name="message">Session Message</param>
        /// <returns>Notification - non session message, can be sent by application</returns>
        public static Notification Notification(SelveRel.Net.Core.Message message)
        {
            // Notification has no Request or Response form in this class.
            return new Notification(message.Info, message.Data);
        }

        /// <summary>
        /// Converts Notification to session Message to be sent by application.
        /// </summary>
        /// <param name="message">Notification message object to cast</param>
        /// <returns>Session Message</returns>
        public static SelveRel.Net.Core.Message Message(Notification message)
        {
            return new SelveRel.Net.Core.Message(message.Info, message.Data);
        }

        /// <summary>
        /// Converts MarketDataSubscribeRequest to Request.
        /// </summary>
        /// <param name="message">MarketDataSubscribeRequest message object to cast</param>
        /// <returns>Request object</returns>
        public static Request Request(MarketDataSubscribeRequest message)
        {
            return new Request(message.Info, message.Data);
        }

        /// <summary>
        /// Converts Request message to MarketDataSubscribeRequest.
        /// </summary>
        /// <param name="message">Request message</param>
        /// <returns>MarketDataSubscribeRequest - non generic message, can be sent by application</returns>
        public static MarketDataSubscribeRequest MarketDataSubscribeRequest(Request message)
        {
            return new MarketDataSubscribeRequest(message.Info, message.Data);
        }

        /// <summary>
        /// Converts MarketDataSubscribeRequest message to session Message.
        /// </summary>
        /// <param name="message">MarketDataSubscribeRequest message object to cast</param>
        /// <returns>Session message</returns>
        public static SelveRel.Net.Core.Message Message(MarketDataSubscribeRequest message)
        {
            return new SelveRel.Net.Core.Message(message.Info, message.Data);
        }

        /// <summary>
        /// Converts session Message to MarketDataSubscribeRequest.
        /// </summary>
        /// <param name="message">Session Message</param>
        /// <returns>MarketDataSubscribeRequest - non session message, can be sent by application</returns>
        public static MarketDataSubscribeRequest MarketDataSubscribeRequest(SelveRel.Net.Core.Message message)
        {
            return new MarketDataSubscribeRequest(message.Info, message.Data);
        }

        /// <summary>
        /// Converts MarketDataSubscribeReport to Response.
        /// </summary>
        /// <param name="message">MarketDataSubscribeReport message object to cast</param>
        /// <returns>Response object</returns>
        public static Response Response(MarketDataSubscribeReport message)
        {
            return new Response(message.Info, message.Data);
        }

        /// <summary>
        /// Converts Response message to MarketDataSubscribeReport.
        /// </summary>
        /// <param name="message">Response message</param>
        /// <returns>MarketDataSubscribeReport - non generic message, can be sent by application</returns>
        public static MarketDataSubscribeReport MarketDataSubscribeReport(Response message)
        {
            return new MarketDataSubscribeReport(message.Info, message.Data);
        }

        /// <summary>
        /// Converts MarketDataSubscribeReport message to session Message.
        /// </summary>
        /// <param name="message">MarketDataSubscribeReport message object to cast</param>
        /// <returns>Session message</returns>
        public static SelveRel.Net.Core.Message Message(MarketDataSubscribeReport message)
        {
            return new SelveRel.Net.Core.Message(message.Info, message.Data);
        }

        /// <summary>
        /// Converts session Message to MarketDataSubscribeReport.
        /// </summary>
        /// <param name="message">Session Message</param>
        /// <returns>MarketDataSubscribeReport - non session message, can be sent by application</returns>
        public static MarketDataSubscribeReport MarketDataSubscribeReport(SelveRel.Net.Core.Message message)
        {
            return new MarketDataSubscribeReport(message.Info, message.Data);
        }

        /// <summary>
        /// Converts MarketDataUnsubscribeRequest to Request.
        /// </summary>
        /// <param name="message">MarketDataUnsubscribeRequest message object to cast</param>
        /// <returns>Request object</returns>
        public static Request Request(MarketDataUnsubscribeRequest message)
        {
            return new Request(message.Info, message.Data);
        }

        /// <summary>
        /// Converts Request message to MarketDataUnsubscribeRequest.
        /// </summary>
        /// <param name="message">Request message</param>
        /// <returns>MarketDataUnsubscribeRequest - non generic message, can be sent by application</returns>
        public static MarketDataUnsubscribeRequest MarketDataUnsubscribeRequest(Request message)
        {
            return new MarketDataUnsubscribeRequest(message.Info, message.Data);
        }

        /// <summary>
        /// Converts MarketDataUnsubscribeRequest message to session Message.
        /// </summary>
        /// <param name="message">MarketDataUnsubscribeRequest message object to cast</param>
        /// <returns>Session message</returns>
        public static SelveRel.Net.Core.Message Message(MarketDataUnsubscribeRequest message)
        {
            return new SelveRel.Net.Core.Message(message.Info, message.Data);
        }

        /// <summary>
        /// Converts session Message to MarketDataUnsubscribeRequest.
        /// </summary>
        /// <param name="message">Session Message</param>
        /// <returns>MarketDataUnsubscribeRequest - non session message, can be sent by application</returns>
        public static MarketDataUnsubscribeRequest MarketDataUnsubscribeRequest(SelveRel.Net.Core.Message message)
        {
            return new MarketDataUnsubscribeRequest(message.Info, message.Data);
        }

        /// <summary>
        /// Converts MarketDataUnsubscribeReport to Response.
        /// </summary>
        /// <param name="message">MarketDataUnsubscribeReport message object to cast</param>
        /// <returns>Response object</returns>
        public static Response Response(MarketDataUnsubscribeReport message)
        {
            return new Response(message.Info, message.Data);
        }

        /// <summary>
        /// Converts Response message to MarketDataUnsubscribeReport.
        /// </summary>
        /// <param name="message">Response message</param>
        /// <returns>MarketDataUnsubscribeReport - non generic message, can be sent by application</returns>
        public static MarketDataUnsubscribeReport MarketDataUnsubscribeReport(Response message)
        {
            return new MarketDataUnsubscribeReport(message.Info, message.Data);
        }

        /// <summary>
        /// Converts MarketDataUnsubscribeReport message to session Message.
        /// </summary>
        /// <param name="message">MarketDataUnsubscribeReport message object to cast</param>
        /// <returns>Session message</returns>
        public static SelveRel.Net.Core.Message Message(MarketDataUnsubscribeReport message)
        {
            return new SelveRel.Net.Core.Message(message.Info, message.Data);
        }

        /// <summary>
        /// Converts session Message to MarketDataUnsubscribeReport.
        /// </summary>
        /// <param name="message">Session Message</param>
        /// <returns>MarketDataUnsubscribeReport - non session message, can be sent by application</returns>
        public static MarketDataUnsubscribeReport MarketDataUnsubscribeReport(SelveRel.Net.Core.Message message)
        {
            return new MarketDataUnsubscribeReport(message.Info, message.Data);
        }

        /// <summary>
        /// Converts MarketDataRequest to Request.
        /// </summary>
        /// <param name="message">MarketDataRequest message object to cast</param>
        /// <returns>Request object</returns>
        public static Request Request(MarketDataRequest message)
        {
            return new Request(message.Info, message.Data);
        }

        /// <summary>
        /// Converts Request message to MarketDataRequest.
        /// </summary>
        /// <param name="message">Request message</param>
        /// <returns>MarketDataRequest - non generic message, can be sent by application</returns>
        public static MarketDataRequest MarketDataRequest(Request message)
        {
            return new MarketDataRequest(message.Info, message.Data);
        }

        /// <summary>
        /// Converts MarketDataRequest message to session Message.
        /// </summary>
        /// <param name="message">MarketDataRequest message object to cast</param>
        /// <returns>Session message</returns>
        public static SelveRel.Net.Core.Message Message(MarketDataRequest message)
        {
            return new SelveRel.Net.Core.Message(message.Info, message.Data);
        }

        /// <summary>
        /// Converts session Message to MarketDataRequest.
        /// </summary>
        /// <param name="message">Session Message</param>
        /// <returns>MarketDataRequest - non session message, can be sent by application</returns>
        public static MarketDataRequest MarketDataRequest(SelveRel.Net.Core.Message message)
        {
            return new MarketDataRequest(message.Info, message.Data);
        }

        /// <summary>
        /// Converts LoginReport message to session Message.
        /// </summary>
        /// <param name="message">LoginReport message object to cast</param>
        /// <returns>Session message</returns>
        public static SelveRel.Net.Core.Message Message(LoginReport message)
        {
            // LoginReport converts only to and from the session Message. Unlike LoginReject, it
            // has no other conversion shown here.
            return new SelveRel.Net.Core.Message(message.Info, message.Data);
        }

        /// <summary>
        /// Converts session Message to LoginReport.
        /// </summary>
        /// <param name="message">Session Message</param>
        /// <returns>LoginReport - non session message, can be sent by application</returns>
        public static LoginReport LoginReport(SelveRel.Net.Core.Message message)
        {
            return new LoginReport(message.Info, message.Data);
        }

        /// <summary>
        /// Converts MarketDataUpdateCompressedBlock to session Message.
        /// </summary>
        /// <param name="message">MarketDataUpdateCompressedBlock message object to cast</param>
        /// <returns>Session message</returns>
        public static SelveRel.Net.Core.Message Message(MarketDataUpdateCompressedBlock message)
        {
            // MarketDataUpdateCompressedBlock is cast like any other type. This method passes Data
            // through as it is and does nothing to the block.
            return new SelveRel.Net.Core.Message(message.Info, message.Data);
        }

        /// <summary>
        /// Converts session Message to MarketDataUpdateCompressedBlock.
        /// </summary>
        /// <param name="message">Session Message</param>
        /// <returns>MarketDataUpdateCompressedBlock - non session message, can be sent by application</returns>
        public static MarketDataUpdateCompressedBlock MarketDataUpdateCompressedBlock(SelveRel.Net.Core.Message message)
        {
            return new MarketDataUpdateCompressedBlock(message.Info, message.Data);
        }

        /// <summary>
        /// Converts CurrencyTypeListRequest to Request.
        /// </summary>
        /// <param name="message">CurrencyTypeListRequest message object to cast</param>
        /// <returns>Request object</returns>
        public static Request Request(CurrencyTypeListRequest message)
        {
            return new Request(message.Info, message.Data);
        }

        /// <summary>
        /// Converts Request message to CurrencyTypeListRequest.
        /// </summary>
        /// <param name="message">Request message</param>
        /// <returns>CurrencyTypeListRequest - non generic message, can be sent by application</returns>
        public static CurrencyTypeListRequest CurrencyTypeListRequest(Request message)
        {
            return new CurrencyTypeListRequest(message.Info, message.Data);
        }

        /// <summary>
        /// Converts CurrencyTypeListRequest message to session Message.
        /// </summary>
        /// <param name="message">CurrencyTypeListRequest message object to cast</param>
        /// <returns>Session message</returns>
        public static SelveRel.Net.Core.Message Message(CurrencyTypeListRequest message)
        {
            return new SelveRel.Net.Core.Message(message.Info, message.Data);
        }

        /// <summary>
        /// Converts session Message to CurrencyTypeListRequest.
        /// </summary>
        /// <param name="message">Session Message</param>
        /// <returns>CurrencyTypeListRequest - non session message, can be sent by application</returns>
        public static CurrencyTypeListRequest CurrencyTypeListRequest(SelveRel.Net.Core.Message message)
        {
            return new CurrencyTypeListRequest(message.Info, message.Data);
        }

        /// <summary>
        /// Converts CurrencyTypeListReport to Response.
        /// </summary>
        /// <param name="message">CurrencyTypeListReport message object to cast</param>
        /// <returns>Response object</returns>
        public static Response Response(CurrencyTypeListReport message)
        {
            return new Response(message.Info, message.Data);
        }

        /// <summary>
        /// Converts Response message to CurrencyTypeListReport.
        /// </summary>
        /// <param name="message">Response message</param>
        /// <returns>CurrencyTypeListReport - non generic message, can be sent by application</returns>
        public static CurrencyTypeListReport CurrencyTypeListReport(Response message)
        {
            return new CurrencyTypeListReport(message.Info, message.Data);
        }

        /// <summary>
        /// Converts CurrencyTypeListReport message to session Message.
        /// </summary>
        /// <param name="message">CurrencyTypeListReport message object to cast</param>
        /// <returns>Session message</returns>
        public static SelveRel.Net.Core.Message Message(CurrencyTypeListReport message)
        {
            return new SelveRel.Net.Core.Message(message.Info, message.Data);
        }

        /// <summary>
        /// Converts session Message to CurrencyTypeListReport.
        /// </summary>
        /// <param name="message">Session Message</param>
        /// <returns>CurrencyTypeListReport - non session message, can be sent by application</returns>
        public static CurrencyTypeListReport CurrencyTypeListReport(SelveRel.Net.Core.Message message)
        {
            return new CurrencyTypeListReport(message.Info, message.Data);
        }

        /// <summary>
        /// Converts BarSubscribeRequest to Request.
        /// </summary>
        /// <param name="message">BarSubscribeRequest message object to cast</param>
        /// <returns>Request object</returns>
        public static Request Request(BarSubscribeRequest message)
        {
            return new Request(message.Info, message.Data);
        }

        /// <summary>
        /// Converts Request message to BarSubscribeRequest.
        /// </summary>
        /// <param name="message">Request message</param>
        /// <returns>BarSubscribeRequest - non generic message, can be sent by application</returns>
        public static BarSubscribeRequest BarSubscribeRequest(Request message)
        {
            return new BarSubscribeRequest(message.Info, message.Data);
        }

        /// <summary>
        /// Converts BarSubscribeRequest message to session Message.
        /// </summary>
        /// <param name="message">BarSubscribeRequest message object to cast</param>
        /// <returns>Session message</returns>
        public static SelveRel.Net.Core.Message Message(BarSubscribeRequest message)
        {
            return new SelveRel.Net.Core.Message(message.Info, message.Data);
        }

        /// <summary>
        /// Converts session Message to BarSubscribeRequest.
        /// </summary>
        /// <param name="message">Session Message</param>
        /// <returns>BarSubscribeRequest - non session message, can be sent by application</returns>
        public static BarSubscribeRequest BarSubscribeRequest(SelveRel.Net.Core.Message message)
        {
            return new BarSubscribeRequest(message.Info, message.Data);
        }

        /// <summary>
        /// Converts BarUnsubscribeRequest to Request.
        /// </summary>
        /// <param name="message">BarUnsubscribeRequest message object to cast</param>
        /// <returns>Request object</returns>
        public static Request Request(BarUnsubscribeRequest message)
        {
            return new Request(message.Info, message.Data);
        }

        /// <summary>
        /// Converts Request message to BarUnsubscribeRequest.
        /// </summary>
        /// <param name="message">Request message</param>
        /// <returns>BarUnsubscribeRequest - non generic message, can be sent by application</returns>
        public static BarUnsubscribeRequest BarUnsubscribeRequest(Request message)
        {
            return new BarUnsubscribeRequest(message.Info, message.Data);
        }

        /// <summary>
        /// Converts BarUnsubscribeRequest message to session Message.
        /// </summary>
        /// <param name="message">BarUnsubscribeRequest message object to cast</param>
        /// <returns>Session message</returns>
        public static SelveRel.Net.Core.Message Message(BarUnsubscribeRequest message)
        {
            return new SelveRel.Net.Core.Message(message.Info, message.Data);
        }

        /// <summary>
        /// Converts session Message to BarUnsubscribeRequest.
        /// </summary>
        /// <param name="message">Session Message</param>
        /// <returns>BarUnsubscribeRequest - non session message, can be sent by application</returns>
        public static BarUnsubscribeRequest BarUnsubscribeRequest(SelveRel.Net.Core.Message message)
        {
            return new BarUnsubscribeRequest(message.Info, message.Data);
        }

        /// <summary>
        /// Converts BarSubscribeReport to Response.
        /// </summary>
        /// <param name="message">BarSubscribeReport message object to cast</param>
        /// <returns>Response object</returns>
        public static Response Response(BarSubscribeReport message)
        {
            return new Response(message.Info, message.Data);
        }

        /// <summary>
        /// Converts Response message to BarSubscribeReport.
        /// </summary>
        /// <param name="message">Response message</param>
        /// <returns>BarSubscribeReport - non generic message, can be sent by application</returns>
        public static BarSubscribeReport BarSubscribeReport(Response message)
        {
            return new BarSubscribeReport(message.Info, message.Data);
        }

        /// <summary>
        /// Converts BarSubscribeReport message to session Message.
        /// </summary>
        /// <param name="message">BarSubscribeReport message object to cast</param>
        /// <returns>Session message</returns>
        public static SelveRel.Net.Core.Message Message(BarSubscribeReport message)
        {
            return new SelveRel.Net.Core.Message(message.Info, message.Data);
        }

        /// <summary>
        /// Converts session Message to BarSubscribeReport.
        /// </summary>
        /// <param name="message">Session Message</param>
        /// <returns>BarSubscribeReport - non session message, can be sent by application</returns>
        public static BarSubscribeReport BarSubscribeReport(SelveRel.Net.Core.Message message)
        {
            return new BarSubscribeReport(message.Info, message.Data);
        }

        /// <summary>
        /// Converts BarUpdate to session Message.
        /// </summary>
        /// <param name="message">BarUpdate message object to cast</param>
        /// <returns>Session message</returns>
        public static SelveRel.Net.Core.Message Message(BarUpdate message)
        {
            // BarUpdate has only the session Message conversion, which matches the other update
            // types.
            return new SelveRel.Net.Core.Message(message.Info, message.Data);
        }

        /// <summary>
        /// Converts session Message to BarUpdate.
        /// </summary>
        /// <param name="message">Session Message</param>
        /// <returns>BarUpdate - non session message, can be sent by application</returns>
        public static BarUpdate BarUpdate(SelveRel.Net.Core.Message message)
        {
            return new BarUpdate(message.Info, message.Data);
        }

        /// <summary>
        /// Converts BarUnsubscribeReport to Response.
        /// </summary>
        /// <param name="message">BarUnsubscribeReport message object to cast</param>
        /// <returns>Response object</returns>
        public static Response Response(BarUnsubscribeReport message)
        {
            return new Response(message.Info, message.Data);
        }

        /// <summary>
        /// Converts Response message to BarUnsubscribeReport.
        /// </summary>
        /// <param name="message">Response message</param>
        /// <returns>BarUnsubscribeReport - non generic message, can be sent by application</returns>
        public static BarUnsubscribeReport BarUnsubscribeReport(Response message)
        {
            return new BarUnsubscribeReport(message.Info, message.Data);
        }

        /// <summary>
        /// Converts BarUnsubscribeReport message to session Message.
        /// </summary>
        /// <param name="message">BarUnsubscribeReport message object to cast</param>
        /// <returns>Session message</returns>
        public static SelveRel.Net.Core.Message Message(BarUnsubscribeReport message)
        {
            return new SelveRel.Net.Core.Message(message.Info, message.Data);
        }

        /// <summary>
        /// Converts session Message to BarUnsubscribeReport.
        /// </summary>
        /// <param name="message">Session Message</param>
        /// <returns>BarUnsubscribeReport - non session message, can be sent by application</returns>
        public static BarUnsubscribeReport BarUnsubscribeReport(SelveRel.Net.Core.Message message)
        {
            return new BarUnsubscribeReport(message.Info, message.Data);
        }

        /// <summary>
        /// Converts OffTimePeriodListRequest to Request.
        /// </summary>
        /// <param name="message">OffTimePeriodListRequest message object to cast</param>
        /// <returns>Request object</returns>
        public static Request Request(OffTimePeriodListRequest message)
        {
            return new Request(message.Info, message.Data);
        }

        /// <summary>
        /// Converts Request message to OffTimePeriodListRequest.
        /// </summary>
        /// <param name="message">Request message</param>
        /// <returns>OffTimePeriodListRequest - non generic message, can be sent by application</returns>
        public static OffTimePeriodListRequest OffTimePeriodListRequest(Request message)
        {
            return new OffTimePeriodListRequest(message.Info, message.Data);
        }

        /// <summary>
        /// Converts OffTimePeriodListRequest message to session Message.
        /// </summary>
        /// <param name="message">OffTimePeriodListRequest message object to cast</param>
        /// <returns>Session message</returns>
        public static SelveRel.Net.Core.Message Message(OffTimePeriodListRequest message)
        {
            return new SelveRel.Net.Core.Message(message.Info, message.Data);
        }

        /// <summary>
        /// Converts session Message to OffTimePeriodListRequest.
        /// </summary>
        /// <param name="message">Session Message</param>
        /// <returns>OffTimePeriodListRequest - non session message, can be sent by application</returns>
        public static OffTimePeriodListRequest OffTimePeriodListRequest(SelveRel.Net.Core.Message message)
        {
            return new OffTimePeriodListRequest(message.Info, message.Data);
        }

        /// <summary>
        /// Converts OffTimePeriodListReport to Response.
        /// </summary>
        /// <param name="message">OffTimePeriodListReport message object to cast</param>
        /// <returns>Response object</returns>
        public static Response Response(OffTimePeriodListReport message)
        {
            return new Response(message.Info, message.Data);
        }

        /// <summary>
        /// Converts Response message to OffTimePeriodListReport.
        /// </summary>
        /// <param name="message">Response message</param>
        /// <returns>OffTimePeriodListReport - non generic message, can be sent by application</returns>
        public static OffTimePeriodListReport OffTimePeriodListReport(Response message)
        {
            return new OffTimePeriodListReport(message.Info, message.Data);
        }

        /// <summary>
        /// Converts OffTimePeriodListReport message to session Message.
        /// </summary>
        /// <param name="message">OffTimePeriodListReport message object to cast</param>
        /// <returns>Session message</returns>
        public static SelveRel.Net.Core.Message Message(OffTimePeriodListReport message)
        {
            return new SelveRel.Net.Core.Message(message.Info, message.Data);
        }

        /// <summary>
        /// Converts session Message to OffTimePeriodListReport.
        /// </summary>
        /// <param name="message">Session Message</param>
        /// <returns>OffTimePeriodListReport - non session message, can be sent by application</returns>
        public static OffTimePeriodListReport OffTimePeriodListReport(SelveRel.Net.Core.Message message)
        {
            return new OffTimePeriodListReport(message.Info, message.Data);
        }

        /// <summary>
        /// Converts SymbolDownloadBeginReport to Response.
        /// </summary>
        /// <param name="message">SymbolDownloadBeginReport message object to cast</param>
        /// <returns>Response object</returns>
        public static Response Response(SymbolDownloadBeginReport message)
        {
            // SymbolDownloadBeginReport, SymbolDownloadReport and SymbolDownloadEndReport each go
            // through Response independently. This class enforces no order among them.
            return new Response(message.Info, message.Data);
        }

        /// <summary>
        /// Converts Response message to SymbolDownloadBeginReport.
        /// </summary>
        /// <param name="message">Response message</param>
        /// <returns>SymbolDownloadBeginReport - non generic message, can be sent by application</returns>
        public static SymbolDownloadBeginReport SymbolDownloadBeginReport(Response message)
        {
            return new SymbolDownloadBeginReport(message.Info, message.Data);
        }

        /// <summary>
        /// Converts SymbolDownloadBeginReport message to session Message.
        /// </summary>
        /// <param name="message">SymbolDownloadBeginReport message object to cast</param>
        /// <returns>Session message</returns>
        public static SelveRel.Net.Core.Message Message(SymbolDownloadBeginReport message)
        {
            return new SelveRel.Net.Core.Message(message.Info, message.Data);
        }

        /// <summary>
        /// Converts session Message to SymbolDownloadBeginReport.
        /// </summary>
        /// <param name="message">Session Message</param>
        /// <returns>SymbolDownloadBeginReport - non session message, can be sent by application</returns>
        public static SymbolDownloadBeginReport SymbolDownloadBeginReport(SelveRel.Net.Core.Message message)
        {
            return new SymbolDownloadBeginReport(message.Info, message.Data);
        }

        /// <summary>
        /// Converts SymbolDownloadReport to Response.
        /// </summary>
        /// <param name="message">SymbolDownloadReport message object to cast</param>
        /// <returns>Response object</returns>
        public static Response Response(SymbolDownloadReport message)
        {
            return new Response(message.Info, message.Data);
        }

        /// <summary>
        /// Converts Response message to SymbolDownloadReport.
        /// </summary>
        /// <param name="message">Response message</param>
        /// <returns>SymbolDownloadReport - non generic message, can be sent by application</returns>
        public static SymbolDownloadReport SymbolDownloadReport(Response message)
        {
            return new SymbolDownloadReport(message.Info, message.Data);
        }

        /// <summary>
        /// Converts SymbolDownloadReport message to session Message.
        /// </summary>
        /// <param name="message">SymbolDownloadReport message object to cast</param>
        /// <returns>Session message</returns>
        public static SelveRel.Net.Core.Message Message(SymbolDownloadReport message)
        {
            return new SelveRel.Net.Core.Message(message.Info, message.Data);
        }

        /// <summary>
        /// Converts session Message to SymbolDownloadReport.
        /// </summary>
        /// <param name="message">Session Message</param>
        /// <returns>SymbolDownloadReport - non session message, can be sent by application</returns>
        public static SymbolDownloadReport SymbolDownloadReport(SelveRel.Net.Core.Message message)
        {
            return new SymbolDownloadReport(message.Info, message.Data);
        }

        /// <summary>
        /// Converts SymbolDownloadEndReport to Response.
        /// </summary>
        /// <param name="message">SymbolDownloadEndReport message object to cast</param>
        /// <returns>Response object</returns>
        public static Response Response(SymbolDownloadEndReport message)
        {
            return new Response(message.Info, message.Data);
        }

        /// <summary>
        /// Converts Response message to SymbolDownloadEndReport.
        /// </summary>
        /// <param name="message">Response message</param>
        /// <returns>SymbolDownloadEndReport - non generic message, can be sent by application</returns>
        public static SymbolDownloadEndReport SymbolDownloadEndReport(Response message)
        {
            return new SymbolDownloadEndReport(message.Info, message.Data);
        }

        /// <summary>
        /// Converts SymbolDownloadEndReport message to session Message.
        /// </summary>
        /// <param name="message">SymbolDownloadEndReport message object to cast</param>
        /// <returns>Session message</returns>
        public static SelveRel.Net.Core.Message Message(SymbolDownloadEndReport message)
        {
            return new SelveRel.Net.Core.Message(message.Info, message.Data);
        }

        /// <summary>
        /// Converts session Message to SymbolDownloadEndReport.
        /// </summary>
        /// <param name="message">Session Message</param>
        /// <returns>SymbolDownloadEndReport - non session message, can be sent by application</returns>
        public static SymbolDownloadEndReport SymbolDownloadEndReport(SelveRel.Net.Core.Message message)
        {
            return new SymbolDownloadEndReport(message.Info, message.Data);
        }

        /// <summary>
        /// Converts SecurityListRequest to Request.
        /// </summary>
        /// <param name="message">SecurityListRequest message object to cast</param>
        /// <returns>Request object</returns>
        public static Request Request(SecurityListRequest message)
        {
            return new Request(message.Info, message.Data);
        }

        /// <summary>
        /// Converts Request message to SecurityListRequest.
        /// </summary>
        /// <param name="message">Request message</param>
        /// <returns>SecurityListRequest - non generic message, can be sent by application</returns>
        public static SecurityListRequest SecurityListRequest(Request message)
        {
            return new SecurityListRequest(message.Info, message.Data);
        }

        /// <summary>
        /// Converts SecurityListRequest message to session Message.
        /// </summary>
        /// <param name="message">SecurityListRequest message object to cast</param>
        /// <returns>Session message</returns>
        public static SelveRel.Net.Core.Message Message(SecurityListRequest message)
        {
            return new SelveRel.Net.Core.Message(message.Info, message.Data);
        }

        /// <summary>
        /// Converts session Message to SecurityListRequest.
        /// </summary>
        /// <param name="message">Session Message</param>
        /// <returns>SecurityListRequest - non session message, can be sent by application</returns>
        public static SecurityListRequest SecurityListRequest(SelveRel.Net.Core.Message message)
        {
            return new SecurityListRequest(message.Info, message.Data);
        }

        /// <summary>
        /// Converts SecurityListReport to Response.
        /// </summary>
        /// <param name="message">SecurityListReport message object to cast</param>
        /// <returns>Response object</returns>
        public static Response Response(SecurityListReport message)
        {
            return new Response(message.Info, message.Data);
        }

        /// <summary>
        /// Converts Response message to SecurityListReport.
        /// </summary>
        /// <param name="message">Response message</param>
        /// <returns>SecurityListReport - non generic message, can be sent by application</returns>
        public static SecurityListReport SecurityListReport(Response message)
        {
            return new SecurityListReport(message.Info, message.Data);
        }

        /// <summary>
        /// Converts SecurityListReport message to session Message.
        /// </summary>
        /// <param name="message">SecurityListReport message object to cast</param>
        /// <returns>Session message</returns>
        public static SelveRel.Net.Core.Message Message(SecurityListReport message)
        {
            return new SelveRel.Net.Core.Message(message.Info, message.Data);
        }

        /// <summary>
        /// Converts session Message to SecurityListReport.
        /// </summary>
        /// <param name="message">Session Message</param>
        /// <returns>SecurityListReport - non session message, can be sent by application</returns>
        public static SecurityListReport SecurityListReport(SelveRel.Net.Core.Message message)
        {
            return new SecurityListReport(message.Info, message.Data);
        }

        /// <summary>
        /// Converts BriefSymbolListRequest to Request.
        /// </summary>
        /// <param name="message">BriefSymbolListRequest message object to cast</param>
        /// <returns>Request object</returns>
        public static Request Request(BriefSymbolListRequest message)
        {
            return new Request(message.Info, message.Data);
        }

        /// <summary>
        /// Converts Request message to BriefSymbolListRequest.
        /// </summary>
        /// <param name="message">Request message</param>
        /// <returns>BriefSymbolListRequest - non generic message, can be sent by application</returns>
        public static BriefSymbolListRequest BriefSymbolListRequest(Request message)
        {
            return new BriefSymbolListRequest(message.Info, message.Data);
        }

        /// <summary>
        /// Converts BriefSymbolListRequest message to session Message.
        /// </summary>
        /// <param name="message">BriefSymbolListRequest message object to cast</param>
        /// <returns>Session message</returns>
        public static SelveRel.Net.Core.Message Message(BriefSymbolListRequest message)
        {
            return new SelveRel.Net.Core.Message(message.Info, message.Data);
        }

        /// <summary>
        /// Converts session Message to BriefSymbolListRequest.
        /// </summary>
        /// <param name="message">Session Message</param>
        /// <returns>BriefSymbolListRequest - non session message, can be sent by application</returns>
        public static BriefSymbolListRequest BriefSymbolListRequest(SelveRel.Net.Core.Message message)
        {
            return new BriefSymbolListRequest(message.Info, message.Data);
        }

        /// <summary>
        /// Converts BriefSymbolListReport to Response.
        /// </summary>
        /// <param name="message">BriefSymbolListReport message object to cast</param>
        /// <returns>Response object</returns>
        public static Response Response(BriefSymbolListReport message)
        {
            return new Response(message.Info, message.Data);
        }

        /// <summary>
        /// Converts Response message to BriefSymbolListReport.
        /// </summary>
        /// <param name="message">Response message</param>
        /// <returns>BriefSymbolListReport - non generic message, can be sent by application</returns>
        public static BriefSymbolListReport BriefSymbolListReport(Response message)
        {
            return new BriefSymbolListReport(message.Info, message.Data);
        }

        /// <summary>
        /// Converts BriefSymbolListReport message to session Message.
        /// </summary>
        /// <param name="message">BriefSymbolListReport message object to cast</param>
        /// <returns>Session message</returns>
        public static SelveRel.Net.Core.Message Message(BriefSymbolListReport message)
        {
            return new SelveRel.Net.Core.Message(message.Info, message.Data);
        }

        /// <summary>
        /// Converts session Message to BriefSymbolListReport.
        /// </summary>
        /// <param name="message">Session Message</param>
        /// <returns>BriefSymbolListReport - non session message, can be sent by application</returns>
        public static BriefSymbolListReport BriefSymbolListReport(SelveRel.Net.Core.Message message)
        {
            return new BriefSymbolListReport(message.Info, message.Data);
        }
        #endregion
    }
}
