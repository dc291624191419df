/*
 * Builds, once per process, a runtime description of a binary message protocol: enums, one bit
 * set, reusable field groups and 39 numbered messages. Each group or message is a list of typed
 * fields at fixed byte offsets, with a total size. The static constructor calls the private
 * Construct methods in dependency order, and each method stores its result in a public static
 * field that later methods read. That way enums and groups exist before the fields that use them,
 * and Request and Response exist before the messages built on them. The last step gathers every
 * message into the QuoteFeed Protocol object, and nothing in this class writes the descriptor
 * fields again.
 */
using System;
using SelveRel.Net.Core;

namespace SelveRel.Net.QuoteFeed
{
	/// <summary>
	/// Holds the version constants and one public static descriptor per enum, set, group and
	/// message. Inside the static constructor, a descriptor field that has not been built yet still
	/// holds null, which is why the call order there matters.
	/// </summary>
	public class Info
	{
		/// <summary>
		/// These parts match the Version string and the major and minor numbers that
		/// ConstructQuoteFeed assigns. That method writes 4 and 38 again as literals rather than
		/// reading these constants, so a version change must touch both places.
		/// </summary>
		public const Int32   MajorVersion    = 4;
		public const Int32   MinorVersion    = 38;
		public const Int32   BuildVersion    = 0;
		public const Int32   RevisionVersion = 0;
		/// <summary>
		/// Text form of the four numeric constants above, in major.minor.build.revision order.
		/// </summary>
		public const String  Version         = "4.38.0.0";

		/// <summary>
		/// A field name that matches a type, such as AuthenticationMethod, means this static field
		/// in an expression. Inside typeof, C# looks up types only, so the same name there means
		/// the type.
		/// </summary>
		public static  EnumInfo        AuthenticationMethod;
		public static  MessageInfo     LoginRequest;
		public static  EnumInfo        LoginRejectReason;
		public static  MessageInfo     LoginReject;
		public static  EnumInfo        LogoutReason;
		public static  MessageInfo     Logout;
		public static  MessageInfo     Request;
		public static  MessageInfo     Response;
		public static  EnumInfo        RejectReason;
		public static  MessageInfo     Reject;
		public static  EnumInfo        CurrencyListRequestType;
		public static  EnumInfo        CurrencyType;
		public static  MessageInfo     CurrencyListRequest;
		public static  GroupInfo       Currency;
		public static  MessageInfo     CurrencyListReport;
		public static  EnumInfo        SymbolListRequestType;
		public static  MessageInfo     SymbolListRequest;
		public static  EnumInfo        MarginCalcMode;
		public static  EnumInfo        ProfitCalcMode;
		public static  EnumInfo        CommissionType;
		public static  EnumInfo        CommissionChargeType;
		public static  EnumInfo        CommissionChargeMethod;
		public static  EnumInfo        SwapType;
		public static  EnumInfo        MarketDataCompressionType;
		public static  EnumInfo        SlippageType;
		public static  GroupInfo       SubscriptionInfo;
		public static  EnumInfo        TradingMode;
		public static  GroupInfo       Symbol;
		public static  MessageInfo     SymbolListReport;
		public static  MessageInfo     TradingSessionStatusRequest;
		public static  EnumInfo        TradingSessionStatus;
		public static  SetInfo         OffTimeDisabledFeatures;
		public static  GroupInfo       TradingSessionStatusGroup;
		public static  GroupInfo       TradingSessionStatusInfo;
		public static  MessageInfo     TradingSessionStatusReport;
		public static  MessageInfo     TradingSessionStatusUpdate;
		public static  EnumInfo        MarketDataEntryType;
		public static  EnumInfo        TickType;
		public static  GroupInfo       MarketDataEntry;
		public static  GroupInfo       MarketDataSnapshot;
		public static  MessageInfo     MarketDataReport;
		public static  MessageInfo     MarketDataUpdate;
		public static  EnumInfo        NotificationType;
		public static  EnumInfo        NotificationSeverity;
		public static  MessageInfo     Notification;
		public static  GroupInfo       MarketDataSymbolEntry;
		public static  MessageInfo     MarketDataSubscribeRequest;
		public static  EnumInfo        SubscriptionErrorCodes;
		public static  GroupInfo       SubscriptionErrorGroup;
		public static  MessageInfo     MarketDataSubscribeReport;
		public static  MessageInfo     MarketDataUnsubscribeRequest;
		public static  MessageInfo     MarketDataUnsubscribeReport;
		public static  MessageInfo     MarketDataRequest;
		public static  MessageInfo     LoginReport;
		public static  GroupInfo       MarketDataSnapshotCompressedBlock;
		public static  MessageInfo     MarketDataUpdateCompressedBlock;
		public static  EnumInfo        CurrencyTypeListRequestType;
		public static  MessageInfo     CurrencyTypeListRequest;
		public static  GroupInfo       CurrencyTypeInfo;
		public static  MessageInfo     CurrencyTypeListReport;
		public static  GroupInfo       BarParameters;
		public static  GroupInfo       BarEntry;
		public static  GroupInfo       BarSymbolEntry;
		public static  EnumInfo        BarSubscriptionMode;
		public static  GroupInfo       BarSubscriptionSymbolEntry;
		public static  MessageInfo     BarSubscribeRequest;
		public static  MessageInfo     BarUnsubscribeRequest;
		public static  MessageInfo     BarSubscribeReport;
		public static  MessageInfo     BarUpdate;
		public static  MessageInfo     BarUnsubscribeReport;
		public static  MessageInfo     OffTimePeriodListRequest;
		public static  GroupInfo       OffTimePeriodEntry;
		public static  GroupInfo       OffTimePeriodListInfo;
		public static  MessageInfo     OffTimePeriodListReport;
		public static  MessageInfo     SymbolDownloadBeginReport;
		public static  MessageInfo     SymbolDownloadReport;
		public static  MessageInfo     SymbolDownloadEndReport;
		public static  GroupInfo       Security;
		public static  MessageInfo     SecurityListRequest;
		public static  MessageInfo     SecurityListReport;
		public static  GroupInfo       BriefSymbol;
		public static  MessageInfo     BriefSymbolListRequest;
		public static  MessageInfo     BriefSymbolListReport;

		/// <summary>
		/// Holds all 39 messages. It is assigned last because ConstructQuoteFeed reads every
		/// message field.
		/// </summary>
		public static  Protocol        QuoteFeed;

		/// <summary>
		/// Runs once, on the first access to any member of Info, and fixes the build order. Each
		/// Construct method reads fields set by earlier calls, so moving a call ahead of what it
		/// uses passes null into a FieldInfo or MessageInfo. For example, running
		/// ConstructLoginRequest before ConstructAuthenticationMethod would give AuthMethod a null
		/// enum. An exception in any step fails type initialization, and every later access to Info
		/// then throws TypeInitializationException.
		/// </summary>
		static Info()
		{
			ConstructAuthenticationMethod();
			ConstructLoginRequest();
			ConstructLoginRejectReason();
			ConstructLoginReject();
			ConstructLogoutReason();
			ConstructLogout();
			ConstructRequest();
			ConstructResponse();
			ConstructRejectReason();
			ConstructReject();
			ConstructCurrencyListRequestType();
			ConstructCurrencyType();
			ConstructCurrencyListRequest();
			ConstructCurrency();
			ConstructCurrencyListReport();
			ConstructSymbolListRequestType();
			ConstructSymbolListRequest();
			ConstructMarginCalcMode();
			ConstructProfitCalcMode();
			ConstructCommissionType();
			ConstructCommissionChargeType();
			ConstructCommissionChargeMethod();
			ConstructSwapType();
			ConstructMarketDataCompressionType();
			ConstructSlippageType();
			ConstructSubscriptionInfo();
			ConstructTradingMode();
			ConstructSymbol();
			ConstructSymbolListReport();
			ConstructTradingSessionStatusRequest();
			ConstructTradingSessionStatus();
			ConstructOffTimeDisabledFeatures();
			ConstructTradingSessionStatusGroup();
			ConstructTradingSessionStatusInfo();
			ConstructTradingSessionStatusReport();
			ConstructTradingSessionStatusUpdate();
			ConstructMarketDataEntryType();
			ConstructTickType();
			ConstructMarketDataEntry();
			ConstructMarketDataSnapshot();
			ConstructMarketDataReport();
			ConstructMarketDataUpdate();
			ConstructNotificationType();
			ConstructNotificationSeverity();
			ConstructNotification();
			ConstructMarketDataSymbolEntry();
			ConstructMarketDataSubscribeRequest();
			ConstructSubscriptionErrorCodes();
			ConstructSubscriptionErrorGroup();
			ConstructMarketDataSubscribeReport();
			ConstructMarketDataUnsubscribeRequest();
			ConstructMarketDataUnsubscribeReport();
			ConstructMarketDataRequest();
			ConstructLoginReport();
			ConstructMarketDataSnapshotCompressedBlock();
			ConstructMarketDataUpdateCompressedBlock();
			ConstructCurrencyTypeListRequestType();
			ConstructCurrencyTypeListRequest();
			ConstructCurrencyTypeInfo();
			ConstructCurrencyTypeListReport();
			ConstructBarParameters();
			ConstructBarEntry();
			ConstructBarSymbolEntry();
			ConstructBarSubscriptionMode();
			ConstructBarSubscriptionSymbolEntry();
			ConstructBarSubscribeRequest();
			ConstructBarUnsubscribeRequest();
			ConstructBarSubscribeReport();
			ConstructBarUpdate();
			ConstructBarUnsubscribeReport();
			ConstructOffTimePeriodListRequest();
			ConstructOffTimePeriodEntry();
			ConstructOffTimePeriodListInfo();
			ConstructOffTimePeriodListReport();
			ConstructSymbolDownloadBeginReport();
			ConstructSymbolDownloadReport();
			ConstructSymbolDownloadEndReport();
			ConstructSecurity();
			ConstructSecurityListRequest();
			ConstructSecurityListReport();
			ConstructBriefSymbol();
			ConstructBriefSymbolListRequest();
			ConstructBriefSymbolListReport();
			// Must stay last, because it registers every message descriptor built above.
			ConstructQuoteFeed();
		}

		/// <summary>
		/// Wraps a type in an EnumInfo through EnumInfo.Create. Every enum in this class uses this
		/// one-line pattern, so each enum's members and values come from that type, not from this
		/// file.
		/// </summary>
		private static void ConstructAuthenticationMethod()
		{
			AuthenticationMethod = EnumInfo.Create(typeof(AuthenticationMethod));
		}

		/// <summary>
		/// Message id 0 with a null parent. As in every message here, fields start at offset 8, so
		/// the first 8 bytes lie outside the listed fields. The offsets show each width: Username
		/// and Password are Strings at 8 and 16, so a String takes 8 bytes. The AuthMethod enum at
		/// 48 ends at 52, so an enum takes 4. AccessToken at 52 plus 8 gives the size 60.
		/// </summary>
		private static void ConstructLoginRequest()
		{
			FieldInfo[] fields    = new FieldInfo[7];

			fields[0]             = new FieldInfo(8, "Username", FieldType.String);
			fields[1]             = new FieldInfo(16, "Password", FieldType.String);
			// Password and AccessToken are the only fields in this class flagged Masked.
			fields[1].Masked      = true;
			fields[2]             = new FieldInfo(24, "DeviceId", FieldType.Integer);
			fields[3]             = new FieldInfo(32, "AppId", FieldType.Integer);
			fields[4]             = new FieldInfo(40, "SessionId", FieldType.Integer);
			fields[5]             = new FieldInfo(48, "AuthMethod", AuthenticationMethod);
			// AuthMethod and AccessToken carry protocol version 4.26; the other five fields carry
			// no version tag.
			fields[5].ProtocolMajorVersion = 4;
			fields[5].ProtocolMinorVersion = 26;
			fields[6]             = new FieldInfo(52, "AccessToken", FieldType.String);
			fields[6].Optional    = true;
			fields[6].Masked      = true;
			fields[6].ProtocolMajorVersion = 4;
			fields[6].ProtocolMinorVersion = 26;

			LoginRequest     = new MessageInfo(0, "LoginRequest", 60, fields, null);
		}

		private static void ConstructLoginRejectReason()
		{
			LoginRejectReason = EnumInfo.Create(typeof(LoginRejectReason));
		}

		/// <summary>
		/// Reason is a 4-byte enum, so the optional Text starts at 12 and ends at 20, the message
		/// size. Logout below has the same shape with its own enum.
		/// </summary>
		private static void ConstructLoginReject()
		{
			FieldInfo[] fields    = new FieldInfo[2];

			fields[0]             = new FieldInfo(8, "Reason", LoginRejectReason);
			// Core.FieldType and the bare FieldType used elsewhere name the same type. From
			// namespace SelveRel.Net.QuoteFeed, Core resolves to SelveRel.Net.Core, which the
			// using directive also imports.
			fields[1]             = new FieldInfo(12, "Text", Core.FieldType.String);
			fields[1].Optional    = true;

			LoginReject      = new MessageInfo(1, "LoginReject", 20, fields, null);
		}

		private static void ConstructLogoutReason()
		{
			LogoutReason = EnumInfo.Create(typeof(LogoutReason));
		}

		private static void ConstructLogout()
		{
			FieldInfo[] fields    = new FieldInfo[2];

			fields[0]             = new FieldInfo(8, "Reason", LogoutReason);
			fields[1]             = new FieldInfo(12, "Text", Core.FieldType.String);
			fields[1].Optional    = true;

			Logout           = new MessageInfo(2, "Logout", 20, fields, null);
		}

		/// <summary>
		/// Base descriptor, id 3, with a single Integer Id at offset 8 and a size of 16. Every
		/// message that passes Request as its parent also puts an Integer named Id at offset 8, so
		/// this layout stays a prefix of each child's. A new request message should keep that.
		/// </summary>
		private static void ConstructRequest()
		{
			FieldInfo[] fields    = new FieldInfo[1];

			fields[0]             = new FieldInfo(8, "Id", Core.FieldType.Integer);

			Request          = new MessageInfo(3, "Request", 16, fields, null);
		}

		/// <summary>
		/// Base descriptor holding RequestId at offset 8. Every message built with Response as its
		/// parent, Reject and all the reports, repeats RequestId at offset 8 and so keeps this
		/// 16-byte layout as its prefix.
		/// </summary>
		private static void ConstructResponse()
		{
			FieldInfo[] fields    = new FieldInfo[1];

			fields[0]             = new FieldInfo(8, "RequestId", Core.FieldType.Integer);

			Response         = new MessageInfo(4, "Response", 16, fields, null);
		}

		private static void ConstructRejectReason()
		{
			RejectReason = EnumInfo.Create(typeof(RejectReason));
		}

		/// <summary>
		/// Passes Response as its parent and keeps RequestId first. Reason at 16 is a 4-byte enum,
		/// so the optional Text lands at 20 and ends at 28.
		/// </summary>
		private static void ConstructReject()
		{
			FieldInfo[] fields    = new FieldInfo[3];

			fields[0]             = new FieldInfo(8, "RequestId", Core.FieldType.Integer);
			fields[1]             = new FieldInfo(16, "Reason", RejectReason);
			fields[2]             = new FieldInfo(20, "Text", Core.FieldType.String);
			fields[2].Optional    = true;

			Reject           = new MessageInfo(5, "Reject", 28, fields, Response);
		}

		private static void ConstructCurrencyListRequestType()
		{
			CurrencyListRequestType = EnumInfo.Create(typeof(CurrencyListRequestType));
		}

		private static void ConstructCurrencyType()
		{
			CurrencyType = EnumInfo.Create(typeof(CurrencyType));
		}

		/// <summary>
		/// Filter is Repeatable, and like every Repeatable field in this class it takes 8 bytes
		/// whatever its element type. It starts at 20, so the message ends at 28. Filter alone
		/// carries version 4.32.
		/// </summary>
		private static void ConstructCurrencyListRequest()
		{
			FieldInfo[] fields    = new FieldInfo[3];

			fields[0]             = new FieldInfo(8, "Id", Core.FieldType.Integer);
			fields[1]             = new FieldInfo(16, "Type", CurrencyListRequestType);
			fields[2]             = new FieldInfo(20, "Filter", Core.FieldType.Integer);
			fields[2].Repeatable  = true;
			fields[2].ProtocolMajorVersion = 4;
			fields[2].ProtocolMinorVersion = 32;

			CurrencyListRequest = new MessageInfo(6, "CurrencyListRequest", 28, fields, Request);
		}

		/// <summary>
		/// A group, not a message: it has no id or parent and its offsets start at 0, so other
		/// layouts can embed it. Id and Description take 8 bytes each, Precision and SortOrder 4
		/// each, and Type 4. Four Doubles and one Integer follow at 8 each, so the last field at 60
		/// plus 8 gives 68.
		/// </summary>
		private static void ConstructCurrency()
		{
			FieldInfo[] fields    = new FieldInfo[10];

			fields[0]             = new FieldInfo(0, "Id", Core.FieldType.Integer);
			fields[1]             = new FieldInfo(8, "Description", Core.FieldType.String);
			fields[1].Optional    = true;
			fields[2]             = new FieldInfo(16, "Precision", Core.FieldType.UInt32);
			fields[3]             = new FieldInfo(20, "SortOrder", Core.FieldType.UInt32);
			fields[4]             = new FieldInfo(24, "Type", CurrencyType);
			// From Type on, the version tags rise with position (4.4, 4.12, 4.16, 4.33, 4.37,
			// 4.37). Each newer field sits after the older ones, so the earlier fields keep their
			// offsets.
			fields[4].ProtocolMajorVersion = 4;
			fields[4].ProtocolMinorVersion = 4;
			fields[5]             = new FieldInfo(28, "Tax", Core.FieldType.Double);
			fields[5].Optional    = true;
			fields[5].ProtocolMajorVersion = 4;
			fields[5].ProtocolMinorVersion = 12;
			fields[6]             = new FieldInfo(36, "TypeId", Core.FieldType.Integer);
			fields[6].ProtocolMajorVersion = 4;
			fields[6].ProtocolMinorVersion = 16;
			fields[7]             = new FieldInfo(44, "ExposureSwapSize", Core.FieldType.Double);
			fields[7].ProtocolMajorVersion = 4;
			fields[7].ProtocolMinorVersion = 33;
			fields[8]             = new FieldInfo(52, "InterestRate", Core.FieldType.Double);
			fields[8].ProtocolMajorVersion = 4;
			fields[8].ProtocolMinorVersion = 37;
			fields[9]             = new FieldInfo(60, "InterestMarkup", Core.FieldType.Double);
			fields[9].ProtocolMajorVersion = 4;
			fields[9].ProtocolMinorVersion = 37;

			Currency = new GroupInfo("Currency", 68, fields);
		}

		private static void ConstructCurrencyListReport()
		{
			FieldInfo[] fields    = new FieldInfo[2];

			fields[0]             = new FieldInfo(8, "RequestId", Core.FieldType.Integer);
			// Currencies holds Currency groups. Because it is Repeatable it takes 8 bytes here,
			// not the group's 68, so the size is 24.
			fields[1]             = new FieldInfo(16, "Currencies", Currency);
			fields[1].Repeatable  = true;

			CurrencyListReport = new MessageInfo(7, "CurrencyListReport", 24, fields, Response);
		}

		private static void ConstructSymbolListRequestType()
		{
			SymbolListRequestType = EnumInfo.Create(typeof(SymbolListRequestType));
		}

		/// <summary>
		/// Same Id, Type and Filter layout as CurrencyListRequest, but with its own request-type
		/// enum. BatchDownload (4.36) adds a 1-byte Boolean at 28, which makes the size 29.
		/// BriefSymbolListRequest also uses this request-type enum.
		/// </summary>
		private static void ConstructSymbolListRequest()
		{
			FieldInfo[] fields    = new FieldInfo[4];

			fields[0]             = new FieldInfo(8, "Id", FieldType.Integer);
			fields[1]             = new FieldInfo(16, "Type", SymbolListRequestType);
			fields[2]             = new FieldInfo(20, "Filter", FieldType.Integer);
			fields[2].Repeatable  = true;
			fields[2].ProtocolMajorVersion = 4;
			fields[2].ProtocolMinorVersion = 32;
			fields[3]             = new FieldInfo(28, "BatchDownload", FieldType.Boolean);
			fields[3].ProtocolMajorVersion = 4;
			fields[3].ProtocolMinorVersion = 36;

			SymbolListRequest = new MessageInfo(8, "SymbolListRequest", 29, fields, Request);
		}

		private static void ConstructMarginCalcMode()
		{
			MarginCalcMode = EnumInfo.Create(typeof(MarginCalcMode));
		}

		private static void ConstructProfitCalcMode()
		{
			ProfitCalcMode = EnumInfo.Create(typeof(ProfitCalcMode));
		}

		private static void ConstructCommissionType()
		{
			CommissionType = EnumInfo.Create(typeof(CommissionType));
		}

		private static void ConstructCommissionChargeType()
		{
			CommissionChargeType = EnumInfo.Create(typeof(CommissionChargeType));
		}

		private static void ConstructCommissionChargeMethod()
		{
			CommissionChargeMethod = EnumInfo.Create(typeof(CommissionChargeMethod));
		}

		private static void ConstructSwapType()
		{
			SwapType = EnumInfo.Create(typeof(SwapType));
		}

		private static void ConstructMarketDataCompressionType()
		{
			MarketDataCompressionType = EnumInfo.Create(typeof(MarketDataCompressionType));
		}

		private static void ConstructSlippageType()
		{
			SlippageType = EnumInfo.Create(typeof(SlippageType));
		}

		/// <summary>
		/// Group embedded inline in Symbol. FrequencyFilterMs is a Double at 8, TotalDepthLimit a
		/// UInt32 at 16 and the Compression enum sits at 20, for a size of 24. Because Compression
		/// reads MarketDataCompressionType, that enum must be built first.
		/// </summary>
		private static void ConstructSubscriptionInfo()
		{
			FieldInfo[] fields    = new FieldInfo[4];

			fields[0]             = new FieldInfo(0, "Name", FieldType.Integer);
			fields[1]             = new FieldInfo(8, "FrequencyFilterMs", FieldType.Double);
			fields[2]             = new FieldInfo(16, "TotalDepthLimit", FieldType.UInt32);
			fields[3]             = new FieldInfo(20, "Compression", MarketDataCompressionType);

			SubscriptionInfo = new GroupInfo("SubscriptionInfo", 24, fields);
		}

		private static void ConstructTradingMode()
		{
			TradingMode = EnumInfo.Create(typeof(TradingMode));
		}

		/// <summary>
		/// The largest group, with 50 fields packed with no alignment. After the 1-byte
		/// TradeEnabled at 68, the UInt32 SortOrder sits at 69 and the Int32 Color at 73. The size
		/// 308 is the TradingMode enum at 304 plus 4. SymbolDownloadReport embeds this group whole
		/// at offset 16, so any size change here also changes that message's size of 324.
		/// </summary>
		private static void ConstructSymbol()
		{
			FieldInfo[] fields    = new FieldInfo[50];

			fields[0]             = new FieldInfo(0, "Id", Core.FieldType.Integer);
			fields[1]             = new FieldInfo(8, "Description", Core.FieldType.String);
			fields[1].Optional    = true;
			fields[2]             = new FieldInfo(16, "Precision", Core.FieldType.UInt32);
			fields[3]             = new FieldInfo(20, "ContractMultiplier", Core.FieldType.Double);
			fields[4]             = new FieldInfo(28, "DefaultSlippage", Core.FieldType.Double);
			fields[5]             = new FieldInfo(36, "MinTradeVol", Core.FieldType.Double);
			fields[6]             = new FieldInfo(44, "MaxTradeVol", Core.FieldType.Double);
			fields[7]             = new FieldInfo(52, "TradeVolStep", Core.FieldType.Double);
			fields[8]             = new FieldInfo(60, "RoundLot", Core.FieldType.Double);
			fields[9]             = new FieldInfo(68, "TradeEnabled", Core.FieldType.Boolean);
			fields[10]            = new FieldInfo(69, "SortOrder", Core.FieldType.UInt32);
			fields[11]            = new FieldInfo(73, "Color", Core.FieldType.Int32);
			fields[12]            = new FieldInfo(77, "SecurityId", Core.FieldType.Integer);
			fields[13]            = new FieldInfo(85, "SecurityDescription", Core.FieldType.String);
			fields[13].Optional   = true;
			fields[14]            = new FieldInfo(93, "SecuritySortOrder", Core.FieldType.UInt32);
			fields[15]            = new FieldInfo(97, "StatusGroupId", Core.FieldType.Integer);
			fields[16]            = new FieldInfo(105, "MarginCurrencyId", Core.FieldType.Integer);
			fields[17]            = new FieldInfo(113, "MarginCurrencyPrecision", Core.FieldType.UInt32);
			fields[18]            = new FieldInfo(117, "MarginCurrencySortOrder", Core.FieldType.UInt32);
			// MarginCalcMode, ProfitCalcMode and the three commission enums read their EnumInfo
			// from static fields, so their Construct methods must run earlier in the static
			// constructor.
			fields[19]            = new FieldInfo(121, "MarginCalcMode", MarginCalcMode);
			fields[20]            = new FieldInfo(125, "ProfitCurrencyId", Core.FieldType.Integer);
			fields[21]            = new FieldInfo(133, "ProfitCurrencyPrecision", Core.FieldType.UInt32);
			fields[22]            = new FieldInfo(137, "ProfitCurrencySortOrder", Core.FieldType.UInt32);
			fields[23]            = new FieldInfo(141, "ProfitCalcMode", ProfitCalcMode);
			fields[24]            = new FieldInfo(145, "MarginHedge", Core.FieldType.Double);
			fields[25]            = new FieldInfo(153, "MarginFactor", Core.FieldType.Double);
			fields[26]            = new FieldInfo(161, "StopOrderMarginReduction", Core.FieldType.Double);
			fields[27]            = new FieldInfo(169, "HiddenLimitOrderMarginReduction", Core.FieldType.Double);
			fields[28]            = new FieldInfo(177, "CommissionType", CommissionType);
			fields[29]            = new FieldInfo(181, "CommissionChargeType", CommissionChargeType);
			fields[30]            = new FieldInfo(185, "CommissionChargeMethod", CommissionChargeMethod);
			fields[31]            = new FieldInfo(189, "Commission", Core.FieldType.Double);
			fields[32]            = new FieldInfo(197, "LimitsCommission", Core.FieldType.Double);
			fields[33]            = new FieldInfo(205, "MinCommissionCurrencyId", Core.FieldType.Integer);
			fields[34]            = new FieldInfo(213, "MinCommission", Core.FieldType.Double);
			fields[35]            = new FieldInfo(221, "SwapType", SwapType);
			fields[36]            = new FieldInfo(225, "SwapSizeLong", Core.FieldType.Double);
			fields[37]            = new FieldInfo(233, "SwapSizeShort", Core.FieldType.Double);
			fields[38]            = new FieldInfo(241, "TripleSwapDay", Core.FieldType.UInt32);
			fields[39]            = new FieldInfo(245, "CloseOnly", Core.FieldType.Boolean);
			// From CloseOnly on, each field carries a version tag, rising from 4.3 to 4.30 in
			// offset order.
			fields[39].ProtocolMajorVersion = 4;
			fields[39].ProtocolMinorVersion = 3;
			// Subscription is a SubscriptionInfo group placed inline, not Repeatable, so it takes
			// the group's full 24 bytes: 246 + 24 = 270, where LongOnly begins. Changing
			// SubscriptionInfo's size would shift every later offset in Symbol.
			fields[40]            = new FieldInfo(246, "Subscription", SubscriptionInfo);
			fields[40].ProtocolMajorVersion = 4;
			fields[40].ProtocolMinorVersion = 6;
			fields[41]            = new FieldInfo(270, "LongOnly", Core.FieldType.Boolean);
			fields[41].ProtocolMajorVersion = 4;
			fields[41].ProtocolMinorVersion = 7;
			fields[42]            = new FieldInfo(271, "ISIN", Core.FieldType.Integer);
			fields[42].Optional   = true;
			fields[42].ProtocolMajorVersion = 4;
			fields[42].ProtocolMinorVersion = 8;
			fields[43]            = new FieldInfo(279, "SwapEnabled", Core.FieldType.Boolean);
			fields[43].ProtocolMajorVersion = 4;
			fields[43].ProtocolMinorVersion = 9;
			fields[44]            = new FieldInfo(280, "SlippageType", SlippageType);
			fields[44].ProtocolMajorVersion = 4;
			fields[44].ProtocolMinorVersion = 13;
			fields[45]            = new FieldInfo(284, "ExtendedName", Core.FieldType.String);
			fields[45].Optional   = true;
			fields[45].ProtocolMajorVersion = 4;
			fields[45].ProtocolMinorVersion = 14;
			// VWAPMinDegree and VWAPMaxDegree are UInt16 values of 2 bytes each, so 292 + 2 + 2
			// brings Rebate to 296.
			fields[46]            = new FieldInfo(292, "VWAPMinDegree", Core.FieldType.UInt16);
			fields[46].ProtocolMajorVersion = 4;
			fields[46].ProtocolMinorVersion = 18;
			fields[47]            = new FieldInfo(294, "VWAPMaxDegree", Core.FieldType.UInt16);
			fields[47].ProtocolMajorVersion = 4;
			fields[47].ProtocolMinorVersion = 18;
			fields[48]            = new FieldInfo(296, "Rebate", Core.FieldType.Double);
			fields[48].Optional   = true;
			fields[48].ProtocolMajorVersion = 4;
			fields[48].ProtocolMinorVersion = 19;
			fields[49]            = new FieldInfo(304, "TradingMode", TradingMode);
			fields[49].ProtocolMajorVersion = 4;
			fields[49].ProtocolMinorVersion = 30;

			Symbol           = new GroupInfo("Symbol", 308, fields);
		}

		private static void ConstructSymbolListReport()
		{
			FieldInfo[] fields    = new FieldInfo[2];

			// Symbols is Repeatable, so Symbol's 308 bytes do not count toward this message's
			// size, which ends at 16 + 8 = 24.
			fields[0]             = new FieldInfo(8, "RequestId", FieldType.Integer);
			fields[1]             = new FieldInfo(16, "Symbols", Symbol);
			fields[1].Repeatable  = true;

			SymbolListReport = new MessageInfo(9, "SymbolListReport", 24, fields, Response);
		}

		/// <summary>
		/// A request holding only the inherited Id, with the same 16-byte size as Request itself.
		/// </summary>
		private static void ConstructTradingSessionStatusRequest()
		{
			FieldInfo[] fields    = new FieldInfo[1];

			fields[0]             = new FieldInfo(8, "Id", FieldType.Integer);

			TradingSessionStatusRequest = new MessageInfo(10, "TradingSessionStatusRequest", 16, fields, Request);
		}

		private static void ConstructTradingSessionStatus()
		{
			TradingSessionStatus = EnumInfo.Create(typeof(TradingSessionStatus));
		}

		/// <summary>
		/// Builds a SetInfo by hand, not from a type as the enums are: three named members numbered
		/// 0, 1 and 2, with MinSize 4. Each field that uses this set gets exactly 4 bytes before
		/// the next offset or the group's end. Those fields are in TradingSessionStatusGroup,
		/// TradingSessionStatusInfo and OffTimePeriodEntry, and the 4 bytes match MinSize.
		/// </summary>
		private static void ConstructOffTimeDisabledFeatures()
		{
			SetMemberInfo QuoteHistory=new SetMemberInfo();
			QuoteHistory.Name="QuoteHistory";
			QuoteHistory.Value=0;
			SetMemberInfo Trade=new SetMemberInfo();
			Trade.Name="Trade";
			Trade.Value=1;
			SetMemberInfo Feed=new SetMemberInfo();
			Feed.Name="Feed";
			Feed.Value=2;
			// The set object is created after its members, and Members gets a fixed array of all
			// three in value order.
			OffTimeDisabledFeatures=new SetInfo();
			OffTimeDisabledFeatures.Name="OffTimeDisabledFeatures";
			OffTimeDisabledFeatures.MinSize=4;
			OffTimeDisabledFeatures.Members=new SetMemberInfo[3] {QuoteHistory,Trade,Feed};
		}

		/// <summary>
		/// Id (8 bytes), the Status enum (4) and four 8-byte DateTime fields run from 0 to 44.
		/// DisabledFeatures (4.10) then fills 44 to 48.
		/// </summary>
		private static void ConstructTradingSessionStatusGroup()
		{
			FieldInfo[] fields    = new FieldInfo[7];

			fields[0]             = new FieldInfo(0, "Id", Core.FieldType.Integer);
			fields[1]             = new FieldInfo(8, "Status", TradingSessionStatus);
			fields[2]             = new FieldInfo(12, "StartTime", Core.FieldType.DateTime);
			fields[3]             = new FieldInfo(20, "EndTime", Core.FieldType.DateTime);
			fields[4]             = new FieldInfo(28, "OpenTime", Core.FieldType.DateTime);
			fields[5]             = new FieldInfo(36, "CloseTime", Core.FieldType.DateTime);
			fields[6]             = new FieldInfo(44, "DisabledFeatures", OffTimeDisabledFeatures);
			fields[6].ProtocolMajorVersion = 4;
			fields[6].ProtocolMinorVersion = 10;

			TradingSessionStatusGroup = new GroupInfo("TradingSessionStatusGroup", 48, fields);
		}

		/// <summary>
		/// Has the same first six fields as TradingSessionStatusGroup, except that the first is
		/// named SessionId. PlatformTimezoneOffset is a UInt32 at 44. Groups is a Repeatable list
		/// of TradingSessionStatusGroup from 48 to 56, and DisabledFeatures ends at 60. It reads
		/// TradingSessionStatusGroup, so it is built after that group.
		/// </summary>
		private static void ConstructTradingSessionStatusInfo()
		{
			FieldInfo[] fields    = new FieldInfo[9];

			fields[0]             = new FieldInfo(0, "SessionId", Core.FieldType.Integer);
			fields[1]             = new FieldInfo(8, "Status", TradingSessionStatus);
			fields[2]             = new FieldInfo(12, "StartTime", Core.FieldType.DateTime);
			fields[3]             = new FieldInfo(20, "EndTime", Core.FieldType.DateTime);
			fields[4]             = new FieldInfo(28, "OpenTime", Core.FieldType.DateTime);
			fields[5]             = new FieldInfo(36, "CloseTime", Core.FieldType.DateTime);
			fields[6]             = new FieldInfo(44, "PlatformTimezoneOffset", Core.FieldType.UInt32);
			fields[7]             = new FieldInfo(48, "Groups", TradingSessionStatusGroup);
			fields[7].Repeatable  = true;
			fields[8]             = new FieldInfo(56,"DisabledFeatures",OffTimeDisabledFeatures);
			fields[8].ProtocolMajorVersion=4;
			fields[8].ProtocolMinorVersion=10;

			TradingSessionStatusInfo = new GroupInfo("TradingSessionStatusInfo", 60, fields);
		}

		/// <summary>
		/// StatusInfo is embedded inline, not Repeatable, so its full 60 bytes count: 16 + 60 = 76.
		/// </summary>
		private static void ConstructTradingSessionStatusReport()
		{
			FieldInfo[] fields    = new FieldInfo[2];

			fields[0]             = new FieldInfo(8, "RequestId", Core.FieldType.Integer);
			fields[1]             = new FieldInfo(16, "StatusInfo", TradingSessionStatusInfo);

			TradingSessionStatusReport = new MessageInfo(11, "TradingSessionStatusReport", 76, fields, Response);
		}

		/// <summary>
		/// Has no parent and no RequestId, so StatusInfo starts at 8 and the size is 8 + 60 = 68.
		/// That literal is not computed, so it has to follow any size change in
		/// TradingSessionStatusInfo by hand.
		/// </summary>
		private static void ConstructTradingSessionStatusUpdate()
		{
			FieldInfo[] fields    = new FieldInfo[1];

			fields[0]             = new FieldInfo(8, "StatusInfo", TradingSessionStatusInfo);

			TradingSessionStatusUpdate = new MessageInfo(12, "TradingSessionStatusUpdate", 68, fields, null);
		}

		private static void ConstructMarketDataEntryType()
		{
			MarketDataEntryType = EnumInfo.Create(typeof(MarketDataEntryType));
		}

		private static void ConstructTickType()
		{
			TickType = EnumInfo.Create(typeof(TickType));
		}

		/// <summary>
		/// The Type enum sits at 0 (4 bytes), then Price and Size as 8-byte Doubles: 4 + 8 + 8 =
		/// 20. This group is used only as the Repeatable Entries list of MarketDataSnapshot.
		/// </summary>
		private static void ConstructMarketDataEntry()
		{
			FieldInfo[] fields    = new FieldInfo[3];

			fields[0]             = new FieldInfo(0, "Type", MarketDataEntryType);
			fields[1]             = new FieldInfo(4, "Price", FieldType.Double);
			fields[2]             = new FieldInfo(12, "Size", FieldType.Double);

			MarketDataEntry  = new GroupInfo("MarketDataEntry", 20, fields);
		}

		/// <summary>
		/// BidCount and AskCount are UInt16 values at 24 and 26. Entries is a Repeatable list of
		/// MarketDataEntry from 28 to 36. The 1-byte IndicativeTick (4.2) sits at 36 and the
		/// TickType enum (4.11) at 37, giving a size of 41.
		/// </summary>
		private static void ConstructMarketDataSnapshot()
		{
			FieldInfo[] fields    = new FieldInfo[8];

			fields[0]             = new FieldInfo(0, "Id", FieldType.Integer);
			fields[1]             = new FieldInfo(8, "SymbolId", FieldType.Integer);
			fields[2]             = new FieldInfo(16, "OrigTime", FieldType.DateTime);
			fields[3]             = new FieldInfo(24, "BidCount", FieldType.UInt16);
			fields[4]             = new FieldInfo(26, "AskCount", FieldType.UInt16);
			fields[5]             = new FieldInfo(28, "Entries", MarketDataEntry);
			fields[5].Repeatable  = true;
			fields[6]             = new FieldInfo(36, "IndicativeTick", FieldType.Boolean);
			fields[6].ProtocolMajorVersion = 4;
			fields[6].ProtocolMinorVersion = 2;
			fields[7]             = new FieldInfo(37, "TickType", TickType);
			fields[7].ProtocolMajorVersion = 4;
			fields[7].ProtocolMinorVersion = 11;

			MarketDataSnapshot = new GroupInfo("MarketDataSnapshot", 41, fields);
		}

		/// <summary>
		/// Snapshots is Repeatable, so the descriptor size stays 24 and does not depend on
		/// MarketDataSnapshot's 41 bytes.
		/// </summary>
		private static void ConstructMarketDataReport()
		{
			FieldInfo[] fields    = new FieldInfo[2];

			fields[0]             = new FieldInfo(8, "RequestId", FieldType.Integer);
			fields[1]             = new FieldInfo(16, "Snapshots", MarketDataSnapshot);
			fields[1].Repeatable  = true;

			MarketDataReport = new MessageInfo(13, "MarketDataReport", 24, fields, Response);
		}

		/// <summary>
		/// Embeds one MarketDataSnapshot inline, with no parent: 8 + 41 = 49. That literal is not
		/// computed, so it has to follow any size change in MarketDataSnapshot by hand.
		/// </summary>
		private static void ConstructMarketDataUpdate()
		{
			FieldInfo[] fields    = new FieldInfo[1];

			fields[0]             = new FieldInfo(8, "Snapshot", MarketDataSnapshot);

			MarketDataUpdate = new MessageInfo(14, "MarketDataUpdate", 49, fields, null);
		}

		private static void ConstructNotificationType()
		{
			NotificationType = EnumInfo.Create(typeof(NotificationType));
		}

		private static void ConstructNotificationSeverity()
		{
			NotificationSeverity = EnumInfo.Create(typeof(NotificationSeverity));
		}

		/// <summary>
		/// Has no parent: Id is an Integer at 8, but this message is not built on Request. Type and
		/// Severity are enums at 16 and 20, so Text at 24 ends at 32.
		/// </summary>
		private static void ConstructNotification()
		{
			FieldInfo[] fields    = new FieldInfo[4];

			fields[0]             = new FieldInfo(8, "Id", FieldType.Integer);
			fields[1]             = new FieldInfo(16, "Type", NotificationType);
			fields[2]             = new FieldInfo(20, "Severity", NotificationSeverity);
			// Text is an optional String, like the Text fields in the other messages.
			fields[3]             = new FieldInfo(24, "Text", FieldType.String);
			fields[3].Optional    = true;

			Notification     = new MessageInfo(15, "Notification", 32, fields, null);
		}

		/// <summary>
		/// Id sits at 0 and MarketDepth, a signed 2-byte Int16, at 8, for a size of 10.
		/// MarketDataSubscribeRequest and MarketDataRequest share this group.
		/// </summary>
		private static void ConstructMarketDataSymbolEntry()
		{
			FieldInfo[] fields    = new FieldInfo[2];

			fields[0]             = new FieldInfo(0, "Id", FieldType.Integer);
			fields[1]             = new FieldInfo(8, "MarketDepth", FieldType.Int16);

			MarketDataSymbolEntry = new GroupInfo("MarketDataSymbolEntry", 10, fields);
		}

		/// <summary>
		/// SymbolEntries is a Repeatable list from 16 to 24. FrequencyPriority is an optional
		/// UInt32 at 24, so the size is 28.
		/// </summary>
		private static void ConstructMarketDataSubscribeRequest()
		{
			FieldInfo[] fields    = new FieldInfo[3];

			fields[0]             = new FieldInfo(8, "Id", FieldType.Integer);
			fields[1]             = new FieldInfo(16, "SymbolEntries", MarketDataSymbolEntry);
			fields[1].Repeatable  = true;
			fields[2]             = new FieldInfo(24, "FrequencyPriority", FieldType.UInt32);
			fields[2].Optional    = true;

			MarketDataSubscribeRequest = new MessageInfo(16, "MarketDataSubscribeRequest", 28, fields, Request);
		}

		private static void ConstructSubscriptionErrorCodes()
		{
			SubscriptionErrorCodes = EnumInfo.Create(typeof(SubscriptionErrorCodes));
		}

		/// <summary>
		/// The ErrorCode enum sits at 0 (4 bytes) and the Repeatable Integer list InvalidItems runs
		/// from 4 to 12. MarketDataSubscribeReport and BarSubscribeReport share this group, and
		/// both tag their Errors field 4.23.
		/// </summary>
		private static void ConstructSubscriptionErrorGroup()
		{
			FieldInfo[] fields    = new FieldInfo[2];

			fields[0]             = new FieldInfo(0, "ErrorCode", SubscriptionErrorCodes);
			fields[1]             = new FieldInfo(4, "InvalidItems", FieldType.Integer);
			fields[1].Repeatable  = true;

			SubscriptionErrorGroup = new GroupInfo("SubscriptionErrorGroup", 12, fields);
		}

		/// <summary>
		/// Two Repeatable lists sit side by side, Snapshots at 16 and Errors at 24, each 8 bytes,
		/// for a size of 32. BarSubscribeReport uses the same layout with BarSymbolEntry items.
		/// </summary>
		private static void ConstructMarketDataSubscribeReport()
		{
			FieldInfo[] fields    = new FieldInfo[3];

			fields[0]             = new FieldInfo(8, "RequestId", FieldType.Integer);
			fields[1]             = new FieldInfo(16, "Snapshots", MarketDataSnapshot);
			fields[1].Repeatable  = true;
			fields[2]             = new FieldInfo(24, "Errors", SubscriptionErrorGroup);
			fields[2].Repeatable  = true;
			fields[2].ProtocolMajorVersion = 4;
			fields[2].ProtocolMinorVersion = 23;

			MarketDataSubscribeReport = new MessageInfo(17, "MarketDataSubscribeReport", 32, fields, Response);
		}

		/// <summary>
		/// SymbolIds is a Repeatable list of plain Integer values, not groups.
		/// BarUnsubscribeRequest has the same layout.
		/// </summary>
		private static void ConstructMarketDataUnsubscribeRequest()
		{
			FieldInfo[] fields    = new FieldInfo[2];

			fields[0]             = new FieldInfo(8, "Id", FieldType.Integer);
			fields[1]             = new FieldInfo(16, "SymbolIds", FieldType.Integer);
			fields[1].Repeatable  = true;

			MarketDataUnsubscribeRequest = new MessageInfo(18, "MarketDataUnsubscribeRequest", 24, fields, Request);
		}

		private static void ConstructMarketDataUnsubscribeReport()
		{
			FieldInfo[] fields    = new FieldInfo[1];

			fields[0]             = new FieldInfo(8, "RequestId", FieldType.Integer);

			MarketDataUnsubscribeReport = new MessageInfo(19, "MarketDataUnsubscribeReport", 16, fields, Response);
		}

		/// <summary>
		/// Same as MarketDataSubscribeRequest without FrequencyPriority, so it ends at 24.
		/// </summary>
		private static void ConstructMarketDataRequest()
		{
			FieldInfo[] fields    = new FieldInfo[2];

			fields[0]             = new FieldInfo(8, "Id", FieldType.Integer);
			fields[1]             = new FieldInfo(16, "SymbolEntries", MarketDataSymbolEntry);
			fields[1].Repeatable  = true;

			MarketDataRequest = new MessageInfo(20, "MarketDataRequest", 24, fields, Request);
		}

		/// <summary>
		/// Has zero fields and size 8, the message prefix alone; id 21, with no parent.
		/// </summary>
		private static void ConstructLoginReport()
		{
			FieldInfo[] fields    = new FieldInfo[0];

			LoginReport      = new MessageInfo(21, "LoginReport", 8, fields, null);
		}

		/// <summary>
		/// The CompressionType enum sits at 0, then Block, a Repeatable Octet list from 4 to 12.
		/// MarketDataUpdateCompressedBlock embeds this group inline at 8, giving 8 + 12 = 20.
		/// </summary>
		private static void ConstructMarketDataSnapshotCompressedBlock()
		{
			FieldInfo[] fields    = new FieldInfo[2];

			fields[0]             = new FieldInfo(0, "CompressionType", MarketDataCompressionType);
			fields[1]             = new FieldInfo(4, "Block", FieldType.Octet);
			fields[1].Repeatable  = true;

			MarketDataSnapshotCompressedBlock = new GroupInfo("MarketDataSnapshotCompressedBlock", 12, fields);
		}

		private static void ConstructMarketDataUpdateCompressedBlock()
		{
			FieldInfo[] fields    = new FieldInfo[1];

			fields[0]             = new FieldInfo(8, "SnapshotBlock", MarketDataSnapshotCompressedBlock);

			MarketDataUpdateCompressedBlock = new MessageInfo(22, "MarketDataUpdateCompressedBlock", 20, fields, null);
		}

		private static void ConstructCurrencyTypeListRequestType()
		{
			CurrencyTypeListRequestType = EnumInfo.Create(typeof(CurrencyTypeListRequestType));
		}

		/// <summary>
		/// Unlike the currency and symbol list requests, it has no Filter list. Id at 8 and the
		/// 4-byte Type enum at 16 end at 20.
		/// </summary>
		private static void ConstructCurrencyTypeListRequest()
		{
			FieldInfo[] fields    = new FieldInfo[2];

			fields[0]             = new FieldInfo(8, "Id", Core.FieldType.Integer);
			fields[1]             = new FieldInfo(16, "Type", CurrencyTypeListRequestType);

			CurrencyTypeListRequest = new MessageInfo(23, "CurrencyTypeListRequest", 20, fields, Request);
		}

		/// <summary>
		/// Holds Id and an optional Description, 8 bytes each. Security below has the same
		/// two-field, 16-byte layout.
		/// </summary>
		private static void ConstructCurrencyTypeInfo()
		{
			FieldInfo[] fields    = new FieldInfo[2];

			fields[0]             = new FieldInfo(0, "Id", Core.FieldType.Integer);
			fields[1]             = new FieldInfo(8, "Description", Core.FieldType.String);
			fields[1].Optional    = true;

			CurrencyTypeInfo = new GroupInfo("CurrencyTypeInfo", 16, fields);
		}

		private static void ConstructCurrencyTypeListReport()
		{
			FieldInfo[] fields    = new FieldInfo[2];

			fields[0]             = new FieldInfo(8, "RequestId", Core.FieldType.Integer);
			fields[1]             = new FieldInfo(16, "CurrencyTypes", CurrencyTypeInfo);
			fields[1].Repeatable  = true;

			CurrencyTypeListReport = new MessageInfo(24, "CurrencyTypeListReport", 24, fields, Response);
		}

		/// <summary>
		/// PriceType reuses the MarketDataEntryType enum, so that enum must be built first.
		/// Periodicity is an Integer at 4, for a size of 12.
		/// </summary>
		private static void ConstructBarParameters()
		{
			FieldInfo[] fields    = new FieldInfo[2];

			fields[0]             = new FieldInfo(0, "PriceType", MarketDataEntryType);
			fields[1]             = new FieldInfo(4, "Periodicity", Core.FieldType.Integer);

			BarParameters = new GroupInfo("BarParameters", 12, fields);
		}

		/// <summary>
		/// Params embeds BarParameters inline at 0 and takes its full 12 bytes, so Open starts at
		/// 12. Open, High, Low, Time and Volume are all Optional 8-byte values: 12 + 5 × 8 = 52.
		/// Volume alone carries version 4.27.
		/// </summary>
		private static void ConstructBarEntry()
		{
			FieldInfo[] fields    = new FieldInfo[6];

			fields[0]             = new FieldInfo(0, "Params", BarParameters);
			fields[1]             = new FieldInfo(12, "Open", Core.FieldType.Double);
			fields[1].Optional    = true;
			fields[2]             = new FieldInfo(20, "High", Core.FieldType.Double);
			fields[2].Optional    = true;
			fields[3]             = new FieldInfo(28, "Low", Core.FieldType.Double);
			fields[3].Optional    = true;
			fields[4]             = new FieldInfo(36, "Time", Core.FieldType.DateTime);
			fields[4].Optional    = true;
			fields[5]             = new FieldInfo(44, "Volume", Core.FieldType.Double);
			fields[5].Optional    = true;
			fields[5].ProtocolMajorVersion = 4;
			fields[5].ProtocolMinorVersion = 27;

			BarEntry = new GroupInfo("BarEntry", 52, fields);
		}

		/// <summary>
		/// SymbolId, two optional Doubles and a Repeatable list of BarEntry updates fill 0 to 32.
		/// The two volume deltas (4.27) run to 48, and the 1-byte IsClosedBarUpdate (4.28) ends at
		/// 49.
		/// </summary>
		private static void ConstructBarSymbolEntry()
		{
			FieldInfo[] fields    = new FieldInfo[7];

			fields[0]             = new FieldInfo(0, "SymbolId", Core.FieldType.Integer);
			fields[1]             = new FieldInfo(8, "AskClose", Core.FieldType.Double);
			fields[1].Optional    = true;
			fields[2]             = new FieldInfo(16, "BidClose", Core.FieldType.Double);
			fields[2].Optional    = true;
			fields[3]             = new FieldInfo(24, "Updates", BarEntry);
			fields[3].Repeatable  = true;
			fields[4]             = new FieldInfo(32, "AskVolumeDelta", Core.FieldType.Double);
			fields[4].Optional    = true;
			fields[4].ProtocolMajorVersion = 4;
			fields[4].ProtocolMinorVersion = 27;
			fields[5]             = new FieldInfo(40, "BidVolumeDelta", Core.FieldType.Double);
			fields[5].Optional    = true;
			fields[5].ProtocolMajorVersion = 4;
			fields[5].ProtocolMinorVersion = 27;
			fields[6]             = new FieldInfo(48, "IsClosedBarUpdate", FieldType.Boolean);
			fields[6].ProtocolMajorVersion = 4;
			fields[6].ProtocolMinorVersion = 28;

			BarSymbolEntry = new GroupInfo("BarSymbolEntry", 49, fields);
		}

		private static void ConstructBarSubscriptionMode()
		{
			BarSubscriptionMode = EnumInfo.Create(typeof(BarSubscriptionMode));
		}

		/// <summary>
		/// ParamSet is a Repeatable list of BarParameters, so that group takes 8 bytes here instead
		/// of the 12 it takes inline in BarEntry. The Mode enum (4.35) at 16 makes the size 20.
		/// </summary>
		private static void ConstructBarSubscriptionSymbolEntry()
		{
			FieldInfo[] fields    = new FieldInfo[3];

			fields[0]             = new FieldInfo(0, "SymbolId", Core.FieldType.Integer);
			fields[1]             = new FieldInfo(8, "ParamSet", BarParameters);
			fields[1].Repeatable  = true;
			fields[2]             = new FieldInfo(16, "Mode", BarSubscriptionMode);
			fields[2].ProtocolMajorVersion = 4;
			fields[2].ProtocolMinorVersion = 35;

			BarSubscriptionSymbolEntry = new GroupInfo("BarSubscriptionSymbolEntry", 20, fields);
		}

		/// <summary>
		/// Entries lists BarSubscriptionSymbolEntry groups. The message is 24 bytes, like the other
		/// Id-plus-one-list requests.
		/// </summary>
		private static void ConstructBarSubscribeRequest()
		{
			FieldInfo[] fields    = new FieldInfo[2];

			fields[0]             = new FieldInfo(8, "Id", FieldType.Integer);
			fields[1]             = new FieldInfo(16, "Entries", BarSubscriptionSymbolEntry);
			fields[1].Repeatable  = true;

			BarSubscribeRequest = new MessageInfo(25, "BarSubscribeRequest", 24, fields, Request);
		}

		private static void ConstructBarUnsubscribeRequest()
		{
			FieldInfo[] fields    = new FieldInfo[2];

			fields[0]             = new FieldInfo(8, "Id", FieldType.Integer);
			fields[1]             = new FieldInfo(16, "SymbolIds", FieldType.Integer);
			fields[1].Repeatable  = true;

			BarUnsubscribeRequest = new MessageInfo(26, "BarUnsubscribeRequest", 24, fields, Request);
		}

		/// <summary>
		/// The repeated Snapshot field holds BarSymbolEntry groups, and Errors (4.23) follows at 24
		/// for a size of 32.
		/// </summary>
		private static void ConstructBarSubscribeReport()
		{
			FieldInfo[] fields    = new FieldInfo[3];

			fields[0]             = new FieldInfo(8, "RequestId", Core.FieldType.Integer);
			fields[1]             = new FieldInfo(16, "Snapshot", BarSymbolEntry);
			fields[1].Repeatable  = true;
			fields[2]             = new FieldInfo(24, "Errors", SubscriptionErrorGroup);
			fields[2].Repeatable  = true;
			fields[2].ProtocolMajorVersion = 4;
			fields[2].ProtocolMinorVersion = 23;

			BarSubscribeReport = new MessageInfo(27, "BarSubscribeReport", 32, fields, Response);
		}

		/// <summary>
		/// Embeds one BarSymbolEntry inline, with no parent: 8 + 49 = 57. That literal has to
		/// follow any size change in BarSymbolEntry by hand.
		/// </summary>
		private static void ConstructBarUpdate()
		{
			FieldInfo[] fields    = new FieldInfo[1];

			fields[0]             = new FieldInfo(8, "Update", BarSymbolEntry);

			BarUpdate = new MessageInfo(28, "BarUpdate", 57, fields, null);
		}

		private static void ConstructBarUnsubscribeReport()
		{
			FieldInfo[] fields    = new FieldInfo[1];

			fields[0]             = new FieldInfo(8, "RequestId", Core.FieldType.Integer);

			BarUnsubscribeReport = new MessageInfo(29, "BarUnsubscribeReport", 16, fields, Response);
		}

		/// <summary>
		/// StatusGroupIds is a Repeatable Integer list at 16, and To is a DateTime at 24, ending at
		/// 32.
		/// </summary>
		private static void ConstructOffTimePeriodListRequest()
		{
			FieldInfo[] fields    = new FieldInfo[3];

			fields[0]             = new FieldInfo(8, "Id", Core.FieldType.Integer);
			fields[1]             = new FieldInfo(16, "StatusGroupIds", Core.FieldType.Integer);
			fields[1].Repeatable  = true;
			fields[2]             = new FieldInfo(24, "To", FieldType.DateTime);

			OffTimePeriodListRequest = new MessageInfo(30, "OffTimePeriodListRequest", 32, fields, Request);
		}

		/// <summary>
		/// Holds two DateTimes and the 4-byte DisabledFeatures set: 8 + 8 + 4 = 20.
		/// </summary>
		private static void ConstructOffTimePeriodEntry()
		{
			FieldInfo[] fields    = new FieldInfo[3];

			fields[0]             = new FieldInfo(0, "StartTime", FieldType.DateTime);
			fields[1]             = new FieldInfo(8, "EndTime", FieldType.DateTime);
			fields[2]             = new FieldInfo(16, "DisabledFeatures", OffTimeDisabledFeatures);

			OffTimePeriodEntry = new GroupInfo("OffTimePeriodEntry", 20, fields);
		}

		/// <summary>
		/// Pairs one StatusGroupId with a Repeatable list of OffTimePeriodEntry. The report below
		/// lists these groups in turn, so its layout nests one list inside another.
		/// </summary>
		private static void ConstructOffTimePeriodListInfo()
		{
			FieldInfo[] fields    = new FieldInfo[2];

			fields[0]             = new FieldInfo(0, "StatusGroupId", FieldType.Integer);
			fields[1]             = new FieldInfo(8, "Periods", OffTimePeriodEntry);
			fields[1].Repeatable  = true;

			OffTimePeriodListInfo = new GroupInfo("OffTimePeriodListInfo", 16, fields);
		}

		private static void ConstructOffTimePeriodListReport()
		{
			FieldInfo[] fields    = new FieldInfo[2];

			fields[0]             = new FieldInfo(8, "RequestId", Core.FieldType.Integer);
			fields[1]             = new FieldInfo(16, "OffTimePeriodList", OffTimePeriodListInfo);
			fields[1].Repeatable  = true;

			OffTimePeriodListReport = new MessageInfo(31, "OffTimePeriodListReport", 24, fields, Response);
		}

		/// <summary>
		/// The first of three Response-based messages with ids 32 to 34 whose names begin
		/// SymbolDownload. This one adds a UInt32 Count at 16, for a size of 20.
		/// </summary>
		private static void ConstructSymbolDownloadBeginReport()
		{
			FieldInfo[] fields    = new FieldInfo[2];

			fields[0]             = new FieldInfo(8, "RequestId", FieldType.Integer);
			fields[1]             = new FieldInfo(16, "Count", FieldType.UInt32);

			SymbolDownloadBeginReport = new MessageInfo(32, "SymbolDownloadBeginReport", 20, fields, Response);
		}

		/// <summary>
		/// Unlike SymbolListReport, it embeds a single Symbol inline rather than a list: 16 + 308 =
		/// 324.
		/// </summary>
		private static void ConstructSymbolDownloadReport()
		{
			FieldInfo[] fields    = new FieldInfo[2];

			fields[0]             = new FieldInfo(8, "RequestId", FieldType.Integer);
			fields[1]             = new FieldInfo(16, "Item", Symbol);

			SymbolDownloadReport = new MessageInfo(33, "SymbolDownloadReport", 324, fields, Response);
		}

		/// <summary>
		/// Carries only the inherited RequestId, in 16 bytes.
		/// </summary>
		private static void ConstructSymbolDownloadEndReport()
		{
			FieldInfo[] fields    = new FieldInfo[1];

			fields[0]             = new FieldInfo(8, "RequestId", FieldType.Integer);

			SymbolDownloadEndReport = new MessageInfo(34, "SymbolDownloadEndReport", 16, fields, Response);
		}

		private static void ConstructSecurity()
		{
			FieldInfo[] fields    = new FieldInfo[2];

			fields[0]             = new FieldInfo(0, "Id", Core.FieldType.Integer);
			fields[1]             = new FieldInfo(8, "Description", Core.FieldType.String);
			fields[1].Optional    = true;

			Security = new GroupInfo("Security", 16, fields);
		}

		/// <summary>
		/// A request with no fields beyond Id, with no request type or filter.
		/// </summary>
		private static void ConstructSecurityListRequest()
		{
			FieldInfo[] fields    = new FieldInfo[1];

			fields[0]             = new FieldInfo(8, "Id", Core.FieldType.Integer);

			SecurityListRequest = new MessageInfo(35, "SecurityListRequest", 16, fields, Request);
		}

		private static void ConstructSecurityListReport()
		{
			FieldInfo[] fields    = new FieldInfo[2];

			fields[0]             = new FieldInfo(8, "RequestId", Core.FieldType.Integer);
			fields[1]             = new FieldInfo(16, "Securities", Security);
			fields[1].Repeatable  = true;

			SecurityListReport = new MessageInfo(36, "SecurityListReport", 24, fields, Response);
		}

		/// <summary>
		/// A shorter symbol record: seven 8-byte fields from 0 to 56, including the optional ISIN,
		/// which is an Integer as in Symbol. Precision (UInt32) and TradingMode (enum) follow at 4
		/// bytes each, for a size of 64. None of its fields carry a version tag.
		/// </summary>
		private static void ConstructBriefSymbol()
		{
			FieldInfo[] fields    = new FieldInfo[9];

			fields[0]             = new FieldInfo(0, "Id", Core.FieldType.Integer);
			fields[1]             = new FieldInfo(8, "Description", Core.FieldType.String);
			fields[1].Optional    = true;
			fields[2]             = new FieldInfo(16, "ExtendedName", Core.FieldType.String);
			fields[2].Optional    = true;
			fields[3]             = new FieldInfo(24, "ISIN", Core.FieldType.Integer);
			fields[3].Optional    = true;
			fields[4]             = new FieldInfo(32, "SecurityId", Core.FieldType.Integer);
			fields[5]             = new FieldInfo(40, "MarginCurrencyId", Core.FieldType.Integer);
			fields[6]             = new FieldInfo(48, "ProfitCurrencyId", Core.FieldType.Integer);
			fields[7]             = new FieldInfo(56, "Precision", Core.FieldType.UInt32);
			fields[8]             = new FieldInfo(60, "TradingMode", TradingMode);

			BriefSymbol           = new GroupInfo("BriefSymbol", 64, fields);
		}

		/// <summary>
		/// Follows SymbolListRequest's Id, Type and Filter layout and reuses SymbolListRequestType.
		/// It has no BatchDownload field and no version tag on Filter, so it ends at 28.
		/// </summary>
		private static void ConstructBriefSymbolListRequest()
		{
			FieldInfo[] fields    = new FieldInfo[3];

			fields[0]             = new FieldInfo(8, "Id", FieldType.Integer);
			fields[1]             = new FieldInfo(16, "Type", SymbolListRequestType);
			fields[2]             = new FieldInfo(20, "Filter", FieldType.Integer);
			fields[2].Repeatable  = true;

			BriefSymbolListRequest = new MessageInfo(37, "BriefSymbolListRequest", 28, fields, Request);
		}

		/// <summary>
		/// Symbols lists BriefSymbol groups, for a size of 24, the same as SymbolListReport.
		/// </summary>
		private static void ConstructBriefSymbolListReport()
		{
			FieldInfo[] fields    = new FieldInfo[2];

			fields[0]             = new FieldInfo(8, "RequestId", FieldType.Integer);
			fields[1]             = new FieldInfo(16, "Symbols", BriefSymbol);
			fields[1].Repeatable  = true;

			BriefSymbolListReport = new MessageInfo(38, "BriefSymbolListReport", 24, fields, Response);
		}

		/// <summary>
		/// Creates the Protocol, names it and sets version 4.38 from literals, then adds the 39
		/// messages in id order, 0 through 38. Only messages are added; the enums, the set and the
		/// groups are referenced only through the fields of those messages. A new message needs
		/// both a Construct call in the static constructor and an AddMessageInfo call here.
		/// </summary>
		private static void ConstructQuoteFeed()
		{
			QuoteFeed                   = new Protocol();
			QuoteFeed.Name              = "QuoteFeed";
			QuoteFeed.MajorVersion      = 4;
			QuoteFeed.MinorVersion      = 38;

			QuoteFeed.AddMessageInfo(LoginRequest);
			QuoteFeed.AddMessageInfo(LoginReject);
			QuoteFeed.AddMessageInfo(Logout);
			QuoteFeed.AddMessageInfo(Request);
			QuoteFeed.AddMessageInfo(Response);
			QuoteFeed.AddMessageInfo(Reject);
			QuoteFeed.AddMessageInfo(CurrencyListRequest);
			QuoteFeed.AddMessageInfo(CurrencyListReport);
			QuoteFeed.AddMessageInfo(SymbolListRequest);
			QuoteFeed.AddMessageInfo(SymbolListReport);
			QuoteFeed.AddMessageInfo(TradingSessionStatusRequest);
			QuoteFeed.AddMessageInfo(TradingSessionStatusReport);
			QuoteFeed.AddMessageInfo(TradingSessionStatusUpdate);
			QuoteFeed.AddMessageInfo(MarketDataReport);
			QuoteFeed.AddMessageInfo(MarketDataUpdate);
			QuoteFeed.AddMessageInfo(Notification);
			QuoteFeed.AddMessageInfo(MarketDataSubscribeRequest);
			QuoteFeed.AddMessageInfo(MarketDataSubscribeReport);
			QuoteFeed.AddMessageInfo(MarketDataUnsubscribeRequest);
			QuoteFeed.AddMessageInfo(MarketDataUnsubscribeReport);
			QuoteFeed.AddMessageInfo(MarketDataRequest);
			QuoteFeed.AddMessageInfo(LoginReport);
			QuoteFeed.AddMessageInfo(MarketDataUpdateCompressedBlock);
			QuoteFeed.AddMessageInfo(CurrencyTypeListRequest);
			QuoteFeed.AddMessageInfo(CurrencyTypeListReport);
			QuoteFeed.AddMessageInfo(BarSubscribeRequest);
			QuoteFeed.AddMessageInfo(BarUnsubscribeRequest);
			QuoteFeed.AddMessageInfo(BarSubscribeReport);
			QuoteFeed.AddMessageInfo(BarUpdate);
			QuoteFeed.AddMessageInfo(BarUnsubscribeReport);
			QuoteFeed.AddMessageInfo(OffTimePeriodListRequest);
			QuoteFeed.AddMessageInfo(OffTimePeriodListReport);
			QuoteFeed.AddMessageInfo(SymbolDownloadBeginReport);
			QuoteFeed.AddMessageInfo(SymbolDownloadReport);
			QuoteFeed.AddMessageInfo(SymbolDownloadEndReport);
			QuoteFeed.AddMessageInfo(SecurityListRequest);
			QuoteFeed.AddMessageInfo(SecurityListReport);
			QuoteFeed.AddMessageInfo(BriefSymbolListRequest);
			QuoteFeed.AddMessageInfo(BriefSymbolListReport);
		}
	}
}
