namespace LanmeNo.Revit.FramingExtensions4D.Resources.LanmeNo.Revit.FramingExtensions4D {
    internal partial class Ac_Revit_FramingExtensions4D_MuiResource {
        
        internal static string globalCaptionParameterName {
            get {
                return ResourceManager.GetString("globalCaptionParameterName", resourceCulture);
            }
        }
        
        internal static string globalCaptionParametersDependOnConfigurationName {
            get {
                return ResourceManager.GetString("globalCaptionParametersDependOnConfigurationName", resourceCulture);
            }
        }
        
        internal static string globalCaptionParent {
            get {
                return ResourceManager.GetString("globalCaptionParent", resourceCulture);
            }
        }
        
        internal static string globalCaptionPart {
            get {
                return ResourceManager.GetString("globalCaptionPart", resourceCulture);
            }
        }
        
        internal static string globalCaptionPartAssemblyIncludePartsFromOtherLayerIfOverlapsByPercentage {
            get {
                return ResourceManager.GetString("globalCaptionPartAssemblyIncludePartsFromOtherLayerIfOverlapsByPercentage", resourceCulture);
            }
        }
        
        internal static string globalCaptionPartCncNailing {
            get {
                return ResourceManager.GetString("globalCaptionPartCncNailing", resourceCulture);
            }
        }
        
        internal static string globalCaptionPartDimensions {
            get {
                return ResourceManager.GetString("globalCaptionPartDimensions", resourceCulture);
            }
        }
        
        internal static string globalCaptionPartLayout {
            get {
                return ResourceManager.GetString("globalCaptionPartLayout", resourceCulture);
            }
        }
        
        internal static string globalCaptionPartOpenings {
            get {
                return ResourceManager.GetString("globalCaptionPartOpenings", resourceCulture);
            }
        }
        
        internal static string globalCaptionParts {
            get {
                return ResourceManager.GetString("globalCaptionParts", resourceCulture);
            }
        }
        
        internal static string globalCaptionPartSettingsForm {
            get {
                return ResourceManager.GetString("globalCaptionPartSettingsForm", resourceCulture);
            }
        }
        
        internal static string globalCaptionPartsNumberingSetup {
            get {
                return ResourceManager.GetString("globalCaptionPartsNumberingSetup", resourceCulture);
            }
        }
        
        internal static string globalCaptionPartsSortMark {
            get {
                return ResourceManager.GetString("globalCaptionPartsSortMark", resourceCulture);
            }
        }
        
        internal static string globalCaptionPerform {
            get {
                return ResourceManager.GetString("globalCaptionPerform", resourceCulture);
            }
        }
        
        internal static string globalCaptionPerimeter {
            get {
                return ResourceManager.GetString("globalCaptionPerimeter", resourceCulture);
            }
        }
        
        internal static string globalCaptionPersistConfigurationAssemblyWasCreatedWith {
            get {
                return ResourceManager.GetString("globalCaptionPersistConfigurationAssemblyWasCreatedWith", resourceCulture);
            }
        }
        
        internal static string globalCaptionPersonalConfigurations {
            get {
                return ResourceManager.GetString("globalCaptionPersonalConfigurations", resourceCulture);
            }
        }
        
        internal static string globalCaptionPipeAccessories {
            get {
                return ResourceManager.GetString("globalCaptionPipeAccessories", resourceCulture);
            }
        }
        
        internal static string globalCaptionPipeAccessory {
            get {
                return ResourceManager.GetString("globalCaptionPipeAccessory", resourceCulture);
            }
        }
        
        internal static string globalCaptionPipeCurves {
            get {
                return ResourceManager.GetString("globalCaptionPipeCurves", resourceCulture);
            }
        }
        
        internal static string globalCaptionPipeFittings {
            get {
                return ResourceManager.GetString("globalCaptionPipeFittings", resourceCulture);
            }
        }
        
        internal static string globalCaptionPipes {
            get {
                return ResourceManager.GetString("globalCaptionPipes", resourceCulture);
            }
        }
        
        internal static string globalCaptionPlaceAll {
            get {
                return ResourceManager.GetString("globalCaptionPlaceAll", resourceCulture);
            }
        }
        
        internal static string globalCaptionPlacementDirection {
            get {
                return ResourceManager.GetString("globalCaptionPlacementDirection", resourceCulture);
            }
        }
        
        internal static string globalCaptionPlaceStudsByContainers {
            get {
                return ResourceManager.GetString("globalCaptionPlaceStudsByContainers", resourceCulture);
            }
        }
        
        internal static string globalCaptionPlaster {
            get {
                return ResourceManager.GetString("globalCaptionPlaster", resourceCulture);
            }
        }
        
        internal static string globalCaptionPlate {
            get {
                return ResourceManager.GetString("globalCaptionPlate", resourceCulture);
            }
        }
        
        internal static string globalCaptionPlateCutsStud {
            get {
                return ResourceManager.GetString("globalCaptionPlateCutsStud", resourceCulture);
            }
        }
        
        internal static string globalCaptionPlateCutsStudFloor {
            get {
                return ResourceManager.GetString("globalCaptionPlateCutsStudFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionPlateFloor {
            get {
                return ResourceManager.GetString("globalCaptionPlateFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionPlatePlateCutType {
            get {
                return ResourceManager.GetString("globalCaptionPlatePlateCutType", resourceCulture);
            }
        }
        
        internal static string globalCaptionPlatePlateCutTypeFloor {
            get {
                return ResourceManager.GetString("globalCaptionPlatePlateCutTypeFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionPlatesAndRimJoists {
            get {
                return ResourceManager.GetString("globalCaptionPlatesAndRimJoists", resourceCulture);
            }
        }
        
        internal static string globalCaptionPlatesConfigTab {
            get {
                return ResourceManager.GetString("globalCaptionPlatesConfigTab", resourceCulture);
            }
        }
        
        internal static string globalCaptionPlateSplitParameters {
            get {
                return ResourceManager.GetString("globalCaptionPlateSplitParameters", resourceCulture);
            }
        }
        
        internal static string globalCaptionPlateSplitParametersFloor {
            get {
                return ResourceManager.GetString("globalCaptionPlateSplitParametersFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionPleaseSelectConfiguration {
            get {
                return ResourceManager.GetString("globalCaptionPleaseSelectConfiguration", resourceCulture);
            }
        }
        
        internal static string globalCaptionPleaseSelectSheetsConfiguration {
            get {
                return ResourceManager.GetString("globalCaptionPleaseSelectSheetsConfiguration", resourceCulture);
            }
        }
        
        internal static string globalCaptionPleaseSelectSmartDimensionConfiguration {
            get {
                return ResourceManager.GetString("globalCaptionPleaseSelectSmartDimensionConfiguration", resourceCulture);
            }
        }
        
        internal static string globalCaptionPlumbing {
            get {
                return ResourceManager.GetString("globalCaptionPlumbing", resourceCulture);
            }
        }
        
        internal static string globalCaptionPlumbingFixtures {
            get {
                return ResourceManager.GetString("globalCaptionPlumbingFixtures", resourceCulture);
            }
        }
        
        internal static string globalCaptionPlxSlx {
            get {
                return ResourceManager.GetString("globalCaptionPlxSlx", resourceCulture);
            }
        }
        
        internal static string globalCaptionPointFaceBasedDetails {
            get {
                return ResourceManager.GetString("globalCaptionPointFaceBasedDetails", resourceCulture);
            }
        }
        
        internal static string globalCaptionPosition {
            get {
                return ResourceManager.GetString("globalCaptionPosition", resourceCulture);
            }
        }
        
        internal static string globalCaptionPreassembled {
            get {
                return ResourceManager.GetString("globalCaptionPreassembled", resourceCulture);
            }
        }
        
        internal static string globalCaptionPreassembledOpening {
            get {
                return ResourceManager.GetString("globalCaptionPreassembledOpening", resourceCulture);
            }
        }
        
        internal static string globalCaptionPrefix {
            get {
                return ResourceManager.GetString("globalCaptionPrefix", resourceCulture);
            }
        }
        
        internal static string globalCaptionPrefixBy {
            get {
                return ResourceManager.GetString("globalCaptionPrefixBy", resourceCulture);
            }
        }
        
        internal static string globalCaptionPreventAddingOpeningSplitLinesForParts {
            get {
                return ResourceManager.GetString("globalCaptionPreventAddingOpeningSplitLinesForParts", resourceCulture);
            }
        }
        
        internal static string globalCaptionProcessingOneOfFrameHosts {
            get {
                return ResourceManager.GetString("globalCaptionProcessingOneOfFrameHosts", resourceCulture);
            }
        }
        
        internal static string globalCaptionrameDiagonalNoggingPlacementType {
            get {
                return ResourceManager.GetString("globalCaptionrameDiagonalNoggingPlacementType", resourceCulture);
            }
        }
        
        internal static string globalCaptionrameHostJoinTypeFilter {
            get {
                return ResourceManager.GetString("globalCaptionrameHostJoinTypeFilter", resourceCulture);
            }
        }
        
        internal static string globalCaptionrameNoggingBayPossition {
            get {
                return ResourceManager.GetString("globalCaptionrameNoggingBayPossition", resourceCulture);
            }
        }
        
        internal static string globalCaptionrameNoggingBayPossitionDiagonalNoggings {
            get {
                return ResourceManager.GetString("globalCaptionrameNoggingBayPossitionDiagonalNoggings", resourceCulture);
            }
        }
        
        internal static string globalCaptionReactIfFrameHostBottomIsAttachedExteriorWalls {
            get {
                return ResourceManager.GetString("globalCaptionReactIfFrameHostBottomIsAttachedExteriorWalls", resourceCulture);
            }
        }
        
        internal static string globalCaptionReactIfFrameHostBottomIsAttachedInteriorWalls {
            get {
                return ResourceManager.GetString("globalCaptionReactIfFrameHostBottomIsAttachedInteriorWalls", resourceCulture);
            }
        }
        
        internal static string globalCaptionReactIfFrameHostIsAttachedExteriorWalls {
            get {
                return ResourceManager.GetString("globalCaptionReactIfFrameHostIsAttachedExteriorWalls", resourceCulture);
            }
        }
        
        internal static string globalCaptionReactIfFrameHostIsAttachedInteriorWalls {
            get {
                return ResourceManager.GetString("globalCaptionReactIfFrameHostIsAttachedInteriorWalls", resourceCulture);
            }
        }
        
        internal static string globalCaptionRebar {
            get {
                return ResourceManager.GetString("globalCaptionRebar", resourceCulture);
            }
        }
        
        internal static string globalCaptionRecalculateFrameHostEndOffsetByBisectionAngle {
            get {
                return ResourceManager.GetString("globalCaptionRecalculateFrameHostEndOffsetByBisectionAngle", resourceCulture);
            }
        }
        
        internal static string globalCaptionRecalculateFrameHostEndOffsetByBisectionSlope {
            get {
                return ResourceManager.GetString("globalCaptionRecalculateFrameHostEndOffsetByBisectionSlope", resourceCulture);
            }
        }
        
        internal static string globalCaptionRecalculateFrameHostEndOffsetByConnectionAngle {
            get {
                return ResourceManager.GetString("globalCaptionRecalculateFrameHostEndOffsetByConnectionAngle", resourceCulture);
            }
        }
        
        internal static string globalCaptionRecalculateFrameHostEndOffsetByConnectionSlope {
            get {
                return ResourceManager.GetString("globalCaptionRecalculateFrameHostEndOffsetByConnectionSlope", resourceCulture);
            }
        }
        
        internal static string globalCaptionRecalculateFrameHostEndOffsetByMainFrameStud {
            get {
                return ResourceManager.GetString("globalCaptionRecalculateFrameHostEndOffsetByMainFrameStud", resourceCulture);
            }
        }
        
        internal static string globalCaptionRecalculateOpeningProfileAfterOffset {
            get {
                return ResourceManager.GetString("globalCaptionRecalculateOpeningProfileAfterOffset", resourceCulture);
            }
        }
        
        internal static string globalCaptionRecalculateSideStudOffsetByBisectingAngle {
            get {
                return ResourceManager.GetString("globalCaptionRecalculateSideStudOffsetByBisectingAngle", resourceCulture);
            }
        }
        
        internal static string globalCaptionRecalculateSideStudOffsetByConnectionAngle {
            get {
                return ResourceManager.GetString("globalCaptionRecalculateSideStudOffsetByConnectionAngle", resourceCulture);
            }
        }
        
        internal static string globalCaptionRecalculateVConnections {
            get {
                return ResourceManager.GetString("globalCaptionRecalculateVConnections", resourceCulture);
            }
        }
        
        internal static string globalCaptionRect {
            get {
                return ResourceManager.GetString("globalCaptionRect", resourceCulture);
            }
        }
        
        internal static string globalCaptionReintersectStudsWithPlatesSolidsFloor {
            get {
                return ResourceManager.GetString("globalCaptionReintersectStudsWithPlatesSolidsFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionRelativeToLength {
            get {
                return ResourceManager.GetString("globalCaptionRelativeToLength", resourceCulture);
            }
        }
        
        internal static string globalCaptionRemove {
            get {
                return ResourceManager.GetString("globalCaptionRemove", resourceCulture);
            }
        }
        
        internal static string globalCaptionRemoveItem {
            get {
                return ResourceManager.GetString("globalCaptionRemoveItem", resourceCulture);
            }
        }
        
        internal static string globalCaptionReport {
            get {
                return ResourceManager.GetString("globalCaptionReport", resourceCulture);
            }
        }
        
        internal static string globalCaptionResolution {
            get {
                return ResourceManager.GetString("globalCaptionResolution", resourceCulture);
            }
        }
        
        internal static string globalCaptionReverseFloorTopBottom {
            get {
                return ResourceManager.GetString("globalCaptionReverseFloorTopBottom", resourceCulture);
            }
        }
        
        internal static string globalCaptionReverseGenericModelTopBottom {
            get {
                return ResourceManager.GetString("globalCaptionReverseGenericModelTopBottom", resourceCulture);
            }
        }
        
        internal static string globalCaptionReverseWallsFrontBack {
            get {
                return ResourceManager.GetString("globalCaptionReverseWallsFrontBack", resourceCulture);
            }
        }
        
        internal static string globalCaptionReverseWallsFrontBackFloor {
            get {
                return ResourceManager.GetString("globalCaptionReverseWallsFrontBackFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionRevitParameter {
            get {
                return ResourceManager.GetString("globalCaptionRevitParameter", resourceCulture);
            }
        }
        
        internal static string globalCaptionRidgeStud {
            get {
                return ResourceManager.GetString("globalCaptionRidgeStud", resourceCulture);
            }
        }
        
        internal static string globalCaptionRidgeStudFloor {
            get {
                return ResourceManager.GetString("globalCaptionRidgeStudFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionRidgeType {
            get {
                return ResourceManager.GetString("globalCaptionRidgeType", resourceCulture);
            }
        }
        
        internal static string globalCaptionRight {
            get {
                return ResourceManager.GetString("globalCaptionRight", resourceCulture);
            }
        }
        
        internal static string globalCaptionRightByIntersectionPointBased {
            get {
                return ResourceManager.GetString("globalCaptionRightByIntersectionPointBased", resourceCulture);
            }
        }
        
        internal static string globalCaptionRightByIntersectionPointBasedSelf {
            get {
                return ResourceManager.GetString("globalCaptionRightByIntersectionPointBasedSelf", resourceCulture);
            }
        }
        
        internal static string globalCaptionRightFace {
            get {
                return ResourceManager.GetString("globalCaptionRightFace", resourceCulture);
            }
        }
        
        internal static string globalCaptionRightOffset {
            get {
                return ResourceManager.GetString("globalCaptionRightOffset", resourceCulture);
            }
        }
        
        internal static string globalCaptionRightSide {
            get {
                return ResourceManager.GetString("globalCaptionRightSide", resourceCulture);
            }
        }
        
        internal static string globalCaptionRightSideRotateType {
            get {
                return ResourceManager.GetString("globalCaptionRightSideRotateType", resourceCulture);
            }
        }
        
        internal static string globalCaptionRightToLeft {
            get {
                return ResourceManager.GetString("globalCaptionRightToLeft", resourceCulture);
            }
        }
        
        internal static string globalCaptionRimBatten {
            get {
                return ResourceManager.GetString("globalCaptionRimBatten", resourceCulture);
            }
        }
        
        internal static string globalCaptionRoof {
            get {
                return ResourceManager.GetString("globalCaptionRoof", resourceCulture);
            }
        }
        
        internal static string globalCaptionRoofs {
            get {
                return ResourceManager.GetString("globalCaptionRoofs", resourceCulture);
            }
        }
        
        internal static string globalCaptionRoofTrusses {
            get {
                return ResourceManager.GetString("globalCaptionRoofTrusses", resourceCulture);
            }
        }
        
        internal static string globalCaptionRooms {
            get {
                return ResourceManager.GetString("globalCaptionRooms", resourceCulture);
            }
        }
        
        internal static string globalCaptionRotate {
            get {
                return ResourceManager.GetString("globalCaptionRotate", resourceCulture);
            }
        }
        
        internal static string globalCaptionRotate180 {
            get {
                return ResourceManager.GetString("globalCaptionRotate180", resourceCulture);
            }
        }
        
        internal static string globalCaptionRotate180Clockwise {
            get {
                return ResourceManager.GetString("globalCaptionRotate180Clockwise", resourceCulture);
            }
        }
        
        internal static string globalCaptionRotate180CounterClockwise {
            get {
                return ResourceManager.GetString("globalCaptionRotate180CounterClockwise", resourceCulture);
            }
        }
        
        internal static string globalCaptionRotate180Second {
            get {
                return ResourceManager.GetString("globalCaptionRotate180Second", resourceCulture);
            }
        }
        
        internal static string globalCaptionRotate180VisibleForVerticalElementsInWoodTools {
            get {
                return ResourceManager.GetString("globalCaptionRotate180VisibleForVerticalElementsInWoodTools", resourceCulture);
            }
        }
        
        internal static string globalCaptionRotate90 {
            get {
                return ResourceManager.GetString("globalCaptionRotate90", resourceCulture);
            }
        }
        
        internal static string globalCaptionRotate90Clockwise {
            get {
                return ResourceManager.GetString("globalCaptionRotate90Clockwise", resourceCulture);
            }
        }
        
        internal static string globalCaptionRotate90CounterClockwise {
            get {
                return ResourceManager.GetString("globalCaptionRotate90CounterClockwise", resourceCulture);
            }
        }
        
        internal static string globalCaptionRotateBySlope {
            get {
                return ResourceManager.GetString("globalCaptionRotateBySlope", resourceCulture);
            }
        }
        
        internal static string globalCaptionRotatedPlatesNailingConfigTab {
            get {
                return ResourceManager.GetString("globalCaptionRotatedPlatesNailingConfigTab", resourceCulture);
            }
        }
        
        internal static string globalCaptionRotatedStud {
            get {
                return ResourceManager.GetString("globalCaptionRotatedStud", resourceCulture);
            }
        }
        
        internal static string globalCaptionRotatedStudFloor {
            get {
                return ResourceManager.GetString("globalCaptionRotatedStudFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionRotatedTopPlateNailedWithStuds {
            get {
                return ResourceManager.GetString("globalCaptionRotatedTopPlateNailedWithStuds", resourceCulture);
            }
        }
        
        internal static string globalCaptionRotateMinus180 {
            get {
                return ResourceManager.GetString("globalCaptionRotateMinus180", resourceCulture);
            }
        }
        
        internal static string globalCaptionRotateMinus90 {
            get {
                return ResourceManager.GetString("globalCaptionRotateMinus90", resourceCulture);
            }
        }
        
        internal static string globalCaptionRotateRoofSpanDirection90DegreeClockwiseFloor {
            get {
                return ResourceManager.GetString("globalCaptionRotateRoofSpanDirection90DegreeClockwiseFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionRotateRoofSpanDirection90DegreeClockwiseRoof {
            get {
                return ResourceManager.GetString("globalCaptionRotateRoofSpanDirection90DegreeClockwiseRoof", resourceCulture);
            }
        }
        
        internal static string globalCaptionRotateSlopedElements {
            get {
                return ResourceManager.GetString("globalCaptionRotateSlopedElements", resourceCulture);
            }
        }
        
        internal static string globalCaptionRotateStudToAlignWebWithSideOfFrame {
            get {
                return ResourceManager.GetString("globalCaptionRotateStudToAlignWebWithSideOfFrame", resourceCulture);
            }
        }
        
        internal static string globalCaptionRotateViews {
            get {
                return ResourceManager.GetString("globalCaptionRotateViews", resourceCulture);
            }
        }
        
        internal static string globalCaptionRotateViewsRoof {
            get {
                return ResourceManager.GetString("globalCaptionRotateViewsRoof", resourceCulture);
            }
        }
        
        internal static string globalCaptionRound {
            get {
                return ResourceManager.GetString("globalCaptionRound", resourceCulture);
            }
        }
        
        internal static string globalCaptionRule {
            get {
                return ResourceManager.GetString("globalCaptionRule", resourceCulture);
            }
        }
        
        internal static string globalCaptionSameStartEndStudOffset {
            get {
                return ResourceManager.GetString("globalCaptionSameStartEndStudOffset", resourceCulture);
            }
        }
        
        internal static string globalCaptionSave {
            get {
                return ResourceManager.GetString("globalCaptionSave", resourceCulture);
            }
        }
        
        internal static string globalCaptionSaveAndClose {
            get {
                return ResourceManager.GetString("globalCaptionSaveAndClose", resourceCulture);
            }
        }
        
        internal static string globalCaptionSaveAs {
            get {
                return ResourceManager.GetString("globalCaptionSaveAs", resourceCulture);
            }
        }
        
        internal static string globalCaptionSaveToDatabase {
            get {
                return ResourceManager.GetString("globalCaptionSaveToDatabase", resourceCulture);
            }
        }
        
        internal static string globalCaptionScheduleInstanceViewTemplateType {
            get {
                return ResourceManager.GetString("globalCaptionScheduleInstanceViewTemplateType", resourceCulture);
            }
        }
        
        internal static string globalCaptionSchedules {
            get {
                return ResourceManager.GetString("globalCaptionSchedules", resourceCulture);
            }
        }
        
        internal static string globalCaptionScheduleTemplate {
            get {
                return ResourceManager.GetString("globalCaptionScheduleTemplate", resourceCulture);
            }
        }
        
        internal static string globalCaptionScheduleViewTemplateType {
            get {
                return ResourceManager.GetString("globalCaptionScheduleViewTemplateType", resourceCulture);
            }
        }
        
        internal static string globalCaptionSearchingDistanceMinMax {
            get {
                return ResourceManager.GetString("globalCaptionSearchingDistanceMinMax", resourceCulture);
            }
        }
        
        internal static string globalCaptionSeatTop {
            get {
                return ResourceManager.GetString("globalCaptionSeatTop", resourceCulture);
            }
        }
        
        internal static string globalCaptionSeatTopCover {
            get {
                return ResourceManager.GetString("globalCaptionSeatTopCover", resourceCulture);
            }
        }
        
        internal static string globalCaptionSeatTopStirrup {
            get {
                return ResourceManager.GetString("globalCaptionSeatTopStirrup", resourceCulture);
            }
        }
        
        internal static string globalCaptionSecondaryFrameNailing {
            get {
                return ResourceManager.GetString("globalCaptionSecondaryFrameNailing", resourceCulture);
            }
        }
        
        internal static string globalCaptionSecondInnerLayer {
            get {
                return ResourceManager.GetString("globalCaptionSecondInnerLayer", resourceCulture);
            }
        }
        
        internal static string globalCaptionSecondInnerLayerFloor {
            get {
                return ResourceManager.GetString("globalCaptionSecondInnerLayerFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionSecondInnerProfile {
            get {
                return ResourceManager.GetString("globalCaptionSecondInnerProfile", resourceCulture);
            }
        }
        
        internal static string globalCaptionSecondLayer {
            get {
                return ResourceManager.GetString("globalCaptionSecondLayer", resourceCulture);
            }
        }
        
        internal static string globalCaptionSecondOuterLayer {
            get {
                return ResourceManager.GetString("globalCaptionSecondOuterLayer", resourceCulture);
            }
        }
        
        internal static string globalCaptionSecondOuterLayerFloor {
            get {
                return ResourceManager.GetString("globalCaptionSecondOuterLayerFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionSecondOuterProfile {
            get {
                return ResourceManager.GetString("globalCaptionSecondOuterProfile", resourceCulture);
            }
        }
        
        internal static string globalCaptionSecondRowTrimmerPosition {
            get {
                return ResourceManager.GetString("globalCaptionSecondRowTrimmerPosition", resourceCulture);
            }
        }
        
        internal static string globalCaptionSection {
            get {
                return ResourceManager.GetString("globalCaptionSection", resourceCulture);
            }
        }
        
        internal static string globalCaptionSections {
            get {
                return ResourceManager.GetString("globalCaptionSections", resourceCulture);
            }
        }
        
        internal static string globalCaptionSectionView {
            get {
                return ResourceManager.GetString("globalCaptionSectionView", resourceCulture);
            }
        }
        
        internal static string globalCaptionSelectAreaCalculationMethod {
            get {
                return ResourceManager.GetString("globalCaptionSelectAreaCalculationMethod", resourceCulture);
            }
        }
        
        internal static string globalCaptionSelectCatalogForLoading {
            get {
                return ResourceManager.GetString("globalCaptionSelectCatalogForLoading", resourceCulture);
            }
        }
        
        internal static string globalCaptionSelectConfiguration {
            get {
                return ResourceManager.GetString("globalCaptionSelectConfiguration", resourceCulture);
            }
        }
        
        internal static string globalCaptionSelectElementAddDetails {
            get {
                return ResourceManager.GetString("globalCaptionSelectElementAddDetails", resourceCulture);
            }
        }
        
        internal static string globalCaptionSelectFamilyType {
            get {
                return ResourceManager.GetString("globalCaptionSelectFamilyType", resourceCulture);
            }
        }
        
        internal static string globalCaptionSelectFrameHostToJoinOpenings {
            get {
                return ResourceManager.GetString("globalCaptionSelectFrameHostToJoinOpenings", resourceCulture);
            }
        }
        
        internal static string globalCaptionSelection {
            get {
                return ResourceManager.GetString("globalCaptionSelection", resourceCulture);
            }
        }
        
        internal static string globalCaptionSelectLineBasedElement {
            get {
                return ResourceManager.GetString("globalCaptionSelectLineBasedElement", resourceCulture);
            }
        }
        
        internal static string globalCaptionSelectModelLines {
            get {
                return ResourceManager.GetString("globalCaptionSelectModelLines", resourceCulture);
            }
        }
        
        internal static string globalCaptionSelectPart {
            get {
                return ResourceManager.GetString("globalCaptionSelectPart", resourceCulture);
            }
        }
        
        internal static string globalCaptionSelectSATemplateProject {
            get {
                return ResourceManager.GetString("globalCaptionSelectSATemplateProject", resourceCulture);
            }
        }
        
        internal static string globalCaptionSelectTagType {
            get {
                return ResourceManager.GetString("globalCaptionSelectTagType", resourceCulture);
            }
        }
        
        internal static string globalCaptionSelectTemplateProject {
            get {
                return ResourceManager.GetString("globalCaptionSelectTemplateProject", resourceCulture);
            }
        }
        
        internal static string globalCaptionSelectType {
            get {
                return ResourceManager.GetString("globalCaptionSelectType", resourceCulture);
            }
        }
        
        internal static string globalCaptionSeparateCustomJoinConfigsByFrameType {
            get {
                return ResourceManager.GetString("globalCaptionSeparateCustomJoinConfigsByFrameType", resourceCulture);
            }
        }
        
        internal static string globalCaptionSettings {
            get {
                return ResourceManager.GetString("globalCaptionSettings", resourceCulture);
            }
        }
        
        internal static string globalCaptionSharedCompanyConfigurations {
            get {
                return ResourceManager.GetString("globalCaptionSharedCompanyConfigurations", resourceCulture);
            }
        }
        
        internal static string globalCaptionSharedCompanyProject {
            get {
                return ResourceManager.GetString("globalCaptionSharedCompanyProject", resourceCulture);
            }
        }
        
        internal static string globalCaptionSharedTemplateFile {
            get {
                return ResourceManager.GetString("globalCaptionSharedTemplateFile", resourceCulture);
            }
        }
        
        internal static string globalCaptionSharedTemplateFileGeneric {
            get {
                return ResourceManager.GetString("globalCaptionSharedTemplateFileGeneric", resourceCulture);
            }
        }
        
        internal static string globalCaptionSheathingCncNailing {
            get {
                return ResourceManager.GetString("globalCaptionSheathingCncNailing", resourceCulture);
            }
        }
        
        internal static string globalCaptionSheathingLayout {
            get {
                return ResourceManager.GetString("globalCaptionSheathingLayout", resourceCulture);
            }
        }
        
        internal static string globalCaptionSheathingMark {
            get {
                return ResourceManager.GetString("globalCaptionSheathingMark", resourceCulture);
            }
        }
        
        internal static string globalCaptionSheathingQualityMarkTab {
            get {
                return ResourceManager.GetString("globalCaptionSheathingQualityMarkTab", resourceCulture);
            }
        }
        
        internal static string globalCaptionSheathingTag {
            get {
                return ResourceManager.GetString("globalCaptionSheathingTag", resourceCulture);
            }
        }
        
        internal static string globalCaptionSheatingDimensions {
            get {
                return ResourceManager.GetString("globalCaptionSheatingDimensions", resourceCulture);
            }
        }
        
        internal static string globalCaptionSheetingFrontBack {
            get {
                return ResourceManager.GetString("globalCaptionSheetingFrontBack", resourceCulture);
            }
        }
        
        internal static string globalCaptionSheetingFrontBackFloor {
            get {
                return ResourceManager.GetString("globalCaptionSheetingFrontBackFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionSheetName {
            get {
                return ResourceManager.GetString("globalCaptionSheetName", resourceCulture);
            }
        }
        
        internal static string globalCaptionSheetNumberPostfix {
            get {
                return ResourceManager.GetString("globalCaptionSheetNumberPostfix", resourceCulture);
            }
        }
        
        internal static string globalCaptionSheetNumberPrefix {
            get {
                return ResourceManager.GetString("globalCaptionSheetNumberPrefix", resourceCulture);
            }
        }
        
        internal static string globalCaptionSheets {
            get {
                return ResourceManager.GetString("globalCaptionSheets", resourceCulture);
            }
        }
        
        internal static string globalCaptionSheetTemplate {
            get {
                return ResourceManager.GetString("globalCaptionSheetTemplate", resourceCulture);
            }
        }
        
        internal static string globalCaptionSheetViewSettings {
            get {
                return ResourceManager.GetString("globalCaptionSheetViewSettings", resourceCulture);
            }
        }
        
        internal static string globalCaptionShorten {
            get {
                return ResourceManager.GetString("globalCaptionShorten", resourceCulture);
            }
        }
        
        internal static string globalCaptionShorthenSectionViews {
            get {
                return ResourceManager.GetString("globalCaptionShorthenSectionViews", resourceCulture);
            }
        }
        
        internal static string globalCaptionSideStudOffset {
            get {
                return ResourceManager.GetString("globalCaptionSideStudOffset", resourceCulture);
            }
        }
        
        internal static string globalCaptionSideToSideStudOffset {
            get {
                return ResourceManager.GetString("globalCaptionSideToSideStudOffset", resourceCulture);
            }
        }
        
        internal static string globalCaptionSideToSideStudOffsetSecond {
            get {
                return ResourceManager.GetString("globalCaptionSideToSideStudOffsetSecond", resourceCulture);
            }
        }
        
        internal static string globalCaptionSiding {
            get {
                return ResourceManager.GetString("globalCaptionSiding", resourceCulture);
            }
        }
        
        internal static string globalCaptionSidingNailingConfig {
            get {
                return ResourceManager.GetString("globalCaptionSidingNailingConfig", resourceCulture);
            }
        }
        
        internal static string globalCaptionSill {
            get {
                return ResourceManager.GetString("globalCaptionSill", resourceCulture);
            }
        }
    }
}
