namespace StringsResources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Strings {
        
        public static string fmtStrPositionModifiedAlertName {
            get {
                return ResourceManager.GetString("fmtStrPositionModifiedAlertName", resourceCulture);
            }
        }
        
        public static string fmtStrPositionModifiedChargedSwap {
            get {
                return ResourceManager.GetString("fmtStrPositionModifiedChargedSwap", resourceCulture);
            }
        }
        
        public static string fmtStrPositionModifying {
            get {
                return ResourceManager.GetString("fmtStrPositionModifying", resourceCulture);
            }
        }
        
        public static string fmtStrPositionModifyingRejected {
            get {
                return ResourceManager.GetString("fmtStrPositionModifyingRejected", resourceCulture);
            }
        }
        
        public static string fmtStrPositionPlacedAlertDescription {
            get {
                return ResourceManager.GetString("fmtStrPositionPlacedAlertDescription", resourceCulture);
            }
        }
        
        public static string fmtStrPositionPlacedAlertName {
            get {
                return ResourceManager.GetString("fmtStrPositionPlacedAlertName", resourceCulture);
            }
        }
        
        public static string fmtStrPositionRejected {
            get {
                return ResourceManager.GetString("fmtStrPositionRejected", resourceCulture);
            }
        }
        
        public static string fmtStrPositionSplit {
            get {
                return ResourceManager.GetString("fmtStrPositionSplit", resourceCulture);
            }
        }
        
        public static string fmtStrPositionSplitAlertDescription {
            get {
                return ResourceManager.GetString("fmtStrPositionSplitAlertDescription", resourceCulture);
            }
        }
        
        public static string fmtStrPositionSplitAlertName {
            get {
                return ResourceManager.GetString("fmtStrPositionSplitAlertName", resourceCulture);
            }
        }
        
        public static string fmtStrPositionSwapChargedAlertDescription {
            get {
                return ResourceManager.GetString("fmtStrPositionSwapChargedAlertDescription", resourceCulture);
            }
        }
        
        public static string fmtStrPositionSwapChargedAlertName {
            get {
                return ResourceManager.GetString("fmtStrPositionSwapChargedAlertName", resourceCulture);
            }
        }
        
        public static string fmtStrPriceMovement {
            get {
                return ResourceManager.GetString("fmtStrPriceMovement", resourceCulture);
            }
        }
        
        public static string fmtStrProblemsWithAccManagementService {
            get {
                return ResourceManager.GetString("fmtStrProblemsWithAccManagementService", resourceCulture);
            }
        }
        
        public static string fmtStrProblemsWithAlertServiceConnection {
            get {
                return ResourceManager.GetString("fmtStrProblemsWithAlertServiceConnection", resourceCulture);
            }
        }
        
        public static string fmtStrProblemsWithFeedConnection {
            get {
                return ResourceManager.GetString("fmtStrProblemsWithFeedConnection", resourceCulture);
            }
        }
        
        public static string fmtStrProblemsWithPushServiceConnection {
            get {
                return ResourceManager.GetString("fmtStrProblemsWithPushServiceConnection", resourceCulture);
            }
        }
        
        public static string fmtStrProblemsWithRegistrationService {
            get {
                return ResourceManager.GetString("fmtStrProblemsWithRegistrationService", resourceCulture);
            }
        }
        
        public static string fmtStrProblemsWithSslForAccFundingService {
            get {
                return ResourceManager.GetString("fmtStrProblemsWithSslForAccFundingService", resourceCulture);
            }
        }
        
        public static string fmtStrProblemsWithSslForAccManagementService {
            get {
                return ResourceManager.GetString("fmtStrProblemsWithSslForAccManagementService", resourceCulture);
            }
        }
        
        public static string fmtStrProblemsWithSslForAlertService {
            get {
                return ResourceManager.GetString("fmtStrProblemsWithSslForAlertService", resourceCulture);
            }
        }
        
        public static string fmtStrProblemsWithSslForPushService {
            get {
                return ResourceManager.GetString("fmtStrProblemsWithSslForPushService", resourceCulture);
            }
        }
        
        public static string fmtStrProblemsWithSslForRegistrationService {
            get {
                return ResourceManager.GetString("fmtStrProblemsWithSslForRegistrationService", resourceCulture);
            }
        }
        
        public static string fmtStrProblemsWithSslForUpdateService {
            get {
                return ResourceManager.GetString("fmtStrProblemsWithSslForUpdateService", resourceCulture);
            }
        }
        
        public static string fmtStrProblemsWithSslOnFeed {
            get {
                return ResourceManager.GetString("fmtStrProblemsWithSslOnFeed", resourceCulture);
            }
        }
        
        public static string fmtStrProblemsWithSslOnFeedAndTrade {
            get {
                return ResourceManager.GetString("fmtStrProblemsWithSslOnFeedAndTrade", resourceCulture);
            }
        }
        
        public static string fmtStrProblemsWithSslOnTrade {
            get {
                return ResourceManager.GetString("fmtStrProblemsWithSslOnTrade", resourceCulture);
            }
        }
        
        public static string fmtStrProblemsWithTradeConnection {
            get {
                return ResourceManager.GetString("fmtStrProblemsWithTradeConnection", resourceCulture);
            }
        }
        
        public static string fmtStrProblemsWithUpdateService {
            get {
                return ResourceManager.GetString("fmtStrProblemsWithUpdateService", resourceCulture);
            }
        }
        
        public static string fmtStrProcessingBarsDownload {
            get {
                return ResourceManager.GetString("fmtStrProcessingBarsDownload", resourceCulture);
            }
        }
        
        public static string fmtStrProcessingBarsExport {
            get {
                return ResourceManager.GetString("fmtStrProcessingBarsExport", resourceCulture);
            }
        }
        
        public static string fmtStrProcessingBarsImport {
            get {
                return ResourceManager.GetString("fmtStrProcessingBarsImport", resourceCulture);
            }
        }
        
        public static string fmtStrProcessingTicksDownload {
            get {
                return ResourceManager.GetString("fmtStrProcessingTicksDownload", resourceCulture);
            }
        }
        
        public static string fmtStrProcessingTicksExport {
            get {
                return ResourceManager.GetString("fmtStrProcessingTicksExport", resourceCulture);
            }
        }
        
        public static string fmtStrProcessingTicksImport {
            get {
                return ResourceManager.GetString("fmtStrProcessingTicksImport", resourceCulture);
            }
        }
        
        public static string fmtStrPushNotificationNotSentSinceDisabled {
            get {
                return ResourceManager.GetString("fmtStrPushNotificationNotSentSinceDisabled", resourceCulture);
            }
        }
        
        public static string fmtStrPushNotificationNotSentSinceDisabledForCustomAlerts {
            get {
                return ResourceManager.GetString("fmtStrPushNotificationNotSentSinceDisabledForCustomAlerts", resourceCulture);
            }
        }
        
        public static string fmtStrPushNotificationSentSuccessfully {
            get {
                return ResourceManager.GetString("fmtStrPushNotificationSentSuccessfully", resourceCulture);
            }
        }
        
        public static string fmtStrPushNotificationTitle {
            get {
                return ResourceManager.GetString("fmtStrPushNotificationTitle", resourceCulture);
            }
        }
        
        public static string fmtStrPushServiceAddressIsNotSpecified {
            get {
                return ResourceManager.GetString("fmtStrPushServiceAddressIsNotSpecified", resourceCulture);
            }
        }
        
        public static string fmtStrQuoteDelayDetectedWarning {
            get {
                return ResourceManager.GetString("fmtStrQuoteDelayDetectedWarning", resourceCulture);
            }
        }
        
        public static string fmtStrQuoteFeedVersion {
            get {
                return ResourceManager.GetString("fmtStrQuoteFeedVersion", resourceCulture);
            }
        }
        
        public static string fmtStrQuoteStoreVersion {
            get {
                return ResourceManager.GetString("fmtStrQuoteStoreVersion", resourceCulture);
            }
        }
        
        public static string fmtStrRequestedHistoryPeriod {
            get {
                return ResourceManager.GetString("fmtStrRequestedHistoryPeriod", resourceCulture);
            }
        }
        
        public static string fmtStrReversePosition {
            get {
                return ResourceManager.GetString("fmtStrReversePosition", resourceCulture);
            }
        }
        
        public static string fmtStrRoundDownToTradeStepPrecisionPlural {
            get {
                return ResourceManager.GetString("fmtStrRoundDownToTradeStepPrecisionPlural", resourceCulture);
            }
        }
        
        public static string fmtStrRoundDownToTradeStepPrecisionSingle {
            get {
                return ResourceManager.GetString("fmtStrRoundDownToTradeStepPrecisionSingle", resourceCulture);
            }
        }
        
        public static string fmtStrSellAsset {
            get {
                return ResourceManager.GetString("fmtStrSellAsset", resourceCulture);
            }
        }
        
        public static string fmtStrServerCertificateValidationFailed {
            get {
                return ResourceManager.GetString("fmtStrServerCertificateValidationFailed", resourceCulture);
            }
        }
        
        public static string fmtStrServerLogin {
            get {
                return ResourceManager.GetString("fmtStrServerLogin", resourceCulture);
            }
        }
        
        public static string fmtStrSettingPlugin {
            get {
                return ResourceManager.GetString("fmtStrSettingPlugin", resourceCulture);
            }
        }
        
        public static string fmtStrSomeAssetsLessThanMinTradeAmountPlural {
            get {
                return ResourceManager.GetString("fmtStrSomeAssetsLessThanMinTradeAmountPlural", resourceCulture);
            }
        }
        
        public static string fmtStrSomeAssetsLessThanMinTradeAmountSingle {
            get {
                return ResourceManager.GetString("fmtStrSomeAssetsLessThanMinTradeAmountSingle", resourceCulture);
            }
        }
        
        public static string fmtStrSomeRequestedAssetsNotSold {
            get {
                return ResourceManager.GetString("fmtStrSomeRequestedAssetsNotSold", resourceCulture);
            }
        }
        
        public static string fmtStrSpecifiedDisplayNameAlreadyExists {
            get {
                return ResourceManager.GetString("fmtStrSpecifiedDisplayNameAlreadyExists", resourceCulture);
            }
        }
        
        public static string fmtStrSpecifiedLoginAlreadyExists {
            get {
                return ResourceManager.GetString("fmtStrSpecifiedLoginAlreadyExists", resourceCulture);
            }
        }
        
        public static string fmtStrSplitDescription {
            get {
                return ResourceManager.GetString("fmtStrSplitDescription", resourceCulture);
            }
        }
        
        public static string fmtStrSpreadAchievedValueNotification {
            get {
                return ResourceManager.GetString("fmtStrSpreadAchievedValueNotification", resourceCulture);
            }
        }
        
        public static string fmtStrSpreadBecameEqualTo {
            get {
                return ResourceManager.GetString("fmtStrSpreadBecameEqualTo", resourceCulture);
            }
        }
        
        public static string fmtStrSpreadDownToday {
            get {
                return ResourceManager.GetString("fmtStrSpreadDownToday", resourceCulture);
            }
        }
        
        public static string fmtStrSpreadDownTodayDescription {
            get {
                return ResourceManager.GetString("fmtStrSpreadDownTodayDescription", resourceCulture);
            }
        }
        
        public static string fmtStrSpreadDownTodayNotification {
            get {
                return ResourceManager.GetString("fmtStrSpreadDownTodayNotification", resourceCulture);
            }
        }
        
        public static string fmtStrSpreadUpToday {
            get {
                return ResourceManager.GetString("fmtStrSpreadUpToday", resourceCulture);
            }
        }
        
        public static string fmtStrSpreadUpTodayDescription {
            get {
                return ResourceManager.GetString("fmtStrSpreadUpTodayDescription", resourceCulture);
            }
        }
        
        public static string fmtStrSpreadUpTodayNotification {
            get {
                return ResourceManager.GetString("fmtStrSpreadUpTodayNotification", resourceCulture);
            }
        }
        
        public static string fmtStrSpreadWentAbove {
            get {
                return ResourceManager.GetString("fmtStrSpreadWentAbove", resourceCulture);
            }
        }
        
        public static string fmtStrSpreadWentBelow {
            get {
                return ResourceManager.GetString("fmtStrSpreadWentBelow", resourceCulture);
            }
        }
        
        public static string fmtStrStopOutAlertDescription {
            get {
                return ResourceManager.GetString("fmtStrStopOutAlertDescription", resourceCulture);
            }
        }
        
        public static string fmtStrStopOutAlertName {
            get {
                return ResourceManager.GetString("fmtStrStopOutAlertName", resourceCulture);
            }
        }
        
        public static string fmtStrStopOutAlertNotification {
            get {
                return ResourceManager.GetString("fmtStrStopOutAlertNotification", resourceCulture);
            }
        }
        
        public static string fmtStrStringsShouldDiffer {
            get {
                return ResourceManager.GetString("fmtStrStringsShouldDiffer", resourceCulture);
            }
        }
        
        public static string fmtStrSuccessfulSslValidation {
            get {
                return ResourceManager.GetString("fmtStrSuccessfulSslValidation", resourceCulture);
            }
        }
        
        public static string fmtStrSuccessfulSslValidationForAccFundingService {
            get {
                return ResourceManager.GetString("fmtStrSuccessfulSslValidationForAccFundingService", resourceCulture);
            }
        }
        
        public static string fmtStrSuccessfulSslValidationForAccManagementService {
            get {
                return ResourceManager.GetString("fmtStrSuccessfulSslValidationForAccManagementService", resourceCulture);
            }
        }
        
        public static string fmtStrSuccessfulSslValidationForAlertService {
            get {
                return ResourceManager.GetString("fmtStrSuccessfulSslValidationForAlertService", resourceCulture);
            }
        }
        
        public static string fmtStrSuccessfulSslValidationForPushService {
            get {
                return ResourceManager.GetString("fmtStrSuccessfulSslValidationForPushService", resourceCulture);
            }
        }
        
        public static string fmtStrSuccessfulSslValidationForRegistrationService {
            get {
                return ResourceManager.GetString("fmtStrSuccessfulSslValidationForRegistrationService", resourceCulture);
            }
        }
        
        public static string fmtStrSuccessfulSslValidationForUpdateService {
            get {
                return ResourceManager.GetString("fmtStrSuccessfulSslValidationForUpdateService", resourceCulture);
            }
        }
        
        public static string fmtStrSuccessfulSslValidationOnFeed {
            get {
                return ResourceManager.GetString("fmtStrSuccessfulSslValidationOnFeed", resourceCulture);
            }
        }
        
        public static string fmtStrSuccessfulSslValidationOnFeedAndTrade {
            get {
                return ResourceManager.GetString("fmtStrSuccessfulSslValidationOnFeedAndTrade", resourceCulture);
            }
        }
        
        public static string fmtStrSuccessfulSslValidationOnTrade {
            get {
                return ResourceManager.GetString("fmtStrSuccessfulSslValidationOnTrade", resourceCulture);
            }
        }
        
        public static string fmtStrSymbolChangedReviewTradingConditions {
            get {
                return ResourceManager.GetString("fmtStrSymbolChangedReviewTradingConditions", resourceCulture);
            }
        }
        
        public static string fmtStrSymbolTradingModeChangedAlertDescription {
            get {
                return ResourceManager.GetString("fmtStrSymbolTradingModeChangedAlertDescription", resourceCulture);
            }
        }
        
        public static string fmtStrSymbolTradingModeChangedAlertName {
            get {
                return ResourceManager.GetString("fmtStrSymbolTradingModeChangedAlertName", resourceCulture);
            }
        }
        
        public static string fmtStrSymbolTradingModeChangedGroupedAlertDescription {
            get {
                return ResourceManager.GetString("fmtStrSymbolTradingModeChangedGroupedAlertDescription", resourceCulture);
            }
        }
        
        public static string fmtStrSymbolTradingScheduleChangedAlertDescription {
            get {
                return ResourceManager.GetString("fmtStrSymbolTradingScheduleChangedAlertDescription", resourceCulture);
            }
        }
        
        public static string fmtStrTelegramNotificationNotSentSinceDisabledForCustomAlerts {
            get {
                return ResourceManager.GetString("fmtStrTelegramNotificationNotSentSinceDisabledForCustomAlerts", resourceCulture);
            }
        }
        
        public static string fmtStrTestAlertTitle {
            get {
                return ResourceManager.GetString("fmtStrTestAlertTitle", resourceCulture);
            }
        }
        
        public static string fmtStrTimeAlertAchievedDescription {
            get {
                return ResourceManager.GetString("fmtStrTimeAlertAchievedDescription", resourceCulture);
            }
        }
        
        public static string fmtStrTimeframeModelClosePrices {
            get {
                return ResourceManager.GetString("fmtStrTimeframeModelClosePrices", resourceCulture);
            }
        }
        
        public static string fmtStrTimeIntervalMilliseconds {
            get {
                return ResourceManager.GetString("fmtStrTimeIntervalMilliseconds", resourceCulture);
            }
        }
        
        public static string fmtStrTimeIntervalSeconds {
            get {
                return ResourceManager.GetString("fmtStrTimeIntervalSeconds", resourceCulture);
            }
        }
        
        public static string fmtStrTimeKindWithOffset {
            get {
                return ResourceManager.GetString("fmtStrTimeKindWithOffset", resourceCulture);
            }
        }
        
        public static string fmtStrTotalAcquired {
            get {
                return ResourceManager.GetString("fmtStrTotalAcquired", resourceCulture);
            }
        }
        
        public static string fmtStrTradeCaptureVersion {
            get {
                return ResourceManager.GetString("fmtStrTradeCaptureVersion", resourceCulture);
            }
        }
        
        public static string fmtStrTradeNotification {
            get {
                return ResourceManager.GetString("fmtStrTradeNotification", resourceCulture);
            }
        }
        
        public static string fmtStrTradeSessionIsClosedForSymbol {
            get {
                return ResourceManager.GetString("fmtStrTradeSessionIsClosedForSymbol", resourceCulture);
            }
        }
        
        public static string fmtStrTradeSessionIsClosedForSymbolsPlural {
            get {
                return ResourceManager.GetString("fmtStrTradeSessionIsClosedForSymbolsPlural", resourceCulture);
            }
        }
        
        public static string fmtStrTwoFaAlgoServerMessage {
            get {
                return ResourceManager.GetString("fmtStrTwoFaAlgoServerMessage", resourceCulture);
            }
        }
        
        public static string fmtStrTwoMessages {
            get {
                return ResourceManager.GetString("fmtStrTwoMessages", resourceCulture);
            }
        }
        
        public static string fmtStrUpdateAgentVersion {
            get {
                return ResourceManager.GetString("fmtStrUpdateAgentVersion", resourceCulture);
            }
        }
        
        public static string fmtStrValueBeGreaterThan {
            get {
                return ResourceManager.GetString("fmtStrValueBeGreaterThan", resourceCulture);
            }
        }
        
        public static string fmtStrValueBeGreaterThanOrEqualTo {
            get {
                return ResourceManager.GetString("fmtStrValueBeGreaterThanOrEqualTo", resourceCulture);
            }
        }
        
        public static string fmtStrValueMustBeInRange {
            get {
                return ResourceManager.GetString("fmtStrValueMustBeInRange", resourceCulture);
            }
        }
        
        public static string fmtStrValueOutOfTotal {
            get {
                return ResourceManager.GetString("fmtStrValueOutOfTotal", resourceCulture);
            }
        }
        
        public static string fmtStrVersionWithBuild {
            get {
                return ResourceManager.GetString("fmtStrVersionWithBuild", resourceCulture);
            }
        }
        
        public static string folder {
            get {
                return ResourceManager.GetString("folder", resourceCulture);
            }
        }
        
        public static string folderName {
            get {
                return ResourceManager.GetString("folderName", resourceCulture);
            }
        }
        
        public static string folderSizeFormatInGb {
            get {
                return ResourceManager.GetString("folderSizeFormatInGb", resourceCulture);
            }
        }
        
        public static string folderSizeUnit {
            get {
                return ResourceManager.GetString("folderSizeUnit", resourceCulture);
            }
        }
        
        public static string folderWillCleanAfterRestart {
            get {
                return ResourceManager.GetString("folderWillCleanAfterRestart", resourceCulture);
            }
        }
        
        public static string forcedUpdateMessage {
            get {
                return ResourceManager.GetString("forcedUpdateMessage", resourceCulture);
            }
        }
        
        public static string forColon {
            get {
                return ResourceManager.GetString("forColon", resourceCulture);
            }
        }
        
        public static string foregroundColor {
            get {
                return ResourceManager.GetString("foregroundColor", resourceCulture);
            }
        }
        
        public static string forex {
            get {
                return ResourceManager.GetString("forex", resourceCulture);
            }
        }
        
        public static string forexAnalytics {
            get {
                return ResourceManager.GetString("forexAnalytics", resourceCulture);
            }
        }
        
        public static string formatApiHubAddressIsEmptyInServer {
            get {
                return ResourceManager.GetString("formatApiHubAddressIsEmptyInServer", resourceCulture);
            }
        }
        
        public static string formatFractVolumeLots {
            get {
                return ResourceManager.GetString("formatFractVolumeLots", resourceCulture);
            }
        }
        
        public static string formatMobileHubAddressIsEmptyInServer {
            get {
                return ResourceManager.GetString("formatMobileHubAddressIsEmptyInServer", resourceCulture);
            }
        }
        
        public static string formatOrderRejected {
            get {
                return ResourceManager.GetString("formatOrderRejected", resourceCulture);
            }
        }
        
        public static string formatRequestCancelMarketObd {
            get {
                return ResourceManager.GetString("formatRequestCancelMarketObd", resourceCulture);
            }
        }
        
        public static string formatRequestCancelOrder {
            get {
                return ResourceManager.GetString("formatRequestCancelOrder", resourceCulture);
            }
        }
        
        public static string formatRequestCancelOrderRejected {
            get {
                return ResourceManager.GetString("formatRequestCancelOrderRejected", resourceCulture);
            }
        }
        
        public static string formatRequestClosePosition {
            get {
                return ResourceManager.GetString("formatRequestClosePosition", resourceCulture);
            }
        }
        
        public static string formatRequestClosePositionBy {
            get {
                return ResourceManager.GetString("formatRequestClosePositionBy", resourceCulture);
            }
        }
        
        public static string formatRequestClosePositionByRejected {
            get {
                return ResourceManager.GetString("formatRequestClosePositionByRejected", resourceCulture);
            }
        }
        
        public static string formatRequestClosePositionRejected {
            get {
                return ResourceManager.GetString("formatRequestClosePositionRejected", resourceCulture);
            }
        }
        
        public static string formatRequestModifyOrder {
            get {
                return ResourceManager.GetString("formatRequestModifyOrder", resourceCulture);
            }
        }
        
        public static string formatRequestModifyOrderRejected {
            get {
                return ResourceManager.GetString("formatRequestModifyOrderRejected", resourceCulture);
            }
        }
        
        public static string formatRequestModifySecondMarketObdOrder {
            get {
                return ResourceManager.GetString("formatRequestModifySecondMarketObdOrder", resourceCulture);
            }
        }
        
        public static string formatRequestModifySecondMarketObdOrderRejected {
            get {
                return ResourceManager.GetString("formatRequestModifySecondMarketObdOrderRejected", resourceCulture);
            }
        }
        
        public static string formatRequestNewMarketObdStrategy {
            get {
                return ResourceManager.GetString("formatRequestNewMarketObdStrategy", resourceCulture);
            }
        }
        
        public static string formatRequestNewMarketObdStrategyRejected {
            get {
                return ResourceManager.GetString("formatRequestNewMarketObdStrategyRejected", resourceCulture);
            }
        }
        
        public static string formatRequestNewOrder {
            get {
                return ResourceManager.GetString("formatRequestNewOrder", resourceCulture);
            }
        }
        
        public static string formatRequestNewOrderRejected {
            get {
                return ResourceManager.GetString("formatRequestNewOrderRejected", resourceCulture);
            }
        }
        
        public static string formatRequestNewSecondMarketObdOrder {
            get {
                return ResourceManager.GetString("formatRequestNewSecondMarketObdOrder", resourceCulture);
            }
        }
        
        public static string formatRequestNewSecondMarketObdOrderRejected {
            get {
                return ResourceManager.GetString("formatRequestNewSecondMarketObdOrderRejected", resourceCulture);
            }
        }
        
        public static string formatVolumeLot {
            get {
                return ResourceManager.GetString("formatVolumeLot", resourceCulture);
            }
        }
        
        public static string formatVolumeLots {
            get {
                return ResourceManager.GetString("formatVolumeLots", resourceCulture);
            }
        }
        
        public static string Frankfurt {
            get {
                return ResourceManager.GetString("Frankfurt", resourceCulture);
            }
        }
        
        public static string freeMargin {
            get {
                return ResourceManager.GetString("freeMargin", resourceCulture);
            }
        }
        
        public static string French {
            get {
                return ResourceManager.GetString("French", resourceCulture);
            }
        }
        
        public static string friday {
            get {
                return ResourceManager.GetString("friday", resourceCulture);
            }
        }
        
        public static string frmtChartTradeLineContextMenuHeader {
            get {
                return ResourceManager.GetString("frmtChartTradeLineContextMenuHeader", resourceCulture);
            }
        }
        
        public static string from {
            get {
                return ResourceManager.GetString("from", resourceCulture);
            }
        }
        
        public static string fromAddress {
            get {
                return ResourceManager.GetString("fromAddress", resourceCulture);
            }
        }
        
        public static string fromFactor {
            get {
                return ResourceManager.GetString("fromFactor", resourceCulture);
            }
        }
        
        public static string fromPath {
            get {
                return ResourceManager.GetString("fromPath", resourceCulture);
            }
        }
        
        public static string fullName {
            get {
                return ResourceManager.GetString("fullName", resourceCulture);
            }
        }
        
        public static string fullScreen {
            get {
                return ResourceManager.GetString("fullScreen", resourceCulture);
            }
        }
        
        public static string fundOwnerships {
            get {
                return ResourceManager.GetString("fundOwnerships", resourceCulture);
            }
        }
        
        public static string fundsTransfer {
            get {
                return ResourceManager.GetString("fundsTransfer", resourceCulture);
            }
        }
        
        public static string fxCopyRightLink {
            get {
                return ResourceManager.GetString("fxCopyRightLink", resourceCulture);
            }
        }
        
        public static string fxCopyRightNotice {
            get {
                return ResourceManager.GetString("fxCopyRightNotice", resourceCulture);
            }
        }
        
        public static string fxCopyRightNotice2 {
            get {
                return ResourceManager.GetString("fxCopyRightNotice2", resourceCulture);
            }
        }
        
        public static string fxCopyRightText {
            get {
                return ResourceManager.GetString("fxCopyRightText", resourceCulture);
            }
        }
        
        public static string fxLicenseAgreementLink {
            get {
                return ResourceManager.GetString("fxLicenseAgreementLink", resourceCulture);
            }
        }
        
        public static string fxLicenseAgreementText {
            get {
                return ResourceManager.GetString("fxLicenseAgreementText", resourceCulture);
            }
        }
        
        public static string gann {
            get {
                return ResourceManager.GetString("gann", resourceCulture);
            }
        }
        
        public static string gannFan {
            get {
                return ResourceManager.GetString("gannFan", resourceCulture);
            }
        }
        
        public static string gannGrid {
            get {
                return ResourceManager.GetString("gannGrid", resourceCulture);
            }
        }
        
        public static string gannLine {
            get {
                return ResourceManager.GetString("gannLine", resourceCulture);
            }
        }
        
        public static string generic {
            get {
                return ResourceManager.GetString("generic", resourceCulture);
            }
        }
        
        public static string German {
            get {
                return ResourceManager.GetString("German", resourceCulture);
            }
        }
        
        public static string Germany {
            get {
                return ResourceManager.GetString("Germany", resourceCulture);
            }
        }
        
        public static string GermanyEU {
            get {
                return ResourceManager.GetString("GermanyEU", resourceCulture);
            }
        }
        
        public static string get {
            get {
                return ResourceManager.GetString("get", resourceCulture);
            }
        }
        
        public static string getHelp {
            get {
                return ResourceManager.GetString("getHelp", resourceCulture);
            }
        }
        
        public static string goodRating {
            get {
                return ResourceManager.GetString("goodRating", resourceCulture);
            }
        }
        
        public static string GoodTillCancel {
            get {
                return ResourceManager.GetString("GoodTillCancel", resourceCulture);
            }
        }
        
        public static string GoodTillCancel_Abbreviation {
            get {
                return ResourceManager.GetString("GoodTillCancel_Abbreviation", resourceCulture);
            }
        }
        
        public static string GoodTillDate {
            get {
                return ResourceManager.GetString("GoodTillDate", resourceCulture);
            }
        }
        
        public static string GoodTillDate_Abbreviation {
            get {
                return ResourceManager.GetString("GoodTillDate_Abbreviation", resourceCulture);
            }
        }
        
        public static string goodwill {
            get {
                return ResourceManager.GetString("goodwill", resourceCulture);
            }
        }
        
        public static string goToDate {
            get {
                return ResourceManager.GetString("goToDate", resourceCulture);
            }
        }
        
        public static string goToToday {
            get {
                return ResourceManager.GetString("goToToday", resourceCulture);
            }
        }
        
        public static string graph {
            get {
                return ResourceManager.GetString("graph", resourceCulture);
            }
        }
        
        public static string grid {
            get {
                return ResourceManager.GetString("grid", resourceCulture);
            }
        }
        
        public static string gridColor {
            get {
                return ResourceManager.GetString("gridColor", resourceCulture);
            }
        }
        
        public static string gross {
            get {
                return ResourceManager.GetString("gross", resourceCulture);
            }
        }
        
        public static string grossDeltaPL {
            get {
                return ResourceManager.GetString("grossDeltaPL", resourceCulture);
            }
        }
        
        public static string grossDeltaProfitLossColon {
            get {
                return ResourceManager.GetString("grossDeltaProfitLossColon", resourceCulture);
            }
        }
        
        public static string grossLoss {
            get {
                return ResourceManager.GetString("grossLoss", resourceCulture);
            }
        }
        
        public static string grossPL {
            get {
                return ResourceManager.GetString("grossPL", resourceCulture);
            }
        }
        
        public static string grossPLInPoints {
            get {
                return ResourceManager.GetString("grossPLInPoints", resourceCulture);
            }
        }
        
        public static string grossProfit {
            get {
                return ResourceManager.GetString("grossProfit", resourceCulture);
            }
        }
        
        public static string grossProfitLossColon {
            get {
                return ResourceManager.GetString("grossProfitLossColon", resourceCulture);
            }
        }
        
        public static string grossRate {
            get {
                return ResourceManager.GetString("grossRate", resourceCulture);
            }
        }
        
        public static string groupBy {
            get {
                return ResourceManager.GetString("groupBy", resourceCulture);
            }
        }
        
        public static string groupBySymbol {
            get {
                return ResourceManager.GetString("groupBySymbol", resourceCulture);
            }
        }
        
        public static string groupDescription {
            get {
                return ResourceManager.GetString("groupDescription", resourceCulture);
            }
        }
        
        public static string gtcOco {
            get {
                return ResourceManager.GetString("gtcOco", resourceCulture);
            }
        }
        
        public static string H1 {
            get {
                return ResourceManager.GetString("H1", resourceCulture);
            }
        }
        
        public static string H4 {
            get {
                return ResourceManager.GetString("H4", resourceCulture);
            }
        }
        
        public static string hColon {
            get {
                return ResourceManager.GetString("hColon", resourceCulture);
            }
        }
        
        public static string heatMap {
            get {
                return ResourceManager.GetString("heatMap", resourceCulture);
            }
        }
        
        public static string help {
            get {
                return ResourceManager.GetString("help", resourceCulture);
            }
        }
        
        public static string hidden {
            get {
                return ResourceManager.GetString("hidden", resourceCulture);
            }
        }
        
        public static string hidden1 {
            get {
                return ResourceManager.GetString("hidden1", resourceCulture);
            }
        }
        
        public static string hiddenLimitOrderLockedVolumeFactor {
            get {
                return ResourceManager.GetString("hiddenLimitOrderLockedVolumeFactor", resourceCulture);
            }
        }
        
        public static string hiddenLimitOrderMarginFactor {
            get {
                return ResourceManager.GetString("hiddenLimitOrderMarginFactor", resourceCulture);
            }
        }
        
        public static string hide {
            get {
                return ResourceManager.GetString("hide", resourceCulture);
            }
        }
        
        public static string hideAll {
            get {
                return ResourceManager.GetString("hideAll", resourceCulture);
            }
        }
        
        public static string hideAllNonTradable {
            get {
                return ResourceManager.GetString("hideAllNonTradable", resourceCulture);
            }
        }
        
        public static string hideFilter {
            get {
                return ResourceManager.GetString("hideFilter", resourceCulture);
            }
        }
        
        public static string hideSeriesBtn {
            get {
                return ResourceManager.GetString("hideSeriesBtn", resourceCulture);
            }
        }
    }
}
