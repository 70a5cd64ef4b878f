#pragma warning disable

namespace LanmeNo.Revit.FramingExtensions4D.Resources.LanmeNo.Revit.FramingExtensions4D {
    internal partial class Ac_Revit_FramingExtensions4D_MuiResource {
        
        internal static string labelSideElements {
            get {
                return ResourceManager.GetString("labelSideElements", resourceCulture);
            }
        }
        
        internal static string labelSideElementsInView {
            get {
                return ResourceManager.GetString("labelSideElementsInView", resourceCulture);
            }
        }
        
        internal static string labelSideOfFrame {
            get {
                return ResourceManager.GetString("labelSideOfFrame", resourceCulture);
            }
        }
        
        internal static string labelSideOffset {
            get {
                return ResourceManager.GetString("labelSideOffset", resourceCulture);
            }
        }
        
        internal static string labelSidingFilter {
            get {
                return ResourceManager.GetString("labelSidingFilter", resourceCulture);
            }
        }
        
        internal static string labelSilltoHeader {
            get {
                return ResourceManager.GetString("labelSilltoHeader", resourceCulture);
            }
        }
        
        internal static string labelSilltoHeaderFloor {
            get {
                return ResourceManager.GetString("labelSilltoHeaderFloor", resourceCulture);
            }
        }
        
        internal static string labelSilltoSplittedHeader {
            get {
                return ResourceManager.GetString("labelSilltoSplittedHeader", resourceCulture);
            }
        }
        
        internal static string labelSilltoSplittedHeaderFloor {
            get {
                return ResourceManager.GetString("labelSilltoSplittedHeaderFloor", resourceCulture);
            }
        }
        
        internal static string labelSilltoTopPlate {
            get {
                return ResourceManager.GetString("labelSilltoTopPlate", resourceCulture);
            }
        }
        
        internal static string labelSilltoTopPlateFloor {
            get {
                return ResourceManager.GetString("labelSilltoTopPlateFloor", resourceCulture);
            }
        }
        
        internal static string labelSimpleSplitInOneRound {
            get {
                return ResourceManager.GetString("labelSimpleSplitInOneRound", resourceCulture);
            }
        }
        
        internal static string labelSleeperNumber {
            get {
                return ResourceManager.GetString("labelSleeperNumber", resourceCulture);
            }
        }
        
        internal static string labelSmartAssemblies {
            get {
                return ResourceManager.GetString("labelSmartAssemblies", resourceCulture);
            }
        }
        
        internal static string labelSmartConnectionsSelectConfigurationGroup {
            get {
                return ResourceManager.GetString("labelSmartConnectionsSelectConfigurationGroup", resourceCulture);
            }
        }
        
        internal static string labelSmartDetailConfiguration {
            get {
                return ResourceManager.GetString("labelSmartDetailConfiguration", resourceCulture);
            }
        }
        
        internal static string labelSmartDetailsCanBeInserted {
            get {
                return ResourceManager.GetString("labelSmartDetailsCanBeInserted", resourceCulture);
            }
        }
        
        internal static string labelSmartDetailsPossibleCategories {
            get {
                return ResourceManager.GetString("labelSmartDetailsPossibleCategories", resourceCulture);
            }
        }
        
        internal static string labelSmartDetailsSelectConfiguration {
            get {
                return ResourceManager.GetString("labelSmartDetailsSelectConfiguration", resourceCulture);
            }
        }
        
        internal static string labelSmartDetailsSelectConfigurationGroup {
            get {
                return ResourceManager.GetString("labelSmartDetailsSelectConfigurationGroup", resourceCulture);
            }
        }
        
        internal static string labelSmartDetailsSelectSplitConfiguration {
            get {
                return ResourceManager.GetString("labelSmartDetailsSelectSplitConfiguration", resourceCulture);
            }
        }
        
        internal static string labelSmartDetailsSelectSplitConfigurationGroup {
            get {
                return ResourceManager.GetString("labelSmartDetailsSelectSplitConfigurationGroup", resourceCulture);
            }
        }
        
        internal static string labelSmartDetailsSplitCanBeInserted {
            get {
                return ResourceManager.GetString("labelSmartDetailsSplitCanBeInserted", resourceCulture);
            }
        }
        
        internal static string labelSolidFaceEdge {
            get {
                return ResourceManager.GetString("labelSolidFaceEdge", resourceCulture);
            }
        }
        
        internal static string labelSomeDetailsHasDetailsOnThem {
            get {
                return ResourceManager.GetString("labelSomeDetailsHasDetailsOnThem", resourceCulture);
            }
        }
        
        internal static string labelSomeDetailsPredefined {
            get {
                return ResourceManager.GetString("labelSomeDetailsPredefined", resourceCulture);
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
        
        internal static string labelSpecies {
            get {
                return ResourceManager.GetString("labelSpecies", resourceCulture);
            }
        }
        
        internal static string labelSplitAtStud {
            get {
                return ResourceManager.GetString("labelSplitAtStud", resourceCulture);
            }
        }
        
        internal static string labelSplitAtStudFloor {
            get {
                return ResourceManager.GetString("labelSplitAtStudFloor", resourceCulture);
            }
        }
        
        internal static string labelSplitByElementSplitParameterOnlyIfCrossesBounds {
            get {
                return ResourceManager.GetString("labelSplitByElementSplitParameterOnlyIfCrossesBounds", resourceCulture);
            }
        }
        
        internal static string labelSplitByParameterByPriority {
            get {
                return ResourceManager.GetString("labelSplitByParameterByPriority", resourceCulture);
            }
        }
        
        internal static string labelSplitBySmartWallsLogicAfterFrameFinishedSplitting {
            get {
                return ResourceManager.GetString("labelSplitBySmartWallsLogicAfterFrameFinishedSplitting", resourceCulture);
            }
        }
        
        internal static string labelSplitBySteepedBottomRidge {
            get {
                return ResourceManager.GetString("labelSplitBySteepedBottomRidge", resourceCulture);
            }
        }
        
        internal static string labelSplitBySteepedTopRidge {
            get {
                return ResourceManager.GetString("labelSplitBySteepedTopRidge", resourceCulture);
            }
        }
        
        internal static string labelSplitCropRegion {
            get {
                return ResourceManager.GetString("labelSplitCropRegion", resourceCulture);
            }
        }
        
        internal static string labelSplitDimensionOnEqualSegments {
            get {
                return ResourceManager.GetString("labelSplitDimensionOnEqualSegments", resourceCulture);
            }
        }
        
        internal static string labelSplitEndOffset {
            get {
                return ResourceManager.GetString("labelSplitEndOffset", resourceCulture);
            }
        }
        
        internal static string labelSplitMep {
            get {
                return ResourceManager.GetString("labelSplitMep", resourceCulture);
            }
        }
        
        internal static string labelSplitOnOpeningSide {
            get {
                return ResourceManager.GetString("labelSplitOnOpeningSide", resourceCulture);
            }
        }
        
        internal static string labelSplitPartByCustomDivisionProfile {
            get {
                return ResourceManager.GetString("labelSplitPartByCustomDivisionProfile", resourceCulture);
            }
        }
        
        internal static string labelSplitPartPriority {
            get {
                return ResourceManager.GetString("labelSplitPartPriority", resourceCulture);
            }
        }
        
        internal static string labelSplitPriority {
            get {
                return ResourceManager.GetString("labelSplitPriority", resourceCulture);
            }
        }
        
        internal static string labelSplittedSilltoHeader {
            get {
                return ResourceManager.GetString("labelSplittedSilltoHeader", resourceCulture);
            }
        }
        
        internal static string labelSplittedSilltoHeaderFloor {
            get {
                return ResourceManager.GetString("labelSplittedSilltoHeaderFloor", resourceCulture);
            }
        }
        
        internal static string labelSplittedSilltoSplittedHeader {
            get {
                return ResourceManager.GetString("labelSplittedSilltoSplittedHeader", resourceCulture);
            }
        }
        
        internal static string labelSplittedSilltoSplittedHeaderFloor {
            get {
                return ResourceManager.GetString("labelSplittedSilltoSplittedHeaderFloor", resourceCulture);
            }
        }
        
        internal static string labelSplitWithOffsetFromEnd {
            get {
                return ResourceManager.GetString("labelSplitWithOffsetFromEnd", resourceCulture);
            }
        }
        
        internal static string labelStartAndEndConnections {
            get {
                return ResourceManager.GetString("labelStartAndEndConnections", resourceCulture);
            }
        }
        
        internal static string labelStartAndEndFixedNumbers {
            get {
                return ResourceManager.GetString("labelStartAndEndFixedNumbers", resourceCulture);
            }
        }
        
        internal static string labelStartFixedNumber {
            get {
                return ResourceManager.GetString("labelStartFixedNumber", resourceCulture);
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
        
        internal static string labelStraight {
            get {
                return ResourceManager.GetString("labelStraight", resourceCulture);
            }
        }
        
        internal static string labelStructuralFramingJoins {
            get {
                return ResourceManager.GetString("labelStructuralFramingJoins", resourceCulture);
            }
        }
        
        internal static string labelStructureSelection {
            get {
                return ResourceManager.GetString("labelStructureSelection", resourceCulture);
            }
        }
        
        internal static string labelStud {
            get {
                return ResourceManager.GetString("labelStud", resourceCulture);
            }
        }
        
        internal static string labelStudFilters {
            get {
                return ResourceManager.GetString("labelStudFilters", resourceCulture);
            }
        }
        
        internal static string labelStuds {
            get {
                return ResourceManager.GetString("labelStuds", resourceCulture);
            }
        }
        
        internal static string labelSuffix {
            get {
                return ResourceManager.GetString("labelSuffix", resourceCulture);
            }
        }
        
        internal static string labelSymbolicRulePreview {
            get {
                return ResourceManager.GetString("labelSymbolicRulePreview", resourceCulture);
            }
        }
        
        internal static string labelSystemOpenings {
            get {
                return ResourceManager.GetString("labelSystemOpenings", resourceCulture);
            }
        }
        
        internal static string labelTagCategory {
            get {
                return ResourceManager.GetString("labelTagCategory", resourceCulture);
            }
        }
        
        internal static string labelTagSymbol {
            get {
                return ResourceManager.GetString("labelTagSymbol", resourceCulture);
            }
        }
        
        internal static string labelText {
            get {
                return ResourceManager.GetString("labelText", resourceCulture);
            }
        }
        
        internal static string labelTextCrossMeasOffset {
            get {
                return ResourceManager.GetString("labelTextCrossMeasOffset", resourceCulture);
            }
        }
        
        internal static string labelTextNote {
            get {
                return ResourceManager.GetString("labelTextNote", resourceCulture);
            }
        }
        
        internal static string labelTextNoteParameter {
            get {
                return ResourceManager.GetString("labelTextNoteParameter", resourceCulture);
            }
        }
        
        internal static string labelTextNoteParameter1 {
            get {
                return ResourceManager.GetString("labelTextNoteParameter1", resourceCulture);
            }
        }
        
        internal static string labelTextNotePosition {
            get {
                return ResourceManager.GetString("labelTextNotePosition", resourceCulture);
            }
        }
        
        internal static string labelTextNoteSettings {
            get {
                return ResourceManager.GetString("labelTextNoteSettings", resourceCulture);
            }
        }
        
        internal static string labelTextNoteText {
            get {
                return ResourceManager.GetString("labelTextNoteText", resourceCulture);
            }
        }
        
        internal static string labelTextNoteType {
            get {
                return ResourceManager.GetString("labelTextNoteType", resourceCulture);
            }
        }
        
        internal static string labelTextPosition {
            get {
                return ResourceManager.GetString("labelTextPosition", resourceCulture);
            }
        }
        
        internal static string labelTextPositionOffset {
            get {
                return ResourceManager.GetString("labelTextPositionOffset", resourceCulture);
            }
        }
        
        internal static string labelTextSize {
            get {
                return ResourceManager.GetString("labelTextSize", resourceCulture);
            }
        }
        
        internal static string labelThisElementsSplitsOtherNoggings {
            get {
                return ResourceManager.GetString("labelThisElementsSplitsOtherNoggings", resourceCulture);
            }
        }
        
        internal static string labelThreeSteps {
            get {
                return ResourceManager.GetString("labelThreeSteps", resourceCulture);
            }
        }
        
        internal static string labelTopAndBottomElementFaces {
            get {
                return ResourceManager.GetString("labelTopAndBottomElementFaces", resourceCulture);
            }
        }
        
        internal static string labelTopBottom {
            get {
                return ResourceManager.GetString("labelTopBottom", resourceCulture);
            }
        }
        
        internal static string labelTopBottomConnections {
            get {
                return ResourceManager.GetString("labelTopBottomConnections", resourceCulture);
            }
        }
        
        internal static string labelTopBottomOwnNestedConnections {
            get {
                return ResourceManager.GetString("labelTopBottomOwnNestedConnections", resourceCulture);
            }
        }
        
        internal static string labelTopBottomVirtualIntersection {
            get {
                return ResourceManager.GetString("labelTopBottomVirtualIntersection", resourceCulture);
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
        
        internal static string labelTopEdge {
            get {
                return ResourceManager.GetString("labelTopEdge", resourceCulture);
            }
        }
        
        internal static string labelTopPlateElementAs {
            get {
                return ResourceManager.GetString("labelTopPlateElementAs", resourceCulture);
            }
        }
        
        internal static string labelTopRefPlane {
            get {
                return ResourceManager.GetString("labelTopRefPlane", resourceCulture);
            }
        }
        
        internal static string labelTopSideOfHorizontalSidings {
            get {
                return ResourceManager.GetString("labelTopSideOfHorizontalSidings", resourceCulture);
            }
        }
        
        internal static string labelTotalDiagonalDimension {
            get {
                return ResourceManager.GetString("labelTotalDiagonalDimension", resourceCulture);
            }
        }
        
        internal static string labelTotalDimension {
            get {
                return ResourceManager.GetString("labelTotalDimension", resourceCulture);
            }
        }
        
        internal static string labelTotalDimensionSide {
            get {
                return ResourceManager.GetString("labelTotalDimensionSide", resourceCulture);
            }
        }
        
        internal static string labelTotalOfCheckedFrameHosts {
            get {
                return ResourceManager.GetString("labelTotalOfCheckedFrameHosts", resourceCulture);
            }
        }
        
        internal static string labelTotalOfCheckedFrameHostsFloor {
            get {
                return ResourceManager.GetString("labelTotalOfCheckedFrameHostsFloor", resourceCulture);
            }
        }
        
        internal static string labelTotalOfCheckedFrameHostsRoof {
            get {
                return ResourceManager.GetString("labelTotalOfCheckedFrameHostsRoof", resourceCulture);
            }
        }
        
        internal static string labelTotalThickness {
            get {
                return ResourceManager.GetString("labelTotalThickness", resourceCulture);
            }
        }
        
        internal static string labelTotalWithoutWarningsOfCheckedFrameHosts {
            get {
                return ResourceManager.GetString("labelTotalWithoutWarningsOfCheckedFrameHosts", resourceCulture);
            }
        }
        
        internal static string labelTotalWithoutWarningsOfCheckedFrameHostsFloor {
            get {
                return ResourceManager.GetString("labelTotalWithoutWarningsOfCheckedFrameHostsFloor", resourceCulture);
            }
        }
        
        internal static string labelTotalWithoutWarningsOfCheckedFrameHostsRoof {
            get {
                return ResourceManager.GetString("labelTotalWithoutWarningsOfCheckedFrameHostsRoof", resourceCulture);
            }
        }
        
        internal static string labelTotalWithWarningsOfCheckedFrameHosts {
            get {
                return ResourceManager.GetString("labelTotalWithWarningsOfCheckedFrameHosts", resourceCulture);
            }
        }
        
        internal static string labelTotalWithWarningsOfCheckedFrameHostsFloor {
            get {
                return ResourceManager.GetString("labelTotalWithWarningsOfCheckedFrameHostsFloor", resourceCulture);
            }
        }
        
        internal static string labelTotalWithWarningsOfCheckedFrameHostsRoof {
            get {
                return ResourceManager.GetString("labelTotalWithWarningsOfCheckedFrameHostsRoof", resourceCulture);
            }
        }
        
        internal static string labelTreatOverlapingRoundHolesAsInner {
            get {
                return ResourceManager.GetString("labelTreatOverlapingRoundHolesAsInner", resourceCulture);
            }
        }
        
        internal static string labelTreatRoundEdgeHolesAsInner {
            get {
                return ResourceManager.GetString("labelTreatRoundEdgeHolesAsInner", resourceCulture);
            }
        }
        
        internal static string labelType {
            get {
                return ResourceManager.GetString("labelType", resourceCulture);
            }
        }
        
        internal static string labelType1 {
            get {
                return ResourceManager.GetString("labelType1", resourceCulture);
            }
        }
        
        internal static string labelType2 {
            get {
                return ResourceManager.GetString("labelType2", resourceCulture);
            }
        }
        
        internal static string labelTypeID {
            get {
                return ResourceManager.GetString("labelTypeID", resourceCulture);
            }
        }
        
        internal static string labelTypeName {
            get {
                return ResourceManager.GetString("labelTypeName", resourceCulture);
            }
        }
        
        internal static string labelUseEqualityFormula {
            get {
                return ResourceManager.GetString("labelUseEqualityFormula", resourceCulture);
            }
        }
        
        internal static string labelUseOnlyIntersectionFamily {
            get {
                return ResourceManager.GetString("labelUseOnlyIntersectionFamily", resourceCulture);
            }
        }
        
        internal static string labelUseSortMarkToolConfigurations {
            get {
                return ResourceManager.GetString("labelUseSortMarkToolConfigurations", resourceCulture);
            }
        }
        
        internal static string labelUseUserSortMarkConfigurations {
            get {
                return ResourceManager.GetString("labelUseUserSortMarkConfigurations", resourceCulture);
            }
        }
        
        internal static string labelUShape {
            get {
                return ResourceManager.GetString("labelUShape", resourceCulture);
            }
        }
        
        internal static string labelUShape90 {
            get {
                return ResourceManager.GetString("labelUShape90", resourceCulture);
            }
        }
        
        internal static string labelUShapeInverted {
            get {
                return ResourceManager.GetString("labelUShapeInverted", resourceCulture);
            }
        }
        
        internal static string labelValidationLayersMustHaveMaterialAssigned {
            get {
                return ResourceManager.GetString("labelValidationLayersMustHaveMaterialAssigned", resourceCulture);
            }
        }
        
        internal static string labelValidationLayersMustHaveMaterialAssignedFloor {
            get {
                return ResourceManager.GetString("labelValidationLayersMustHaveMaterialAssignedFloor", resourceCulture);
            }
        }
        
        internal static string labelValidationLayersMustHaveMaterialAssignedRoof {
            get {
                return ResourceManager.GetString("labelValidationLayersMustHaveMaterialAssignedRoof", resourceCulture);
            }
        }
        
        internal static string labelValidationMaximalOpeningHeight {
            get {
                return ResourceManager.GetString("labelValidationMaximalOpeningHeight", resourceCulture);
            }
        }
        
        internal static string labelValidationMaximalOpeningWidth {
            get {
                return ResourceManager.GetString("labelValidationMaximalOpeningWidth", resourceCulture);
            }
        }
        
        internal static string labelValidationMaxProfileHeight {
            get {
                return ResourceManager.GetString("labelValidationMaxProfileHeight", resourceCulture);
            }
        }
        
        internal static string labelValidationMinimalGapBetweenOpenings {
            get {
                return ResourceManager.GetString("labelValidationMinimalGapBetweenOpenings", resourceCulture);
            }
        }
        
        internal static string labelValidationMinimalOpeningGapAtInnerCorner {
            get {
                return ResourceManager.GetString("labelValidationMinimalOpeningGapAtInnerCorner", resourceCulture);
            }
        }
        
        internal static string labelValidationProfileIsNotRectangle {
            get {
                return ResourceManager.GetString("labelValidationProfileIsNotRectangle", resourceCulture);
            }
        }
        
        internal static string labelValue {
            get {
                return ResourceManager.GetString("labelValue", resourceCulture);
            }
        }
        
        internal static string labelVertical {
            get {
                return ResourceManager.GetString("labelVertical", resourceCulture);
            }
        }
        
        internal static string labelVerticalDimension {
            get {
                return ResourceManager.GetString("labelVerticalDimension", resourceCulture);
            }
        }
        
        internal static string labelVerticalDimensionMultiplier {
            get {
                return ResourceManager.GetString("labelVerticalDimensionMultiplier", resourceCulture);
            }
        }
        
        internal static string labelVerticalDistanceFrom {
            get {
                return ResourceManager.GetString("labelVerticalDistanceFrom", resourceCulture);
            }
        }
        
        internal static string labelVerticalDivisionOffset {
            get {
                return ResourceManager.GetString("labelVerticalDivisionOffset", resourceCulture);
            }
        }
        
        internal static string labelVerticalDivisionProfileAlongFlip {
            get {
                return ResourceManager.GetString("labelVerticalDivisionProfileAlongFlip", resourceCulture);
            }
        }
        
        internal static string labelVerticalDivisionProfileMirror {
            get {
                return ResourceManager.GetString("labelVerticalDivisionProfileMirror", resourceCulture);
            }
        }
        
        internal static string labelVerticalElements {
            get {
                return ResourceManager.GetString("labelVerticalElements", resourceCulture);
            }
        }
        
        internal static string labelVerticalGap {
            get {
                return ResourceManager.GetString("labelVerticalGap", resourceCulture);
            }
        }
        
        internal static string labelVerticalParallelElementBelowAbove {
            get {
                return ResourceManager.GetString("labelVerticalParallelElementBelowAbove", resourceCulture);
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
        
        internal static string labelVerticalSplitThrougOpeningLimits {
            get {
                return ResourceManager.GetString("labelVerticalSplitThrougOpeningLimits", resourceCulture);
            }
        }
        
        internal static string labelVerticalTotalDimensionPosition {
            get {
                return ResourceManager.GetString("labelVerticalTotalDimensionPosition", resourceCulture);
            }
        }
        
        internal static string labelVerticalWeb {
            get {
                return ResourceManager.GetString("labelVerticalWeb", resourceCulture);
            }
        }
        
        internal static string labelVisible {
            get {
                return ResourceManager.GetString("labelVisible", resourceCulture);
            }
        }
        
        internal static string labelVisualExternalQuality {
            get {
                return ResourceManager.GetString("labelVisualExternalQuality", resourceCulture);
            }
        }
        
        internal static string labelVisualInternalQuality {
            get {
                return ResourceManager.GetString("labelVisualInternalQuality", resourceCulture);
            }
        }
        
        internal static string labelWallJoins {
            get {
                return ResourceManager.GetString("labelWallJoins", resourceCulture);
            }
        }
        
        internal static string labelWallJoinsSubType {
            get {
                return ResourceManager.GetString("labelWallJoinsSubType", resourceCulture);
            }
        }
        
        internal static string labelWarnings {
            get {
                return ResourceManager.GetString("labelWarnings", resourceCulture);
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
        
        internal static string labelWillBeRemoved {
            get {
                return ResourceManager.GetString("labelWillBeRemoved", resourceCulture);
            }
        }
        
        internal static string labelWindow {
            get {
                return ResourceManager.GetString("labelWindow", resourceCulture);
            }
        }
        
        internal static string labelWindowSide {
            get {
                return ResourceManager.GetString("labelWindowSide", resourceCulture);
            }
        }
        
        internal static string labelWritePossitionForCncMark {
            get {
                return ResourceManager.GetString("labelWritePossitionForCncMark", resourceCulture);
            }
        }
        
        internal static string lableOvelrapingRoundHolesCommandType {
            get {
                return ResourceManager.GetString("lableOvelrapingRoundHolesCommandType", resourceCulture);
            }
        }
        
        internal static string lableRoundHolesCommandType {
            get {
                return ResourceManager.GetString("lableRoundHolesCommandType", resourceCulture);
            }
        }
        
        internal static string listItemSelect {
            get {
                return ResourceManager.GetString("listItemSelect", resourceCulture);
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
        
        internal static string messageApplyingAssemblySheetTemplate {
            get {
                return ResourceManager.GetString("messageApplyingAssemblySheetTemplate", resourceCulture);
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
        
        internal static string messageCannotComputeCommonPlane {
            get {
                return ResourceManager.GetString("messageCannotComputeCommonPlane", resourceCulture);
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
        
        internal static string messageCollectingAssemblyMembers {
            get {
                return ResourceManager.GetString("messageCollectingAssemblyMembers", resourceCulture);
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
        
        internal static string messageConfigurationContainsDuplicateItems {
            get {
                return ResourceManager.GetString("messageConfigurationContainsDuplicateItems", resourceCulture);
            }
        }
        
        internal static string messageConfigurationContainsDuplicateItemsSheets {
            get {
                return ResourceManager.GetString("messageConfigurationContainsDuplicateItemsSheets", resourceCulture);
            }
        }
        
        internal static string messageCopiedElementsAddedToFrame {
            get {
                return ResourceManager.GetString("messageCopiedElementsAddedToFrame", resourceCulture);
            }
        }
        
        internal static string messageCreatingAssembly {
            get {
                return ResourceManager.GetString("messageCreatingAssembly", resourceCulture);
            }
        }
        
        internal static string messageCreatingAssemblyDetailViews {
            get {
                return ResourceManager.GetString("messageCreatingAssemblyDetailViews", resourceCulture);
            }
        }
        
        internal static string messageCreatingAssemblyDimensions {
            get {
                return ResourceManager.GetString("messageCreatingAssemblyDimensions", resourceCulture);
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
    }
}
