namespace DalveRio.Services.PrintServerManagers.PrintServerWebRef {
    using System.Xml.Serialization;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://localhost/DalveRio/WebServices/SmartClient/Shared/PrintServer/")]
    public class TimeZoneInfo {
        
        private string timeOffsetDisplayField;
        
        private int gMTOffsetField;
        
        private string registryKeyField;
        
        private string standardNameField;
        
        private string translatedDisplayNameField;
        
        private bool useServerTimeField;
        
        private string systemTimeZoneStandardNameField;
        
        public string TimeOffsetDisplay {
            get {
                return this.timeOffsetDisplayField;
            }
            set {
                this.timeOffsetDisplayField = value;
            }
        }
        
        public int GMTOffset {
            get {
                return this.gMTOffsetField;
            }
            set {
                this.gMTOffsetField = value;
            }
        }
        
        public string RegistryKey {
            get {
                return this.registryKeyField;
            }
            set {
                this.registryKeyField = value;
            }
        }
        
        public string StandardName {
            get {
                return this.standardNameField;
            }
            set {
                this.standardNameField = value;
            }
        }
        
        public string TranslatedDisplayName {
            get {
                return this.translatedDisplayNameField;
            }
            set {
                this.translatedDisplayNameField = value;
            }
        }
        
        public bool UseServerTime {
            get {
                return this.useServerTimeField;
            }
            set {
                this.useServerTimeField = value;
            }
        }
        
        public string SystemTimeZoneStandardName {
            get {
                return this.systemTimeZoneStandardNameField;
            }
            set {
                this.systemTimeZoneStandardNameField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://localhost/DalveRio/WebServices/SmartClient/Shared/PrintServer/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TerminalContext))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Context))]
    public class ContextBase {
        
        private string assemblyVersionField;
        
        private string userNameField;
        
        private string passwordField;
        
        private int userIDField;
        
        private string regionField;
        
        private string passwordMgmtURLField;
        
        private bool isLDAPEnabledField;
        
        private bool isASPEnvironmentField;
        
        private int customerIDField;
        
        private int enterpriseIDField;
        
        private int parentEnterpriseIDField;
        
        private int enterpriseTypeField;
        
        private int divisionIDField;
        
        private int storeIDField;
        
        private int currencyDecimalDigitsField;
        
        private int profitCenterIDField;
        
        private string storeAuthCodeField;
        
        private string storeTaxNoField;
        
        private TimeZoneInfo tZInfoField;
        
        private string[] supportedLanguagesField;
        
        private string languageField;
        
        private int tenantIdField;
        
        private string contextIdField;
        
        private string platformApiKeyField;
        
        private string usePlatformContextIdField;
        
        private string platformContextIdField;
        
        public string AssemblyVersion {
            get {
                return this.assemblyVersionField;
            }
            set {
                this.assemblyVersionField = value;
            }
        }
        
        public string UserName {
            get {
                return this.userNameField;
            }
            set {
                this.userNameField = value;
            }
        }
        
        public string Password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }
        
        public int UserID {
            get {
                return this.userIDField;
            }
            set {
                this.userIDField = value;
            }
        }
        
        public string Region {
            get {
                return this.regionField;
            }
            set {
                this.regionField = value;
            }
        }
        
        public string PasswordMgmtURL {
            get {
                return this.passwordMgmtURLField;
            }
            set {
                this.passwordMgmtURLField = value;
            }
        }
        
        public bool IsLDAPEnabled {
            get {
                return this.isLDAPEnabledField;
            }
            set {
                this.isLDAPEnabledField = value;
            }
        }
        
        public bool IsASPEnvironment {
            get {
                return this.isASPEnvironmentField;
            }
            set {
                this.isASPEnvironmentField = value;
            }
        }
        
        public int CustomerID {
            get {
                return this.customerIDField;
            }
            set {
                this.customerIDField = value;
            }
        }
        
        public int EnterpriseID {
            get {
                return this.enterpriseIDField;
            }
            set {
                this.enterpriseIDField = value;
            }
        }
        
        public int ParentEnterpriseID {
            get {
                return this.parentEnterpriseIDField;
            }
            set {
                this.parentEnterpriseIDField = value;
            }
        }
        
        public int EnterpriseType {
            get {
                return this.enterpriseTypeField;
            }
            set {
                this.enterpriseTypeField = value;
            }
        }
        
        public int DivisionID {
            get {
                return this.divisionIDField;
            }
            set {
                this.divisionIDField = value;
            }
        }
        
        public int StoreID {
            get {
                return this.storeIDField;
            }
            set {
                this.storeIDField = value;
            }
        }
        
        public int CurrencyDecimalDigits {
            get {
                return this.currencyDecimalDigitsField;
            }
            set {
                this.currencyDecimalDigitsField = value;
            }
        }
        
        public int ProfitCenterID {
            get {
                return this.profitCenterIDField;
            }
            set {
                this.profitCenterIDField = value;
            }
        }
        
        public string StoreAuthCode {
            get {
                return this.storeAuthCodeField;
            }
            set {
                this.storeAuthCodeField = value;
            }
        }
        
        public string StoreTaxNo {
            get {
                return this.storeTaxNoField;
            }
            set {
                this.storeTaxNoField = value;
            }
        }
        
        public TimeZoneInfo TZInfo {
            get {
                return this.tZInfoField;
            }
            set {
                this.tZInfoField = value;
            }
        }
        
        public string[] SupportedLanguages {
            get {
                return this.supportedLanguagesField;
            }
            set {
                this.supportedLanguagesField = value;
            }
        }
        
        public string Language {
            get {
                return this.languageField;
            }
            set {
                this.languageField = value;
            }
        }
        
        public int TenantId {
            get {
                return this.tenantIdField;
            }
            set {
                this.tenantIdField = value;
            }
        }
        
        public string ContextId {
            get {
                return this.contextIdField;
            }
            set {
                this.contextIdField = value;
            }
        }
        
        public string PlatformApiKey {
            get {
                return this.platformApiKeyField;
            }
            set {
                this.platformApiKeyField = value;
            }
        }
        
        public string UsePlatformContextId {
            get {
                return this.usePlatformContextIdField;
            }
            set {
                this.usePlatformContextIdField = value;
            }
        }
        
        public string PlatformContextId {
            get {
                return this.platformContextIdField;
            }
            set {
                this.platformContextIdField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://localhost/DalveRio/WebServices/SmartClient/Shared/PrintServer/")]
    public class TerminalContext : ContextBase {
        
        private int deviceIdField;
        
        private string authCodeField;
        
        private string uniqueIDField;
        
        private string storeCdnUrlField;
        
        public int DeviceId {
            get {
                return this.deviceIdField;
            }
            set {
                this.deviceIdField = value;
            }
        }
        
        public string AuthCode {
            get {
                return this.authCodeField;
            }
            set {
                this.authCodeField = value;
            }
        }
        
        public string UniqueID {
            get {
                return this.uniqueIDField;
            }
            set {
                this.uniqueIDField = value;
            }
        }
        
        public string StoreCdnUrl {
            get {
                return this.storeCdnUrlField;
            }
            set {
                this.storeCdnUrlField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://localhost/DalveRio/WebServices/SmartClient/Shared/PrintServer/")]
    public class Context : ContextBase {
        
        private bool uDAdminField;
        
        private bool entAdminField;
        
        private string customerOUField;
        
        private string customerNameField;
        
        private string enterpriseOUField;
        
        private string enterpriseNameField;
        
        private string enterpriseDateTimeInfoField;
        
        private string enterpriseCurrencyInfoField;
        
        private string divisionOUField;
        
        private string divisionNameField;
        
        private string loggedInUserNameField;
        
        private string dataNameField;
        
        private string storeOUField;
        
        private string storeNameField;
        
        private string[] enterpriseLanguagesField;
        
        private string storeCdnUrlField;
        
        private bool preventUpgradeField;
        
        private AllowOverrideControlSummary[] entAllowOverrideControlsField;
        
        public bool UDAdmin {
            get {
                return this.uDAdminField;
            }
            set {
                this.uDAdminField = value;
            }
        }
        
        public bool EntAdmin {
            get {
                return this.entAdminField;
            }
            set {
                this.entAdminField = value;
            }
        }
        
        public string CustomerOU {
            get {
                return this.customerOUField;
            }
            set {
                this.customerOUField = value;
            }
        }
        
        public string CustomerName {
            get {
                return this.customerNameField;
            }
            set {
                this.customerNameField = value;
            }
        }
        
        public string EnterpriseOU {
            get {
                return this.enterpriseOUField;
            }
            set {
                this.enterpriseOUField = value;
            }
        }
        
        public string EnterpriseName {
            get {
                return this.enterpriseNameField;
            }
            set {
                this.enterpriseNameField = value;
            }
        }
        
        public string EnterpriseDateTimeInfo {
            get {
                return this.enterpriseDateTimeInfoField;
            }
            set {
                this.enterpriseDateTimeInfoField = value;
            }
        }
        
        public string EnterpriseCurrencyInfo {
            get {
                return this.enterpriseCurrencyInfoField;
            }
            set {
                this.enterpriseCurrencyInfoField = value;
            }
        }
        
        public string DivisionOU {
            get {
                return this.divisionOUField;
            }
            set {
                this.divisionOUField = value;
            }
        }
        
        public string DivisionName {
            get {
                return this.divisionNameField;
            }
            set {
                this.divisionNameField = value;
            }
        }
        
        public string LoggedInUserName {
            get {
                return this.loggedInUserNameField;
            }
            set {
                this.loggedInUserNameField = value;
            }
        }
        
        public string DataName {
            get {
                return this.dataNameField;
            }
            set {
                this.dataNameField = value;
            }
        }
        
        public string StoreOU {
            get {
                return this.storeOUField;
            }
            set {
                this.storeOUField = value;
            }
        }
        
        public string StoreName {
            get {
                return this.storeNameField;
            }
            set {
                this.storeNameField = value;
            }
        }
        
        public string[] EnterpriseLanguages {
            get {
                return this.enterpriseLanguagesField;
            }
            set {
                this.enterpriseLanguagesField = value;
            }
        }
        
        public string StoreCdnUrl {
            get {
                return this.storeCdnUrlField;
            }
            set {
                this.storeCdnUrlField = value;
            }
        }
        
        public bool PreventUpgrade {
            get {
                return this.preventUpgradeField;
            }
            set {
                this.preventUpgradeField = value;
            }
        }
        
        public AllowOverrideControlSummary[] EntAllowOverrideControls {
            get {
                return this.entAllowOverrideControlsField;
            }
            set {
                this.entAllowOverrideControlsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://localhost/DalveRio/WebServices/SmartClient/Shared/PrintServer/")]
    public class ScheduledReportInfo {
        
        private long queueGenIDField;
        
        private Context contextField;
        
        private int reportInstanceField;
        
        private int destinationTypeField;
        
        private string destinationField;
        
        private int fileFormatField;
        
        private string utcDateStringField;
        
        public long QueueGenID {
            get {
                return this.queueGenIDField;
            }
            set {
                this.queueGenIDField = value;
            }
        }
        
        public Context Context {
            get {
                return this.contextField;
            }
            set {
                this.contextField = value;
            }
        }
        
        public int ReportInstance {
            get {
                return this.reportInstanceField;
            }
            set {
                this.reportInstanceField = value;
            }
        }
        
        public int DestinationType {
            get {
                return this.destinationTypeField;
            }
            set {
                this.destinationTypeField = value;
            }
        }
        
        public string Destination {
            get {
                return this.destinationField;
            }
            set {
                this.destinationField = value;
            }
        }
        
        public int FileFormat {
            get {
                return this.fileFormatField;
            }
            set {
                this.fileFormatField = value;
            }
        }
        
        public string UtcDateString {
            get {
                return this.utcDateStringField;
            }
            set {
                this.utcDateStringField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://localhost/DalveRio/WebServices/SmartClient/Shared/PrintServer/")]
    public class RegistrationResult {
        
        private long printServerIDField;
        
        private string tokenField;
        
        private bool requiresUpdateField;
        
        private string updateURLField;
        
        private string[] warningsField;
        
        public long PrintServerID {
            get {
                return this.printServerIDField;
            }
            set {
                this.printServerIDField = value;
            }
        }
        
        public string Token {
            get {
                return this.tokenField;
            }
            set {
                this.tokenField = value;
            }
        }
        
        public bool RequiresUpdate {
            get {
                return this.requiresUpdateField;
            }
            set {
                this.requiresUpdateField = value;
            }
        }
        
        public string UpdateURL {
            get {
                return this.updateURLField;
            }
            set {
                this.updateURLField = value;
            }
        }
        
        public string[] Warnings {
            get {
                return this.warningsField;
            }
            set {
                this.warningsField = value;
            }
        }
    }
}
