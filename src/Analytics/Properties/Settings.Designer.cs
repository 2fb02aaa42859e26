namespace Calvirix.Hipaa.Analytics.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.10.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Data Source=localhost;Initial Catalog=Hipaa837;User ID=analytics;Password=analytics;Encrypt=false")]
        public string DbConnectionString837 {
            get {
                return ((string)(this["DbConnectionString837"]));
            }
            set {
                this["DbConnectionString837"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Data Source=localhost;Initial Catalog=Hipaa835;User ID=analytics;Password=analytics;Encrypt=false")]
        public string DbConnectionString835 {
            get {
                return ((string)(this["DbConnectionString835"]));
            }
            set {
                this["DbConnectionString835"] = value;
            }
        }
    }
}
