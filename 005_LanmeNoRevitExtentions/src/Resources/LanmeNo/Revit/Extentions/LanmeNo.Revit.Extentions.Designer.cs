namespace LanmeNo.Revit.Extentions.Resources.LanmeNo.Revit.Extentions {
    internal partial class Ac_Revit_Extentions_MuiResource {
        
        internal static string messageReadingElementParameters {
            get {
                return ResourceManager.GetString("messageReadingElementParameters", resourceCulture);
            }
        }
        
        internal static string messageReadingElements {
            get {
                return ResourceManager.GetString("messageReadingElements", resourceCulture);
            }
        }
        
        internal static string messageReadingProject {
            get {
                return ResourceManager.GetString("messageReadingProject", resourceCulture);
            }
        }
        
        internal static string messageRealNumber {
            get {
                return ResourceManager.GetString("messageRealNumber", resourceCulture);
            }
        }
        
        internal static string messageRecalculatingParameterValuesByFormulas {
            get {
                return ResourceManager.GetString("messageRecalculatingParameterValuesByFormulas", resourceCulture);
            }
        }
        
        internal static string messageRenamingError {
            get {
                return ResourceManager.GetString("messageRenamingError", resourceCulture);
            }
        }
        
        internal static string messageScheduleNameExists {
            get {
                return ResourceManager.GetString("messageScheduleNameExists", resourceCulture);
            }
        }
        
        internal static string messageSearchYieldedNoResults {
            get {
                return ResourceManager.GetString("messageSearchYieldedNoResults", resourceCulture);
            }
        }
        
        internal static string messageSelectAttachToVertically {
            get {
                return ResourceManager.GetString("messageSelectAttachToVertically", resourceCulture);
            }
        }
        
        internal static string messageSelectedElementsAreNotValidForTypeChange {
            get {
                return ResourceManager.GetString("messageSelectedElementsAreNotValidForTypeChange", resourceCulture);
            }
        }
        
        internal static string messageSelectedElementsMustBeModelCurveOrDetailCurve {
            get {
                return ResourceManager.GetString("messageSelectedElementsMustBeModelCurveOrDetailCurve", resourceCulture);
            }
        }
        
        internal static string messageSelectElementInSpace {
            get {
                return ResourceManager.GetString("messageSelectElementInSpace", resourceCulture);
            }
        }
        
        internal static string messageSelectElementOf {
            get {
                return ResourceManager.GetString("messageSelectElementOf", resourceCulture);
            }
        }
        
        internal static string messageSelectFamilyInstance {
            get {
                return ResourceManager.GetString("messageSelectFamilyInstance", resourceCulture);
            }
        }
        
        internal static string messageSelectFileOrElements {
            get {
                return ResourceManager.GetString("messageSelectFileOrElements", resourceCulture);
            }
        }
        
        internal static string messageSelectHanger {
            get {
                return ResourceManager.GetString("messageSelectHanger", resourceCulture);
            }
        }
        
        internal static string messageSelectionIsEmpty {
            get {
                return ResourceManager.GetString("messageSelectionIsEmpty", resourceCulture);
            }
        }
        
        internal static string messageSelectModelCurve {
            get {
                return ResourceManager.GetString("messageSelectModelCurve", resourceCulture);
            }
        }
        
        internal static string messageSelectModelCurveMany {
            get {
                return ResourceManager.GetString("messageSelectModelCurveMany", resourceCulture);
            }
        }
        
        internal static string messageSelectOneElement {
            get {
                return ResourceManager.GetString("messageSelectOneElement", resourceCulture);
            }
        }
        
        internal static string messageSelectOnlyFamilyInstances {
            get {
                return ResourceManager.GetString("messageSelectOnlyFamilyInstances", resourceCulture);
            }
        }
        
        internal static string messageSelectParameterToEnterCalculatedValueIn {
            get {
                return ResourceManager.GetString("messageSelectParameterToEnterCalculatedValueIn", resourceCulture);
            }
        }
        
        internal static string messageSelectPipeDuct {
            get {
                return ResourceManager.GetString("messageSelectPipeDuct", resourceCulture);
            }
        }
        
        internal static string messageSelectPipeDuctStructuralConnection {
            get {
                return ResourceManager.GetString("messageSelectPipeDuctStructuralConnection", resourceCulture);
            }
        }
        
        internal static string messageSelectRangePipe {
            get {
                return ResourceManager.GetString("messageSelectRangePipe", resourceCulture);
            }
        }
        
        internal static string messageSelectSchedule {
            get {
                return ResourceManager.GetString("messageSelectSchedule", resourceCulture);
            }
        }
        
        internal static string messageSelectWall {
            get {
                return ResourceManager.GetString("messageSelectWall", resourceCulture);
            }
        }
        
        internal static string messageSelectWallByPoint {
            get {
                return ResourceManager.GetString("messageSelectWallByPoint", resourceCulture);
            }
        }
        
        internal static string messageSelectWallEnd {
            get {
                return ResourceManager.GetString("messageSelectWallEnd", resourceCulture);
            }
        }
        
        internal static string messageSelectWallHangersManager {
            get {
                return ResourceManager.GetString("messageSelectWallHangersManager", resourceCulture);
            }
        }
        
        internal static string messageSetDesignPoints {
            get {
                return ResourceManager.GetString("messageSetDesignPoints", resourceCulture);
            }
        }
        
        internal static string messageSharedParameterDifferensBinding {
            get {
                return ResourceManager.GetString("messageSharedParameterDifferensBinding", resourceCulture);
            }
        }
        
        internal static string messageSharedParameterExists {
            get {
                return ResourceManager.GetString("messageSharedParameterExists", resourceCulture);
            }
        }
        
        internal static string messageSharedParameterExistsDiferentType {
            get {
                return ResourceManager.GetString("messageSharedParameterExistsDiferentType", resourceCulture);
            }
        }
        
        internal static string messageSharedParameterExistsNotSameInstaceType {
            get {
                return ResourceManager.GetString("messageSharedParameterExistsNotSameInstaceType", resourceCulture);
            }
        }
        
        internal static string messageSharedParameterExistsNotSameType {
            get {
                return ResourceManager.GetString("messageSharedParameterExistsNotSameType", resourceCulture);
            }
        }
        
        internal static string messageSharedParameterExistsNotSameTypeAndInstaceType {
            get {
                return ResourceManager.GetString("messageSharedParameterExistsNotSameTypeAndInstaceType", resourceCulture);
            }
        }
        
        internal static string messageSharedParameterExistsNotSameTypeInFile {
            get {
                return ResourceManager.GetString("messageSharedParameterExistsNotSameTypeInFile", resourceCulture);
            }
        }
        
        internal static string messageSharedParameterExistsWrongType {
            get {
                return ResourceManager.GetString("messageSharedParameterExistsWrongType", resourceCulture);
            }
        }
        
        internal static string messageSharedParametersCreated {
            get {
                return ResourceManager.GetString("messageSharedParametersCreated", resourceCulture);
            }
        }
        
        internal static string messageSharedParametersCreatedNew {
            get {
                return ResourceManager.GetString("messageSharedParametersCreatedNew", resourceCulture);
            }
        }
        
        internal static string messageSharedParametersExist {
            get {
                return ResourceManager.GetString("messageSharedParametersExist", resourceCulture);
            }
        }
        
        internal static string messageSharedParameterType {
            get {
                return ResourceManager.GetString("messageSharedParameterType", resourceCulture);
            }
        }
        
        internal static string messageSomeElementsMissing {
            get {
                return ResourceManager.GetString("messageSomeElementsMissing", resourceCulture);
            }
        }
        
        internal static string messageSortingElements {
            get {
                return ResourceManager.GetString("messageSortingElements", resourceCulture);
            }
        }
        
        internal static string messageSortingGrids {
            get {
                return ResourceManager.GetString("messageSortingGrids", resourceCulture);
            }
        }
        
        internal static string messageSpaceRoomNotFoundForInterference {
            get {
                return ResourceManager.GetString("messageSpaceRoomNotFoundForInterference", resourceCulture);
            }
        }
        
        internal static string messageStructuralOpeningsNotFound {
            get {
                return ResourceManager.GetString("messageStructuralOpeningsNotFound", resourceCulture);
            }
        }
        
        internal static string messageSynchronizedElements {
            get {
                return ResourceManager.GetString("messageSynchronizedElements", resourceCulture);
            }
        }
        
        internal static string messageSynchronizingProject {
            get {
                return ResourceManager.GetString("messageSynchronizingProject", resourceCulture);
            }
        }
        
        internal static string messageTableSuccess {
            get {
                return ResourceManager.GetString("messageTableSuccess", resourceCulture);
            }
        }
        
        internal static string messageTerminateOperation {
            get {
                return ResourceManager.GetString("messageTerminateOperation", resourceCulture);
            }
        }
        
        internal static string messageToBigNumber {
            get {
                return ResourceManager.GetString("messageToBigNumber", resourceCulture);
            }
        }
        
        internal static string messageUnableChangeGridNames {
            get {
                return ResourceManager.GetString("messageUnableChangeGridNames", resourceCulture);
            }
        }
        
        internal static string messageUnableToAddCategories {
            get {
                return ResourceManager.GetString("messageUnableToAddCategories", resourceCulture);
            }
        }
        
        internal static string messageUnexpectedErrorOccured {
            get {
                return ResourceManager.GetString("messageUnexpectedErrorOccured", resourceCulture);
            }
        }
        
        internal static string messageUnexpectedErrorTryAgain {
            get {
                return ResourceManager.GetString("messageUnexpectedErrorTryAgain", resourceCulture);
            }
        }
        
        internal static string messageUnexpectedErrorWithErrorMessage {
            get {
                return ResourceManager.GetString("messageUnexpectedErrorWithErrorMessage", resourceCulture);
            }
        }
        
        internal static string messageUniformatClassificationsFileNotFoundPleaseSelect {
            get {
                return ResourceManager.GetString("messageUniformatClassificationsFileNotFoundPleaseSelect", resourceCulture);
            }
        }
        
        internal static string messageUnitWeightParameterEqaulsZero {
            get {
                return ResourceManager.GetString("messageUnitWeightParameterEqaulsZero", resourceCulture);
            }
        }
        
        internal static string messageUnitWeightParameterNotFound {
            get {
                return ResourceManager.GetString("messageUnitWeightParameterNotFound", resourceCulture);
            }
        }
        
        internal static string messageUpdateByInstanceWarning {
            get {
                return ResourceManager.GetString("messageUpdateByInstanceWarning", resourceCulture);
            }
        }
        
        internal static string messageUpdatingCutOpeningData {
            get {
                return ResourceManager.GetString("messageUpdatingCutOpeningData", resourceCulture);
            }
        }
        
        internal static string messageUpdatingLegend {
            get {
                return ResourceManager.GetString("messageUpdatingLegend", resourceCulture);
            }
        }
        
        internal static string messageUpdatingOpenings {
            get {
                return ResourceManager.GetString("messageUpdatingOpenings", resourceCulture);
            }
        }
        
        internal static string messageValidRowHeightFactor {
            get {
                return ResourceManager.GetString("messageValidRowHeightFactor", resourceCulture);
            }
        }
        
        internal static string messageValidSymbols {
            get {
                return ResourceManager.GetString("messageValidSymbols", resourceCulture);
            }
        }
        
        internal static string messageValidSymbols1 {
            get {
                return ResourceManager.GetString("messageValidSymbols1", resourceCulture);
            }
        }
        
        internal static string messageVGmodifyNoBoundry {
            get {
                return ResourceManager.GetString("messageVGmodifyNoBoundry", resourceCulture);
            }
        }
        
        internal static string messageVGNoSpaceBoundary {
            get {
                return ResourceManager.GetString("messageVGNoSpaceBoundary", resourceCulture);
            }
        }
        
        internal static string messageWrogFileCategory {
            get {
                return ResourceManager.GetString("messageWrogFileCategory", resourceCulture);
            }
        }
        
        internal static string messageWrongData {
            get {
                return ResourceManager.GetString("messageWrongData", resourceCulture);
            }
        }
        
        internal static string messageWrongDataType {
            get {
                return ResourceManager.GetString("messageWrongDataType", resourceCulture);
            }
        }
        
        internal static string messageWrongFile {
            get {
                return ResourceManager.GetString("messageWrongFile", resourceCulture);
            }
        }
        
        internal static string messageWrongFileStructure {
            get {
                return ResourceManager.GetString("messageWrongFileStructure", resourceCulture);
            }
        }
        
        internal static string messageWrongFormat {
            get {
                return ResourceManager.GetString("messageWrongFormat", resourceCulture);
            }
        }
        
        internal static string messageWrongFraction {
            get {
                return ResourceManager.GetString("messageWrongFraction", resourceCulture);
            }
        }
        
        internal static string messageWrongHeader {
            get {
                return ResourceManager.GetString("messageWrongHeader", resourceCulture);
            }
        }
        
        internal static string messageWrongParameter {
            get {
                return ResourceManager.GetString("messageWrongParameter", resourceCulture);
            }
        }
        
        internal static string messageWrongSize {
            get {
                return ResourceManager.GetString("messageWrongSize", resourceCulture);
            }
        }
        
        internal static string messageWrongXMLFormat {
            get {
                return ResourceManager.GetString("messageWrongXMLFormat", resourceCulture);
            }
        }
        
        internal static string messageYourFileMustContainColumn {
            get {
                return ResourceManager.GetString("messageYourFileMustContainColumn", resourceCulture);
            }
        }
        
        internal static string messgeUpdatingProject {
            get {
                return ResourceManager.GetString("messgeUpdatingProject", resourceCulture);
            }
        }
        
        internal static string MODIFY2_TEST {
            get {
                return ResourceManager.GetString("MODIFY2_TEST", resourceCulture);
            }
        }
        
        internal static string NamingConfigurationForm {
            get {
                return ResourceManager.GetString("NamingConfigurationForm", resourceCulture);
            }
        }
        
        internal static string NotSupportedElementFree {
            get {
                return ResourceManager.GetString("NotSupportedElementFree", resourceCulture);
            }
        }
        
        internal static string parameterNameCenterRadius {
            get {
                return ResourceManager.GetString("parameterNameCenterRadius", resourceCulture);
            }
        }
        
        internal static string parameterNameNominalDiameter {
            get {
                return ResourceManager.GetString("parameterNameNominalDiameter", resourceCulture);
            }
        }
        
        internal static string parameterNamePressureDrop {
            get {
                return ResourceManager.GetString("parameterNamePressureDrop", resourceCulture);
            }
        }
        
        internal static string parameterNamePressureDropB {
            get {
                return ResourceManager.GetString("parameterNamePressureDropB", resourceCulture);
            }
        }
        
        internal static string parameterNamePressureDropR {
            get {
                return ResourceManager.GetString("parameterNamePressureDropR", resourceCulture);
            }
        }
        
        internal static string parameterNamePressureDropV {
            get {
                return ResourceManager.GetString("parameterNamePressureDropV", resourceCulture);
            }
        }
        
        internal static string radioButtonAscending {
            get {
                return ResourceManager.GetString("radioButtonAscending", resourceCulture);
            }
        }
        
        internal static string radioButtonCreate {
            get {
                return ResourceManager.GetString("radioButtonCreate", resourceCulture);
            }
        }
        
        internal static string radioButtonDefault {
            get {
                return ResourceManager.GetString("radioButtonDefault", resourceCulture);
            }
        }
        
        internal static string radioButtonDescending {
            get {
                return ResourceManager.GetString("radioButtonDescending", resourceCulture);
            }
        }
        
        internal static string radioButtonFemaleConnection {
            get {
                return ResourceManager.GetString("radioButtonFemaleConnection", resourceCulture);
            }
        }
        
        internal static string radioButtonInAllProject {
            get {
                return ResourceManager.GetString("radioButtonInAllProject", resourceCulture);
            }
        }
        
        internal static string radioButtonInSelectedElements {
            get {
                return ResourceManager.GetString("radioButtonInSelectedElements", resourceCulture);
            }
        }
        
        internal static string radioButtonMaleConnection {
            get {
                return ResourceManager.GetString("radioButtonMaleConnection", resourceCulture);
            }
        }
        
        internal static string radioButtonSelectFile {
            get {
                return ResourceManager.GetString("radioButtonSelectFile", resourceCulture);
            }
        }
        
        internal static string radioButtonUpdate {
            get {
                return ResourceManager.GetString("radioButtonUpdate", resourceCulture);
            }
        }
        
        internal static string SelectCategoryForm {
            get {
                return ResourceManager.GetString("SelectCategoryForm", resourceCulture);
            }
        }
        
        internal static string SelectCategoryFormSingle {
            get {
                return ResourceManager.GetString("SelectCategoryFormSingle", resourceCulture);
            }
        }
        
        internal static string SelectElementsForm {
            get {
                return ResourceManager.GetString("SelectElementsForm", resourceCulture);
            }
        }
        
        internal static string SelectFunctionForm {
            get {
                return ResourceManager.GetString("SelectFunctionForm", resourceCulture);
            }
        }
        
        internal static string SelectParameterForm {
            get {
                return ResourceManager.GetString("SelectParameterForm", resourceCulture);
            }
        }
        
        internal static string SMEnumsConfigurator_DataGridViewTextBoxColumnEnumMark {
            get {
                return ResourceManager.GetString("SMEnumsConfigurator_DataGridViewTextBoxColumnEnumMark", resourceCulture);
            }
        }
        
        internal static string SMEnumsConfigurator_DataGridViewTextBoxColumnEnumName {
            get {
                return ResourceManager.GetString("SMEnumsConfigurator_DataGridViewTextBoxColumnEnumName", resourceCulture);
            }
        }
        
        internal static string SMEnumsConfigurator_LabelEnumMarks {
            get {
                return ResourceManager.GetString("SMEnumsConfigurator_LabelEnumMarks", resourceCulture);
            }
        }
        
        internal static string SMEnumsConfigurator_LabelEnums {
            get {
                return ResourceManager.GetString("SMEnumsConfigurator_LabelEnums", resourceCulture);
            }
        }
        
        internal static string SMMarkConfigurator_ButtonAdd {
            get {
                return ResourceManager.GetString("SMMarkConfigurator_ButtonAdd", resourceCulture);
            }
        }
        
        internal static string SMMarkConfigurator_ButtonMoveDown {
            get {
                return ResourceManager.GetString("SMMarkConfigurator_ButtonMoveDown", resourceCulture);
            }
        }
        
        internal static string SMMarkConfigurator_ButtonMoveUp {
            get {
                return ResourceManager.GetString("SMMarkConfigurator_ButtonMoveUp", resourceCulture);
            }
        }
        
        internal static string SMMarkConfigurator_ButtonRemove {
            get {
                return ResourceManager.GetString("SMMarkConfigurator_ButtonRemove", resourceCulture);
            }
        }
        
        internal static string SMMarkConfigurator_CheckBoxShowAllParameters {
            get {
                return ResourceManager.GetString("SMMarkConfigurator_CheckBoxShowAllParameters", resourceCulture);
            }
        }
        
        internal static string SMMarkConfigurator_DataGridViewCheckBoxColumnLetters {
            get {
                return ResourceManager.GetString("SMMarkConfigurator_DataGridViewCheckBoxColumnLetters", resourceCulture);
            }
        }
        
        internal static string SMMarkConfigurator_DataGridViewTextBoxColumnParameterName {
            get {
                return ResourceManager.GetString("SMMarkConfigurator_DataGridViewTextBoxColumnParameterName", resourceCulture);
            }
        }
        
        internal static string SMMarkConfigurator_DataGridViewTextBoxColumnPrefix {
            get {
                return ResourceManager.GetString("SMMarkConfigurator_DataGridViewTextBoxColumnPrefix", resourceCulture);
            }
        }
        
        internal static string SMMarkConfigurator_DataGridViewTextBoxColumnRemoveSymbols {
            get {
                return ResourceManager.GetString("SMMarkConfigurator_DataGridViewTextBoxColumnRemoveSymbols", resourceCulture);
            }
        }
        
        internal static string SMMarkConfigurator_DataGridViewTextBoxColumnSpaces {
            get {
                return ResourceManager.GetString("SMMarkConfigurator_DataGridViewTextBoxColumnSpaces", resourceCulture);
            }
        }
        
        internal static string SMMarkConfigurator_DataGridViewTextBoxColumnSplitBy {
            get {
                return ResourceManager.GetString("SMMarkConfigurator_DataGridViewTextBoxColumnSplitBy", resourceCulture);
            }
        }
        
        internal static string SMMarkConfigurator_DataGridViewTextBoxColumnStartNr {
            get {
                return ResourceManager.GetString("SMMarkConfigurator_DataGridViewTextBoxColumnStartNr", resourceCulture);
            }
        }
        
        internal static string SMMarkConfigurator_DataGridViewTextBoxColumnSuffix {
            get {
                return ResourceManager.GetString("SMMarkConfigurator_DataGridViewTextBoxColumnSuffix", resourceCulture);
            }
        }
        
        internal static string SMMarkConfigurator_DataGridViewTextBoxColumnTakeMember {
            get {
                return ResourceManager.GetString("SMMarkConfigurator_DataGridViewTextBoxColumnTakeMember", resourceCulture);
            }
        }
        
        internal static string SMMarkConfigurator_DataGridViewTextBoxColumnTakeSymbols {
            get {
                return ResourceManager.GetString("SMMarkConfigurator_DataGridViewTextBoxColumnTakeSymbols", resourceCulture);
            }
        }
        
        internal static string SMMarkConfigurator_LabelAvailableParameters {
            get {
                return ResourceManager.GetString("SMMarkConfigurator_LabelAvailableParameters", resourceCulture);
            }
        }
        
        internal static string SMParameterCollector_ButtonAdd {
            get {
                return ResourceManager.GetString("SMParameterCollector_ButtonAdd", resourceCulture);
            }
        }
        
        internal static string SMParameterCollector_ButtonMoveDown {
            get {
                return ResourceManager.GetString("SMParameterCollector_ButtonMoveDown", resourceCulture);
            }
        }
        
        internal static string SMParameterCollector_ButtonMoveUp {
            get {
                return ResourceManager.GetString("SMParameterCollector_ButtonMoveUp", resourceCulture);
            }
        }
        
        internal static string SMParameterCollector_ButtonRemove {
            get {
                return ResourceManager.GetString("SMParameterCollector_ButtonRemove", resourceCulture);
            }
        }
        
        internal static string SMParameterCollector_LabelAvailableItems {
            get {
                return ResourceManager.GetString("SMParameterCollector_LabelAvailableItems", resourceCulture);
            }
        }
        
        internal static string SMParameterCollector_LabelSelectedItems {
            get {
                return ResourceManager.GetString("SMParameterCollector_LabelSelectedItems", resourceCulture);
            }
        }
        
        internal static string SortMark_Parameter_ByGravityPoint {
            get {
                return ResourceManager.GetString("SortMark_Parameter_ByGravityPoint", resourceCulture);
            }
        }
        
        internal static string SortMark_Parameter_ByModelLines {
            get {
                return ResourceManager.GetString("SortMark_Parameter_ByModelLines", resourceCulture);
            }
        }
        
        internal static string SortMark_Parameter_ColumnLength {
            get {
                return ResourceManager.GetString("SortMark_Parameter_ColumnLength", resourceCulture);
            }
        }
        
        internal static string SortMark_Parameter_FromRoomName {
            get {
                return ResourceManager.GetString("SortMark_Parameter_FromRoomName", resourceCulture);
            }
        }
        
        internal static string SortMark_Parameter_FromRoomNumber {
            get {
                return ResourceManager.GetString("SortMark_Parameter_FromRoomNumber", resourceCulture);
            }
        }
        
        internal static string SortMark_Parameter_HostLevel {
            get {
                return ResourceManager.GetString("SortMark_Parameter_HostLevel", resourceCulture);
            }
        }
        
        internal static string SortMark_Parameter_HostLevelOffset {
            get {
                return ResourceManager.GetString("SortMark_Parameter_HostLevelOffset", resourceCulture);
            }
        }
        
        internal static string SortMark_Parameter_LevelElevation {
            get {
                return ResourceManager.GetString("SortMark_Parameter_LevelElevation", resourceCulture);
            }
        }
        
        internal static string SortMark_Parameter_LevelName {
            get {
                return ResourceManager.GetString("SortMark_Parameter_LevelName", resourceCulture);
            }
        }
        
        internal static string SortMark_Parameter_LevelNumber {
            get {
                return ResourceManager.GetString("SortMark_Parameter_LevelNumber", resourceCulture);
            }
        }
        
        internal static string SortMark_Parameter_PositionMinusX {
            get {
                return ResourceManager.GetString("SortMark_Parameter_PositionMinusX", resourceCulture);
            }
        }
        
        internal static string SortMark_Parameter_PositionMinusY {
            get {
                return ResourceManager.GetString("SortMark_Parameter_PositionMinusY", resourceCulture);
            }
        }
        
        internal static string SortMark_Parameter_PositionMinusZ {
            get {
                return ResourceManager.GetString("SortMark_Parameter_PositionMinusZ", resourceCulture);
            }
        }
        
        internal static string SortMark_Parameter_PositionX {
            get {
                return ResourceManager.GetString("SortMark_Parameter_PositionX", resourceCulture);
            }
        }
        
        internal static string SortMark_Parameter_PositionY {
            get {
                return ResourceManager.GetString("SortMark_Parameter_PositionY", resourceCulture);
            }
        }
        
        internal static string SortMark_Parameter_PositionZ {
            get {
                return ResourceManager.GetString("SortMark_Parameter_PositionZ", resourceCulture);
            }
        }
        
        internal static string SortMark_Parameter_RoomId {
            get {
                return ResourceManager.GetString("SortMark_Parameter_RoomId", resourceCulture);
            }
        }
        
        internal static string SortMark_Parameter_RoomName {
            get {
                return ResourceManager.GetString("SortMark_Parameter_RoomName", resourceCulture);
            }
        }
        
        internal static string SortMark_Parameter_RoomNumber {
            get {
                return ResourceManager.GetString("SortMark_Parameter_RoomNumber", resourceCulture);
            }
        }
        
        internal static string SortMark_Parameter_SortMarkNumber {
            get {
                return ResourceManager.GetString("SortMark_Parameter_SortMarkNumber", resourceCulture);
            }
        }
        
        internal static string SortMark_Parameter_SortMarkSubNumber {
            get {
                return ResourceManager.GetString("SortMark_Parameter_SortMarkSubNumber", resourceCulture);
            }
        }
        
        internal static string SortMark_Parameter_ToRoomName {
            get {
                return ResourceManager.GetString("SortMark_Parameter_ToRoomName", resourceCulture);
            }
        }
        
        internal static string SortMark_Parameter_ToRoomNumber {
            get {
                return ResourceManager.GetString("SortMark_Parameter_ToRoomNumber", resourceCulture);
            }
        }
        
        internal static string SortMark_ParameterPrefix_Family {
            get {
                return ResourceManager.GetString("SortMark_ParameterPrefix_Family", resourceCulture);
            }
        }
        
        internal static string SortMark_ParameterPrefix_Host {
            get {
                return ResourceManager.GetString("SortMark_ParameterPrefix_Host", resourceCulture);
            }
        }
        
        internal static string SortMark_ParameterPrefix_Instance {
            get {
                return ResourceManager.GetString("SortMark_ParameterPrefix_Instance", resourceCulture);
            }
        }
        
        internal static string SortMark_ParameterPrefix_InstanceShared {
            get {
                return ResourceManager.GetString("SortMark_ParameterPrefix_InstanceShared", resourceCulture);
            }
        }
        
        internal static string SortMark_ParameterPrefix_Space {
            get {
                return ResourceManager.GetString("SortMark_ParameterPrefix_Space", resourceCulture);
            }
        }
        
        internal static string SortMark_ParameterPrefix_Type {
            get {
                return ResourceManager.GetString("SortMark_ParameterPrefix_Type", resourceCulture);
            }
        }
        
        internal static string SortMark_ParameterPrefix_TypeShared {
            get {
                return ResourceManager.GetString("SortMark_ParameterPrefix_TypeShared", resourceCulture);
            }
        }
        
        internal static string SortMark_SMEnumStructuralMaterialType_Mark_Concrete {
            get {
                return ResourceManager.GetString("SortMark_SMEnumStructuralMaterialType_Mark_Concrete", resourceCulture);
            }
        }
        
        internal static string SortMark_SMEnumStructuralMaterialType_Mark_Other {
            get {
                return ResourceManager.GetString("SortMark_SMEnumStructuralMaterialType_Mark_Other", resourceCulture);
            }
        }
        
        internal static string SortMark_SMEnumStructuralMaterialType_Mark_PrecastConcrete {
            get {
                return ResourceManager.GetString("SortMark_SMEnumStructuralMaterialType_Mark_PrecastConcrete", resourceCulture);
            }
        }
        
        internal static string SortMark_SMEnumStructuralMaterialType_Mark_Steel {
            get {
                return ResourceManager.GetString("SortMark_SMEnumStructuralMaterialType_Mark_Steel", resourceCulture);
            }
        }
        
        internal static string SortMark_SMEnumStructuralMaterialType_Mark_Wood {
            get {
                return ResourceManager.GetString("SortMark_SMEnumStructuralMaterialType_Mark_Wood", resourceCulture);
            }
        }
        
        internal static string SortMark_SMEnumStructuralMaterialType_Name_Concrete {
            get {
                return ResourceManager.GetString("SortMark_SMEnumStructuralMaterialType_Name_Concrete", resourceCulture);
            }
        }
        
        internal static string SortMark_SMEnumStructuralMaterialType_Name_Other {
            get {
                return ResourceManager.GetString("SortMark_SMEnumStructuralMaterialType_Name_Other", resourceCulture);
            }
        }
        
        internal static string SortMark_SMEnumStructuralMaterialType_Name_PrecastConcrete {
            get {
                return ResourceManager.GetString("SortMark_SMEnumStructuralMaterialType_Name_PrecastConcrete", resourceCulture);
            }
        }
        
        internal static string SortMark_SMEnumStructuralMaterialType_Name_Steel {
            get {
                return ResourceManager.GetString("SortMark_SMEnumStructuralMaterialType_Name_Steel", resourceCulture);
            }
        }
        
        internal static string SortMark_SMEnumStructuralMaterialType_Name_Wood {
            get {
                return ResourceManager.GetString("SortMark_SMEnumStructuralMaterialType_Name_Wood", resourceCulture);
            }
        }
        
        internal static string SortMark_SMEnumStructuralUsage_Mark_Automatic {
            get {
                return ResourceManager.GetString("SortMark_SMEnumStructuralUsage_Mark_Automatic", resourceCulture);
            }
        }
        
        internal static string SortMark_SMEnumStructuralUsage_Mark_Brace {
            get {
                return ResourceManager.GetString("SortMark_SMEnumStructuralUsage_Mark_Brace", resourceCulture);
            }
        }
        
        internal static string SortMark_SMEnumStructuralUsage_Mark_Column {
            get {
                return ResourceManager.GetString("SortMark_SMEnumStructuralUsage_Mark_Column", resourceCulture);
            }
        }
        
        internal static string SortMark_SMEnumStructuralUsage_Mark_Girder {
            get {
                return ResourceManager.GetString("SortMark_SMEnumStructuralUsage_Mark_Girder", resourceCulture);
            }
        }
        
        internal static string SortMark_SMEnumStructuralUsage_Mark_HorizontalBracing {
            get {
                return ResourceManager.GetString("SortMark_SMEnumStructuralUsage_Mark_HorizontalBracing", resourceCulture);
            }
        }
        
        internal static string SortMark_SMEnumStructuralUsage_Mark_Joist {
            get {
                return ResourceManager.GetString("SortMark_SMEnumStructuralUsage_Mark_Joist", resourceCulture);
            }
        }
        
        internal static string SortMark_SMEnumStructuralUsage_Mark_KickerBracing {
            get {
                return ResourceManager.GetString("SortMark_SMEnumStructuralUsage_Mark_KickerBracing", resourceCulture);
            }
        }
        
        internal static string SortMark_SMEnumStructuralUsage_Mark_Other {
            get {
                return ResourceManager.GetString("SortMark_SMEnumStructuralUsage_Mark_Other", resourceCulture);
            }
        }
        
        internal static string SortMark_SMEnumStructuralUsage_Mark_Purlin {
            get {
                return ResourceManager.GetString("SortMark_SMEnumStructuralUsage_Mark_Purlin", resourceCulture);
            }
        }
        
        internal static string SortMark_SMEnumStructuralUsage_Mark_TrussChord {
            get {
                return ResourceManager.GetString("SortMark_SMEnumStructuralUsage_Mark_TrussChord", resourceCulture);
            }
        }
        
        internal static string SortMark_SMEnumStructuralUsage_Mark_TrussWeb {
            get {
                return ResourceManager.GetString("SortMark_SMEnumStructuralUsage_Mark_TrussWeb", resourceCulture);
            }
        }
        
        internal static string SortMark_SMEnumStructuralUsage_Mark_Wall {
            get {
                return ResourceManager.GetString("SortMark_SMEnumStructuralUsage_Mark_Wall", resourceCulture);
            }
        }
    }
}
