namespace DalveRio.Services.PrintServerManagers.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost/DalveRio/WebServices/SmartClient/Shared/PrintServer/Initializati" +
            "on.asmx")]
        public string DalveRio_Services_PrintServerManagers_InitializationWebRef_Initialization {
            get {
                return ((string)(this["DalveRio_Services_PrintServerManagers_InitializationWebRef_Initialization"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost/DalveRio/WebServices/SmartClient/Shared/PrintServer/PrintServer." +
            "asmx")]
        public string DalveRio_Services_PrintServerManagers_PrintServerWebRef_PrintServer {
            get {
                return ((string)(this["DalveRio_Services_PrintServerManagers_PrintServerWebRef_PrintServer"]));
            }
        }
    }
}
