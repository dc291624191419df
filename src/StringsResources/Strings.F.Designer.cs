namespace StringsResources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Strings {
        
        public static string fmtStrAreYouSureToOpenNewOrder1 {
            get {
                return ResourceManager.GetString("fmtStrAreYouSureToOpenNewOrder1", resourceCulture);
            }
        }
        
        public static string fmtStrAreYouSureToOpenNewStopLimitOrder {
            get {
                return ResourceManager.GetString("fmtStrAreYouSureToOpenNewStopLimitOrder", resourceCulture);
            }
        }
        
        public static string fmtStrAreYouSureToRemoveAccount {
            get {
                return ResourceManager.GetString("fmtStrAreYouSureToRemoveAccount", resourceCulture);
            }
        }
        
        public static string fmtStrAreYouSureToRemoveAlgoPackage {
            get {
                return ResourceManager.GetString("fmtStrAreYouSureToRemoveAlgoPackage", resourceCulture);
            }
        }
        
        public static string fmtStrAreYouSureToRemoveAlgoServer {
            get {
                return ResourceManager.GetString("fmtStrAreYouSureToRemoveAlgoServer", resourceCulture);
            }
        }
        
        public static string fmtStrAreYouSureToRemoveBot {
            get {
                return ResourceManager.GetString("fmtStrAreYouSureToRemoveBot", resourceCulture);
            }
        }
        
        public static string fmtStrAreYouSureToResetOrderStopLoss {
            get {
                return ResourceManager.GetString("fmtStrAreYouSureToResetOrderStopLoss", resourceCulture);
            }
        }
        
        public static string fmtStrAreYouSureToResetOrderTakeProfit {
            get {
                return ResourceManager.GetString("fmtStrAreYouSureToResetOrderTakeProfit", resourceCulture);
            }
        }
        
        public static string fmtStrAreYouSureToResetPositionStopLoss {
            get {
                return ResourceManager.GetString("fmtStrAreYouSureToResetPositionStopLoss", resourceCulture);
            }
        }
        
        public static string fmtStrAreYouSureToResetPositionTakeProfit {
            get {
                return ResourceManager.GetString("fmtStrAreYouSureToResetPositionTakeProfit", resourceCulture);
            }
        }
        
        public static string fmtStrAreYouSureToReversePosition {
            get {
                return ResourceManager.GetString("fmtStrAreYouSureToReversePosition", resourceCulture);
            }
        }
        
        public static string fmtStrAskAchievedValueNotification {
            get {
                return ResourceManager.GetString("fmtStrAskAchievedValueNotification", resourceCulture);
            }
        }
        
        public static string fmtStrAskBecameEqualTo {
            get {
                return ResourceManager.GetString("fmtStrAskBecameEqualTo", resourceCulture);
            }
        }
        
        public static string fmtStrAskDownToday {
            get {
                return ResourceManager.GetString("fmtStrAskDownToday", resourceCulture);
            }
        }
        
        public static string fmtStrAskDownTodayDescription {
            get {
                return ResourceManager.GetString("fmtStrAskDownTodayDescription", resourceCulture);
            }
        }
        
        public static string fmtStrAskDownTodayNotification {
            get {
                return ResourceManager.GetString("fmtStrAskDownTodayNotification", resourceCulture);
            }
        }
        
        public static string fmtStrAskDownTodayPercentDescription {
            get {
                return ResourceManager.GetString("fmtStrAskDownTodayPercentDescription", resourceCulture);
            }
        }
        
        public static string fmtStrAskIsIndicative {
            get {
                return ResourceManager.GetString("fmtStrAskIsIndicative", resourceCulture);
            }
        }
        
        public static string fmtStrAskUpToday {
            get {
                return ResourceManager.GetString("fmtStrAskUpToday", resourceCulture);
            }
        }
        
        public static string fmtStrAskUpTodayDescription {
            get {
                return ResourceManager.GetString("fmtStrAskUpTodayDescription", resourceCulture);
            }
        }
        
        public static string fmtStrAskUpTodayNotification {
            get {
                return ResourceManager.GetString("fmtStrAskUpTodayNotification", resourceCulture);
            }
        }
        
        public static string fmtStrAskUpTodayPercentDescription {
            get {
                return ResourceManager.GetString("fmtStrAskUpTodayPercentDescription", resourceCulture);
            }
        }
        
        public static string fmtStrAskWentAbove {
            get {
                return ResourceManager.GetString("fmtStrAskWentAbove", resourceCulture);
            }
        }
        
        public static string fmtStrAskWentBelow {
            get {
                return ResourceManager.GetString("fmtStrAskWentBelow", resourceCulture);
            }
        }
        
        public static string fmtStrBacktesterAccountSettings {
            get {
                return ResourceManager.GetString("fmtStrBacktesterAccountSettings", resourceCulture);
            }
        }
        
        public static string fmtStrBacktesterTradeEmulationSettings {
            get {
                return ResourceManager.GetString("fmtStrBacktesterTradeEmulationSettings", resourceCulture);
            }
        }
        
        public static string fmtStrBalanceNotificationAlertDescription {
            get {
                return ResourceManager.GetString("fmtStrBalanceNotificationAlertDescription", resourceCulture);
            }
        }
        
        public static string fmtStrBalanceNotificationAlertName {
            get {
                return ResourceManager.GetString("fmtStrBalanceNotificationAlertName", resourceCulture);
            }
        }
        
        public static string fmtStrBidAchievedValueNotification {
            get {
                return ResourceManager.GetString("fmtStrBidAchievedValueNotification", resourceCulture);
            }
        }
        
        public static string fmtStrBidBecameEqualTo {
            get {
                return ResourceManager.GetString("fmtStrBidBecameEqualTo", resourceCulture);
            }
        }
        
        public static string fmtStrBidDownToday {
            get {
                return ResourceManager.GetString("fmtStrBidDownToday", resourceCulture);
            }
        }
        
        public static string fmtStrBidDownTodayDescription {
            get {
                return ResourceManager.GetString("fmtStrBidDownTodayDescription", resourceCulture);
            }
        }
        
        public static string fmtStrBidDownTodayNotification {
            get {
                return ResourceManager.GetString("fmtStrBidDownTodayNotification", resourceCulture);
            }
        }
        
        public static string fmtStrBidDownTodayPercentDescription {
            get {
                return ResourceManager.GetString("fmtStrBidDownTodayPercentDescription", resourceCulture);
            }
        }
        
        public static string fmtStrBidIsIndicative {
            get {
                return ResourceManager.GetString("fmtStrBidIsIndicative", resourceCulture);
            }
        }
        
        public static string fmtStrBidUpToday {
            get {
                return ResourceManager.GetString("fmtStrBidUpToday", resourceCulture);
            }
        }
        
        public static string fmtStrBidUpTodayDescription {
            get {
                return ResourceManager.GetString("fmtStrBidUpTodayDescription", resourceCulture);
            }
        }
        
        public static string fmtStrBidUpTodayNotification {
            get {
                return ResourceManager.GetString("fmtStrBidUpTodayNotification", resourceCulture);
            }
        }
        
        public static string fmtStrBidUpTodayPercentDescription {
            get {
                return ResourceManager.GetString("fmtStrBidUpTodayPercentDescription", resourceCulture);
            }
        }
        
        public static string fmtStrBidWentAbove {
            get {
                return ResourceManager.GetString("fmtStrBidWentAbove", resourceCulture);
            }
        }
        
        public static string fmtStrBidWentBelow {
            get {
                return ResourceManager.GetString("fmtStrBidWentBelow", resourceCulture);
            }
        }
        
        public static string fmtStrBotInstance {
            get {
                return ResourceManager.GetString("fmtStrBotInstance", resourceCulture);
            }
        }
        
        public static string fmtStrCancelOrder {
            get {
                return ResourceManager.GetString("fmtStrCancelOrder", resourceCulture);
            }
        }
        
        public static string fmtStrCancelPendingButton {
            get {
                return ResourceManager.GetString("fmtStrCancelPendingButton", resourceCulture);
            }
        }
        
        public static string fmtStrChart {
            get {
                return ResourceManager.GetString("fmtStrChart", resourceCulture);
            }
        }
        
        public static string fmtStrChartIndicatorChangeAlertName {
            get {
                return ResourceManager.GetString("fmtStrChartIndicatorChangeAlertName", resourceCulture);
            }
        }
        
        public static string fmtStrChartIndicatorWentAboveAlertDescription {
            get {
                return ResourceManager.GetString("fmtStrChartIndicatorWentAboveAlertDescription", resourceCulture);
            }
        }
        
        public static string fmtStrChartIndicatorWentBelowAlertDescription {
            get {
                return ResourceManager.GetString("fmtStrChartIndicatorWentBelowAlertDescription", resourceCulture);
            }
        }
        
        public static string fmtStrCloseNetPositionButton {
            get {
                return ResourceManager.GetString("fmtStrCloseNetPositionButton", resourceCulture);
            }
        }
        
        public static string fmtStrClosePosition {
            get {
                return ResourceManager.GetString("fmtStrClosePosition", resourceCulture);
            }
        }
        
        public static string fmtStrClosePositionButton {
            get {
                return ResourceManager.GetString("fmtStrClosePositionButton", resourceCulture);
            }
        }
        
        public static string fmtStrClosePositionButton2 {
            get {
                return ResourceManager.GetString("fmtStrClosePositionButton2", resourceCulture);
            }
        }
        
        public static string fmtStrCompletedBarsDownload {
            get {
                return ResourceManager.GetString("fmtStrCompletedBarsDownload", resourceCulture);
            }
        }
        
        public static string fmtStrCompletedBarsExport {
            get {
                return ResourceManager.GetString("fmtStrCompletedBarsExport", resourceCulture);
            }
        }
        
        public static string fmtStrCompletedBarsImport {
            get {
                return ResourceManager.GetString("fmtStrCompletedBarsImport", resourceCulture);
            }
        }
        
        public static string fmtStrCompletedTicksDownload {
            get {
                return ResourceManager.GetString("fmtStrCompletedTicksDownload", resourceCulture);
            }
        }
        
        public static string fmtStrCompletedTicksExport {
            get {
                return ResourceManager.GetString("fmtStrCompletedTicksExport", resourceCulture);
            }
        }
        
        public static string fmtStrCompletedTicksImport {
            get {
                return ResourceManager.GetString("fmtStrCompletedTicksImport", resourceCulture);
            }
        }
        
        public static string fmtStrConfirmAdditionalSessionTrading {
            get {
                return ResourceManager.GetString("fmtStrConfirmAdditionalSessionTrading", resourceCulture);
            }
        }
        
        public static string fmtStrConfirmAdditionalSessionTradingPlural {
            get {
                return ResourceManager.GetString("fmtStrConfirmAdditionalSessionTradingPlural", resourceCulture);
            }
        }
        
        public static string fmtStrConfirmAdditionalSessionTradingSingle {
            get {
                return ResourceManager.GetString("fmtStrConfirmAdditionalSessionTradingSingle", resourceCulture);
            }
        }
        
        public static string fmtStrConnectionStatus {
            get {
                return ResourceManager.GetString("fmtStrConnectionStatus", resourceCulture);
            }
        }
        
        public static string fmtStrDepositType {
            get {
                return ResourceManager.GetString("fmtStrDepositType", resourceCulture);
            }
        }
        
        public static string fmtStrDuplicateSymbolNamesWarning {
            get {
                return ResourceManager.GetString("fmtStrDuplicateSymbolNamesWarning", resourceCulture);
            }
        }
        
        public static string fmtStrEcomomicCalendarAlertDescription {
            get {
                return ResourceManager.GetString("fmtStrEcomomicCalendarAlertDescription", resourceCulture);
            }
        }
        
        public static string fmtStrEcomomicCalendarAlertName {
            get {
                return ResourceManager.GetString("fmtStrEcomomicCalendarAlertName", resourceCulture);
            }
        }
        
        public static string fmtStrEconomicCalendarItemDescription {
            get {
                return ResourceManager.GetString("fmtStrEconomicCalendarItemDescription", resourceCulture);
            }
        }
        
        public static string fmtStrEmailNotificationNotSentSinceDisabledForCustomAlerts {
            get {
                return ResourceManager.GetString("fmtStrEmailNotificationNotSentSinceDisabledForCustomAlerts", resourceCulture);
            }
        }
        
        public static string fmtStrEnableOldOrderAlertDialogMessage {
            get {
                return ResourceManager.GetString("fmtStrEnableOldOrderAlertDialogMessage", resourceCulture);
            }
        }
        
        public static string fmtStrEnableOldPositionAlertDialogMessage {
            get {
                return ResourceManager.GetString("fmtStrEnableOldPositionAlertDialogMessage", resourceCulture);
            }
        }
        
        public static string fmtStrEquityAlertDescription {
            get {
                return ResourceManager.GetString("fmtStrEquityAlertDescription", resourceCulture);
            }
        }
        
        public static string fmtStrEquityAlertName {
            get {
                return ResourceManager.GetString("fmtStrEquityAlertName", resourceCulture);
            }
        }
        
        public static string fmtStrErrorAddingBot {
            get {
                return ResourceManager.GetString("fmtStrErrorAddingBot", resourceCulture);
            }
        }
        
        public static string fmtStrErrorAddingSymbol {
            get {
                return ResourceManager.GetString("fmtStrErrorAddingSymbol", resourceCulture);
            }
        }
        
        public static string fmtStrErrorBarsDownload {
            get {
                return ResourceManager.GetString("fmtStrErrorBarsDownload", resourceCulture);
            }
        }
        
        public static string fmtStrErrorBarsExport {
            get {
                return ResourceManager.GetString("fmtStrErrorBarsExport", resourceCulture);
            }
        }
        
        public static string fmtStrErrorBarsImport {
            get {
                return ResourceManager.GetString("fmtStrErrorBarsImport", resourceCulture);
            }
        }
        
        public static string fmtStrErrorChangingBotSettings {
            get {
                return ResourceManager.GetString("fmtStrErrorChangingBotSettings", resourceCulture);
            }
        }
        
        public static string fmtStrErrorConnectingToAlgoServer {
            get {
                return ResourceManager.GetString("fmtStrErrorConnectingToAlgoServer", resourceCulture);
            }
        }
        
        public static string fmtStrErrorDownloadingFile {
            get {
                return ResourceManager.GetString("fmtStrErrorDownloadingFile", resourceCulture);
            }
        }
        
        public static string fmtStrErrorDownloadingPackage {
            get {
                return ResourceManager.GetString("fmtStrErrorDownloadingPackage", resourceCulture);
            }
        }
        
        public static string fmtStrErrorDuringEmulation {
            get {
                return ResourceManager.GetString("fmtStrErrorDuringEmulation", resourceCulture);
            }
        }
        
        public static string fmtStrErrorLoadingBacktestResults {
            get {
                return ResourceManager.GetString("fmtStrErrorLoadingBacktestResults", resourceCulture);
            }
        }
        
        public static string fmtStrErrorLoadingConfig {
            get {
                return ResourceManager.GetString("fmtStrErrorLoadingConfig", resourceCulture);
            }
        }
        
        public static string fmtStrErrorOccuredConnectingToPushService {
            get {
                return ResourceManager.GetString("fmtStrErrorOccuredConnectingToPushService", resourceCulture);
            }
        }
        
        public static string fmtStrErrorOccuredRefreshingAuthToken {
            get {
                return ResourceManager.GetString("fmtStrErrorOccuredRefreshingAuthToken", resourceCulture);
            }
        }
        
        public static string fmtStrErrorOccuredSendingPushNotification {
            get {
                return ResourceManager.GetString("fmtStrErrorOccuredSendingPushNotification", resourceCulture);
            }
        }
        
        public static string fmtStrErrorRemovingAllFiles {
            get {
                return ResourceManager.GetString("fmtStrErrorRemovingAllFiles", resourceCulture);
            }
        }
        
        public static string fmtStrErrorRemovingBot {
            get {
                return ResourceManager.GetString("fmtStrErrorRemovingBot", resourceCulture);
            }
        }
        
        public static string fmtStrErrorRemovingFile {
            get {
                return ResourceManager.GetString("fmtStrErrorRemovingFile", resourceCulture);
            }
        }
        
        public static string fmtStrErrorRemovingPackage {
            get {
                return ResourceManager.GetString("fmtStrErrorRemovingPackage", resourceCulture);
            }
        }
        
        public static string fmtStrErrorRemovingSeries {
            get {
                return ResourceManager.GetString("fmtStrErrorRemovingSeries", resourceCulture);
            }
        }
        
        public static string fmtStrErrorRemovingSymbol {
            get {
                return ResourceManager.GetString("fmtStrErrorRemovingSymbol", resourceCulture);
            }
        }
        
        public static string fmtStrErrorSavingConfig {
            get {
                return ResourceManager.GetString("fmtStrErrorSavingConfig", resourceCulture);
            }
        }
        
        public static string fmtStrErrorTicksDownload {
            get {
                return ResourceManager.GetString("fmtStrErrorTicksDownload", resourceCulture);
            }
        }
        
        public static string fmtStrErrorTicksExport {
            get {
                return ResourceManager.GetString("fmtStrErrorTicksExport", resourceCulture);
            }
        }
        
        public static string fmtStrErrorTicksImport {
            get {
                return ResourceManager.GetString("fmtStrErrorTicksImport", resourceCulture);
            }
        }
        
        public static string fmtStrErrorUpdatingSymbol {
            get {
                return ResourceManager.GetString("fmtStrErrorUpdatingSymbol", resourceCulture);
            }
        }
        
        public static string fmtStrErrorUploadingFile {
            get {
                return ResourceManager.GetString("fmtStrErrorUploadingFile", resourceCulture);
            }
        }
        
        public static string fmtStrErrorUploadingPackage {
            get {
                return ResourceManager.GetString("fmtStrErrorUploadingPackage", resourceCulture);
            }
        }
        
        public static string fmtStrExportSeries {
            get {
                return ResourceManager.GetString("fmtStrExportSeries", resourceCulture);
            }
        }
        
        public static string fmtStrExportSeries2 {
            get {
                return ResourceManager.GetString("fmtStrExportSeries2", resourceCulture);
            }
        }
        
        public static string fmtStrFailedToFindIndicatorPackage {
            get {
                return ResourceManager.GetString("fmtStrFailedToFindIndicatorPackage", resourceCulture);
            }
        }
        
        public static string fmtStrFailedToSubscribeToBarssUpdate {
            get {
                return ResourceManager.GetString("fmtStrFailedToSubscribeToBarssUpdate", resourceCulture);
            }
        }
        
        public static string fmtStrFailedToSubscribeToQuotesUpdates {
            get {
                return ResourceManager.GetString("fmtStrFailedToSubscribeToQuotesUpdates", resourceCulture);
            }
        }
        
        public static string fmtStrFdkVersion {
            get {
                return ResourceManager.GetString("fmtStrFdkVersion", resourceCulture);
            }
        }
        
        public static string fmtStrFeeDiscountIn {
            get {
                return ResourceManager.GetString("fmtStrFeeDiscountIn", resourceCulture);
            }
        }
        
        public static string fmtStrFeedNotification {
            get {
                return ResourceManager.GetString("fmtStrFeedNotification", resourceCulture);
            }
        }
        
        public static string fmtStrHitoryRangeFrom {
            get {
                return ResourceManager.GetString("fmtStrHitoryRangeFrom", resourceCulture);
            }
        }
        
        public static string fmtStrHitoryRangeTo {
            get {
                return ResourceManager.GetString("fmtStrHitoryRangeTo", resourceCulture);
            }
        }
        
        public static string fmtStrIndicativePrice {
            get {
                return ResourceManager.GetString("fmtStrIndicativePrice", resourceCulture);
            }
        }
        
        public static string fmtStrIndicativePriceForSymbol {
            get {
                return ResourceManager.GetString("fmtStrIndicativePriceForSymbol", resourceCulture);
            }
        }
        
        public static string fmtStrIndicativePriceForSymbols {
            get {
                return ResourceManager.GetString("fmtStrIndicativePriceForSymbols", resourceCulture);
            }
        }
        
        public static string fmtStrIndicatorAlertLogMessage {
            get {
                return ResourceManager.GetString("fmtStrIndicatorAlertLogMessage", resourceCulture);
            }
        }
        
        public static string fmtStrIndicatorLogMessage {
            get {
                return ResourceManager.GetString("fmtStrIndicatorLogMessage", resourceCulture);
            }
        }
        
        public static string fmtStrInvalidLoginCredentials {
            get {
                return ResourceManager.GetString("fmtStrInvalidLoginCredentials", resourceCulture);
            }
        }
        
        public static string fmtStrLessThanOrEqual {
            get {
                return ResourceManager.GetString("fmtStrLessThanOrEqual", resourceCulture);
            }
        }
        
        public static string fmtStrLogin {
            get {
                return ResourceManager.GetString("fmtStrLogin", resourceCulture);
            }
        }
        
        public static string fmtStrLoginInBanList {
            get {
                return ResourceManager.GetString("fmtStrLoginInBanList", resourceCulture);
            }
        }
        
        public static string fmtStrMarginCallAlertName {
            get {
                return ResourceManager.GetString("fmtStrMarginCallAlertName", resourceCulture);
            }
        }
        
        public static string fmtStrMarginCallRevocationAlertName {
            get {
                return ResourceManager.GetString("fmtStrMarginCallRevocationAlertName", resourceCulture);
            }
        }
        
        public static string fmtStrMarginLevelAlertDescription {
            get {
                return ResourceManager.GetString("fmtStrMarginLevelAlertDescription", resourceCulture);
            }
        }
        
        public static string fmtStrMarginLevelAlertName {
            get {
                return ResourceManager.GetString("fmtStrMarginLevelAlertName", resourceCulture);
            }
        }
        
        public static string fmtStrMarketObd {
            get {
                return ResourceManager.GetString("fmtStrMarketObd", resourceCulture);
            }
        }
        
        public static string fmtStrMarketOrdAccepted {
            get {
                return ResourceManager.GetString("fmtStrMarketOrdAccepted", resourceCulture);
            }
        }
        
        public static string fmtStrMaxNumberOfSymbolsShown {
            get {
                return ResourceManager.GetString("fmtStrMaxNumberOfSymbolsShown", resourceCulture);
            }
        }
        
        public static string fmtStrMustBeGreaterThanOrEqualTo {
            get {
                return ResourceManager.GetString("fmtStrMustBeGreaterThanOrEqualTo", resourceCulture);
            }
        }
        
        public static string fmtStrMustBeLessThanOrEqualTo {
            get {
                return ResourceManager.GetString("fmtStrMustBeLessThanOrEqualTo", resourceCulture);
            }
        }
        
        public static string fmtStrNameValuePair {
            get {
                return ResourceManager.GetString("fmtStrNameValuePair", resourceCulture);
            }
        }
        
        public static string fmtStrNetMarketObd {
            get {
                return ResourceManager.GetString("fmtStrNetMarketObd", resourceCulture);
            }
        }
        
        public static string fmtStrNetPosition {
            get {
                return ResourceManager.GetString("fmtStrNetPosition", resourceCulture);
            }
        }
        
        public static string fmtStrNewOrder {
            get {
                return ResourceManager.GetString("fmtStrNewOrder", resourceCulture);
            }
        }
        
        public static string fmtStrNewOrdRejected {
            get {
                return ResourceManager.GetString("fmtStrNewOrdRejected", resourceCulture);
            }
        }
        
        public static string fmtStrNewOrdRejected1 {
            get {
                return ResourceManager.GetString("fmtStrNewOrdRejected1", resourceCulture);
            }
        }
        
        public static string fmtStrNewOrdVerified {
            get {
                return ResourceManager.GetString("fmtStrNewOrdVerified", resourceCulture);
            }
        }
        
        public static string fmtStrOffQuotes {
            get {
                return ResourceManager.GetString("fmtStrOffQuotes", resourceCulture);
            }
        }
        
        public static string fmtStrOrder {
            get {
                return ResourceManager.GetString("fmtStrOrder", resourceCulture);
            }
        }
        
        public static string fmtStrOrderAccepted {
            get {
                return ResourceManager.GetString("fmtStrOrderAccepted", resourceCulture);
            }
        }
        
        public static string fmtStrOrderActivatedAlertDescription {
            get {
                return ResourceManager.GetString("fmtStrOrderActivatedAlertDescription", resourceCulture);
            }
        }
        
        public static string fmtStrOrderActivatedAlertName {
            get {
                return ResourceManager.GetString("fmtStrOrderActivatedAlertName", resourceCulture);
            }
        }
        
        public static string fmtStrOrderCanceledAlertDescription {
            get {
                return ResourceManager.GetString("fmtStrOrderCanceledAlertDescription", resourceCulture);
            }
        }
        
        public static string fmtStrOrderCanceledAlertName {
            get {
                return ResourceManager.GetString("fmtStrOrderCanceledAlertName", resourceCulture);
            }
        }
        
        public static string fmtStrOrderEntryVersion {
            get {
                return ResourceManager.GetString("fmtStrOrderEntryVersion", resourceCulture);
            }
        }
        
        public static string fmtStrOrderExpire {
            get {
                return ResourceManager.GetString("fmtStrOrderExpire", resourceCulture);
            }
        }
        
        public static string fmtStrOrderExpiredAlertDescription {
            get {
                return ResourceManager.GetString("fmtStrOrderExpiredAlertDescription", resourceCulture);
            }
        }
        
        public static string fmtStrOrderExpiredAlertName {
            get {
                return ResourceManager.GetString("fmtStrOrderExpiredAlertName", resourceCulture);
            }
        }
        
        public static string fmtStrOrderFilledAlertDescription {
            get {
                return ResourceManager.GetString("fmtStrOrderFilledAlertDescription", resourceCulture);
            }
        }
        
        public static string fmtStrOrderFilledAlertName {
            get {
                return ResourceManager.GetString("fmtStrOrderFilledAlertName", resourceCulture);
            }
        }
        
        public static string fmtStrOrderFilledPartiallyAlertName {
            get {
                return ResourceManager.GetString("fmtStrOrderFilledPartiallyAlertName", resourceCulture);
            }
        }
        
        public static string fmtStrOrderModifiedAlertDescription {
            get {
                return ResourceManager.GetString("fmtStrOrderModifiedAlertDescription", resourceCulture);
            }
        }
        
        public static string fmtStrOrderModifiedAlertName {
            get {
                return ResourceManager.GetString("fmtStrOrderModifiedAlertName", resourceCulture);
            }
        }
        
        public static string fmtStrOrderPlacedAlertDescription {
            get {
                return ResourceManager.GetString("fmtStrOrderPlacedAlertDescription", resourceCulture);
            }
        }
        
        public static string fmtStrOrderPlacedAlertName {
            get {
                return ResourceManager.GetString("fmtStrOrderPlacedAlertName", resourceCulture);
            }
        }
        
        public static string fmtStrOrderSL {
            get {
                return ResourceManager.GetString("fmtStrOrderSL", resourceCulture);
            }
        }
        
        public static string fmtStrOrderSplit {
            get {
                return ResourceManager.GetString("fmtStrOrderSplit", resourceCulture);
            }
        }
        
        public static string fmtStrOrderSplitAlertDescription {
            get {
                return ResourceManager.GetString("fmtStrOrderSplitAlertDescription", resourceCulture);
            }
        }
        
        public static string fmtStrOrderSplitAlertName {
            get {
                return ResourceManager.GetString("fmtStrOrderSplitAlertName", resourceCulture);
            }
        }
        
        public static string fmtStrOrderTP {
            get {
                return ResourceManager.GetString("fmtStrOrderTP", resourceCulture);
            }
        }
        
        public static string fmtStrPackagePath {
            get {
                return ResourceManager.GetString("fmtStrPackagePath", resourceCulture);
            }
        }
        
        public static string fmtStrPasswordSuccessfullyChanged {
            get {
                return ResourceManager.GetString("fmtStrPasswordSuccessfullyChanged", resourceCulture);
            }
        }
        
        public static string fmtStrPendingOrderActivated {
            get {
                return ResourceManager.GetString("fmtStrPendingOrderActivated", resourceCulture);
            }
        }
        
        public static string fmtStrPendingOrderCanceled {
            get {
                return ResourceManager.GetString("fmtStrPendingOrderCanceled", resourceCulture);
            }
        }
        
        public static string fmtStrPendingOrderCanceling {
            get {
                return ResourceManager.GetString("fmtStrPendingOrderCanceling", resourceCulture);
            }
        }
        
        public static string fmtStrPendingOrderDone {
            get {
                return ResourceManager.GetString("fmtStrPendingOrderDone", resourceCulture);
            }
        }
        
        public static string fmtStrPendingOrderExecuting {
            get {
                return ResourceManager.GetString("fmtStrPendingOrderExecuting", resourceCulture);
            }
        }
        
        public static string fmtStrPendingOrderExpired {
            get {
                return ResourceManager.GetString("fmtStrPendingOrderExpired", resourceCulture);
            }
        }
        
        public static string fmtStrPendingOrderModified {
            get {
                return ResourceManager.GetString("fmtStrPendingOrderModified", resourceCulture);
            }
        }
        
        public static string fmtStrPendingOrderModifying {
            get {
                return ResourceManager.GetString("fmtStrPendingOrderModifying", resourceCulture);
            }
        }
        
        public static string fmtStrPendingOrderModifyingRejected {
            get {
                return ResourceManager.GetString("fmtStrPendingOrderModifyingRejected", resourceCulture);
            }
        }
        
        public static string fmtStrPendingOrderTriggered {
            get {
                return ResourceManager.GetString("fmtStrPendingOrderTriggered", resourceCulture);
            }
        }
        
        public static string fmtStrPendingOrderTriggeredPartialy {
            get {
                return ResourceManager.GetString("fmtStrPendingOrderTriggeredPartialy", resourceCulture);
            }
        }
        
        public static string fmtStrPerLot {
            get {
                return ResourceManager.GetString("fmtStrPerLot", resourceCulture);
            }
        }
        
        public static string fmtStrPositionCanceled {
            get {
                return ResourceManager.GetString("fmtStrPositionCanceled", resourceCulture);
            }
        }
        
        public static string fmtStrPositionCanceling {
            get {
                return ResourceManager.GetString("fmtStrPositionCanceling", resourceCulture);
            }
        }
        
        public static string fmtStrPositionClosed {
            get {
                return ResourceManager.GetString("fmtStrPositionClosed", resourceCulture);
            }
        }
        
        public static string fmtStrPositionClosedAlertDescription {
            get {
                return ResourceManager.GetString("fmtStrPositionClosedAlertDescription", resourceCulture);
            }
        }
        
        public static string fmtStrPositionClosedAlertName {
            get {
                return ResourceManager.GetString("fmtStrPositionClosedAlertName", resourceCulture);
            }
        }
        
        public static string fmtStrPositionClosedAt {
            get {
                return ResourceManager.GetString("fmtStrPositionClosedAt", resourceCulture);
            }
        }
        
        public static string fmtStrPositionClosedPartiallyAlertDescription {
            get {
                return ResourceManager.GetString("fmtStrPositionClosedPartiallyAlertDescription", resourceCulture);
            }
        }
        
        public static string fmtStrPositionClosedPartiallyAlertName {
            get {
                return ResourceManager.GetString("fmtStrPositionClosedPartiallyAlertName", resourceCulture);
            }
        }
        
        public static string fmtStrPositionClosedPartialy1 {
            get {
                return ResourceManager.GetString("fmtStrPositionClosedPartialy1", resourceCulture);
            }
        }
        
        public static string fmtStrPositionClosedPartialy2 {
            get {
                return ResourceManager.GetString("fmtStrPositionClosedPartialy2", resourceCulture);
            }
        }
        
        public static string fmtStrPositionClosedPartialy3 {
            get {
                return ResourceManager.GetString("fmtStrPositionClosedPartialy3", resourceCulture);
            }
        }
        
        public static string fmtStrPositionClosedShortAlertDescription {
            get {
                return ResourceManager.GetString("fmtStrPositionClosedShortAlertDescription", resourceCulture);
            }
        }
        
        public static string fmtStrPositionClosing {
            get {
                return ResourceManager.GetString("fmtStrPositionClosing", resourceCulture);
            }
        }
        
        public static string fmtStrPositionClosingRejected {
            get {
                return ResourceManager.GetString("fmtStrPositionClosingRejected", resourceCulture);
            }
        }
        
        public static string fmtStrPositionDone {
            get {
                return ResourceManager.GetString("fmtStrPositionDone", resourceCulture);
            }
        }
        
        public static string fmtStrPositionExecuting {
            get {
                return ResourceManager.GetString("fmtStrPositionExecuting", resourceCulture);
            }
        }
        
        public static string fmtStrPositionModified {
            get {
                return ResourceManager.GetString("fmtStrPositionModified", resourceCulture);
            }
        }
        
        public static string fmtStrPositionModifiedAlertDescription {
            get {
                return ResourceManager.GetString("fmtStrPositionModifiedAlertDescription", resourceCulture);
            }
        }
    }
}
