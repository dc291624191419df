namespace StringsResources {
    public partial class Strings {
        
        public static string userIsConnecting {
            get {
                return ResourceManager.GetString("userIsConnecting", resourceCulture);
            }
        }
        
        public static string userIsDisconnecting {
            get {
                return ResourceManager.GetString("userIsDisconnecting", resourceCulture);
            }
        }
        
        public static string userLoggedOn {
            get {
                return ResourceManager.GetString("userLoggedOn", resourceCulture);
            }
        }
        
        public static string userManual {
            get {
                return ResourceManager.GetString("userManual", resourceCulture);
            }
        }
        
        public static string UTC {
            get {
                return ResourceManager.GetString("UTC", resourceCulture);
            }
        }
        
        public static string UTCTime {
            get {
                return ResourceManager.GetString("UTCTime", resourceCulture);
            }
        }
        
        public static string value {
            get {
                return ResourceManager.GetString("value", resourceCulture);
            }
        }
        
        public static string valueDataGridHeader {
            get {
                return ResourceManager.GetString("valueDataGridHeader", resourceCulture);
            }
        }
        
        public static string valueMustBePositive {
            get {
                return ResourceManager.GetString("valueMustBePositive", resourceCulture);
            }
        }
        
        public static string valueRangeIs2to100 {
            get {
                return ResourceManager.GetString("valueRangeIs2to100", resourceCulture);
            }
        }
        
        public static string valueTypeValidationMessage {
            get {
                return ResourceManager.GetString("valueTypeValidationMessage", resourceCulture);
            }
        }
        
        public static string variableDataGridHeader {
            get {
                return ResourceManager.GetString("variableDataGridHeader", resourceCulture);
            }
        }
        
        public static string verifyParametersTryAgain {
            get {
                return ResourceManager.GetString("verifyParametersTryAgain", resourceCulture);
            }
        }
        
        public static string version {
            get {
                return ResourceManager.GetString("version", resourceCulture);
            }
        }
        
        public static string versionMismatchError {
            get {
                return ResourceManager.GetString("versionMismatchError", resourceCulture);
            }
        }
        
        public static string verticalLine {
            get {
                return ResourceManager.GetString("verticalLine", resourceCulture);
            }
        }
        
        public static string view {
            get {
                return ResourceManager.GetString("view", resourceCulture);
            }
        }
        
        public static string viewHistory {
            get {
                return ResourceManager.GetString("viewHistory", resourceCulture);
            }
        }
        
        public static string viewingOptions {
            get {
                return ResourceManager.GetString("viewingOptions", resourceCulture);
            }
        }
        
        public static string visibleAmount {
            get {
                return ResourceManager.GetString("visibleAmount", resourceCulture);
            }
        }
        
        public static string visibleVolume {
            get {
                return ResourceManager.GetString("visibleVolume", resourceCulture);
            }
        }
        
        public static string visualization {
            get {
                return ResourceManager.GetString("visualization", resourceCulture);
            }
        }
        
        public static string volatility {
            get {
                return ResourceManager.GetString("volatility", resourceCulture);
            }
        }
        
        public static string volatility_alert {
            get {
                return ResourceManager.GetString("volatility_alert", resourceCulture);
            }
        }
        
        public static string volume {
            get {
                return ResourceManager.GetString("volume", resourceCulture);
            }
        }
        
        public static string volume24H {
            get {
                return ResourceManager.GetString("volume24H", resourceCulture);
            }
        }
        
        public static string volumeFilled {
            get {
                return ResourceManager.GetString("volumeFilled", resourceCulture);
            }
        }
        
        public static string volumeInLots {
            get {
                return ResourceManager.GetString("volumeInLots", resourceCulture);
            }
        }
        
        public static string volumeInMillions {
            get {
                return ResourceManager.GetString("volumeInMillions", resourceCulture);
            }
        }
        
        public static string volumeInQty {
            get {
                return ResourceManager.GetString("volumeInQty", resourceCulture);
            }
        }
        
        public static string volumeItem {
            get {
                return ResourceManager.GetString("volumeItem", resourceCulture);
            }
        }
        
        public static string volumeMode_BarType {
            get {
                return ResourceManager.GetString("volumeMode_BarType", resourceCulture);
            }
        }
        
        public static string volumeMode_Stacking {
            get {
                return ResourceManager.GetString("volumeMode_Stacking", resourceCulture);
            }
        }
        
        public static string volumeModes {
            get {
                return ResourceManager.GetString("volumeModes", resourceCulture);
            }
        }
        
        public static string volumeModesItem {
            get {
                return ResourceManager.GetString("volumeModesItem", resourceCulture);
            }
        }
        
        public static string volumeRemaining {
            get {
                return ResourceManager.GetString("volumeRemaining", resourceCulture);
            }
        }
        
        public static string volumeRequested {
            get {
                return ResourceManager.GetString("volumeRequested", resourceCulture);
            }
        }
        
        public static string volumes {
            get {
                return ResourceManager.GetString("volumes", resourceCulture);
            }
        }
        
        public static string volumeScaledSize {
            get {
                return ResourceManager.GetString("volumeScaledSize", resourceCulture);
            }
        }
        
        public static string volumesColor {
            get {
                return ResourceManager.GetString("volumesColor", resourceCulture);
            }
        }
        
        public static string volumeUnits {
            get {
                return ResourceManager.GetString("volumeUnits", resourceCulture);
            }
        }
        
        public static string volumeUnitsColon {
            get {
                return ResourceManager.GetString("volumeUnitsColon", resourceCulture);
            }
        }
        
        public static string volumeX {
            get {
                return ResourceManager.GetString("volumeX", resourceCulture);
            }
        }
        
        public static string volumeXVisible {
            get {
                return ResourceManager.GetString("volumeXVisible", resourceCulture);
            }
        }
        
        public static string volumeY {
            get {
                return ResourceManager.GetString("volumeY", resourceCulture);
            }
        }
        
        public static string vwapOnOff {
            get {
                return ResourceManager.GetString("vwapOnOff", resourceCulture);
            }
        }
        
        public static string W1 {
            get {
                return ResourceManager.GetString("W1", resourceCulture);
            }
        }
        
        public static string wallet {
            get {
                return ResourceManager.GetString("wallet", resourceCulture);
            }
        }
        
        public static string wantDownloadAndInstalNewVer {
            get {
                return ResourceManager.GetString("wantDownloadAndInstalNewVer", resourceCulture);
            }
        }
        
        public static string warmUp {
            get {
                return ResourceManager.GetString("warmUp", resourceCulture);
            }
        }
        
        public static string warning {
            get {
                return ResourceManager.GetString("warning", resourceCulture);
            }
        }
        
        public static string warningLadderBestPriceFormat {
            get {
                return ResourceManager.GetString("warningLadderBestPriceFormat", resourceCulture);
            }
        }
        
        public static string warningLadderHasSamePrices {
            get {
                return ResourceManager.GetString("warningLadderHasSamePrices", resourceCulture);
            }
        }
        
        public static string web {
            get {
                return ResourceManager.GetString("web", resourceCulture);
            }
        }
        
        public static string webCabinetAddressColon {
            get {
                return ResourceManager.GetString("webCabinetAddressColon", resourceCulture);
            }
        }
        
        public static string webColon {
            get {
                return ResourceManager.GetString("webColon", resourceCulture);
            }
        }
        
        public static string websites {
            get {
                return ResourceManager.GetString("websites", resourceCulture);
            }
        }
        
        public static string webTerminalAddressColon {
            get {
                return ResourceManager.GetString("webTerminalAddressColon", resourceCulture);
            }
        }
        
        public static string wednesday {
            get {
                return ResourceManager.GetString("wednesday", resourceCulture);
            }
        }
        
        public static string welcome {
            get {
                return ResourceManager.GetString("welcome", resourceCulture);
            }
        }
        
        public static string welcomeLiveUpdate {
            get {
                return ResourceManager.GetString("welcomeLiveUpdate", resourceCulture);
            }
        }
        
        public static string welcomeToZalraVo {
            get {
                return ResourceManager.GetString("welcomeToZalraVo", resourceCulture);
            }
        }
        
        public static string whatIs {
            get {
                return ResourceManager.GetString("whatIs", resourceCulture);
            }
        }
        
        public static string widthDataGridHeader {
            get {
                return ResourceManager.GetString("widthDataGridHeader", resourceCulture);
            }
        }
        
        public static string window {
            get {
                return ResourceManager.GetString("window", resourceCulture);
            }
        }
        
        public static string windowsManager {
            get {
                return ResourceManager.GetString("windowsManager", resourceCulture);
            }
        }
        
        public static string withdrawal {
            get {
                return ResourceManager.GetString("withdrawal", resourceCulture);
            }
        }
        
        public static string withdrawalColon {
            get {
                return ResourceManager.GetString("withdrawalColon", resourceCulture);
            }
        }
        
        public static string withdrawalSum {
            get {
                return ResourceManager.GetString("withdrawalSum", resourceCulture);
            }
        }
        
        public static string withLimitAt {
            get {
                return ResourceManager.GetString("withLimitAt", resourceCulture);
            }
        }
        
        public static string worksOnlyIfOct {
            get {
                return ResourceManager.GetString("worksOnlyIfOct", resourceCulture);
            }
        }
        
        public static string worldMarketClocks {
            get {
                return ResourceManager.GetString("worldMarketClocks", resourceCulture);
            }
        }
        
        public static string writeAlertMessages {
            get {
                return ResourceManager.GetString("writeAlertMessages", resourceCulture);
            }
        }
        
        public static string writeCustomMessages {
            get {
                return ResourceManager.GetString("writeCustomMessages", resourceCulture);
            }
        }
        
        public static string writeInfoMessages {
            get {
                return ResourceManager.GetString("writeInfoMessages", resourceCulture);
            }
        }
        
        public static string writeJournal {
            get {
                return ResourceManager.GetString("writeJournal", resourceCulture);
            }
        }
        
        public static string writeTradeMessages {
            get {
                return ResourceManager.GetString("writeTradeMessages", resourceCulture);
            }
        }
        
        public static string writeTradeModificationsMessages {
            get {
                return ResourceManager.GetString("writeTradeModificationsMessages", resourceCulture);
            }
        }
        
        public static string wrongAccount {
            get {
                return ResourceManager.GetString("wrongAccount", resourceCulture);
            }
        }
        
        public static string wrongSlTpValues {
            get {
                return ResourceManager.GetString("wrongSlTpValues", resourceCulture);
            }
        }
        
        public static string wvapResultsInSubscr {
            get {
                return ResourceManager.GetString("wvapResultsInSubscr", resourceCulture);
            }
        }
        
        public static string X509CertificateIsNull {
            get {
                return ResourceManager.GetString("X509CertificateIsNull", resourceCulture);
            }
        }
        
        public static string X509ChainStatusFlags_CtlNotSignatureValid {
            get {
                return ResourceManager.GetString("X509ChainStatusFlags_CtlNotSignatureValid", resourceCulture);
            }
        }
        
        public static string X509ChainStatusFlags_CtlNotTimeValid {
            get {
                return ResourceManager.GetString("X509ChainStatusFlags_CtlNotTimeValid", resourceCulture);
            }
        }
        
        public static string X509ChainStatusFlags_CtlNotValidForUsage {
            get {
                return ResourceManager.GetString("X509ChainStatusFlags_CtlNotValidForUsage", resourceCulture);
            }
        }
        
        public static string X509ChainStatusFlags_ExplicitDistrust {
            get {
                return ResourceManager.GetString("X509ChainStatusFlags_ExplicitDistrust", resourceCulture);
            }
        }
        
        public static string X509ChainStatusFlags_HasExcludedNameConstraint {
            get {
                return ResourceManager.GetString("X509ChainStatusFlags_HasExcludedNameConstraint", resourceCulture);
            }
        }
        
        public static string X509ChainStatusFlags_HasNotDefinedNameConstraint {
            get {
                return ResourceManager.GetString("X509ChainStatusFlags_HasNotDefinedNameConstraint", resourceCulture);
            }
        }
        
        public static string X509ChainStatusFlags_HasNotPermittedNameConstraint {
            get {
                return ResourceManager.GetString("X509ChainStatusFlags_HasNotPermittedNameConstraint", resourceCulture);
            }
        }
        
        public static string X509ChainStatusFlags_HasNotSupportedCriticalExtension {
            get {
                return ResourceManager.GetString("X509ChainStatusFlags_HasNotSupportedCriticalExtension", resourceCulture);
            }
        }
        
        public static string X509ChainStatusFlags_HasNotSupportedNameConstraint {
            get {
                return ResourceManager.GetString("X509ChainStatusFlags_HasNotSupportedNameConstraint", resourceCulture);
            }
        }
        
        public static string X509ChainStatusFlags_HasWeakSignature {
            get {
                return ResourceManager.GetString("X509ChainStatusFlags_HasWeakSignature", resourceCulture);
            }
        }
        
        public static string X509ChainStatusFlags_InvalidBasicConstraints {
            get {
                return ResourceManager.GetString("X509ChainStatusFlags_InvalidBasicConstraints", resourceCulture);
            }
        }
        
        public static string X509ChainStatusFlags_InvalidNameConstraints {
            get {
                return ResourceManager.GetString("X509ChainStatusFlags_InvalidNameConstraints", resourceCulture);
            }
        }
        
        public static string X509ChainStatusFlags_InvalidPolicyConstraints {
            get {
                return ResourceManager.GetString("X509ChainStatusFlags_InvalidPolicyConstraints", resourceCulture);
            }
        }
        
        public static string X509ChainStatusFlags_NoIssuanceChainPolicy {
            get {
                return ResourceManager.GetString("X509ChainStatusFlags_NoIssuanceChainPolicy", resourceCulture);
            }
        }
        
        public static string X509ChainStatusFlags_NotSignatureValid {
            get {
                return ResourceManager.GetString("X509ChainStatusFlags_NotSignatureValid", resourceCulture);
            }
        }
        
        public static string X509ChainStatusFlags_NotTimeNested {
            get {
                return ResourceManager.GetString("X509ChainStatusFlags_NotTimeNested", resourceCulture);
            }
        }
        
        public static string X509ChainStatusFlags_NotTimeValid {
            get {
                return ResourceManager.GetString("X509ChainStatusFlags_NotTimeValid", resourceCulture);
            }
        }
        
        public static string X509ChainStatusFlags_NotValidForUsage {
            get {
                return ResourceManager.GetString("X509ChainStatusFlags_NotValidForUsage", resourceCulture);
            }
        }
        
        public static string X509ChainStatusFlags_OfflineRevocation {
            get {
                return ResourceManager.GetString("X509ChainStatusFlags_OfflineRevocation", resourceCulture);
            }
        }
        
        public static string X509ChainStatusFlags_PartialChain {
            get {
                return ResourceManager.GetString("X509ChainStatusFlags_PartialChain", resourceCulture);
            }
        }
        
        public static string X509ChainStatusFlags_RevocationStatusUnknown {
            get {
                return ResourceManager.GetString("X509ChainStatusFlags_RevocationStatusUnknown", resourceCulture);
            }
        }
        
        public static string X509ChainStatusFlags_Revoked {
            get {
                return ResourceManager.GetString("X509ChainStatusFlags_Revoked", resourceCulture);
            }
        }
        
        public static string X509ChainStatusFlags_UntrustedRoot {
            get {
                return ResourceManager.GetString("X509ChainStatusFlags_UntrustedRoot", resourceCulture);
            }
        }
        
        public static string xDistance {
            get {
                return ResourceManager.GetString("xDistance", resourceCulture);
            }
        }
        
        public static string xlsFilter {
            get {
                return ResourceManager.GetString("xlsFilter", resourceCulture);
            }
        }
        
        public static string xmlFilter {
            get {
                return ResourceManager.GetString("xmlFilter", resourceCulture);
            }
        }
        
        public static string yDistance {
            get {
                return ResourceManager.GetString("yDistance", resourceCulture);
            }
        }
        
        public static string yearAgo {
            get {
                return ResourceManager.GetString("yearAgo", resourceCulture);
            }
        }
        
        public static string yearAgoChangePercent {
            get {
                return ResourceManager.GetString("yearAgoChangePercent", resourceCulture);
            }
        }
        
        public static string yes {
            get {
                return ResourceManager.GetString("yes", resourceCulture);
            }
        }
        
        public static string yesterday {
            get {
                return ResourceManager.GetString("yesterday", resourceCulture);
            }
        }
        
        public static string yesterdayCloseAsk {
            get {
                return ResourceManager.GetString("yesterdayCloseAsk", resourceCulture);
            }
        }
        
        public static string yesterdayCloseBid {
            get {
                return ResourceManager.GetString("yesterdayCloseBid", resourceCulture);
            }
        }
        
        public static string youCannotCancelOneOrderInsideLadder {
            get {
                return ResourceManager.GetString("youCannotCancelOneOrderInsideLadder", resourceCulture);
            }
        }
        
        public static string youCannotCancelPartLadder {
            get {
                return ResourceManager.GetString("youCannotCancelPartLadder", resourceCulture);
            }
        }
        
        public static string yourNameCompanyCom {
            get {
                return ResourceManager.GetString("yourNameCompanyCom", resourceCulture);
            }
        }
        
        public static string youtube {
            get {
                return ResourceManager.GetString("youtube", resourceCulture);
            }
        }
        
        public static string zipCode {
            get {
                return ResourceManager.GetString("zipCode", resourceCulture);
            }
        }
        
        public static string zipFilter {
            get {
                return ResourceManager.GetString("zipFilter", resourceCulture);
            }
        }
        
        public static string zoom {
            get {
                return ResourceManager.GetString("zoom", resourceCulture);
            }
        }
        
        public static string zoomIn {
            get {
                return ResourceManager.GetString("zoomIn", resourceCulture);
            }
        }
        
        public static string zoomItem {
            get {
                return ResourceManager.GetString("zoomItem", resourceCulture);
            }
        }
        
        public static string zoomOut {
            get {
                return ResourceManager.GetString("zoomOut", resourceCulture);
            }
        }
        
        public static string Zurich {
            get {
                return ResourceManager.GetString("Zurich", resourceCulture);
            }
        }
    }
}
