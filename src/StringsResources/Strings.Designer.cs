namespace StringsResources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public partial class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("StringsResources.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string _return {
            get {
                return ResourceManager.GetString("return", resourceCulture);
            }
        }
        
        public static string about {
            get {
                return ResourceManager.GetString("about", resourceCulture);
            }
        }
        
        public static string aboutTabHeader {
            get {
                return ResourceManager.GetString("aboutTabHeader", resourceCulture);
            }
        }
        
        public static string acceptAgreement {
            get {
                return ResourceManager.GetString("acceptAgreement", resourceCulture);
            }
        }
        
        public static string accepted {
            get {
                return ResourceManager.GetString("accepted", resourceCulture);
            }
        }
        
        public static string account {
            get {
                return ResourceManager.GetString("account", resourceCulture);
            }
        }
        
        public static string accountChangeAlertStr {
            get {
                return ResourceManager.GetString("accountChangeAlertStr", resourceCulture);
            }
        }
        
        public static string accountCredentialsSuccessfullyTested {
            get {
                return ResourceManager.GetString("accountCredentialsSuccessfullyTested", resourceCulture);
            }
        }
        
        public static string accountFunding {
            get {
                return ResourceManager.GetString("accountFunding", resourceCulture);
            }
        }
        
        public static string accountManagement {
            get {
                return ResourceManager.GetString("accountManagement", resourceCulture);
            }
        }
        
        public static string accountManagementServiceLoadingProblemMessage {
            get {
                return ResourceManager.GetString("accountManagementServiceLoadingProblemMessage", resourceCulture);
            }
        }
        
        public static string accountNotSelected {
            get {
                return ResourceManager.GetString("accountNotSelected", resourceCulture);
            }
        }

        public static string accountPropertyIsChangedFormat {
            get {
                return ResourceManager.GetString("accountPropertyIsChangedFormat", resourceCulture);
            }
        }
        
        public static string accounts {
            get {
                return ResourceManager.GetString("accounts", resourceCulture);
            }
        }
        
        public static string accountSettings {
            get {
                return ResourceManager.GetString("accountSettings", resourceCulture);
            }
        }
        
        public static string accountsPayable {
            get {
                return ResourceManager.GetString("accountsPayable", resourceCulture);
            }
        }
        
        public static string accountStateAlert {
            get {
                return ResourceManager.GetString("accountStateAlert", resourceCulture);
            }
        }
        
        public static string accountStateAlertStr {
            get {
                return ResourceManager.GetString("accountStateAlertStr", resourceCulture);
            }
        }
        
        public static string accountStateCondition_alert {
            get {
                return ResourceManager.GetString("accountStateCondition_alert", resourceCulture);
            }
        }
        
        public static string accountType {
            get {
                return ResourceManager.GetString("accountType", resourceCulture);
            }
        }
        
        public static string acquirerCompanyIdColon {
            get {
                return ResourceManager.GetString("acquirerCompanyIdColon", resourceCulture);
            }
        }
        
        public static string acquirerCompanyNameColon {
            get {
                return ResourceManager.GetString("acquirerCompanyNameColon", resourceCulture);
            }
        }
        
        public static string acquirerSymbol {
            get {
                return ResourceManager.GetString("acquirerSymbol", resourceCulture);
            }
        }
        
        public static string acquirerSymbolColon {
            get {
                return ResourceManager.GetString("acquirerSymbolColon", resourceCulture);
            }
        }
        
        public static string acquiringNotificationForSellMultipleAssets {
            get {
                return ResourceManager.GetString("acquiringNotificationForSellMultipleAssets", resourceCulture);
            }
        }
        
        public static string acquitingTotallyColon {
            get {
                return ResourceManager.GetString("acquitingTotallyColon", resourceCulture);
            }
        }
        
        public static string action {
            get {
                return ResourceManager.GetString("action", resourceCulture);
            }
        }
        
        public static string actionId {
            get {
                return ResourceManager.GetString("actionId", resourceCulture);
            }
        }
        
        public static string actionNoteColon {
            get {
                return ResourceManager.GetString("actionNoteColon", resourceCulture);
            }
        }
        
        public static string actions {
            get {
                return ResourceManager.GetString("actions", resourceCulture);
            }
        }
        
        public static string actions_alert {
            get {
                return ResourceManager.GetString("actions_alert", resourceCulture);
            }
        }
        
        public static string actionSingle {
            get {
                return ResourceManager.GetString("actionSingle", resourceCulture);
            }
        }
        
        public static string actionStatus {
            get {
                return ResourceManager.GetString("actionStatus", resourceCulture);
            }
        }
        
        public static string actionStatusColon {
            get {
                return ResourceManager.GetString("actionStatusColon", resourceCulture);
            }
        }
        
        public static string actionType {
            get {
                return ResourceManager.GetString("actionType", resourceCulture);
            }
        }
        
        public static string actionTypeColon {
            get {
                return ResourceManager.GetString("actionTypeColon", resourceCulture);
            }
        }
        
        public static string activateCurrent {
            get {
                return ResourceManager.GetString("activateCurrent", resourceCulture);
            }
        }
        
        public static string activatedPrice {
            get {
                return ResourceManager.GetString("activatedPrice", resourceCulture);
            }
        }
        
        public static string activatedSpread {
            get {
                return ResourceManager.GetString("activatedSpread", resourceCulture);
            }
        }
        
        public static string activationValue {
            get {
                return ResourceManager.GetString("activationValue", resourceCulture);
            }
        }
        
        public static string active {
            get {
                return ResourceManager.GetString("active", resourceCulture);
            }
        }
        
        public static string activeChart {
            get {
                return ResourceManager.GetString("activeChart", resourceCulture);
            }
        }
        
        public static string activeChartAsIs {
            get {
                return ResourceManager.GetString("activeChartAsIs", resourceCulture);
            }
        }
        
        public static string activeCharts {
            get {
                return ResourceManager.GetString("activeCharts", resourceCulture);
            }
        }
        
        public static string activeWorkspace {
            get {
                return ResourceManager.GetString("activeWorkspace", resourceCulture);
            }
        }
        
        public static string actual {
            get {
                return ResourceManager.GetString("actual", resourceCulture);
            }
        }
        
        public static string actualEps {
            get {
                return ResourceManager.GetString("actualEps", resourceCulture);
            }
        }
        
        public static string add {
            get {
                return ResourceManager.GetString("add", resourceCulture);
            }
        }
        
        public static string addAccount {
            get {
                return ResourceManager.GetString("addAccount", resourceCulture);
            }
        }
        
        public static string addBotInstance {
            get {
                return ResourceManager.GetString("addBotInstance", resourceCulture);
            }
        }
        
        public static string addCustomSymbol {
            get {
                return ResourceManager.GetString("addCustomSymbol", resourceCulture);
            }
        }
        
        public static string addFunds {
            get {
                return ResourceManager.GetString("addFunds", resourceCulture);
            }
        }
        
        public static string addOco {
            get {
                return ResourceManager.GetString("addOco", resourceCulture);
            }
        }
        
        public static string addOrModifyAlert {
            get {
                return ResourceManager.GetString("addOrModifyAlert", resourceCulture);
            }
        }
        
        public static string addOta {
            get {
                return ResourceManager.GetString("addOta", resourceCulture);
            }
        }
        
        public static string address {
            get {
                return ResourceManager.GetString("address", resourceCulture);
            }
        }
        
        public static string addressColon {
            get {
                return ResourceManager.GetString("addressColon", resourceCulture);
            }
        }
        
        public static string addSlTp {
            get {
                return ResourceManager.GetString("addSlTp", resourceCulture);
            }
        }
        
        public static string addToFav {
            get {
                return ResourceManager.GetString("addToFav", resourceCulture);
            }
        }
        
        public static string adjHolding {
            get {
                return ResourceManager.GetString("adjHolding", resourceCulture);
            }
        }
        
        public static string adjMv {
            get {
                return ResourceManager.GetString("adjMv", resourceCulture);
            }
        }
        
        public static string advancedSettings {
            get {
                return ResourceManager.GetString("advancedSettings", resourceCulture);
            }
        }
        
        public static string advisor {
            get {
                return ResourceManager.GetString("advisor", resourceCulture);
            }
        }
        
        public static string advisors {
            get {
                return ResourceManager.GetString("advisors", resourceCulture);
            }
        }
        
        public static string affectQuoteHistory {
            get {
                return ResourceManager.GetString("affectQuoteHistory", resourceCulture);
            }
        }
        
        public static string alert {
            get {
                return ResourceManager.GetString("alert", resourceCulture);
            }
        }
        
        public static string AlertAccountChange_Leverage {
            get {
                return ResourceManager.GetString("AlertAccountChange_Leverage", resourceCulture);
            }
        }
        
        public static string AlertAccountChange_NoTradingOperation {
            get {
                return ResourceManager.GetString("AlertAccountChange_NoTradingOperation", resourceCulture);
            }
        }
        
        public static string AlertAccountChange_PersonalInfo {
            get {
                return ResourceManager.GetString("AlertAccountChange_PersonalInfo", resourceCulture);
            }
        }
        
        public static string AlertAccountChange_RegistrationData {
            get {
                return ResourceManager.GetString("AlertAccountChange_RegistrationData", resourceCulture);
            }
        }
        
        public static string AlertAccountChange_Status {
            get {
                return ResourceManager.GetString("AlertAccountChange_Status", resourceCulture);
            }
        }
        
        public static string alertAction {
            get {
                return ResourceManager.GetString("alertAction", resourceCulture);
            }
        }
        
        public static string AlertAction_EmailNotification {
            get {
                return ResourceManager.GetString("AlertAction_EmailNotification", resourceCulture);
            }
        }
        
        public static string AlertAction_File {
            get {
                return ResourceManager.GetString("AlertAction_File", resourceCulture);
            }
        }
        
        public static string AlertAction_Mail {
            get {
                return ResourceManager.GetString("AlertAction_Mail", resourceCulture);
            }
        }
        
        public static string AlertAction_None {
            get {
                return ResourceManager.GetString("AlertAction_None", resourceCulture);
            }
        }
        
        public static string AlertAction_Notification {
            get {
                return ResourceManager.GetString("AlertAction_Notification", resourceCulture);
            }
        }
        
        public static string AlertAction_PushNotification {
            get {
                return ResourceManager.GetString("AlertAction_PushNotification", resourceCulture);
            }
        }
        
        public static string AlertAction_Sound {
            get {
                return ResourceManager.GetString("AlertAction_Sound", resourceCulture);
            }
        }
        
        public static string AlertAction_TelegramNotification {
            get {
                return ResourceManager.GetString("AlertAction_TelegramNotification", resourceCulture);
            }
        }
        
        public static string alertActionNotSelected {
            get {
                return ResourceManager.GetString("alertActionNotSelected", resourceCulture);
            }
        }
        
        public static string alertActivated {
            get {
                return ResourceManager.GetString("alertActivated", resourceCulture);
            }
        }
        
        public static string alertCondition {
            get {
                return ResourceManager.GetString("alertCondition", resourceCulture);
            }
        }
        
        public static string AlertCondition_AskEquals {
            get {
                return ResourceManager.GetString("AlertCondition_AskEquals", resourceCulture);
            }
        }
        
        public static string AlertCondition_AskEqualsOrHigherThan {
            get {
                return ResourceManager.GetString("AlertCondition_AskEqualsOrHigherThan", resourceCulture);
            }
        }
        
        public static string AlertCondition_AskEqualsOrLowerThan {
            get {
                return ResourceManager.GetString("AlertCondition_AskEqualsOrLowerThan", resourceCulture);
            }
        }
        
        public static string AlertCondition_AskHigherThan {
            get {
                return ResourceManager.GetString("AlertCondition_AskHigherThan", resourceCulture);
            }
        }
        
        public static string AlertCondition_AskLowerThan {
            get {
                return ResourceManager.GetString("AlertCondition_AskLowerThan", resourceCulture);
            }
        }
        
        public static string AlertCondition_BidEquals {
            get {
                return ResourceManager.GetString("AlertCondition_BidEquals", resourceCulture);
            }
        }
        
        public static string AlertCondition_BidEqualsOrHigherThan {
            get {
                return ResourceManager.GetString("AlertCondition_BidEqualsOrHigherThan", resourceCulture);
            }
        }
        
        public static string AlertCondition_BidEqualsOrLowerThan {
            get {
                return ResourceManager.GetString("AlertCondition_BidEqualsOrLowerThan", resourceCulture);
            }
        }
        
        public static string AlertCondition_BidHigherThan {
            get {
                return ResourceManager.GetString("AlertCondition_BidHigherThan", resourceCulture);
            }
        }
        
        public static string AlertCondition_BidLowerThan {
            get {
                return ResourceManager.GetString("AlertCondition_BidLowerThan", resourceCulture);
            }
        }
        
        public static string AlertCondition_SpreadEquals {
            get {
                return ResourceManager.GetString("AlertCondition_SpreadEquals", resourceCulture);
            }
        }
        
        public static string AlertCondition_SpreadEqualsOrHigherThan {
            get {
                return ResourceManager.GetString("AlertCondition_SpreadEqualsOrHigherThan", resourceCulture);
            }
        }
        
        public static string AlertCondition_SpreadEqualsOrLowerThan {
            get {
                return ResourceManager.GetString("AlertCondition_SpreadEqualsOrLowerThan", resourceCulture);
            }
        }
        
        public static string AlertCondition_SpreadHigherThan {
            get {
                return ResourceManager.GetString("AlertCondition_SpreadHigherThan", resourceCulture);
            }
        }
        
        public static string AlertCondition_SpreadLowerThan {
            get {
                return ResourceManager.GetString("AlertCondition_SpreadLowerThan", resourceCulture);
            }
        }
        
        public static string AlertCondition_TimeEquals {
            get {
                return ResourceManager.GetString("AlertCondition_TimeEquals", resourceCulture);
            }
        }
        
        public static string alertDisabled {
            get {
                return ResourceManager.GetString("alertDisabled", resourceCulture);
            }
        }
        
        public static string alertEditor {
            get {
                return ResourceManager.GetString("alertEditor", resourceCulture);
            }
        }
        
        public static string alertEnabled {
            get {
                return ResourceManager.GetString("alertEnabled", resourceCulture);
            }
        }
        
        public static string alertIsExpired {
            get {
                return ResourceManager.GetString("alertIsExpired", resourceCulture);
            }
        }
        
        public static string alertLowerCase {
            get {
                return ResourceManager.GetString("alertLowerCase", resourceCulture);
            }
        }
        
        public static string alertObjects {
            get {
                return ResourceManager.GetString("alertObjects", resourceCulture);
            }
        }
        
        public static string AlertOrderCondition_AnyModification {
            get {
                return ResourceManager.GetString("AlertOrderCondition_AnyModification", resourceCulture);
            }
        }
        
        public static string AlertOrderCondition_OrderActivated {
            get {
                return ResourceManager.GetString("AlertOrderCondition_OrderActivated", resourceCulture);
            }
        }
        
        public static string AlertOrderCondition_OrderExpired {
            get {
                return ResourceManager.GetString("AlertOrderCondition_OrderExpired", resourceCulture);
            }
        }
        
        public static string AlertOrderCondition_OrderPositionClosed {
            get {
                return ResourceManager.GetString("AlertOrderCondition_OrderPositionClosed", resourceCulture);
            }
        }
        
        public static string AlertOrderCondition_OrderPositionModified {
            get {
                return ResourceManager.GetString("AlertOrderCondition_OrderPositionModified", resourceCulture);
            }
        }
        
        public static string alerts {
            get {
                return ResourceManager.GetString("alerts", resourceCulture);
            }
        }
        
        public static string alertsDuplicationStringFormat {
            get {
                return ResourceManager.GetString("alertsDuplicationStringFormat", resourceCulture);
            }
        }
        
        public static string alertServiceAlertTestedSuccessfully {
            get {
                return ResourceManager.GetString("alertServiceAlertTestedSuccessfully", resourceCulture);
            }
        }
        
        public static string alertServiceCreateNewAlert {
            get {
                return ResourceManager.GetString("alertServiceCreateNewAlert", resourceCulture);
            }
        }
        
        public static string alertServiceDeleteAlert {
            get {
                return ResourceManager.GetString("alertServiceDeleteAlert", resourceCulture);
            }
        }
        
        public static string alertServiceDeleteEmailSettings {
            get {
                return ResourceManager.GetString("alertServiceDeleteEmailSettings", resourceCulture);
            }
        }
        
        public static string alertServiceDeleteTelegramSettings {
            get {
                return ResourceManager.GetString("alertServiceDeleteTelegramSettings", resourceCulture);
            }
        }
        
        public static string alertServiceEmailDeletedSuccessfully {
            get {
                return ResourceManager.GetString("alertServiceEmailDeletedSuccessfully", resourceCulture);
            }
        }
        
        public static string alertServiceEmailModifiedSuccessfully {
            get {
                return ResourceManager.GetString("alertServiceEmailModifiedSuccessfully", resourceCulture);
            }
        }
        
        public static string alertServiceEmailTestedSuccessfully {
            get {
                return ResourceManager.GetString("alertServiceEmailTestedSuccessfully", resourceCulture);
            }
        }
        
        public static string alertServiceGetAlertSnapshots {
            get {
                return ResourceManager.GetString("alertServiceGetAlertSnapshots", resourceCulture);
            }
        }
        
        public static string alertServiceIsUnavailable {
            get {
                return ResourceManager.GetString("alertServiceIsUnavailable", resourceCulture);
            }
        }
        
        public static string alertServiceLogin {
            get {
                return ResourceManager.GetString("alertServiceLogin", resourceCulture);
            }
        }
        
        public static string alertServiceModifyAlert {
            get {
                return ResourceManager.GetString("alertServiceModifyAlert", resourceCulture);
            }
        }
        
        public static string alertServiceModifyEmailSettings {
            get {
                return ResourceManager.GetString("alertServiceModifyEmailSettings", resourceCulture);
            }
        }
        
        public static string alertServiceModifyTelegramSettings {
            get {
                return ResourceManager.GetString("alertServiceModifyTelegramSettings", resourceCulture);
            }
        }
        
        public static string alertServiceModifyUserSettings {
            get {
                return ResourceManager.GetString("alertServiceModifyUserSettings", resourceCulture);
            }
        }
        
        public static string alertServiceRequestAllAlerts {
            get {
                return ResourceManager.GetString("alertServiceRequestAllAlerts", resourceCulture);
            }
        }
        
        public static string alertServiceRequestEmailSettings {
            get {
                return ResourceManager.GetString("alertServiceRequestEmailSettings", resourceCulture);
            }
        }
        
        public static string alertServiceRequestTelegramSettings {
            get {
                return ResourceManager.GetString("alertServiceRequestTelegramSettings", resourceCulture);
            }
        }
        
        public static string alertServiceRequestUserSettings {
            get {
                return ResourceManager.GetString("alertServiceRequestUserSettings", resourceCulture);
            }
        }
        
        public static string alertServiceTelegramDeletedSuccessfully {
            get {
                return ResourceManager.GetString("alertServiceTelegramDeletedSuccessfully", resourceCulture);
            }
        }
        
        public static string alertServiceTelegramModifiedSuccessfully {
            get {
                return ResourceManager.GetString("alertServiceTelegramModifiedSuccessfully", resourceCulture);
            }
        }
        
        public static string alertServiceTelegramTestedSuccessfully {
            get {
                return ResourceManager.GetString("alertServiceTelegramTestedSuccessfully", resourceCulture);
            }
        }
        
        public static string alertServiceTestAlert {
            get {
                return ResourceManager.GetString("alertServiceTestAlert", resourceCulture);
            }
        }
        
        public static string alertServiceTestEmailSettings {
            get {
                return ResourceManager.GetString("alertServiceTestEmailSettings", resourceCulture);
            }
        }
        
        public static string alertServiceTestTelegramSettings {
            get {
                return ResourceManager.GetString("alertServiceTestTelegramSettings", resourceCulture);
            }
        }
        
        public static string alertServiceUserSettingsModifiedSuccessfully {
            get {
                return ResourceManager.GetString("alertServiceUserSettingsModifiedSuccessfully", resourceCulture);
            }
        }
        
        public static string AlertSymbolsChange_Swap {
            get {
                return ResourceManager.GetString("AlertSymbolsChange_Swap", resourceCulture);
            }
        }
        
        public static string AlertSymbolsChange_TradingCommission {
            get {
                return ResourceManager.GetString("AlertSymbolsChange_TradingCommission", resourceCulture);
            }
        }
        
        public static string AlertSymbolsChange_TradingLimit {
            get {
                return ResourceManager.GetString("AlertSymbolsChange_TradingLimit", resourceCulture);
            }
        }
        
        public static string AlertSymbolsChange_TradingMode {
            get {
                return ResourceManager.GetString("AlertSymbolsChange_TradingMode", resourceCulture);
            }
        }
        
        public static string AlertSymbolsChange_TradingSchedule {
            get {
                return ResourceManager.GetString("AlertSymbolsChange_TradingSchedule", resourceCulture);
            }
        }
        
        public static string AlertTimeout_Hour1 {
            get {
                return ResourceManager.GetString("AlertTimeout_Hour1", resourceCulture);
            }
        }
        
        public static string AlertTimeout_Min15 {
            get {
                return ResourceManager.GetString("AlertTimeout_Min15", resourceCulture);
            }
        }
        
        public static string AlertTimeout_Min3 {
            get {
                return ResourceManager.GetString("AlertTimeout_Min3", resourceCulture);
            }
        }
        
        public static string AlertTimeout_Min30 {
            get {
                return ResourceManager.GetString("AlertTimeout_Min30", resourceCulture);
            }
        }
        
        public static string AlertTimeout_Min5 {
            get {
                return ResourceManager.GetString("AlertTimeout_Min5", resourceCulture);
            }
        }
        
        public static string AlertTimeout_Sec10 {
            get {
                return ResourceManager.GetString("AlertTimeout_Sec10", resourceCulture);
            }
        }
        
        public static string AlertTimeout_Sec30 {
            get {
                return ResourceManager.GetString("AlertTimeout_Sec30", resourceCulture);
            }
        }
        
        public static string AlertTimeout_Sec60 {
            get {
                return ResourceManager.GetString("AlertTimeout_Sec60", resourceCulture);
            }
        }
        
        public static string AlertType_AccountChange {
            get {
                return ResourceManager.GetString("AlertType_AccountChange", resourceCulture);
            }
        }
        
        public static string AlertType_AccountState {
            get {
                return ResourceManager.GetString("AlertType_AccountState", resourceCulture);
            }
        }
        
        public static string AlertType_ChartIndicatorChange {
            get {
                return ResourceManager.GetString("AlertType_ChartIndicatorChange", resourceCulture);
            }
        }
        
        public static string AlertType_EconomicCalendarCondition {
            get {
                return ResourceManager.GetString("AlertType_EconomicCalendarCondition", resourceCulture);
            }
        }
        
        public static string AlertType_EconomicCalendarEvent {
            get {
                return ResourceManager.GetString("AlertType_EconomicCalendarEvent", resourceCulture);
            }
        }
        
        public static string AlertType_OrderStatus {
            get {
                return ResourceManager.GetString("AlertType_OrderStatus", resourceCulture);
            }
        }
        
        public static string AlertType_OrderStatus1 {
            get {
                return ResourceManager.GetString("AlertType_OrderStatus1", resourceCulture);
            }
        }
        
        public static string AlertType_PriceChange {
            get {
                return ResourceManager.GetString("AlertType_PriceChange", resourceCulture);
            }
        }
        
        public static string AlertType_Quotes {
            get {
                return ResourceManager.GetString("AlertType_Quotes", resourceCulture);
            }
        }
        
        public static string AlertType_SymbolsChange {
            get {
                return ResourceManager.GetString("AlertType_SymbolsChange", resourceCulture);
            }
        }
        
        public static string AlertType_TimeCondition {
            get {
                return ResourceManager.GetString("AlertType_TimeCondition", resourceCulture);
            }
        }
        
        public static string algo {
            get {
                return ResourceManager.GetString("algo", resourceCulture);
            }
        }
        
        public static string algoAlert {
            get {
                return ResourceManager.GetString("algoAlert", resourceCulture);
            }
        }
        
        public static string algoAlerts {
            get {
                return ResourceManager.GetString("algoAlerts", resourceCulture);
            }
        }
        
        public static string algoBot {
            get {
                return ResourceManager.GetString("algoBot", resourceCulture);
            }
        }
        
        public static string algoBotIndicator {
            get {
                return ResourceManager.GetString("algoBotIndicator", resourceCulture);
            }
        }
        
        public static string algoBotInfo {
            get {
                return ResourceManager.GetString("algoBotInfo", resourceCulture);
            }
        }
        
        public static string algoFilter {
            get {
                return ResourceManager.GetString("algoFilter", resourceCulture);
            }
        }
        
        public static string algoIndicatorHostAlert {
            get {
                return ResourceManager.GetString("algoIndicatorHostAlert", resourceCulture);
            }
        }
        
        public static string algoLoginNotHaveSufficientRightsWarning {
            get {
                return ResourceManager.GetString("algoLoginNotHaveSufficientRightsWarning", resourceCulture);
            }
        }
        
        public static string AlgoMetadataErrorCode_HasInvalidProperties {
            get {
                return ResourceManager.GetString("AlgoMetadataErrorCode_HasInvalidProperties", resourceCulture);
            }
        }
        
        public static string AlgoMetadataErrorCode_IncompatibleApiNewerVersion {
            get {
                return ResourceManager.GetString("AlgoMetadataErrorCode_IncompatibleApiNewerVersion", resourceCulture);
            }
        }
        
        public static string AlgoMetadataErrorCode_IncompatibleApiOlderVersion {
            get {
                return ResourceManager.GetString("AlgoMetadataErrorCode_IncompatibleApiOlderVersion", resourceCulture);
            }
        }
        
        public static string AlgoMetadataErrorCode_NoMetadataError {
            get {
                return ResourceManager.GetString("AlgoMetadataErrorCode_NoMetadataError", resourceCulture);
            }
        }

        public static string AlgoMetadataErrorCode_UnknownBaseType {
            get {
                return ResourceManager.GetString("AlgoMetadataErrorCode_UnknownBaseType", resourceCulture);
            }
        }
        
        public static string AlgoMetadataErrorCode_UnknownMetadataError {
            get {
                return ResourceManager.GetString("AlgoMetadataErrorCode_UnknownMetadataError", resourceCulture);
            }
        }
        
        public static string algoPackageColon {
            get {
                return ResourceManager.GetString("algoPackageColon", resourceCulture);
            }
        }
        
        public static string algoPackages {
            get {
                return ResourceManager.GetString("algoPackages", resourceCulture);
            }
        }
        
        public static string algoPluginSetupInitError {
            get {
                return ResourceManager.GetString("algoPluginSetupInitError", resourceCulture);
            }
        }
        
        public static string AlgoPluginState_Broken {
            get {
                return ResourceManager.GetString("AlgoPluginState_Broken", resourceCulture);
            }
        }
        
        public static string AlgoPluginState_Faulted {
            get {
                return ResourceManager.GetString("AlgoPluginState_Faulted", resourceCulture);
            }
        }
        
        public static string AlgoPluginState_Reconnecting {
            get {
                return ResourceManager.GetString("AlgoPluginState_Reconnecting", resourceCulture);
            }
        }
        
        public static string AlgoPluginState_Running {
            get {
                return ResourceManager.GetString("AlgoPluginState_Running", resourceCulture);
            }
        }
        
        public static string AlgoPluginState_Starting {
            get {
                return ResourceManager.GetString("AlgoPluginState_Starting", resourceCulture);
            }
        }
        
        public static string AlgoPluginState_Stopped {
            get {
                return ResourceManager.GetString("AlgoPluginState_Stopped", resourceCulture);
            }
        }
        
        public static string AlgoPluginState_Stopping {
            get {
                return ResourceManager.GetString("AlgoPluginState_Stopping", resourceCulture);
            }
        }
        
        public static string AlgoPropertyErrorCode_EmptyEnum {
            get {
                return ResourceManager.GetString("AlgoPropertyErrorCode_EmptyEnum", resourceCulture);
            }
        }
        
        public static string AlgoPropertyErrorCode_GetIsNotPublic {
            get {
                return ResourceManager.GetString("AlgoPropertyErrorCode_GetIsNotPublic", resourceCulture);
            }
        }
        
        public static string AlgoPropertyErrorCode_InputIsNotDataSeries {
            get {
                return ResourceManager.GetString("AlgoPropertyErrorCode_InputIsNotDataSeries", resourceCulture);
            }
        }
        
        public static string AlgoPropertyErrorCode_MultipleAttributes {
            get {
                return ResourceManager.GetString("AlgoPropertyErrorCode_MultipleAttributes", resourceCulture);
            }
        }
        
        public static string AlgoPropertyErrorCode_NoPropertyError {
            get {
                return ResourceManager.GetString("AlgoPropertyErrorCode_NoPropertyError", resourceCulture);
            }
        }
        
        public static string AlgoPropertyErrorCode_OutputIsNotDataSeries {
            get {
                return ResourceManager.GetString("AlgoPropertyErrorCode_OutputIsNotDataSeries", resourceCulture);
            }
        }
        
        public static string AlgoPropertyErrorCode_SetIsNotPublic {
            get {
                return ResourceManager.GetString("AlgoPropertyErrorCode_SetIsNotPublic", resourceCulture);
            }
        }
        
        public static string AlgoPropertyErrorCode_UnknownPropertyError {
            get {
                return ResourceManager.GetString("AlgoPropertyErrorCode_UnknownPropertyError", resourceCulture);
            }
        }
        
        public static string algoServer {
            get {
                return ResourceManager.GetString("algoServer", resourceCulture);
            }
        }
        
        public static string algoServerAlerts {
            get {
                return ResourceManager.GetString("algoServerAlerts", resourceCulture);
            }
        }
        
        public static string algoServerColon {
            get {
                return ResourceManager.GetString("algoServerColon", resourceCulture);
            }
        }
        
        public static string algoServerConfigurator {
            get {
                return ResourceManager.GetString("algoServerConfigurator", resourceCulture);
            }
        }
        
        public static string algoServerConnectionError {
            get {
                return ResourceManager.GetString("algoServerConnectionError", resourceCulture);
            }
        }
        
        public static string algoServerNotSelected {
            get {
                return ResourceManager.GetString("algoServerNotSelected", resourceCulture);
            }
        }
        
        public static string algoServerNotSupportTfaLogins {
            get {
                return ResourceManager.GetString("algoServerNotSupportTfaLogins", resourceCulture);
            }
        }
        
        public static string algoServers {
            get {
                return ResourceManager.GetString("algoServers", resourceCulture);
            }
        }
        
        public static string AlignedToLeft {
            get {
                return ResourceManager.GetString("AlignedToLeft", resourceCulture);
            }
        }
        
        public static string AlignedToRight {
            get {
                return ResourceManager.GetString("AlignedToRight", resourceCulture);
            }
        }
        
        public static string alignment {
            get {
                return ResourceManager.GetString("alignment", resourceCulture);
            }
        }
        
        public static string all {
            get {
                return ResourceManager.GetString("all", resourceCulture);
            }
        }
        
        public static string allAssets {
            get {
                return ResourceManager.GetString("allAssets", resourceCulture);
            }
        }
        
        public static string allCategories {
            get {
                return ResourceManager.GetString("allCategories", resourceCulture);
            }
        }
        
        public static string allChangesAppliedAfterRestart {
            get {
                return ResourceManager.GetString("allChangesAppliedAfterRestart", resourceCulture);
            }
        }
        
        public static string allFilesFilter {
            get {
                return ResourceManager.GetString("allFilesFilter", resourceCulture);
            }
        }
        
        public static string allHistory {
            get {
                return ResourceManager.GetString("allHistory", resourceCulture);
            }
        }
        
        public static string allLadderDeleted {
            get {
                return ResourceManager.GetString("allLadderDeleted", resourceCulture);
            }
        }
        
        public static string allMarkets {
            get {
                return ResourceManager.GetString("allMarkets", resourceCulture);
            }
        }
        
        public static string allowedSymbolsValidationMessage {
            get {
                return ResourceManager.GetString("allowedSymbolsValidationMessage", resourceCulture);
            }
        }
        
        public static string allowTrading {
            get {
                return ResourceManager.GetString("allowTrading", resourceCulture);
            }
        }
    }
}
