#pragma warning disable 1591

namespace LanmeNo.Revit.FramingExtensions4D.Resources.LanmeNo.Revit.FramingExtensions4D {
    internal partial class Ac_Revit_FramingExtensions4D_MuiResource {
        
        internal static string messageCreatingMultipleFramesFloor {
            get {
                return ResourceManager.GetString("messageCreatingMultipleFramesFloor", resourceCulture);
            }
        }
        
        internal static string messageCreatingMultipleFramesRoof {
            get {
                return ResourceManager.GetString("messageCreatingMultipleFramesRoof", resourceCulture);
            }
        }
        
        internal static string messageCreatingMultipleSectionViews {
            get {
                return ResourceManager.GetString("messageCreatingMultipleSectionViews", resourceCulture);
            }
        }
        
        internal static string messageCreatingParts {
            get {
                return ResourceManager.GetString("messageCreatingParts", resourceCulture);
            }
        }
        
        internal static string messageCreatingPartsAssembly {
            get {
                return ResourceManager.GetString("messageCreatingPartsAssembly", resourceCulture);
            }
        }
        
        internal static string messageCreatingViews {
            get {
                return ResourceManager.GetString("messageCreatingViews", resourceCulture);
            }
        }
        
        internal static string messageCuttingFrame {
            get {
                return ResourceManager.GetString("messageCuttingFrame", resourceCulture);
            }
        }
        
        internal static string messageDeletingDetailViews {
            get {
                return ResourceManager.GetString("messageDeletingDetailViews", resourceCulture);
            }
        }
        
        internal static string messageDeletingFrame {
            get {
                return ResourceManager.GetString("messageDeletingFrame", resourceCulture);
            }
        }
        
        internal static string messageDeletingMultipleFrames {
            get {
                return ResourceManager.GetString("messageDeletingMultipleFrames", resourceCulture);
            }
        }
        
        internal static string messageDeletingMultipleFramesFloor {
            get {
                return ResourceManager.GetString("messageDeletingMultipleFramesFloor", resourceCulture);
            }
        }
        
        internal static string messageDeletingMultipleFramesRoof {
            get {
                return ResourceManager.GetString("messageDeletingMultipleFramesRoof", resourceCulture);
            }
        }
        
        internal static string messageDeletingMultipleSectionViews {
            get {
                return ResourceManager.GetString("messageDeletingMultipleSectionViews", resourceCulture);
            }
        }
        
        internal static string messageDeletingViews {
            get {
                return ResourceManager.GetString("messageDeletingViews", resourceCulture);
            }
        }
        
        internal static string messageEnterConfigurationName {
            get {
                return ResourceManager.GetString("messageEnterConfigurationName", resourceCulture);
            }
        }
        
        internal static string messageEnterDimRule {
            get {
                return ResourceManager.GetString("messageEnterDimRule", resourceCulture);
            }
        }
        
        internal static string messageEnterGreaterThanZero {
            get {
                return ResourceManager.GetString("messageEnterGreaterThanZero", resourceCulture);
            }
        }
        
        internal static string messageEnterInteger {
            get {
                return ResourceManager.GetString("messageEnterInteger", resourceCulture);
            }
        }
        
        internal static string messageEnterNumericValue {
            get {
                return ResourceManager.GetString("messageEnterNumericValue", resourceCulture);
            }
        }
        
        internal static string messageEnterPositiveDoubleValue {
            get {
                return ResourceManager.GetString("messageEnterPositiveDoubleValue", resourceCulture);
            }
        }
        
        internal static string messageEnterPossitiveNumericValue {
            get {
                return ResourceManager.GetString("messageEnterPossitiveNumericValue", resourceCulture);
            }
        }
        
        internal static string messageEnterRealNumber {
            get {
                return ResourceManager.GetString("messageEnterRealNumber", resourceCulture);
            }
        }
        
        internal static string messageEnterRealNumberGreaterThan {
            get {
                return ResourceManager.GetString("messageEnterRealNumberGreaterThan", resourceCulture);
            }
        }
        
        internal static string messageEnterUniqueName {
            get {
                return ResourceManager.GetString("messageEnterUniqueName", resourceCulture);
            }
        }
        
        internal static string messageEnterValueFrom0To1 {
            get {
                return ResourceManager.GetString("messageEnterValueFrom0To1", resourceCulture);
            }
        }
        
        internal static string messageFillingSheetingParameters {
            get {
                return ResourceManager.GetString("messageFillingSheetingParameters", resourceCulture);
            }
        }
        
        internal static string messageFillingSheetingParametersFloor {
            get {
                return ResourceManager.GetString("messageFillingSheetingParametersFloor", resourceCulture);
            }
        }
        
        internal static string messageFloorIsUnSupported {
            get {
                return ResourceManager.GetString("messageFloorIsUnSupported", resourceCulture);
            }
        }
        
        internal static string messageHidingAssemblyViews {
            get {
                return ResourceManager.GetString("messageHidingAssemblyViews", resourceCulture);
            }
        }
        
        internal static string messageHidingElementsInAssemblyViews {
            get {
                return ResourceManager.GetString("messageHidingElementsInAssemblyViews", resourceCulture);
            }
        }
        
        internal static string messageInitialSideBeamsWereNotFoundModifyFail {
            get {
                return ResourceManager.GetString("messageInitialSideBeamsWereNotFoundModifyFail", resourceCulture);
            }
        }
        
        internal static string messageLayoutIsLessOrEqualToSpacing {
            get {
                return ResourceManager.GetString("messageLayoutIsLessOrEqualToSpacing", resourceCulture);
            }
        }
        
        internal static string messageLoadingFamiliesAndSchedules {
            get {
                return ResourceManager.GetString("messageLoadingFamiliesAndSchedules", resourceCulture);
            }
        }
        
        internal static string messageLoadingFamily {
            get {
                return ResourceManager.GetString("messageLoadingFamily", resourceCulture);
            }
        }
        
        internal static string messageManagingAssemblieCopies {
            get {
                return ResourceManager.GetString("messageManagingAssemblieCopies", resourceCulture);
            }
        }
        
        internal static string messageMarkingFrames {
            get {
                return ResourceManager.GetString("messageMarkingFrames", resourceCulture);
            }
        }
        
        internal static string messageMarkingFramesFloor {
            get {
                return ResourceManager.GetString("messageMarkingFramesFloor", resourceCulture);
            }
        }
        
        internal static string messageMarkingFramesRoof {
            get {
                return ResourceManager.GetString("messageMarkingFramesRoof", resourceCulture);
            }
        }
        
        internal static string messageMarkingWallFrames {
            get {
                return ResourceManager.GetString("messageMarkingWallFrames", resourceCulture);
            }
        }
        
        internal static string messageMarkingWallFramesFloor {
            get {
                return ResourceManager.GetString("messageMarkingWallFramesFloor", resourceCulture);
            }
        }
        
        internal static string messageMarkingWallFramesRoof {
            get {
                return ResourceManager.GetString("messageMarkingWallFramesRoof", resourceCulture);
            }
        }
        
        internal static string messageMarkingWallFramesStartEndLocations {
            get {
                return ResourceManager.GetString("messageMarkingWallFramesStartEndLocations", resourceCulture);
            }
        }
        
        internal static string messageNewTypeCreationWarning {
            get {
                return ResourceManager.GetString("messageNewTypeCreationWarning", resourceCulture);
            }
        }
        
        internal static string messageNewTypeNamePreview {
            get {
                return ResourceManager.GetString("messageNewTypeNamePreview", resourceCulture);
            }
        }
        
        internal static string messageNoConfigurationSelected {
            get {
                return ResourceManager.GetString("messageNoConfigurationSelected", resourceCulture);
            }
        }
        
        internal static string messageNoDataToProcess {
            get {
                return ResourceManager.GetString("messageNoDataToProcess", resourceCulture);
            }
        }
        
        internal static string messageNoElementToInsert {
            get {
                return ResourceManager.GetString("messageNoElementToInsert", resourceCulture);
            }
        }
        
        internal static string messageNoFrameModulesFound {
            get {
                return ResourceManager.GetString("messageNoFrameModulesFound", resourceCulture);
            }
        }
        
        internal static string messageNoInsertedGirdersFound {
            get {
                return ResourceManager.GetString("messageNoInsertedGirdersFound", resourceCulture);
            }
        }
        
        internal static string messageNoInsertedSleepersFound {
            get {
                return ResourceManager.GetString("messageNoInsertedSleepersFound", resourceCulture);
            }
        }
        
        internal static string messageNoSelelectedFamilySymbol {
            get {
                return ResourceManager.GetString("messageNoSelelectedFamilySymbol", resourceCulture);
            }
        }
        
        internal static string messageNoStrFramingTypesRunLoadTypesCommand {
            get {
                return ResourceManager.GetString("messageNoStrFramingTypesRunLoadTypesCommand", resourceCulture);
            }
        }
        
        internal static string messageNoTemplateDocumentDefined {
            get {
                return ResourceManager.GetString("messageNoTemplateDocumentDefined", resourceCulture);
            }
        }
        
        internal static string messageNoValidGirderTypesFoundInProject {
            get {
                return ResourceManager.GetString("messageNoValidGirderTypesFoundInProject", resourceCulture);
            }
        }
        
        internal static string messagePartResetPartHasFrames {
            get {
                return ResourceManager.GetString("messagePartResetPartHasFrames", resourceCulture);
            }
        }
        
        internal static string messagePickStudForNoggingSplit {
            get {
                return ResourceManager.GetString("messagePickStudForNoggingSplit", resourceCulture);
            }
        }
        
        internal static string messagePickStudForNoggingSplitFloor {
            get {
                return ResourceManager.GetString("messagePickStudForNoggingSplitFloor", resourceCulture);
            }
        }
        
        internal static string messagePickStudForPlateSplit {
            get {
                return ResourceManager.GetString("messagePickStudForPlateSplit", resourceCulture);
            }
        }
        
        internal static string messagePickStudForPlateSplitFloor {
            get {
                return ResourceManager.GetString("messagePickStudForPlateSplitFloor", resourceCulture);
            }
        }
        
        internal static string messagePlacingGridAnnotations {
            get {
                return ResourceManager.GetString("messagePlacingGridAnnotations", resourceCulture);
            }
        }
        
        internal static string messagePleaseEnterPositiveLengthValue {
            get {
                return ResourceManager.GetString("messagePleaseEnterPositiveLengthValue", resourceCulture);
            }
        }
        
        internal static string messagePleaseSaveCurrentProjectFileAndCallFunctionAgain {
            get {
                return ResourceManager.GetString("messagePleaseSaveCurrentProjectFileAndCallFunctionAgain", resourceCulture);
            }
        }
        
        internal static string messageProjectFileIsNotSaved {
            get {
                return ResourceManager.GetString("messageProjectFileIsNotSaved", resourceCulture);
            }
        }
        
        internal static string messagePurgingDetailViews {
            get {
                return ResourceManager.GetString("messagePurgingDetailViews", resourceCulture);
            }
        }
        
        internal static string messageRidgeByPredefinedOffsetDoesNotIntersectFromToBeam {
            get {
                return ResourceManager.GetString("messageRidgeByPredefinedOffsetDoesNotIntersectFromToBeam", resourceCulture);
            }
        }
        
        internal static string messageRoofIsUnSupported {
            get {
                return ResourceManager.GetString("messageRoofIsUnSupported", resourceCulture);
            }
        }
        
        internal static string messageRunLoadTypesCommand {
            get {
                return ResourceManager.GetString("messageRunLoadTypesCommand", resourceCulture);
            }
        }
        
        internal static string messageSavingFrame {
            get {
                return ResourceManager.GetString("messageSavingFrame", resourceCulture);
            }
        }
        
        internal static string messageSawBladeThicknessLargenThanStock {
            get {
                return ResourceManager.GetString("messageSawBladeThicknessLargenThanStock", resourceCulture);
            }
        }
        
        internal static string messageSelectAnyFrameElement {
            get {
                return ResourceManager.GetString("messageSelectAnyFrameElement", resourceCulture);
            }
        }
        
        internal static string messageSelectAnyToAllign {
            get {
                return ResourceManager.GetString("messageSelectAnyToAllign", resourceCulture);
            }
        }
        
        internal static string messageSelectAnyToAllignFloor {
            get {
                return ResourceManager.GetString("messageSelectAnyToAllignFloor", resourceCulture);
            }
        }
        
        internal static string messageSelectAssembly {
            get {
                return ResourceManager.GetString("messageSelectAssembly", resourceCulture);
            }
        }
        
        internal static string messageSelectAssemblyToDisassemble {
            get {
                return ResourceManager.GetString("messageSelectAssemblyToDisassemble", resourceCulture);
            }
        }
        
        internal static string messageSelectBeamToCutWith {
            get {
                return ResourceManager.GetString("messageSelectBeamToCutWith", resourceCulture);
            }
        }
        
        internal static string messageSelectBeamToUnCutWith {
            get {
                return ResourceManager.GetString("messageSelectBeamToUnCutWith", resourceCulture);
            }
        }
        
        internal static string messageSelectBrace {
            get {
                return ResourceManager.GetString("messageSelectBrace", resourceCulture);
            }
        }
        
        internal static string messageSelectBraceGroup {
            get {
                return ResourceManager.GetString("messageSelectBraceGroup", resourceCulture);
            }
        }
        
        internal static string messageSelectelElementToSupport {
            get {
                return ResourceManager.GetString("messageSelectelElementToSupport", resourceCulture);
            }
        }
        
        internal static string messageSelectelementToExtend {
            get {
                return ResourceManager.GetString("messageSelectelementToExtend", resourceCulture);
            }
        }
        
        internal static string messageSelectelementToExtendTo {
            get {
                return ResourceManager.GetString("messageSelectelementToExtendTo", resourceCulture);
            }
        }
        
        internal static string messageSelectElementToSwitchCut {
            get {
                return ResourceManager.GetString("messageSelectElementToSwitchCut", resourceCulture);
            }
        }
        
        internal static string messageSelectExternalElement {
            get {
                return ResourceManager.GetString("messageSelectExternalElement", resourceCulture);
            }
        }
        
        internal static string messageSelectFrameAssembly {
            get {
                return ResourceManager.GetString("messageSelectFrameAssembly", resourceCulture);
            }
        }
        
        internal static string messageSelectFrameElementFace {
            get {
                return ResourceManager.GetString("messageSelectFrameElementFace", resourceCulture);
            }
        }
        
        internal static string messageSelectFrameHost {
            get {
                return ResourceManager.GetString("messageSelectFrameHost", resourceCulture);
            }
        }
        
        internal static string messageSelectFrameHostFloor {
            get {
                return ResourceManager.GetString("messageSelectFrameHostFloor", resourceCulture);
            }
        }
        
        internal static string messageSelectFrameHostToFixCopy {
            get {
                return ResourceManager.GetString("messageSelectFrameHostToFixCopy", resourceCulture);
            }
        }
        
        internal static string messageSelectFrameToSetMaxSpacingTo {
            get {
                return ResourceManager.GetString("messageSelectFrameToSetMaxSpacingTo", resourceCulture);
            }
        }
        
        internal static string messageSelectGirderType {
            get {
                return ResourceManager.GetString("messageSelectGirderType", resourceCulture);
            }
        }
        
        internal static string messageSelectGroup {
            get {
                return ResourceManager.GetString("messageSelectGroup", resourceCulture);
            }
        }
        
        internal static string messageSelectHipValleyToDelete {
            get {
                return ResourceManager.GetString("messageSelectHipValleyToDelete", resourceCulture);
            }
        }
        
        internal static string messageSelectHorizontalElement {
            get {
                return ResourceManager.GetString("messageSelectHorizontalElement", resourceCulture);
            }
        }
        
        internal static string messageSelectInsertedGirder {
            get {
                return ResourceManager.GetString("messageSelectInsertedGirder", resourceCulture);
            }
        }
        
        internal static string messageSelectInsertedSleeper {
            get {
                return ResourceManager.GetString("messageSelectInsertedSleeper", resourceCulture);
            }
        }
        
        internal static string messageSelectMultiOpening {
            get {
                return ResourceManager.GetString("messageSelectMultiOpening", resourceCulture);
            }
        }
        
        internal static string messageSelectMultipleNoggingForSplit {
            get {
                return ResourceManager.GetString("messageSelectMultipleNoggingForSplit", resourceCulture);
            }
        }
        
        internal static string messageSelectMultipleNoggingForSplitFloor {
            get {
                return ResourceManager.GetString("messageSelectMultipleNoggingForSplitFloor", resourceCulture);
            }
        }
        
        internal static string messageSelectNoggingForAllign {
            get {
                return ResourceManager.GetString("messageSelectNoggingForAllign", resourceCulture);
            }
        }
        
        internal static string messageSelectNoggingForAllignTo {
            get {
                return ResourceManager.GetString("messageSelectNoggingForAllignTo", resourceCulture);
            }
        }
        
        internal static string messageSelectNoggingForSplit {
            get {
                return ResourceManager.GetString("messageSelectNoggingForSplit", resourceCulture);
            }
        }
        
        internal static string messageSelectNoggingForSplitFloor {
            get {
                return ResourceManager.GetString("messageSelectNoggingForSplitFloor", resourceCulture);
            }
        }
        
        internal static string messageSelectOpening {
            get {
                return ResourceManager.GetString("messageSelectOpening", resourceCulture);
            }
        }
        
        internal static string messageSelectPart {
            get {
                return ResourceManager.GetString("messageSelectPart", resourceCulture);
            }
        }
        
        internal static string messageSelectPartFrameForAssembly {
            get {
                return ResourceManager.GetString("messageSelectPartFrameForAssembly", resourceCulture);
            }
        }
        
        internal static string messageSelectPlate {
            get {
                return ResourceManager.GetString("messageSelectPlate", resourceCulture);
            }
        }
        
        internal static string messageSelectPlateFloor {
            get {
                return ResourceManager.GetString("messageSelectPlateFloor", resourceCulture);
            }
        }
        
        internal static string messageSelectRidgeToDelete {
            get {
                return ResourceManager.GetString("messageSelectRidgeToDelete", resourceCulture);
            }
        }
        
        internal static string messageSelectSecondElement {
            get {
                return ResourceManager.GetString("messageSelectSecondElement", resourceCulture);
            }
        }
        
        internal static string messageSelectSingleElement {
            get {
                return ResourceManager.GetString("messageSelectSingleElement", resourceCulture);
            }
        }
        
        internal static string messageSelectSingleFrame {
            get {
                return ResourceManager.GetString("messageSelectSingleFrame", resourceCulture);
            }
        }
        
        internal static string messageSelectSingleOpening {
            get {
                return ResourceManager.GetString("messageSelectSingleOpening", resourceCulture);
            }
        }
        
        internal static string messageSelectSingleStud {
            get {
                return ResourceManager.GetString("messageSelectSingleStud", resourceCulture);
            }
        }
        
        internal static string messageSelectSingleStudFloor {
            get {
                return ResourceManager.GetString("messageSelectSingleStudFloor", resourceCulture);
            }
        }
        
        internal static string messageSelectStud {
            get {
                return ResourceManager.GetString("messageSelectStud", resourceCulture);
            }
        }
        
        internal static string messageSelectStudAllign {
            get {
                return ResourceManager.GetString("messageSelectStudAllign", resourceCulture);
            }
        }
        
        internal static string messageSelectStudAllignFloor {
            get {
                return ResourceManager.GetString("messageSelectStudAllignFloor", resourceCulture);
            }
        }
        
        internal static string messageSelectStudFloor {
            get {
                return ResourceManager.GetString("messageSelectStudFloor", resourceCulture);
            }
        }
        
        internal static string messageSelectStudForRidge {
            get {
                return ResourceManager.GetString("messageSelectStudForRidge", resourceCulture);
            }
        }
        
        internal static string messageSelectStudInAdditional {
            get {
                return ResourceManager.GetString("messageSelectStudInAdditional", resourceCulture);
            }
        }
        
        internal static string messageSelectStudInJoin {
            get {
                return ResourceManager.GetString("messageSelectStudInJoin", resourceCulture);
            }
        }
        
        internal static string messageSelectStudInJoinFloor {
            get {
                return ResourceManager.GetString("messageSelectStudInJoinFloor", resourceCulture);
            }
        }
        
        internal static string messageSelectStudOrPlate {
            get {
                return ResourceManager.GetString("messageSelectStudOrPlate", resourceCulture);
            }
        }
        
        internal static string messageSelectStudOrPlateFloor {
            get {
                return ResourceManager.GetString("messageSelectStudOrPlateFloor", resourceCulture);
            }
        }
        
        internal static string messageSelectStudsFromSameFrame {
            get {
                return ResourceManager.GetString("messageSelectStudsFromSameFrame", resourceCulture);
            }
        }
        
        internal static string messageSelectTopBottomPlateForSplit {
            get {
                return ResourceManager.GetString("messageSelectTopBottomPlateForSplit", resourceCulture);
            }
        }
        
        internal static string messageSelectTopBottomPlateForSplitFloor {
            get {
                return ResourceManager.GetString("messageSelectTopBottomPlateForSplitFloor", resourceCulture);
            }
        }
        
        internal static string messageSelectTwoBeamsForGirder {
            get {
                return ResourceManager.GetString("messageSelectTwoBeamsForGirder", resourceCulture);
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
        
        internal static string messageSelectWallorBeamForHorizontalDistance {
            get {
                return ResourceManager.GetString("messageSelectWallorBeamForHorizontalDistance", resourceCulture);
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
        
        internal static string messageWallPlusCantFindTypeWithParametersCreate {
            get {
                return ResourceManager.GetString("messageWallPlusCantFindTypeWithParametersCreate", resourceCulture);
            }
        }
        
        internal static string messageWallPlusCantFindTypeWithParametersSecond {
            get {
                return ResourceManager.GetString("messageWallPlusCantFindTypeWithParametersSecond", resourceCulture);
            }
        }
        
        internal static string messageWrongFramingHost {
            get {
                return ResourceManager.GetString("messageWrongFramingHost", resourceCulture);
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
        
        internal static string OAKLoadFamiliesNotes {
            get {
                return ResourceManager.GetString("OAKLoadFamiliesNotes", resourceCulture);
            }
        }
        
        internal static string partialAssemblyUpdateByConfigLabel {
            get {
                return ResourceManager.GetString("partialAssemblyUpdateByConfigLabel", resourceCulture);
            }
        }
        
        internal static string partialAssemblyUpdateBySheetTemplateLabel {
            get {
                return ResourceManager.GetString("partialAssemblyUpdateBySheetTemplateLabel", resourceCulture);
            }
        }
        
        internal static string partialAssemblyUpdateCropRegionsLabel {
            get {
                return ResourceManager.GetString("partialAssemblyUpdateCropRegionsLabel", resourceCulture);
            }
        }
        
        internal static string partialAssemblyUpdateDetailLinesPositionsLabel {
            get {
                return ResourceManager.GetString("partialAssemblyUpdateDetailLinesPositionsLabel", resourceCulture);
            }
        }
        
        internal static string partialAssemblyUpdateDimensionsLabel {
            get {
                return ResourceManager.GetString("partialAssemblyUpdateDimensionsLabel", resourceCulture);
            }
        }
        
        internal static string partialAssemblyUpdateGenericAnnotationsPositionsLabel {
            get {
                return ResourceManager.GetString("partialAssemblyUpdateGenericAnnotationsPositionsLabel", resourceCulture);
            }
        }
    }
}
#pragma warning restore 1591
