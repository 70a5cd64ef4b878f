namespace LanmeNo.Revit.FramingExtensions4D.Resources.LanmeNo.Revit.FramingExtensions4D {
 internal partial class Ac_Revit_FramingExtensions4D_MuiResource {
  
  internal static string labelAvoidAllTagOverlap {
   get {
    return ResourceManager.GetString("labelAvoidAllTagOverlap", resourceCulture);
   }
  }
  
  internal static string labelAvoidDuplicates {
   get {
    return ResourceManager.GetString("labelAvoidDuplicates", resourceCulture);
   }
  }
  
  internal static string labelBackElementsInView {
   get {
    return ResourceManager.GetString("labelBackElementsInView", resourceCulture);
   }
  }
  
  internal static string labelBarsParallelToViewPlane {
   get {
    return ResourceManager.GetString("labelBarsParallelToViewPlane", resourceCulture);
   }
  }
  
  internal static string labelBarsPerpendicularToViewPlane {
   get {
    return ResourceManager.GetString("labelBarsPerpendicularToViewPlane", resourceCulture);
   }
  }
  
  internal static string labelBeamLeftSideLayoutMarkTo {
   get {
    return ResourceManager.GetString("labelBeamLeftSideLayoutMarkTo", resourceCulture);
   }
  }
  
  internal static string labelBeamPositionLinesOnConnectedElementsSettings {
   get {
    return ResourceManager.GetString("labelBeamPositionLinesOnConnectedElementsSettings", resourceCulture);
   }
  }
  
  internal static string labelBeamPositionSideLayoutMark {
   get {
    return ResourceManager.GetString("labelBeamPositionSideLayoutMark", resourceCulture);
   }
  }
  
  internal static string labelBeamPositionSideLayoutMarkTo {
   get {
    return ResourceManager.GetString("labelBeamPositionSideLayoutMarkTo", resourceCulture);
   }
  }
  
  internal static string labelBeamRightSideLayoutMarkTo {
   get {
    return ResourceManager.GetString("labelBeamRightSideLayoutMarkTo", resourceCulture);
   }
  }
  
  internal static string labelBeamsWhichCutConnectedElementsAreEvaluated {
   get {
    return ResourceManager.GetString("labelBeamsWhichCutConnectedElementsAreEvaluated", resourceCulture);
   }
  }
  
  internal static string labelBottomAndTopEdges {
   get {
    return ResourceManager.GetString("labelBottomAndTopEdges", resourceCulture);
   }
  }
  
  internal static string labelBottomAndTopRefPlanes {
   get {
    return ResourceManager.GetString("labelBottomAndTopRefPlanes", resourceCulture);
   }
  }
  
  internal static string labelBottomChord {
   get {
    return ResourceManager.GetString("labelBottomChord", resourceCulture);
   }
  }
  
  internal static string labelBottomEdge {
   get {
    return ResourceManager.GetString("labelBottomEdge", resourceCulture);
   }
  }
  
  internal static string labelBottomPlateElementAs {
   get {
    return ResourceManager.GetString("labelBottomPlateElementAs", resourceCulture);
   }
  }
  
  internal static string labelBottomPlatetoHeader {
   get {
    return ResourceManager.GetString("labelBottomPlatetoHeader", resourceCulture);
   }
  }
  
  internal static string labelBottomPlatetoHeaderFloor {
   get {
    return ResourceManager.GetString("labelBottomPlatetoHeaderFloor", resourceCulture);
   }
  }
  
  internal static string labelBottomPlatetoSill {
   get {
    return ResourceManager.GetString("labelBottomPlatetoSill", resourceCulture);
   }
  }
  
  internal static string labelBottomPlatetoSillFloor {
   get {
    return ResourceManager.GetString("labelBottomPlatetoSillFloor", resourceCulture);
   }
  }
  
  internal static string labelBottomPlatetoTopPlate {
   get {
    return ResourceManager.GetString("labelBottomPlatetoTopPlate", resourceCulture);
   }
  }
  
  internal static string labelBottomPlatetoTopPlateFloor {
   get {
    return ResourceManager.GetString("labelBottomPlatetoTopPlateFloor", resourceCulture);
   }
  }
  
  internal static string labelBottomPlatetoTopPlateSupport {
   get {
    return ResourceManager.GetString("labelBottomPlatetoTopPlateSupport", resourceCulture);
   }
  }
  
  internal static string labelBottomPlatetoTopPlateSupportFloor {
   get {
    return ResourceManager.GetString("labelBottomPlatetoTopPlateSupportFloor", resourceCulture);
   }
  }
  
  internal static string labelBottomRefPlane {
   get {
    return ResourceManager.GetString("labelBottomRefPlane", resourceCulture);
   }
  }
  
  internal static string labelBottomSideOfHorizontalSidings {
   get {
    return ResourceManager.GetString("labelBottomSideOfHorizontalSidings", resourceCulture);
   }
  }
  
  internal static string labelBuildInPlace {
   get {
    return ResourceManager.GetString("labelBuildInPlace", resourceCulture);
   }
  }
  
  internal static string labelBuildInPlaceAndLinkToConnected {
   get {
    return ResourceManager.GetString("labelBuildInPlaceAndLinkToConnected", resourceCulture);
   }
  }
  
  internal static string labelBuildInPlaceAndLinkToConnectedFloor {
   get {
    return ResourceManager.GetString("labelBuildInPlaceAndLinkToConnectedFloor", resourceCulture);
   }
  }
  
  internal static string labelBuildTypes {
   get {
    return ResourceManager.GetString("labelBuildTypes", resourceCulture);
   }
  }
  
  internal static string labelBundleName {
   get {
    return ResourceManager.GetString("labelBundleName", resourceCulture);
   }
  }
  
  internal static string labelCalculateTotalSpan {
   get {
    return ResourceManager.GetString("labelCalculateTotalSpan", resourceCulture);
   }
  }
  
  internal static string labelCategory {
   get {
    return ResourceManager.GetString("labelCategory", resourceCulture);
   }
  }
  
  internal static string labelCenterLayoutRotate {
   get {
    return ResourceManager.GetString("labelCenterLayoutRotate", resourceCulture);
   }
  }
  
  internal static string labelCenterRefPlane {
   get {
    return ResourceManager.GetString("labelCenterRefPlane", resourceCulture);
   }
  }
  
  internal static string labelCenterRefPlanes {
   get {
    return ResourceManager.GetString("labelCenterRefPlanes", resourceCulture);
   }
  }
  
  internal static string labelChamferedEnds {
   get {
    return ResourceManager.GetString("labelChamferedEnds", resourceCulture);
   }
  }
  
  internal static string labelChangeTo {
   get {
    return ResourceManager.GetString("labelChangeTo", resourceCulture);
   }
  }
  
  internal static string labelCheckForWallSweepsAndReveals {
   get {
    return ResourceManager.GetString("labelCheckForWallSweepsAndReveals", resourceCulture);
   }
  }
  
  internal static string labelCncConfiguration {
   get {
    return ResourceManager.GetString("labelCncConfiguration", resourceCulture);
   }
  }
  
  internal static string labelCoefficient {
   get {
    return ResourceManager.GetString("labelCoefficient", resourceCulture);
   }
  }
  
  internal static string labelColumnAndFramingJoins {
   get {
    return ResourceManager.GetString("labelColumnAndFramingJoins", resourceCulture);
   }
  }
  
  internal static string labelCommonSettings {
   get {
    return ResourceManager.GetString("labelCommonSettings", resourceCulture);
   }
  }
  
  internal static string labelCompleateSheetsInFirstRow {
   get {
    return ResourceManager.GetString("labelCompleateSheetsInFirstRow", resourceCulture);
   }
  }
  
  internal static string labelComponentName {
   get {
    return ResourceManager.GetString("labelComponentName", resourceCulture);
   }
  }
  
  internal static string labelConfiguration {
   get {
    return ResourceManager.GetString("labelConfiguration", resourceCulture);
   }
  }
  
  internal static string labelConfigurationType {
   get {
    return ResourceManager.GetString("labelConfigurationType", resourceCulture);
   }
  }
  
  internal static string labelConfigurationVisibility {
   get {
    return ResourceManager.GetString("labelConfigurationVisibility", resourceCulture);
   }
  }
  
  internal static string labelConnectedTo {
   get {
    return ResourceManager.GetString("labelConnectedTo", resourceCulture);
   }
  }
  
  internal static string labelConnection {
   get {
    return ResourceManager.GetString("labelConnection", resourceCulture);
   }
  }
  
  internal static string labelConnectRule {
   get {
    return ResourceManager.GetString("labelConnectRule", resourceCulture);
   }
  }
  
  internal static string labelCountOfDeletedModelGroupFrames {
   get {
    return ResourceManager.GetString("labelCountOfDeletedModelGroupFrames", resourceCulture);
   }
  }
  
  internal static string labelCountOfDeletedModelGroupInstances {
   get {
    return ResourceManager.GetString("labelCountOfDeletedModelGroupInstances", resourceCulture);
   }
  }
  
  internal static string labelCountOfModelGroupInstances {
   get {
    return ResourceManager.GetString("labelCountOfModelGroupInstances", resourceCulture);
   }
  }
  
  internal static string labelCountOfSkipedModelGroupInstances {
   get {
    return ResourceManager.GetString("labelCountOfSkipedModelGroupInstances", resourceCulture);
   }
  }
  
  internal static string labelCountOfUpdatedModelGroupFrames {
   get {
    return ResourceManager.GetString("labelCountOfUpdatedModelGroupFrames", resourceCulture);
   }
  }
  
  internal static string labelCountOfUpdatedModelGroupInstances {
   get {
    return ResourceManager.GetString("labelCountOfUpdatedModelGroupInstances", resourceCulture);
   }
  }
  
  internal static string labelCreateTextNotes {
   get {
    return ResourceManager.GetString("labelCreateTextNotes", resourceCulture);
   }
  }
  
  internal static string labelCurrentProject {
   get {
    return ResourceManager.GetString("labelCurrentProject", resourceCulture);
   }
  }
  
  internal static string labelCurtainWallCenterlineIsOnCore {
   get {
    return ResourceManager.GetString("labelCurtainWallCenterlineIsOnCore", resourceCulture);
   }
  }
  
  internal static string labelCustom {
   get {
    return ResourceManager.GetString("labelCustom", resourceCulture);
   }
  }
  
  internal static string labelCutConnectedElementWithDetailType {
   get {
    return ResourceManager.GetString("labelCutConnectedElementWithDetailType", resourceCulture);
   }
  }
  
  internal static string labelCutGeometry {
   get {
    return ResourceManager.GetString("labelCutGeometry", resourceCulture);
   }
  }
  
  internal static string labelCutJoinControls {
   get {
    return ResourceManager.GetString("labelCutJoinControls", resourceCulture);
   }
  }
  
  internal static string labelCutPartsWithHorizontalFrameElements {
   get {
    return ResourceManager.GetString("labelCutPartsWithHorizontalFrameElements", resourceCulture);
   }
  }
  
  internal static string labelCutPartsWithVerticalFrameElements {
   get {
    return ResourceManager.GetString("labelCutPartsWithVerticalFrameElements", resourceCulture);
   }
  }
  
  internal static string labelDcWarnings {
   get {
    return ResourceManager.GetString("labelDcWarnings", resourceCulture);
   }
  }
  
  internal static string labelDeleteCantMakeTypeErrors {
   get {
    return ResourceManager.GetString("labelDeleteCantMakeTypeErrors", resourceCulture);
   }
  }
  
  internal static string labelDetail {
   get {
    return ResourceManager.GetString("labelDetail", resourceCulture);
   }
  }
  
  internal static string labelDetailHostFilter {
   get {
    return ResourceManager.GetString("labelDetailHostFilter", resourceCulture);
   }
  }
  
  internal static string labelDetailImage {
   get {
    return ResourceManager.GetString("labelDetailImage", resourceCulture);
   }
  }
  
  internal static string labelDetailImageMep {
   get {
    return ResourceManager.GetString("labelDetailImageMep", resourceCulture);
   }
  }
  
  internal static string labelDetailMep {
   get {
    return ResourceManager.GetString("labelDetailMep", resourceCulture);
   }
  }
  
  internal static string labelDetailPlacedOnCategoryMep {
   get {
    return ResourceManager.GetString("labelDetailPlacedOnCategoryMep", resourceCulture);
   }
  }
  
  internal static string labelDetailPlacedOnCategoryMepSplit {
   get {
    return ResourceManager.GetString("labelDetailPlacedOnCategoryMepSplit", resourceCulture);
   }
  }
  
  internal static string labelDetailPriority {
   get {
    return ResourceManager.GetString("labelDetailPriority", resourceCulture);
   }
  }
  
  internal static string labelDiagonal {
   get {
    return ResourceManager.GetString("labelDiagonal", resourceCulture);
   }
  }
  
  internal static string labelDiagonalElements {
   get {
    return ResourceManager.GetString("labelDiagonalElements", resourceCulture);
   }
  }
  
  internal static string labelDiagonalWeb {
   get {
    return ResourceManager.GetString("labelDiagonalWeb", resourceCulture);
   }
  }
  
  internal static string labelDimension {
   get {
    return ResourceManager.GetString("labelDimension", resourceCulture);
   }
  }
  
  internal static string labelDimensionCuts {
   get {
    return ResourceManager.GetString("labelDimensionCuts", resourceCulture);
   }
  }
  
  internal static string labelDimensionGrouping {
   get {
    return ResourceManager.GetString("labelDimensionGrouping", resourceCulture);
   }
  }
  
  internal static string labelDimensionLinesByPriority {
   get {
    return ResourceManager.GetString("labelDimensionLinesByPriority", resourceCulture);
   }
  }
  
  internal static string labelDimensionOpenings {
   get {
    return ResourceManager.GetString("labelDimensionOpenings", resourceCulture);
   }
  }
  
  internal static string labelDimensionPosition {
   get {
    return ResourceManager.GetString("labelDimensionPosition", resourceCulture);
   }
  }
  
  internal static string labelDimensionPriority {
   get {
    return ResourceManager.GetString("labelDimensionPriority", resourceCulture);
   }
  }
  
  internal static string labelDimensionTextNoteFormula {
   get {
    return ResourceManager.GetString("labelDimensionTextNoteFormula", resourceCulture);
   }
  }
  
  internal static string labelDimensionTextNoteSettings {
   get {
    return ResourceManager.GetString("labelDimensionTextNoteSettings", resourceCulture);
   }
  }
  
  internal static string labelDimensionType {
   get {
    return ResourceManager.GetString("labelDimensionType", resourceCulture);
   }
  }
  
  internal static string labelDirection {
   get {
    return ResourceManager.GetString("labelDirection", resourceCulture);
   }
  }
  
  internal static string labelDistanceFromCoreFace {
   get {
    return ResourceManager.GetString("labelDistanceFromCoreFace", resourceCulture);
   }
  }
  
  internal static string labelDoNotCheckForAdditionalIntersectionOnSide {
   get {
    return ResourceManager.GetString("labelDoNotCheckForAdditionalIntersectionOnSide", resourceCulture);
   }
  }
  
  internal static string labelDoNotExcludeSplitOffParts {
   get {
    return ResourceManager.GetString("labelDoNotExcludeSplitOffParts", resourceCulture);
   }
  }
  
  internal static string labelDoNotPlaceDetailInPointIfAnotherDetailExists {
   get {
    return ResourceManager.GetString("labelDoNotPlaceDetailInPointIfAnotherDetailExists", resourceCulture);
   }
  }
  
  internal static string labelDontAddReferencesFromTotalMeasurements {
   get {
    return ResourceManager.GetString("labelDontAddReferencesFromTotalMeasurements", resourceCulture);
   }
  }
  
  internal static string labelDoor {
   get {
    return ResourceManager.GetString("labelDoor", resourceCulture);
   }
  }
  
  internal static string labelDoorSide {
   get {
    return ResourceManager.GetString("labelDoorSide", resourceCulture);
   }
  }
  
  internal static string labelDrawNailingLines {
   get {
    return ResourceManager.GetString("labelDrawNailingLines", resourceCulture);
   }
  }
  
  internal static string labelDynamicUpdate {
   get {
    return ResourceManager.GetString("labelDynamicUpdate", resourceCulture);
   }
  }
  
  internal static string labelDynamicUpdateParagraph1 {
   get {
    return ResourceManager.GetString("labelDynamicUpdateParagraph1", resourceCulture);
   }
  }
  
  internal static string labelDynamicUpdateParagraph2 {
   get {
    return ResourceManager.GetString("labelDynamicUpdateParagraph2", resourceCulture);
   }
  }
  
  internal static string labelDynamicUpdateParagraph3 {
   get {
    return ResourceManager.GetString("labelDynamicUpdateParagraph3", resourceCulture);
   }
  }
  
  internal static string labelDynamicUpdateParagraph4 {
   get {
    return ResourceManager.GetString("labelDynamicUpdateParagraph4", resourceCulture);
   }
  }
  
  internal static string labelDynamicUpdateParagraph5 {
   get {
    return ResourceManager.GetString("labelDynamicUpdateParagraph5", resourceCulture);
   }
  }
  
  internal static string labelElement {
   get {
    return ResourceManager.GetString("labelElement", resourceCulture);
   }
  }
  
  internal static string labelElementCategoriesForFilters {
   get {
    return ResourceManager.GetString("labelElementCategoriesForFilters", resourceCulture);
   }
  }
  
  internal static string labelElementSections {
   get {
    return ResourceManager.GetString("labelElementSections", resourceCulture);
   }
  }
  
  internal static string labelElementsInserted {
   get {
    return ResourceManager.GetString("labelElementsInserted", resourceCulture);
   }
  }
  
  internal static string labelElementsInView {
   get {
    return ResourceManager.GetString("labelElementsInView", resourceCulture);
   }
  }
  
  internal static string labelElevation {
   get {
    return ResourceManager.GetString("labelElevation", resourceCulture);
   }
  }
  
  internal static string labelEmpty {
   get {
    return ResourceManager.GetString("labelEmpty", resourceCulture);
   }
  }
  
  internal static string labelEnablePartialOpeningAnalysis {
   get {
    return ResourceManager.GetString("labelEnablePartialOpeningAnalysis", resourceCulture);
   }
  }
  
  internal static string labelEnableSmartDimensionsInSA {
   get {
    return ResourceManager.GetString("labelEnableSmartDimensionsInSA", resourceCulture);
   }
  }
  
  internal static string labelEnableSpecialLayout {
   get {
    return ResourceManager.GetString("labelEnableSpecialLayout", resourceCulture);
   }
  }
  
  internal static string labelEndFixedNumber {
   get {
    return ResourceManager.GetString("labelEndFixedNumber", resourceCulture);
   }
  }
  
  internal static string labelEndOffset {
   get {
    return ResourceManager.GetString("labelEndOffset", resourceCulture);
   }
  }
  
  internal static string labelEndRotate {
   get {
    return ResourceManager.GetString("labelEndRotate", resourceCulture);
   }
  }
  
  internal static string labelEqualSegmentsDimensions {
   get {
    return ResourceManager.GetString("labelEqualSegmentsDimensions", resourceCulture);
   }
  }
  
  internal static string labelExcludeBuildInPlaceElementsForCncMarking {
   get {
    return ResourceManager.GetString("labelExcludeBuildInPlaceElementsForCncMarking", resourceCulture);
   }
  }
  
  internal static string labelExcluded {
   get {
    return ResourceManager.GetString("labelExcluded", resourceCulture);
   }
  }
  
  internal static string labelExterior {
   get {
    return ResourceManager.GetString("labelExterior", resourceCulture);
   }
  }
  
  internal static string labelExtendDimensionTo {
   get {
    return ResourceManager.GetString("labelExtendDimensionTo", resourceCulture);
   }
  }
  
  internal static string labelExteriorSide {
   get {
    return ResourceManager.GetString("labelExteriorSide", resourceCulture);
   }
  }
  
  internal static string labelF1ForMoreInfo {
   get {
    return ResourceManager.GetString("labelF1ForMoreInfo", resourceCulture);
   }
  }
  
  internal static string labelFace {
   get {
    return ResourceManager.GetString("labelFace", resourceCulture);
   }
  }
  
  internal static string labelFamily {
   get {
    return ResourceManager.GetString("labelFamily", resourceCulture);
   }
  }
  
  internal static string labelFamilyAndType {
   get {
    return ResourceManager.GetString("labelFamilyAndType", resourceCulture);
   }
  }
  
  internal static string labelFamilyAndTypeBrowser {
   get {
    return ResourceManager.GetString("labelFamilyAndTypeBrowser", resourceCulture);
   }
  }
  
  internal static string labelFiltering {
   get {
    return ResourceManager.GetString("labelFiltering", resourceCulture);
   }
  }
  
  internal static string labelFilterNearest {
   get {
    return ResourceManager.GetString("labelFilterNearest", resourceCulture);
   }
  }
  
  internal static string labelFindConnectedElementsInDocumentType {
   get {
    return ResourceManager.GetString("labelFindConnectedElementsInDocumentType", resourceCulture);
   }
  }
  
  internal static string labelFirstDimensionOffset {
   get {
    return ResourceManager.GetString("labelFirstDimensionOffset", resourceCulture);
   }
  }
  
  internal static string labelFirstLayerExtension {
   get {
    return ResourceManager.GetString("labelFirstLayerExtension", resourceCulture);
   }
  }
  
  internal static string labelFitOpeningInCompleteSplitSegment {
   get {
    return ResourceManager.GetString("labelFitOpeningInCompleteSplitSegment", resourceCulture);
   }
  }
  
  internal static string labelFixedDistance {
   get {
    return ResourceManager.GetString("labelFixedDistance", resourceCulture);
   }
  }
  
  internal static string labelFixedMaximalSpacing {
   get {
    return ResourceManager.GetString("labelFixedMaximalSpacing", resourceCulture);
   }
  }
  
  internal static string labelFixedNumber {
   get {
    return ResourceManager.GetString("labelFixedNumber", resourceCulture);
   }
  }
  
  internal static string labelFixedNumberAndRelativeToLength {
   get {
    return ResourceManager.GetString("labelFixedNumberAndRelativeToLength", resourceCulture);
   }
  }
  
  internal static string labelFixedSpacing {
   get {
    return ResourceManager.GetString("labelFixedSpacing", resourceCulture);
   }
  }
  
  internal static string labelFlipByProject {
   get {
    return ResourceManager.GetString("labelFlipByProject", resourceCulture);
   }
  }
  
  internal static string labelFlipDimensions {
   get {
    return ResourceManager.GetString("labelFlipDimensions", resourceCulture);
   }
  }
  
  internal static string labelFlipFacing {
   get {
    return ResourceManager.GetString("labelFlipFacing", resourceCulture);
   }
  }
  
  internal static string LabelFlipHand {
   get {
    return ResourceManager.GetString("LabelFlipHand", resourceCulture);
   }
  }
  
  internal static string labelFlipWorkPlane {
   get {
    return ResourceManager.GetString("labelFlipWorkPlane", resourceCulture);
   }
  }
  
  internal static string labelFloorPerimeter {
   get {
    return ResourceManager.GetString("labelFloorPerimeter", resourceCulture);
   }
  }
  
  internal static string labelFMWoodGrade {
   get {
    return ResourceManager.GetString("labelFMWoodGrade", resourceCulture);
   }
  }
  
  internal static string labelFrameLayersByCurrentLayerProfileFloor {
   get {
    return ResourceManager.GetString("labelFrameLayersByCurrentLayerProfileFloor", resourceCulture);
   }
  }
  
  internal static string labelFrameLayersByCurrentLayerProfileRoof {
   get {
    return ResourceManager.GetString("labelFrameLayersByCurrentLayerProfileRoof", resourceCulture);
   }
  }
  
  internal static string labelFrameOpeningsMinimalSizesGroupbox {
   get {
    return ResourceManager.GetString("labelFrameOpeningsMinimalSizesGroupbox", resourceCulture);
   }
  }
  
  internal static string labelFramesFrom {
   get {
    return ResourceManager.GetString("labelFramesFrom", resourceCulture);
   }
  }
  
  internal static string labelFramingConfiguration {
   get {
    return ResourceManager.GetString("labelFramingConfiguration", resourceCulture);
   }
  }
  
  internal static string labelFramingMember {
   get {
    return ResourceManager.GetString("labelFramingMember", resourceCulture);
   }
  }
  
  internal static string labelFramingMemberDescription {
   get {
    return ResourceManager.GetString("labelFramingMemberDescription", resourceCulture);
   }
  }
  
  internal static string labelFramingMemberMark {
   get {
    return ResourceManager.GetString("labelFramingMemberMark", resourceCulture);
   }
  }
  
  internal static string labelFramingMemberType {
   get {
    return ResourceManager.GetString("labelFramingMemberType", resourceCulture);
   }
  }
  
  internal static string labelFreeEndOffset {
   get {
    return ResourceManager.GetString("labelFreeEndOffset", resourceCulture);
   }
  }
  
  internal static string labelFromCenter {
   get {
    return ResourceManager.GetString("labelFromCenter", resourceCulture);
   }
  }
  
  internal static string labelFromLeft {
   get {
    return ResourceManager.GetString("labelFromLeft", resourceCulture);
   }
  }
  
  internal static string labelFromLeftByTop {
   get {
    return ResourceManager.GetString("labelFromLeftByTop", resourceCulture);
   }
  }
  
  internal static string labelFromRight {
   get {
    return ResourceManager.GetString("labelFromRight", resourceCulture);
   }
  }
  
  internal static string labelFrontAndLeftElevation {
   get {
    return ResourceManager.GetString("labelFrontAndLeftElevation", resourceCulture);
   }
  }
  
  internal static string labelFrontBackElements {
   get {
    return ResourceManager.GetString("labelFrontBackElements", resourceCulture);
   }
  }
  
  internal static string labelFrontElementsInView {
   get {
    return ResourceManager.GetString("labelFrontElementsInView", resourceCulture);
   }
  }
  
  internal static string labelFrontElevation {
   get {
    return ResourceManager.GetString("labelFrontElevation", resourceCulture);
   }
  }
  
  internal static string labelFrontView {
   get {
    return ResourceManager.GetString("labelFrontView", resourceCulture);
   }
  }
  
  internal static string labelGap {
   get {
    return ResourceManager.GetString("labelGap", resourceCulture);
   }
  }
  
  internal static string labelGeneral {
   get {
    return ResourceManager.GetString("labelGeneral", resourceCulture);
   }
  }
  
  internal static string labelGenerateNailingLinesBy {
   get {
    return ResourceManager.GetString("labelGenerateNailingLinesBy", resourceCulture);
   }
  }
  
  internal static string labelGenericOpenings {
   get {
    return ResourceManager.GetString("labelGenericOpenings", resourceCulture);
   }
  }
  
  internal static string labelGrainDirection {
   get {
    return ResourceManager.GetString("labelGrainDirection", resourceCulture);
   }
  }
  
  internal static string labelGroupElementsBy {
   get {
    return ResourceManager.GetString("labelGroupElementsBy", resourceCulture);
   }
  }
  
  internal static string labelGrouping {
   get {
    return ResourceManager.GetString("labelGrouping", resourceCulture);
   }
  }
  
  internal static string labelGroupingOverride {
   get {
    return ResourceManager.GetString("labelGroupingOverride", resourceCulture);
   }
  }
  
  internal static string labelHeadertoTopPlate {
   get {
    return ResourceManager.GetString("labelHeadertoTopPlate", resourceCulture);
   }
  }
  
  internal static string labelHeadertoTopPlateFloor {
   get {
    return ResourceManager.GetString("labelHeadertoTopPlateFloor", resourceCulture);
   }
  }
  
  internal static string labelHeight {
   get {
    return ResourceManager.GetString("labelHeight", resourceCulture);
   }
  }
  
  internal static string labelHeightOfText {
   get {
    return ResourceManager.GetString("labelHeightOfText", resourceCulture);
   }
  }
  
  internal static string labelHideLineBasedSmartDetailsTreeItems {
   get {
    return ResourceManager.GetString("labelHideLineBasedSmartDetailsTreeItems", resourceCulture);
   }
  }
  
  internal static string labelHideOldOptions {
   get {
    return ResourceManager.GetString("labelHideOldOptions", resourceCulture);
   }
  }
  
  internal static string labelHideUnusedTabs {
   get {
    return ResourceManager.GetString("labelHideUnusedTabs", resourceCulture);
   }
  }
  
  internal static string labelHorizontal {
   get {
    return ResourceManager.GetString("labelHorizontal", resourceCulture);
   }
  }
  
  internal static string labelHorizontalDimension {
   get {
    return ResourceManager.GetString("labelHorizontalDimension", resourceCulture);
   }
  }
  
  internal static string labelHorizontalDimensionMultiplier {
   get {
    return ResourceManager.GetString("labelHorizontalDimensionMultiplier", resourceCulture);
   }
  }
  
  internal static string labelHorizontalDistanceFrom {
   get {
    return ResourceManager.GetString("labelHorizontalDistanceFrom", resourceCulture);
   }
  }
  
  internal static string labelHorizontalDivisionOffset {
   get {
    return ResourceManager.GetString("labelHorizontalDivisionOffset", resourceCulture);
   }
  }
  
  internal static string labelHorizontalDivisionProfileAlongFlip {
   get {
    return ResourceManager.GetString("labelHorizontalDivisionProfileAlongFlip", resourceCulture);
   }
  }
  
  internal static string labelHorizontalDivisionProfileMirror {
   get {
    return ResourceManager.GetString("labelHorizontalDivisionProfileMirror", resourceCulture);
   }
  }
  
  internal static string labelHorizontalElements {
   get {
    return ResourceManager.GetString("labelHorizontalElements", resourceCulture);
   }
  }
  
  internal static string labelHorizontalSplitByElementSplitParameter {
   get {
    return ResourceManager.GetString("labelHorizontalSplitByElementSplitParameter", resourceCulture);
   }
  }
  
  internal static string labelHorizontalSplitOnOpeningSide {
   get {
    return ResourceManager.GetString("labelHorizontalSplitOnOpeningSide", resourceCulture);
   }
  }
  
  internal static string labelHorizontalTotalDimensionPosition {
   get {
    return ResourceManager.GetString("labelHorizontalTotalDimensionPosition", resourceCulture);
   }
  }
  
  internal static string labelHorizontalTotalDimensionSide {
   get {
    return ResourceManager.GetString("labelHorizontalTotalDimensionSide", resourceCulture);
   }
  }
  
  internal static string labelInclucdeInsideKings {
   get {
    return ResourceManager.GetString("labelInclucdeInsideKings", resourceCulture);
   }
  }
  
  internal static string labelInclude {
   get {
    return ResourceManager.GetString("labelInclude", resourceCulture);
   }
  }
  
  internal static string labelIncludeGrids {
   get {
    return ResourceManager.GetString("labelIncludeGrids", resourceCulture);
   }
  }
  
  internal static string labelIncludeInTotalMeasure {
   get {
    return ResourceManager.GetString("labelIncludeInTotalMeasure", resourceCulture);
   }
  }
  
  internal static string labelIncludeLevels {
   get {
    return ResourceManager.GetString("labelIncludeLevels", resourceCulture);
   }
  }
  
  internal static string labelIncludeSecondaryStudSystemToPartSplitAsBlockCenter {
   get {
    return ResourceManager.GetString("labelIncludeSecondaryStudSystemToPartSplitAsBlockCenter", resourceCulture);
   }
  }
  
  internal static string labelIncludingPartsWithDifferentEdges {
   get {
    return ResourceManager.GetString("labelIncludingPartsWithDifferentEdges", resourceCulture);
   }
  }
  
  internal static string labelInfo {
   get {
    return ResourceManager.GetString("labelInfo", resourceCulture);
   }
  }
  
  internal static string labelInsertAtStartEnd {
   get {
    return ResourceManager.GetString("labelInsertAtStartEnd", resourceCulture);
   }
  }
  
  internal static string labelInsertDetails {
   get {
    return ResourceManager.GetString("labelInsertDetails", resourceCulture);
   }
  }
  
  internal static string labelInterior {
   get {
    return ResourceManager.GetString("labelInterior", resourceCulture);
   }
  }
  
  internal static string labelInteriorOffset {
   get {
    return ResourceManager.GetString("labelInteriorOffset", resourceCulture);
   }
  }
  
  internal static string labelIntersectionCategory {
   get {
    return ResourceManager.GetString("labelIntersectionCategory", resourceCulture);
   }
  }
  
  internal static string labelIntersectionDetailImage {
   get {
    return ResourceManager.GetString("labelIntersectionDetailImage", resourceCulture);
   }
  }
  
  internal static string labelIntersectionFamilyAndType {
   get {
    return ResourceManager.GetString("labelIntersectionFamilyAndType", resourceCulture);
   }
  }
  
  internal static string labelIntersectionFamilyTypeFilter {
   get {
    return ResourceManager.GetString("labelIntersectionFamilyTypeFilter", resourceCulture);
   }
  }
  
  internal static string labelInvalid {
   get {
    return ResourceManager.GetString("labelInvalid", resourceCulture);
   }
  }
 }
}
