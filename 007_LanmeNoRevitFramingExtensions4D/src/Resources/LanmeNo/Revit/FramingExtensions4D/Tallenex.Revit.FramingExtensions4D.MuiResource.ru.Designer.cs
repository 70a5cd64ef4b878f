namespace LanmeNo.Revit.FramingExtensions4D.Resources.LanmeNo.Revit.FramingExtensions4D {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    internal partial class Ac_Revit_FramingExtensions4D_MuiResource_ru {
        
        internal static string globalCaptionBottomFace {
            get {
                return ResourceManager.GetString("globalCaptionBottomFace", resourceCulture);
            }
        }
        
        internal static string globalCaptionBottomFaceAndFrontEdge {
            get {
                return ResourceManager.GetString("globalCaptionBottomFaceAndFrontEdge", resourceCulture);
            }
        }
        
        internal static string globalCaptionBottomFaceAndFrontEdgeFloor {
            get {
                return ResourceManager.GetString("globalCaptionBottomFaceAndFrontEdgeFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionBottomFaceAndRearEdge {
            get {
                return ResourceManager.GetString("globalCaptionBottomFaceAndRearEdge", resourceCulture);
            }
        }
        
        internal static string globalCaptionBottomFaceAndRearEdgeFloor {
            get {
                return ResourceManager.GetString("globalCaptionBottomFaceAndRearEdgeFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionBottomFaceExteriorEdge {
            get {
                return ResourceManager.GetString("globalCaptionBottomFaceExteriorEdge", resourceCulture);
            }
        }
        
        internal static string globalCaptionBottomFaceFloor {
            get {
                return ResourceManager.GetString("globalCaptionBottomFaceFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionBottomFaceInteriorEdge {
            get {
                return ResourceManager.GetString("globalCaptionBottomFaceInteriorEdge", resourceCulture);
            }
        }
        
        internal static string globalCaptionBottomFlange {
            get {
                return ResourceManager.GetString("globalCaptionBottomFlange", resourceCulture);
            }
        }
        
        internal static string globalCaptionBottomOffset {
            get {
                return ResourceManager.GetString("globalCaptionBottomOffset", resourceCulture);
            }
        }
        
        internal static string globalCaptionBottomOwnFaces {
            get {
                return ResourceManager.GetString("globalCaptionBottomOwnFaces", resourceCulture);
            }
        }
        
        internal static string globalCaptionBottomPadAllowOnlySloped {
            get {
                return ResourceManager.GetString("globalCaptionBottomPadAllowOnlySloped", resourceCulture);
            }
        }
        
        internal static string globalCaptionBottomPadPlate {
            get {
                return ResourceManager.GetString("globalCaptionBottomPadPlate", resourceCulture);
            }
        }
        
        internal static string globalCaptionBottomPlate {
            get {
                return ResourceManager.GetString("globalCaptionBottomPlate", resourceCulture);
            }
        }
        
        internal static string globalCaptionBottomPlateAllowOnlyHorizontal {
            get {
                return ResourceManager.GetString("globalCaptionBottomPlateAllowOnlyHorizontal", resourceCulture);
            }
        }
        
        internal static string globalCaptionBottomPlateAllowOnlySloped {
            get {
                return ResourceManager.GetString("globalCaptionBottomPlateAllowOnlySloped", resourceCulture);
            }
        }
        
        internal static string globalCaptionBottomPlateFloor {
            get {
                return ResourceManager.GetString("globalCaptionBottomPlateFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionBottomPlateLog {
            get {
                return ResourceManager.GetString("globalCaptionBottomPlateLog", resourceCulture);
            }
        }
        
        internal static string globalCaptionBottomRidgeStuds {
            get {
                return ResourceManager.GetString("globalCaptionBottomRidgeStuds", resourceCulture);
            }
        }
        
        internal static string globalCaptionBottomRidgeStudsFloor {
            get {
                return ResourceManager.GetString("globalCaptionBottomRidgeStudsFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionBottomSlopedOffset {
            get {
                return ResourceManager.GetString("globalCaptionBottomSlopedOffset", resourceCulture);
            }
        }
        
        internal static string globalCaptionBottomTrimmer {
            get {
                return ResourceManager.GetString("globalCaptionBottomTrimmer", resourceCulture);
            }
        }
        
        internal static string globalCaptionBottomTrimmerDoorSide {
            get {
                return ResourceManager.GetString("globalCaptionBottomTrimmerDoorSide", resourceCulture);
            }
        }
        
        internal static string globalCaptionBottomTrimmerLeft {
            get {
                return ResourceManager.GetString("globalCaptionBottomTrimmerLeft", resourceCulture);
            }
        }
        
        internal static string globalCaptionBottomTrimmerRight {
            get {
                return ResourceManager.GetString("globalCaptionBottomTrimmerRight", resourceCulture);
            }
        }
        
        internal static string globalCaptionBottomTrimmerStudCount {
            get {
                return ResourceManager.GetString("globalCaptionBottomTrimmerStudCount", resourceCulture);
            }
        }
        
        internal static string globalCaptionBottomTrimmerWindowSide {
            get {
                return ResourceManager.GetString("globalCaptionBottomTrimmerWindowSide", resourceCulture);
            }
        }
        
        internal static string globalCaptionBraceBothEndsByOffsets {
            get {
                return ResourceManager.GetString("globalCaptionBraceBothEndsByOffsets", resourceCulture);
            }
        }
        
        internal static string globalCaptionBracing {
            get {
                return ResourceManager.GetString("globalCaptionBracing", resourceCulture);
            }
        }
        
        internal static string globalCaptionBracingCutBridgingNogging {
            get {
                return ResourceManager.GetString("globalCaptionBracingCutBridgingNogging", resourceCulture);
            }
        }
        
        internal static string globalCaptionBracingCutBridgingNoggingBlocking {
            get {
                return ResourceManager.GetString("globalCaptionBracingCutBridgingNoggingBlocking", resourceCulture);
            }
        }
        
        internal static string globalCaptionBracingGroup {
            get {
                return ResourceManager.GetString("globalCaptionBracingGroup", resourceCulture);
            }
        }
        
        internal static string globalCaptionBridgingNogging {
            get {
                return ResourceManager.GetString("globalCaptionBridgingNogging", resourceCulture);
            }
        }
        
        internal static string globalCaptionBuildInPlaceFromBottom {
            get {
                return ResourceManager.GetString("globalCaptionBuildInPlaceFromBottom", resourceCulture);
            }
        }
        
        internal static string globalCaptionBuildInPlaceFromBottomFloor {
            get {
                return ResourceManager.GetString("globalCaptionBuildInPlaceFromBottomFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionBuildInPlaceFromEnd {
            get {
                return ResourceManager.GetString("globalCaptionBuildInPlaceFromEnd", resourceCulture);
            }
        }
        
        internal static string globalCaptionBuildInPlaceFromStart {
            get {
                return ResourceManager.GetString("globalCaptionBuildInPlaceFromStart", resourceCulture);
            }
        }
        
        internal static string globalCaptionBuildInPlaceFromStartFloor {
            get {
                return ResourceManager.GetString("globalCaptionBuildInPlaceFromStartFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionBuildInPlaceFromTop {
            get {
                return ResourceManager.GetString("globalCaptionBuildInPlaceFromTop", resourceCulture);
            }
        }
        
        internal static string globalCaptionBuildInPlaceFromTopFloor {
            get {
                return ResourceManager.GetString("globalCaptionBuildInPlaceFromTopFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionButtConnectedWall {
            get {
                return ResourceManager.GetString("globalCaptionButtConnectedWall", resourceCulture);
            }
        }
        
        internal static string globalCaptionButtConnectedWallSecondLayer {
            get {
                return ResourceManager.GetString("globalCaptionButtConnectedWallSecondLayer", resourceCulture);
            }
        }
        
        internal static string globalCaptionButtConnection {
            get {
                return ResourceManager.GetString("globalCaptionButtConnection", resourceCulture);
            }
        }
        
        internal static string globalCaptionByGravityPoint {
            get {
                return ResourceManager.GetString("globalCaptionByGravityPoint", resourceCulture);
            }
        }
        
        internal static string globalCaptionCableTrayFittings {
            get {
                return ResourceManager.GetString("globalCaptionCableTrayFittings", resourceCulture);
            }
        }
        
        internal static string globalCaptionCableTrays {
            get {
                return ResourceManager.GetString("globalCaptionCableTrays", resourceCulture);
            }
        }
        
        internal static string globalCaptionCalculateInsertsMass {
            get {
                return ResourceManager.GetString("globalCaptionCalculateInsertsMass", resourceCulture);
            }
        }
        
        internal static string globalCaptionCalculationFromBottomPlateAxis {
            get {
                return ResourceManager.GetString("globalCaptionCalculationFromBottomPlateAxis", resourceCulture);
            }
        }
        
        internal static string globalCaptionCalculationSystemLevel {
            get {
                return ResourceManager.GetString("globalCaptionCalculationSystemLevel", resourceCulture);
            }
        }
        
        internal static string globalCaptionCalculationSystemProject {
            get {
                return ResourceManager.GetString("globalCaptionCalculationSystemProject", resourceCulture);
            }
        }
        
        internal static string globalCaptionCalculationSystemShared {
            get {
                return ResourceManager.GetString("globalCaptionCalculationSystemShared", resourceCulture);
            }
        }
        
        internal static string globalCaptionCalculationTypeBottom {
            get {
                return ResourceManager.GetString("globalCaptionCalculationTypeBottom", resourceCulture);
            }
        }
        
        internal static string globalCaptionCalculationTypeCenter {
            get {
                return ResourceManager.GetString("globalCaptionCalculationTypeCenter", resourceCulture);
            }
        }
        
        internal static string globalCaptionCalculationTypeTop {
            get {
                return ResourceManager.GetString("globalCaptionCalculationTypeTop", resourceCulture);
            }
        }
        
        internal static string globalCaptionCatalogName {
            get {
                return ResourceManager.GetString("globalCaptionCatalogName", resourceCulture);
            }
        }
        
        internal static string globalCaptionCenter {
            get {
                return ResourceManager.GetString("globalCaptionCenter", resourceCulture);
            }
        }
        
        internal static string globalCaptionCenterCentered {
            get {
                return ResourceManager.GetString("globalCaptionCenterCentered", resourceCulture);
            }
        }
        
        internal static string globalCaptionCenterSide {
            get {
                return ResourceManager.GetString("globalCaptionCenterSide", resourceCulture);
            }
        }
        
        internal static string globalCaptionCenterSide1 {
            get {
                return ResourceManager.GetString("globalCaptionCenterSide1", resourceCulture);
            }
        }
        
        internal static string globalCaptionCenterSide2 {
            get {
                return ResourceManager.GetString("globalCaptionCenterSide2", resourceCulture);
            }
        }
        
        internal static string globalCaptionCenterSided {
            get {
                return ResourceManager.GetString("globalCaptionCenterSided", resourceCulture);
            }
        }
        
        internal static string globalCaptionClose {
            get {
                return ResourceManager.GetString("globalCaptionClose", resourceCulture);
            }
        }
        
        internal static string globalCaptionClosedFace {
            get {
                return ResourceManager.GetString("globalCaptionClosedFace", resourceCulture);
            }
        }
        
        internal static string globalCaptionClosedFaceOfStud {
            get {
                return ResourceManager.GetString("globalCaptionClosedFaceOfStud", resourceCulture);
            }
        }
        
        internal static string globalCaptionClosedFaceOfStudFloor {
            get {
                return ResourceManager.GetString("globalCaptionClosedFaceOfStudFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionCncFromParallelSplitEdge_Nr2 {
            get {
                return ResourceManager.GetString("globalCaptionCncFromParallelSplitEdge_Nr2", resourceCulture);
            }
        }
        
        internal static string globalCaptionCncFromSelf_Nr3 {
            get {
                return ResourceManager.GetString("globalCaptionCncFromSelf_Nr3", resourceCulture);
            }
        }
        
        internal static string globalCaptionCncFromSelfEnd_Nr4 {
            get {
                return ResourceManager.GetString("globalCaptionCncFromSelfEnd_Nr4", resourceCulture);
            }
        }
        
        internal static string globalCaptionCncFromSplitingEdge_Nr5 {
            get {
                return ResourceManager.GetString("globalCaptionCncFromSplitingEdge_Nr5", resourceCulture);
            }
        }
        
        internal static string globalCaptionCNCMark {
            get {
                return ResourceManager.GetString("globalCaptionCNCMark", resourceCulture);
            }
        }
        
        internal static string globalCaptionCncMinimalFromSideEdge_Nr6 {
            get {
                return ResourceManager.GetString("globalCaptionCncMinimalFromSideEdge_Nr6", resourceCulture);
            }
        }
        
        internal static string globalCaptionCncNailingDeviceIndex {
            get {
                return ResourceManager.GetString("globalCaptionCncNailingDeviceIndex", resourceCulture);
            }
        }
        
        internal static string globalCaptionCncNailingFromSideEdge_Nr1 {
            get {
                return ResourceManager.GetString("globalCaptionCncNailingFromSideEdge_Nr1", resourceCulture);
            }
        }
        
        internal static string globalCaptionCncNailingSpacing {
            get {
                return ResourceManager.GetString("globalCaptionCncNailingSpacing", resourceCulture);
            }
        }
        
        internal static string globalCaptionCollectingFrameAssemblyParts {
            get {
                return ResourceManager.GetString("globalCaptionCollectingFrameAssemblyParts", resourceCulture);
            }
        }
        
        internal static string globalCaptionCollectingFrameAssemblyPartsFloor {
            get {
                return ResourceManager.GetString("globalCaptionCollectingFrameAssemblyPartsFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionCollectingFrameDetails {
            get {
                return ResourceManager.GetString("globalCaptionCollectingFrameDetails", resourceCulture);
            }
        }
        
        internal static string globalCaptionCollectingFrameElements {
            get {
                return ResourceManager.GetString("globalCaptionCollectingFrameElements", resourceCulture);
            }
        }
        
        internal static string globalCaptionCollectingFrames {
            get {
                return ResourceManager.GetString("globalCaptionCollectingFrames", resourceCulture);
            }
        }
        
        internal static string globalCaptionCollectingFrameStuds {
            get {
                return ResourceManager.GetString("globalCaptionCollectingFrameStuds", resourceCulture);
            }
        }
        
        internal static string globalCaptionCollectingFrameStudsFloor {
            get {
                return ResourceManager.GetString("globalCaptionCollectingFrameStudsFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionCommonSettings {
            get {
                return ResourceManager.GetString("globalCaptionCommonSettings", resourceCulture);
            }
        }
        
        internal static string globalCaptionCompanyCatalogName {
            get {
                return ResourceManager.GetString("globalCaptionCompanyCatalogName", resourceCulture);
            }
        }
        
        internal static string globalCaptionConduitFittings {
            get {
                return ResourceManager.GetString("globalCaptionConduitFittings", resourceCulture);
            }
        }
        
        internal static string globalCaptionConduits {
            get {
                return ResourceManager.GetString("globalCaptionConduits", resourceCulture);
            }
        }
        
        internal static string globalCaptionConfigurationGroup {
            get {
                return ResourceManager.GetString("globalCaptionConfigurationGroup", resourceCulture);
            }
        }
        
        internal static string globalCaptionConfigurationName {
            get {
                return ResourceManager.GetString("globalCaptionConfigurationName", resourceCulture);
            }
        }
        
        internal static string globalCaptionConnectedEnd {
            get {
                return ResourceManager.GetString("globalCaptionConnectedEnd", resourceCulture);
            }
        }
        
        internal static string globalCaptionConnectHeadersToInternalKings {
            get {
                return ResourceManager.GetString("globalCaptionConnectHeadersToInternalKings", resourceCulture);
            }
        }
        
        internal static string globalCaptionConnectionCenter {
            get {
                return ResourceManager.GetString("globalCaptionConnectionCenter", resourceCulture);
            }
        }
        
        internal static string globalCaptionConnectLongNoggingToInternalOpeningElement {
            get {
                return ResourceManager.GetString("globalCaptionConnectLongNoggingToInternalOpeningElement", resourceCulture);
            }
        }
        
        internal static string globalCaptionConnectNogingToExternalWallEndStud {
            get {
                return ResourceManager.GetString("globalCaptionConnectNogingToExternalWallEndStud", resourceCulture);
            }
        }
        
        internal static string globalCaptionConnectTopSupportHeadersToInternalKings {
            get {
                return ResourceManager.GetString("globalCaptionConnectTopSupportHeadersToInternalKings", resourceCulture);
            }
        }
        
        internal static string globalCaptionConnectToWebFaces {
            get {
                return ResourceManager.GetString("globalCaptionConnectToWebFaces", resourceCulture);
            }
        }
        
        internal static string globalCaptionConnectToWebFacesFloor {
            get {
                return ResourceManager.GetString("globalCaptionConnectToWebFacesFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionConnectToWebFacesFloorStud {
            get {
                return ResourceManager.GetString("globalCaptionConnectToWebFacesFloorStud", resourceCulture);
            }
        }
        
        internal static string globalCaptionControlCode {
            get {
                return ResourceManager.GetString("globalCaptionControlCode", resourceCulture);
            }
        }
        
        internal static string globalCaptionCopeBeams {
            get {
                return ResourceManager.GetString("globalCaptionCopeBeams", resourceCulture);
            }
        }
        
        internal static string globalCaptionCopeBeamsDistance {
            get {
                return ResourceManager.GetString("globalCaptionCopeBeamsDistance", resourceCulture);
            }
        }
        
        internal static string globalCaptionCornerBrace {
            get {
                return ResourceManager.GetString("globalCaptionCornerBrace", resourceCulture);
            }
        }
        
        internal static string globalCaptionCountOfUncutPlatesThroughOpeningRule {
            get {
                return ResourceManager.GetString("globalCaptionCountOfUncutPlatesThroughOpeningRule", resourceCulture);
            }
        }
        
        internal static string globalCaptionCreateDetailViewsLaterWithOtherCommand {
            get {
                return ResourceManager.GetString("globalCaptionCreateDetailViewsLaterWithOtherCommand", resourceCulture);
            }
        }
        
        internal static string globalCaptionCreateDetailViewsOnlyForPrimaryAssembly {
            get {
                return ResourceManager.GetString("globalCaptionCreateDetailViewsOnlyForPrimaryAssembly", resourceCulture);
            }
        }
        
        internal static string globalCaptionCreateSameAssemblies {
            get {
                return ResourceManager.GetString("globalCaptionCreateSameAssemblies", resourceCulture);
            }
        }
        
        internal static string globalCaptionCrippleSpacingCentered {
            get {
                return ResourceManager.GetString("globalCaptionCrippleSpacingCentered", resourceCulture);
            }
        }
        
        internal static string globalCaptionCrippleSpacingCenteredMaxSpacing {
            get {
                return ResourceManager.GetString("globalCaptionCrippleSpacingCenteredMaxSpacing", resourceCulture);
            }
        }
        
        internal static string globalCaptionCrippleSpacingFromEnd {
            get {
                return ResourceManager.GetString("globalCaptionCrippleSpacingFromEnd", resourceCulture);
            }
        }
        
        internal static string globalCaptionCrippleSpacingFromStart {
            get {
                return ResourceManager.GetString("globalCaptionCrippleSpacingFromStart", resourceCulture);
            }
        }
        
        internal static string globalCaptionCrippleSpacingMaxSpacing {
            get {
                return ResourceManager.GetString("globalCaptionCrippleSpacingMaxSpacing", resourceCulture);
            }
        }
        
        internal static string globalCaptionCrippleSpacingOffsetFromStart {
            get {
                return ResourceManager.GetString("globalCaptionCrippleSpacingOffsetFromStart", resourceCulture);
            }
        }
        
        internal static string globalCaptionCrippleSpacingType {
            get {
                return ResourceManager.GetString("globalCaptionCrippleSpacingType", resourceCulture);
            }
        }
        
        internal static string globalCaptionCrippleType {
            get {
                return ResourceManager.GetString("globalCaptionCrippleType", resourceCulture);
            }
        }
        
        internal static string globalCaptionCropregionHorizontalSplit {
            get {
                return ResourceManager.GetString("globalCaptionCropregionHorizontalSplit", resourceCulture);
            }
        }
        
        internal static string globalCaptionCropRegionSplit {
            get {
                return ResourceManager.GetString("globalCaptionCropRegionSplit", resourceCulture);
            }
        }
        
        internal static string globalCaptionCropregionVerticalSplit {
            get {
                return ResourceManager.GetString("globalCaptionCropregionVerticalSplit", resourceCulture);
            }
        }
        
        internal static string globalCaptionCrossDiagonalCripple {
            get {
                return ResourceManager.GetString("globalCaptionCrossDiagonalCripple", resourceCulture);
            }
        }
        
        internal static string globalCaptionCrossDiagonalCrippleFloor {
            get {
                return ResourceManager.GetString("globalCaptionCrossDiagonalCrippleFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionCrossTopToStud {
            get {
                return ResourceManager.GetString("globalCaptionCrossTopToStud", resourceCulture);
            }
        }
        
        internal static string globalCaptionCrossTopToStudFloor {
            get {
                return ResourceManager.GetString("globalCaptionCrossTopToStudFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionCrossVerticalCripple {
            get {
                return ResourceManager.GetString("globalCaptionCrossVerticalCripple", resourceCulture);
            }
        }
        
        internal static string globalCaptionCrossVerticalCrippleFloor {
            get {
                return ResourceManager.GetString("globalCaptionCrossVerticalCrippleFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionCurrentConfigurationLocation {
            get {
                return ResourceManager.GetString("globalCaptionCurrentConfigurationLocation", resourceCulture);
            }
        }
        
        internal static string globalCaptionCurrentFrame {
            get {
                return ResourceManager.GetString("globalCaptionCurrentFrame", resourceCulture);
            }
        }
        
        internal static string globalCaptionCurrentTemplateProjectLocation {
            get {
                return ResourceManager.GetString("globalCaptionCurrentTemplateProjectLocation", resourceCulture);
            }
        }
        
        internal static string globalCaptionCurtainPanels {
            get {
                return ResourceManager.GetString("globalCaptionCurtainPanels", resourceCulture);
            }
        }
        
        internal static string globalCaptionCustoJoinsForm {
            get {
                return ResourceManager.GetString("globalCaptionCustoJoinsForm", resourceCulture);
            }
        }
        
        internal static string globalCaptionCut {
            get {
                return ResourceManager.GetString("globalCaptionCut", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutAdditional {
            get {
                return ResourceManager.GetString("globalCaptionCutAdditional", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutAdditionalHorizontal {
            get {
                return ResourceManager.GetString("globalCaptionCutAdditionalHorizontal", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutAdditionalHorizontalFloor {
            get {
                return ResourceManager.GetString("globalCaptionCutAdditionalHorizontalFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutBeams {
            get {
                return ResourceManager.GetString("globalCaptionCutBeams", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutBottom {
            get {
                return ResourceManager.GetString("globalCaptionCutBottom", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutBottomPlates {
            get {
                return ResourceManager.GetString("globalCaptionCutBottomPlates", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutBottomPlatesFloor {
            get {
                return ResourceManager.GetString("globalCaptionCutBottomPlatesFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutBracing {
            get {
                return ResourceManager.GetString("globalCaptionCutBracing", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutDiagonalCripple {
            get {
                return ResourceManager.GetString("globalCaptionCutDiagonalCripple", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutDiagonalCrippleFloor {
            get {
                return ResourceManager.GetString("globalCaptionCutDiagonalCrippleFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutEndByConnectionAngle {
            get {
                return ResourceManager.GetString("globalCaptionCutEndByConnectionAngle", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutHeader {
            get {
                return ResourceManager.GetString("globalCaptionCutHeader", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutHeaderFloor {
            get {
                return ResourceManager.GetString("globalCaptionCutHeaderFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutHoles {
            get {
                return ResourceManager.GetString("globalCaptionCutHoles", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutHolesIncludeOpenings {
            get {
                return ResourceManager.GetString("globalCaptionCutHolesIncludeOpenings", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutLastRow {
            get {
                return ResourceManager.GetString("globalCaptionCutLastRow", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutLogEnds {
            get {
                return ResourceManager.GetString("globalCaptionCutLogEnds", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutNogging {
            get {
                return ResourceManager.GetString("globalCaptionCutNogging", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutNoggingFloor {
            get {
                return ResourceManager.GetString("globalCaptionCutNoggingFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutNoggingsWithOpenings {
            get {
                return ResourceManager.GetString("globalCaptionCutNoggingsWithOpenings", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutOffsets {
            get {
                return ResourceManager.GetString("globalCaptionCutOffsets", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutOnlySlopedTopBottomPlates {
            get {
                return ResourceManager.GetString("globalCaptionCutOnlySlopedTopBottomPlates", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutOnlySlopedTopBottomPlatesFloor {
            get {
                return ResourceManager.GetString("globalCaptionCutOnlySlopedTopBottomPlatesFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutOnlyWithSameFrameBeams {
            get {
                return ResourceManager.GetString("globalCaptionCutOnlyWithSameFrameBeams", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutPartHostWithFrameElements {
            get {
                return ResourceManager.GetString("globalCaptionCutPartHostWithFrameElements", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutSill {
            get {
                return ResourceManager.GetString("globalCaptionCutSill", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutSillFloor {
            get {
                return ResourceManager.GetString("globalCaptionCutSillFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutSlopedTopBottomPlates {
            get {
                return ResourceManager.GetString("globalCaptionCutSlopedTopBottomPlates", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutSlopedTopBottomPlatesFloor {
            get {
                return ResourceManager.GetString("globalCaptionCutSlopedTopBottomPlatesFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutStuds {
            get {
                return ResourceManager.GetString("globalCaptionCutStuds", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutStudsFloor {
            get {
                return ResourceManager.GetString("globalCaptionCutStudsFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutTopPlates {
            get {
                return ResourceManager.GetString("globalCaptionCutTopPlates", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutTopPlatesFloor {
            get {
                return ResourceManager.GetString("globalCaptionCutTopPlatesFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutTopToStud {
            get {
                return ResourceManager.GetString("globalCaptionCutTopToStud", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutTopToStudFloor {
            get {
                return ResourceManager.GetString("globalCaptionCutTopToStudFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutType {
            get {
                return ResourceManager.GetString("globalCaptionCutType", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutVerticalCripple {
            get {
                return ResourceManager.GetString("globalCaptionCutVerticalCripple", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutVerticalCrippleFloor {
            get {
                return ResourceManager.GetString("globalCaptionCutVerticalCrippleFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionDefaultFramingParameters {
            get {
                return ResourceManager.GetString("globalCaptionDefaultFramingParameters", resourceCulture);
            }
        }
        
        internal static string globalCaptionDepthByCore {
            get {
                return ResourceManager.GetString("globalCaptionDepthByCore", resourceCulture);
            }
        }
        
        internal static string globalCaptionDetails {
            get {
                return ResourceManager.GetString("globalCaptionDetails", resourceCulture);
            }
        }
        
        internal static string globalCaptionDetailsOnStudLeft {
            get {
                return ResourceManager.GetString("globalCaptionDetailsOnStudLeft", resourceCulture);
            }
        }
        
        internal static string globalCaptionDetailsOnStudLeftFloor {
            get {
                return ResourceManager.GetString("globalCaptionDetailsOnStudLeftFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionDetailsOnStudRight {
            get {
                return ResourceManager.GetString("globalCaptionDetailsOnStudRight", resourceCulture);
            }
        }
        
        internal static string globalCaptionDetailsOnStudRightFloor {
            get {
                return ResourceManager.GetString("globalCaptionDetailsOnStudRightFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionDetailView {
            get {
                return ResourceManager.GetString("globalCaptionDetailView", resourceCulture);
            }
        }
        
        internal static string globalCaptionDGL1 {
            get {
                return ResourceManager.GetString("globalCaptionDGL1", resourceCulture);
            }
        }
        
        internal static string globalCaptionDGR1 {
            get {
                return ResourceManager.GetString("globalCaptionDGR1", resourceCulture);
            }
        }
        
        internal static string globalCaptionDiagonalNoggingPlacementAll {
            get {
                return ResourceManager.GetString("globalCaptionDiagonalNoggingPlacementAll", resourceCulture);
            }
        }
        
        internal static string globalCaptionDiagonalNoggingPlacementNone {
            get {
                return ResourceManager.GetString("globalCaptionDiagonalNoggingPlacementNone", resourceCulture);
            }
        }
        
        internal static string globalCaptionDiagonalNoggingPlacementOnlyHorizontal {
            get {
                return ResourceManager.GetString("globalCaptionDiagonalNoggingPlacementOnlyHorizontal", resourceCulture);
            }
        }
        
        internal static string globalCaptionDiagonalNoggingPlacementOnlySloped {
            get {
                return ResourceManager.GetString("globalCaptionDiagonalNoggingPlacementOnlySloped", resourceCulture);
            }
        }
        
        internal static string globalCaptionDiameter {
            get {
                return ResourceManager.GetString("globalCaptionDiameter", resourceCulture);
            }
        }
        
        internal static string globalCaptionDimensioningConfiguration {
            get {
                return ResourceManager.GetString("globalCaptionDimensioningConfiguration", resourceCulture);
            }
        }
        
        internal static string globalCaptionDistanceFromLocked {
            get {
                return ResourceManager.GetString("globalCaptionDistanceFromLocked", resourceCulture);
            }
        }
    }
}
