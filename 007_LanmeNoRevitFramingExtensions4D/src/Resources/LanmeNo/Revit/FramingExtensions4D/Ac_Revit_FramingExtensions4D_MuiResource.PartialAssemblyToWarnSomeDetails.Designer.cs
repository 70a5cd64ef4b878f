namespace LanmeNo.Revit.FramingExtensions4D.Resources.LanmeNo.Revit.FramingExtensions4D {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class Ac_Revit_FramingExtensions4D_MuiResource {
        
        internal static string partialAssemblyUpdateInSheetsLabel {
            get {
                return ResourceManager.GetString("partialAssemblyUpdateInSheetsLabel", resourceCulture);
            }
        }
        
        internal static string partialAssemblyUpdateInViewsLabel {
            get {
                return ResourceManager.GetString("partialAssemblyUpdateInViewsLabel", resourceCulture);
            }
        }
        
        internal static string partialAssemblyUpdateLegendsPositionsLabel {
            get {
                return ResourceManager.GetString("partialAssemblyUpdateLegendsPositionsLabel", resourceCulture);
            }
        }
        
        internal static string partialAssemblyUpdateOfLabel {
            get {
                return ResourceManager.GetString("partialAssemblyUpdateOfLabel", resourceCulture);
            }
        }
        
        internal static string partialAssemblyUpdateSchedulesPositionsLabel {
            get {
                return ResourceManager.GetString("partialAssemblyUpdateSchedulesPositionsLabel", resourceCulture);
            }
        }
        
        internal static string partialAssemblyUpdateSheetsLabel {
            get {
                return ResourceManager.GetString("partialAssemblyUpdateSheetsLabel", resourceCulture);
            }
        }
        
        internal static string partialAssemblyUpdateShopDrawingConfigsLabel {
            get {
                return ResourceManager.GetString("partialAssemblyUpdateShopDrawingConfigsLabel", resourceCulture);
            }
        }
        
        internal static string partialAssemblyUpdateTagsLabel {
            get {
                return ResourceManager.GetString("partialAssemblyUpdateTagsLabel", resourceCulture);
            }
        }
        
        internal static string partialAssemblyUpdateTextNotesLabel {
            get {
                return ResourceManager.GetString("partialAssemblyUpdateTextNotesLabel", resourceCulture);
            }
        }
        
        internal static string partialAssemblyUpdateTitleBlocksPositionsLabel {
            get {
                return ResourceManager.GetString("partialAssemblyUpdateTitleBlocksPositionsLabel", resourceCulture);
            }
        }
        
        internal static string partialAssemblyUpdateUpdateLabel {
            get {
                return ResourceManager.GetString("partialAssemblyUpdateUpdateLabel", resourceCulture);
            }
        }
        
        internal static string partialAssemblyUpdateViewsLabel {
            get {
                return ResourceManager.GetString("partialAssemblyUpdateViewsLabel", resourceCulture);
            }
        }
        
        internal static string partialAssemblyUpdateViewsPositionsLabel {
            get {
                return ResourceManager.GetString("partialAssemblyUpdateViewsPositionsLabel", resourceCulture);
            }
        }
        
        internal static string partialAssemblyUpdateWindowTitle {
            get {
                return ResourceManager.GetString("partialAssemblyUpdateWindowTitle", resourceCulture);
            }
        }
        
        internal static string radioButtomMultipleFiles {
            get {
                return ResourceManager.GetString("radioButtomMultipleFiles", resourceCulture);
            }
        }
        
        internal static string radioButtomSingleFile {
            get {
                return ResourceManager.GetString("radioButtomSingleFile", resourceCulture);
            }
        }
        
        internal static string radioButtomSortByPacking {
            get {
                return ResourceManager.GetString("radioButtomSortByPacking", resourceCulture);
            }
        }
        
        internal static string radioButtomSortByWalls {
            get {
                return ResourceManager.GetString("radioButtomSortByWalls", resourceCulture);
            }
        }
        
        internal static string radioButtonByConstDim {
            get {
                return ResourceManager.GetString("radioButtonByConstDim", resourceCulture);
            }
        }
        
        internal static string radioButtonByOffset {
            get {
                return ResourceManager.GetString("radioButtonByOffset", resourceCulture);
            }
        }
        
        internal static string rotate180Label {
            get {
                return ResourceManager.GetString("rotate180Label", resourceCulture);
            }
        }
        
        internal static string rotate270Label {
            get {
                return ResourceManager.GetString("rotate270Label", resourceCulture);
            }
        }
        
        internal static string rotate90Label {
            get {
                return ResourceManager.GetString("rotate90Label", resourceCulture);
            }
        }
        
        internal static string ruleApplyMitterOffToWallToolMitterTopBottomPlates {
            get {
                return ResourceManager.GetString("ruleApplyMitterOffToWallToolMitterTopBottomPlates", resourceCulture);
            }
        }
        
        internal static string ruleCalculateDL {
            get {
                return ResourceManager.GetString("ruleCalculateDL", resourceCulture);
            }
        }
        
        internal static string ruleDepth {
            get {
                return ResourceManager.GetString("ruleDepth", resourceCulture);
            }
        }
        
        internal static string ruleDisallowJoins {
            get {
                return ResourceManager.GetString("ruleDisallowJoins", resourceCulture);
            }
        }
        
        internal static string ruleMinimalTopTrimmerCutLength {
            get {
                return ResourceManager.GetString("ruleMinimalTopTrimmerCutLength", resourceCulture);
            }
        }
        
        internal static string ruleMitterSideStudPlates {
            get {
                return ResourceManager.GetString("ruleMitterSideStudPlates", resourceCulture);
            }
        }
        
        internal static string ruleMitterTopBottomPlates {
            get {
                return ResourceManager.GetString("ruleMitterTopBottomPlates", resourceCulture);
            }
        }
        
        internal static string ruleWidth {
            get {
                return ResourceManager.GetString("ruleWidth", resourceCulture);
            }
        }
        
        internal static string selectElementsByFilterSelectFilterLabel {
            get {
                return ResourceManager.GetString("selectElementsByFilterSelectFilterLabel", resourceCulture);
            }
        }
        
        internal static string selectElementsByFilterWindowTitle {
            get {
                return ResourceManager.GetString("selectElementsByFilterWindowTitle", resourceCulture);
            }
        }
        
        internal static string SelectParameterForm {
            get {
                return ResourceManager.GetString("SelectParameterForm", resourceCulture);
            }
        }
        
        internal static string separatorBottomPlateParameters {
            get {
                return ResourceManager.GetString("separatorBottomPlateParameters", resourceCulture);
            }
        }
        
        internal static string separatorTopPlateParameters {
            get {
                return ResourceManager.GetString("separatorTopPlateParameters", resourceCulture);
            }
        }
        
        internal static string separatorVerticalStudsParameters {
            get {
                return ResourceManager.GetString("separatorVerticalStudsParameters", resourceCulture);
            }
        }
        
        internal static string stags_CreateLeader {
            get {
                return ResourceManager.GetString("stags_CreateLeader", resourceCulture);
            }
        }
        
        internal static string stagsAvoidTagOverlap {
            get {
                return ResourceManager.GetString("stagsAvoidTagOverlap", resourceCulture);
            }
        }
        
        internal static string stagsHorizontalOffset {
            get {
                return ResourceManager.GetString("stagsHorizontalOffset", resourceCulture);
            }
        }
        
        internal static string stagsHorizontalPosition {
            get {
                return ResourceManager.GetString("stagsHorizontalPosition", resourceCulture);
            }
        }
        
        internal static string stagsIgnoreInUpdateViews {
            get {
                return ResourceManager.GetString("stagsIgnoreInUpdateViews", resourceCulture);
            }
        }
        
        internal static string stagsLeader {
            get {
                return ResourceManager.GetString("stagsLeader", resourceCulture);
            }
        }
        
        internal static string stagsLeaderLength {
            get {
                return ResourceManager.GetString("stagsLeaderLength", resourceCulture);
            }
        }
        
        internal static string stagsPositionCorrection {
            get {
                return ResourceManager.GetString("stagsPositionCorrection", resourceCulture);
            }
        }
        
        internal static string stagsPositionCorrectionDirection {
            get {
                return ResourceManager.GetString("stagsPositionCorrectionDirection", resourceCulture);
            }
        }
        
        internal static string stagsPreferredPosition {
            get {
                return ResourceManager.GetString("stagsPreferredPosition", resourceCulture);
            }
        }
        
        internal static string stagsSearchingDistance {
            get {
                return ResourceManager.GetString("stagsSearchingDistance", resourceCulture);
            }
        }
        
        internal static string stagsTagOrientation {
            get {
                return ResourceManager.GetString("stagsTagOrientation", resourceCulture);
            }
        }
        
        internal static string stagsTagType {
            get {
                return ResourceManager.GetString("stagsTagType", resourceCulture);
            }
        }
        
        internal static string stagsVerticalOffset {
            get {
                return ResourceManager.GetString("stagsVerticalOffset", resourceCulture);
            }
        }
        
        internal static string stagsVerticalOffsetByElementFace {
            get {
                return ResourceManager.GetString("stagsVerticalOffsetByElementFace", resourceCulture);
            }
        }
        
        internal static string stagsVerticalPosition {
            get {
                return ResourceManager.GetString("stagsVerticalPosition", resourceCulture);
            }
        }
        
        internal static string String1 {
            get {
                return ResourceManager.GetString("String1", resourceCulture);
            }
        }
        
        internal static string sviews_CopyCropSettingsFrom {
            get {
                return ResourceManager.GetString("sviews_CopyCropSettingsFrom", resourceCulture);
            }
        }
        
        internal static string sviews_TaggingConfig {
            get {
                return ResourceManager.GetString("sviews_TaggingConfig", resourceCulture);
            }
        }
        
        internal static string sviewsConfigBottomHeader {
            get {
                return ResourceManager.GetString("sviewsConfigBottomHeader", resourceCulture);
            }
        }
        
        internal static string sviewsCropRegionVisible {
            get {
                return ResourceManager.GetString("sviewsCropRegionVisible", resourceCulture);
            }
        }
        
        internal static string sviewsIgnoreIdentical {
            get {
                return ResourceManager.GetString("sviewsIgnoreIdentical", resourceCulture);
            }
        }
        
        internal static string sviewsIncludeHostedElements {
            get {
                return ResourceManager.GetString("sviewsIncludeHostedElements", resourceCulture);
            }
        }
        
        internal static string sviewsIsolateSelected {
            get {
                return ResourceManager.GetString("sviewsIsolateSelected", resourceCulture);
            }
        }
        
        internal static string sviewsIsolateSelectedCategories {
            get {
                return ResourceManager.GetString("sviewsIsolateSelectedCategories", resourceCulture);
            }
        }
        
        internal static string tabDetailsOnHorizontal {
            get {
                return ResourceManager.GetString("tabDetailsOnHorizontal", resourceCulture);
            }
        }
        
        internal static string tabDetailsOnHorizontalFloor {
            get {
                return ResourceManager.GetString("tabDetailsOnHorizontalFloor", resourceCulture);
            }
        }
        
        internal static string tabDetailsOnStud {
            get {
                return ResourceManager.GetString("tabDetailsOnStud", resourceCulture);
            }
        }
        
        internal static string tabDetailsOnStudFloor {
            get {
                return ResourceManager.GetString("tabDetailsOnStudFloor", resourceCulture);
            }
        }
        
        internal static string tabDetailsOnVerticalFaces {
            get {
                return ResourceManager.GetString("tabDetailsOnVerticalFaces", resourceCulture);
            }
        }
        
        internal static string tabHorizontalAdditionalElements {
            get {
                return ResourceManager.GetString("tabHorizontalAdditionalElements", resourceCulture);
            }
        }
        
        internal static string tabHorizontalAdditionalElementsFloor {
            get {
                return ResourceManager.GetString("tabHorizontalAdditionalElementsFloor", resourceCulture);
            }
        }
        
        internal static string tabHorizontalAdditionalElementsSecondTabWallTool {
            get {
                return ResourceManager.GetString("tabHorizontalAdditionalElementsSecondTabWallTool", resourceCulture);
            }
        }
        
        internal static string tabHorizontalServiceHoles {
            get {
                return ResourceManager.GetString("tabHorizontalServiceHoles", resourceCulture);
            }
        }
        
        internal static string tabHorizontalServiceHolesFloor {
            get {
                return ResourceManager.GetString("tabHorizontalServiceHolesFloor", resourceCulture);
            }
        }
        
        internal static string tabVerticalAdditionalElements {
            get {
                return ResourceManager.GetString("tabVerticalAdditionalElements", resourceCulture);
            }
        }
        
        internal static string tabVerticalHoles {
            get {
                return ResourceManager.GetString("tabVerticalHoles", resourceCulture);
            }
        }
        
        internal static string tabVerticalServiceHoles {
            get {
                return ResourceManager.GetString("tabVerticalServiceHoles", resourceCulture);
            }
        }
        
        internal static string tabVerticalServiceHolesFloor {
            get {
                return ResourceManager.GetString("tabVerticalServiceHolesFloor", resourceCulture);
            }
        }
        
        internal static string textboxSelectConfiguration {
            get {
                return ResourceManager.GetString("textboxSelectConfiguration", resourceCulture);
            }
        }
        
        internal static string textboxSmartDetailsConfiguration {
            get {
                return ResourceManager.GetString("textboxSmartDetailsConfiguration", resourceCulture);
            }
        }
        
        internal static string textElementsNeedsMarkValues {
            get {
                return ResourceManager.GetString("textElementsNeedsMarkValues", resourceCulture);
            }
        }
        
        internal static string textPossibleCategories {
            get {
                return ResourceManager.GetString("textPossibleCategories", resourceCulture);
            }
        }
        
        internal static string titleLineBasedElements {
            get {
                return ResourceManager.GetString("titleLineBasedElements", resourceCulture);
            }
        }
        
        internal static string titleNotFound {
            get {
                return ResourceManager.GetString("titleNotFound", resourceCulture);
            }
        }
        
        internal static string titlePointBasedElements {
            get {
                return ResourceManager.GetString("titlePointBasedElements", resourceCulture);
            }
        }
        
        internal static string treeHorizontalAdditionalElements {
            get {
                return ResourceManager.GetString("treeHorizontalAdditionalElements", resourceCulture);
            }
        }
        
        internal static string treeHorizontalAdditionalElementsFloor {
            get {
                return ResourceManager.GetString("treeHorizontalAdditionalElementsFloor", resourceCulture);
            }
        }
        
        internal static string treenodeLineEndBased {
            get {
                return ResourceManager.GetString("treenodeLineEndBased", resourceCulture);
            }
        }
        
        internal static string treenodeLineSideBased {
            get {
                return ResourceManager.GetString("treenodeLineSideBased", resourceCulture);
            }
        }
        
        internal static string treenodeLineTopBottomBased {
            get {
                return ResourceManager.GetString("treenodeLineTopBottomBased", resourceCulture);
            }
        }
        
        internal static string treenodeLineTopBottomBasedCopy {
            get {
                return ResourceManager.GetString("treenodeLineTopBottomBasedCopy", resourceCulture);
            }
        }
        
        internal static string treenodePointBasedEndFaces {
            get {
                return ResourceManager.GetString("treenodePointBasedEndFaces", resourceCulture);
            }
        }
        
        internal static string treenodePointBasedSideFace {
            get {
                return ResourceManager.GetString("treenodePointBasedSideFace", resourceCulture);
            }
        }
        
        internal static string treenodePointBasedSplitTopBottomFaces {
            get {
                return ResourceManager.GetString("treenodePointBasedSplitTopBottomFaces", resourceCulture);
            }
        }
        
        internal static string treenodePointBasedTopBottomFaces {
            get {
                return ResourceManager.GetString("treenodePointBasedTopBottomFaces", resourceCulture);
            }
        }
        
        internal static string warningNotFoundInCurrentProject {
            get {
                return ResourceManager.GetString("warningNotFoundInCurrentProject", resourceCulture);
            }
        }
        
        internal static string warningSomeTypesInConfNotFound {
            get {
                return ResourceManager.GetString("warningSomeTypesInConfNotFound", resourceCulture);
            }
        }
        
        internal static string warningSomeTypesNotFoundInCurrentProject {
            get {
                return ResourceManager.GetString("warningSomeTypesNotFoundInCurrentProject", resourceCulture);
            }
        }
        
        internal static string warnSelectedDetail {
            get {
                return ResourceManager.GetString("warnSelectedDetail", resourceCulture);
            }
        }
        
        internal static string warnSomeDetailsNotInserted {
            get {
                return ResourceManager.GetString("warnSomeDetailsNotInserted", resourceCulture);
            }
        }
    }
}
