namespace LanmeNo.Revit.Extentions.Resources.LanmeNo.Revit.Extentions {
    internal partial class Ac_Revit_Extentions_MuiResource {
        
        internal static string labelElementCount {
            get {
                return ResourceManager.GetString("labelElementCount", resourceCulture);
            }
        }
        
        internal static string labelElementGrouping {
            get {
                return ResourceManager.GetString("labelElementGrouping", resourceCulture);
            }
        }
        
        internal static string labelElements {
            get {
                return ResourceManager.GetString("labelElements", resourceCulture);
            }
        }
        
        internal static string labelElementsSystem {
            get {
                return ResourceManager.GetString("labelElementsSystem", resourceCulture);
            }
        }
        
        internal static string labelEverything {
            get {
                return ResourceManager.GetString("labelEverything", resourceCulture);
            }
        }
        
        internal static string labelExcludeRoomsNames {
            get {
                return ResourceManager.GetString("labelExcludeRoomsNames", resourceCulture);
            }
        }
        
        internal static string labelExterior {
            get {
                return ResourceManager.GetString("labelExterior", resourceCulture);
            }
        }
        
        internal static string labelFamily {
            get {
                return ResourceManager.GetString("labelFamily", resourceCulture);
            }
        }
        
        internal static string labelFamilyTypes {
            get {
                return ResourceManager.GetString("labelFamilyTypes", resourceCulture);
            }
        }
        
        internal static string labelFilter {
            get {
                return ResourceManager.GetString("labelFilter", resourceCulture);
            }
        }
        
        internal static string labelFilterConfiguration {
            get {
                return ResourceManager.GetString("labelFilterConfiguration", resourceCulture);
            }
        }
        
        internal static string labelFloors {
            get {
                return ResourceManager.GetString("labelFloors", resourceCulture);
            }
        }
        
        internal static string labelFloorsMaterial {
            get {
                return ResourceManager.GetString("labelFloorsMaterial", resourceCulture);
            }
        }
        
        internal static string labelFooterType {
            get {
                return ResourceManager.GetString("labelFooterType", resourceCulture);
            }
        }
        
        internal static string labelGraphics {
            get {
                return ResourceManager.GetString("labelGraphics", resourceCulture);
            }
        }
        
        internal static string labelGroupedByParameter {
            get {
                return ResourceManager.GetString("labelGroupedByParameter", resourceCulture);
            }
        }
        
        internal static string labelHeaderTextAlignment {
            get {
                return ResourceManager.GetString("labelHeaderTextAlignment", resourceCulture);
            }
        }
        
        internal static string labelHeaderTextType {
            get {
                return ResourceManager.GetString("labelHeaderTextType", resourceCulture);
            }
        }
        
        internal static string labelHeading {
            get {
                return ResourceManager.GetString("labelHeading", resourceCulture);
            }
        }
        
        internal static string labelHeight {
            get {
                return ResourceManager.GetString("labelHeight", resourceCulture);
            }
        }
        
        internal static string labelIdentityData {
            get {
                return ResourceManager.GetString("labelIdentityData", resourceCulture);
            }
        }
        
        internal static string labelIncluded {
            get {
                return ResourceManager.GetString("labelIncluded", resourceCulture);
            }
        }
        
        internal static string labelInstanceParameter {
            get {
                return ResourceManager.GetString("labelInstanceParameter", resourceCulture);
            }
        }
        
        internal static string labelInterior {
            get {
                return ResourceManager.GetString("labelInterior", resourceCulture);
            }
        }
        
        internal static string labelInvalidChangeTypeElementsReport {
            get {
                return ResourceManager.GetString("labelInvalidChangeTypeElementsReport", resourceCulture);
            }
        }
        
        internal static string labelMarkSymbol {
            get {
                return ResourceManager.GetString("labelMarkSymbol", resourceCulture);
            }
        }
        
        internal static string labelName {
            get {
                return ResourceManager.GetString("labelName", resourceCulture);
            }
        }
        
        internal static string labelName1 {
            get {
                return ResourceManager.GetString("labelName1", resourceCulture);
            }
        }
        
        internal static string labelNonBearing {
            get {
                return ResourceManager.GetString("labelNonBearing", resourceCulture);
            }
        }
        
        internal static string labelNoParameter {
            get {
                return ResourceManager.GetString("labelNoParameter", resourceCulture);
            }
        }
        
        internal static string labelNoSprinklerPipeTypesWithTee {
            get {
                return ResourceManager.GetString("labelNoSprinklerPipeTypesWithTee", resourceCulture);
            }
        }
        
        internal static string labelNumberOfElements {
            get {
                return ResourceManager.GetString("labelNumberOfElements", resourceCulture);
            }
        }
        
        internal static string labelNumberOfRows {
            get {
                return ResourceManager.GetString("labelNumberOfRows", resourceCulture);
            }
        }
        
        internal static string labelOIK {
            get {
                return ResourceManager.GetString("labelOIK", resourceCulture);
            }
        }
        
        internal static string labelOmniClassNumberAndTitle {
            get {
                return ResourceManager.GetString("labelOmniClassNumberAndTitle", resourceCulture);
            }
        }
        
        internal static string labelOPK {
            get {
                return ResourceManager.GetString("labelOPK", resourceCulture);
            }
        }
        
        internal static string labelOr {
            get {
                return ResourceManager.GetString("labelOr", resourceCulture);
            }
        }
        
        internal static string labelOther {
            get {
                return ResourceManager.GetString("labelOther", resourceCulture);
            }
        }
        
        internal static string labelParameter {
            get {
                return ResourceManager.GetString("labelParameter", resourceCulture);
            }
        }
        
        internal static string labelParameterGroup {
            get {
                return ResourceManager.GetString("labelParameterGroup", resourceCulture);
            }
        }
        
        internal static string labelParameterName {
            get {
                return ResourceManager.GetString("labelParameterName", resourceCulture);
            }
        }
        
        internal static string labelParameterType {
            get {
                return ResourceManager.GetString("labelParameterType", resourceCulture);
            }
        }
        
        internal static string labelRangePipeElementSystem {
            get {
                return ResourceManager.GetString("labelRangePipeElementSystem", resourceCulture);
            }
        }
        
        internal static string labelRISRIRS {
            get {
                return ResourceManager.GetString("labelRISRIRS", resourceCulture);
            }
        }
        
        internal static string labelRoomParameterArea {
            get {
                return ResourceManager.GetString("labelRoomParameterArea", resourceCulture);
            }
        }
        
        internal static string labelRoomParameterFloorAltitude {
            get {
                return ResourceManager.GetString("labelRoomParameterFloorAltitude", resourceCulture);
            }
        }
        
        internal static string labelRoomParameterFloorAltitudeRough {
            get {
                return ResourceManager.GetString("labelRoomParameterFloorAltitudeRough", resourceCulture);
            }
        }
        
        internal static string labelRoomWallSegmentHeight {
            get {
                return ResourceManager.GetString("labelRoomWallSegmentHeight", resourceCulture);
            }
        }
        
        internal static string labelRoomWallSegmentLength {
            get {
                return ResourceManager.GetString("labelRoomWallSegmentLength", resourceCulture);
            }
        }
        
        internal static string labelRoomWallSegmentNumber {
            get {
                return ResourceManager.GetString("labelRoomWallSegmentNumber", resourceCulture);
            }
        }
        
        internal static string labelRoomWallSegmentType {
            get {
                return ResourceManager.GetString("labelRoomWallSegmentType", resourceCulture);
            }
        }
        
        internal static string labelRound {
            get {
                return ResourceManager.GetString("labelRound", resourceCulture);
            }
        }
        
        internal static string labelRowHeightFactor {
            get {
                return ResourceManager.GetString("labelRowHeightFactor", resourceCulture);
            }
        }
        
        internal static string labelRowNumber {
            get {
                return ResourceManager.GetString("labelRowNumber", resourceCulture);
            }
        }
        
        internal static string labelRowsHeight {
            get {
                return ResourceManager.GetString("labelRowsHeight", resourceCulture);
            }
        }
        
        internal static string labelRowsSelected {
            get {
                return ResourceManager.GetString("labelRowsSelected", resourceCulture);
            }
        }
        
        internal static string labelScale {
            get {
                return ResourceManager.GetString("labelScale", resourceCulture);
            }
        }
        
        internal static string labelSearchKeys {
            get {
                return ResourceManager.GetString("labelSearchKeys", resourceCulture);
            }
        }
        
        internal static string labelSearchNotes {
            get {
                return ResourceManager.GetString("labelSearchNotes", resourceCulture);
            }
        }
        
        internal static string labelSearchString {
            get {
                return ResourceManager.GetString("labelSearchString", resourceCulture);
            }
        }
        
        internal static string labelSearchType {
            get {
                return ResourceManager.GetString("labelSearchType", resourceCulture);
            }
        }
        
        internal static string labelSelectByFiltering {
            get {
                return ResourceManager.GetString("labelSelectByFiltering", resourceCulture);
            }
        }
        
        internal static string labelSelectDraftingView {
            get {
                return ResourceManager.GetString("labelSelectDraftingView", resourceCulture);
            }
        }
        
        internal static string labelSelectedCategory {
            get {
                return ResourceManager.GetString("labelSelectedCategory", resourceCulture);
            }
        }
        
        internal static string labelSelectedParameters {
            get {
                return ResourceManager.GetString("labelSelectedParameters", resourceCulture);
            }
        }
        
        internal static string labelSelectExplanation {
            get {
                return ResourceManager.GetString("labelSelectExplanation", resourceCulture);
            }
        }
        
        internal static string labelSeparator {
            get {
                return ResourceManager.GetString("labelSeparator", resourceCulture);
            }
        }
        
        internal static string labelSeparator1 {
            get {
                return ResourceManager.GetString("labelSeparator1", resourceCulture);
            }
        }
        
        internal static string labelSharedParameter {
            get {
                return ResourceManager.GetString("labelSharedParameter", resourceCulture);
            }
        }
        
        internal static string labelSheetName {
            get {
                return ResourceManager.GetString("labelSheetName", resourceCulture);
            }
        }
        
        internal static string labelSheetTemplate {
            get {
                return ResourceManager.GetString("labelSheetTemplate", resourceCulture);
            }
        }
        
        internal static string labelShowClassificationFor {
            get {
                return ResourceManager.GetString("labelShowClassificationFor", resourceCulture);
            }
        }
        
        internal static string labelShowOpeningHost {
            get {
                return ResourceManager.GetString("labelShowOpeningHost", resourceCulture);
            }
        }
        
        internal static string labelSortBy {
            get {
                return ResourceManager.GetString("labelSortBy", resourceCulture);
            }
        }
        
        internal static string labelSuffix {
            get {
                return ResourceManager.GetString("labelSuffix", resourceCulture);
            }
        }
        
        internal static string labelSuffix1 {
            get {
                return ResourceManager.GetString("labelSuffix1", resourceCulture);
            }
        }
        
        internal static string labelTableHeight {
            get {
                return ResourceManager.GetString("labelTableHeight", resourceCulture);
            }
        }
        
        internal static string labelTableWidth {
            get {
                return ResourceManager.GetString("labelTableWidth", resourceCulture);
            }
        }
        
        internal static string labelTableWidthSeparated {
            get {
                return ResourceManager.GetString("labelTableWidthSeparated", resourceCulture);
            }
        }
        
        internal static string labelTextAlignment {
            get {
                return ResourceManager.GetString("labelTextAlignment", resourceCulture);
            }
        }
        
        internal static string labelTextType {
            get {
                return ResourceManager.GetString("labelTextType", resourceCulture);
            }
        }
        
        internal static string labelTiteleBlock {
            get {
                return ResourceManager.GetString("labelTiteleBlock", resourceCulture);
            }
        }
        
        internal static string labelToleranceTextFirstPart {
            get {
                return ResourceManager.GetString("labelToleranceTextFirstPart", resourceCulture);
            }
        }
        
        internal static string labelToleranceTextSecondPart {
            get {
                return ResourceManager.GetString("labelToleranceTextSecondPart", resourceCulture);
            }
        }
        
        internal static string labelTypeParameter {
            get {
                return ResourceManager.GetString("labelTypeParameter", resourceCulture);
            }
        }
        
        internal static string labelUniformatClassification {
            get {
                return ResourceManager.GetString("labelUniformatClassification", resourceCulture);
            }
        }
        
        internal static string labelUnitSymbol {
            get {
                return ResourceManager.GetString("labelUnitSymbol", resourceCulture);
            }
        }
        
        internal static string labelUseProjectUnitRounding {
            get {
                return ResourceManager.GetString("labelUseProjectUnitRounding", resourceCulture);
            }
        }
        
        internal static string labelValue {
            get {
                return ResourceManager.GetString("labelValue", resourceCulture);
            }
        }
        
        internal static string labelWidth {
            get {
                return ResourceManager.GetString("labelWidth", resourceCulture);
            }
        }
        
        internal static string labelWidthHeight {
            get {
                return ResourceManager.GetString("labelWidthHeight", resourceCulture);
            }
        }
        
        internal static string labelWindows {
            get {
                return ResourceManager.GetString("labelWindows", resourceCulture);
            }
        }
        
        internal static string labelWindowsMaterial {
            get {
                return ResourceManager.GetString("labelWindowsMaterial", resourceCulture);
            }
        }
        
        internal static string labelWriteToParameter {
            get {
                return ResourceManager.GetString("labelWriteToParameter", resourceCulture);
            }
        }
        
        internal static string MCategoryBrowserForm {
            get {
                return ResourceManager.GetString("MCategoryBrowserForm", resourceCulture);
            }
        }
        
        internal static string menuItemAdd {
            get {
                return ResourceManager.GetString("menuItemAdd", resourceCulture);
            }
        }
        
        internal static string menuItemAgreeWithChanges4TreeView {
            get {
                return ResourceManager.GetString("menuItemAgreeWithChanges4TreeView", resourceCulture);
            }
        }
        
        internal static string menuItemAllowWallJoinsAtEnd {
            get {
                return ResourceManager.GetString("menuItemAllowWallJoinsAtEnd", resourceCulture);
            }
        }
        
        internal static string menuItemAllowWallJoinsAtEndOnlyIntersections {
            get {
                return ResourceManager.GetString("menuItemAllowWallJoinsAtEndOnlyIntersections", resourceCulture);
            }
        }
        
        internal static string menuItemCalcElevationFromHostLevel {
            get {
                return ResourceManager.GetString("menuItemCalcElevationFromHostLevel", resourceCulture);
            }
        }
        
        internal static string menuItemCalculateAreas {
            get {
                return ResourceManager.GetString("menuItemCalculateAreas", resourceCulture);
            }
        }
        
        internal static string menuItemCalculateCoordinates {
            get {
                return ResourceManager.GetString("menuItemCalculateCoordinates", resourceCulture);
            }
        }
        
        internal static string menuItemCalculateElevations {
            get {
                return ResourceManager.GetString("menuItemCalculateElevations", resourceCulture);
            }
        }
        
        internal static string menuItemCalculateElevationsLevelBottom {
            get {
                return ResourceManager.GetString("menuItemCalculateElevationsLevelBottom", resourceCulture);
            }
        }
        
        internal static string menuItemCalculateElevationsLevelTop {
            get {
                return ResourceManager.GetString("menuItemCalculateElevationsLevelTop", resourceCulture);
            }
        }
        
        internal static string menuItemCalculateElevationsProjectBottom {
            get {
                return ResourceManager.GetString("menuItemCalculateElevationsProjectBottom", resourceCulture);
            }
        }
        
        internal static string menuItemCalculateElevationsProjectTop {
            get {
                return ResourceManager.GetString("menuItemCalculateElevationsProjectTop", resourceCulture);
            }
        }
        
        internal static string menuItemCalculateElevationsSharedBottom {
            get {
                return ResourceManager.GetString("menuItemCalculateElevationsSharedBottom", resourceCulture);
            }
        }
        
        internal static string menuItemCalculateElevationsSharedTop {
            get {
                return ResourceManager.GetString("menuItemCalculateElevationsSharedTop", resourceCulture);
            }
        }
        
        internal static string menuItemCalculateOrientation {
            get {
                return ResourceManager.GetString("menuItemCalculateOrientation", resourceCulture);
            }
        }
        
        internal static string menuItemCalculateOrientationConf {
            get {
                return ResourceManager.GetString("menuItemCalculateOrientationConf", resourceCulture);
            }
        }
        
        internal static string menuItemCalculateValue {
            get {
                return ResourceManager.GetString("menuItemCalculateValue", resourceCulture);
            }
        }
        
        internal static string menuItemCCSSpaceFunctionClassification {
            get {
                return ResourceManager.GetString("menuItemCCSSpaceFunctionClassification", resourceCulture);
            }
        }
        
        internal static string menuItemChangeInfiniBIMParameterValue {
            get {
                return ResourceManager.GetString("menuItemChangeInfiniBIMParameterValue", resourceCulture);
            }
        }
        
        internal static string menuItemChangeSelectedParameters {
            get {
                return ResourceManager.GetString("menuItemChangeSelectedParameters", resourceCulture);
            }
        }
        
        internal static string menuItemChangeType {
            get {
                return ResourceManager.GetString("menuItemChangeType", resourceCulture);
            }
        }
        
        internal static string menuItemChangeTypeParameterValue {
            get {
                return ResourceManager.GetString("menuItemChangeTypeParameterValue", resourceCulture);
            }
        }
        
        internal static string menuItemChangeValue {
            get {
                return ResourceManager.GetString("menuItemChangeValue", resourceCulture);
            }
        }
        
        internal static string menuItemConvertInfiniBIMParameterToShared {
            get {
                return ResourceManager.GetString("menuItemConvertInfiniBIMParameterToShared", resourceCulture);
            }
        }
        
        internal static string menuItemCopy {
            get {
                return ResourceManager.GetString("menuItemCopy", resourceCulture);
            }
        }
        
        internal static string menuItemCopyDataRow {
            get {
                return ResourceManager.GetString("menuItemCopyDataRow", resourceCulture);
            }
        }
        
        internal static string menuItemCopyHostElementMark {
            get {
                return ResourceManager.GetString("menuItemCopyHostElementMark", resourceCulture);
            }
        }
        
        internal static string menuItemCopyToClipboard {
            get {
                return ResourceManager.GetString("menuItemCopyToClipboard", resourceCulture);
            }
        }
        
        internal static string menuItemCopyValue {
            get {
                return ResourceManager.GetString("menuItemCopyValue", resourceCulture);
            }
        }
        
        internal static string menuItemCopyValueFromHost {
            get {
                return ResourceManager.GetString("menuItemCopyValueFromHost", resourceCulture);
            }
        }
        
        internal static string menuItemCopyValueFromRoom {
            get {
                return ResourceManager.GetString("menuItemCopyValueFromRoom", resourceCulture);
            }
        }
        
        internal static string menuItemCopyValueFromSchedule {
            get {
                return ResourceManager.GetString("menuItemCopyValueFromSchedule", resourceCulture);
            }
        }
        
        internal static string menuItemCopyValueFromSpace {
            get {
                return ResourceManager.GetString("menuItemCopyValueFromSpace", resourceCulture);
            }
        }
        
        internal static string menuItemCreateAssembly {
            get {
                return ResourceManager.GetString("menuItemCreateAssembly", resourceCulture);
            }
        }
        
        internal static string menuItemCreateCustomParameters {
            get {
                return ResourceManager.GetString("menuItemCreateCustomParameters", resourceCulture);
            }
        }
        
        internal static string menuItemCreateUpdateSchedule {
            get {
                return ResourceManager.GetString("menuItemCreateUpdateSchedule", resourceCulture);
            }
        }
        
        internal static string menuItemCunecoCCSSpaceFunctionClassification {
            get {
                return ResourceManager.GetString("menuItemCunecoCCSSpaceFunctionClassification", resourceCulture);
            }
        }
        
        internal static string menuItemCunecoObjects {
            get {
                return ResourceManager.GetString("menuItemCunecoObjects", resourceCulture);
            }
        }
        
        internal static string menuItemCunecoUpdateCCSClassifications {
            get {
                return ResourceManager.GetString("menuItemCunecoUpdateCCSClassifications", resourceCulture);
            }
        }
        
        internal static string menuItemDeleteRows {
            get {
                return ResourceManager.GetString("menuItemDeleteRows", resourceCulture);
            }
        }
        
        internal static string menuItemDeleteSelectedConfigurations {
            get {
                return ResourceManager.GetString("menuItemDeleteSelectedConfigurations", resourceCulture);
            }
        }
        
        internal static string menuItemDisallowWallJoinsAtEnd {
            get {
                return ResourceManager.GetString("menuItemDisallowWallJoinsAtEnd", resourceCulture);
            }
        }
        
        internal static string menuItemDisallowWallJoinsAtEndOnlyIntersections {
            get {
                return ResourceManager.GetString("menuItemDisallowWallJoinsAtEndOnlyIntersections", resourceCulture);
            }
        }
        
        internal static string menuItemDisallowWallJoinsToSelected {
            get {
                return ResourceManager.GetString("menuItemDisallowWallJoinsToSelected", resourceCulture);
            }
        }
        
        internal static string menuItemDistinctValues {
            get {
                return ResourceManager.GetString("menuItemDistinctValues", resourceCulture);
            }
        }
        
        internal static string menuItemdistinctValuesInColumn {
            get {
                return ResourceManager.GetString("menuItemdistinctValuesInColumn", resourceCulture);
            }
        }
        
        internal static string menuItemDrawAreaBoundaries {
            get {
                return ResourceManager.GetString("menuItemDrawAreaBoundaries", resourceCulture);
            }
        }
        
        internal static string menuItemExplodeWall {
            get {
                return ResourceManager.GetString("menuItemExplodeWall", resourceCulture);
            }
        }
        
        internal static string menuItemFile {
            get {
                return ResourceManager.GetString("menuItemFile", resourceCulture);
            }
        }
        
        internal static string menuItemFilterBySelectedData {
            get {
                return ResourceManager.GetString("menuItemFilterBySelectedData", resourceCulture);
            }
        }
        
        internal static string menuItemInsertGravityPoint {
            get {
                return ResourceManager.GetString("menuItemInsertGravityPoint", resourceCulture);
            }
        }
        
        internal static string menuItemInsertGravityPoints {
            get {
                return ResourceManager.GetString("menuItemInsertGravityPoints", resourceCulture);
            }
        }
        
        internal static string menuItemInsertNewDataRow {
            get {
                return ResourceManager.GetString("menuItemInsertNewDataRow", resourceCulture);
            }
        }
        
        internal static string menuItemInsertOneGravityPoint {
            get {
                return ResourceManager.GetString("menuItemInsertOneGravityPoint", resourceCulture);
            }
        }
        
        internal static string menuItemInsertSpaceBySelectedRooms {
            get {
                return ResourceManager.GetString("menuItemInsertSpaceBySelectedRooms", resourceCulture);
            }
        }
        
        internal static string menuItemIsolateSelectedElementsInActiveView {
            get {
                return ResourceManager.GetString("menuItemIsolateSelectedElementsInActiveView", resourceCulture);
            }
        }
        
        internal static string menuItemOmniClassClassification {
            get {
                return ResourceManager.GetString("menuItemOmniClassClassification", resourceCulture);
            }
        }
        
        internal static string menuItemOmniClassClassificationFlat {
            get {
                return ResourceManager.GetString("menuItemOmniClassClassificationFlat", resourceCulture);
            }
        }
        
        internal static string menuItemOpen {
            get {
                return ResourceManager.GetString("menuItemOpen", resourceCulture);
            }
        }
        
        internal static string menuItemOpenTemplateDirectory {
            get {
                return ResourceManager.GetString("menuItemOpenTemplateDirectory", resourceCulture);
            }
        }
        
        internal static string menuItemPaste {
            get {
                return ResourceManager.GetString("menuItemPaste", resourceCulture);
            }
        }
        
        internal static string menuItemProccessTree {
            get {
                return ResourceManager.GetString("menuItemProccessTree", resourceCulture);
            }
        }
        
        internal static string menuItemProjectByEndPoint {
            get {
                return ResourceManager.GetString("menuItemProjectByEndPoint", resourceCulture);
            }
        }
        
        internal static string menuItemProjectByMiddlePoint {
            get {
                return ResourceManager.GetString("menuItemProjectByMiddlePoint", resourceCulture);
            }
        }
        
        internal static string menuItemProjectByStartPoint {
            get {
                return ResourceManager.GetString("menuItemProjectByStartPoint", resourceCulture);
            }
        }
        
        internal static string menuItemRefreshAllInterference {
            get {
                return ResourceManager.GetString("menuItemRefreshAllInterference", resourceCulture);
            }
        }
        
        internal static string menuItemRefreshChanges {
            get {
                return ResourceManager.GetString("menuItemRefreshChanges", resourceCulture);
            }
        }
        
        internal static string menuItemRefreshElementInterference {
            get {
                return ResourceManager.GetString("menuItemRefreshElementInterference", resourceCulture);
            }
        }
        
        internal static string menuItemRefreshView {
            get {
                return ResourceManager.GetString("menuItemRefreshView", resourceCulture);
            }
        }
        
        internal static string menuItemRemoveAllFilters {
            get {
                return ResourceManager.GetString("menuItemRemoveAllFilters", resourceCulture);
            }
        }
        
        internal static string menuItemRemoveFilter {
            get {
                return ResourceManager.GetString("menuItemRemoveFilter", resourceCulture);
            }
        }
        
        internal static string menuItemRenameTypeNameByConfiguration {
            get {
                return ResourceManager.GetString("menuItemRenameTypeNameByConfiguration", resourceCulture);
            }
        }
        
        internal static string menuItemReplaceCurtainWallWithWindow {
            get {
                return ResourceManager.GetString("menuItemReplaceCurtainWallWithWindow", resourceCulture);
            }
        }
        
        internal static string menuItemReplaceDoor {
            get {
                return ResourceManager.GetString("menuItemReplaceDoor", resourceCulture);
            }
        }
        
        internal static string menuItemReplaceElement {
            get {
                return ResourceManager.GetString("menuItemReplaceElement", resourceCulture);
            }
        }
        
        internal static string menuItemReplaceElements {
            get {
                return ResourceManager.GetString("menuItemReplaceElements", resourceCulture);
            }
        }
        
        internal static string menuItemReplaceElementWithMapping {
            get {
                return ResourceManager.GetString("menuItemReplaceElementWithMapping", resourceCulture);
            }
        }
        
        internal static string menuItemReplaceNestedType {
            get {
                return ResourceManager.GetString("menuItemReplaceNestedType", resourceCulture);
            }
        }
        
        internal static string menuItemReplaceWindow {
            get {
                return ResourceManager.GetString("menuItemReplaceWindow", resourceCulture);
            }
        }
        
        internal static string menuItemReverseOrdering {
            get {
                return ResourceManager.GetString("menuItemReverseOrdering", resourceCulture);
            }
        }
        
        internal static string menuItemSave {
            get {
                return ResourceManager.GetString("menuItemSave", resourceCulture);
            }
        }
        
        internal static string menuItemSaveOpendFile {
            get {
                return ResourceManager.GetString("menuItemSaveOpendFile", resourceCulture);
            }
        }
        
        internal static string menuItemSaveView {
            get {
                return ResourceManager.GetString("menuItemSaveView", resourceCulture);
            }
        }
        
        internal static string menuItemSearch {
            get {
                return ResourceManager.GetString("menuItemSearch", resourceCulture);
            }
        }
        
        internal static string menuItemSelectColumn {
            get {
                return ResourceManager.GetString("menuItemSelectColumn", resourceCulture);
            }
        }
        
        internal static string menuItemSetFramingLocationMark {
            get {
                return ResourceManager.GetString("menuItemSetFramingLocationMark", resourceCulture);
            }
        }
        
        internal static string menuItemSetFramingLocationMarkEnd {
            get {
                return ResourceManager.GetString("menuItemSetFramingLocationMarkEnd", resourceCulture);
            }
        }
        
        internal static string menuItemSetFramingLocationMarkLocation {
            get {
                return ResourceManager.GetString("menuItemSetFramingLocationMarkLocation", resourceCulture);
            }
        }
        
        internal static string menuItemSetFramingLocationMarkStart {
            get {
                return ResourceManager.GetString("menuItemSetFramingLocationMarkStart", resourceCulture);
            }
        }
        
        internal static string menuItemSetSwingDirection {
            get {
                return ResourceManager.GetString("menuItemSetSwingDirection", resourceCulture);
            }
        }
        
        internal static string menuItemSetZone {
            get {
                return ResourceManager.GetString("menuItemSetZone", resourceCulture);
            }
        }
        
        internal static string menuItemSharedByEndPoint {
            get {
                return ResourceManager.GetString("menuItemSharedByEndPoint", resourceCulture);
            }
        }
        
        internal static string menuItemSharedByMiddlePoint {
            get {
                return ResourceManager.GetString("menuItemSharedByMiddlePoint", resourceCulture);
            }
        }
        
        internal static string menuItemSharedByStartPoint {
            get {
                return ResourceManager.GetString("menuItemSharedByStartPoint", resourceCulture);
            }
        }
        
        internal static string menuItemShowElementById {
            get {
                return ResourceManager.GetString("menuItemShowElementById", resourceCulture);
            }
        }
        
        internal static string menuItemShowGeneralParameterCreationForm {
            get {
                return ResourceManager.GetString("menuItemShowGeneralParameterCreationForm", resourceCulture);
            }
        }
        
        internal static string menuItemShowRoomDataLessWall {
            get {
                return ResourceManager.GetString("menuItemShowRoomDataLessWall", resourceCulture);
            }
        }
        
        internal static string menuItemShowRoomsData {
            get {
                return ResourceManager.GetString("menuItemShowRoomsData", resourceCulture);
            }
        }
        
        internal static string menuItemShowRoomsDataByCeilingHeight {
            get {
                return ResourceManager.GetString("menuItemShowRoomsDataByCeilingHeight", resourceCulture);
            }
        }
        
        internal static string menuItemShowSelectedElements {
            get {
                return ResourceManager.GetString("menuItemShowSelectedElements", resourceCulture);
            }
        }
        
        internal static string menuItemSort {
            get {
                return ResourceManager.GetString("menuItemSort", resourceCulture);
            }
        }
        
        internal static string menuItemSortGrids {
            get {
                return ResourceManager.GetString("menuItemSortGrids", resourceCulture);
            }
        }
        
        internal static string menuItemUndoChanges4TreeView {
            get {
                return ResourceManager.GetString("menuItemUndoChanges4TreeView", resourceCulture);
            }
        }
        
        internal static string menuItemUnhideHiddenElements {
            get {
                return ResourceManager.GetString("menuItemUnhideHiddenElements", resourceCulture);
            }
        }
        
        internal static string menuItemUniformatClassification {
            get {
                return ResourceManager.GetString("menuItemUniformatClassification", resourceCulture);
            }
        }
        
        internal static string menuItemUniformatClassificationFlat {
            get {
                return ResourceManager.GetString("menuItemUniformatClassificationFlat", resourceCulture);
            }
        }
        
        internal static string menuItemUpdateRoomSpace {
            get {
                return ResourceManager.GetString("menuItemUpdateRoomSpace", resourceCulture);
            }
        }
        
        internal static string menuItemWallJoins {
            get {
                return ResourceManager.GetString("menuItemWallJoins", resourceCulture);
            }
        }
        
        internal static string menuItemWallJoinsConfiguration {
            get {
                return ResourceManager.GetString("menuItemWallJoinsConfiguration", resourceCulture);
            }
        }
        
        internal static string menuItemWriteCurrentDate {
            get {
                return ResourceManager.GetString("menuItemWriteCurrentDate", resourceCulture);
            }
        }
        
        internal static string menuItemWriteHandFlipOrientation {
            get {
                return ResourceManager.GetString("menuItemWriteHandFlipOrientation", resourceCulture);
            }
        }
        
        internal static string mesaggeCopyFromScheduleCantGetElements {
            get {
                return ResourceManager.GetString("mesaggeCopyFromScheduleCantGetElements", resourceCulture);
            }
        }
        
        internal static string mesaggeCopyFromScheduleFailNoMatch {
            get {
                return ResourceManager.GetString("mesaggeCopyFromScheduleFailNoMatch", resourceCulture);
            }
        }
        
        internal static string mesaggeCopyFromScheduleFailParmType {
            get {
                return ResourceManager.GetString("mesaggeCopyFromScheduleFailParmType", resourceCulture);
            }
        }
        
        internal static string mesaggeCopyFromScheduleNoElements {
            get {
                return ResourceManager.GetString("mesaggeCopyFromScheduleNoElements", resourceCulture);
            }
        }
        
        internal static string message001 {
            get {
                return ResourceManager.GetString("message001", resourceCulture);
            }
        }
        
        internal static string message002 {
            get {
                return ResourceManager.GetString("message002", resourceCulture);
            }
        }
        
        internal static string message050 {
            get {
                return ResourceManager.GetString("message050", resourceCulture);
            }
        }
        
        internal static string message052 {
            get {
                return ResourceManager.GetString("message052", resourceCulture);
            }
        }
    }
}
