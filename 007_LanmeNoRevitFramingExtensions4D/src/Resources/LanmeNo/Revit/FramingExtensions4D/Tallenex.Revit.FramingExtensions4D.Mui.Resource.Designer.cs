namespace LanmeNo.Revit.FramingExtensions4D.Resources.LanmeNo.Revit.FramingExtensions4D {
    internal partial class Ac_Revit_FramingExtensions4D_MuiResource {
        
        internal static string globalCaptionAddCoreThicknessToFrameHostOffset {
            get {
                return ResourceManager.GetString("globalCaptionAddCoreThicknessToFrameHostOffset", resourceCulture);
            }
        }
        
        internal static string globalCaptionAddDetailsIfPlatesAreNested {
            get {
                return ResourceManager.GetString("globalCaptionAddDetailsIfPlatesAreNested", resourceCulture);
            }
        }
        
        internal static string globalCaptionAddDetailsOnAllPlatesIfStudsAreNested {
            get {
                return ResourceManager.GetString("globalCaptionAddDetailsOnAllPlatesIfStudsAreNested", resourceCulture);
            }
        }
        
        internal static string globalCaptionAddDiagonalBracing {
            get {
                return ResourceManager.GetString("globalCaptionAddDiagonalBracing", resourceCulture);
            }
        }
        
        internal static string globalCaptionAddEndNail {
            get {
                return ResourceManager.GetString("globalCaptionAddEndNail", resourceCulture);
            }
        }
        
        internal static string globalCaptionAddEveySecond {
            get {
                return ResourceManager.GetString("globalCaptionAddEveySecond", resourceCulture);
            }
        }
        
        internal static string globalCaptionAdditionalDetailsTab {
            get {
                return ResourceManager.GetString("globalCaptionAdditionalDetailsTab", resourceCulture);
            }
        }
        
        internal static string globalCaptionAdditionalFraming {
            get {
                return ResourceManager.GetString("globalCaptionAdditionalFraming", resourceCulture);
            }
        }
        
        internal static string globalCaptionAdditionalOpeningOffsetNote {
            get {
                return ResourceManager.GetString("globalCaptionAdditionalOpeningOffsetNote", resourceCulture);
            }
        }
        
        internal static string globalCaptionAdditionalSlopedOffsetType {
            get {
                return ResourceManager.GetString("globalCaptionAdditionalSlopedOffsetType", resourceCulture);
            }
        }
        
        internal static string globalCaptionAdditionalSlopedOffsetTypeHalfDepth {
            get {
                return ResourceManager.GetString("globalCaptionAdditionalSlopedOffsetTypeHalfDepth", resourceCulture);
            }
        }
        
        internal static string globalCaptionAdditionalStud {
            get {
                return ResourceManager.GetString("globalCaptionAdditionalStud", resourceCulture);
            }
        }
        
        internal static string globalCaptionAdditionalStudFloor {
            get {
                return ResourceManager.GetString("globalCaptionAdditionalStudFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionAdditionalVerticalBlock {
            get {
                return ResourceManager.GetString("globalCaptionAdditionalVerticalBlock", resourceCulture);
            }
        }
        
        internal static string globalCaptionAddLastDiagonal {
            get {
                return ResourceManager.GetString("globalCaptionAddLastDiagonal", resourceCulture);
            }
        }
        
        internal static string globalCaptionAddMultiple {
            get {
                return ResourceManager.GetString("globalCaptionAddMultiple", resourceCulture);
            }
        }
        
        internal static string globalCaptionAddStuds {
            get {
                return ResourceManager.GetString("globalCaptionAddStuds", resourceCulture);
            }
        }
        
        internal static string globalCaptionAddStudsFloor {
            get {
                return ResourceManager.GetString("globalCaptionAddStudsFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionAddVirtualExternalLayersFroInteriorWallsToFrameHostLink {
            get {
                return ResourceManager.GetString("globalCaptionAddVirtualExternalLayersFroInteriorWallsToFrameHostLink", resourceCulture);
            }
        }
        
        internal static string globalCaptionAddVirtualExternalLayerToFrameHostLink {
            get {
                return ResourceManager.GetString("globalCaptionAddVirtualExternalLayerToFrameHostLink", resourceCulture);
            }
        }
        
        internal static string globalCaptionAlignBottomCripplesWithTopCripples {
            get {
                return ResourceManager.GetString("globalCaptionAlignBottomCripplesWithTopCripples", resourceCulture);
            }
        }
        
        internal static string globalCaptionAlignType {
            get {
                return ResourceManager.GetString("globalCaptionAlignType", resourceCulture);
            }
        }
        
        internal static string globalCaptionAlignWithKingAxis {
            get {
                return ResourceManager.GetString("globalCaptionAlignWithKingAxis", resourceCulture);
            }
        }
        
        internal static string globalCaptionAlignWithKingSides {
            get {
                return ResourceManager.GetString("globalCaptionAlignWithKingSides", resourceCulture);
            }
        }
        
        internal static string globalCaptionAlignWithMainFramePhysicalElements {
            get {
                return ResourceManager.GetString("globalCaptionAlignWithMainFramePhysicalElements", resourceCulture);
            }
        }
        
        internal static string globalCaptionAlignWithMainFramePhysicalElementsCopyParameters {
            get {
                return ResourceManager.GetString("globalCaptionAlignWithMainFramePhysicalElementsCopyParameters", resourceCulture);
            }
        }
        
        internal static string globalCaptionAlignWithMainFramePhysicalElementsSkipStartStuds {
            get {
                return ResourceManager.GetString("globalCaptionAlignWithMainFramePhysicalElementsSkipStartStuds", resourceCulture);
            }
        }
        
        internal static string globalCaptionAlignWithOpeningSides {
            get {
                return ResourceManager.GetString("globalCaptionAlignWithOpeningSides", resourceCulture);
            }
        }
        
        internal static string globalCaptionAll {
            get {
                return ResourceManager.GetString("globalCaptionAll", resourceCulture);
            }
        }
        
        internal static string globalCaptionAllignAssemblyFrontView {
            get {
                return ResourceManager.GetString("globalCaptionAllignAssemblyFrontView", resourceCulture);
            }
        }
        
        internal static string globalCaptionAllignWithGrid {
            get {
                return ResourceManager.GetString("globalCaptionAllignWithGrid", resourceCulture);
            }
        }
        
        internal static string globalCaptionAllignWithMainFrame {
            get {
                return ResourceManager.GetString("globalCaptionAllignWithMainFrame", resourceCulture);
            }
        }
        
        internal static string globalCaptionAllowBothSidesOfConnection {
            get {
                return ResourceManager.GetString("globalCaptionAllowBothSidesOfConnection", resourceCulture);
            }
        }
        
        internal static string globalCaptionAllowDecompositionUnlinkedLayers {
            get {
                return ResourceManager.GetString("globalCaptionAllowDecompositionUnlinkedLayers", resourceCulture);
            }
        }
        
        internal static string globalCaptionAllowFirstLastSpacingBiggerThenStudSpacing {
            get {
                return ResourceManager.GetString("globalCaptionAllowFirstLastSpacingBiggerThenStudSpacing", resourceCulture);
            }
        }
        
        internal static string globalCaptionAllowGenericModelsInTypesList {
            get {
                return ResourceManager.GetString("globalCaptionAllowGenericModelsInTypesList", resourceCulture);
            }
        }
        
        internal static string globalCaptionAllowHeaderToTopPlateTrimmerType {
            get {
                return ResourceManager.GetString("globalCaptionAllowHeaderToTopPlateTrimmerType", resourceCulture);
            }
        }
        
        internal static string globalCaptionAllowOnlyOneSteppedHighestRidge {
            get {
                return ResourceManager.GetString("globalCaptionAllowOnlyOneSteppedHighestRidge", resourceCulture);
            }
        }
        
        internal static string globalCaptionAllowPartAssembliesForAllLayerTypes {
            get {
                return ResourceManager.GetString("globalCaptionAllowPartAssembliesForAllLayerTypes", resourceCulture);
            }
        }
        
        internal static string globalCaptionAllowToCreateTypes {
            get {
                return ResourceManager.GetString("globalCaptionAllowToCreateTypes", resourceCulture);
            }
        }
        
        internal static string globalCaptionAlternatingOffset {
            get {
                return ResourceManager.GetString("globalCaptionAlternatingOffset", resourceCulture);
            }
        }
        
        internal static string globalCaptionAlways {
            get {
                return ResourceManager.GetString("globalCaptionAlways", resourceCulture);
            }
        }
        
        internal static string globalCaptionAlwaysCalculateRebarMass {
            get {
                return ResourceManager.GetString("globalCaptionAlwaysCalculateRebarMass", resourceCulture);
            }
        }
        
        internal static string globalCaptionAnd {
            get {
                return ResourceManager.GetString("globalCaptionAnd", resourceCulture);
            }
        }
        
        internal static string globalCaptionAngle {
            get {
                return ResourceManager.GetString("globalCaptionAngle", resourceCulture);
            }
        }
        
        internal static string globalCaptionApply {
            get {
                return ResourceManager.GetString("globalCaptionApply", resourceCulture);
            }
        }
        
        internal static string globalCaptionApplyFilter {
            get {
                return ResourceManager.GetString("globalCaptionApplyFilter", resourceCulture);
            }
        }
        
        internal static string globalCaptionApplyHorizontally {
            get {
                return ResourceManager.GetString("globalCaptionApplyHorizontally", resourceCulture);
            }
        }
        
        internal static string globalCaptionApplyVertically {
            get {
                return ResourceManager.GetString("globalCaptionApplyVertically", resourceCulture);
            }
        }
        
        internal static string globalCaptionArchitectural {
            get {
                return ResourceManager.GetString("globalCaptionArchitectural", resourceCulture);
            }
        }
        
        internal static string globalCaptionArray {
            get {
                return ResourceManager.GetString("globalCaptionArray", resourceCulture);
            }
        }
        
        internal static string globalCaptionArrayFromBottom {
            get {
                return ResourceManager.GetString("globalCaptionArrayFromBottom", resourceCulture);
            }
        }
        
        internal static string globalCaptionArrayFromBottomFloor {
            get {
                return ResourceManager.GetString("globalCaptionArrayFromBottomFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionArrayFromBottomVertical {
            get {
                return ResourceManager.GetString("globalCaptionArrayFromBottomVertical", resourceCulture);
            }
        }
        
        internal static string globalCaptionArrayFromCenterOfFrame {
            get {
                return ResourceManager.GetString("globalCaptionArrayFromCenterOfFrame", resourceCulture);
            }
        }
        
        internal static string globalCaptionArrayFromTop {
            get {
                return ResourceManager.GetString("globalCaptionArrayFromTop", resourceCulture);
            }
        }
        
        internal static string globalCaptionArrayFromTopFloor {
            get {
                return ResourceManager.GetString("globalCaptionArrayFromTopFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionArrayFromTopVertical {
            get {
                return ResourceManager.GetString("globalCaptionArrayFromTopVertical", resourceCulture);
            }
        }
        
        internal static string globalCaptionArrayInRow {
            get {
                return ResourceManager.GetString("globalCaptionArrayInRow", resourceCulture);
            }
        }
        
        internal static string globalCaptionArrayNoggingOffsetTypeBottom {
            get {
                return ResourceManager.GetString("globalCaptionArrayNoggingOffsetTypeBottom", resourceCulture);
            }
        }
        
        internal static string globalCaptionArrayNoggingOffsetTypeCenter {
            get {
                return ResourceManager.GetString("globalCaptionArrayNoggingOffsetTypeCenter", resourceCulture);
            }
        }
        
        internal static string globalCaptionArrayNoggingOffsetTypeTop {
            get {
                return ResourceManager.GetString("globalCaptionArrayNoggingOffsetTypeTop", resourceCulture);
            }
        }
        
        internal static string globalCaptionArraySpacing {
            get {
                return ResourceManager.GetString("globalCaptionArraySpacing", resourceCulture);
            }
        }
        
        internal static string globalCaptionAssemblies {
            get {
                return ResourceManager.GetString("globalCaptionAssemblies", resourceCulture);
            }
        }
        
        internal static string globalCaptionAssembly {
            get {
                return ResourceManager.GetString("globalCaptionAssembly", resourceCulture);
            }
        }
        
        internal static string globalCaptionAssemblyMark {
            get {
                return ResourceManager.GetString("globalCaptionAssemblyMark", resourceCulture);
            }
        }
        
        internal static string globalCaptionAssemblyName {
            get {
                return ResourceManager.GetString("globalCaptionAssemblyName", resourceCulture);
            }
        }
        
        internal static string globalCaptionAssemblyViews {
            get {
                return ResourceManager.GetString("globalCaptionAssemblyViews", resourceCulture);
            }
        }
        
        internal static string globalCaptionAssignConfigurationToGroup {
            get {
                return ResourceManager.GetString("globalCaptionAssignConfigurationToGroup", resourceCulture);
            }
        }
        
        internal static string globalCaptionAsStudSpacingAndOffset {
            get {
                return ResourceManager.GetString("globalCaptionAsStudSpacingAndOffset", resourceCulture);
            }
        }
        
        internal static string globalCaptionAttached {
            get {
                return ResourceManager.GetString("globalCaptionAttached", resourceCulture);
            }
        }
        
        internal static string globalCaptionAttachJoinWithPrevious {
            get {
                return ResourceManager.GetString("globalCaptionAttachJoinWithPrevious", resourceCulture);
            }
        }
        
        internal static string globalCaptionAttachTo {
            get {
                return ResourceManager.GetString("globalCaptionAttachTo", resourceCulture);
            }
        }
        
        internal static string globalCaptionAttachToBottomPlate {
            get {
                return ResourceManager.GetString("globalCaptionAttachToBottomPlate", resourceCulture);
            }
        }
        
        internal static string globalCaptionAttachToCoreInside {
            get {
                return ResourceManager.GetString("globalCaptionAttachToCoreInside", resourceCulture);
            }
        }
        
        internal static string globalCaptionAttachToCoreOutside {
            get {
                return ResourceManager.GetString("globalCaptionAttachToCoreOutside", resourceCulture);
            }
        }
        
        internal static string globalCaptionAttachToNext {
            get {
                return ResourceManager.GetString("globalCaptionAttachToNext", resourceCulture);
            }
        }
        
        internal static string globalCaptionAttachToPrevious {
            get {
                return ResourceManager.GetString("globalCaptionAttachToPrevious", resourceCulture);
            }
        }
        
        internal static string globalCaptionAttachToSideAdditionalOffset {
            get {
                return ResourceManager.GetString("globalCaptionAttachToSideAdditionalOffset", resourceCulture);
            }
        }
        
        internal static string globalCaptionAttachToTopPlate {
            get {
                return ResourceManager.GetString("globalCaptionAttachToTopPlate", resourceCulture);
            }
        }
        
        internal static string globalCaptionAutoAllignCripplesWithNearestStud {
            get {
                return ResourceManager.GetString("globalCaptionAutoAllignCripplesWithNearestStud", resourceCulture);
            }
        }
        
        internal static string globalCaptionAutoAllignCripplesWithNearestStudFloor {
            get {
                return ResourceManager.GetString("globalCaptionAutoAllignCripplesWithNearestStudFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionAutoAllignCripplesWithStuds {
            get {
                return ResourceManager.GetString("globalCaptionAutoAllignCripplesWithStuds", resourceCulture);
            }
        }
        
        internal static string globalCaptionAutoAllignCripplesWithStudsFloor {
            get {
                return ResourceManager.GetString("globalCaptionAutoAllignCripplesWithStudsFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionAutoFixFrameCopies {
            get {
                return ResourceManager.GetString("globalCaptionAutoFixFrameCopies", resourceCulture);
            }
        }
        
        internal static string globalCaptionAutomaticallySwitchCuts {
            get {
                return ResourceManager.GetString("globalCaptionAutomaticallySwitchCuts", resourceCulture);
            }
        }
        
        internal static string globalCaptionAutomaticalyCreateNewTypes {
            get {
                return ResourceManager.GetString("globalCaptionAutomaticalyCreateNewTypes", resourceCulture);
            }
        }
        
        internal static string globalCaptionAutomaticalyCreateNewTypesNextTime {
            get {
                return ResourceManager.GetString("globalCaptionAutomaticalyCreateNewTypesNextTime", resourceCulture);
            }
        }
        
        internal static string globalCaptionAutomaticalyLoadStandartProfileTypes {
            get {
                return ResourceManager.GetString("globalCaptionAutomaticalyLoadStandartProfileTypes", resourceCulture);
            }
        }
        
        internal static string globalCaptionAutomaticalyLoadStandartProfileTypesNextTime {
            get {
                return ResourceManager.GetString("globalCaptionAutomaticalyLoadStandartProfileTypesNextTime", resourceCulture);
            }
        }
        
        internal static string globalCaptionAutomaticDepthByJoiningSide {
            get {
                return ResourceManager.GetString("globalCaptionAutomaticDepthByJoiningSide", resourceCulture);
            }
        }
        
        internal static string globalCaptionAutomaticSide {
            get {
                return ResourceManager.GetString("globalCaptionAutomaticSide", resourceCulture);
            }
        }
        
        internal static string globalCaptionAutoRecalculateFirstLastStudSpacing {
            get {
                return ResourceManager.GetString("globalCaptionAutoRecalculateFirstLastStudSpacing", resourceCulture);
            }
        }
        
        internal static string globalCaptionAutoRecalculateFirstLastStudSpacingFloor {
            get {
                return ResourceManager.GetString("globalCaptionAutoRecalculateFirstLastStudSpacingFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionAutoSplittingFrames {
            get {
                return ResourceManager.GetString("globalCaptionAutoSplittingFrames", resourceCulture);
            }
        }
        
        internal static string globalCaptionBA1 {
            get {
                return ResourceManager.GetString("globalCaptionBA1", resourceCulture);
            }
        }
        
        internal static string globalCaptionBA1ToolTip {
            get {
                return ResourceManager.GetString("globalCaptionBA1ToolTip", resourceCulture);
            }
        }
        
        internal static string globalCaptionBA2 {
            get {
                return ResourceManager.GetString("globalCaptionBA2", resourceCulture);
            }
        }
        
        internal static string globalCaptionBA2ToolTip {
            get {
                return ResourceManager.GetString("globalCaptionBA2ToolTip", resourceCulture);
            }
        }
        
        internal static string globalCaptionBA3 {
            get {
                return ResourceManager.GetString("globalCaptionBA3", resourceCulture);
            }
        }
        
        internal static string globalCaptionBA3ToolTip {
            get {
                return ResourceManager.GetString("globalCaptionBA3ToolTip", resourceCulture);
            }
        }
        
        internal static string globalCaptionBackgroundColor {
            get {
                return ResourceManager.GetString("globalCaptionBackgroundColor", resourceCulture);
            }
        }
        
        internal static string globalCaptionBar {
            get {
                return ResourceManager.GetString("globalCaptionBar", resourceCulture);
            }
        }
        
        internal static string globalCaptionBasicWallType {
            get {
                return ResourceManager.GetString("globalCaptionBasicWallType", resourceCulture);
            }
        }
        
        internal static string globalCaptionBatten {
            get {
                return ResourceManager.GetString("globalCaptionBatten", resourceCulture);
            }
        }
        
        internal static string globalCaptionBatten2 {
            get {
                return ResourceManager.GetString("globalCaptionBatten2", resourceCulture);
            }
        }
        
        internal static string globalCaptionBayCount {
            get {
                return ResourceManager.GetString("globalCaptionBayCount", resourceCulture);
            }
        }
        
        internal static string globalCaptionBaysPossitionTypeBoth {
            get {
                return ResourceManager.GetString("globalCaptionBaysPossitionTypeBoth", resourceCulture);
            }
        }
        
        internal static string globalCaptionBaysPossitionTypeEnd {
            get {
                return ResourceManager.GetString("globalCaptionBaysPossitionTypeEnd", resourceCulture);
            }
        }
        
        internal static string globalCaptionBaysPossitionTypeStart {
            get {
                return ResourceManager.GetString("globalCaptionBaysPossitionTypeStart", resourceCulture);
            }
        }
        
        internal static string globalCaptionBayTypeLong {
            get {
                return ResourceManager.GetString("globalCaptionBayTypeLong", resourceCulture);
            }
        }
        
        internal static string globalCaptionBayTypeLongFloor {
            get {
                return ResourceManager.GetString("globalCaptionBayTypeLongFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionBayTypeShort {
            get {
                return ResourceManager.GetString("globalCaptionBayTypeShort", resourceCulture);
            }
        }
        
        internal static string globalCaptionBayTypeShortFloor {
            get {
                return ResourceManager.GetString("globalCaptionBayTypeShortFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionBayTypeSplitAtDouble {
            get {
                return ResourceManager.GetString("globalCaptionBayTypeSplitAtDouble", resourceCulture);
            }
        }
        
        internal static string globalCaptionBayTypeSplitAtDoubleFloor {
            get {
                return ResourceManager.GetString("globalCaptionBayTypeSplitAtDoubleFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionBelow {
            get {
                return ResourceManager.GetString("globalCaptionBelow", resourceCulture);
            }
        }
        
        internal static string globalCaptionBlock {
            get {
                return ResourceManager.GetString("globalCaptionBlock", resourceCulture);
            }
        }
        
        internal static string globalCaptionBlockBottomOffset {
            get {
                return ResourceManager.GetString("globalCaptionBlockBottomOffset", resourceCulture);
            }
        }
        
        internal static string globalCaptionBlockedArea {
            get {
                return ResourceManager.GetString("globalCaptionBlockedArea", resourceCulture);
            }
        }
        
        internal static string globalCaptionBlockLength {
            get {
                return ResourceManager.GetString("globalCaptionBlockLength", resourceCulture);
            }
        }
        
        internal static string globalCaptionBlockSpacing {
            get {
                return ResourceManager.GetString("globalCaptionBlockSpacing", resourceCulture);
            }
        }
        
        internal static string globalCaptionBot {
            get {
                return ResourceManager.GetString("globalCaptionBot", resourceCulture);
            }
        }
        
        internal static string globalCaptionBotCoverStirrup {
            get {
                return ResourceManager.GetString("globalCaptionBotCoverStirrup", resourceCulture);
            }
        }
        
        internal static string globalCaptionBotCutColumn {
            get {
                return ResourceManager.GetString("globalCaptionBotCutColumn", resourceCulture);
            }
        }
        
        internal static string globalCaptionBoth {
            get {
                return ResourceManager.GetString("globalCaptionBoth", resourceCulture);
            }
        }
        
        internal static string globalCaptionBotStirrup {
            get {
                return ResourceManager.GetString("globalCaptionBotStirrup", resourceCulture);
            }
        }
        
        internal static string globalCaptionBottom {
            get {
                return ResourceManager.GetString("globalCaptionBottom", resourceCulture);
            }
        }
        
        internal static string globalCaptionBottom_Plate_N {
            get {
                return ResourceManager.GetString("globalCaptionBottom_Plate_N", resourceCulture);
            }
        }
        
        internal static string globalCaptionBottomByIntersectionPointBased {
            get {
                return ResourceManager.GetString("globalCaptionBottomByIntersectionPointBased", resourceCulture);
            }
        }
        
        internal static string globalCaptionBottomByIntersectionPointBasedSelf {
            get {
                return ResourceManager.GetString("globalCaptionBottomByIntersectionPointBasedSelf", resourceCulture);
            }
        }
        
        internal static string globalCaptionBottomByOtherFaces {
            get {
                return ResourceManager.GetString("globalCaptionBottomByOtherFaces", resourceCulture);
            }
        }
        
        internal static string globalCaptionBottomCriples {
            get {
                return ResourceManager.GetString("globalCaptionBottomCriples", resourceCulture);
            }
        }
        
        internal static string globalCaptionBottomCripple {
            get {
                return ResourceManager.GetString("globalCaptionBottomCripple", resourceCulture);
            }
        }
        
        internal static string globalCaptionBottomCrippleDistributeBySpacing {
            get {
                return ResourceManager.GetString("globalCaptionBottomCrippleDistributeBySpacing", resourceCulture);
            }
        }
        
        internal static string globalCaptionBottomCrippleNumberOfStuds {
            get {
                return ResourceManager.GetString("globalCaptionBottomCrippleNumberOfStuds", resourceCulture);
            }
        }
        
        internal static string globalCaptionBottomCrippleStudCount {
            get {
                return ResourceManager.GetString("globalCaptionBottomCrippleStudCount", resourceCulture);
            }
        }
        
        internal static string globalCaptionBottomCrippleStudSpacing {
            get {
                return ResourceManager.GetString("globalCaptionBottomCrippleStudSpacing", resourceCulture);
            }
        }
        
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
        
        internal static string globalCaptionBottomNotesOnLeftTopNotesOnRight {
            get {
                return ResourceManager.GetString("globalCaptionBottomNotesOnLeftTopNotesOnRight", resourceCulture);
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
        
        internal static string globalCaptionBottomPad {
            get {
                return ResourceManager.GetString("globalCaptionBottomPad", resourceCulture);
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
        
        internal static string globalCaptionBottomPlateCutsTopPlate {
            get {
                return ResourceManager.GetString("globalCaptionBottomPlateCutsTopPlate", resourceCulture);
            }
        }
        
        internal static string globalCaptionBottomPlateCutsTopPlateFloor {
            get {
                return ResourceManager.GetString("globalCaptionBottomPlateCutsTopPlateFloor", resourceCulture);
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
        
        internal static string globalCaptionBottomPlateRotateType {
            get {
                return ResourceManager.GetString("globalCaptionBottomPlateRotateType", resourceCulture);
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
        
        internal static string globalCaptionBottomSupportSill {
            get {
                return ResourceManager.GetString("globalCaptionBottomSupportSill", resourceCulture);
            }
        }
        
        internal static string globalCaptionBottomTop {
            get {
                return ResourceManager.GetString("globalCaptionBottomTop", resourceCulture);
            }
        }
        
        internal static string globalCaptionBottomToTop {
            get {
                return ResourceManager.GetString("globalCaptionBottomToTop", resourceCulture);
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
        
        internal static string globalCaptionBoZ {
            get {
                return ResourceManager.GetString("globalCaptionBoZ", resourceCulture);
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
        
        internal static string globalCaptionBridgingParameters {
            get {
                return ResourceManager.GetString("globalCaptionBridgingParameters", resourceCulture);
            }
        }
        
        internal static string globalCaptionBrowserTool {
            get {
                return ResourceManager.GetString("globalCaptionBrowserTool", resourceCulture);
            }
        }
        
        internal static string globalCaptionBuildingFamilyType {
            get {
                return ResourceManager.GetString("globalCaptionBuildingFamilyType", resourceCulture);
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
    }
}
