namespace StringsResources {
    public partial class Strings {
        
        public static string allRequestedAssetsSold {
            get {
                return ResourceManager.GetString("allRequestedAssetsSold", resourceCulture);
            }
        }
        
        public static string allSymbols {
            get {
                return ResourceManager.GetString("allSymbols", resourceCulture);
            }
        }
        
        public static string allTrades {
            get {
                return ResourceManager.GetString("allTrades", resourceCulture);
            }
        }
        
        public static string alreadyExists {
            get {
                return ResourceManager.GetString("alreadyExists", resourceCulture);
            }
        }
        
        public static string amount {
            get {
                return ResourceManager.GetString("amount", resourceCulture);
            }
        }
        
        public static string amountColon {
            get {
                return ResourceManager.GetString("amountColon", resourceCulture);
            }
        }
        
        public static string amountFilled {
            get {
                return ResourceManager.GetString("amountFilled", resourceCulture);
            }
        }
        
        public static string amountInProfitCcy {
            get {
                return ResourceManager.GetString("amountInProfitCcy", resourceCulture);
            }
        }
        
        public static string amountRemaining {
            get {
                return ResourceManager.GetString("amountRemaining", resourceCulture);
            }
        }
        
        public static string amountRequested {
            get {
                return ResourceManager.GetString("amountRequested", resourceCulture);
            }
        }
        
        public static string amountSettings {
            get {
                return ResourceManager.GetString("amountSettings", resourceCulture);
            }
        }
        
        public static string amountX {
            get {
                return ResourceManager.GetString("amountX", resourceCulture);
            }
        }
        
        public static string amountXVisible {
            get {
                return ResourceManager.GetString("amountXVisible", resourceCulture);
            }
        }
        
        public static string amountY {
            get {
                return ResourceManager.GetString("amountY", resourceCulture);
            }
        }
        
        public static string Amsterdam {
            get {
                return ResourceManager.GetString("Amsterdam", resourceCulture);
            }
        }
        
        public static string andrewsPitchfork {
            get {
                return ResourceManager.GetString("andrewsPitchfork", resourceCulture);
            }
        }
        
        public static string angleInDegrees {
            get {
                return ResourceManager.GetString("angleInDegrees", resourceCulture);
            }
        }
        
        public static string announceDateColon {
            get {
                return ResourceManager.GetString("announceDateColon", resourceCulture);
            }
        }
        
        public static string announceTime {
            get {
                return ResourceManager.GetString("announceTime", resourceCulture);
            }
        }
        
        public static string annual {
            get {
                return ResourceManager.GetString("annual", resourceCulture);
            }
        }
        
        public static string anyCurrency {
            get {
                return ResourceManager.GetString("anyCurrency", resourceCulture);
            }
        }
        
        public static string anyVolatility {
            get {
                return ResourceManager.GetString("anyVolatility", resourceCulture);
            }
        }
        
        public static string apiHubAddressColon {
            get {
                return ResourceManager.GetString("apiHubAddressColon", resourceCulture);
            }
        }
        
        public static string apiHubServiceRequestMostTradedSymbols {
            get {
                return ResourceManager.GetString("apiHubServiceRequestMostTradedSymbols", resourceCulture);
            }
        }
        
        public static string apiHubServiceRequestMostVolatileSymbols {
            get {
                return ResourceManager.GetString("apiHubServiceRequestMostVolatileSymbols", resourceCulture);
            }
        }
        
        public static string apiHubServiceRequestSentiments {
            get {
                return ResourceManager.GetString("apiHubServiceRequestSentiments", resourceCulture);
            }
        }
        
        public static string apiHubServiceRequestServerInfoList {
            get {
                return ResourceManager.GetString("apiHubServiceRequestServerInfoList", resourceCulture);
            }
        }
        
        public static string apiHubServiceRequestTerminalConfigurations {
            get {
                return ResourceManager.GetString("apiHubServiceRequestTerminalConfigurations", resourceCulture);
            }
        }
        
        public static string apiHubServiceRequestTopFallersSymbols {
            get {
                return ResourceManager.GetString("apiHubServiceRequestTopFallersSymbols", resourceCulture);
            }
        }
        
        public static string apiHubServiceRequestTopRisersSymbols {
            get {
                return ResourceManager.GetString("apiHubServiceRequestTopRisersSymbols", resourceCulture);
            }
        }
        
        public static string applicationInfo {
            get {
                return ResourceManager.GetString("applicationInfo", resourceCulture);
            }
        }
        
        public static string apply {
            get {
                return ResourceManager.GetString("apply", resourceCulture);
            }
        }
        
        public static string applyToAll {
            get {
                return ResourceManager.GetString("applyToAll", resourceCulture);
            }
        }
        
        public static string appTitle {
            get {
                return ResourceManager.GetString("appTitle", resourceCulture);
            }
        }
        
        public static string appTitleShort {
            get {
                return ResourceManager.GetString("appTitleShort", resourceCulture);
            }
        }
        
        public static string Arabic {
            get {
                return ResourceManager.GetString("Arabic", resourceCulture);
            }
        }
        
        public static string arcs {
            get {
                return ResourceManager.GetString("arcs", resourceCulture);
            }
        }
        
        public static string areaChart {
            get {
                return ResourceManager.GetString("areaChart", resourceCulture);
            }
        }
        
        public static string areaColor {
            get {
                return ResourceManager.GetString("areaColor", resourceCulture);
            }
        }
        
        public static string areYouSureSettingsToAllCards {
            get {
                return ResourceManager.GetString("areYouSureSettingsToAllCards", resourceCulture);
            }
        }
        
        public static string areYouSureSettingsToAllCharts {
            get {
                return ResourceManager.GetString("areYouSureSettingsToAllCharts", resourceCulture);
            }
        }
        
        public static string areYouSureSettingsToAllOct {
            get {
                return ResourceManager.GetString("areYouSureSettingsToAllOct", resourceCulture);
            }
        }
        
        public static string areYouSureToAddSlTpToPosition {
            get {
                return ResourceManager.GetString("areYouSureToAddSlTpToPosition", resourceCulture);
            }
        }
        
        public static string areYouSureToAllCharts {
            get {
                return ResourceManager.GetString("areYouSureToAllCharts", resourceCulture);
            }
        }
        
        public static string areYouSureToCloseCancelOrder {
            get {
                return ResourceManager.GetString("areYouSureToCloseCancelOrder", resourceCulture);
            }
        }
        
        public static string areYouSureToClosePosition {
            get {
                return ResourceManager.GetString("areYouSureToClosePosition", resourceCulture);
            }
        }
        
        public static string areYouSureToDeleteAllAccountsFromServer {
            get {
                return ResourceManager.GetString("areYouSureToDeleteAllAccountsFromServer", resourceCulture);
            }
        }
        
        public static string areYouSureToDeleteLogin {
            get {
                return ResourceManager.GetString("areYouSureToDeleteLogin", resourceCulture);
            }
        }
        
        public static string areYouSureToLinkOrdersToOcoPair {
            get {
                return ResourceManager.GetString("areYouSureToLinkOrdersToOcoPair", resourceCulture);
            }
        }
        
        public static string areYouSureToOpenObdOrder {
            get {
                return ResourceManager.GetString("areYouSureToOpenObdOrder", resourceCulture);
            }
        }
        
        public static string areYouSureToOpenOcoOrders {
            get {
                return ResourceManager.GetString("areYouSureToOpenOcoOrders", resourceCulture);
            }
        }
        
        public static string areYouSureToOpenOtaOrders {
            get {
                return ResourceManager.GetString("areYouSureToOpenOtaOrders", resourceCulture);
            }
        }
        
        public static string areYouSureToOverwriteFile {
            get {
                return ResourceManager.GetString("areYouSureToOverwriteFile", resourceCulture);
            }
        }
        
        public static string areYouSureToReversePosition {
            get {
                return ResourceManager.GetString("areYouSureToReversePosition", resourceCulture);
            }
        }
        
        public static string areYouSureToUnlinkAndDelete {
            get {
                return ResourceManager.GetString("areYouSureToUnlinkAndDelete", resourceCulture);
            }
        }
        
        public static string areYouSureToUnlinkOco {
            get {
                return ResourceManager.GetString("areYouSureToUnlinkOco", resourceCulture);
            }
        }
        
        public static string areYouSureYouWantPlaceLadder {
            get {
                return ResourceManager.GetString("areYouSureYouWantPlaceLadder", resourceCulture);
            }
        }
        
        public static string arrowDown {
            get {
                return ResourceManager.GetString("arrowDown", resourceCulture);
            }
        }
        
        public static string arrows {
            get {
                return ResourceManager.GetString("arrows", resourceCulture);
            }
        }
        
        public static string arrowUp {
            get {
                return ResourceManager.GetString("arrowUp", resourceCulture);
            }
        }
        
        public static string ask {
            get {
                return ResourceManager.GetString("ask", resourceCulture);
            }
        }
        
        public static string askColor {
            get {
                return ResourceManager.GetString("askColor", resourceCulture);
            }
        }
        
        public static string askGraphLineColor {
            get {
                return ResourceManager.GetString("askGraphLineColor", resourceCulture);
            }
        }
        
        public static string askIsIndicative {
            get {
                return ResourceManager.GetString("askIsIndicative", resourceCulture);
            }
        }
        
        public static string askline {
            get {
                return ResourceManager.GetString("askline", resourceCulture);
            }
        }
        
        public static string askPriceLineColor {
            get {
                return ResourceManager.GetString("askPriceLineColor", resourceCulture);
            }
        }
        
        public static string askSumColor {
            get {
                return ResourceManager.GetString("askSumColor", resourceCulture);
            }
        }
        
        public static string askVolumeLots {
            get {
                return ResourceManager.GetString("askVolumeLots", resourceCulture);
            }
        }
        
        public static string asset {
            get {
                return ResourceManager.GetString("asset", resourceCulture);
            }
        }
        
        public static string assetAmount {
            get {
                return ResourceManager.GetString("assetAmount", resourceCulture);
            }
        }
        
        public static string assetClass {
            get {
                return ResourceManager.GetString("assetClass", resourceCulture);
            }
        }
        
        public static string assetColon {
            get {
                return ResourceManager.GetString("assetColon", resourceCulture);
            }
        }
        
        public static string assetColor {
            get {
                return ResourceManager.GetString("assetColor", resourceCulture);
            }
        }
        
        public static string assetDescription {
            get {
                return ResourceManager.GetString("assetDescription", resourceCulture);
            }
        }
        
        public static string assetIn {
            get {
                return ResourceManager.GetString("assetIn", resourceCulture);
            }
        }
        
        public static string assetName {
            get {
                return ResourceManager.GetString("assetName", resourceCulture);
            }
        }
        
        public static string assetRateTo {
            get {
                return ResourceManager.GetString("assetRateTo", resourceCulture);
            }
        }
        
        public static string assets {
            get {
                return ResourceManager.GetString("assets", resourceCulture);
            }
        }
        
        public static string assetsHistory {
            get {
                return ResourceManager.GetString("assetsHistory", resourceCulture);
            }
        }
        
        public static string assetsHistoryReportTitle {
            get {
                return ResourceManager.GetString("assetsHistoryReportTitle", resourceCulture);
            }
        }
        
        public static string assetSummaries {
            get {
                return ResourceManager.GetString("assetSummaries", resourceCulture);
            }
        }
        
        public static string assetVolume {
            get {
                return ResourceManager.GetString("assetVolume", resourceCulture);
            }
        }
        
        public static string at {
            get {
                return ResourceManager.GetString("at", resourceCulture);
            }
        }
        
        public static string atPrice {
            get {
                return ResourceManager.GetString("atPrice", resourceCulture);
            }
        }
        
        public static string atPrice2 {
            get {
                return ResourceManager.GetString("atPrice2", resourceCulture);
            }
        }
        
        public static string attach {
            get {
                return ResourceManager.GetString("attach", resourceCulture);
            }
        }
        
        public static string attachAll {
            get {
                return ResourceManager.GetString("attachAll", resourceCulture);
            }
        }
        
        public static string auditorColon {
            get {
                return ResourceManager.GetString("auditorColon", resourceCulture);
            }
        }
        
        public static string Australia {
            get {
                return ResourceManager.GetString("Australia", resourceCulture);
            }
        }
        
        public static string authorizationText {
            get {
                return ResourceManager.GetString("authorizationText", resourceCulture);
            }
        }
        
        public static string autoArrange {
            get {
                return ResourceManager.GetString("autoArrange", resourceCulture);
            }
        }
        
        public static string Automatic {
            get {
                return ResourceManager.GetString("Automatic", resourceCulture);
            }
        }
        
        public static string automaticallyUpdateAtStartup {
            get {
                return ResourceManager.GetString("automaticallyUpdateAtStartup", resourceCulture);
            }
        }
        
        public static string autoScroll {
            get {
                return ResourceManager.GetString("autoScroll", resourceCulture);
            }
        }
        
        public static string autoScroll2 {
            get {
                return ResourceManager.GetString("autoScroll2", resourceCulture);
            }
        }
        
        public static string available {
            get {
                return ResourceManager.GetString("available", resourceCulture);
            }
        }
        
        public static string availableAmount {
            get {
                return ResourceManager.GetString("availableAmount", resourceCulture);
            }
        }
        
        public static string availableBalance {
            get {
                return ResourceManager.GetString("availableBalance", resourceCulture);
            }
        }
        
        public static string availableRange {
            get {
                return ResourceManager.GetString("availableRange", resourceCulture);
            }
        }
        
        public static string availableVolume {
            get {
                return ResourceManager.GetString("availableVolume", resourceCulture);
            }
        }
        
        public static string average {
            get {
                return ResourceManager.GetString("average", resourceCulture);
            }
        }
        
        public static string averagePrice {
            get {
                return ResourceManager.GetString("averagePrice", resourceCulture);
            }
        }
        
        public static string averageVolumeTraded {
            get {
                return ResourceManager.GetString("averageVolumeTraded", resourceCulture);
            }
        }
        
        public static string avgPrice {
            get {
                return ResourceManager.GetString("avgPrice", resourceCulture);
            }
        }
        
        public static string axesBackgroundColor {
            get {
                return ResourceManager.GetString("axesBackgroundColor", resourceCulture);
            }
        }
        
        public static string back {
            get {
                return ResourceManager.GetString("back", resourceCulture);
            }
        }
        
        public static string backgroundColor {
            get {
                return ResourceManager.GetString("backgroundColor", resourceCulture);
            }
        }
        
        public static string backtester {
            get {
                return ResourceManager.GetString("backtester", resourceCulture);
            }
        }
        
        public static string backtesting {
            get {
                return ResourceManager.GetString("backtesting", resourceCulture);
            }
        }
        
        public static string backtestSetup {
            get {
                return ResourceManager.GetString("backtestSetup", resourceCulture);
            }
        }
        
        public static string balance {
            get {
                return ResourceManager.GetString("balance", resourceCulture);
            }
        }
        
        public static string balanceCurrencyPrecision {
            get {
                return ResourceManager.GetString("balanceCurrencyPrecision", resourceCulture);
            }
        }
        
        public static string balanceNotificationFormat {
            get {
                return ResourceManager.GetString("balanceNotificationFormat", resourceCulture);
            }
        }
        
        public static string balanceOperation {
            get {
                return ResourceManager.GetString("balanceOperation", resourceCulture);
            }
        }
        
        public static string balanceSheets {
            get {
                return ResourceManager.GetString("balanceSheets", resourceCulture);
            }
        }
        
        public static string bar {
            get {
                return ResourceManager.GetString("bar", resourceCulture);
            }
        }
        
        public static string barChart {
            get {
                return ResourceManager.GetString("barChart", resourceCulture);
            }
        }
        
        public static string barDownColor {
            get {
                return ResourceManager.GetString("barDownColor", resourceCulture);
            }
        }
        
        public static string bars {
            get {
                return ResourceManager.GetString("bars", resourceCulture);
            }
        }
        
        public static string barUpColor {
            get {
                return ResourceManager.GetString("barUpColor", resourceCulture);
            }
        }
        
        public static string baseAsset {
            get {
                return ResourceManager.GetString("baseAsset", resourceCulture);
            }
        }
        
        public static string baseAssetPrecision {
            get {
                return ResourceManager.GetString("baseAssetPrecision", resourceCulture);
            }
        }
        
        public static string baseSettings {
            get {
                return ResourceManager.GetString("baseSettings", resourceCulture);
            }
        }
        
        public static string basicMode {
            get {
                return ResourceManager.GetString("basicMode", resourceCulture);
            }
        }
        
        public static string bearCandleColor {
            get {
                return ResourceManager.GetString("bearCandleColor", resourceCulture);
            }
        }
        
        public static string bestAskVolume {
            get {
                return ResourceManager.GetString("bestAskVolume", resourceCulture);
            }
        }
        
        public static string bestBidVolume {
            get {
                return ResourceManager.GetString("bestBidVolume", resourceCulture);
            }
        }
        
        public static string betaValue {
            get {
                return ResourceManager.GetString("betaValue", resourceCulture);
            }
        }
        
        public static string bid {
            get {
                return ResourceManager.GetString("bid", resourceCulture);
            }
        }
        
        public static string bidAndAsk {
            get {
                return ResourceManager.GetString("bidAndAsk", resourceCulture);
            }
        }
        
        public static string bidAskAverage {
            get {
                return ResourceManager.GetString("bidAskAverage", resourceCulture);
            }
        }
        
        public static string bidColor {
            get {
                return ResourceManager.GetString("bidColor", resourceCulture);
            }
        }
        
        public static string bidGraphLineColor {
            get {
                return ResourceManager.GetString("bidGraphLineColor", resourceCulture);
            }
        }
        
        public static string bidIsIndicative {
            get {
                return ResourceManager.GetString("bidIsIndicative", resourceCulture);
            }
        }
        
        public static string bidline {
            get {
                return ResourceManager.GetString("bidline", resourceCulture);
            }
        }
        
        public static string bidPriceLineColor {
            get {
                return ResourceManager.GetString("bidPriceLineColor", resourceCulture);
            }
        }
        
        public static string bidSumColor {
            get {
                return ResourceManager.GetString("bidSumColor", resourceCulture);
            }
        }
        
        public static string bidVolumeLots {
            get {
                return ResourceManager.GetString("bidVolumeLots", resourceCulture);
            }
        }
        
        public static string bindingToChartShift {
            get {
                return ResourceManager.GetString("bindingToChartShift", resourceCulture);
            }
        }
        
        public static string blockedAccount {
            get {
                return ResourceManager.GetString("blockedAccount", resourceCulture);
            }
        }
        
        public static string blockedAccountStatus {
            get {
                return ResourceManager.GetString("blockedAccountStatus", resourceCulture);
            }
        }
        
        public static string blog {
            get {
                return ResourceManager.GetString("blog", resourceCulture);
            }
        }
        
        public static string botIsolated {
            get {
                return ResourceManager.GetString("botIsolated", resourceCulture);
            }
        }
        
        public static string botIsRunningNotification {
            get {
                return ResourceManager.GetString("botIsRunningNotification", resourceCulture);
            }
        }
        
        public static string botToken {
            get {
                return ResourceManager.GetString("botToken", resourceCulture);
            }
        }
        
        public static string bottomLeftCorner {
            get {
                return ResourceManager.GetString("bottomLeftCorner", resourceCulture);
            }
        }
        
        public static string bottomRightCorner {
            get {
                return ResourceManager.GetString("bottomRightCorner", resourceCulture);
            }
        }
        
        public static string bought {
            get {
                return ResourceManager.GetString("bought", resourceCulture);
            }
        }
        
        public static string boughtColon {
            get {
                return ResourceManager.GetString("boughtColon", resourceCulture);
            }
        }
        
        public static string boughtSum {
            get {
                return ResourceManager.GetString("boughtSum", resourceCulture);
            }
        }
        
        public static string Brazil {
            get {
                return ResourceManager.GetString("Brazil", resourceCulture);
            }
        }
        
        public static string broker {
            get {
                return ResourceManager.GetString("broker", resourceCulture);
            }
        }
        
        public static string brokerInfo {
            get {
                return ResourceManager.GetString("brokerInfo", resourceCulture);
            }
        }
        
        public static string browse {
            get {
                return ResourceManager.GetString("browse", resourceCulture);
            }
        }
        
        public static string build {
            get {
                return ResourceManager.GetString("build", resourceCulture);
            }
        }
        
        public static string bullCandleColor {
            get {
                return ResourceManager.GetString("bullCandleColor", resourceCulture);
            }
        }
        
        public static string buy {
            get {
                return ResourceManager.GetString("buy", resourceCulture);
            }
        }
        
        public static string buy1 {
            get {
                return ResourceManager.GetString("buy1", resourceCulture);
            }
        }
        
        public static string buyByMarket {
            get {
                return ResourceManager.GetString("buyByMarket", resourceCulture);
            }
        }
        
        public static string buyersColon {
            get {
                return ResourceManager.GetString("buyersColon", resourceCulture);
            }
        }
        
        public static string buyIoC {
            get {
                return ResourceManager.GetString("buyIoC", resourceCulture);
            }
        }
        
        public static string buyLimit {
            get {
                return ResourceManager.GetString("buyLimit", resourceCulture);
            }
        }
        
        public static string buyLimitAt {
            get {
                return ResourceManager.GetString("buyLimitAt", resourceCulture);
            }
        }
        
        public static string buyMarket {
            get {
                return ResourceManager.GetString("buyMarket", resourceCulture);
            }
        }
        
        public static string buyOnly {
            get {
                return ResourceManager.GetString("buyOnly", resourceCulture);
            }
        }
        
        public static string buyPosition {
            get {
                return ResourceManager.GetString("buyPosition", resourceCulture);
            }
        }
        
        public static string buyStop {
            get {
                return ResourceManager.GetString("buyStop", resourceCulture);
            }
        }
        
        public static string buyStopAt {
            get {
                return ResourceManager.GetString("buyStopAt", resourceCulture);
            }
        }
        
        public static string buyStopLimit {
            get {
                return ResourceManager.GetString("buyStopLimit", resourceCulture);
            }
        }
        
        public static string buyVolumesColor {
            get {
                return ResourceManager.GetString("buyVolumesColor", resourceCulture);
            }
        }
        
        public static string by {
            get {
                return ResourceManager.GetString("by", resourceCulture);
            }
        }
        
        public static string ByDefault {
            get {
                return ResourceManager.GetString("ByDefault", resourceCulture);
            }
        }
        
        public static string byTime {
            get {
                return ResourceManager.GetString("byTime", resourceCulture);
            }
        }
        
        public static string cachedSeries {
            get {
                return ResourceManager.GetString("cachedSeries", resourceCulture);
            }
        }
        
        public static string cacheSizeInMb {
            get {
                return ResourceManager.GetString("cacheSizeInMb", resourceCulture);
            }
        }
        
        public static string cachingFeedHistory {
            get {
                return ResourceManager.GetString("cachingFeedHistory", resourceCulture);
            }
        }
        
        public static string calculating {
            get {
                return ResourceManager.GetString("calculating", resourceCulture);
            }
        }
        
        public static string calculation {
            get {
                return ResourceManager.GetString("calculation", resourceCulture);
            }
        }
        
        public static string Canada {
            get {
                return ResourceManager.GetString("Canada", resourceCulture);
            }
        }
        
        public static string cancel {
            get {
                return ResourceManager.GetString("cancel", resourceCulture);
            }
        }
        
        public static string cancelAll {
            get {
                return ResourceManager.GetString("cancelAll", resourceCulture);
            }
        }
        
        public static string cancelBuy {
            get {
                return ResourceManager.GetString("cancelBuy", resourceCulture);
            }
        }
        
        public static string canceled {
            get {
                return ResourceManager.GetString("canceled", resourceCulture);
            }
        }
        
        public static string cancelSell {
            get {
                return ResourceManager.GetString("cancelSell", resourceCulture);
            }
        }
        
        public static string cancelStopLoss {
            get {
                return ResourceManager.GetString("cancelStopLoss", resourceCulture);
            }
        }
        
        public static string cancelTakeProfit {
            get {
                return ResourceManager.GetString("cancelTakeProfit", resourceCulture);
            }
        }
        
        public static string candleChart {
            get {
                return ResourceManager.GetString("candleChart", resourceCulture);
            }
        }
        
        public static string cantDeleteCurrentLogin {
            get {
                return ResourceManager.GetString("cantDeleteCurrentLogin", resourceCulture);
            }
        }
        
        public static string cantGetChatId {
            get {
                return ResourceManager.GetString("cantGetChatId", resourceCulture);
            }
        }
        
        public static string capitalExpenditures {
            get {
                return ResourceManager.GetString("capitalExpenditures", resourceCulture);
            }
        }
        
        public static string capitalSurplus {
            get {
                return ResourceManager.GetString("capitalSurplus", resourceCulture);
            }
        }
        
        public static string cards {
            get {
                return ResourceManager.GetString("cards", resourceCulture);
            }
        }
        
        public static string cardSettings {
            get {
                return ResourceManager.GetString("cardSettings", resourceCulture);
            }
        }
        
        public static string cascade {
            get {
                return ResourceManager.GetString("cascade", resourceCulture);
            }
        }
        
        public static string cash {
            get {
                return ResourceManager.GetString("cash", resourceCulture);
            }
        }
        
        public static string cashChange {
            get {
                return ResourceManager.GetString("cashChange", resourceCulture);
            }
        }
        
        public static string cashFlow {
            get {
                return ResourceManager.GetString("cashFlow", resourceCulture);
            }
        }
        
        public static string cashFlowFinancing {
            get {
                return ResourceManager.GetString("cashFlowFinancing", resourceCulture);
            }
        }
        
        public static string cashFlows {
            get {
                return ResourceManager.GetString("cashFlows", resourceCulture);
            }
        }
        
        public static string cashOrderCommissionNotification {
            get {
                return ResourceManager.GetString("cashOrderCommissionNotification", resourceCulture);
            }
        }
        
        public static string ceoColon {
            get {
                return ResourceManager.GetString("ceoColon", resourceCulture);
            }
        }
        
        public static string certificateDurationIsInvalid {
            get {
                return ResourceManager.GetString("certificateDurationIsInvalid", resourceCulture);
            }
        }
        
        public static string certificateNotAvailable {
            get {
                return ResourceManager.GetString("certificateNotAvailable", resourceCulture);
            }
        }
        
        public static string certificateValidationFailed {
            get {
                return ResourceManager.GetString("certificateValidationFailed", resourceCulture);
            }
        }
        
        public static string change {
            get {
                return ResourceManager.GetString("change", resourceCulture);
            }
        }
        
        public static string changeAccountCredentials {
            get {
                return ResourceManager.GetString("changeAccountCredentials", resourceCulture);
            }
        }
        
        public static string changeAlgoServerConnection {
            get {
                return ResourceManager.GetString("changeAlgoServerConnection", resourceCulture);
            }
        }
        
        public static string changeBid {
            get {
                return ResourceManager.GetString("changeBid", resourceCulture);
            }
        }
        
        public static string changeBidExpression {
            get {
                return ResourceManager.GetString("changeBidExpression", resourceCulture);
            }
        }
        
        public static string changePassword {
            get {
                return ResourceManager.GetString("changePassword", resourceCulture);
            }
        }
        
        public static string changesInInventories {
            get {
                return ResourceManager.GetString("changesInInventories", resourceCulture);
            }
        }
        
        public static string changesInReceivables {
            get {
                return ResourceManager.GetString("changesInReceivables", resourceCulture);
            }
        }
        
        public static string channels {
            get {
                return ResourceManager.GetString("channels", resourceCulture);
            }
        }
        
        public static string characterMapTitle {
            get {
                return ResourceManager.GetString("characterMapTitle", resourceCulture);
            }
        }
        
        public static string chart {
            get {
                return ResourceManager.GetString("chart", resourceCulture);
            }
        }
        
        public static string chartColon {
            get {
                return ResourceManager.GetString("chartColon", resourceCulture);
            }
        }
        
        public static string chartIndicatorChangeAlert {
            get {
                return ResourceManager.GetString("chartIndicatorChangeAlert", resourceCulture);
            }
        }
        
        public static string chartIndicatorChangeAlertStr {
            get {
                return ResourceManager.GetString("chartIndicatorChangeAlertStr", resourceCulture);
            }
        }
        
        public static string charts {
            get {
                return ResourceManager.GetString("charts", resourceCulture);
            }
        }
        
        public static string chartsArrangement {
            get {
                return ResourceManager.GetString("chartsArrangement", resourceCulture);
            }
        }
        
        public static string chartShift {
            get {
                return ResourceManager.GetString("chartShift", resourceCulture);
            }
        }
        
        public static string chartTemplates {
            get {
                return ResourceManager.GetString("chartTemplates", resourceCulture);
            }
        }
        
        public static string chartType {
            get {
                return ResourceManager.GetString("chartType", resourceCulture);
            }
        }
        
        public static string chartWindow {
            get {
                return ResourceManager.GetString("chartWindow", resourceCulture);
            }
        }
        
        public static string chatId {
            get {
                return ResourceManager.GetString("chatId", resourceCulture);
            }
        }
        
        public static string check {
            get {
                return ResourceManager.GetString("check", resourceCulture);
            }
        }
        
        public static string checkingPeriod {
            get {
                return ResourceManager.GetString("checkingPeriod", resourceCulture);
            }
        }
        
        public static string checkingUpdates {
            get {
                return ResourceManager.GetString("checkingUpdates", resourceCulture);
            }
        }
        
        public static string checkLatestVersion {
            get {
                return ResourceManager.GetString("checkLatestVersion", resourceCulture);
            }
        }
        
        public static string checkSign {
            get {
                return ResourceManager.GetString("checkSign", resourceCulture);
            }
        }
        
        public static string Chicago {
            get {
                return ResourceManager.GetString("Chicago", resourceCulture);
            }
        }
        
        public static string China {
            get {
                return ResourceManager.GetString("China", resourceCulture);
            }
        }
        
        public static string Chinese {
            get {
                return ResourceManager.GetString("Chinese", resourceCulture);
            }
        }
        
        public static string chooseOther {
            get {
                return ResourceManager.GetString("chooseOther", resourceCulture);
            }
        }
        
        public static string cik {
            get {
                return ResourceManager.GetString("cik", resourceCulture);
            }
        }
        
        public static string cikColon {
            get {
                return ResourceManager.GetString("cikColon", resourceCulture);
            }
        }
        
        public static string circulatingSupply {
            get {
                return ResourceManager.GetString("circulatingSupply", resourceCulture);
            }
        }
        
        public static string city {
            get {
                return ResourceManager.GetString("city", resourceCulture);
            }
        }
        
        public static string cityStateZipColon {
            get {
                return ResourceManager.GetString("cityStateZipColon", resourceCulture);
            }
        }
        
        public static string cleaningUp {
            get {
                return ResourceManager.GetString("cleaningUp", resourceCulture);
            }
        }
        
        public static string cleanUp {
            get {
                return ResourceManager.GetString("cleanUp", resourceCulture);
            }
        }
        
        public static string clear {
            get {
                return ResourceManager.GetString("clear", resourceCulture);
            }
        }
        
        public static string clearFilter {
            get {
                return ResourceManager.GetString("clearFilter", resourceCulture);
            }
        }
        
        public static string ClientCommissionChargeMethod_OneWay {
            get {
                return ResourceManager.GetString("ClientCommissionChargeMethod_OneWay", resourceCulture);
            }
        }
        
        public static string ClientCommissionChargeMethod_RoundTurn {
            get {
                return ResourceManager.GetString("ClientCommissionChargeMethod_RoundTurn", resourceCulture);
            }
        }
        
        public static string ClientCommissionType_Absolute {
            get {
                return ResourceManager.GetString("ClientCommissionType_Absolute", resourceCulture);
            }
        }
        
        public static string ClientCommissionType_PerBond {
            get {
                return ResourceManager.GetString("ClientCommissionType_PerBond", resourceCulture);
            }
        }
        
        public static string ClientCommissionType_Percent {
            get {
                return ResourceManager.GetString("ClientCommissionType_Percent", resourceCulture);
            }
        }
        
        public static string ClientCommissionType_PercentageWaivedCash {
            get {
                return ResourceManager.GetString("ClientCommissionType_PercentageWaivedCash", resourceCulture);
            }
        }
        
        public static string ClientCommissionType_PercentageWaivedEnhanced {
            get {
                return ResourceManager.GetString("ClientCommissionType_PercentageWaivedEnhanced", resourceCulture);
            }
        }
        
        public static string ClientCommissionType_PerUnit {
            get {
                return ResourceManager.GetString("ClientCommissionType_PerUnit", resourceCulture);
            }
        }
        
        public static string clientRequestTimeout {
            get {
                return ResourceManager.GetString("clientRequestTimeout", resourceCulture);
            }
        }
        
        public static string ClientSwapType_PercentPerYear {
            get {
                return ResourceManager.GetString("ClientSwapType_PercentPerYear", resourceCulture);
            }
        }
        
        public static string ClientSwapType_Points {
            get {
                return ResourceManager.GetString("ClientSwapType_Points", resourceCulture);
            }
        }
        
        public static string clockPanel {
            get {
                return ResourceManager.GetString("clockPanel", resourceCulture);
            }
        }
        
        public static string close {
            get {
                return ResourceManager.GetString("close", resourceCulture);
            }
        }
    }
}
