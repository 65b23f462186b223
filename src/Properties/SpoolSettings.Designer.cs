namespace GarvaVan.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.9.0.0")]
    internal sealed class SpoolSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static SpoolSettings defaultInstance = ((SpoolSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new SpoolSettings())));
        
        public static SpoolSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool spoolManagerOnlySpools {
            get {
                return ((bool)(this["spoolManagerOnlySpools"]));
            }
            set {
                this["spoolManagerOnlySpools"] = value;
            }
        }
    }
}
