namespace LanmeNo.Revit.FramingExtensions4D.Resources.LanmeNo.Revit.FramingExtensions4D {
    internal partial class Ac_Revit_FramingExtensions4D_MuiResource_ru {
        
        internal static string labelSheathingBottomOffset {
            get {
                return ResourceManager.GetString("labelSheathingBottomOffset", resourceCulture);
            }
        }
        
        internal static string labelSheathingBottomSlopedOffset {
            get {
                return ResourceManager.GetString("labelSheathingBottomSlopedOffset", resourceCulture);
            }
        }
        
        internal static string labelSheathingTopOffset {
            get {
                return ResourceManager.GetString("labelSheathingTopOffset", resourceCulture);
            }
        }
        
        internal static string labelSheathingTopSlopedOffset {
            get {
                return ResourceManager.GetString("labelSheathingTopSlopedOffset", resourceCulture);
            }
        }
        
        internal static string labelShortenAtStud {
            get {
                return ResourceManager.GetString("labelShortenAtStud", resourceCulture);
            }
        }
        
        internal static string labelSideOffset {
            get {
                return ResourceManager.GetString("labelSideOffset", resourceCulture);
            }
        }
        
        internal static string labelSmartDetailConfiguration {
            get {
                return ResourceManager.GetString("labelSmartDetailConfiguration", resourceCulture);
            }
        }
        
        internal static string labelSortMarkConfigLinkNotFound {
            get {
                return ResourceManager.GetString("labelSortMarkConfigLinkNotFound", resourceCulture);
            }
        }
        
        internal static string labelSortMarkConfigsPath {
            get {
                return ResourceManager.GetString("labelSortMarkConfigsPath", resourceCulture);
            }
        }
        
        internal static string labelSortMarkStructuralConnectionsOptions {
            get {
                return ResourceManager.GetString("labelSortMarkStructuralConnectionsOptions", resourceCulture);
            }
        }
        
        internal static string labelSortMarkStructuralFramingsOptions {
            get {
                return ResourceManager.GetString("labelSortMarkStructuralFramingsOptions", resourceCulture);
            }
        }
        
        internal static string labelSortStrConnectionsByMark {
            get {
                return ResourceManager.GetString("labelSortStrConnectionsByMark", resourceCulture);
            }
        }
        
        internal static string labelSortStrFramingByAssemblyName {
            get {
                return ResourceManager.GetString("labelSortStrFramingByAssemblyName", resourceCulture);
            }
        }
        
        internal static string labelSortStrFramingById {
            get {
                return ResourceManager.GetString("labelSortStrFramingById", resourceCulture);
            }
        }
        
        internal static string labelSortStrFramingByWallMark {
            get {
                return ResourceManager.GetString("labelSortStrFramingByWallMark", resourceCulture);
            }
        }
        
        internal static string labelSortStructuralFramingFromStartToEnd {
            get {
                return ResourceManager.GetString("labelSortStructuralFramingFromStartToEnd", resourceCulture);
            }
        }
        
        internal static string labelSpecialStartEndSplitLines {
            get {
                return ResourceManager.GetString("labelSpecialStartEndSplitLines", resourceCulture);
            }
        }
        
        internal static string labelSpecialStartEndSplitLinesEnd {
            get {
                return ResourceManager.GetString("labelSpecialStartEndSplitLinesEnd", resourceCulture);
            }
        }
        
        internal static string labelSplitAtStud {
            get {
                return ResourceManager.GetString("labelSplitAtStud", resourceCulture);
            }
        }
        
        internal static string labelSplitCropRegion {
            get {
                return ResourceManager.GetString("labelSplitCropRegion", resourceCulture);
            }
        }
        
        internal static string labelSplitOnOpeningSide {
            get {
                return ResourceManager.GetString("labelSplitOnOpeningSide", resourceCulture);
            }
        }
        
        internal static string labelStartOffset {
            get {
                return ResourceManager.GetString("labelStartOffset", resourceCulture);
            }
        }
        
        internal static string labelStartRotate {
            get {
                return ResourceManager.GetString("labelStartRotate", resourceCulture);
            }
        }
        
        internal static string labelSupportedCuttingElementDuct {
            get {
                return ResourceManager.GetString("labelSupportedCuttingElementDuct", resourceCulture);
            }
        }
        
        internal static string labelSupportedCuttingElements {
            get {
                return ResourceManager.GetString("labelSupportedCuttingElements", resourceCulture);
            }
        }
        
        internal static string labelSupprotedHosts {
            get {
                return ResourceManager.GetString("labelSupprotedHosts", resourceCulture);
            }
        }
        
        internal static string labelSupprotedHostsFree {
            get {
                return ResourceManager.GetString("labelSupprotedHostsFree", resourceCulture);
            }
        }
        
        internal static string labelTopByProject {
            get {
                return ResourceManager.GetString("labelTopByProject", resourceCulture);
            }
        }
        
        internal static string labelTopChord {
            get {
                return ResourceManager.GetString("labelTopChord", resourceCulture);
            }
        }
        
        internal static string labelUseOnlyIntersectionFamily {
            get {
                return ResourceManager.GetString("labelUseOnlyIntersectionFamily", resourceCulture);
            }
        }
        
        internal static string labelVerticalDivisionProfileMirror {
            get {
                return ResourceManager.GetString("labelVerticalDivisionProfileMirror", resourceCulture);
            }
        }
        
        internal static string labelVerticalGap {
            get {
                return ResourceManager.GetString("labelVerticalGap", resourceCulture);
            }
        }
        
        internal static string labelVerticalSplitByElementSplitParameter {
            get {
                return ResourceManager.GetString("labelVerticalSplitByElementSplitParameter", resourceCulture);
            }
        }
        
        internal static string labelVerticalSplitOnOpeningSide {
            get {
                return ResourceManager.GetString("labelVerticalSplitOnOpeningSide", resourceCulture);
            }
        }
        
        internal static string labelVerticalWeb {
            get {
                return ResourceManager.GetString("labelVerticalWeb", resourceCulture);
            }
        }
        
        internal static string labelWidth {
            get {
                return ResourceManager.GetString("labelWidth", resourceCulture);
            }
        }
        
        internal static string labelWidthbBf {
            get {
                return ResourceManager.GetString("labelWidthbBf", resourceCulture);
            }
        }
        
        internal static string labelWritePossitionForCncMark {
            get {
                return ResourceManager.GetString("labelWritePossitionForCncMark", resourceCulture);
            }
        }
        
        internal static string messagCuttingMultipleElements {
            get {
                return ResourceManager.GetString("messagCuttingMultipleElements", resourceCulture);
            }
        }
        
        internal static string messageAdditionalelementIntersectOpening {
            get {
                return ResourceManager.GetString("messageAdditionalelementIntersectOpening", resourceCulture);
            }
        }
        
        internal static string messageAllHtmlElementsMissing {
            get {
                return ResourceManager.GetString("messageAllHtmlElementsMissing", resourceCulture);
            }
        }
        
        internal static string messageAllValidElementsWillBeProccessed {
            get {
                return ResourceManager.GetString("messageAllValidElementsWillBeProccessed", resourceCulture);
            }
        }
        
        internal static string messageApplyingScheduleTemplate {
            get {
                return ResourceManager.GetString("messageApplyingScheduleTemplate", resourceCulture);
            }
        }
        
        internal static string messageApplyingSheathingFrameHostParts {
            get {
                return ResourceManager.GetString("messageApplyingSheathingFrameHostParts", resourceCulture);
            }
        }
        
        internal static string messageBracingAngleLessThanMin {
            get {
                return ResourceManager.GetString("messageBracingAngleLessThanMin", resourceCulture);
            }
        }
        
        internal static string messageBracingAngleMoreThanMax {
            get {
                return ResourceManager.GetString("messageBracingAngleMoreThanMax", resourceCulture);
            }
        }
        
        internal static string messageBracingIntersectOpening {
            get {
                return ResourceManager.GetString("messageBracingIntersectOpening", resourceCulture);
            }
        }
        
        internal static string messageBracingIsNotAllowed {
            get {
                return ResourceManager.GetString("messageBracingIsNotAllowed", resourceCulture);
            }
        }
        
        internal static string messageCalculatingAssemblyDimensions {
            get {
                return ResourceManager.GetString("messageCalculatingAssemblyDimensions", resourceCulture);
            }
        }
        
        internal static string messageCalculatingMass {
            get {
                return ResourceManager.GetString("messageCalculatingMass", resourceCulture);
            }
        }
        
        internal static string messageChangingDetailsConfiguration {
            get {
                return ResourceManager.GetString("messageChangingDetailsConfiguration", resourceCulture);
            }
        }
        
        internal static string messageChangingOpeningConfiguration {
            get {
                return ResourceManager.GetString("messageChangingOpeningConfiguration", resourceCulture);
            }
        }
        
        internal static string messageChangingWallFrameConfiguration {
            get {
                return ResourceManager.GetString("messageChangingWallFrameConfiguration", resourceCulture);
            }
        }
        
        internal static string messageChangingWallFrameConfigurationFloor {
            get {
                return ResourceManager.GetString("messageChangingWallFrameConfigurationFloor", resourceCulture);
            }
        }
        
        internal static string messageCollectingData {
            get {
                return ResourceManager.GetString("messageCollectingData", resourceCulture);
            }
        }
        
        internal static string messageCollectingFrames {
            get {
                return ResourceManager.GetString("messageCollectingFrames", resourceCulture);
            }
        }
        
        internal static string messageCreatingAssembly {
            get {
                return ResourceManager.GetString("messageCreatingAssembly", resourceCulture);
            }
        }
        
        internal static string messageCreatingAssemblyFloor {
            get {
                return ResourceManager.GetString("messageCreatingAssemblyFloor", resourceCulture);
            }
        }
        
        internal static string messageCreatingAssemblyInstance {
            get {
                return ResourceManager.GetString("messageCreatingAssemblyInstance", resourceCulture);
            }
        }
        
        internal static string messageCreatingAssemblyRoof {
            get {
                return ResourceManager.GetString("messageCreatingAssemblyRoof", resourceCulture);
            }
        }
        
        internal static string messageCreatingAssemblyViews {
            get {
                return ResourceManager.GetString("messageCreatingAssemblyViews", resourceCulture);
            }
        }
        
        internal static string messageCreatingFrame {
            get {
                return ResourceManager.GetString("messageCreatingFrame", resourceCulture);
            }
        }
        
        internal static string messageCreatingMultipleAssembly {
            get {
                return ResourceManager.GetString("messageCreatingMultipleAssembly", resourceCulture);
            }
        }
        
        internal static string messageCreatingMultipleAssemblyFloor {
            get {
                return ResourceManager.GetString("messageCreatingMultipleAssemblyFloor", resourceCulture);
            }
        }
        
        internal static string messageCreatingMultipleAssemblyRoof {
            get {
                return ResourceManager.GetString("messageCreatingMultipleAssemblyRoof", resourceCulture);
            }
        }
        
        internal static string messageCreatingMultipleFrames {
            get {
                return ResourceManager.GetString("messageCreatingMultipleFrames", resourceCulture);
            }
        }
        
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
        
        internal static string messageCuttingElementOfCategoryNotFound {
            get {
                return ResourceManager.GetString("messageCuttingElementOfCategoryNotFound", resourceCulture);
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
        
        internal static string messageExcludedElemenetsFoundReport {
            get {
                return ResourceManager.GetString("messageExcludedElemenetsFoundReport", resourceCulture);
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
        
        internal static string messageFullInterferenceExpextedForCategory {
            get {
                return ResourceManager.GetString("messageFullInterferenceExpextedForCategory", resourceCulture);
            }
        }
        
        internal static string messageFullInterferenceExpextedForCategoryFree {
            get {
                return ResourceManager.GetString("messageFullInterferenceExpextedForCategoryFree", resourceCulture);
            }
        }
        
        internal static string messageFullInterferenceExpextedForInsulationAndCategory {
            get {
                return ResourceManager.GetString("messageFullInterferenceExpextedForInsulationAndCategory", resourceCulture);
            }
        }
        
        internal static string messageHidingAssemblyViews {
            get {
                return ResourceManager.GetString("messageHidingAssemblyViews", resourceCulture);
            }
        }
        
        internal static string messageIntersectionNotFoundForLocationLineForCategory {
            get {
                return ResourceManager.GetString("messageIntersectionNotFoundForLocationLineForCategory", resourceCulture);
            }
        }
        
        internal static string messageIntersectionNotFoundForLocationLineForInsulationAndCategory {
            get {
                return ResourceManager.GetString("messageIntersectionNotFoundForLocationLineForInsulationAndCategory", resourceCulture);
            }
        }
        
        internal static string messageInvalidIntersectionHorizontalHostNotVerticalForCategory {
            get {
                return ResourceManager.GetString("messageInvalidIntersectionHorizontalHostNotVerticalForCategory", resourceCulture);
            }
        }
        
        internal static string messageInvalidIntersectionHorizontalHostNotVerticalForInsulationAndCategory {
            get {
                return ResourceManager.GetString("messageInvalidIntersectionHorizontalHostNotVerticalForInsulationAndCategory", resourceCulture);
            }
        }
        
        internal static string messageInvalidIntersectionHostIsFaceWallForCategory {
            get {
                return ResourceManager.GetString("messageInvalidIntersectionHostIsFaceWallForCategory", resourceCulture);
            }
        }
        
        internal static string messageInvalidIntersectionHostIsFaceWallForInsulationAndCategory {
            get {
                return ResourceManager.GetString("messageInvalidIntersectionHostIsFaceWallForInsulationAndCategory", resourceCulture);
            }
        }
        
        internal static string messageInvalidIntersectionIntersectingCylindricalForCategory {
            get {
                return ResourceManager.GetString("messageInvalidIntersectionIntersectingCylindricalForCategory", resourceCulture);
            }
        }
        
        internal static string messageInvalidIntersectionIntersectingCylindricalForInsulationAndCategory {
            get {
                return ResourceManager.GetString("messageInvalidIntersectionIntersectingCylindricalForInsulationAndCategory", resourceCulture);
            }
        }
        
        internal static string messageInvalidIntersectionParallelToLocationLineForCategory {
            get {
                return ResourceManager.GetString("messageInvalidIntersectionParallelToLocationLineForCategory", resourceCulture);
            }
        }
        
        internal static string messageInvalidIntersectionParallelToLocationLineForInsulationAndCategory {
            get {
                return ResourceManager.GetString("messageInvalidIntersectionParallelToLocationLineForInsulationAndCategory", resourceCulture);
            }
        }
        
        internal static string messageInvalidIntersectionRuledFaceForCategory {
            get {
                return ResourceManager.GetString("messageInvalidIntersectionRuledFaceForCategory", resourceCulture);
            }
        }
        
        internal static string messageInvalidIntersectionRuledFaceForInsulationAndCategory {
            get {
                return ResourceManager.GetString("messageInvalidIntersectionRuledFaceForInsulationAndCategory", resourceCulture);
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
        
        internal static string messageNoNewDataToProceed {
            get {
                return ResourceManager.GetString("messageNoNewDataToProceed", resourceCulture);
            }
        }
        
        internal static string messageNoSelelectedFamilySymbol {
            get {
                return ResourceManager.GetString("messageNoSelelectedFamilySymbol", resourceCulture);
            }
        }
        
        internal static string messageNoTemplateDocumentDefined {
            get {
                return ResourceManager.GetString("messageNoTemplateDocumentDefined", resourceCulture);
            }
        }
        
        internal static string messageNotSupportedCuttingElementOfCategory {
            get {
                return ResourceManager.GetString("messageNotSupportedCuttingElementOfCategory", resourceCulture);
            }
        }
        
        internal static string messageNotSupportedHostElementOfCategory {
            get {
                return ResourceManager.GetString("messageNotSupportedHostElementOfCategory", resourceCulture);
            }
        }
        
        internal static string messageOpeningIsToSmallForCategory {
            get {
                return ResourceManager.GetString("messageOpeningIsToSmallForCategory", resourceCulture);
            }
        }
        
        internal static string messageOpeningIsToSmallForInsulationAndCategory {
            get {
                return ResourceManager.GetString("messageOpeningIsToSmallForInsulationAndCategory", resourceCulture);
            }
        }
        
        internal static string messageOpeningsConfigurationForCategory {
            get {
                return ResourceManager.GetString("messageOpeningsConfigurationForCategory", resourceCulture);
            }
        }
        
        internal static string messageOpeningsConfigurationForInsulationAndCategory {
            get {
                return ResourceManager.GetString("messageOpeningsConfigurationForInsulationAndCategory", resourceCulture);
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
        
        internal static string messagePleaseSaveCurrentProjectFileAndCallFunctionAgain {
            get {
                return ResourceManager.GetString("messagePleaseSaveCurrentProjectFileAndCallFunctionAgain", resourceCulture);
            }
        }
        
        internal static string messagePleaseSelectOtherInterfernceCheckFile {
            get {
                return ResourceManager.GetString("messagePleaseSelectOtherInterfernceCheckFile", resourceCulture);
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
        
        internal static string messageSelectPartFrameForAssembly {
            get {
                return ResourceManager.GetString("messageSelectPartFrameForAssembly", resourceCulture);
            }
        }
        
        internal static string messageSelectRidgeToDelete {
            get {
                return ResourceManager.GetString("messageSelectRidgeToDelete", resourceCulture);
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
    }
}
