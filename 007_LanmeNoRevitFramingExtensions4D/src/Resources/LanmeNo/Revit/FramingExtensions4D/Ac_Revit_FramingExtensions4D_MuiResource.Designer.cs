namespace LanmeNo.Revit.FramingExtensions4D.Resources.LanmeNo.Revit.FramingExtensions4D {
    internal partial class Ac_Revit_FramingExtensions4D_MuiResource {
        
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
        
        internal static string globalCaptionBuildInPlaceRowNumber {
            get {
                return ResourceManager.GetString("globalCaptionBuildInPlaceRowNumber", resourceCulture);
            }
        }
        
        internal static string globalCaptionBuiltTypesCount {
            get {
                return ResourceManager.GetString("globalCaptionBuiltTypesCount", resourceCulture);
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
        
        internal static string globalCaptionButtEndsJoin {
            get {
                return ResourceManager.GetString("globalCaptionButtEndsJoin", resourceCulture);
            }
        }
        
        internal static string globalCaptionByAssemblyInstance {
            get {
                return ResourceManager.GetString("globalCaptionByAssemblyInstance", resourceCulture);
            }
        }
        
        internal static string globalCaptionByAssemblyMark {
            get {
                return ResourceManager.GetString("globalCaptionByAssemblyMark", resourceCulture);
            }
        }
        
        internal static string globalCaptionByAssemblyType {
            get {
                return ResourceManager.GetString("globalCaptionByAssemblyType", resourceCulture);
            }
        }
        
        internal static string globalCaptionByCategory {
            get {
                return ResourceManager.GetString("globalCaptionByCategory", resourceCulture);
            }
        }
        
        internal static string globalCaptionByConnectedMember {
            get {
                return ResourceManager.GetString("globalCaptionByConnectedMember", resourceCulture);
            }
        }
        
        internal static string globalCaptionByGravityPoint {
            get {
                return ResourceManager.GetString("globalCaptionByGravityPoint", resourceCulture);
            }
        }
        
        internal static string globalCaptionC {
            get {
                return ResourceManager.GetString("globalCaptionC", resourceCulture);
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
        
        internal static string globalCaptionCalByLocationLine {
            get {
                return ResourceManager.GetString("globalCaptionCalByLocationLine", resourceCulture);
            }
        }
        
        internal static string globalCaptionCalculatedSpacing {
            get {
                return ResourceManager.GetString("globalCaptionCalculatedSpacing", resourceCulture);
            }
        }
        
        internal static string globalCaptionCalculateInsertsMass {
            get {
                return ResourceManager.GetString("globalCaptionCalculateInsertsMass", resourceCulture);
            }
        }
        
        internal static string globalCaptionCalculateOffsetFrommSecondSelectedElement {
            get {
                return ResourceManager.GetString("globalCaptionCalculateOffsetFrommSecondSelectedElement", resourceCulture);
            }
        }
        
        internal static string globalCaptionCalculationFromBottomPlateAxis {
            get {
                return ResourceManager.GetString("globalCaptionCalculationFromBottomPlateAxis", resourceCulture);
            }
        }
        
        internal static string globalCaptionCalculationKeepSameAngle {
            get {
                return ResourceManager.GetString("globalCaptionCalculationKeepSameAngle", resourceCulture);
            }
        }
        
        internal static string globalCaptionCallouts {
            get {
                return ResourceManager.GetString("globalCaptionCallouts", resourceCulture);
            }
        }
        
        internal static string globalCaptionCatalogName {
            get {
                return ResourceManager.GetString("globalCaptionCatalogName", resourceCulture);
            }
        }
        
        internal static string globalCaptionCategory {
            get {
                return ResourceManager.GetString("globalCaptionCategory", resourceCulture);
            }
        }
        
        internal static string globalCaptionCategoryOfSelectedConfiguration {
            get {
                return ResourceManager.GetString("globalCaptionCategoryOfSelectedConfiguration", resourceCulture);
            }
        }
        
        internal static string globalCaptionCategoryOfSelectedConfigurationMep {
            get {
                return ResourceManager.GetString("globalCaptionCategoryOfSelectedConfigurationMep", resourceCulture);
            }
        }
        
        internal static string globalCaptionCeilingPlans {
            get {
                return ResourceManager.GetString("globalCaptionCeilingPlans", resourceCulture);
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
        
        internal static string globalCaptionCenterExternal {
            get {
                return ResourceManager.GetString("globalCaptionCenterExternal", resourceCulture);
            }
        }
        
        internal static string globalCaptionCenterInternal {
            get {
                return ResourceManager.GetString("globalCaptionCenterInternal", resourceCulture);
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
        
        internal static string globalCaptionCenterStirrup {
            get {
                return ResourceManager.GetString("globalCaptionCenterStirrup", resourceCulture);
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
        
        internal static string globalCaptionCltPanels {
            get {
                return ResourceManager.GetString("globalCaptionCltPanels", resourceCulture);
            }
        }
        
        internal static string globalCaptionCmbBoxMostRecentlyUsedViews {
            get {
                return ResourceManager.GetString("globalCaptionCmbBoxMostRecentlyUsedViews", resourceCulture);
            }
        }
        
        internal static string globalCaptionCncAttribute {
            get {
                return ResourceManager.GetString("globalCaptionCncAttribute", resourceCulture);
            }
        }
        
        internal static string globalCaptionCncConfiguration {
            get {
                return ResourceManager.GetString("globalCaptionCncConfiguration", resourceCulture);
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
        
        internal static string globalCaptionCncFromSelfEnd_Nr4Studs {
            get {
                return ResourceManager.GetString("globalCaptionCncFromSelfEnd_Nr4Studs", resourceCulture);
            }
        }
        
        internal static string globalCaptionCncFromSplitingEdge_Nr5 {
            get {
                return ResourceManager.GetString("globalCaptionCncFromSplitingEdge_Nr5", resourceCulture);
            }
        }
        
        internal static string globalCaptionCncHorizontalPanelLeftEnd {
            get {
                return ResourceManager.GetString("globalCaptionCncHorizontalPanelLeftEnd", resourceCulture);
            }
        }
        
        internal static string globalCaptionCncHorizontalPanelRightEnd {
            get {
                return ResourceManager.GetString("globalCaptionCncHorizontalPanelRightEnd", resourceCulture);
            }
        }
        
        internal static string globalCaptionCncInternalSheatingEdges_Nr6 {
            get {
                return ResourceManager.GetString("globalCaptionCncInternalSheatingEdges_Nr6", resourceCulture);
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
        
        internal static string globalCaptionCncNailingFromSideEdge_Nr1_Horizontal {
            get {
                return ResourceManager.GetString("globalCaptionCncNailingFromSideEdge_Nr1_Horizontal", resourceCulture);
            }
        }
        
        internal static string globalCaptionCncNailingFromSideEdge_Nr1_Horizontal_Bottom {
            get {
                return ResourceManager.GetString("globalCaptionCncNailingFromSideEdge_Nr1_Horizontal_Bottom", resourceCulture);
            }
        }
        
        internal static string globalCaptionCncNailingFromSideEdge_Nr1_Horizontal_Top {
            get {
                return ResourceManager.GetString("globalCaptionCncNailingFromSideEdge_Nr1_Horizontal_Top", resourceCulture);
            }
        }
        
        internal static string globalCaptionCncNailingFromSideEdge_Nr1_Vertical {
            get {
                return ResourceManager.GetString("globalCaptionCncNailingFromSideEdge_Nr1_Vertical", resourceCulture);
            }
        }
        
        internal static string globalCaptionCncNailingFromSideEdge_Nr1_Vertical_Left {
            get {
                return ResourceManager.GetString("globalCaptionCncNailingFromSideEdge_Nr1_Vertical_Left", resourceCulture);
            }
        }
        
        internal static string globalCaptionCncNailingFromSideEdge_Nr1_Vertical_Right {
            get {
                return ResourceManager.GetString("globalCaptionCncNailingFromSideEdge_Nr1_Vertical_Right", resourceCulture);
            }
        }
        
        internal static string globalCaptionCncNailingSpacing {
            get {
                return ResourceManager.GetString("globalCaptionCncNailingSpacing", resourceCulture);
            }
        }
        
        internal static string globalCaptionCncNailingSpacingContour {
            get {
                return ResourceManager.GetString("globalCaptionCncNailingSpacingContour", resourceCulture);
            }
        }
        
        internal static string globalCaptionCncNailingSpacingExterior {
            get {
                return ResourceManager.GetString("globalCaptionCncNailingSpacingExterior", resourceCulture);
            }
        }
        
        internal static string globalCaptionCncNailingSpacingInterior {
            get {
                return ResourceManager.GetString("globalCaptionCncNailingSpacingInterior", resourceCulture);
            }
        }
        
        internal static string globalCaptionCncOpeningBottomEdge_Nr3 {
            get {
                return ResourceManager.GetString("globalCaptionCncOpeningBottomEdge_Nr3", resourceCulture);
            }
        }
        
        internal static string globalCaptionCncOpeningEdges_Nr1 {
            get {
                return ResourceManager.GetString("globalCaptionCncOpeningEdges_Nr1", resourceCulture);
            }
        }
        
        internal static string globalCaptionCncOpeningSideEdgeLeft_Nr2 {
            get {
                return ResourceManager.GetString("globalCaptionCncOpeningSideEdgeLeft_Nr2", resourceCulture);
            }
        }
        
        internal static string globalCaptionCncOpeningSideEdgeRight_Nr2 {
            get {
                return ResourceManager.GetString("globalCaptionCncOpeningSideEdgeRight_Nr2", resourceCulture);
            }
        }
        
        internal static string globalCaptionCncOpeningTopEdge_Nr1 {
            get {
                return ResourceManager.GetString("globalCaptionCncOpeningTopEdge_Nr1", resourceCulture);
            }
        }
        
        internal static string globalCaptionCncSheetingEnds_Nr2 {
            get {
                return ResourceManager.GetString("globalCaptionCncSheetingEnds_Nr2", resourceCulture);
            }
        }
        
        internal static string globalCaptionCncSheetingHoles_Nr4 {
            get {
                return ResourceManager.GetString("globalCaptionCncSheetingHoles_Nr4", resourceCulture);
            }
        }
        
        internal static string globalCaptionCncSheetingHoles_Nr5 {
            get {
                return ResourceManager.GetString("globalCaptionCncSheetingHoles_Nr5", resourceCulture);
            }
        }
        
        internal static string globalCaptionCncSheetingSides_Nr3 {
            get {
                return ResourceManager.GetString("globalCaptionCncSheetingSides_Nr3", resourceCulture);
            }
        }
        
        internal static string globalCaptionCncVerticalPanelBottomEnd_Nr5 {
            get {
                return ResourceManager.GetString("globalCaptionCncVerticalPanelBottomEnd_Nr5", resourceCulture);
            }
        }
        
        internal static string globalCaptionCncVerticalPanelTopEnd_Nr4 {
            get {
                return ResourceManager.GetString("globalCaptionCncVerticalPanelTopEnd_Nr4", resourceCulture);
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
        
        internal static string globalCaptionCollectingFrameHosts {
            get {
                return ResourceManager.GetString("globalCaptionCollectingFrameHosts", resourceCulture);
            }
        }
        
        internal static string globalCaptionCollectingFrameHostsFloor {
            get {
                return ResourceManager.GetString("globalCaptionCollectingFrameHostsFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionCollectingFrameHostsRoof {
            get {
                return ResourceManager.GetString("globalCaptionCollectingFrameHostsRoof", resourceCulture);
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
        
        internal static string globalCaptionColumns {
            get {
                return ResourceManager.GetString("globalCaptionColumns", resourceCulture);
            }
        }
        
        internal static string globalCaptionCombineLayers {
            get {
                return ResourceManager.GetString("globalCaptionCombineLayers", resourceCulture);
            }
        }
        
        internal static string globalCaptionComlete {
            get {
                return ResourceManager.GetString("globalCaptionComlete", resourceCulture);
            }
        }
        
        internal static string globalCaptionCommon {
            get {
                return ResourceManager.GetString("globalCaptionCommon", resourceCulture);
            }
        }
        
        internal static string globalCaptionCommonOptions {
            get {
                return ResourceManager.GetString("globalCaptionCommonOptions", resourceCulture);
            }
        }
        
        internal static string globalCaptionCommonSettings {
            get {
                return ResourceManager.GetString("globalCaptionCommonSettings", resourceCulture);
            }
        }
        
        internal static string globalCaptionCommonSettingsForAllConfigurations {
            get {
                return ResourceManager.GetString("globalCaptionCommonSettingsForAllConfigurations", resourceCulture);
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
        
        internal static string globalCaptionConfiguration {
            get {
                return ResourceManager.GetString("globalCaptionConfiguration", resourceCulture);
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
        
        internal static string globalCaptionConfigurationOrOtherDataMisingResolveType {
            get {
                return ResourceManager.GetString("globalCaptionConfigurationOrOtherDataMisingResolveType", resourceCulture);
            }
        }
        
        internal static string globalCaptionConfigurationSettings {
            get {
                return ResourceManager.GetString("globalCaptionConfigurationSettings", resourceCulture);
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
        
        internal static string globalCaptionConnectToTopPlateIfTrimmerToSupportHeaderJoinsWithEndPoints {
            get {
                return ResourceManager.GetString("globalCaptionConnectToTopPlateIfTrimmerToSupportHeaderJoinsWithEndPoints", resourceCulture);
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
        
        internal static string globalCaptionContinue {
            get {
                return ResourceManager.GetString("globalCaptionContinue", resourceCulture);
            }
        }
        
        internal static string globalCaptionContour {
            get {
                return ResourceManager.GetString("globalCaptionContour", resourceCulture);
            }
        }
        
        internal static string globalCaptionControlCode {
            get {
                return ResourceManager.GetString("globalCaptionControlCode", resourceCulture);
            }
        }
        
        internal static string globalCaptionConvertedConfig {
            get {
                return ResourceManager.GetString("globalCaptionConvertedConfig", resourceCulture);
            }
        }
        
        internal static string globalCaptionCoordination {
            get {
                return ResourceManager.GetString("globalCaptionCoordination", resourceCulture);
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
        
        internal static string globalCaptionCopyMaterialFromLayerToElements {
            get {
                return ResourceManager.GetString("globalCaptionCopyMaterialFromLayerToElements", resourceCulture);
            }
        }
        
        internal static string globalCaptionCopyParametersFromAlignedElements {
            get {
                return ResourceManager.GetString("globalCaptionCopyParametersFromAlignedElements", resourceCulture);
            }
        }
        
        internal static string globalCaptionCopyParametersFromHost {
            get {
                return ResourceManager.GetString("globalCaptionCopyParametersFromHost", resourceCulture);
            }
        }
        
        internal static string globalCaptionCoreInsulation {
            get {
                return ResourceManager.GetString("globalCaptionCoreInsulation", resourceCulture);
            }
        }
        
        internal static string globalCaptionCornerBrace {
            get {
                return ResourceManager.GetString("globalCaptionCornerBrace", resourceCulture);
            }
        }
        
        internal static string globalCaptionCount {
            get {
                return ResourceManager.GetString("globalCaptionCount", resourceCulture);
            }
        }
        
        internal static string globalCaptionCountFieldType {
            get {
                return ResourceManager.GetString("globalCaptionCountFieldType", resourceCulture);
            }
        }
        
        internal static string globalCaptionCountOfUncutPlatesThroughOpeningRule {
            get {
                return ResourceManager.GetString("globalCaptionCountOfUncutPlatesThroughOpeningRule", resourceCulture);
            }
        }
        
        internal static string globalCaptionCreateAssemblyViews {
            get {
                return ResourceManager.GetString("globalCaptionCreateAssemblyViews", resourceCulture);
            }
        }
        
        internal static string globalCaptionCreateDetailView {
            get {
                return ResourceManager.GetString("globalCaptionCreateDetailView", resourceCulture);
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
        
        internal static string globalCaptionCreateHorizontalCutDimensions {
            get {
                return ResourceManager.GetString("globalCaptionCreateHorizontalCutDimensions", resourceCulture);
            }
        }
        
        internal static string globalCaptionCreateHorizontalOpeningDimensions {
            get {
                return ResourceManager.GetString("globalCaptionCreateHorizontalOpeningDimensions", resourceCulture);
            }
        }
        
        internal static string globalCaptionCreateNewStudForMostExternalPartOnExternalCorner {
            get {
                return ResourceManager.GetString("globalCaptionCreateNewStudForMostExternalPartOnExternalCorner", resourceCulture);
            }
        }
        
        internal static string globalCaptionCreateNewStudIfMovedByDistanceFromOpeningEdge {
            get {
                return ResourceManager.GetString("globalCaptionCreateNewStudIfMovedByDistanceFromOpeningEdge", resourceCulture);
            }
        }
        
        internal static string globalCaptionCreateNewType {
            get {
                return ResourceManager.GetString("globalCaptionCreateNewType", resourceCulture);
            }
        }
        
        internal static string globalCaptionCreatePartsWithFrameCommand {
            get {
                return ResourceManager.GetString("globalCaptionCreatePartsWithFrameCommand", resourceCulture);
            }
        }
        
        internal static string globalCaptionCreatePartsWithFrameCommandFloor {
            get {
                return ResourceManager.GetString("globalCaptionCreatePartsWithFrameCommandFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionCreatePartsWithFrameCommandRoof {
            get {
                return ResourceManager.GetString("globalCaptionCreatePartsWithFrameCommandRoof", resourceCulture);
            }
        }
        
        internal static string globalCaptionCreateRebarImages {
            get {
                return ResourceManager.GetString("globalCaptionCreateRebarImages", resourceCulture);
            }
        }
        
        internal static string globalCaptionCreateSameAssemblies {
            get {
                return ResourceManager.GetString("globalCaptionCreateSameAssemblies", resourceCulture);
            }
        }
        
        internal static string globalCaptionCreateScheduleViews {
            get {
                return ResourceManager.GetString("globalCaptionCreateScheduleViews", resourceCulture);
            }
        }
        
        internal static string globalCaptionCreateTags {
            get {
                return ResourceManager.GetString("globalCaptionCreateTags", resourceCulture);
            }
        }
        
        internal static string globalCaptionCreateVerticalCutDimensions {
            get {
                return ResourceManager.GetString("globalCaptionCreateVerticalCutDimensions", resourceCulture);
            }
        }
        
        internal static string globalCaptionCreateVerticalOpeningDimensions {
            get {
                return ResourceManager.GetString("globalCaptionCreateVerticalOpeningDimensions", resourceCulture);
            }
        }
        
        internal static string globalCaptionCreateVerticalsInHeaderSill {
            get {
                return ResourceManager.GetString("globalCaptionCreateVerticalsInHeaderSill", resourceCulture);
            }
        }
        
        internal static string globalCaptionCreateView {
            get {
                return ResourceManager.GetString("globalCaptionCreateView", resourceCulture);
            }
        }
        
        internal static string globalCaptionCripples {
            get {
                return ResourceManager.GetString("globalCaptionCripples", resourceCulture);
            }
        }
        
        internal static string globalCaptionCrippleSpacingCentered {
            get {
                return ResourceManager.GetString("globalCaptionCrippleSpacingCentered", resourceCulture);
            }
        }
        
        internal static string globalCaptionCrippleSpacingCenteredCripple {
            get {
                return ResourceManager.GetString("globalCaptionCrippleSpacingCenteredCripple", resourceCulture);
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
        
        internal static string globalCaptionCustomJoin {
            get {
                return ResourceManager.GetString("globalCaptionCustomJoin", resourceCulture);
            }
        }
    }
}
