namespace LanmeNo.Revit.Extentions.Resources.LanmeNo.Revit.Extentions {
    internal partial class Ac_Revit_Extentions_MuiResource {
        
        internal static string globalCaptionNumberInYDirection {
            get {
                return ResourceManager.GetString("globalCaptionNumberInYDirection", resourceCulture);
            }
        }
        
        internal static string globalCaptionNumberofSprinklers {
            get {
                return ResourceManager.GetString("globalCaptionNumberofSprinklers", resourceCulture);
            }
        }
        
        internal static string globalCaptionNumberOfViews {
            get {
                return ResourceManager.GetString("globalCaptionNumberOfViews", resourceCulture);
            }
        }
        
        internal static string globalCaptionOffsetFromOriginInXDirection {
            get {
                return ResourceManager.GetString("globalCaptionOffsetFromOriginInXDirection", resourceCulture);
            }
        }
        
        internal static string globalCaptionOffsetFromOriginInYDirection {
            get {
                return ResourceManager.GetString("globalCaptionOffsetFromOriginInYDirection", resourceCulture);
            }
        }
        
        internal static string globalCaptionOffsetInterferenceJoinOpeningsSettingsNotFound {
            get {
                return ResourceManager.GetString("globalCaptionOffsetInterferenceJoinOpeningsSettingsNotFound", resourceCulture);
            }
        }
        
        internal static string globalCaptionOmniTitle {
            get {
                return ResourceManager.GetString("globalCaptionOmniTitle", resourceCulture);
            }
        }
        
        internal static string globalCaptionOnlyHorizontally {
            get {
                return ResourceManager.GetString("globalCaptionOnlyHorizontally", resourceCulture);
            }
        }

        internal static string globalCaptionOnlyVertically {
            get {
                return ResourceManager.GetString("globalCaptionOnlyVertically", resourceCulture);
            }
        }

        internal static string globalCaptionOpenConfiguration {
            get {
                return ResourceManager.GetString("globalCaptionOpenConfiguration", resourceCulture);
            }
        }

        internal static string globalCaptionOpeningBottomOffset {
            get {
                return ResourceManager.GetString("globalCaptionOpeningBottomOffset", resourceCulture);
            }
        }

        internal static string globalCaptionOpeningIsToSmall {
            get {
                return ResourceManager.GetString("globalCaptionOpeningIsToSmall", resourceCulture);
            }
        }

        internal static string globalCaptionOpeningShape {
            get {
                return ResourceManager.GetString("globalCaptionOpeningShape", resourceCulture);
            }
        }

        internal static string globalCaptionOpeningsToExternalLayer {
            get {
                return ResourceManager.GetString("globalCaptionOpeningsToExternalLayer", resourceCulture);
            }
        }

        internal static string globalCaptionOpeningsToStructuralLayer {
            get {
                return ResourceManager.GetString("globalCaptionOpeningsToStructuralLayer", resourceCulture);
            }
        }

        internal static string globalCaptionOpeningTopOffset {
            get {
                return ResourceManager.GetString("globalCaptionOpeningTopOffset", resourceCulture);
            }
        }

        internal static string globalCaptionOrientation {
            get {
                return ResourceManager.GetString("globalCaptionOrientation", resourceCulture);
            }
        }

        internal static string globalCaptionOuter {
            get {
                return ResourceManager.GetString("globalCaptionOuter", resourceCulture);
            }
        }

        internal static string globalCaptionOvalDuct {
            get {
                return ResourceManager.GetString("globalCaptionOvalDuct", resourceCulture);
            }
        }

        internal static string globalCaptionParallelToLocationLine {
            get {
                return ResourceManager.GetString("globalCaptionParallelToLocationLine", resourceCulture);
            }
        }

        internal static string globalCaptionParameterByConfiguration {
            get {
                return ResourceManager.GetString("globalCaptionParameterByConfiguration", resourceCulture);
            }
        }

        internal static string globalCaptionParameterGroup {
            get {
                return ResourceManager.GetString("globalCaptionParameterGroup", resourceCulture);
            }
        }

        internal static string globalCaptionParameterName {
            get {
                return ResourceManager.GetString("globalCaptionParameterName", resourceCulture);
            }
        }

        internal static string globalCaptionParameterType {
            get {
                return ResourceManager.GetString("globalCaptionParameterType", resourceCulture);
            }
        }

        internal static string globalCaptionParameterTypeFamily {
            get {
                return ResourceManager.GetString("globalCaptionParameterTypeFamily", resourceCulture);
            }
        }

        internal static string globalCaptionParameterTypeFamilyType {
            get {
                return ResourceManager.GetString("globalCaptionParameterTypeFamilyType", resourceCulture);
            }
        }

        internal static string globalCaptionParameterTypeInstace {
            get {
                return ResourceManager.GetString("globalCaptionParameterTypeInstace", resourceCulture);
            }
        }

        internal static string globalCaptionParameterTypeType {
            get {
                return ResourceManager.GetString("globalCaptionParameterTypeType", resourceCulture);
            }
        }

        internal static string globalCaptionPerimeter {
            get {
                return ResourceManager.GetString("globalCaptionPerimeter", resourceCulture);
            }
        }

        internal static string globalCaptionPhase {
            get {
                return ResourceManager.GetString("globalCaptionPhase", resourceCulture);
            }
        }

        internal static string globalCaptionPlacementParameters {
            get {
                return ResourceManager.GetString("globalCaptionPlacementParameters", resourceCulture);
            }
        }

        internal static string globalCaptionPleaseSelectConfiguration {
            get {
                return ResourceManager.GetString("globalCaptionPleaseSelectConfiguration", resourceCulture);
            }
        }

        internal static string globalCaptionPleaseSelectGroupOfParameters {
            get {
                return ResourceManager.GetString("globalCaptionPleaseSelectGroupOfParameters", resourceCulture);
            }
        }

        internal static string globalCaptionPosition {
            get {
                return ResourceManager.GetString("globalCaptionPosition", resourceCulture);
            }
        }

        internal static string globalCaptionPositionByHost {
            get {
                return ResourceManager.GetString("globalCaptionPositionByHost", resourceCulture);
            }
        }

        internal static string globalCaptionPredefinedSize {
            get {
                return ResourceManager.GetString("globalCaptionPredefinedSize", resourceCulture);
            }
        }

        internal static string globalCaptionPreview {
            get {
                return ResourceManager.GetString("globalCaptionPreview", resourceCulture);
            }
        }

        internal static string globalCaptionPreviewSettings {
            get {
                return ResourceManager.GetString("globalCaptionPreviewSettings", resourceCulture);
            }
        }

        internal static string globalCaptionProceedingData {
            get {
                return ResourceManager.GetString("globalCaptionProceedingData", resourceCulture);
            }
        }

        internal static string globalCaptionProjectData {
            get {
                return ResourceManager.GetString("globalCaptionProjectData", resourceCulture);
            }
        }

        internal static string globalCaptionProjectParameter {
            get {
                return ResourceManager.GetString("globalCaptionProjectParameter", resourceCulture);
            }
        }

        internal static string globalCaptionQrCode {
            get {
                return ResourceManager.GetString("globalCaptionQrCode", resourceCulture);
            }
        }

        internal static string globalCaptionQuantity {
            get {
                return ResourceManager.GetString("globalCaptionQuantity", resourceCulture);
            }
        }

        internal static string globalCaptionRangeFitting {
            get {
                return ResourceManager.GetString("globalCaptionRangeFitting", resourceCulture);
            }
        }

        internal static string globalCaptionRangePipe {
            get {
                return ResourceManager.GetString("globalCaptionRangePipe", resourceCulture);
            }
        }

        internal static string globalCaptionRealDistance {
            get {
                return ResourceManager.GetString("globalCaptionRealDistance", resourceCulture);
            }
        }

        internal static string globalCaptionRealNumberOfDiffusers {
            get {
                return ResourceManager.GetString("globalCaptionRealNumberOfDiffusers", resourceCulture);
            }
        }

        internal static string globalCaptionRectangle {
            get {
                return ResourceManager.GetString("globalCaptionRectangle", resourceCulture);
            }
        }

        internal static string globalCaptionRefresh {
            get {
                return ResourceManager.GetString("globalCaptionRefresh", resourceCulture);
            }
        }

        internal static string globalCaptionRefreshingData {
            get {
                return ResourceManager.GetString("globalCaptionRefreshingData", resourceCulture);
            }
        }

        internal static string globalCaptionRejectedByConfig {
            get {
                return ResourceManager.GetString("globalCaptionRejectedByConfig", resourceCulture);
            }
        }

        internal static string globalCaptionRelatedCategory {
            get {
                return ResourceManager.GetString("globalCaptionRelatedCategory", resourceCulture);
            }
        }

        internal static string globalCaptionRename {
            get {
                return ResourceManager.GetString("globalCaptionRename", resourceCulture);
            }
        }

        internal static string globalCaptionReport {
            get {
                return ResourceManager.GetString("globalCaptionReport", resourceCulture);
            }
        }

        internal static string globalCaptionReturn {
            get {
                return ResourceManager.GetString("globalCaptionReturn", resourceCulture);
            }
        }

        internal static string globalCaptionRight {
            get {
                return ResourceManager.GetString("globalCaptionRight", resourceCulture);
            }
        }

        internal static string globalCaptionRoomArea {
            get {
                return ResourceManager.GetString("globalCaptionRoomArea", resourceCulture);
            }
        }

        internal static string globalCaptionRoomDepartment {
            get {
                return ResourceManager.GetString("globalCaptionRoomDepartment", resourceCulture);
            }
        }

        internal static string globalCaptionRoomElement {
            get {
                return ResourceManager.GetString("globalCaptionRoomElement", resourceCulture);
            }
        }

        internal static string globalCaptionRoomId {
            get {
                return ResourceManager.GetString("globalCaptionRoomId", resourceCulture);
            }
        }

        internal static string globalCaptionRoomLevel {
            get {
                return ResourceManager.GetString("globalCaptionRoomLevel", resourceCulture);
            }
        }

        internal static string globalCaptionRoomName {
            get {
                return ResourceManager.GetString("globalCaptionRoomName", resourceCulture);
            }
        }

        internal static string globalCaptionRoomNumber {
            get {
                return ResourceManager.GetString("globalCaptionRoomNumber", resourceCulture);
            }
        }

        internal static string globalCaptionRoomSpace {
            get {
                return ResourceManager.GetString("globalCaptionRoomSpace", resourceCulture);
            }
        }

        internal static string globalCaptionRoomSpaceLevel {
            get {
                return ResourceManager.GetString("globalCaptionRoomSpaceLevel", resourceCulture);
            }
        }

        internal static string globalCaptionRoomSpaceName {
            get {
                return ResourceManager.GetString("globalCaptionRoomSpaceName", resourceCulture);
            }
        }

        internal static string globalCaptionRoomSpaceNumber {
            get {
                return ResourceManager.GetString("globalCaptionRoomSpaceNumber", resourceCulture);
            }
        }

        internal static string globalCaptionRoomVolume {
            get {
                return ResourceManager.GetString("globalCaptionRoomVolume", resourceCulture);
            }
        }

        internal static string globalCaptionRotate180Clockwise {
            get {
                return ResourceManager.GetString("globalCaptionRotate180Clockwise", resourceCulture);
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

        internal static string globalCaptionRound {
            get {
                return ResourceManager.GetString("globalCaptionRound", resourceCulture);
            }
        }

        internal static string globalCaptionRounding0 {
            get {
                return ResourceManager.GetString("globalCaptionRounding0", resourceCulture);
            }
        }

        internal static string globalCaptionRounding1 {
            get {
                return ResourceManager.GetString("globalCaptionRounding1", resourceCulture);
            }
        }

        internal static string globalCaptionRounding2 {
            get {
                return ResourceManager.GetString("globalCaptionRounding2", resourceCulture);
            }
        }

        internal static string globalCaptionRounding3 {
            get {
                return ResourceManager.GetString("globalCaptionRounding3", resourceCulture);
            }
        }

        internal static string globalCaptionRowNumber {
            get {
                return ResourceManager.GetString("globalCaptionRowNumber", resourceCulture);
            }
        }

        internal static string globalCaptionSave {
            get {
                return ResourceManager.GetString("globalCaptionSave", resourceCulture);
            }
        }

        internal static string globalCaptionSaveAs {
            get {
                return ResourceManager.GetString("globalCaptionSaveAs", resourceCulture);
            }
        }

        internal static string globalCaptionSaveConfiguration {
            get {
                return ResourceManager.GetString("globalCaptionSaveConfiguration", resourceCulture);
            }
        }

        internal static string globalCaptionSavedConfigurations {
            get {
                return ResourceManager.GetString("globalCaptionSavedConfigurations", resourceCulture);
            }
        }

        internal static string globalCaptionSchedule {
            get {
                return ResourceManager.GetString("globalCaptionSchedule", resourceCulture);
            }
        }

        internal static string globalCaptionScheduleCreated {
            get {
                return ResourceManager.GetString("globalCaptionScheduleCreated", resourceCulture);
            }
        }

        internal static string globalCaptionScheduleName {
            get {
                return ResourceManager.GetString("globalCaptionScheduleName", resourceCulture);
            }
        }

        internal static string globalCaptionScheduleUpdated {
            get {
                return ResourceManager.GetString("globalCaptionScheduleUpdated", resourceCulture);
            }
        }

        internal static string globalCaptionSection {
            get {
                return ResourceManager.GetString("globalCaptionSection", resourceCulture);
            }
        }

        internal static string globalCaptionSelectCategories {
            get {
                return ResourceManager.GetString("globalCaptionSelectCategories", resourceCulture);
            }
        }

        internal static string globalCaptionSelected {
            get {
                return ResourceManager.GetString("globalCaptionSelected", resourceCulture);
            }
        }

        internal static string globalCaptionSelected1Item {
            get {
                return ResourceManager.GetString("globalCaptionSelected1Item", resourceCulture);
            }
        }

        internal static string globalCaptionSelectedItems {
            get {
                return ResourceManager.GetString("globalCaptionSelectedItems", resourceCulture);
            }
        }

        internal static string globalCaptionSelectedParemeters {
            get {
                return ResourceManager.GetString("globalCaptionSelectedParemeters", resourceCulture);
            }
        }

        internal static string globalCaptionSelectElement {
            get {
                return ResourceManager.GetString("globalCaptionSelectElement", resourceCulture);
            }
        }

        internal static string globalCaptionSelectHiddenGroupElement {
            get {
                return ResourceManager.GetString("globalCaptionSelectHiddenGroupElement", resourceCulture);
            }
        }

        internal static string globalCaptionSelectOpeningType {
            get {
                return ResourceManager.GetString("globalCaptionSelectOpeningType", resourceCulture);
            }
        }

        internal static string globalCaptionSelectParameterForCategory {
            get {
                return ResourceManager.GetString("globalCaptionSelectParameterForCategory", resourceCulture);
            }
        }

        internal static string globalCaptionSelectParameterFromSchedule {
            get {
                return ResourceManager.GetString("globalCaptionSelectParameterFromSchedule", resourceCulture);
            }
        }

        internal static string globalCaptionSelectParameters {
            get {
                return ResourceManager.GetString("globalCaptionSelectParameters", resourceCulture);
            }
        }

        internal static string globalCaptionSelectSortMarkParameter {
            get {
                return ResourceManager.GetString("globalCaptionSelectSortMarkParameter", resourceCulture);
            }
        }

        internal static string globalCaptionSelectToWhatToCopy {
            get {
                return ResourceManager.GetString("globalCaptionSelectToWhatToCopy", resourceCulture);
            }
        }

        internal static string globalCaptionSelectVirtuallGrid {
            get {
                return ResourceManager.GetString("globalCaptionSelectVirtuallGrid", resourceCulture);
            }
        }

        internal static string globalCaptionSelectWhereToCopy {
            get {
                return ResourceManager.GetString("globalCaptionSelectWhereToCopy", resourceCulture);
            }
        }

        internal static string globalCaptionSharedParameter {
            get {
                return ResourceManager.GetString("globalCaptionSharedParameter", resourceCulture);
            }
        }

        internal static string globalCaptionSharedParameterGroup {
            get {
                return ResourceManager.GetString("globalCaptionSharedParameterGroup", resourceCulture);
            }
        }

        internal static string globalCaptionSharedParameterName {
            get {
                return ResourceManager.GetString("globalCaptionSharedParameterName", resourceCulture);
            }
        }

        internal static string globalCaptionSide {
            get {
                return ResourceManager.GetString("globalCaptionSide", resourceCulture);
            }
        }

        internal static string globalCaptionSize {
            get {
                return ResourceManager.GetString("globalCaptionSize", resourceCulture);
            }
        }

        internal static string globalCaptionSortMarkNumber {
            get {
                return ResourceManager.GetString("globalCaptionSortMarkNumber", resourceCulture);
            }
        }

        internal static string globalCaptionSouthShort {
            get {
                return ResourceManager.GetString("globalCaptionSouthShort", resourceCulture);
            }
        }

        internal static string globalCaptionSpaceLevel {
            get {
                return ResourceManager.GetString("globalCaptionSpaceLevel", resourceCulture);
            }
        }

        internal static string globalCaptionSpaceName {
            get {
                return ResourceManager.GetString("globalCaptionSpaceName", resourceCulture);
            }
        }

        internal static string globalCaptionSpaceNumber {
            get {
                return ResourceManager.GetString("globalCaptionSpaceNumber", resourceCulture);
            }
        }

        internal static string globalCaptionSpacing {
            get {
                return ResourceManager.GetString("globalCaptionSpacing", resourceCulture);
            }
        }

        internal static string globalCaptionSprinklerFitting {
            get {
                return ResourceManager.GetString("globalCaptionSprinklerFitting", resourceCulture);
            }
        }

        internal static string globalCaptionStart {
            get {
                return ResourceManager.GetString("globalCaptionStart", resourceCulture);
            }
        }

        internal static string globalCaptionStartEndenum {
            get {
                return ResourceManager.GetString("globalCaptionStartEndenum", resourceCulture);
            }
        }

        internal static string globalCaptionStartPoint {
            get {
                return ResourceManager.GetString("globalCaptionStartPoint", resourceCulture);
            }
        }

        internal static string globalCaptionStructural {
            get {
                return ResourceManager.GetString("globalCaptionStructural", resourceCulture);
            }
        }

        internal static string globalCaptionSubCategoryName {
            get {
                return ResourceManager.GetString("globalCaptionSubCategoryName", resourceCulture);
            }
        }

        internal static string globalCaptionSupply {
            get {
                return ResourceManager.GetString("globalCaptionSupply", resourceCulture);
            }
        }

        internal static string globalCaptionSWAllowJoins {
            get {
                return ResourceManager.GetString("globalCaptionSWAllowJoins", resourceCulture);
            }
        }

        internal static string globalCaptionSWGapDistance {
            get {
                return ResourceManager.GetString("globalCaptionSWGapDistance", resourceCulture);
            }
        }

        internal static string globalCaptionSWGapDistanceHorizontal {
            get {
                return ResourceManager.GetString("globalCaptionSWGapDistanceHorizontal", resourceCulture);
            }
        }

        internal static string globalCaptionSWGapDistanceNonStructural {
            get {
                return ResourceManager.GetString("globalCaptionSWGapDistanceNonStructural", resourceCulture);
            }
        }

        internal static string globalCaptionSWGapDistanceNonStructuralHorizontal {
            get {
                return ResourceManager.GetString("globalCaptionSWGapDistanceNonStructuralHorizontal", resourceCulture);
            }
        }

        internal static string globalCaptionSystemName {
            get {
                return ResourceManager.GetString("globalCaptionSystemName", resourceCulture);
            }
        }

        internal static string globalCaptionSystemType {
            get {
                return ResourceManager.GetString("globalCaptionSystemType", resourceCulture);
            }
        }

        internal static string globalCaptionThrow {
            get {
                return ResourceManager.GetString("globalCaptionThrow", resourceCulture);
            }
        }

        internal static string globalCaptionTop {
            get {
                return ResourceManager.GetString("globalCaptionTop", resourceCulture);
            }
        }

        internal static string globalCaptionTotal {
            get {
                return ResourceManager.GetString("globalCaptionTotal", resourceCulture);
            }
        }

        internal static string globalCaptionType {
            get {
                return ResourceManager.GetString("globalCaptionType", resourceCulture);
            }
        }

        internal static string globalCaptionTypeBinding {
            get {
                return ResourceManager.GetString("globalCaptionTypeBinding", resourceCulture);
            }
        }

        internal static string globalCaptionTypeMark {
            get {
                return ResourceManager.GetString("globalCaptionTypeMark", resourceCulture);
            }
        }

        internal static string globalCaptionUniTitle {
            get {
                return ResourceManager.GetString("globalCaptionUniTitle", resourceCulture);
            }
        }

        internal static string globalCaptionUnjoin {
            get {
                return ResourceManager.GetString("globalCaptionUnjoin", resourceCulture);
            }
        }

        internal static string globalCaptionUnknown {
            get {
                return ResourceManager.GetString("globalCaptionUnknown", resourceCulture);
            }
        }

        internal static string globalCaptionUnLockPlacementPar {
            get {
                return ResourceManager.GetString("globalCaptionUnLockPlacementPar", resourceCulture);
            }
        }

        internal static string globalCaptionUpdateRequired {
            get {
                return ResourceManager.GetString("globalCaptionUpdateRequired", resourceCulture);
            }
        }

        internal static string globalCaptionUsePredefinedNumber {
            get {
                return ResourceManager.GetString("globalCaptionUsePredefinedNumber", resourceCulture);
            }
        }

        internal static string globalCaptionUValue {
            get {
                return ResourceManager.GetString("globalCaptionUValue", resourceCulture);
            }
        }

        internal static string globalCaptionVaries {
            get {
                return ResourceManager.GetString("globalCaptionVaries", resourceCulture);
            }
        }

        internal static string globalCaptionVertical {
            get {
                return ResourceManager.GetString("globalCaptionVertical", resourceCulture);
            }
        }

        internal static string globalCaptionVerticallyAndHorizontally {
            get {
                return ResourceManager.GetString("globalCaptionVerticallyAndHorizontally", resourceCulture);
            }
        }

        internal static string globalCaptionViewType {
            get {
                return ResourceManager.GetString("globalCaptionViewType", resourceCulture);
            }
        }

        internal static string globalCaptionWallId {
            get {
                return ResourceManager.GetString("globalCaptionWallId", resourceCulture);
            }
        }

        internal static string globalCaptionWallShorteningType {
            get {
                return ResourceManager.GetString("globalCaptionWallShorteningType", resourceCulture);
            }
        }

        internal static string globalCaptionWestShort {
            get {
                return ResourceManager.GetString("globalCaptionWestShort", resourceCulture);
            }
        }

        internal static string globalCaptionWidthxHeight {
            get {
                return ResourceManager.GetString("globalCaptionWidthxHeight", resourceCulture);
            }
        }

        internal static string globalCaptionWidthYDirection {
            get {
                return ResourceManager.GetString("globalCaptionWidthYDirection", resourceCulture);
            }
        }

        internal static string globalCaptionWizzardStep {
            get {
                return ResourceManager.GetString("globalCaptionWizzardStep", resourceCulture);
            }
        }

        internal static string globalCaptionX_Number_True {
            get {
                return ResourceManager.GetString("globalCaptionX_Number_True", resourceCulture);
            }
        }

        internal static string globalCaptionXBaseWall {
            get {
                return ResourceManager.GetString("globalCaptionXBaseWall", resourceCulture);
            }
        }

        internal static string globalCaptionXDirectionEnd {
            get {
                return ResourceManager.GetString("globalCaptionXDirectionEnd", resourceCulture);
            }
        }

        internal static string globalCaptionXDirectionStart {
            get {
                return ResourceManager.GetString("globalCaptionXDirectionStart", resourceCulture);
            }
        }

        internal static string globalCaptionY_Number_True {
            get {
                return ResourceManager.GetString("globalCaptionY_Number_True", resourceCulture);
            }
        }

        internal static string globalCaptionYDirectionEnd {
            get {
                return ResourceManager.GetString("globalCaptionYDirectionEnd", resourceCulture);
            }
        }

        internal static string globalCaptionYDirectionStart {
            get {
                return ResourceManager.GetString("globalCaptionYDirectionStart", resourceCulture);
            }
        }

        internal static string globalCaptionZoneName {
            get {
                return ResourceManager.GetString("globalCaptionZoneName", resourceCulture);
            }
        }

        internal static string globalCaptptionNone {
            get {
                return ResourceManager.GetString("globalCaptptionNone", resourceCulture);
            }
        }

        internal static string globalConstantFeet {
            get {
                return ResourceManager.GetString("globalConstantFeet", resourceCulture);
            }
        }

        internal static string globalConstantInches {
            get {
                return ResourceManager.GetString("globalConstantInches", resourceCulture);
            }
        }

        internal static string globalCurrentProjectTitle {
            get {
                return ResourceManager.GetString("globalCurrentProjectTitle", resourceCulture);
            }
        }

        internal static string globalElementId {
            get {
                return ResourceManager.GetString("globalElementId", resourceCulture);
            }
        }

        internal static string globalElementsWithoutWarnings {
            get {
                return ResourceManager.GetString("globalElementsWithoutWarnings", resourceCulture);
            }
        }

        internal static string globalElementsWithWarnings {
            get {
                return ResourceManager.GetString("globalElementsWithWarnings", resourceCulture);
            }
        }

        internal static string globalGravityPointCreateReport {
            get {
                return ResourceManager.GetString("globalGravityPointCreateReport", resourceCulture);
            }
        }

        internal static string globalGravityPointsCreated {
            get {
                return ResourceManager.GetString("globalGravityPointsCreated", resourceCulture);
            }
        }

        internal static string globalMessageFileNameIsNotValid {
            get {
                return ResourceManager.GetString("globalMessageFileNameIsNotValid", resourceCulture);
            }
        }

        internal static string globalMessageFileNamesAreInvalid {
            get {
                return ResourceManager.GetString("globalMessageFileNamesAreInvalid", resourceCulture);
            }
        }

        internal static string globalReviewWarnings {
            get {
                return ResourceManager.GetString("globalReviewWarnings", resourceCulture);
            }
        }

        internal static string groupBoxChangeCopingDistance {
            get {
                return ResourceManager.GetString("groupBoxChangeCopingDistance", resourceCulture);
            }
        }

        internal static string groupBoxChangeScope {
            get {
                return ResourceManager.GetString("groupBoxChangeScope", resourceCulture);
            }
        }

        internal static string groupBoxCustomTypeNaming {
            get {
                return ResourceManager.GetString("groupBoxCustomTypeNaming", resourceCulture);
            }
        }

        internal static string groupBoxFilterBy {
            get {
                return ResourceManager.GetString("groupBoxFilterBy", resourceCulture);
            }
        }

        internal static string groupBoxFormating {
            get {
                return ResourceManager.GetString("groupBoxFormating", resourceCulture);
            }
        }

        internal static string groupBoxGroupMaterialBy {
            get {
                return ResourceManager.GetString("groupBoxGroupMaterialBy", resourceCulture);
            }
        }

        internal static string groupBoxIncludeProperties {
            get {
                return ResourceManager.GetString("groupBoxIncludeProperties", resourceCulture);
            }
        }

        internal static string groupBoxLegend {
            get {
                return ResourceManager.GetString("groupBoxLegend", resourceCulture);
            }
        }

        internal static string groupBoxStandartTypeNaming {
            get {
                return ResourceManager.GetString("groupBoxStandartTypeNaming", resourceCulture);
            }
        }

        internal static string groupBoxTableAppearanceSettings {
            get {
                return ResourceManager.GetString("groupBoxTableAppearanceSettings", resourceCulture);
            }
        }

        internal static string groupBoxTableCreationSettings {
            get {
                return ResourceManager.GetString("groupBoxTableCreationSettings", resourceCulture);
            }
        }

        internal static string groupBoxTableDimensions {
            get {
                return ResourceManager.GetString("groupBoxTableDimensions", resourceCulture);
            }
        }

        internal static string groupBoxTableFieldsSettings {
            get {
                return ResourceManager.GetString("groupBoxTableFieldsSettings", resourceCulture);
            }
        }

        internal static string h_ParameterName {
            get {
                return ResourceManager.GetString("h_ParameterName", resourceCulture);
            }
        }

        internal static string InterferenceCheckForm {
            get {
                return ResourceManager.GetString("InterferenceCheckForm", resourceCulture);
            }
        }

        internal static string KeyNotesForm {
            get {
                return ResourceManager.GetString("KeyNotesForm", resourceCulture);
            }
        }

        internal static string labelAccordingTo {
            get {
                return ResourceManager.GetString("labelAccordingTo", resourceCulture);
            }
        }

        internal static string labelAllCategories {
            get {
                return ResourceManager.GetString("labelAllCategories", resourceCulture);
            }
        }

        internal static string labelAnd {
            get {
                return ResourceManager.GetString("labelAnd", resourceCulture);
            }
        }

        internal static string labelATSSIL {
            get {
                return ResourceManager.GetString("labelATSSIL", resourceCulture);
            }
        }

        internal static string labelAvailableParameters {
            get {
                return ResourceManager.GetString("labelAvailableParameters", resourceCulture);
            }
        }

        internal static string labelBack {
            get {
                return ResourceManager.GetString("labelBack", resourceCulture);
            }
        }

        internal static string labelBearing {
            get {
                return ResourceManager.GetString("labelBearing", resourceCulture);
            }
        }

        internal static string labelCategoryNotFound {
            get {
                return ResourceManager.GetString("labelCategoryNotFound", resourceCulture);
            }
        }

        internal static string labelCodeType {
            get {
                return ResourceManager.GetString("labelCodeType", resourceCulture);
            }
        }

        internal static string labelCommonDoorsWindows {
            get {
                return ResourceManager.GetString("labelCommonDoorsWindows", resourceCulture);
            }
        }

        internal static string labelCopingDistance {
            get {
                return ResourceManager.GetString("labelCopingDistance", resourceCulture);
            }
        }

        internal static string labelCopingDistanceTo {
            get {
                return ResourceManager.GetString("labelCopingDistanceTo", resourceCulture);
            }
        }

        internal static string labelCurrentOvalDuctInsulationThickness {
            get {
                return ResourceManager.GetString("labelCurrentOvalDuctInsulationThickness", resourceCulture);
            }
        }

        internal static string labelCurrentPipeInsulationThickness {
            get {
                return ResourceManager.GetString("labelCurrentPipeInsulationThickness", resourceCulture);
            }
        }

        internal static string labelCurrentRectangularDuctInsulationThickness {
            get {
                return ResourceManager.GetString("labelCurrentRectangularDuctInsulationThickness", resourceCulture);
            }
        }

        internal static string labelCurrentRoundDuctInsulationThickness {
            get {
                return ResourceManager.GetString("labelCurrentRoundDuctInsulationThickness", resourceCulture);
            }
        }

        internal static string labelDefinedStructuralFraming {
            get {
                return ResourceManager.GetString("labelDefinedStructuralFraming", resourceCulture);
            }
        }

        internal static string labelDiscipline {
            get {
                return ResourceManager.GetString("labelDiscipline", resourceCulture);
            }
        }

        internal static string labelDoors {
            get {
                return ResourceManager.GetString("labelDoors", resourceCulture);
            }
        }

        internal static string labelDoorsMaterials {
            get {
                return ResourceManager.GetString("labelDoorsMaterials", resourceCulture);
            }
        }

        internal static string labelDrafting {
            get {
                return ResourceManager.GetString("labelDrafting", resourceCulture);
            }
        }

        internal static string labelElement {
            get {
                return ResourceManager.GetString("labelElement", resourceCulture);
            }
        }
    }
}
