namespace GarvaVan.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.9.0.0")]
    internal sealed partial class AutoRouteSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static AutoRouteSettings defaultInstance = ((AutoRouteSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new AutoRouteSettings())));
        
        public static AutoRouteSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public double safeAreaPipeDistance {
            get {
                return ((double)(this["safeAreaPipeDistance"]));
            }
            set {
                this["safeAreaPipeDistance"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Yes")]
        public string showSafeArea {
            get {
                return ((string)(this["showSafeArea"]));
            }
            set {
                this["showSafeArea"] = value;
            }
        }
    }
}
