namespace GarvaVan.Properties {
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "18.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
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
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool addBOMColumnLength {
            get {
                return ((bool)(this["addBOMColumnLength"]));
            }
            set {
                this["addBOMColumnLength"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool addBOMColumnQuantity {
            get {
                return ((bool)(this["addBOMColumnQuantity"]));
            }
            set {
                this["addBOMColumnQuantity"] = value;
            }
        }
            [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool addBOMColumnDiaThk {
            get {
                return ((bool)(this["addBOMColumnDiaThk"]));
            }
            set {
                this["addBOMColumnDiaThk"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool addBOMColumnDimension {
            get {
                return ((bool)(this["addBOMColumnDimension"]));
            }
            set {
                this["addBOMColumnDimension"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool addBOMColumnMaterial {
            get {
                return ((bool)(this["addBOMColumnMaterial"]));
            }
            set {
                this["addBOMColumnMaterial"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool addBOMColumnPressure {
            get {
                return ((bool)(this["addBOMColumnPressure"]));
            }
            set {
                this["addBOMColumnPressure"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool addBOMColumnPurchaseCode {
            get {
                return ((bool)(this["addBOMColumnPurchaseCode"]));
            }
            set {
                this["addBOMColumnPurchaseCode"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool addBOMColumnStandard {
            get {
                return ((bool)(this["addBOMColumnStandard"]));
            }
            set {
                this["addBOMColumnStandard"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool addBOMColumnType {
            get {
                return ((bool)(this["addBOMColumnType"]));
            }
            set {
                this["addBOMColumnType"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool addFittingNamesToBOM {
            get {
                return ((bool)(this["addFittingNamesToBOM"]));
            }
            set {
                this["addFittingNamesToBOM"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Library")]
        public string AddPenCreateFrom {
            get {
                return ((string)(this["AddPenCreateFrom"]));
            }
            set {
                this["AddPenCreateFrom"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public int AddPenThk {
            get {
                return ((int)(this["AddPenThk"]));
            }
            set {
                this["AddPenThk"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool alignTrays {
            get {
                return ((bool)(this["alignTrays"]));
            }
            set {
                this["alignTrays"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool autoBuildPipeCurves {
            get {
                return ((bool)(this["autoBuildPipeCurves"]));
            }
            set {
                this["autoBuildPipeCurves"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool autoFixShortSegmentCase {
            get {
                return ((bool)(this["autoFixShortSegmentCase"]));
            }
            set {
                this["autoFixShortSegmentCase"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool badObjIncFlanges {
            get {
                return ((bool)(this["badObjIncFlanges"]));
            }
            set {
                this["badObjIncFlanges"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool badObjIncValves {
            get {
                return ((bool)(this["badObjIncValves"]));
            }
            set {
                this["badObjIncValves"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string cabletrayFormHeight {
            get {
                return ((string)(this["cabletrayFormHeight"]));
            }
            set {
                this["cabletrayFormHeight"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int cabletrayFormMatID {
            get {
                return ((int)(this["cabletrayFormMatID"]));
            }
            set {
                this["cabletrayFormMatID"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int cabletrayFormSysID {
            get {
                return ((int)(this["cabletrayFormSysID"]));
            }
            set {
                this["cabletrayFormSysID"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string cabletrayFormWidth {
            get {
                return ((string)(this["cabletrayFormWidth"]));
            }
            set {
                this["cabletrayFormWidth"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool categorizeWldElbowsAtBOM {
            get {
                return ((bool)(this["categorizeWldElbowsAtBOM"]));
            }
            set {
                this["categorizeWldElbowsAtBOM"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public int changePenThkness {
            get {
                return ((int)(this["changePenThkness"]));
            }
            set {
                this["changePenThkness"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("30")]
        public int chilledInsulationValue {
            get {
                return ((int)(this["chilledInsulationValue"]));
            }
            set {
                this["chilledInsulationValue"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public double cmd90to45Dist {
            get {
                return ((double)(this["cmd90to45Dist"]));
            }
            set {
                this["cmd90to45Dist"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public double cmdJumpPipesSize {
            get {
                return ((double)(this["cmdJumpPipesSize"]));
            }
            set {
                this["cmdJumpPipesSize"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public double cmdSetDistanceValue {
            get {
                return ((double)(this["cmdSetDistanceValue"]));
            }
            set {
                this["cmdSetDistanceValue"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("90DegreeElbow")]
        public string connectPipesBranchTEEType {
            get {
                return ((string)(this["connectPipesBranchTEEType"]));
            }
            set {
                this["connectPipesBranchTEEType"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("StraightLine")]
        public string connectPipesBranchYEType {
            get {
                return ((string)(this["connectPipesBranchYEType"]));
            }
            set {
                this["connectPipesBranchYEType"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int connectPipesTypeIndex {
            get {
                return ((int)(this["connectPipesTypeIndex"]));
            }
            set {
                this["connectPipesTypeIndex"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string detectCollisionControlPPRElbows {
            get {
                return ((string)(this["detectCollisionControlPPRElbows"]));
            }
            set {
                this["detectCollisionControlPPRElbows"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string detectCollisionControlStructure {
            get {
                return ((string)(this["detectCollisionControlStructure"]));
            }
            set {
                this["detectCollisionControlStructure"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string dontShowVersion {
            get {
                return ((string)(this["dontShowVersion"]));
            }
            set {
                this["dontShowVersion"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string fittingFormMaterial {
            get {
                return ((string)(this["fittingFormMaterial"]));
            }
            set {
                this["fittingFormMaterial"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string fittingFormType {
            get {
                return ((string)(this["fittingFormType"]));
            }
            set {
                this["fittingFormType"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string flangeBlind {
            get {
                return ((string)(this["flangeBlind"]));
            }
            set {
                this["flangeBlind"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Welded")]
        public string flangeConnType {
            get {
                return ((string)(this["flangeConnType"]));
            }
            set {
                this["flangeConnType"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ST")]
        public string flangeMaterial {
            get {
                return ((string)(this["flangeMaterial"]));
            }
            set {
                this["flangeMaterial"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("PN16")]
        public string flangePressureNominale {
            get {
                return ((string)(this["flangePressureNominale"]));
            }
            set {
                this["flangePressureNominale"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("EN 1092-1")]
        public string flangeStandard {
            get {
                return ((string)(this["flangeStandard"]));
            }
            set {
                this["flangeStandard"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public string flangeType {
            get {
                return ((string)(this["flangeType"]));
            }
            set {
                this["flangeType"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string formHoseType {
            get {
                return ((string)(this["formHoseType"]));
            }
            set {
                this["formHoseType"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string framePositions {
            get {
                return ((string)(this["framePositions"]));
            }
            set {
                this["framePositions"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        public int hotInsulationValue {
            get {
                return ((int)(this["hotInsulationValue"]));
            }
            set {
                this["hotInsulationValue"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("A3")]
        public string isoSpoolLayout {
            get {
                return ((string)(this["isoSpoolLayout"]));
            }
            set {
                this["isoSpoolLayout"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LANDbPath {
            get {
                return ((string)(this["LANDbPath"]));
            }
            set {
                this["LANDbPath"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("300, 300")]
        public global::System.Drawing.Point lastPositionFormChangePenetration {
            get {
                return ((global::System.Drawing.Point)(this["lastPositionFormChangePenetration"]));
            }
            set {
                this["lastPositionFormChangePenetration"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("300, 300")]
        public global::System.Drawing.Point lastPositionFormEquipmentManagement {
            get {
                return ((global::System.Drawing.Point)(this["lastPositionFormEquipmentManagement"]));
            }
            set {
                this["lastPositionFormEquipmentManagement"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("300, 300")]
        public global::System.Drawing.Point lastPositionFormLibraryManager {
            get {
                return ((global::System.Drawing.Point)(this["lastPositionFormLibraryManager"]));
            }
            set {
                this["lastPositionFormLibraryManager"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("300, 300")]
        public global::System.Drawing.Point lastPositionFormPipeLayer {
            get {
                return ((global::System.Drawing.Point)(this["lastPositionFormPipeLayer"]));
            }
            set {
                this["lastPositionFormPipeLayer"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("300, 300")]
        public global::System.Drawing.Point lastPositionFormSettings {
            get {
                return ((global::System.Drawing.Point)(this["lastPositionFormSettings"]));
            }
            set {
                this["lastPositionFormSettings"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool moveAllSamePlaneSegs {
            get {
                return ((bool)(this["moveAllSamePlaneSegs"]));
            }
            set {
                this["moveAllSamePlaneSegs"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool only90HTrayElbowsAtBOM {
            get {
                return ((bool)(this["only90HTrayElbowsAtBOM"]));
            }
            set {
                this["only90HTrayElbowsAtBOM"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string penAddRoxtec {
            get {
                return ((string)(this["penAddRoxtec"]));
            }
            set {
                this["penAddRoxtec"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Library")]
        public string penChangeFrom {
            get {
                return ((string)(this["penChangeFrom"]));
            }
            set {
                this["penChangeFrom"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int penHSpace {
            get {
                return ((int)(this["penHSpace"]));
            }
            set {
                this["penHSpace"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int penInputHeight {
            get {
                return ((int)(this["penInputHeight"]));
            }
            set {
                this["penInputHeight"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int penInputWidth {
            get {
                return ((int)(this["penInputWidth"]));
            }
            set {
                this["penInputWidth"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("300")]
        public int penLength {
            get {
                return ((int)(this["penLength"]));
            }
            set {
                this["penLength"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ST")]
        public string penMat {
            get {
                return ((string)(this["penMat"]));
            }
            set {
                this["penMat"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public string penType {
            get {
                return ((string)(this["penType"]));
            }
            set {
                this["penType"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int penWSpace {
            get {
                return ((int)(this["penWSpace"]));
            }
            set {
                this["penWSpace"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int pipeFormConnTypeID {
            get {
                return ((int)(this["pipeFormConnTypeID"]));
            }
            set {
                this["pipeFormConnTypeID"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int pipeFormDimID {
            get {
                return ((int)(this["pipeFormDimID"]));
            }
            set {
                this["pipeFormDimID"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("None")]
        public string pipeFormInsOption {
            get {
                return ((string)(this["pipeFormInsOption"]));
            }
            set {
                this["pipeFormInsOption"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int pipeFormMatID {
            get {
                return ((int)(this["pipeFormMatID"]));
            }
            set {
                this["pipeFormMatID"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string pipeFormSubSystem {
            get {
                return ((string)(this["pipeFormSubSystem"]));
            }
            set {
                this["pipeFormSubSystem"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string pipeFormSystem {
            get {
                return ((string)(this["pipeFormSystem"]));
            }
            set {
                this["pipeFormSystem"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" />")]
        public global::System.Collections.Specialized.StringCollection PipeSystemColors {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["PipeSystemColors"]));
            }
            set {
                this["PipeSystemColors"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string pipeWeightAppendUnknownBlocks {
            get {
                return ((string)(this["pipeWeightAppendUnknownBlocks"]));
            }
            set {
                this["pipeWeightAppendUnknownBlocks"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Pipe")]
        public string pipeWeightCalcType {
            get {
                return ((string)(this["pipeWeightCalcType"]));
            }
            set {
                this["pipeWeightCalcType"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double pipeWeightWallThk {
            get {
                return ((double)(this["pipeWeightWallThk"]));
            }
            set {
                this["pipeWeightWallThk"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool preserve45OnTrays {
            get {
                return ((bool)(this["preserve45OnTrays"]));
            }
            set {
                this["preserve45OnTrays"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool preserve45OnWldPipes {
            get {
                return ((bool)(this["preserve45OnWldPipes"]));
            }
            set {
                this["preserve45OnWldPipes"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool preserveNotWldPipes {
            get {
                return ((bool)(this["preserveNotWldPipes"]));
            }
            set {
                this["preserveNotWldPipes"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string projectName {
            get {
                return ((string)(this["projectName"]));
            }
            set {
                this["projectName"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("600")]
        public double showDimFrameSpace {
            get {
                return ((double)(this["showDimFrameSpace"]));
            }
            set {
                this["showDimFrameSpace"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Frame")]
        public string showDimType {
            get {
                return ((string)(this["showDimType"]));
            }
            set {
                this["showDimType"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double showDimZReference {
            get {
                return ((double)(this["showDimZReference"]));
            }
            set {
                this["showDimZReference"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string spoolAddCutLengthsForWelded {
            get {
                return ((string)(this["spoolAddCutLengthsForWelded"]));
            }
            set {
                this["spoolAddCutLengthsForWelded"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("A3")]
        public string spoolLayout {
            get {
                return ((string)(this["spoolLayout"]));
            }
            set {
                this["spoolLayout"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string spoolPDFPath {
            get {
                return ((string)(this["spoolPDFPath"]));
            }
            set {
                this["spoolPDFPath"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("GarvaVanDb")]
        public string libraryDbPath {
            get {
                return ((string)(this["libraryDbPath"]));
            }
            set {
                this["libraryDbPath"] = value;
            }
        }
    }
}
