namespace DalveRio.Services.PrintServerManagers.InitializationWebRef {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="InitializationSoap12", Namespace="http://localhost/DalveRio/WebServices/SmartClient/Shared/PrintServer/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(object[]))]
    public class Initialization : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback InitializePrintServerOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        public Initialization() {
            this.SoapVersion = System.Web.Services.Protocols.SoapProtocolVersion.Soap12;
            this.Url = global::DalveRio.Services.PrintServerManagers.Properties.Settings.Default.DalveRio_Services_PrintServerManagers_InitializationWebRef_Initialization;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public event InitializePrintServerCompletedEventHandler InitializePrintServerCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://localhost/DalveRio/WebServices/SmartClient/Shared/PrintServer/Initial" +
            "izePrintServer", RequestNamespace="http://localhost/DalveRio/WebServices/SmartClient/Shared/PrintServer/", ResponseNamespace="http://localhost/DalveRio/WebServices/SmartClient/Shared/PrintServer/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RegistrationResult InitializePrintServer(string username, long printServerID, string[] stores, object[] args) {
            object[] results = this.Invoke("InitializePrintServer", new object[] {
                        username,
                        printServerID,
                        stores,
                        args});
            return ((RegistrationResult)(results[0]));
        }
        
        public void InitializePrintServerAsync(string username, long printServerID, string[] stores, object[] args) {
            this.InitializePrintServerAsync(username, printServerID, stores, args, null);
        }
        
        public void InitializePrintServerAsync(string username, long printServerID, string[] stores, object[] args, object userState) {
            if ((this.InitializePrintServerOperationCompleted == null)) {
                this.InitializePrintServerOperationCompleted = new System.Threading.SendOrPostCallback(this.OnInitializePrintServerOperationCompleted);
            }
            this.InvokeAsync("InitializePrintServer", new object[] {
                        username,
                        printServerID,
                        stores,
                        args}, this.InitializePrintServerOperationCompleted, userState);
        }
        
        private void OnInitializePrintServerOperationCompleted(object arg) {
            if ((this.InitializePrintServerCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.InitializePrintServerCompleted(this, new InitializePrintServerCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void InitializePrintServerCompletedEventHandler(object sender, InitializePrintServerCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class InitializePrintServerCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal InitializePrintServerCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public RegistrationResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((RegistrationResult)(this.results[0]));
            }
        }
    }
}
