namespace GarvaVan.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.14.0.0")]
    internal sealed class PipeSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static PipeSettings defaultInstance = ((PipeSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new PipeSettings())));
        
        public static PipeSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Standard")]
        public string pipeFormElbowType {
            get {
                return ((string)(this["pipeFormElbowType"]));
            }
            set {
                this["pipeFormElbowType"] = value;
            }
        }
    }
}
