namespace GarvaVan.Properties {
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "18.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("300, 300")]
        public global::System.Drawing.Point lastPositionFormBOM {
            get {
                return ((global::System.Drawing.Point)(this["lastPositionFormBOM"]));
            }
            set {
                this["lastPositionFormBOM"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool CategorizeBOMwrtSystems {
            get {
                return ((bool)(this["CategorizeBOMwrtSystems"]));
            }
            set {
                this["CategorizeBOMwrtSystems"] = value;
            }
        }
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool addBOMColumnLength {
            get {
                return ((bool)(this["addBOMColumnLength"]));
            }
        }
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool addBOMColumnQuantity {
            get {
                return ((bool)(this["addBOMColumnQuantity"]));
            }
        }
    }
}
