namespace LanmeNo.Revit.FramingExtensions4D.Resources.LanmeNo.Revit.FramingExtensions4D {
    internal partial class Ac_Revit_FramingExtensions4D_MuiResource {
        internal static string globalCutTopBottomPlatesInverse {
            get {
                return ResourceManager.GetString("globalCutTopBottomPlatesInverse", resourceCulture);
            }
        }
        internal static string globalExternalSide {
            get {
                return ResourceManager.GetString("globalExternalSide", resourceCulture);
            }
        }
        internal static string globalGenericModels {
            get {
                return ResourceManager.GetString("globalGenericModels", resourceCulture);
            }
        }
        internal static string globalJoinsAreToOwnLocationPoint {
            get {
                return ResourceManager.GetString("globalJoinsAreToOwnLocationPoint", resourceCulture);
            }
        }
        internal static string globalLabelNewConfiguration {
            get {
                return ResourceManager.GetString("globalLabelNewConfiguration", resourceCulture);
            }
        }
        internal static string globalLabelSelectHeaderConfigurationByCombinedJoinedOpeningWidth {
            get {
                return ResourceManager.GetString("globalLabelSelectHeaderConfigurationByCombinedJoinedOpeningWidth", resourceCulture);
            }
        }
        internal static string globalLabelSelectKingTrimmerConfigurationByCombinedJoinedOpeningWidth {
            get {
                return ResourceManager.GetString("globalLabelSelectKingTrimmerConfigurationByCombinedJoinedOpeningWidth", resourceCulture);
            }
        }
        internal static string globalLabelSelectTopSupportConfigurationByCombinedJoinedOpeningWidth {
            get {
                return ResourceManager.GetString("globalLabelSelectTopSupportConfigurationByCombinedJoinedOpeningWidth", resourceCulture);
            }
        }
        internal static string globalLinkedModels {
            get {
                return ResourceManager.GetString("globalLinkedModels", resourceCulture);
            }
        }
        internal static string globalListItemNone {
            get {
                return ResourceManager.GetString("globalListItemNone", resourceCulture);
            }
        }
        internal static string globalListItemNoTitleblock {
            get {
                return ResourceManager.GetString("globalListItemNoTitleblock", resourceCulture);
            }
        }
        internal static string globalMeasureElementsFromLinkedModels {
            get {
                return ResourceManager.GetString("globalMeasureElementsFromLinkedModels", resourceCulture);
            }
        }
        internal static string globalMessageAddingDetails {
            get {
                return ResourceManager.GetString("globalMessageAddingDetails", resourceCulture);
            }
        }
        internal static string globalMessageAddingDetailsMulti {
            get {
                return ResourceManager.GetString("globalMessageAddingDetailsMulti", resourceCulture);
            }
        }
        internal static string globalMessageAssemblyNameAlreadyExists {
            get {
                return ResourceManager.GetString("globalMessageAssemblyNameAlreadyExists", resourceCulture);
            }
        }
        internal static string globalMessageAssemblyNameAlreadyExistsFloor {
            get {
                return ResourceManager.GetString("globalMessageAssemblyNameAlreadyExistsFloor", resourceCulture);
            }
        }
        internal static string globalMessageAssemblyNameAlreadyExistsRoof {
            get {
                return ResourceManager.GetString("globalMessageAssemblyNameAlreadyExistsRoof", resourceCulture);
            }
        }
        internal static string globalMessageAssemblyNameContainsInvalidCharacters {
            get {
                return ResourceManager.GetString("globalMessageAssemblyNameContainsInvalidCharacters", resourceCulture);
            }
        }
        internal static string globalMessageCantDissalignCripples {
            get {
                return ResourceManager.GetString("globalMessageCantDissalignCripples", resourceCulture);
            }
        }
        internal static string globalMessageConfigurationNameFromPatrameterIsInvalid {
            get {
                return ResourceManager.GetString("globalMessageConfigurationNameFromPatrameterIsInvalid", resourceCulture);
            }
        }
        internal static string globalMessageConfigurationNoLongerExists {
            get {
                return ResourceManager.GetString("globalMessageConfigurationNoLongerExists", resourceCulture);
            }
        }
        internal static string globalMessageConfigurationNoLongerExistsFloor {
            get {
                return ResourceManager.GetString("globalMessageConfigurationNoLongerExistsFloor", resourceCulture);
            }
        }
        internal static string globalMessageConfigurationNoLongerExistsRoof {
            get {
                return ResourceManager.GetString("globalMessageConfigurationNoLongerExistsRoof", resourceCulture);
            }
        }
        internal static string globalMessageContinueToSplitTopBottomPlatesForAllFrames {
            get {
                return ResourceManager.GetString("globalMessageContinueToSplitTopBottomPlatesForAllFrames", resourceCulture);
            }
        }
        internal static string globalMessageCopyingTo {
            get {
                return ResourceManager.GetString("globalMessageCopyingTo", resourceCulture);
            }
        }
        internal static string globalMessageCopyingToGoup {
            get {
                return ResourceManager.GetString("globalMessageCopyingToGoup", resourceCulture);
            }
        }
        internal static string globalMessageCreatingOneOfManyDimensions {
            get {
                return ResourceManager.GetString("globalMessageCreatingOneOfManyDimensions", resourceCulture);
            }
        }
        internal static string globalMessageCreatingOneOfManyTags {
            get {
                return ResourceManager.GetString("globalMessageCreatingOneOfManyTags", resourceCulture);
            }
        }
        internal static string globalMessageCurrentDocumentIsTemplate {
            get {
                return ResourceManager.GetString("globalMessageCurrentDocumentIsTemplate", resourceCulture);
            }
        }
        internal static string globalMessageDeletingFrames {
            get {
                return ResourceManager.GetString("globalMessageDeletingFrames", resourceCulture);
            }
        }
        internal static string globalMessageDeletingFromGoup {
            get {
                return ResourceManager.GetString("globalMessageDeletingFromGoup", resourceCulture);
            }
        }
        internal static string globalMessageElementsFromDifferentFramesSelected {
            get {
                return ResourceManager.GetString("globalMessageElementsFromDifferentFramesSelected", resourceCulture);
            }
        }
        internal static string globalMessageElIntersectsBoxResolveType {
            get {
                return ResourceManager.GetString("globalMessageElIntersectsBoxResolveType", resourceCulture);
            }
        }
        internal static string globalMessageElIntersectsBoxResolveTypeFloor {
            get {
                return ResourceManager.GetString("globalMessageElIntersectsBoxResolveTypeFloor", resourceCulture);
            }
        }
        internal static string globalMessageFramesAreNotParallel {
            get {
                return ResourceManager.GetString("globalMessageFramesAreNotParallel", resourceCulture);
            }
        }
        internal static string globalMessageFramingAssemblyNameIsOccupied {
            get {
                return ResourceManager.GetString("globalMessageFramingAssemblyNameIsOccupied", resourceCulture);
            }
        }
        internal static string globalMessageFramingGroupIsMirrored {
            get {
                return ResourceManager.GetString("globalMessageFramingGroupIsMirrored", resourceCulture);
            }
        }
        internal static string globalMessageGroupInstanceAffectIdentity {
            get {
                return ResourceManager.GetString("globalMessageGroupInstanceAffectIdentity", resourceCulture);
            }
        }
        internal static string globalMessageGroupInstanceAffectIdentityFloor {
            get {
                return ResourceManager.GetString("globalMessageGroupInstanceAffectIdentityFloor", resourceCulture);
            }
        }
        internal static string globalMessageGroupInstanceAffectIdentityRoof {
            get {
                return ResourceManager.GetString("globalMessageGroupInstanceAffectIdentityRoof", resourceCulture);
            }
        }
        internal static string globalMessageGroupInstanceAffectIdentityTooltip {
            get {
                return ResourceManager.GetString("globalMessageGroupInstanceAffectIdentityTooltip", resourceCulture);
            }
        }
        internal static string globalMessageGroupInstanceAffectIdentityTooltipFloor {
            get {
                return ResourceManager.GetString("globalMessageGroupInstanceAffectIdentityTooltipFloor", resourceCulture);
            }
        }
        internal static string globalMessageGroupInstanceAffectIdentityTooltipRoof {
            get {
                return ResourceManager.GetString("globalMessageGroupInstanceAffectIdentityTooltipRoof", resourceCulture);
            }
        }
        internal static string globalMessageHosIsNotInGroup {
            get {
                return ResourceManager.GetString("globalMessageHosIsNotInGroup", resourceCulture);
            }
        }
        internal static string globalMessageHostAlreadyContainsFrameInLayer {
            get {
                return ResourceManager.GetString("globalMessageHostAlreadyContainsFrameInLayer", resourceCulture);
            }
        }
        internal static string globalMessageIdenticalFramesDoesNotWorkWithSecondaryAssembly {
            get {
                return ResourceManager.GetString("globalMessageIdenticalFramesDoesNotWorkWithSecondaryAssembly", resourceCulture);
            }
        }
        internal static string globalMessageLayerFramingIsDisabled {
            get {
                return ResourceManager.GetString("globalMessageLayerFramingIsDisabled", resourceCulture);
            }
        }
        internal static string globalMessageLayerFramingIsDisabledFloor {
            get {
                return ResourceManager.GetString("globalMessageLayerFramingIsDisabledFloor", resourceCulture);
            }
        }
        internal static string globalMessageLayerFramingIsDisabledRoof {
            get {
                return ResourceManager.GetString("globalMessageLayerFramingIsDisabledRoof", resourceCulture);
            }
        }
        internal static string globalMessageLayerHasNoConfigurationAssigned {
            get {
                return ResourceManager.GetString("globalMessageLayerHasNoConfigurationAssigned", resourceCulture);
            }
        }
        internal static string globalMessageLayerHasNoConfigurationAssignedFloor {
            get {
                return ResourceManager.GetString("globalMessageLayerHasNoConfigurationAssignedFloor", resourceCulture);
            }
        }
        internal static string globalMessageLayerHasNoConfigurationAssignedRoof {
            get {
                return ResourceManager.GetString("globalMessageLayerHasNoConfigurationAssignedRoof", resourceCulture);
            }
        }
        internal static string globalMessageLayerHasNoMaterialAssigned {
            get {
                return ResourceManager.GetString("globalMessageLayerHasNoMaterialAssigned", resourceCulture);
            }
        }
        internal static string globalMessageLayerHasNoMaterialAssignedFloor {
            get {
                return ResourceManager.GetString("globalMessageLayerHasNoMaterialAssignedFloor", resourceCulture);
            }
        }
        internal static string globalMessageLayerHasNoMaterialAssignedRoof {
            get {
                return ResourceManager.GetString("globalMessageLayerHasNoMaterialAssignedRoof", resourceCulture);
            }
        }
        internal static string globalMessagElementMark {
            get {
                return ResourceManager.GetString("globalMessagElementMark", resourceCulture);
            }
        }
        internal static string globalMessageModelGroupsAffectsHostIdentity {
            get {
                return ResourceManager.GetString("globalMessageModelGroupsAffectsHostIdentity", resourceCulture);
            }
        }
        internal static string globalMessageModelGroupsAffectsHostIdentityFloor {
            get {
                return ResourceManager.GetString("globalMessageModelGroupsAffectsHostIdentityFloor", resourceCulture);
            }
        }
        internal static string globalMessageModelGroupsAffectsHostIdentityRoof {
            get {
                return ResourceManager.GetString("globalMessageModelGroupsAffectsHostIdentityRoof", resourceCulture);
            }
        }
        internal static string globalMessageModelGroupsAffectsHostIdentityTooltip {
            get {
                return ResourceManager.GetString("globalMessageModelGroupsAffectsHostIdentityTooltip", resourceCulture);
            }
        }
        internal static string globalMessageModelGroupsAffectsHostIdentityTooltipFloor {
            get {
                return ResourceManager.GetString("globalMessageModelGroupsAffectsHostIdentityTooltipFloor", resourceCulture);
            }
        }
        internal static string globalMessageModelGroupsAffectsHostIdentityTooltipRoof {
            get {
                return ResourceManager.GetString("globalMessageModelGroupsAffectsHostIdentityTooltipRoof", resourceCulture);
            }
        }
        internal static string globalMessageMultiSelectElementsForGroup {
            get {
                return ResourceManager.GetString("globalMessageMultiSelectElementsForGroup", resourceCulture);
            }
        }
        internal static string globalMessageNoAndShowOriginalAssembly {
            get {
                return ResourceManager.GetString("globalMessageNoAndShowOriginalAssembly", resourceCulture);
            }
        }
        internal static string globalMessageNoLayerTypeInWallType {
            get {
                return ResourceManager.GetString("globalMessageNoLayerTypeInWallType", resourceCulture);
            }
        }
        internal static string globalMessageNoLayerTypeInWallTypeFloor {
            get {
                return ResourceManager.GetString("globalMessageNoLayerTypeInWallTypeFloor", resourceCulture);
            }
        }
        internal static string globalMessageNoLayerTypeInWallTypeRoof {
            get {
                return ResourceManager.GetString("globalMessageNoLayerTypeInWallTypeRoof", resourceCulture);
            }
        }
        internal static string globalMessageNoSimilarHostsFound {
            get {
                return ResourceManager.GetString("globalMessageNoSimilarHostsFound", resourceCulture);
            }
        }
        internal static string globalMessageNoSimilarHostsFoundFloor {
            get {
                return ResourceManager.GetString("globalMessageNoSimilarHostsFoundFloor", resourceCulture);
            }
        }
        internal static string globalMessageNoSimilarHostsFoundRoof {
            get {
                return ResourceManager.GetString("globalMessageNoSimilarHostsFoundRoof", resourceCulture);
            }
        }
        internal static string globalMessageNoTypeInConfig {
            get {
                return ResourceManager.GetString("globalMessageNoTypeInConfig", resourceCulture);
            }
        }
        internal static string globalMessageNoTypeInConfigFloor {
            get {
                return ResourceManager.GetString("globalMessageNoTypeInConfigFloor", resourceCulture);
            }
        }
        internal static string globalMessageOnlyOneSplitingHorizontalAllowed {
            get {
                return ResourceManager.GetString("globalMessageOnlyOneSplitingHorizontalAllowed", resourceCulture);
            }
        }
        internal static string globalMessageOpeningsSuccessfullyJoined {
            get {
                return ResourceManager.GetString("globalMessageOpeningsSuccessfullyJoined", resourceCulture);
            }
        }
        internal static string globalMessageOpeningsSuccsessfullyDisjoined {
            get {
                return ResourceManager.GetString("globalMessageOpeningsSuccsessfullyDisjoined", resourceCulture);
            }
        }
        internal static string globalMessagePartFramingIsDisabled {
            get {
                return ResourceManager.GetString("globalMessagePartFramingIsDisabled", resourceCulture);
            }
        }
        internal static string globalMessagePartFramingIsDisabledFloor {
            get {
                return ResourceManager.GetString("globalMessagePartFramingIsDisabledFloor", resourceCulture);
            }
        }
        internal static string globalMessagePartFramingIsDisabledRoof {
            get {
                return ResourceManager.GetString("globalMessagePartFramingIsDisabledRoof", resourceCulture);
            }
        }
        internal static string globalMessagePartMark {
            get {
                return ResourceManager.GetString("globalMessagePartMark", resourceCulture);
            }
        }
        internal static string globalMessageSecondaryAssemblyChangedBase {
            get {
                return ResourceManager.GetString("globalMessageSecondaryAssemblyChangedBase", resourceCulture);
            }
        }
        internal static string globalMessageSecondaryAssemblyChangedDetail {
            get {
                return ResourceManager.GetString("globalMessageSecondaryAssemblyChangedDetail", resourceCulture);
            }
        }
        internal static string globalMessageSecondaryAssemblyChangedVoid {
            get {
                return ResourceManager.GetString("globalMessageSecondaryAssemblyChangedVoid", resourceCulture);
            }
        }
        internal static string globalMessageSelectAssembliesToDissaemble {
            get {
                return ResourceManager.GetString("globalMessageSelectAssembliesToDissaemble", resourceCulture);
            }
        }
        internal static string globalMessageSelectCopiedElement {
            get {
                return ResourceManager.GetString("globalMessageSelectCopiedElement", resourceCulture);
            }
        }
        internal static string globalMessageSelectDifferentOpenings {
            get {
                return ResourceManager.GetString("globalMessageSelectDifferentOpenings", resourceCulture);
            }
        }
        internal static string globalMessageSelectedElementsAreNotParallel {
            get {
                return ResourceManager.GetString("globalMessageSelectedElementsAreNotParallel", resourceCulture);
            }
        }
        internal static string globalMessageSelectedFrameHostHasNoMainFrame {
            get {
                return ResourceManager.GetString("globalMessageSelectedFrameHostHasNoMainFrame", resourceCulture);
            }
        }
        internal static string globalMessageSelectedFrameHostHasNoMainFrameFloor {
            get {
                return ResourceManager.GetString("globalMessageSelectedFrameHostHasNoMainFrameFloor", resourceCulture);
            }
        }
        internal static string globalMessageSelectedFrameIsMainAllign {
            get {
                return ResourceManager.GetString("globalMessageSelectedFrameIsMainAllign", resourceCulture);
            }
        }
        internal static string globalMessageSelectExternalElement {
            get {
                return ResourceManager.GetString("globalMessageSelectExternalElement", resourceCulture);
            }
        }
        internal static string globalMessageSelectExternalSplitingElements {
            get {
                return ResourceManager.GetString("globalMessageSelectExternalSplitingElements", resourceCulture);
            }
        }
        internal static string globalMessageSelectFace {
            get {
                return ResourceManager.GetString("globalMessageSelectFace", resourceCulture);
            }
        }
        internal static string globalMessageSelectFaceForTrimBoundary {
            get {
                return ResourceManager.GetString("globalMessageSelectFaceForTrimBoundary", resourceCulture);
            }
        }
        internal static string globalMessageSelectFaceToAllignTo {
            get {
                return ResourceManager.GetString("globalMessageSelectFaceToAllignTo", resourceCulture);
            }
        }
        internal static string globalMessageSelectFrameAssembly {
            get {
                return ResourceManager.GetString("globalMessageSelectFrameAssembly", resourceCulture);
            }
        }
        internal static string globalMessageSelectFrameHost {
            get {
                return ResourceManager.GetString("globalMessageSelectFrameHost", resourceCulture);
            }
        }
        internal static string globalMessageSelectFrameHostFloor {
            get {
                return ResourceManager.GetString("globalMessageSelectFrameHostFloor", resourceCulture);
            }
        }
        internal static string globalMessageSelectFrameHostRoof {
            get {
                return ResourceManager.GetString("globalMessageSelectFrameHostRoof", resourceCulture);
            }
        }
        internal static string globalMessageSelectFrameHostToDisJoinOpenings {
            get {
                return ResourceManager.GetString("globalMessageSelectFrameHostToDisJoinOpenings", resourceCulture);
            }
        }
        internal static string globalMessageSelectFramesToAddToAssembly {
            get {
                return ResourceManager.GetString("globalMessageSelectFramesToAddToAssembly", resourceCulture);
            }
        }
        internal static string globalMessageSelectFrameToAddAdditionalStudTo {
            get {
                return ResourceManager.GetString("globalMessageSelectFrameToAddAdditionalStudTo", resourceCulture);
            }
        }
        internal static string globalMessageSelectOpeningsFromSameFrame {
            get {
                return ResourceManager.GetString("globalMessageSelectOpeningsFromSameFrame", resourceCulture);
            }
        }
        internal static string globalMessageSelectPartToSplit {
            get {
                return ResourceManager.GetString("globalMessageSelectPartToSplit", resourceCulture);
            }
        }
        internal static string globalMessageSheathingOrPanelingDimensionsAreInvalid {
            get {
                return ResourceManager.GetString("globalMessageSheathingOrPanelingDimensionsAreInvalid", resourceCulture);
            }
        }
        internal static string globalMessageSheetContainsDuplicateViews {
            get {
                return ResourceManager.GetString("globalMessageSheetContainsDuplicateViews", resourceCulture);
            }
        }
        internal static string globalMessageSkipThisHostAndContinue {
            get {
                return ResourceManager.GetString("globalMessageSkipThisHostAndContinue", resourceCulture);
            }
        }
        internal static string globalMessageSkipThisHostAndContinueFloor {
            get {
                return ResourceManager.GetString("globalMessageSkipThisHostAndContinueFloor", resourceCulture);
            }
        }
        internal static string globalMessageStructureOfFrameHostChanged {
            get {
                return ResourceManager.GetString("globalMessageStructureOfFrameHostChanged", resourceCulture);
            }
        }
        internal static string globalMessageStructureOfFrameHostChangedFloor {
            get {
                return ResourceManager.GetString("globalMessageStructureOfFrameHostChangedFloor", resourceCulture);
            }
        }
        internal static string globalMessageStructureOfFrameHostChangedRoof {
            get {
                return ResourceManager.GetString("globalMessageStructureOfFrameHostChangedRoof", resourceCulture);
            }
        }
        internal static string globalMessageUniqueFrameCommandDisabled {
            get {
                return ResourceManager.GetString("globalMessageUniqueFrameCommandDisabled", resourceCulture);
            }
        }
        internal static string globalMessageUpdatingDetails {
            get {
                return ResourceManager.GetString("globalMessageUpdatingDetails", resourceCulture);
            }
        }
        internal static string globalMessageUpdatingDetailsMulti {
            get {
                return ResourceManager.GetString("globalMessageUpdatingDetailsMulti", resourceCulture);
            }
        }
        internal static string globalMessageValueGreatherThan {
            get {
                return ResourceManager.GetString("globalMessageValueGreatherThan", resourceCulture);
            }
        }
        internal static string globalMessageValueLesserThan {
            get {
                return ResourceManager.GetString("globalMessageValueLesserThan", resourceCulture);
            }
        }
        internal static string globalMessageVerticalNoggingIntersectsBoxResolveType {
            get {
                return ResourceManager.GetString("globalMessageVerticalNoggingIntersectsBoxResolveType", resourceCulture);
            }
        }
        internal static string globalMessageVerticalNoggingIntersectsBoxResolveTypeFloor {
            get {
                return ResourceManager.GetString("globalMessageVerticalNoggingIntersectsBoxResolveTypeFloor", resourceCulture);
            }
        }
        internal static string globalMessageWallMark {
            get {
                return ResourceManager.GetString("globalMessageWallMark", resourceCulture);
            }
        }
        internal static string globalMessageWallMarkFloor {
            get {
                return ResourceManager.GetString("globalMessageWallMarkFloor", resourceCulture);
            }
        }
        internal static string globalMessageWallMarkRoof {
            get {
                return ResourceManager.GetString("globalMessageWallMarkRoof", resourceCulture);
            }
        }
        internal static string globalMessageXViewsDeleted {
            get {
                return ResourceManager.GetString("globalMessageXViewsDeleted", resourceCulture);
            }
        }
        internal static string globalMessageXViewsPurged {
            get {
                return ResourceManager.GetString("globalMessageXViewsPurged", resourceCulture);
            }
        }
        internal static string globalNoggingPlacementLimits {
            get {
                return ResourceManager.GetString("globalNoggingPlacementLimits", resourceCulture);
            }
        }
        internal static string globalNumberingPartsWithFrameCommand {
            get {
                return ResourceManager.GetString("globalNumberingPartsWithFrameCommand", resourceCulture);
            }
        }
        internal static string globalNumberingPartsWithFrameCommandFloor {
            get {
                return ResourceManager.GetString("globalNumberingPartsWithFrameCommandFloor", resourceCulture);
            }
        }
        internal static string globalNumberingPartsWithFrameCommandRoof {
            get {
                return ResourceManager.GetString("globalNumberingPartsWithFrameCommandRoof", resourceCulture);
            }
        }
        internal static string globalNumeringElementsWithFrameCommand {
            get {
                return ResourceManager.GetString("globalNumeringElementsWithFrameCommand", resourceCulture);
            }
        }
        internal static string globalNumeringElementsWithFrameCommandFloor {
            get {
                return ResourceManager.GetString("globalNumeringElementsWithFrameCommandFloor", resourceCulture);
            }
        }
        internal static string globalNumeringElementsWithFrameCommandRoof {
            get {
                return ResourceManager.GetString("globalNumeringElementsWithFrameCommandRoof", resourceCulture);
            }
        }
        internal static string globalPointBasedElements {
            get {
                return ResourceManager.GetString("globalPointBasedElements", resourceCulture);
            }
        }
        internal static string globalSDConfigurationNamePoint {
            get {
                return ResourceManager.GetString("globalSDConfigurationNamePoint", resourceCulture);
            }
        }
        internal static string globalSelectCategoryInModel {
            get {
                return ResourceManager.GetString("globalSelectCategoryInModel", resourceCulture);
            }
        }
        internal static string globalSelectElementInModel {
            get {
                return ResourceManager.GetString("globalSelectElementInModel", resourceCulture);
            }
        }
        internal static string globalSplitPartsWithFrameCommand {
            get {
                return ResourceManager.GetString("globalSplitPartsWithFrameCommand", resourceCulture);
            }
        }
        internal static string globalSplitPartsWithFrameCommandFloor {
            get {
                return ResourceManager.GetString("globalSplitPartsWithFrameCommandFloor", resourceCulture);
            }
        }
        internal static string globalSplitPartsWithFrameCommandRoof {
            get {
                return ResourceManager.GetString("globalSplitPartsWithFrameCommandRoof", resourceCulture);
            }
        }
        internal static string globalSplitTopBottomPlatesWithFrameCommand {
            get {
                return ResourceManager.GetString("globalSplitTopBottomPlatesWithFrameCommand", resourceCulture);
            }
        }
        internal static string globalSplitTopBottomPlatesWithFrameCommandFloor {
            get {
                return ResourceManager.GetString("globalSplitTopBottomPlatesWithFrameCommandFloor", resourceCulture);
            }
        }
        internal static string globalSplitTopBottomPlatesWithFrameCommandRoof {
            get {
                return ResourceManager.GetString("globalSplitTopBottomPlatesWithFrameCommandRoof", resourceCulture);
            }
        }
        internal static string globalStructuralColumns {
            get {
                return ResourceManager.GetString("globalStructuralColumns", resourceCulture);
            }
        }
        internal static string globalStructuralFramings {
            get {
                return ResourceManager.GetString("globalStructuralFramings", resourceCulture);
            }
        }
        internal static string globalTopLeft {
            get {
                return ResourceManager.GetString("globalTopLeft", resourceCulture);
            }
        }
        internal static string globalTopLeftRule {
            get {
                return ResourceManager.GetString("globalTopLeftRule", resourceCulture);
            }
        }
        internal static string globalUseAlternatingOffset {
            get {
                return ResourceManager.GetString("globalUseAlternatingOffset", resourceCulture);
            }
        }
        internal static string globalUseForAllFramingElements {
            get {
                return ResourceManager.GetString("globalUseForAllFramingElements", resourceCulture);
            }
        }
        internal static string glocalCaptionLongitudinalFlooring {
            get {
                return ResourceManager.GetString("glocalCaptionLongitudinalFlooring", resourceCulture);
            }
        }
        internal static string glocalCaptionLongitudinalFlooringRoof {
            get {
                return ResourceManager.GetString("glocalCaptionLongitudinalFlooringRoof", resourceCulture);
            }
        }
        internal static string glocalCaptionTransverseFlooring {
            get {
                return ResourceManager.GetString("glocalCaptionTransverseFlooring", resourceCulture);
            }
        }
        internal static string glocalCaptionTransverseFlooringRoof {
            get {
                return ResourceManager.GetString("glocalCaptionTransverseFlooringRoof", resourceCulture);
            }
        }
        internal static string groupBoxCncExportSettings {
            get {
                return ResourceManager.GetString("groupBoxCncExportSettings", resourceCulture);
            }
        }
        internal static string groupBoxExportCNCFiles {
            get {
                return ResourceManager.GetString("groupBoxExportCNCFiles", resourceCulture);
            }
        }
        internal static string groupBoxParameters {
            get {
                return ResourceManager.GetString("groupBoxParameters", resourceCulture);
            }
        }
        internal static string groupBoxPreview {
            get {
                return ResourceManager.GetString("groupBoxPreview", resourceCulture);
            }
        }
        internal static string groupBoxSortBy {
            get {
                return ResourceManager.GetString("groupBoxSortBy", resourceCulture);
            }
        }
        internal static string labelActivateTypesFilter {
            get {
                return ResourceManager.GetString("labelActivateTypesFilter", resourceCulture);
            }
        }
        internal static string labelAddDescription {
            get {
                return ResourceManager.GetString("labelAddDescription", resourceCulture);
            }
        }
        internal static string labelAdditionalOffset {
            get {
                return ResourceManager.GetString("labelAdditionalOffset", resourceCulture);
            }
        }
        internal static string labelAddNewTab {
            get {
                return ResourceManager.GetString("labelAddNewTab", resourceCulture);
            }
        }
        internal static string labelAddWindowsDoorsIntoAssembly {
            get {
                return ResourceManager.GetString("labelAddWindowsDoorsIntoAssembly", resourceCulture);
            }
        }
        internal static string labelAdjustLayoutByConnectedElements {
            get {
                return ResourceManager.GetString("labelAdjustLayoutByConnectedElements", resourceCulture);
            }
        }
        internal static string labelAlignGrouped {
            get {
                return ResourceManager.GetString("labelAlignGrouped", resourceCulture);
            }
        }
        internal static string labelAllignPartSplitsWithStuds {
            get {
                return ResourceManager.GetString("labelAllignPartSplitsWithStuds", resourceCulture);
            }
        }
        internal static string labelAllowBraceAnOpeningIntersection {
            get {
                return ResourceManager.GetString("labelAllowBraceAnOpeningIntersection", resourceCulture);
            }
        }
        internal static string labelAllwaysTryToMergeParts {
            get {
                return ResourceManager.GetString("labelAllwaysTryToMergeParts", resourceCulture);
            }
        }
        internal static string labelAnnotation {
            get {
                return ResourceManager.GetString("labelAnnotation", resourceCulture);
            }
        }
        internal static string labelArrayAxis {
            get {
                return ResourceManager.GetString("labelArrayAxis", resourceCulture);
            }
        }
        internal static string labelArrayEnd {
            get {
                return ResourceManager.GetString("labelArrayEnd", resourceCulture);
            }
        }
        internal static string labelArraySide {
            get {
                return ResourceManager.GetString("labelArraySide", resourceCulture);
            }
        }
        internal static string labelArrayStart {
            get {
                return ResourceManager.GetString("labelArrayStart", resourceCulture);
            }
        }
        internal static string labelAsPrevious {
            get {
                return ResourceManager.GetString("labelAsPrevious", resourceCulture);
            }
        }
        internal static string labelAssembliesCanBeCreatedFor {
            get {
                return ResourceManager.GetString("labelAssembliesCanBeCreatedFor", resourceCulture);
            }
        }
        internal static string labelAssembliesCreatedUpdated {
            get {
                return ResourceManager.GetString("labelAssembliesCreatedUpdated", resourceCulture);
            }
        }
        internal static string labelAssembliesWithoutWarnings {
            get {
                return ResourceManager.GetString("labelAssembliesWithoutWarnings", resourceCulture);
            }
        }
        internal static string labelAssembliesWithWarnings {
            get {
                return ResourceManager.GetString("labelAssembliesWithWarnings", resourceCulture);
            }
        }
        internal static string labelAssemblyCreatedUpdated {
            get {
                return ResourceManager.GetString("labelAssemblyCreatedUpdated", resourceCulture);
            }
        }
        internal static string labelAsStud {
            get {
                return ResourceManager.GetString("labelAsStud", resourceCulture);
            }
        }
        internal static string labelAvailableParameters_ {
            get {
                return ResourceManager.GetString("labelAvailableParameters:", resourceCulture);
            }
        }
        internal static string labelAvailabParameters {
            get {
                return ResourceManager.GetString("labelAvailabParameters", resourceCulture);
            }
        }
    }
}
