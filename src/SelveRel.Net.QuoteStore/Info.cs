/*
 * Builds, once per process, a runtime description of the QuoteStore message protocol, version
 * 3.14. The static constructor runs one Construct method per entry, in a fixed order. Enum
 * descriptors come from the matching enum types. Group descriptors (Bar, PriceLevel, Tick,
 * FileInfo, StockEventQHModifier) are built before the messages whose fields use them, and base
 * messages (Request, Response, DownloadRequest) before the messages derived from them. Each result
 * goes into a public static field. The last step, ConstructQuoteStore, reads those fields and
 * registers every message descriptor on one Protocol object.
 */
using System;
using SelveRel.Net.Core;



namespace SelveRel.Net.QuoteStore
{
    /// <summary>
    /// Holds the version constants and the shared, static, read-at-will descriptors. Nothing here
    /// is rebuilt after the static constructor finishes, so callers see one set of MessageInfo,
    /// GroupInfo and EnumInfo instances for the life of the process.
    /// </summary>
    public class Info
    {
		/// <summary>
		/// The four numeric parts are compile-time constants. Reading them does not trigger the
		/// static constructor, because const reads are inlined at the call site. Only MajorVersion
		/// and MinorVersion reach the Protocol object; Build and Revision are not used in this
		/// class.
		/// </summary>
		public const int MajorVersion = 3;
		public const int MinorVersion = 14;
		public const int BuildVersion = 0;
		public const int RevisionVersion = 0;
		/// <summary>
		/// This is a separate literal, not built from the four constants above. Changing one does
		/// not change the other; the string currently matches 3.14.0.0.
		/// </summary>
		public const string Version = "3.14.0.0";


		/// <summary>
		/// Each descriptor field below stays null until its own Construct method runs inside the
		/// static constructor. Code that reads one from another Construct method therefore depends
		/// on the call order there.
		/// </summary>
		public static SelveRel.Net.Core.EnumInfo AuthenticationMethod;
		public static SelveRel.Net.Core.MessageInfo LoginRequest;
		public static SelveRel.Net.Core.MessageInfo LoginReport;
		public static SelveRel.Net.Core.EnumInfo LoginRejectReason;
		public static SelveRel.Net.Core.MessageInfo LoginReject;
		public static SelveRel.Net.Core.EnumInfo LogoutReason;
		public static SelveRel.Net.Core.MessageInfo Logout;
		public static SelveRel.Net.Core.MessageInfo Request;
		public static SelveRel.Net.Core.MessageInfo Response;
		public static SelveRel.Net.Core.MessageInfo SymbolListRequest;
		public static SelveRel.Net.Core.MessageInfo SymbolListReport;
		public static SelveRel.Net.Core.MessageInfo PeriodicityListRequest;
		public static SelveRel.Net.Core.MessageInfo PeriodicityListReport;
		public static SelveRel.Net.Core.EnumInfo PriceType;
		public static SelveRel.Net.Core.MessageInfo BarListRequest;
		/// <summary>
		/// Group descriptors such as this one start their first field at 0. Message descriptors
		/// start at 8, and LoginReport has no fields and passes 8 as its total.
		/// </summary>
		public static SelveRel.Net.Core.GroupInfo Bar;
		public static SelveRel.Net.Core.MessageInfo BarListReport;
		public static SelveRel.Net.Core.EnumInfo TickDepth;
		public static SelveRel.Net.Core.EnumInfo TickType;
		public static SelveRel.Net.Core.MessageInfo TickListRequest;
		public static SelveRel.Net.Core.GroupInfo PriceLevel;
		public static SelveRel.Net.Core.GroupInfo Tick;
		public static SelveRel.Net.Core.MessageInfo TickListReport;
		public static SelveRel.Net.Core.MessageInfo DownloadRequest;
		public static SelveRel.Net.Core.MessageInfo BarDownloadRequest;
		public static SelveRel.Net.Core.MessageInfo TickDownloadRequest;
		public static SelveRel.Net.Core.GroupInfo FileInfo;
		public static SelveRel.Net.Core.MessageInfo DownloadBeginReport;
		public static SelveRel.Net.Core.MessageInfo DownloadDataReport;
		public static SelveRel.Net.Core.MessageInfo DownloadEndReport;
		public static SelveRel.Net.Core.MessageInfo DownloadCancelRequest;
		public static SelveRel.Net.Core.MessageInfo DownloadCancelReport;
		public static SelveRel.Net.Core.EnumInfo RejectReason;
		public static SelveRel.Net.Core.MessageInfo Reject;
		public static SelveRel.Net.Core.EnumInfo NotificationType;
		public static SelveRel.Net.Core.EnumInfo NotificationSeverity;
		public static SelveRel.Net.Core.MessageInfo Notification;
		public static SelveRel.Net.Core.EnumInfo HistoryType;
		public static SelveRel.Net.Core.MessageInfo HistoryInfoRequest;
		public static SelveRel.Net.Core.MessageInfo HistoryInfoReport;
		public static SelveRel.Net.Core.MessageInfo VWAPTickListRequest;
		public static SelveRel.Net.Core.MessageInfo VWAPHistoryInfoRequest;
		public static SelveRel.Net.Core.MessageInfo VWAPTickDownloadRequest;
		public static SelveRel.Net.Core.GroupInfo StockEventQHModifier;
		public static SelveRel.Net.Core.MessageInfo StockEventQHModifierListRequest;
		public static SelveRel.Net.Core.MessageInfo StockEventQHModifierListReport;
		public static SelveRel.Net.Core.MessageInfo BarHistoryRequest;
		


		/// <summary>
		/// This is the assembled protocol: the name, the major and minor version, and all
		/// thirty-two message descriptors. It is the last field set, so any code that sees it
		/// non-null after type initialization also sees every descriptor it refers to.
		/// </summary>
		public static SelveRel.Net.Core.Protocol QuoteStore;


		/// <summary>
		/// If any Construct method throws here, the runtime wraps the error in a
		/// TypeInitializationException. Every later access to Info's static fields then fails for
		/// the rest of the process, not just the one descriptor.
		/// </summary>
		static Info()
		{
			// The order below is load-bearing, because FieldInfo and MessageInfo constructors
			// receive the current field values. For example, moving ConstructAuthenticationMethod
			// after ConstructLoginRequest would hand a null EnumInfo to the AuthMethod field.
			// Moving ConstructRequest after ConstructSymbolListRequest would give that message a
			// null base.
			ConstructAuthenticationMethod();
			ConstructLoginRequest();
			ConstructLoginReport();
			ConstructLoginRejectReason();
			ConstructLoginReject();
			ConstructLogoutReason();
			ConstructLogout();
			ConstructRequest();
			ConstructResponse();
			ConstructSymbolListRequest();
			ConstructSymbolListReport();
			ConstructPeriodicityListRequest();
			ConstructPeriodicityListReport();
			ConstructPriceType();
			ConstructBarListRequest();
			ConstructBar();
			ConstructBarListReport();
			ConstructTickDepth();
			ConstructTickType();
			ConstructTickListRequest();
			ConstructPriceLevel();
			ConstructTick();
			ConstructTickListReport();
			ConstructDownloadRequest();
			ConstructBarDownloadRequest();
			ConstructTickDownloadRequest();
			ConstructFileInfo();
			ConstructDownloadBeginReport();
			ConstructDownloadDataReport();
			ConstructDownloadEndReport();
			ConstructDownloadCancelRequest();
			ConstructDownloadCancelReport();
			ConstructRejectReason();
			ConstructReject();
			ConstructNotificationType();
			ConstructNotificationSeverity();
			ConstructNotification();
			ConstructHistoryType();
			ConstructHistoryInfoRequest();
			ConstructHistoryInfoReport();
			ConstructVWAPTickListRequest();
			ConstructVWAPHistoryInfoRequest();
			ConstructVWAPTickDownloadRequest();
			ConstructStockEventQHModifier();
			ConstructStockEventQHModifierListRequest();
			ConstructStockEventQHModifierListReport();
			ConstructBarHistoryRequest();
			// This must stay last, because it reads every message field set above.
			ConstructQuoteStore();
		}
		
		private static void ConstructAuthenticationMethod()
		{
			// The type is fully qualified because, inside Info, the bare name AuthenticationMethod
			// binds to this static field, not the enum type. The same pattern is used for every
			// enum descriptor in this class.
			AuthenticationMethod = SelveRel.Net.Core.EnumInfo.Create(typeof(SelveRel.Net.QuoteStore.AuthenticationMethod));
		}
		
		/// <summary>
		/// Each message here follows one layout rule, visible in the numbers. A field's first
		/// constructor argument is the previous field's number plus a step set by the previous
		/// field's kind: 8 after Guid, String, DateTime, Double, Long, ULong, ByteArray or a
		/// repeatable field; 4 after an enum or Int32; 2 after Int16; 1 after Byte or Bool. The
		/// third MessageInfo argument is the last field's number plus its own step. Inserting a
		/// field means shifting every later number and the total.
		/// </summary>
		private static void ConstructLoginRequest()
		{
			SelveRel.Net.Core.FieldInfo[] LoginRequest_Fields = new SelveRel.Net.Core.FieldInfo[7];
			LoginRequest_Fields[0] = new SelveRel.Net.Core.FieldInfo(8, "Username", SelveRel.Net.Core.FieldType.String);
			LoginRequest_Fields[1] = new SelveRel.Net.Core.FieldInfo(16, "Password", SelveRel.Net.Core.FieldType.String);
			// Password and AccessToken are the two fields in this message marked Masked. No other
			// field in the protocol sets this flag.
			LoginRequest_Fields[1].Masked = true;
			LoginRequest_Fields[2] = new SelveRel.Net.Core.FieldInfo(24, "DeviceId", SelveRel.Net.Core.FieldType.Guid);
			LoginRequest_Fields[3] = new SelveRel.Net.Core.FieldInfo(32, "AppId", SelveRel.Net.Core.FieldType.Guid);
			LoginRequest_Fields[4] = new SelveRel.Net.Core.FieldInfo(40, "SessionId", SelveRel.Net.Core.FieldType.Guid);
			// AuthMethod and AccessToken carry a 3.12 version tag, the only fields in this message
			// that do. Both are below the current 3.14 constants.
			LoginRequest_Fields[5] = new SelveRel.Net.Core.FieldInfo(48, "AuthMethod", AuthenticationMethod);
			LoginRequest_Fields[5].ProtocolMajorVersion = 3;
			LoginRequest_Fields[5].ProtocolMinorVersion = 12;
			// This follows an enum field at 48, so the step is 4, giving 52. A String's step is 8,
			// so the message total is 52 + 8 = 60.
			LoginRequest_Fields[6] = new SelveRel.Net.Core.FieldInfo(52, "AccessToken", SelveRel.Net.Core.FieldType.String);
			LoginRequest_Fields[6].Optional = true;
			LoginRequest_Fields[6].Masked = true;
			LoginRequest_Fields[6].ProtocolMajorVersion = 3;
			LoginRequest_Fields[6].ProtocolMinorVersion = 12;

			// Message numbers run 0 to 31 in the order the Construct methods are called. The last
			// argument is the base message; null here means LoginRequest has no base and starts
			// its own fields at 8.
			LoginRequest = new SelveRel.Net.Core.MessageInfo(0, "LoginRequest", 60, LoginRequest_Fields, null);
		}
		
		private static void ConstructLoginReport()
		{
			SelveRel.Net.Core.FieldInfo[] LoginReport_Fields = new SelveRel.Net.Core.FieldInfo[0];

			// With an empty field array, the total passed is 8, the start position that messages
			// use for their first field.
			LoginReport = new SelveRel.Net.Core.MessageInfo(1, "LoginReport", 8, LoginReport_Fields, null);
		}
		
		private static void ConstructLoginRejectReason()
		{
			LoginRejectReason = SelveRel.Net.Core.EnumInfo.Create(typeof(SelveRel.Net.QuoteStore.LoginRejectReason));
		}
		
		private static void ConstructLoginReject()
		{
			SelveRel.Net.Core.FieldInfo[] LoginReject_Fields = new SelveRel.Net.Core.FieldInfo[2];
			// The enum Reason sits at 8 and takes a step of 4, so Text starts at 12. Text is a
			// String with a step of 8, giving the total of 20. Text is Optional, while Reason is
			// not.
			LoginReject_Fields[0] = new SelveRel.Net.Core.FieldInfo(8, "Reason", LoginRejectReason);
			LoginReject_Fields[1] = new SelveRel.Net.Core.FieldInfo(12, "Text", SelveRel.Net.Core.FieldType.String);
			LoginReject_Fields[1].Optional = true;

			LoginReject = new SelveRel.Net.Core.MessageInfo(2, "LoginReject", 20, LoginReject_Fields, null);
		}
		
		private static void ConstructLogoutReason()
		{
			LogoutReason = SelveRel.Net.Core.EnumInfo.Create(typeof(SelveRel.Net.QuoteStore.LogoutReason));
		}
		
		private static void ConstructLogout()
		{
			SelveRel.Net.Core.FieldInfo[] Logout_Fields = new SelveRel.Net.Core.FieldInfo[2];
			Logout_Fields[0] = new SelveRel.Net.Core.FieldInfo(8, "Reason", LogoutReason);
			Logout_Fields[1] = new SelveRel.Net.Core.FieldInfo(12, "Text", SelveRel.Net.Core.FieldType.String);
			Logout_Fields[1].Optional = true;

			// This has the same shape and numbers as LoginReject (Reason at 8, optional Text at
			// 12, total 20), but uses the LogoutReason enum and message number 3.
			Logout = new SelveRel.Net.Core.MessageInfo(3, "Logout", 20, Logout_Fields, null);
		}
		
		private static void ConstructRequest()
		{
			// Request's single Guid at 8 reappears as the first field, Id, in every message built
			// with Request as its base.
			SelveRel.Net.Core.FieldInfo[] Request_Fields = new SelveRel.Net.Core.FieldInfo[1];
			Request_Fields[0] = new SelveRel.Net.Core.FieldInfo(8, "Id", SelveRel.Net.Core.FieldType.Guid);

			// This is a base message. Eleven request messages pass this descriptor as their last
			// argument, and three more do so through DownloadRequest.
			Request = new SelveRel.Net.Core.MessageInfo(4, "Request", 16, Request_Fields, null);
		}
		
		private static void ConstructResponse()
		{
			SelveRel.Net.Core.FieldInfo[] Response_Fields = new SelveRel.Net.Core.FieldInfo[1];
			// Every message built with Response as its base repeats this RequestId Guid at 8 as
			// its first field.
			Response_Fields[0] = new SelveRel.Net.Core.FieldInfo(8, "RequestId", SelveRel.Net.Core.FieldType.Guid);

			Response = new SelveRel.Net.Core.MessageInfo(5, "Response", 16, Response_Fields, null);
		}
		
		private static void ConstructSymbolListRequest()
		{
			SelveRel.Net.Core.FieldInfo[] SymbolListRequest_Fields = new SelveRel.Net.Core.FieldInfo[1];
			SymbolListRequest_Fields[0] = new SelveRel.Net.Core.FieldInfo(8, "Id", SelveRel.Net.Core.FieldType.Guid);

			// This repeats its base's Id at 8 and adds nothing, so its total equals Request's 16.
			// Only the message number (6) and name distinguish the two.
			SymbolListRequest = new SelveRel.Net.Core.MessageInfo(6, "SymbolListRequest", 16, SymbolListRequest_Fields, Request);
		}
		
		private static void ConstructSymbolListReport()
		{
			SelveRel.Net.Core.FieldInfo[] SymbolListReport_Fields = new SelveRel.Net.Core.FieldInfo[2];
			SymbolListReport_Fields[0] = new SelveRel.Net.Core.FieldInfo(8, "RequestId", SelveRel.Net.Core.FieldType.Guid);
			SymbolListReport_Fields[1] = new SelveRel.Net.Core.FieldInfo(16, "SymbolIds", SelveRel.Net.Core.FieldType.Guid);
			// Repeatable marks SymbolIds as a list of Guids, not a single one. The list still
			// takes one 8 step in the layout, so the total is 16 + 8 = 24.
			SymbolListReport_Fields[1].Repeatable = true;

			SymbolListReport = new SelveRel.Net.Core.MessageInfo(7, "SymbolListReport", 24, SymbolListReport_Fields, Response);
		}
		
		private static void ConstructPeriodicityListRequest()
		{
			SelveRel.Net.Core.FieldInfo[] PeriodicityListRequest_Fields = new SelveRel.Net.Core.FieldInfo[2];
			PeriodicityListRequest_Fields[0] = new SelveRel.Net.Core.FieldInfo(8, "Id", SelveRel.Net.Core.FieldType.Guid);
			// Here SymbolId is a Guid. In BarListRequest, TickListRequest and VWAPTickListRequest
			// the same name is a String, so a value cannot be copied between these messages
			// without conversion.
			PeriodicityListRequest_Fields[1] = new SelveRel.Net.Core.FieldInfo(16, "SymbolId", SelveRel.Net.Core.FieldType.Guid);

			PeriodicityListRequest = new SelveRel.Net.Core.MessageInfo(8, "PeriodicityListRequest", 24, PeriodicityListRequest_Fields, Request);
		}
		
		private static void ConstructPeriodicityListReport()
		{
			SelveRel.Net.Core.FieldInfo[] PeriodicityListReport_Fields = new SelveRel.Net.Core.FieldInfo[2];
			PeriodicityListReport_Fields[0] = new SelveRel.Net.Core.FieldInfo(8, "RequestId", SelveRel.Net.Core.FieldType.Guid);
			// Periodicities are Guids here, as in BarDownloadRequest and HistoryInfoRequest.
			// BarListRequest and BarHistoryRequest describe Periodicity as a String.
			PeriodicityListReport_Fields[1] = new SelveRel.Net.Core.FieldInfo(16, "Periodicities", SelveRel.Net.Core.FieldType.Guid);
			PeriodicityListReport_Fields[1].Repeatable = true;

			PeriodicityListReport = new SelveRel.Net.Core.MessageInfo(9, "PeriodicityListReport", 24, PeriodicityListReport_Fields, Response);
		}
		
		private static void ConstructPriceType()
		{
			PriceType = SelveRel.Net.Core.EnumInfo.Create(typeof(SelveRel.Net.QuoteStore.PriceType));
		}
		
		private static void ConstructBarListRequest()
		{
			SelveRel.Net.Core.FieldInfo[] BarListRequest_Fields = new SelveRel.Net.Core.FieldInfo[6];
			BarListRequest_Fields[0] = new SelveRel.Net.Core.FieldInfo(8, "Id", SelveRel.Net.Core.FieldType.Guid);
			// SymbolId and Periodicity are Strings in this message. The enum PriceType at 32 takes
			// a step of 4, so From lands at 36.
			BarListRequest_Fields[1] = new SelveRel.Net.Core.FieldInfo(16, "SymbolId", SelveRel.Net.Core.FieldType.String);
			BarListRequest_Fields[2] = new SelveRel.Net.Core.FieldInfo(24, "Periodicity", SelveRel.Net.Core.FieldType.String);
			BarListRequest_Fields[3] = new SelveRel.Net.Core.FieldInfo(32, "PriceType", PriceType);
			BarListRequest_Fields[4] = new SelveRel.Net.Core.FieldInfo(36, "From", SelveRel.Net.Core.FieldType.DateTime);
			BarListRequest_Fields[5] = new SelveRel.Net.Core.FieldInfo(44, "Count", SelveRel.Net.Core.FieldType.Int32);

			// Count is an Int32 at 44 with a step of 4, giving the total of 48.
			BarListRequest = new SelveRel.Net.Core.MessageInfo(10, "BarListRequest", 48, BarListRequest_Fields, Request);
		}
		
		private static void ConstructBar()
		{
			SelveRel.Net.Core.FieldInfo[] Bar_Fields = new SelveRel.Net.Core.FieldInfo[7];
			// Bar is a group, so numbering starts at 0. Six 8-step fields (Time and five Doubles)
			// put SymbolId at 48, and the String step brings the group total to 56.
			Bar_Fields[0] = new SelveRel.Net.Core.FieldInfo(0, "Time", SelveRel.Net.Core.FieldType.DateTime);
			Bar_Fields[1] = new SelveRel.Net.Core.FieldInfo(8, "Open", SelveRel.Net.Core.FieldType.Double);
			Bar_Fields[2] = new SelveRel.Net.Core.FieldInfo(16, "High", SelveRel.Net.Core.FieldType.Double);
			Bar_Fields[3] = new SelveRel.Net.Core.FieldInfo(24, "Low", SelveRel.Net.Core.FieldType.Double);
			Bar_Fields[4] = new SelveRel.Net.Core.FieldInfo(32, "Close", SelveRel.Net.Core.FieldType.Double);
			Bar_Fields[5] = new SelveRel.Net.Core.FieldInfo(40, "Volume", SelveRel.Net.Core.FieldType.Double);
			Bar_Fields[6] = new SelveRel.Net.Core.FieldInfo(48, "SymbolId", SelveRel.Net.Core.FieldType.String);
			// SymbolId is the only Bar field with a version tag, 3.7. The other six have none.
			Bar_Fields[6].ProtocolMajorVersion = 3;
			Bar_Fields[6].ProtocolMinorVersion = 7;

			Bar = new SelveRel.Net.Core.GroupInfo("Bar", 56, Bar_Fields);
		}
		
		private static void ConstructBarListReport()
		{
			SelveRel.Net.Core.FieldInfo[] BarListReport_Fields = new SelveRel.Net.Core.FieldInfo[2];
			BarListReport_Fields[0] = new SelveRel.Net.Core.FieldInfo(8, "RequestId", SelveRel.Net.Core.FieldType.Guid);
			// Bars refers to the Bar group built just before this method, which is why
			// ConstructBar must run first. Repeatable makes it a list of bars.
			BarListReport_Fields[1] = new SelveRel.Net.Core.FieldInfo(16, "Bars", Bar);
			BarListReport_Fields[1].Repeatable = true;

			BarListReport = new SelveRel.Net.Core.MessageInfo(11, "BarListReport", 24, BarListReport_Fields, Response);
		}
		
		private static void ConstructTickDepth()
		{
			TickDepth = SelveRel.Net.Core.EnumInfo.Create(typeof(SelveRel.Net.QuoteStore.TickDepth));
		}
		
		private static void ConstructTickType()
		{
			TickType = SelveRel.Net.Core.EnumInfo.Create(typeof(SelveRel.Net.QuoteStore.TickType));
		}
		
		private static void ConstructTickListRequest()
		{
			SelveRel.Net.Core.FieldInfo[] TickListRequest_Fields = new SelveRel.Net.Core.FieldInfo[5];
			TickListRequest_Fields[0] = new SelveRel.Net.Core.FieldInfo(8, "Id", SelveRel.Net.Core.FieldType.Guid);
			TickListRequest_Fields[1] = new SelveRel.Net.Core.FieldInfo(16, "SymbolId", SelveRel.Net.Core.FieldType.String);
			// Depth uses the TickDepth enum, so it takes a step of 4. From therefore starts at 28,
			// Count at 36, and the total is 36 + 4 = 40.
			TickListRequest_Fields[2] = new SelveRel.Net.Core.FieldInfo(24, "Depth", TickDepth);
			TickListRequest_Fields[3] = new SelveRel.Net.Core.FieldInfo(28, "From", SelveRel.Net.Core.FieldType.DateTime);
			TickListRequest_Fields[4] = new SelveRel.Net.Core.FieldInfo(36, "Count", SelveRel.Net.Core.FieldType.Int32);

			TickListRequest = new SelveRel.Net.Core.MessageInfo(12, "TickListRequest", 40, TickListRequest_Fields, Request);
		}
		
		private static void ConstructPriceLevel()
		{
			SelveRel.Net.Core.FieldInfo[] PriceLevel_Fields = new SelveRel.Net.Core.FieldInfo[2];
			// This small group has two Doubles at 0 and 8, for a total of 16. Tick uses it twice,
			// for its repeatable Bids and Asks lists.
			PriceLevel_Fields[0] = new SelveRel.Net.Core.FieldInfo(0, "Price", SelveRel.Net.Core.FieldType.Double);
			PriceLevel_Fields[1] = new SelveRel.Net.Core.FieldInfo(8, "Size", SelveRel.Net.Core.FieldType.Double);

			PriceLevel = new SelveRel.Net.Core.GroupInfo("PriceLevel", 16, PriceLevel_Fields);
		}
		
		private static void ConstructTick()
		{
			SelveRel.Net.Core.FieldInfo[] Tick_Fields = new SelveRel.Net.Core.FieldInfo[5];
			Tick_Fields[0] = new SelveRel.Net.Core.FieldInfo(0, "Time", SelveRel.Net.Core.FieldType.DateTime);
			// Index is a Byte, so its step is 1. That puts Bids at the odd number 9, then Asks at
			// 9 + 8 = 17 and Type at 25.
			Tick_Fields[1] = new SelveRel.Net.Core.FieldInfo(8, "Index", SelveRel.Net.Core.FieldType.Byte);
			Tick_Fields[2] = new SelveRel.Net.Core.FieldInfo(9, "Bids", PriceLevel);
			Tick_Fields[2].Repeatable = true;
			Tick_Fields[3] = new SelveRel.Net.Core.FieldInfo(17, "Asks", PriceLevel);
			Tick_Fields[3].Repeatable = true;
			// Type is an enum with a step of 4, so the group total is 25 + 4 = 29. It carries a
			// 3.4 version tag; the earlier Tick fields have none.
			Tick_Fields[4] = new SelveRel.Net.Core.FieldInfo(25, "Type", TickType);
			Tick_Fields[4].ProtocolMajorVersion = 3;
			Tick_Fields[4].ProtocolMinorVersion = 4;

			// This group is built after PriceLevel and TickType, which it references, and before
			// ConstructTickListReport, which references it.
			Tick = new SelveRel.Net.Core.GroupInfo("Tick", 29, Tick_Fields);
		}
		
		private static void ConstructTickListReport()
		{
			SelveRel.Net.Core.FieldInfo[] TickListReport_Fields = new SelveRel.Net.Core.FieldInfo[2];
			TickListReport_Fields[0] = new SelveRel.Net.Core.FieldInfo(8, "RequestId", SelveRel.Net.Core.FieldType.Guid);
			TickListReport_Fields[1] = new SelveRel.Net.Core.FieldInfo(16, "Ticks", Tick);
			TickListReport_Fields[1].Repeatable = true;

			TickListReport = new SelveRel.Net.Core.MessageInfo(13, "TickListReport", 24, TickListReport_Fields, Response);
		}
		
		private static void ConstructDownloadRequest()
		{
			SelveRel.Net.Core.FieldInfo[] DownloadRequest_Fields = new SelveRel.Net.Core.FieldInfo[3];
			// This is a base message. BarDownloadRequest, TickDownloadRequest and
			// VWAPTickDownloadRequest repeat Id, From and To at 8, 16 and 24 before adding their
			// own fields at 32.
			DownloadRequest_Fields[0] = new SelveRel.Net.Core.FieldInfo(8, "Id", SelveRel.Net.Core.FieldType.Guid);
			DownloadRequest_Fields[1] = new SelveRel.Net.Core.FieldInfo(16, "From", SelveRel.Net.Core.FieldType.DateTime);
			DownloadRequest_Fields[2] = new SelveRel.Net.Core.FieldInfo(24, "To", SelveRel.Net.Core.FieldType.DateTime);

			// Its own base is Request, so DownloadRequest extends Request with a From and To
			// DateTime pair. The three messages derived from DownloadRequest carry the same pair.
			DownloadRequest = new SelveRel.Net.Core.MessageInfo(14, "DownloadRequest", 32, DownloadRequest_Fields, Request);
		}
		
		private static void ConstructBarDownloadRequest()
		{
			SelveRel.Net.Core.FieldInfo[] BarDownloadRequest_Fields = new SelveRel.Net.Core.FieldInfo[6];
			BarDownloadRequest_Fields[0] = new SelveRel.Net.Core.FieldInfo(8, "Id", SelveRel.Net.Core.FieldType.Guid);
			BarDownloadRequest_Fields[1] = new SelveRel.Net.Core.FieldInfo(16, "From", SelveRel.Net.Core.FieldType.DateTime);
			BarDownloadRequest_Fields[2] = new SelveRel.Net.Core.FieldInfo(24, "To", SelveRel.Net.Core.FieldType.DateTime);
			// Both SymbolId and Periodicity are Guids here. The enum PriceType at 40 adds 4,
			// placing Periodicity at 44, and the total is 44 + 8 = 52.
			BarDownloadRequest_Fields[3] = new SelveRel.Net.Core.FieldInfo(32, "SymbolId", SelveRel.Net.Core.FieldType.Guid);
			BarDownloadRequest_Fields[4] = new SelveRel.Net.Core.FieldInfo(40, "PriceType", PriceType);
			BarDownloadRequest_Fields[5] = new SelveRel.Net.Core.FieldInfo(44, "Periodicity", SelveRel.Net.Core.FieldType.Guid);

			// Its base is DownloadRequest, not Request, so the base's From and To fields come
			// first in the layout.
			BarDownloadRequest = new SelveRel.Net.Core.MessageInfo(15, "BarDownloadRequest", 52, BarDownloadRequest_Fields, DownloadRequest);
		}
		
		private static void ConstructTickDownloadRequest()
		{
			SelveRel.Net.Core.FieldInfo[] TickDownloadRequest_Fields = new SelveRel.Net.Core.FieldInfo[5];
			TickDownloadRequest_Fields[0] = new SelveRel.Net.Core.FieldInfo(8, "Id", SelveRel.Net.Core.FieldType.Guid);
			TickDownloadRequest_Fields[1] = new SelveRel.Net.Core.FieldInfo(16, "From", SelveRel.Net.Core.FieldType.DateTime);
			TickDownloadRequest_Fields[2] = new SelveRel.Net.Core.FieldInfo(24, "To", SelveRel.Net.Core.FieldType.DateTime);
			TickDownloadRequest_Fields[3] = new SelveRel.Net.Core.FieldInfo(32, "SymbolId", SelveRel.Net.Core.FieldType.Guid);
			TickDownloadRequest_Fields[4] = new SelveRel.Net.Core.FieldInfo(40, "Depth", TickDepth);

			// Depth at 40 is an enum, so the total is 40 + 4 = 44.
			TickDownloadRequest = new SelveRel.Net.Core.MessageInfo(16, "TickDownloadRequest", 44, TickDownloadRequest_Fields, DownloadRequest);
		}
		
		private static void ConstructFileInfo()
		{
			SelveRel.Net.Core.FieldInfo[] FileInfo_Fields = new SelveRel.Net.Core.FieldInfo[2];
			FileInfo_Fields[0] = new SelveRel.Net.Core.FieldInfo(0, "Id", SelveRel.Net.Core.FieldType.Guid);
			// Size is the only ULong in the protocol. With the Guid Id at 0, the group total is
			// 16.
			FileInfo_Fields[1] = new SelveRel.Net.Core.FieldInfo(8, "Size", SelveRel.Net.Core.FieldType.ULong);

			FileInfo = new SelveRel.Net.Core.GroupInfo("FileInfo", 16, FileInfo_Fields);
		}
		
		private static void ConstructDownloadBeginReport()
		{
			SelveRel.Net.Core.FieldInfo[] DownloadBeginReport_Fields = new SelveRel.Net.Core.FieldInfo[4];
			DownloadBeginReport_Fields[0] = new SelveRel.Net.Core.FieldInfo(8, "RequestId", SelveRel.Net.Core.FieldType.Guid);
			// Files lists FileInfo groups, so ConstructFileInfo must run before this method.
			// AvailFrom and AvailTo follow the list at 24 and 32.
			DownloadBeginReport_Fields[1] = new SelveRel.Net.Core.FieldInfo(16, "Files", FileInfo);
			DownloadBeginReport_Fields[1].Repeatable = true;
			DownloadBeginReport_Fields[2] = new SelveRel.Net.Core.FieldInfo(24, "AvailFrom", SelveRel.Net.Core.FieldType.DateTime);
			DownloadBeginReport_Fields[3] = new SelveRel.Net.Core.FieldInfo(32, "AvailTo", SelveRel.Net.Core.FieldType.DateTime);

			DownloadBeginReport = new SelveRel.Net.Core.MessageInfo(17, "DownloadBeginReport", 40, DownloadBeginReport_Fields, Response);
		}
		
		private static void ConstructDownloadDataReport()
		{
			SelveRel.Net.Core.FieldInfo[] DownloadDataReport_Fields = new SelveRel.Net.Core.FieldInfo[4];
			DownloadDataReport_Fields[0] = new SelveRel.Net.Core.FieldInfo(8, "RequestId", SelveRel.Net.Core.FieldType.Guid);
			DownloadDataReport_Fields[1] = new SelveRel.Net.Core.FieldInfo(16, "Id", SelveRel.Net.Core.FieldType.Guid);
			// Chunk is a ByteArray with a step of 8, so Last starts at 32. This message carries
			// both the RequestId from its Response base and a second Guid, Id.
			DownloadDataReport_Fields[2] = new SelveRel.Net.Core.FieldInfo(24, "Chunk", SelveRel.Net.Core.FieldType.ByteArray);
			DownloadDataReport_Fields[3] = new SelveRel.Net.Core.FieldInfo(32, "Last", SelveRel.Net.Core.FieldType.Bool);

			// Last is a Bool with a step of 1, so the total is 32 + 1 = 33, one of the few totals
			// that is not a multiple of 8.
			DownloadDataReport = new SelveRel.Net.Core.MessageInfo(18, "DownloadDataReport", 33, DownloadDataReport_Fields, Response);
		}
		
		private static void ConstructDownloadEndReport()
		{
			SelveRel.Net.Core.FieldInfo[] DownloadEndReport_Fields = new SelveRel.Net.Core.FieldInfo[1];
			DownloadEndReport_Fields[0] = new SelveRel.Net.Core.FieldInfo(8, "RequestId", SelveRel.Net.Core.FieldType.Guid);

			// This has the same single-field shape as Response (RequestId at 8, total 16),
			// distinguished by number 19 and name.
			DownloadEndReport = new SelveRel.Net.Core.MessageInfo(19, "DownloadEndReport", 16, DownloadEndReport_Fields, Response);
		}
		
		private static void ConstructDownloadCancelRequest()
		{
			SelveRel.Net.Core.FieldInfo[] DownloadCancelRequest_Fields = new SelveRel.Net.Core.FieldInfo[2];
			DownloadCancelRequest_Fields[0] = new SelveRel.Net.Core.FieldInfo(8, "Id", SelveRel.Net.Core.FieldType.Guid);
			// This holds two Guids: Id, from the Request base, and RequestId. The total is 24.
			DownloadCancelRequest_Fields[1] = new SelveRel.Net.Core.FieldInfo(16, "RequestId", SelveRel.Net.Core.FieldType.Guid);

			DownloadCancelRequest = new SelveRel.Net.Core.MessageInfo(20, "DownloadCancelRequest", 24, DownloadCancelRequest_Fields, Request);
		}
		
		private static void ConstructDownloadCancelReport()
		{
			SelveRel.Net.Core.FieldInfo[] DownloadCancelReport_Fields = new SelveRel.Net.Core.FieldInfo[1];
			DownloadCancelReport_Fields[0] = new SelveRel.Net.Core.FieldInfo(8, "RequestId", SelveRel.Net.Core.FieldType.Guid);

			// This is another single-field Response-derived message. Its total, 16, equals the
			// base's.
			DownloadCancelReport = new SelveRel.Net.Core.MessageInfo(21, "DownloadCancelReport", 16, DownloadCancelReport_Fields, Response);
		}
		
		private static void ConstructRejectReason()
		{
			RejectReason = SelveRel.Net.Core.EnumInfo.Create(typeof(SelveRel.Net.QuoteStore.RejectReason));
		}
		
		private static void ConstructReject()
		{
			SelveRel.Net.Core.FieldInfo[] Reject_Fields = new SelveRel.Net.Core.FieldInfo[3];
			Reject_Fields[0] = new SelveRel.Net.Core.FieldInfo(8, "RequestId", SelveRel.Net.Core.FieldType.Guid);
			Reject_Fields[1] = new SelveRel.Net.Core.FieldInfo(16, "Reason", RejectReason);
			// Unlike LoginReject, Logout and Notification, Reject's Text is not marked Optional.
			// Reason is an enum at 16, so Text starts at 20 and the total is 28.
			Reject_Fields[2] = new SelveRel.Net.Core.FieldInfo(20, "Text", SelveRel.Net.Core.FieldType.String);

			// Reject's base is Response, so it carries the RequestId of the request being refused.
			Reject = new SelveRel.Net.Core.MessageInfo(22, "Reject", 28, Reject_Fields, Response);
		}
		
		private static void ConstructNotificationType()
		{
			NotificationType = SelveRel.Net.Core.EnumInfo.Create(typeof(SelveRel.Net.QuoteStore.NotificationType));
		}
		
		private static void ConstructNotificationSeverity()
		{
			NotificationSeverity = SelveRel.Net.Core.EnumInfo.Create(typeof(SelveRel.Net.QuoteStore.NotificationSeverity));
		}
		
		private static void ConstructNotification()
		{
			SelveRel.Net.Core.FieldInfo[] Notification_Fields = new SelveRel.Net.Core.FieldInfo[4];
			Notification_Fields[0] = new SelveRel.Net.Core.FieldInfo(8, "Id", SelveRel.Net.Core.FieldType.Guid);
			// There are two consecutive enum fields, each with a step of 4. Type is at 16 and
			// Severity at 20, which puts Text at 24 and the total at 32.
			Notification_Fields[1] = new SelveRel.Net.Core.FieldInfo(16, "Type", NotificationType);
			Notification_Fields[2] = new SelveRel.Net.Core.FieldInfo(20, "Severity", NotificationSeverity);
			Notification_Fields[3] = new SelveRel.Net.Core.FieldInfo(24, "Text", SelveRel.Net.Core.FieldType.String);
			Notification_Fields[3].Optional = true;

			// Notification has a null base, so its leading Id Guid is declared here rather than
			// inherited from Request.
			Notification = new SelveRel.Net.Core.MessageInfo(23, "Notification", 32, Notification_Fields, null);
		}
		
		private static void ConstructHistoryType()
		{
			HistoryType = SelveRel.Net.Core.EnumInfo.Create(typeof(SelveRel.Net.QuoteStore.HistoryType));
		}
		
		private static void ConstructHistoryInfoRequest()
		{
			SelveRel.Net.Core.FieldInfo[] HistoryInfoRequest_Fields = new SelveRel.Net.Core.FieldInfo[5];
			HistoryInfoRequest_Fields[0] = new SelveRel.Net.Core.FieldInfo(8, "Id", SelveRel.Net.Core.FieldType.Guid);
			HistoryInfoRequest_Fields[1] = new SelveRel.Net.Core.FieldInfo(16, "SymbolId", SelveRel.Net.Core.FieldType.Guid);
			HistoryInfoRequest_Fields[2] = new SelveRel.Net.Core.FieldInfo(24, "PriceType", PriceType);
			// Two enums in a row again: PriceType at 24 and HistoryType at 28. Periodicity is a
			// Guid at 32, so the total is 40.
			HistoryInfoRequest_Fields[3] = new SelveRel.Net.Core.FieldInfo(28, "HistoryType", HistoryType);
			HistoryInfoRequest_Fields[4] = new SelveRel.Net.Core.FieldInfo(32, "Periodicity", SelveRel.Net.Core.FieldType.Guid);

			HistoryInfoRequest = new SelveRel.Net.Core.MessageInfo(24, "HistoryInfoRequest", 40, HistoryInfoRequest_Fields, Request);
		}
		
		private static void ConstructHistoryInfoReport()
		{
			SelveRel.Net.Core.FieldInfo[] HistoryInfoReport_Fields = new SelveRel.Net.Core.FieldInfo[5];
			HistoryInfoReport_Fields[0] = new SelveRel.Net.Core.FieldInfo(8, "RequestId", SelveRel.Net.Core.FieldType.Guid);
			HistoryInfoReport_Fields[1] = new SelveRel.Net.Core.FieldInfo(16, "SymbolId", SelveRel.Net.Core.FieldType.Guid);
			HistoryInfoReport_Fields[2] = new SelveRel.Net.Core.FieldInfo(24, "AvailFrom", SelveRel.Net.Core.FieldType.DateTime);
			// AvailFrom and AvailTo are Optional here. In DownloadBeginReport the same names are
			// required.
			HistoryInfoReport_Fields[2].Optional = true;
			HistoryInfoReport_Fields[3] = new SelveRel.Net.Core.FieldInfo(32, "AvailTo", SelveRel.Net.Core.FieldType.DateTime);
			HistoryInfoReport_Fields[3].Optional = true;
			// LastTickId is a required Guid at 40, so the total is 48.
			HistoryInfoReport_Fields[4] = new SelveRel.Net.Core.FieldInfo(40, "LastTickId", SelveRel.Net.Core.FieldType.Guid);

			HistoryInfoReport = new SelveRel.Net.Core.MessageInfo(25, "HistoryInfoReport", 48, HistoryInfoReport_Fields, Response);
		}
		
		private static void ConstructVWAPTickListRequest()
		{
			SelveRel.Net.Core.FieldInfo[] VWAPTickListRequest_Fields = new SelveRel.Net.Core.FieldInfo[5];
			VWAPTickListRequest_Fields[0] = new SelveRel.Net.Core.FieldInfo(8, "Id", SelveRel.Net.Core.FieldType.Guid);
			VWAPTickListRequest_Fields[1] = new SelveRel.Net.Core.FieldInfo(16, "SymbolId", SelveRel.Net.Core.FieldType.String);
			// Degree is an Int16 with a step of 2, so From starts at 26, Count at 34, and the
			// total is 34 + 4 = 38.
			VWAPTickListRequest_Fields[2] = new SelveRel.Net.Core.FieldInfo(24, "Degree", SelveRel.Net.Core.FieldType.Int16);
			VWAPTickListRequest_Fields[3] = new SelveRel.Net.Core.FieldInfo(26, "From", SelveRel.Net.Core.FieldType.DateTime);
			VWAPTickListRequest_Fields[4] = new SelveRel.Net.Core.FieldInfo(34, "Count", SelveRel.Net.Core.FieldType.Int32);

			VWAPTickListRequest = new SelveRel.Net.Core.MessageInfo(26, "VWAPTickListRequest", 38, VWAPTickListRequest_Fields, Request);
		}
		
		private static void ConstructVWAPHistoryInfoRequest()
		{
			SelveRel.Net.Core.FieldInfo[] VWAPHistoryInfoRequest_Fields = new SelveRel.Net.Core.FieldInfo[3];
			VWAPHistoryInfoRequest_Fields[0] = new SelveRel.Net.Core.FieldInfo(8, "Id", SelveRel.Net.Core.FieldType.Guid);
			VWAPHistoryInfoRequest_Fields[1] = new SelveRel.Net.Core.FieldInfo(16, "SymbolId", SelveRel.Net.Core.FieldType.Guid);
			VWAPHistoryInfoRequest_Fields[2] = new SelveRel.Net.Core.FieldInfo(24, "Degree", SelveRel.Net.Core.FieldType.Int16);

			// The Int16 Degree at 24 is the last field, so the total is 24 + 2 = 26. SymbolId is a
			// Guid here, while VWAPTickListRequest uses a String.
			VWAPHistoryInfoRequest = new SelveRel.Net.Core.MessageInfo(27, "VWAPHistoryInfoRequest", 26, VWAPHistoryInfoRequest_Fields, Request);
		}
		
		private static void ConstructVWAPTickDownloadRequest()
		{
			SelveRel.Net.Core.FieldInfo[] VWAPTickDownloadRequest_Fields = new SelveRel.Net.Core.FieldInfo[5];
			VWAPTickDownloadRequest_Fields[0] = new SelveRel.Net.Core.FieldInfo(8, "Id", SelveRel.Net.Core.FieldType.Guid);
			VWAPTickDownloadRequest_Fields[1] = new SelveRel.Net.Core.FieldInfo(16, "From", SelveRel.Net.Core.FieldType.DateTime);
			VWAPTickDownloadRequest_Fields[2] = new SelveRel.Net.Core.FieldInfo(24, "To", SelveRel.Net.Core.FieldType.DateTime);
			VWAPTickDownloadRequest_Fields[3] = new SelveRel.Net.Core.FieldInfo(32, "SymbolId", SelveRel.Net.Core.FieldType.Guid);
			VWAPTickDownloadRequest_Fields[4] = new SelveRel.Net.Core.FieldInfo(40, "Degree", SelveRel.Net.Core.FieldType.Int16);

			// Degree at 40 with a step of 2 gives a total of 42. The base is DownloadRequest,
			// matching the other two download requests.
			VWAPTickDownloadRequest = new SelveRel.Net.Core.MessageInfo(28, "VWAPTickDownloadRequest", 42, VWAPTickDownloadRequest_Fields, DownloadRequest);
		}
		
		private static void ConstructStockEventQHModifier()
		{
			SelveRel.Net.Core.FieldInfo[] StockEventQHModifier_Fields = new SelveRel.Net.Core.FieldInfo[5];
			// Id is the protocol's only Long field. This group starts at 0 like the other groups,
			// and its five 8-step fields give a total of 40.
			StockEventQHModifier_Fields[0] = new SelveRel.Net.Core.FieldInfo(0, "Id", SelveRel.Net.Core.FieldType.Long);
			StockEventQHModifier_Fields[1] = new SelveRel.Net.Core.FieldInfo(8, "StartTime", SelveRel.Net.Core.FieldType.DateTime);
			StockEventQHModifier_Fields[2] = new SelveRel.Net.Core.FieldInfo(16, "Ratio", SelveRel.Net.Core.FieldType.Double);
			StockEventQHModifier_Fields[3] = new SelveRel.Net.Core.FieldInfo(24, "FromFactor", SelveRel.Net.Core.FieldType.Double);
			// FromFactor and ToFactor share a 3.6 version tag. Id, StartTime and Ratio have none.
			StockEventQHModifier_Fields[3].ProtocolMajorVersion = 3;
			StockEventQHModifier_Fields[3].ProtocolMinorVersion = 6;
			StockEventQHModifier_Fields[4] = new SelveRel.Net.Core.FieldInfo(32, "ToFactor", SelveRel.Net.Core.FieldType.Double);
			StockEventQHModifier_Fields[4].ProtocolMajorVersion = 3;
			StockEventQHModifier_Fields[4].ProtocolMinorVersion = 6;

			StockEventQHModifier = new SelveRel.Net.Core.GroupInfo("StockEventQHModifier", 40, StockEventQHModifier_Fields);
		}
		
		private static void ConstructStockEventQHModifierListRequest()
		{
			SelveRel.Net.Core.FieldInfo[] StockEventQHModifierListRequest_Fields = new SelveRel.Net.Core.FieldInfo[2];
			StockEventQHModifierListRequest_Fields[0] = new SelveRel.Net.Core.FieldInfo(8, "Id", SelveRel.Net.Core.FieldType.Guid);
			// This field is named Symbol, not SymbolId as in the other requests, and it is a Guid.
			StockEventQHModifierListRequest_Fields[1] = new SelveRel.Net.Core.FieldInfo(16, "Symbol", SelveRel.Net.Core.FieldType.Guid);

			StockEventQHModifierListRequest = new SelveRel.Net.Core.MessageInfo(29, "StockEventQHModifierListRequest", 24, StockEventQHModifierListRequest_Fields, Request);
		}
		
		private static void ConstructStockEventQHModifierListReport()
		{
			SelveRel.Net.Core.FieldInfo[] StockEventQHModifierListReport_Fields = new SelveRel.Net.Core.FieldInfo[2];
			StockEventQHModifierListReport_Fields[0] = new SelveRel.Net.Core.FieldInfo(8, "RequestId", SelveRel.Net.Core.FieldType.Guid);
			// This list uses the StockEventQHModifier group, so that group must be built first.
			StockEventQHModifierListReport_Fields[1] = new SelveRel.Net.Core.FieldInfo(16, "StockEventQHModifierList", StockEventQHModifier);
			StockEventQHModifierListReport_Fields[1].Repeatable = true;

			StockEventQHModifierListReport = new SelveRel.Net.Core.MessageInfo(30, "StockEventQHModifierListReport", 24, StockEventQHModifierListReport_Fields, Response);
		}
		
		private static void ConstructBarHistoryRequest()
		{
			SelveRel.Net.Core.FieldInfo[] BarHistoryRequest_Fields = new SelveRel.Net.Core.FieldInfo[6];
			BarHistoryRequest_Fields[0] = new SelveRel.Net.Core.FieldInfo(8, "Id", SelveRel.Net.Core.FieldType.Guid);
			// Symbols is a repeatable String list, so it takes a single 8 step. The remaining
			// layout matches BarListRequest: PriceType at 32, From at 36, Count at 44, total 48.
			BarHistoryRequest_Fields[1] = new SelveRel.Net.Core.FieldInfo(16, "Symbols", SelveRel.Net.Core.FieldType.String);
			BarHistoryRequest_Fields[1].Repeatable = true;
			BarHistoryRequest_Fields[2] = new SelveRel.Net.Core.FieldInfo(24, "Periodicity", SelveRel.Net.Core.FieldType.String);
			BarHistoryRequest_Fields[3] = new SelveRel.Net.Core.FieldInfo(32, "PriceType", PriceType);
			BarHistoryRequest_Fields[4] = new SelveRel.Net.Core.FieldInfo(36, "From", SelveRel.Net.Core.FieldType.DateTime);
			BarHistoryRequest_Fields[5] = new SelveRel.Net.Core.FieldInfo(44, "Count", SelveRel.Net.Core.FieldType.Int32);

			// Number 31 is the last one assigned. A new message appended after this would take 32
			// and needs its own AddMessageInfo call in ConstructQuoteStore.
			BarHistoryRequest = new SelveRel.Net.Core.MessageInfo(31, "BarHistoryRequest", 48, BarHistoryRequest_Fields, Request);
		}
		
		private static void ConstructQuoteStore()
		{
			QuoteStore = new SelveRel.Net.Core.Protocol();
			QuoteStore.Name = "QuoteStore";
			// Only the major and minor parts, 3 and 14, are copied onto the Protocol object.
			QuoteStore.MajorVersion = MajorVersion;
			QuoteStore.MinorVersion = MinorVersion;

			// All thirty-two message descriptors are registered, in number order 0 to 31. Enum and
			// group descriptors are not added directly; they are reached through the message
			// fields that reference them.
			QuoteStore.AddMessageInfo(LoginRequest);
			QuoteStore.AddMessageInfo(LoginReport);
			QuoteStore.AddMessageInfo(LoginReject);
			QuoteStore.AddMessageInfo(Logout);
			QuoteStore.AddMessageInfo(Request);
			QuoteStore.AddMessageInfo(Response);
			QuoteStore.AddMessageInfo(SymbolListRequest);
			QuoteStore.AddMessageInfo(SymbolListReport);
			QuoteStore.AddMessageInfo(PeriodicityListRequest);
			QuoteStore.AddMessageInfo(PeriodicityListReport);
			QuoteStore.AddMessageInfo(BarListRequest);
			QuoteStore.AddMessageInfo(BarListReport);
			QuoteStore.AddMessageInfo(TickListRequest);
			QuoteStore.AddMessageInfo(TickListReport);
			QuoteStore.AddMessageInfo(DownloadRequest);
			QuoteStore.AddMessageInfo(BarDownloadRequest);
			QuoteStore.AddMessageInfo(TickDownloadRequest);
			QuoteStore.AddMessageInfo(DownloadBeginReport);
			QuoteStore.AddMessageInfo(DownloadDataReport);
			QuoteStore.AddMessageInfo(DownloadEndReport);
			QuoteStore.AddMessageInfo(DownloadCancelRequest);
			QuoteStore.AddMessageInfo(DownloadCancelReport);
			QuoteStore.AddMessageInfo(Reject);
			QuoteStore.AddMessageInfo(Notification);
			QuoteStore.AddMessageInfo(HistoryInfoRequest);
			QuoteStore.AddMessageInfo(HistoryInfoReport);
			QuoteStore.AddMessageInfo(VWAPTickListRequest);
			QuoteStore.AddMessageInfo(VWAPHistoryInfoRequest);
			QuoteStore.AddMessageInfo(VWAPTickDownloadRequest);
			QuoteStore.AddMessageInfo(StockEventQHModifierListRequest);
			QuoteStore.AddMessageInfo(StockEventQHModifierListReport);
			QuoteStore.AddMessageInfo(BarHistoryRequest);
		}

    }
}
