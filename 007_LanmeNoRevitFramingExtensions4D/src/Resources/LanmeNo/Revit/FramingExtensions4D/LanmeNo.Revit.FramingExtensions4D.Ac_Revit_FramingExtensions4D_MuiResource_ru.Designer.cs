namespace LanmeNo.Revit.FramingExtensions4D.Resources.LanmeNo.Revit.FramingExtensions4D {
    internal partial class Ac_Revit_FramingExtensions4D_MuiResource_ru {
        
        internal static string messageSelectTopBottomPlateForSplitFloor {
            get {
                return ResourceManager.GetString("messageSelectTopBottomPlateForSplitFloor", resourceCulture);
            }
        }
        
        internal static string messageSelectVerticalStud {
            get {
                return ResourceManager.GetString("messageSelectVerticalStud", resourceCulture);
            }
        }
        
        internal static string messageSelectVerticalStudFloor {
            get {
                return ResourceManager.GetString("messageSelectVerticalStudFloor", resourceCulture);
            }
        }
        
        internal static string messageSelectWallFrameForAssembly {
            get {
                return ResourceManager.GetString("messageSelectWallFrameForAssembly", resourceCulture);
            }
        }
        
        internal static string messageSelectWallFrameForAssemblyFloor {
            get {
                return ResourceManager.GetString("messageSelectWallFrameForAssemblyFloor", resourceCulture);
            }
        }
        
        internal static string messageSelectWallStudOpening {
            get {
                return ResourceManager.GetString("messageSelectWallStudOpening", resourceCulture);
            }
        }
        
        internal static string messageSelectWallStudOpeningFloor {
            get {
                return ResourceManager.GetString("messageSelectWallStudOpeningFloor", resourceCulture);
            }
        }
        
        internal static string messageSelectWallStudOpeningRoof {
            get {
                return ResourceManager.GetString("messageSelectWallStudOpeningRoof", resourceCulture);
            }
        }
        
        internal static string messageSettingAssemblyParameters {
            get {
                return ResourceManager.GetString("messageSettingAssemblyParameters", resourceCulture);
            }
        }
        
        internal static string messageSideBeamsAlreadyExists {
            get {
                return ResourceManager.GetString("messageSideBeamsAlreadyExists", resourceCulture);
            }
        }
        
        internal static string messageSortingFrame {
            get {
                return ResourceManager.GetString("messageSortingFrame", resourceCulture);
            }
        }
        
        internal static string messageSortingFramesOneOfMany {
            get {
                return ResourceManager.GetString("messageSortingFramesOneOfMany", resourceCulture);
            }
        }
        
        internal static string messageSplitingframeHostParts {
            get {
                return ResourceManager.GetString("messageSplitingframeHostParts", resourceCulture);
            }
        }
        
        internal static string messageTemplateDocumentIsEqualToCurrentDocument {
            get {
                return ResourceManager.GetString("messageTemplateDocumentIsEqualToCurrentDocument", resourceCulture);
            }
        }
        
        internal static string messageThisFunctionNotAvailableForArcWalls {
            get {
                return ResourceManager.GetString("messageThisFunctionNotAvailableForArcWalls", resourceCulture);
            }
        }
        
        internal static string messageUnCuttingFrame {
            get {
                return ResourceManager.GetString("messageUnCuttingFrame", resourceCulture);
            }
        }
        
        internal static string messageUpatingViews {
            get {
                return ResourceManager.GetString("messageUpatingViews", resourceCulture);
            }
        }
        
        internal static string messageUpdatingAdditionalElements {
            get {
                return ResourceManager.GetString("messageUpdatingAdditionalElements", resourceCulture);
            }
        }
        
        internal static string messageUpdatingAssembly {
            get {
                return ResourceManager.GetString("messageUpdatingAssembly", resourceCulture);
            }
        }
        
        internal static string messageUpdatingAssemblyFloor {
            get {
                return ResourceManager.GetString("messageUpdatingAssemblyFloor", resourceCulture);
            }
        }
        
        internal static string messageUpdatingAssemblySheet {
            get {
                return ResourceManager.GetString("messageUpdatingAssemblySheet", resourceCulture);
            }
        }
        
        internal static string messageUpdatingAssemblySheetFloor {
            get {
                return ResourceManager.GetString("messageUpdatingAssemblySheetFloor", resourceCulture);
            }
        }
        
        internal static string messageUpdatingAssemblySheetRoof {
            get {
                return ResourceManager.GetString("messageUpdatingAssemblySheetRoof", resourceCulture);
            }
        }
        
        internal static string messageUpdatingBracing {
            get {
                return ResourceManager.GetString("messageUpdatingBracing", resourceCulture);
            }
        }
        
        internal static string messageUpdatingCutOpenings {
            get {
                return ResourceManager.GetString("messageUpdatingCutOpenings", resourceCulture);
            }
        }
        
        internal static string messageUpdatingCutting {
            get {
                return ResourceManager.GetString("messageUpdatingCutting", resourceCulture);
            }
        }
        
        internal static string messageUpdatingDetailsOnHor {
            get {
                return ResourceManager.GetString("messageUpdatingDetailsOnHor", resourceCulture);
            }
        }
        
        internal static string messageUpdatingDetailsOnStuds {
            get {
                return ResourceManager.GetString("messageUpdatingDetailsOnStuds", resourceCulture);
            }
        }
        
        internal static string messageUpdatingDetailsOnStudsFloor {
            get {
                return ResourceManager.GetString("messageUpdatingDetailsOnStudsFloor", resourceCulture);
            }
        }
        
        internal static string messageUpdatingFrame {
            get {
                return ResourceManager.GetString("messageUpdatingFrame", resourceCulture);
            }
        }
        
        internal static string messageUpdatingFrameBottom {
            get {
                return ResourceManager.GetString("messageUpdatingFrameBottom", resourceCulture);
            }
        }
        
        internal static string messageUpdatingFrameOpenings {
            get {
                return ResourceManager.GetString("messageUpdatingFrameOpenings", resourceCulture);
            }
        }
        
        internal static string messageUpdatingFrameSides {
            get {
                return ResourceManager.GetString("messageUpdatingFrameSides", resourceCulture);
            }
        }
        
        internal static string messageUpdatingFrameTop {
            get {
                return ResourceManager.GetString("messageUpdatingFrameTop", resourceCulture);
            }
        }
        
        internal static string messageUpdatingFrameVertical {
            get {
                return ResourceManager.GetString("messageUpdatingFrameVertical", resourceCulture);
            }
        }
        
        internal static string messageUpdatingMainAssembly {
            get {
                return ResourceManager.GetString("messageUpdatingMainAssembly", resourceCulture);
            }
        }
        
        internal static string messageUpdatingMark {
            get {
                return ResourceManager.GetString("messageUpdatingMark", resourceCulture);
            }
        }
        
        internal static string messageUpdatingMultipleAssembly {
            get {
                return ResourceManager.GetString("messageUpdatingMultipleAssembly", resourceCulture);
            }
        }
        
        internal static string messageUpdatingMultipleAssemblyFloor {
            get {
                return ResourceManager.GetString("messageUpdatingMultipleAssemblyFloor", resourceCulture);
            }
        }
        
        internal static string messageUpdatingMultipleAssemblySheet {
            get {
                return ResourceManager.GetString("messageUpdatingMultipleAssemblySheet", resourceCulture);
            }
        }
        
        internal static string messageUpdatingMultipleAssemblySheetFloor {
            get {
                return ResourceManager.GetString("messageUpdatingMultipleAssemblySheetFloor", resourceCulture);
            }
        }
        
        internal static string messageUpdatingMultipleAssemblySheetRoof {
            get {
                return ResourceManager.GetString("messageUpdatingMultipleAssemblySheetRoof", resourceCulture);
            }
        }
        
        internal static string messageUpdatingMultipleFrames {
            get {
                return ResourceManager.GetString("messageUpdatingMultipleFrames", resourceCulture);
            }
        }
        
        internal static string messageUpdatingMultipleFramesFloor {
            get {
                return ResourceManager.GetString("messageUpdatingMultipleFramesFloor", resourceCulture);
            }
        }
        
        internal static string messageUpdatingMultipleFramesRoof {
            get {
                return ResourceManager.GetString("messageUpdatingMultipleFramesRoof", resourceCulture);
            }
        }
        
        internal static string messageUpdatingMultipleOpeningFrames {
            get {
                return ResourceManager.GetString("messageUpdatingMultipleOpeningFrames", resourceCulture);
            }
        }
        
        internal static string messageUpdatingMultipleSectionViews {
            get {
                return ResourceManager.GetString("messageUpdatingMultipleSectionViews", resourceCulture);
            }
        }
        
        internal static string messageUpdatingNoggings {
            get {
                return ResourceManager.GetString("messageUpdatingNoggings", resourceCulture);
            }
        }
        
        internal static string messageUpdatingTJoins {
            get {
                return ResourceManager.GetString("messageUpdatingTJoins", resourceCulture);
            }
        }
        
        internal static string messageUpdatingTopBottomMitter {
            get {
                return ResourceManager.GetString("messageUpdatingTopBottomMitter", resourceCulture);
            }
        }
        
        internal static string messageUpdatingVerticalHoles {
            get {
                return ResourceManager.GetString("messageUpdatingVerticalHoles", resourceCulture);
            }
        }
        
        internal static string messageValidElementsWillBeProccessed {
            get {
                return ResourceManager.GetString("messageValidElementsWillBeProccessed", resourceCulture);
            }
        }
        
        internal static string messageValueMustBeBetween0And90Degree {
            get {
                return ResourceManager.GetString("messageValueMustBeBetween0And90Degree", resourceCulture);
            }
        }
        
        internal static string messageWallLogsDoesNotHaveLocationMarkParameter {
            get {
                return ResourceManager.GetString("messageWallLogsDoesNotHaveLocationMarkParameter", resourceCulture);
            }
        }
        
        internal static string messageWallPlusCantFindTypeWithParameters {
            get {
                return ResourceManager.GetString("messageWallPlusCantFindTypeWithParameters", resourceCulture);
            }
        }
        
        internal static string messageWallPlusCantFindTypeWithParametersAdditional {
            get {
                return ResourceManager.GetString("messageWallPlusCantFindTypeWithParametersAdditional", resourceCulture);
            }
        }
        
        internal static string messageWrongFramingHost {
            get {
                return ResourceManager.GetString("messageWrongFramingHost", resourceCulture);
            }
        }
        
        internal static string messagHostElementNotFoundForCategory {
            get {
                return ResourceManager.GetString("messagHostElementNotFoundForCategory", resourceCulture);
            }
        }
        
        internal static string messagHostElementNotFoundForInsulationAndCategory {
            get {
                return ResourceManager.GetString("messagHostElementNotFoundForInsulationAndCategory", resourceCulture);
            }
        }
        
        internal static string messagHostElementNotSupportedForCategory {
            get {
                return ResourceManager.GetString("messagHostElementNotSupportedForCategory", resourceCulture);
            }
        }
        
        internal static string messagHostElementNotSupportedForInsulationAndCategory {
            get {
                return ResourceManager.GetString("messagHostElementNotSupportedForInsulationAndCategory", resourceCulture);
            }
        }
        
        internal static string messagHostIsFaceWallForCategory {
            get {
                return ResourceManager.GetString("messagHostIsFaceWallForCategory", resourceCulture);
            }
        }
        
        internal static string messagHostIsFaceWallForInsulationAndCategory {
            get {
                return ResourceManager.GetString("messagHostIsFaceWallForInsulationAndCategory", resourceCulture);
            }
        }
        
        internal static string messagSelectFrameElement {
            get {
                return ResourceManager.GetString("messagSelectFrameElement", resourceCulture);
            }
        }
        
        internal static string messagUncuttingMultipleElements {
            get {
                return ResourceManager.GetString("messagUncuttingMultipleElements", resourceCulture);
            }
        }
        
        internal static string messgageSelectOnlyVerticalStud {
            get {
                return ResourceManager.GetString("messgageSelectOnlyVerticalStud", resourceCulture);
            }
        }
        
        internal static string msgContinueFramingNext {
            get {
                return ResourceManager.GetString("msgContinueFramingNext", resourceCulture);
            }
        }
        
        internal static string msgNoFamiliesInLibrary {
            get {
                return ResourceManager.GetString("msgNoFamiliesInLibrary", resourceCulture);
            }
        }
        
        internal static string msgNoFramingConfigurations {
            get {
                return ResourceManager.GetString("msgNoFramingConfigurations", resourceCulture);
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
        
        internal static string String1 {
            get {
                return ResourceManager.GetString("String1", resourceCulture);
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
        
        internal static string titleLineBasedElements {
            get {
                return ResourceManager.GetString("titleLineBasedElements", resourceCulture);
            }
        }
        
        internal static string titlePointBasedElements {
            get {
                return ResourceManager.GetString("titlePointBasedElements", resourceCulture);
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
