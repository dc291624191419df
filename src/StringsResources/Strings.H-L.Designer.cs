namespace StringsResources
{
    using System.CodeDom.Compiler;
    using System.Resources;
    using System.Runtime.CompilerServices;

    public partial class Strings
    {
        public static string high => ResourceManager.GetString("high", resourceCulture)!;

        public static string highAsk => ResourceManager.GetString("highAsk", resourceCulture)!;

        public static string highBid => ResourceManager.GetString("highBid", resourceCulture)!;

        public static string highLastPrice => ResourceManager.GetString("highLastPrice", resourceCulture)!;

        public static string highPrice => ResourceManager.GetString("highPrice", resourceCulture)!;

        public static string highPriceColon => ResourceManager.GetString("highPriceColon", resourceCulture)!;

        public static string highUpperCase => ResourceManager.GetString("highUpperCase", resourceCulture)!;

        public static string highVolatility => ResourceManager.GetString("highVolatility", resourceCulture)!;

        public static string hiLowColor => ResourceManager.GetString("hiLowColor", resourceCulture)!;

        public static string hintColonTryChangingTotalVolumeOr => ResourceManager.GetString("hintColonTryChangingTotalVolumeOr", resourceCulture)!;

        public static string histogram => ResourceManager.GetString("histogram", resourceCulture)!;

        public static string HistogramAggregated => ResourceManager.GetString("HistogramAggregated", resourceCulture)!;

        public static string histogramAlignment => ResourceManager.GetString("histogramAlignment", resourceCulture)!;

        public static string HistogramAlignToBorders => ResourceManager.GetString("HistogramAlignToBorders", resourceCulture)!;

        public static string HistogramAlignToCenter => ResourceManager.GetString("HistogramAlignToCenter", resourceCulture)!;

        public static string histogramBarSize => ResourceManager.GetString("histogramBarSize", resourceCulture)!;

        public static string histogramBarThickness => ResourceManager.GetString("histogramBarThickness", resourceCulture)!;

        public static string histogramMode => ResourceManager.GetString("histogramMode", resourceCulture)!;

        public static string HistogramNo => ResourceManager.GetString("HistogramNo", resourceCulture)!;

        public static string HistogramNonAggregated => ResourceManager.GetString("HistogramNonAggregated", resourceCulture)!;

        public static string histogramProperties => ResourceManager.GetString("histogramProperties", resourceCulture)!;

        public static string histogramType => ResourceManager.GetString("histogramType", resourceCulture)!;

        public static string history => ResourceManager.GetString("history", resourceCulture)!;

        public static string historyPeriod => ResourceManager.GetString("historyPeriod", resourceCulture)!;

        public static string historyReportTitle => ResourceManager.GetString("historyReportTitle", resourceCulture)!;

        public static string HongKong => ResourceManager.GetString("HongKong", resourceCulture)!;

        public static string horizontalLine => ResourceManager.GetString("horizontalLine", resourceCulture)!;

        public static string hotRating => ResourceManager.GetString("hotRating", resourceCulture)!;

        public static string hours => ResourceManager.GetString("hours", resourceCulture)!;

        public static string hoursAbbreviation => ResourceManager.GetString("hoursAbbreviation", resourceCulture)!;

        public static string howToSetupTelegramNotifications => ResourceManager.GetString("howToSetupTelegramNotifications", resourceCulture)!;

        public static string htmlFilter => ResourceManager.GetString("htmlFilter", resourceCulture)!;

        public static string iceberg => ResourceManager.GetString("iceberg", resourceCulture)!;

        public static string icons => ResourceManager.GetString("icons", resourceCulture)!;

        public static string icorrectExpirationTooltip => ResourceManager.GetString("icorrectExpirationTooltip", resourceCulture)!;

        public static string idColon => ResourceManager.GetString("idColon", resourceCulture)!;

        public static string ifCancelOrderLadderDeleted => ResourceManager.GetString("ifCancelOrderLadderDeleted", resourceCulture)!;

        public static string ifYouCancelItLadderDeletedToo => ResourceManager.GetString("ifYouCancelItLadderDeletedToo", resourceCulture)!;

        public static string ImmediateOrCancel => ResourceManager.GetString("ImmediateOrCancel", resourceCulture)!;

        public static string ImmediateOrCancel_Abbreviation => ResourceManager.GetString("ImmediateOrCancel_Abbreviation", resourceCulture)!;

        public static string impactHigh => ResourceManager.GetString("impactHigh", resourceCulture)!;

        public static string impactLow => ResourceManager.GetString("impactLow", resourceCulture)!;

        public static string impactModerate => ResourceManager.GetString("impactModerate", resourceCulture)!;

        public static string impactNone => ResourceManager.GetString("impactNone", resourceCulture)!;

        public static string import => ResourceManager.GetString("import", resourceCulture)!;

        public static string importAlerts => ResourceManager.GetString("importAlerts", resourceCulture)!;

        public static string importAlertsDialogTitle => ResourceManager.GetString("importAlertsDialogTitle", resourceCulture)!;

        public static string importSeries => ResourceManager.GetString("importSeries", resourceCulture)!;

        public static string incoming => ResourceManager.GetString("incoming", resourceCulture)!;

        public static string incomingColon => ResourceManager.GetString("incomingColon", resourceCulture)!;

        public static string incorrectAccountFundingServiceAddressFormatDescription => ResourceManager.GetString("incorrectAccountFundingServiceAddressFormatDescription", resourceCulture)!;

        public static string incorrectAccountManagementServiceAddressFormatDescription => ResourceManager.GetString("incorrectAccountManagementServiceAddressFormatDescription", resourceCulture)!;

        public static string incorrectAddressFormatDescription => ResourceManager.GetString("incorrectAddressFormatDescription", resourceCulture)!;

        public static string incorrectAddressFormatTitle => ResourceManager.GetString("incorrectAddressFormatTitle", resourceCulture)!;

        public static string incorrectConfirmPassword => ResourceManager.GetString("incorrectConfirmPassword", resourceCulture)!;

        public static string incorrectFieldMessage => ResourceManager.GetString("incorrectFieldMessage", resourceCulture)!;

        public static string incorrectNumberMessage => ResourceManager.GetString("incorrectNumberMessage", resourceCulture)!;

        public static string incorrectPassword => ResourceManager.GetString("incorrectPassword", resourceCulture)!;

        public static string incorrectTimeWarningTooltip => ResourceManager.GetString("incorrectTimeWarningTooltip", resourceCulture)!;

        public static string incorrectTimeWarningTooltip1 => ResourceManager.GetString("incorrectTimeWarningTooltip1", resourceCulture)!;

        public static string incorrectTradeStep => ResourceManager.GetString("incorrectTradeStep", resourceCulture)!;

        public static string incorrectTypeValidationMessage => ResourceManager.GetString("incorrectTypeValidationMessage", resourceCulture)!;

        public static string incorrectValueMessage => ResourceManager.GetString("incorrectValueMessage", resourceCulture)!;

        public static string increasePricePrecision => ResourceManager.GetString("increasePricePrecision", resourceCulture)!;

        public static string InDepositCurrency => ResourceManager.GetString("InDepositCurrency", resourceCulture)!;

        public static string India => ResourceManager.GetString("India", resourceCulture)!;

        public static string indicative => ResourceManager.GetString("indicative", resourceCulture)!;

        public static string indicativeTradedVolumeNotice => ResourceManager.GetString("indicativeTradedVolumeNotice", resourceCulture)!;

        public static string indicatorColon => ResourceManager.GetString("indicatorColon", resourceCulture)!;

        public static string indicatorHost => ResourceManager.GetString("indicatorHost", resourceCulture)!;

        public static string IndicatorLineType_DiscontinuousLine => ResourceManager.GetString("IndicatorLineType_DiscontinuousLine", resourceCulture)!;

        public static string IndicatorLineType_Histogram => ResourceManager.GetString("IndicatorLineType_Histogram", resourceCulture)!;

        public static string IndicatorLineType_Line => ResourceManager.GetString("IndicatorLineType_Line", resourceCulture)!;

        public static string IndicatorLineType_None => ResourceManager.GetString("IndicatorLineType_None", resourceCulture)!;

        public static string IndicatorLineType_Symbols => ResourceManager.GetString("IndicatorLineType_Symbols", resourceCulture)!;

        public static string IndicatorMarkerSize_Large => ResourceManager.GetString("IndicatorMarkerSize_Large", resourceCulture)!;

        public static string IndicatorMarkerSize_Medium => ResourceManager.GetString("IndicatorMarkerSize_Medium", resourceCulture)!;

        public static string IndicatorMarkerSize_Small => ResourceManager.GetString("IndicatorMarkerSize_Small", resourceCulture)!;

        public static string indicators => ResourceManager.GetString("indicators", resourceCulture)!;

        public static string indicatorsLegacyFolder => ResourceManager.GetString("indicatorsLegacyFolder", resourceCulture)!;

        public static string indicatorsList => ResourceManager.GetString("indicatorsList", resourceCulture)!;

        public static string indicatorsListTitle => ResourceManager.GetString("indicatorsListTitle", resourceCulture)!;

        public static string indicatorsWithoutOutputSeries => ResourceManager.GetString("indicatorsWithoutOutputSeries", resourceCulture)!;

        public static string indicatorWindow => ResourceManager.GetString("indicatorWindow", resourceCulture)!;

        public static string Indonesian => ResourceManager.GetString("Indonesian", resourceCulture)!;

        public static string industry => ResourceManager.GetString("industry", resourceCulture)!;

        public static string information => ResourceManager.GetString("information", resourceCulture)!;

        public static string initialBalance => ResourceManager.GetString("initialBalance", resourceCulture)!;

        public static string initialDeposit => ResourceManager.GetString("initialDeposit", resourceCulture)!;

        public static string initialVolume => ResourceManager.GetString("initialVolume", resourceCulture)!;

        public static string InPercent => ResourceManager.GetString("InPercent", resourceCulture)!;

        public static string InPips => ResourceManager.GetString("InPips", resourceCulture)!;

        public static string InPoints => ResourceManager.GetString("InPoints", resourceCulture)!;

        public static string InPrice => ResourceManager.GetString("InPrice", resourceCulture)!;

        public static string InProfit => ResourceManager.GetString("InProfit", resourceCulture)!;

        public static string InProfitSimple => ResourceManager.GetString("InProfitSimple", resourceCulture)!;

        public static string inputsTabHeader => ResourceManager.GetString("inputsTabHeader", resourceCulture)!;

        public static string inputStringEmpty => ResourceManager.GetString("inputStringEmpty", resourceCulture)!;

        public static string inputStringIncorrect => ResourceManager.GetString("inputStringIncorrect", resourceCulture)!;

        public static string insiderRosters => ResourceManager.GetString("insiderRosters", resourceCulture)!;

        public static string insiderSummaries => ResourceManager.GetString("insiderSummaries", resourceCulture)!;

        public static string insiderTransactions => ResourceManager.GetString("insiderTransactions", resourceCulture)!;

        public static string install => ResourceManager.GetString("install", resourceCulture)!;

        public static string installOrUpdateTTAlgoVsExtension => ResourceManager.GetString("installOrUpdateTTAlgoVsExtension", resourceCulture)!;

        public static string instanceAppStarted => ResourceManager.GetString("instanceAppStarted", resourceCulture)!;

        public static string instanceId => ResourceManager.GetString("instanceId", resourceCulture)!;

        public static string instanceIdInvalid => ResourceManager.GetString("instanceIdInvalid", resourceCulture)!;

        public static string institutionalOwnerships => ResourceManager.GetString("institutionalOwnerships", resourceCulture)!;

        public static string InSymbolProfitCurrency => ResourceManager.GetString("InSymbolProfitCurrency", resourceCulture)!;

        public static string intangibleAssets => ResourceManager.GetString("intangibleAssets", resourceCulture)!;

        public static string internalErrorSeeDetailsInLogs => ResourceManager.GetString("internalErrorSeeDetailsInLogs", resourceCulture)!;

        public static string invalid2FACode => ResourceManager.GetString("invalid2FACode", resourceCulture)!;

        public static string invalidCertificateDuration => ResourceManager.GetString("invalidCertificateDuration", resourceCulture)!;

        public static string invalidExpiration => ResourceManager.GetString("invalidExpiration", resourceCulture)!;

        public static string invalidFileName => ResourceManager.GetString("invalidFileName", resourceCulture)!;

        public static string invalidFilePath => ResourceManager.GetString("invalidFilePath", resourceCulture)!;

        public static string invalidInput => ResourceManager.GetString("invalidInput", resourceCulture)!;

        public static string invalidLoginCredentials => ResourceManager.GetString("invalidLoginCredentials", resourceCulture)!;

        public static string invalidNumberOfOrders => ResourceManager.GetString("invalidNumberOfOrders", resourceCulture)!;

        public static string invalidOrderSide => ResourceManager.GetString("invalidOrderSide", resourceCulture)!;

        public static string invalidOutput => ResourceManager.GetString("invalidOutput", resourceCulture)!;

        public static string invalidParameter => ResourceManager.GetString("invalidParameter", resourceCulture)!;

        public static string invalidPendingType => ResourceManager.GetString("invalidPendingType", resourceCulture)!;

        public static string invalidPrice => ResourceManager.GetString("invalidPrice", resourceCulture)!;

        public static string invalidSlippage => ResourceManager.GetString("invalidSlippage", resourceCulture)!;

        public static string invalidSlOrTp => ResourceManager.GetString("invalidSlOrTp", resourceCulture)!;

        public static string invalidSoundPath => ResourceManager.GetString("invalidSoundPath", resourceCulture)!;

        public static string invalidVolume => ResourceManager.GetString("invalidVolume", resourceCulture)!;

        public static string invalidVolume1 => ResourceManager.GetString("invalidVolume1", resourceCulture)!;

        public static string invalidVolumeScaledSize => ResourceManager.GetString("invalidVolumeScaledSize", resourceCulture)!;

        public static string inventory => ResourceManager.GetString("inventory", resourceCulture)!;

        public static string investingActivityOther => ResourceManager.GetString("investingActivityOther", resourceCulture)!;

        public static string investments => ResourceManager.GetString("investments", resourceCulture)!;

        public static string ioc => ResourceManager.GetString("ioc", resourceCulture)!;

        public static string iocLimitOrder => ResourceManager.GetString("iocLimitOrder", resourceCulture)!;

        public static string isin => ResourceManager.GetString("isin", resourceCulture)!;

        public static string isolateBot => ResourceManager.GetString("isolateBot", resourceCulture)!;

        public static string isTradeAllowed => ResourceManager.GetString("isTradeAllowed", resourceCulture)!;

        public static string itemIsLessOrMore => ResourceManager.GetString("itemIsLessOrMore", resourceCulture)!;

        public static string Japan => ResourceManager.GetString("Japan", resourceCulture)!;

        public static string Japanese => ResourceManager.GetString("Japanese", resourceCulture)!;

        public static string Johannesburg => ResourceManager.GetString("Johannesburg", resourceCulture)!;

        public static string journal => ResourceManager.GetString("journal", resourceCulture)!;

        public static string keepBothAlerts => ResourceManager.GetString("keepBothAlerts", resourceCulture)!;

        public static string keepSettingsAtStartup => ResourceManager.GetString("keepSettingsAtStartup", resourceCulture)!;

        public static string keyColon => ResourceManager.GetString("keyColon", resourceCulture)!;

        public static string Korean => ResourceManager.GetString("Korean", resourceCulture)!;

        public static string labelPosition => ResourceManager.GetString("labelPosition", resourceCulture)!;

        public static string ladder => ResourceManager.GetString("ladder", resourceCulture)!;

        public static string ladderOfTheOrders => ResourceManager.GetString("ladderOfTheOrders", resourceCulture)!;

        public static string ladderPlaced => ResourceManager.GetString("ladderPlaced", resourceCulture)!;

        public static string LadderPriceType_Fibo => ResourceManager.GetString("LadderPriceType_Fibo", resourceCulture)!;

        public static string LadderPriceType_Linear => ResourceManager.GetString("LadderPriceType_Linear", resourceCulture)!;

        public static string LadderVolumeType_ArithmeticProgression => ResourceManager.GetString("LadderVolumeType_ArithmeticProgression", resourceCulture)!;

        public static string LadderVolumeType_Equal => ResourceManager.GetString("LadderVolumeType_Equal", resourceCulture)!;

        public static string LadderVolumeType_GeometricProgression => ResourceManager.GetString("LadderVolumeType_GeometricProgression", resourceCulture)!;

        public static string LadderVolumeType_InvertedArithmeticProgression => ResourceManager.GetString("LadderVolumeType_InvertedArithmeticProgression", resourceCulture)!;

        public static string LadderVolumeType_InvertedGeometricProgression => ResourceManager.GetString("LadderVolumeType_InvertedGeometricProgression", resourceCulture)!;

        public static string landscape => ResourceManager.GetString("landscape", resourceCulture)!;

        public static string language => ResourceManager.GetString("language", resourceCulture)!;

        public static string last12Months => ResourceManager.GetString("last12Months", resourceCulture)!;

        public static string last3Days => ResourceManager.GetString("last3Days", resourceCulture)!;

        public static string last3Months => ResourceManager.GetString("last3Months", resourceCulture)!;

        public static string last6Months => ResourceManager.GetString("last6Months", resourceCulture)!;

        public static string lastMonth => ResourceManager.GetString("lastMonth", resourceCulture)!;

        public static string lastName => ResourceManager.GetString("lastName", resourceCulture)!;

        public static string lastOrderPrice => ResourceManager.GetString("lastOrderPrice", resourceCulture)!;

        public static string lastPrice => ResourceManager.GetString("lastPrice", resourceCulture)!;

        public static string lastTickTime => ResourceManager.GetString("lastTickTime", resourceCulture)!;

        public static string lastTime => ResourceManager.GetString("lastTime", resourceCulture)!;

        public static string lastTnS => ResourceManager.GetString("lastTnS", resourceCulture)!;

        public static string lastTrade => ResourceManager.GetString("lastTrade", resourceCulture)!;

        public static string lastTradeTime => ResourceManager.GetString("lastTradeTime", resourceCulture)!;

        public static string LastUsed => ResourceManager.GetString("LastUsed", resourceCulture)!;

        public static string lastVolume => ResourceManager.GetString("lastVolume", resourceCulture)!;

        public static string lastWeek => ResourceManager.GetString("lastWeek", resourceCulture)!;

        public static string lastYear => ResourceManager.GetString("lastYear", resourceCulture)!;

        public static string launchingDate => ResourceManager.GetString("launchingDate", resourceCulture)!;

        public static string layout => ResourceManager.GetString("layout", resourceCulture)!;

        public static string lColon => ResourceManager.GetString("lColon", resourceCulture)!;

        public static string leadUnderwritersColon => ResourceManager.GetString("leadUnderwritersColon", resourceCulture)!;

        public static string leftPosition => ResourceManager.GetString("leftPosition", resourceCulture)!;

        public static string leftPriceLabel => ResourceManager.GetString("leftPriceLabel", resourceCulture)!;

        public static string level => ResourceManager.GetString("level", resourceCulture)!;

        public static string level2Depth => ResourceManager.GetString("level2Depth", resourceCulture)!;

        public static string level2Histogram => ResourceManager.GetString("level2Histogram", resourceCulture)!;

        public static string levelDataGridHeader => ResourceManager.GetString("levelDataGridHeader", resourceCulture)!;

        public static string levelsTabHeader => ResourceManager.GetString("levelsTabHeader", resourceCulture)!;

        public static string leverage => ResourceManager.GetString("leverage", resourceCulture)!;

        public static string limit => ResourceManager.GetString("limit", resourceCulture)!;

        public static string limitLevelColor => ResourceManager.GetString("limitLevelColor", resourceCulture)!;

        public static string limitPrice => ResourceManager.GetString("limitPrice", resourceCulture)!;

        public static string limitPriceColon => ResourceManager.GetString("limitPriceColon", resourceCulture)!;

        public static string linearRegression => ResourceManager.GetString("linearRegression", resourceCulture)!;

        public static string lineChart => ResourceManager.GetString("lineChart", resourceCulture)!;

        public static string lineChartColor => ResourceManager.GetString("lineChartColor", resourceCulture)!;

        public static string lines => ResourceManager.GetString("lines", resourceCulture)!;

        public static string linkedOrder => ResourceManager.GetString("linkedOrder", resourceCulture)!;

        public static string linkOco => ResourceManager.GetString("linkOco", resourceCulture)!;

        public static string linkToOcoPair => ResourceManager.GetString("linkToOcoPair", resourceCulture)!;

        public static string liveCryptoNews => ResourceManager.GetString("liveCryptoNews", resourceCulture)!;

        public static string liveCryptoNewsLanguage => ResourceManager.GetString("liveCryptoNewsLanguage", resourceCulture)!;

        public static string liveFxNews => ResourceManager.GetString("liveFxNews", resourceCulture)!;

        public static string liveFxNewsAnalyticsLanguage => ResourceManager.GetString("liveFxNewsAnalyticsLanguage", resourceCulture)!;

        public static string liveNewsAnalyticsLanguage => ResourceManager.GetString("liveNewsAnalyticsLanguage", resourceCulture)!;

        public static string liveUpdateComment => ResourceManager.GetString("liveUpdateComment", resourceCulture)!;

        public static string liveUpdateWelcome => ResourceManager.GetString("liveUpdateWelcome", resourceCulture)!;

        public static string load => ResourceManager.GetString("load", resourceCulture)!;

        public static string loadConfig => ResourceManager.GetString("loadConfig", resourceCulture)!;

        public static string loadIndicator => ResourceManager.GetString("loadIndicator", resourceCulture)!;

        public static string loadIndicatorInputs => ResourceManager.GetString("loadIndicatorInputs", resourceCulture)!;

        public static string loading => ResourceManager.GetString("loading", resourceCulture)!;

        public static string loadingConfig => ResourceManager.GetString("loadingConfig", resourceCulture)!;

        public static string loadingProblemMessage1 => ResourceManager.GetString("loadingProblemMessage1", resourceCulture)!;

        public static string loadingProblemMessage2 => ResourceManager.GetString("loadingProblemMessage2", resourceCulture)!;

        public static string loadingProblemMessage3 => ResourceManager.GetString("loadingProblemMessage3", resourceCulture)!;

        public static string loadingProblemTitle => ResourceManager.GetString("loadingProblemTitle", resourceCulture)!;

        public static string loadingResults => ResourceManager.GetString("loadingResults", resourceCulture)!;

        public static string loadInputs => ResourceManager.GetString("loadInputs", resourceCulture)!;

        public static string loadResults => ResourceManager.GetString("loadResults", resourceCulture)!;

        public static string loadTemplate => ResourceManager.GetString("loadTemplate", resourceCulture)!;

        public static string loadToAllCharts => ResourceManager.GetString("loadToAllCharts", resourceCulture)!;

        public static string Local => ResourceManager.GetString("Local", resourceCulture)!;

        public static string localAlert => ResourceManager.GetString("localAlert", resourceCulture)!;

        public static string localCommunication => ResourceManager.GetString("localCommunication", resourceCulture)!;

        public static string localNotifications => ResourceManager.GetString("localNotifications", resourceCulture)!;

        public static string localQuoteHistory => ResourceManager.GetString("localQuoteHistory", resourceCulture)!;

        public static string LocalTime => ResourceManager.GetString("LocalTime", resourceCulture)!;

        public static string locked => ResourceManager.GetString("locked", resourceCulture)!;

        public static string lockedAmount => ResourceManager.GetString("lockedAmount", resourceCulture)!;

        public static string lockedVolume => ResourceManager.GetString("lockedVolume", resourceCulture)!;

        public static string lockupPeriod => ResourceManager.GetString("lockupPeriod", resourceCulture)!;

        public static string lockupPeriodExpirationColon => ResourceManager.GetString("lockupPeriodExpirationColon", resourceCulture)!;

        public static string logFdkFeedingMessages => ResourceManager.GetString("logFdkFeedingMessages", resourceCulture)!;

        public static string logFdkQuoteFeedMessages => ResourceManager.GetString("logFdkQuoteFeedMessages", resourceCulture)!;

        public static string logFdkQuoteStoreMessages => ResourceManager.GetString("logFdkQuoteStoreMessages", resourceCulture)!;

        public static string logFdkTradingMessages => ResourceManager.GetString("logFdkTradingMessages", resourceCulture)!;

        public static string login => ResourceManager.GetString("login", resourceCulture)!;

        public static string loginDialogTitle => ResourceManager.GetString("loginDialogTitle", resourceCulture)!;

        public static string loginIsTemporarilyLocked => ResourceManager.GetString("loginIsTemporarilyLocked", resourceCulture)!;

        public static string loginToTradingAccount => ResourceManager.GetString("loginToTradingAccount", resourceCulture)!;

        public static string logs => ResourceManager.GetString("logs", resourceCulture)!;

        public static string logsDirectory => ResourceManager.GetString("logsDirectory", resourceCulture)!;

        public static string logSeverityLevel => ResourceManager.GetString("logSeverityLevel", resourceCulture)!;

        public static string London => ResourceManager.GetString("London", resourceCulture)!;

        public static string longOnly => ResourceManager.GetString("longOnly", resourceCulture)!;

        public static string longPositions => ResourceManager.GetString("longPositions", resourceCulture)!;

        public static string longTermDebt => ResourceManager.GetString("longTermDebt", resourceCulture)!;

        public static string longTermInvestments => ResourceManager.GetString("longTermInvestments", resourceCulture)!;

        public static string lossesByDayOfWeek => ResourceManager.GetString("lossesByDayOfWeek", resourceCulture)!;
    }
}
