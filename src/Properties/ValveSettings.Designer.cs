namespace GarvaVan.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.9.0.0")]
    internal sealed class ValveSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static ValveSettings defaultInstance = ((ValveSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new ValveSettings())));
        
        public static ValveSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("45")]
        public double rotateAngle {
            get {
                return ((double)(this["rotateAngle"]));
            }
            set {
                this["rotateAngle"] = value;
            }
        }
    }
}
