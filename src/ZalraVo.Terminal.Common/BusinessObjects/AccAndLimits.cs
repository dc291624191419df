/*
 * Declares the enums shared by alert, algo plugin, backtester and chart settings code, with no
 * logic of its own. Members without an explicit value number from zero in declaration order, so
 * inserting or moving one changes the number of every member after it. The enums marked for
 * compatibility pin each value instead. Many members carry a DescriptionAttribute string that
 * attribute-reading code can pick up, and that string is not always the member name. Several enums
 * reuse member names or Description strings with different numbers, so converting between them
 * must go by name, not by integer cast.
 */
using System;
using System.ComponentModel;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum AccountingType
    {
        Gross,
        Net,
        Cash,
        Otc,
    }

    /// <summary>
    /// Description strings are the member names in lower camel case, for example StopOut carries
    /// stopOut. MarginCall is 0 here but 2 in the alert service's UserNotificationConditions, so
    /// values do not carry over between the two.
    /// </summary>
    public enum AccountStateCondition
    {
        [Description("marginCall")]
        MarginCall,
        [Description("marginCallRevocation")]
        MarginCallRevocation,
        [Description("stopOut")]
        StopOut,
        [Description("marginLevel")]
        MarginLevel,
        [Description("equity")]
        Equity
    }

    /// <summary>
    /// Each action owns one bit, so a set of actions is their bitwise OR: Sound | PushNotification
    /// = 1 | 16 = 17. None is 0, and HasFlag(None) is true for every value, so an empty set must be
    /// tested by comparing with None. MailNotification carries the EmailNotification description,
    /// not its own name.
    /// </summary>
    [Flags]
    public enum AlertActions
    {
        [Description("AlertAction_None")]
        None = 0,
        [Description("AlertAction_Sound")]
        Sound = 0b00_0000_0001,
        [Description("AlertAction_File")]
        File = 0b00_0000_0010,
        [Description("AlertAction_EmailNotification")]
        MailNotification = 0b00_0000_0100,
        [Description("AlertAction_Notification")]
        Notification = 0b00_0000_1000,
        [Description("AlertAction_PushNotification")]
        PushNotification = 0b00_0001_0000,
        [Description("AlertAction_TelegramNotification")]
        TelegramNotification = 0b00_0010_0000,
    }

    /// <summary>
    /// RegistrationData's Description reads PersonalInfo, so a match on the attribute string and a
    /// match on the member name give different results.
    /// </summary>
    public enum AlertAccountChange
    {
        [Description("AlertAccountChange_PersonalInfo")]
        RegistrationData,
        [Description("AlertAccountChange_Status")]
        Status,
        [Description("AlertAccountChange_Leverage")]
        Leverage,
        [Description("AlertAccountChange_NoTradingOperation")]
        NoTradingOperation,
    }

    /// <summary>
    /// Shares its type name with AlertConditions in the alert service namespace, so a file
    /// importing both namespaces gets an ambiguous-reference error unless it qualifies the name.
    /// There are no plain equality members; the EqualsOr members hold 4 to 7, 10 and 11.
    /// </summary>
    public enum AlertConditions
    {
        [Description("AlertCondition_BidLowerThan")]
        BidLowerThan,
        [Description("AlertCondition_BidHigherThan")]
        BidHigherThan,
        [Description("AlertCondition_AskLowerThan")]
        AskLowerThan,
        [Description("AlertCondition_AskHigherThan")]
        AskHigherThan,
        [Description("AlertCondition_BidEqualsOrLowerThan")]
        BidEqualsOrLowerThan,
        [Description("AlertCondition_BidEqualsOrHigherThan")]
        BidEqualsOrHigherThan,
        [Description("AlertCondition_AskEqualsOrLowerThan")]
        AskEqualsOrLowerThan,
        [Description("AlertCondition_AskEqualsOrHigherThan")]
        AskEqualsOrHigherThan,
        [Description("AlertCondition_SpreadLowerThan")]
        SpreadLowerThan,
        [Description("AlertCondition_SpreadHigherThan")]
        SpreadHigherThan,
        [Description("AlertCondition_SpreadEqualsOrLowerThan")]
        SpreadEqualsOrLowerThan,
        [Description("AlertCondition_SpreadEqualsOrHigherThan")]
        SpreadEqualsOrHigherThan,
    }

    /// <summary>
    /// Member names equal the Description strings of AlertConditions above, but the numbers differ:
    /// AlertCondition_AskLowerThan is 3 here while AlertConditions.AskLowerThan is 2, because an
    /// Equals member follows each pair. Map between the two by name.
    /// </summary>
    public enum AlertConditionsToSelect
    {
        AlertCondition_BidLowerThan = 0,
        AlertCondition_BidHigherThan,
        AlertCondition_BidEquals,
        AlertCondition_AskLowerThan,
        AlertCondition_AskHigherThan,
        AlertCondition_AskEquals,
        AlertCondition_SpreadLowerThan,
        AlertCondition_SpreadHigherThan,
        AlertCondition_SpreadEquals,
    }

    /// <summary>
    /// Description holds the comparison operator itself. The order here is &lt;, &lt;=, &gt;,
    /// &gt;=, so BidHigherThan is 2, while in AlertConditions it is 1.
    /// </summary>
    public enum AlertIndicatorConditionsToSelect
    {
        [Description("<")]
        BidLowerThan,
        [Description("<=")]
        BidEqualsOrLowerThan,
        [Description(">")]
        BidHigherThan,
        [Description(">=")]
        BidEqualsOrHigherThan,
    }

    public enum AlertOrderCondition
    {
        [Description("AlertOrderCondition_AnyModification")]
        AnyModification,
        [Description("AlertOrderCondition_OrderActivated")]
        OrderActivated,
        [Description("AlertOrderCondition_OrderPositionModified")]
        OrderPositionModified,
        [Description("AlertOrderCondition_OrderPositionClosed")]
        OrderPositionClosed,
    }

    public enum AlertSymbolsChange
    {
        [Description("AlertSymbolsChange_TradingMode")]
        TradingMode,
        [Description("AlertSymbolsChange_TradingSchedule")]
        TradingSchedule,
        [Description("AlertSymbolsChange_TradingCommission")]
        TradingCommission,
        [Description("AlertSymbolsChange_TradingLimit")]
        TradingLimit,
        [Description("AlertSymbolsChange_Swap")]
        Swap,
    }

    /// <summary>
    /// Each value is the named span in seconds, for example Min3 = 3 × 60 = 180 and Hour1 = 60 × 60
    /// = 3600, so casting to int yields seconds directly. A new member needs an explicit value too;
    /// otherwise it gets the previous value plus one, such as 3601 after Hour1.
    /// </summary>
    public enum AlertTimeouts
    {
        [Description("AlertTimeout_Sec10")]
        Sec10 = 10,
        [Description("AlertTimeout_Sec30")]
        Sec30 = 30,
        [Description("AlertTimeout_Sec60")]
        Sec60 = 60,
        [Description("AlertTimeout_Min3")]
        Min3 = 180,
        [Description("AlertTimeout_Min5")]
        Min5 = 300,
        [Description("AlertTimeout_Min15")]
        Min15 = 900,
        [Description("AlertTimeout_Min30")]
        Min30 = 1800,
        [Description("AlertTimeout_Hour1")]
        Hour1 = 3600
    }

    public enum AlertType
    {
        [Description("AlertType_OrderStatus1")]
        OrderStatus,
        [Description("AlertType_Quotes")]
        Quotes,
        [Description("AlertType_PriceChange")]
        PriceChange,
        [Description("AlertType_TimeCondition")]
        TimeCondition,
        [Description("AlertType_AccountState")]
        AccountState,
        [Description("AlertType_EconomicCalendarEvent")]
        EconomicCalendarEvent,
        [Description("AlertType_EconomicCalendarCondition")]
        EconomicCalendarCondition,
        [Description("AlertType_SymbolsChange")]
        SymbolsChange,
        [Description("AlertType_AccountChange")]
        AccountChange,
        [Description("AlertType_ChartIndicatorChange")]
        ChartIndicatorChange,
    }

    public enum AlgoAlertSource
    {
        AlgoServer,
        AlgoIndicatorPlugin,
        AlgoIndicatorHost,
    }

    /// <summary>
    /// Shares its four Description strings with AlgoServerStates below, but in another order.
    /// Connecting is 1 here and 2 there, and 1 there is Disconnecting, so a cast between the two
    /// shows the wrong state.
    /// </summary>
    public enum AlgoConnectionState
    {
        [Description("disconnectedStatus")]
        Offline,
        [Description("connectingStatus")]
        Connecting,
        [Description("connectedStatus")]
        Online,
        [Description("disconnectingStatus")]
        Disconnecting,
    }

    /// <summary>
    /// Members up to RejectedByServer take 0 to 12. TwoFactorNotSupported restarts numbering at
    /// 101, so the members after it run from AccessForbidden = 102 to NoAccessToTradeServer = 109.
    /// Inserting a member before RejectedByServer shifts only that block, while inserting one after
    /// 101 shifts every later value. An unset field holds 0, NoConnectionError.
    /// </summary>
    public enum AlgoErrorCode
    {
        [Description("ConnectionStateReason_None")]
        NoConnectionError,
        [Description("ConnectionStateReason_Unknown")]
        UnknownConnectionError,
        [Description("ConnectionStateReason_NetworkError")]
        NetworkError,
        [Description("ConnectionStateReason_LoginTimeout")]
        Timeout,
        [Description("ConnectionStateReason_BlockedAccount")]
        BlockedAccount,
        [Description("ConnectionStateReason_ClientInitiated")]
        ClientInitiated,
        [Description("ConnectionStateReason_InvalidCredentials")]
        InvalidCredentials,
        [Description("ConnectionStateReason_SlowConnection")]
        SlowConnection,
        [Description("ConnectionStateReason_ServerError")]
        ServerError,
        [Description("ConnectionStateReason_LoginDeleted")]
        LoginDeleted,
        [Description("ConnectionStateReason_ServerLogout")]
        ServerLogout,
        [Description("canceled")]
        Canceled,
        [Description("rejectedByServer")]
        RejectedByServer,
        [Description("algoServerNotSupportTfaLogins")]
        TwoFactorNotSupported = 101,
        [Description("ConnectionStateReason_AccessForbidden")]
        AccessForbidden,
        [Description("ConnectionStateReason_AccountChanged")]
        AccountChanged,
        [Description("ConnectionStateReason_AlreadyConnected")]
        AlreadyConnected,
        [Description("ConnectionStateReason_InvalidClientApp")]
        InvalidClientApp,
        [Description("ConnectionStateReason_InvalidInvestorPassword")]
        InvalidInvestorPassword,
        [Description("ConnectionStateReason_InvalidProtocol")]
        InvalidProtocol,
        [Description("ConnectionStateReason_LimitReached")]
        LimitReached,
        [Description("ConnectionStateReason_NoAccessToTradeServer")]
        NoAccessToTradeServer,
    }

    /// <summary>
    /// None is 0, the value of an unset field, so a default result reads as no error.
    /// </summary>
    public enum AlgoServerLoginError
    {
        [Description("None")]
        None,
        [Description("conStReasonInvalidCredentials")]
        InvalidCredentials,
        [Description("versionMismatchError")]
        VersionMismatch,
        [Description("invalid2FACode")]
        Invalid2FaCode,
        [Description("loginIsTemporarilyLocked")]
        TemporarilyLocked,
    }

    public enum AlgoServerStates
    {
        [Description("disconnectedStatus")]
        Disconnected,
        [Description("disconnectingStatus")]
        Disconnecting,
        [Description("connectingStatus")]
        Connecting,
        [Description("connectedStatus")]
        Connected,
    }

    public enum ChartKind // set ijnt values for compatibility
    {
        Bars = 0,
        Ticks = 1
    }

    /// <summary>
    /// BidAsk = 3 carries the description all; the other three use their own name in lower case.
    /// </summary>
    public enum ChartPriceType // set ijnt values for compatibility
    {
        [Description("bid")]
        Bid = 0,
        [Description("ask")]
        Ask = 1,
        [Description("average")]
        Average = 2,
        [Description("all")]
        BidAsk = 3
    }

    public enum ChartShowVolumes
    {
        [Description("showTickVolumes_menu")]
        ShowTickVolumes,
        [Description("showTradeVolumes")]
        ShowTradeVolumes,
        [Description("showNoVolumes")]
        ShowNoVolumes,
    }

    public enum ChartType // set ijnt values for compatibility
    {
        Bar = 0,
        Candle = 1,
        Line = 2,
        Area = 3
    }

    public enum ChartVolumeModes // set ijnt values for compatibility
    {
        [Description("volumeMode_Stacking")]
        Stacking = 0,
        [Description("volumeMode_BarType")]
        BarType = 1
    }

    public enum AlertOrderType
    {
        PendingOrder,
        Position,
        NetPosition
    }

    /// <summary>
    /// NoMetadataError is 0, so an unset field reads as no error; every other member names an
    /// error.
    /// </summary>
    public enum AlgoMetadataErrorCode
    {
        [Description("AlgoMetadataErrorCode_NoMetadataError")]
        NoMetadataError,
        [Description("AlgoMetadataErrorCode_UnknownMetadataError")]
        UnknownMetadataError,
        [Description("AlgoMetadataErrorCode_HasInvalidProperties")]
        HasInvalidProperties,
        [Description("AlgoMetadataErrorCode_UnknownBaseType")]
        UnknownBaseType,
        [Description("AlgoMetadataErrorCode_IncompatibleApiNewerVersion")]
        IncompatibleApiNewerVersion,
        [Description("AlgoMetadataErrorCode_IncompatibleApiOlderVersion")]
        IncompatibleApiOlderVersion,
        [Description("AlgoMetadataErrorCode_InvalidCtorSignature")]
        InvalidCtorSignature,
        [Description("AlgoMetadataErrorCode_NoDefaultCtor")]
        NoDefaultCtor,
        [Description("AlgoMetadataErrorCode_UnresolvedImports")]
        UnresolvedImports,
    }

    /// <summary>
    /// UnknownLineStyle takes 0, so a style that was never set reads as unknown rather than Solid.
    /// </summary>
    public enum AlgoLineStyle // set ijnt values for compatibility
    {
        UnknownLineStyle = 0,
        Solid = 1,
        Dots = 2,
        DotsRare = 3,
        DotsVeryRare = 4,
        LinesDots = 5,
        Lines = 6
    }

    /// <summary>
    /// Unlike its neighbours, this enum gives 0 to a real shape, Circle, so an unset field reads as
    /// Circle.
    /// </summary>
    public enum AlgoMarkerInconType // set ijnt values for compatibility
    {
        Circle = 0,
        UpArrow = 1,
        DownArrow = 2,
        UpTriangle = 3,
        DownTriangle = 4,
        Diamond = 5,
        Square = 6
    }

    /// <summary>
    /// Sizes run from Large = 1 down to Small = 3, so a larger value means a smaller marker.
    /// </summary>
    public enum AlgoMarkerSize // set ijnt values for compatibility
    {
        UnknownMarkerSize = 0,
        Large = 1,
        Medium = 2,
        Small = 3
    }

    /// <summary>
    /// Window1 to Window4 take 2 to 5, one above their window number, since 0 is Unknown and 1 is
    /// Overlay.
    /// </summary>
    public enum AlgoOutputTarget // set ijnt values for compatibility
    {
        UnknownOutputTarget = 0,
        Overlay = 1,
        Window1 = 2,
        Window2 = 3,
        Window3 = 4,
        Window4 = 5
    }

    public enum AlgoPlotType // set ijnt values for compatibility
    {
        UnknownPlotType = 0,
        Line = 1,
        Histogram = 2,
        Points = 3,
        DiscontinuousLine = 4
    }

    public enum AlgoPluginFolderId
    {
        AlgoData,
        BotLogs,
    }

	/// <summary>
	/// Faulted = 2 lies between Starting = 1 and Running = 3, so a numeric range from Starting to
	/// Running includes Faulted.
	/// </summary>
	public enum AlgoPluginState // set ijnt values for compatibility
	{
		[Description("AlgoPluginState_Stopped")]
		Stopped = 0,
		[Description("AlgoPluginState_Starting")]
		Starting = 1,
		[Description("AlgoPluginState_Faulted")]
		Faulted = 2,
		[Description("AlgoPluginState_Running")]
		Running = 3,
		[Description("AlgoPluginState_Stopping")]
		Stopping = 4,
		[Description("AlgoPluginState_Broken")]
		Broken = 5,
        [Description("AlgoPluginState_Reconnecting")]
        Reconnecting = 6,
	}

    public enum AlgoPluginType // set ijnt values for compatibility
    {
        UnknownPluginType = 0,
        Indicator = 1,
        TradeBot = 2,
        Agent = 3,
    }
    
    /// <summary>
    /// As with the metadata codes, 0 means no error. The codes run 0 to 12 in declaration order, so
    /// appending a member keeps the existing values.
    /// </summary>
    public enum AlgoPropertyErrorCode
    {
        [Description("AlgoPropertyErrorCode_NoPropertyError")]
        NoPropertyError,
        [Description("AlgoPropertyErrorCode_UnknownPropertyError")]
        UnknownPropertyError,
        [Description("AlgoPropertyErrorCode_SetIsNotPublic")]
        SetIsNotPublic,
        [Description("AlgoPropertyErrorCode_GetIsNotPublic")]
        GetIsNotPublic,
        [Description("AlgoPropertyErrorCode_MultipleAttributes")]
        MultipleAttributes,
        [Description("AlgoPropertyErrorCode_InputIsNotDataSeries")]
        InputIsNotDataSeries,
        [Description("AlgoPropertyErrorCode_OutputIsNotDataSeries")]
        OutputIsNotDataSeries,
        [Description("AlgoPropertyErrorCode_EmptyEnum")]
        EmptyEnum,
        [Description("AlgoPropertyErrorCode_IncompatibleType")]
        IncompatibleType,
        [Description("AlgoPropertyErrorCode_InvalidDataType")]
        InvalidDataType,
        [Description("AlgoPropertyErrorCode_InvalidPluginApi")]
        InvalidPluginApi,
        [Description("AlgoPropertyErrorCode_InvalidPluginApiVersion")]
        InvalidPluginApiVersion,
        [Description("AlgoPropertyErrorCode_TypeNotMatchDefaultValueType")]
        TypeNotMatchDefaultValueType,
    }

    public enum AlgoReductionType // set ijnt values for compatibility
    {
        UnknownReductionType = 0,
        BarToDouble = 1,
        FullBarToDouble = 2,
        FullBarToBar = 3,
        QuoteToDouble = 4,
        QuoteToBar = 5
    }

    /// <summary>
    /// Online, Custom and Token use their lower-case name as Description, while Cache and Unknown
    /// use prefixed strings. Unknown is 4, not 0, so an unset field reads as Online.
    /// </summary>
    public enum AlgoSymbolOrigin
    {
        [Description("online")]
        Online,
        [Description("custom")]
        Custom,
        [Description("token")]
        Token,
        [Description("AlgoSymbolOrigin_Cache")]
        Cache,
        [Description("AlgoSymbolOrigin_Unknown")]
        Unknown,
    }

    /// <summary>
    /// Tick-based members are the only negative values, -3 to -1, so ordering by value puts all of
    /// them before S1 = 0 through MN1 = 10. An unset field holds S1.
    /// </summary>
    public enum AlgoTimeframe // set ijnt values for compatibility
    {
        TicksVwap = -3,
        TicksLevel2 = -2,
        Ticks = -1,
        S1 = 0,
        S10 = 1,
        M1 = 2,
        M5 = 3,
        M15 = 4,
        M30 = 5,
        H1 = 6,
        H4 = 7,
        D1 = 8,
        W1 = 9,
        MN1 = 10
    }

    public enum AlgoWarmupUnitTypes
    {
        [Description("bars")]
        Bars,
        [Description("ticks")]
        Ticks,
        [Description("days")]
        Days,
        [Description("hours")]
        Hours,
        [Description("AlgoWarmupUnitTypes_Minutes")]
        Minutes,
    }

    /// <summary>
    /// Each option owns one bit, and Default combines five of them: 1 | 2 | 4 | 8 | 256 = 271.
    /// WriteOrderModifications (128) and the Collect and Print options (1024, 2048, 4096, 16384)
    /// are outside Default and must be OR-ed in separately. Disabled is 0, so HasFlag cannot test
    /// for it.
    /// </summary>
    [Flags]
    public enum AlgoBacktesterJournalOptions
    {
        Disabled = 0b0000_0000_0000_0000,
        Enabled = 0b0000_0000_0000_0001,
        WriteInfo = 0b0000_0000_0000_0010,
        WriteCustom = 0b0000_0000_0000_0100,
        WriteTrade = 0b0000_0000_0000_1000,
        WriteOrderModifications = 0b0000_0000_1000_0000,
        WriteAlert = 0b0000_0001_0000_0000,
        Default = Enabled | WriteInfo | WriteCustom | WriteTrade | WriteAlert,
        CollectResults = 0b0000_0100_0000_0000,
        PrintOpenOrders = 0b0000_1000_0000_0000,
        PrintStats = 0b0001_0000_0000_0000,
        PrintTradingOperations = 0b0100_0000_0000_0000,
    }

    public enum AlgoBacktesterMode
    {
        [Description("backtesting")]
        Backtesting,
        [Description("optimization")]
        Optimization,
        [Description("visualization")]
        Visualization,
        [Description("AlgoBacktesterMode_File")]
        File,
        [Description("AlgoBacktesterMode_Server")]
        Server,
        [Description("AlgoBacktesterMode_ShortHistory")]
        ShortHistory,
    }

    /// <summary>
    /// Starting is declared last, so it is 6, above Running = 2 and Stopped = 0. Numeric
    /// comparisons of state values therefore do not place it before the running states.
    /// </summary>
    public enum AlgoBacktesterState
    {
        Stopped,
        WarmingUp,
        Running,
        Paused,
        Stopping,
        Interrupted,
        Starting,
    }
}
