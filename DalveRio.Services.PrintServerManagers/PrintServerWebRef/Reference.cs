namespace DalveRio.Services.PrintServerManagers.PrintServerWebRef {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="PrintServerSoap12", Namespace="http://localhost/DalveRio/WebServices/SmartClient/Shared/PrintServer/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ContextBase))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(object[]))]
    public partial class PrintServer : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback RegisterOperationCompleted;
        
        private System.Threading.SendOrPostCallback UnregisterOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetScheduledReportsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetScheduledReportOutputOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public PrintServer() {
            this.SoapVersion = System.Web.Services.Protocols.SoapProtocolVersion.Soap12;
            this.Url = global::DalveRio.Services.PrintServerManagers.Properties.Settings.Default.DalveRio_Services_PrintServerManagers_PrintServerWebRef_PrintServer;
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
        
        /// <remarks/>
        public event RegisterCompletedEventHandler RegisterCompleted;

        /// <remarks/>
        public event UnregisterCompletedEventHandler UnregisterCompleted;
        
        /// <remarks/>
        public event GetScheduledReportsCompletedEventHandler GetScheduledReportsCompleted;
        
        /// <remarks/>
        public event GetScheduledReportOutputCompletedEventHandler GetScheduledReportOutputCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://localhost/DalveRio/WebServices/SmartClient/Shared/PrintServer/Register", RequestNamespace="http://localhost/DalveRio/WebServices/SmartClient/Shared/PrintServer/", ResponseNamespace="http://localhost/DalveRio/WebServices/SmartClient/Shared/PrintServer/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RegistrationResult Register(long printServerID, string token, string computerName, string description, string defaultPrinter, string[] printers, string defaultPath, int expirationDays, object[] args) {
            object[] results = this.Invoke("Register", new object[] {
                        printServerID,
                        token,
                        computerName,
                        description,
                        defaultPrinter,
                        printers,
                        defaultPath,
                        expirationDays,
                        args});
            return ((RegistrationResult)(results[0]));
        }
        
        /// <remarks/>
        public void RegisterAsync(long printServerID, string token, string computerName, string description, string defaultPrinter, string[] printers, string defaultPath, int expirationDays, object[] args) {
            this.RegisterAsync(printServerID, token, computerName, description, defaultPrinter, printers, defaultPath, expirationDays, args, null);
        }
        
        /// <remarks/>
        public void RegisterAsync(long printServerID, string token, string computerName, string description, string defaultPrinter, string[] printers, string defaultPath, int expirationDays, object[] args, object userState) {
            if ((this.RegisterOperationCompleted == null)) {
                this.RegisterOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRegisterOperationCompleted);
            }
            this.InvokeAsync("Register", new object[] {
                        printServerID,
                        token,
                        computerName,
                        description,
                        defaultPrinter,
                        printers,
                        defaultPath,
                        expirationDays,
                        args}, this.RegisterOperationCompleted, userState);
        }
        
        private void OnRegisterOperationCompleted(object arg) {
            if ((this.RegisterCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RegisterCompleted(this, new RegisterCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://localhost/DalveRio/WebServices/SmartClient/Shared/PrintServer/Unregister", RequestNamespace="http://localhost/DalveRio/WebServices/SmartClient/Shared/PrintServer/", ResponseNamespace="http://localhost/DalveRio/WebServices/SmartClient/Shared/PrintServer/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool Unregister(long printServerID, string token, object[] args) {
            object[] results = this.Invoke("Unregister", new object[] {
                        printServerID,
                        token,
                        args});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void UnregisterAsync(long printServerID, string token, object[] args) {
            this.UnregisterAsync(printServerID, token, args, null);
        }
        
        /// <remarks/>
        public void UnregisterAsync(long printServerID, string token, object[] args, object userState) {
            if ((this.UnregisterOperationCompleted == null)) {
                this.UnregisterOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUnregisterOperationCompleted);
            }
            this.InvokeAsync("Unregister", new object[] {
                        printServerID,
                        token,
                        args}, this.UnregisterOperationCompleted, userState);
        }
        
        private void OnUnregisterOperationCompleted(object arg) {
            if ((this.UnregisterCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UnregisterCompleted(this, new UnregisterCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://localhost/DalveRio/WebServices/SmartClient/Shared/PrintServer/GetScheduledR" +
            "eports", RequestNamespace="http://localhost/DalveRio/WebServices/SmartClient/Shared/PrintServer/", ResponseNamespace="http://localhost/DalveRio/WebServices/SmartClient/Shared/PrintServer/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ScheduledReportInfo[] GetScheduledReports(long printServerID, string token, object[] args) {
            object[] results = this.Invoke("GetScheduledReports", new object[] {
                        printServerID,
                        token,
                        args});
            return ((ScheduledReportInfo[])(results[0]));
        }
        
        /// <remarks/>
        public void GetScheduledReportsAsync(long printServerID, string token, object[] args) {
            this.GetScheduledReportsAsync(printServerID, token, args, null);
        }
        
        /// <remarks/>
        public void GetScheduledReportsAsync(long printServerID, string token, object[] args, object userState) {
            if ((this.GetScheduledReportsOperationCompleted == null)) {
                this.GetScheduledReportsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetScheduledReportsOperationCompleted);
            }
            this.InvokeAsync("GetScheduledReports", new object[] {
                        printServerID,
                        token,
                        args}, this.GetScheduledReportsOperationCompleted, userState);
        }
        
        private void OnGetScheduledReportsOperationCompleted(object arg) {
            if ((this.GetScheduledReportsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetScheduledReportsCompleted(this, new GetScheduledReportsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://localhost/DalveRio/WebServices/SmartClient/Shared/PrintServer/GetScheduledR" +
            "eportOutput", RequestNamespace="http://localhost/DalveRio/WebServices/SmartClient/Shared/PrintServer/", ResponseNamespace="http://localhost/DalveRio/WebServices/SmartClient/Shared/PrintServer/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ScheduledReportOutput GetScheduledReportOutput(long printServerID, string token, ScheduledReportInfo reportInfo, object[] args) {
            object[] results = this.Invoke("GetScheduledReportOutput", new object[] {
                        printServerID,
                        token,
                        reportInfo,
                        args});
            return ((ScheduledReportOutput)(results[0]));
        }
        
        /// <remarks/>
        public void GetScheduledReportOutputAsync(long printServerID, string token, ScheduledReportInfo reportInfo, object[] args) {
            this.GetScheduledReportOutputAsync(printServerID, token, reportInfo, args, null);
        }
        
        /// <remarks/>
        public void GetScheduledReportOutputAsync(long printServerID, string token, ScheduledReportInfo reportInfo, object[] args, object userState) {
            if ((this.GetScheduledReportOutputOperationCompleted == null)) {
                this.GetScheduledReportOutputOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetScheduledReportOutputOperationCompleted);
            }
            this.InvokeAsync("GetScheduledReportOutput", new object[] {
                        printServerID,
                        token,
                        reportInfo,
                        args}, this.GetScheduledReportOutputOperationCompleted, userState);
        }
        
        private void OnGetScheduledReportOutputOperationCompleted(object arg) {
            if ((this.GetScheduledReportOutputCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetScheduledReportOutputCompleted(this, new GetScheduledReportOutputCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://localhost/DalveRio/WebServices/SmartClient/Shared/PrintServer/")]
    [System.SerializableAttribute()]
    public partial class ScheduledReportOutput {
        
        private string reportNameField;
        
        private byte[] fileContentField;
        
        /// <remarks/>
        public string ReportName {
            get {
                return this.reportNameField;
            }
            set {
                this.reportNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] FileContent {
            get {
                return this.fileContentField;
            }
            set {
                this.fileContentField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://localhost/DalveRio/WebServices/SmartClient/Shared/PrintServer/")]
    [System.SerializableAttribute()]
    public partial class AllowOverrideControlSummary {
        
        private int formIdField;
        
        private int controlIdField;
        
        private bool allowOverrideFlagField;
        
        /// <remarks/>
        public int FormId {
            get {
                return this.formIdField;
            }
            set {
                this.formIdField = value;
            }
        }
        
        /// <remarks/>
        public int ControlId {
            get {
                return this.controlIdField;
            }
            set {
                this.controlIdField = value;
            }
        }
        
        /// <remarks/>
        public bool AllowOverrideFlag {
            get {
                return this.allowOverrideFlagField;
            }
            set {
                this.allowOverrideFlagField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void RegisterCompletedEventHandler(object sender, RegisterCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class RegisterCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal RegisterCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void UnregisterCompletedEventHandler(object sender, UnregisterCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class UnregisterCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal UnregisterCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void GetScheduledReportsCompletedEventHandler(object sender, GetScheduledReportsCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetScheduledReportsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetScheduledReportsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public ScheduledReportInfo[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ScheduledReportInfo[])(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void GetScheduledReportOutputCompletedEventHandler(object sender, GetScheduledReportOutputCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetScheduledReportOutputCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetScheduledReportOutputCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public ScheduledReportOutput Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ScheduledReportOutput)(this.results[0]));
            }
        }
    }
}
