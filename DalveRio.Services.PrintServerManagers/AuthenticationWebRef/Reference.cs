namespace DalveRio.Services.PrintServerManagers.AuthenticationWebRef {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="AuthenticationSoap12", Namespace="http://localhost/DalveRio/WebServices/SmartClient/Shared/")]
    public partial class Authentication : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public Authentication() {
            this.SoapVersion = System.Web.Services.Protocols.SoapProtocolVersion.Soap12;
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://localhost/DalveRio/WebServices/SmartClient/Shared/authenticate", RequestNamespace="http://localhost/DalveRio/WebServices/SmartClient/Shared/", ResponseNamespace="http://localhost/DalveRio/WebServices/SmartClient/Shared/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool authenticate(string username, string password) {
            object[] results = this.Invoke("authenticate", new object[] {
                        username,
                        password});
            return ((bool)(results[0]));
        }
    }
}
