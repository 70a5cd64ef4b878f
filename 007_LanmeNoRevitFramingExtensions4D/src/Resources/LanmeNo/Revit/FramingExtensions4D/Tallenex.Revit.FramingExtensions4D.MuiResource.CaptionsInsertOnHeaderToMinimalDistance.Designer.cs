namespace LanmeNo.Revit.FramingExtensions4D.Resources.LanmeNo.Revit.FramingExtensions4D {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class Ac_Revit_FramingExtensions4D_MuiResource {
        
        /// <summary>
        ///   Looks up a localized string similar to Insert on header.
        /// </summary>
        internal static string globalCaptionInsertOnHeader {
            get {
                return ResourceManager.GetString("globalCaptionInsertOnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert on header.
        /// </summary>
        internal static string globalCaptionInsertOnHeaderFloor {
            get {
                return ResourceManager.GetString("globalCaptionInsertOnHeaderFloor", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Insert wall plates on sloped top or bottom plates.
        /// </summary>
        internal static string globalCaptionInsertOnlyOnSlopedTopBottomPlates {
            get {
                return ResourceManager.GetString("globalCaptionInsertOnlyOnSlopedTopBottomPlates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert floor plates on sloped top or bottom plates.
        /// </summary>
        internal static string globalCaptionInsertOnlyOnSlopedTopBottomPlatesFloor {
            get {
                return ResourceManager.GetString("globalCaptionInsertOnlyOnSlopedTopBottomPlatesFloor", resourceCulture);
            }
        }
        
         /// <summary>
         ///   Looks up a localized string similar to Insert on nogging.
         /// </summary>
        internal static string globalCaptionInsertOnNogging {
            get {
                return ResourceManager.GetString("globalCaptionInsertOnNogging", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert on nogging.
        /// </summary>
        internal static string globalCaptionInsertOnNoggingFloor {
            get {
                return ResourceManager.GetString("globalCaptionInsertOnNoggingFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert on sill.
        /// </summary>
        internal static string globalCaptionInsertOnSill {
            get {
                return ResourceManager.GetString("globalCaptionInsertOnSill", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert on sill.
        /// </summary>
        internal static string globalCaptionInsertOnSillFloor {
            get {
                return ResourceManager.GetString("globalCaptionInsertOnSillFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert wall plates on sloped top or bottom plates.
        /// </summary>
        internal static string globalCaptionInsertOnSlopedTopBottomPlates {
            get {
                return ResourceManager.GetString("globalCaptionInsertOnSlopedTopBottomPlates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert floor plates on sloped top or bottom plates.
        /// </summary>
        internal static string globalCaptionInsertOnSlopedTopBottomPlatesFloor {
            get {
                return ResourceManager.GetString("globalCaptionInsertOnSlopedTopBottomPlatesFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert on top plates.
        /// </summary>
        internal static string globalCaptionInsertOnTopPlates {
            get {
                return ResourceManager.GetString("globalCaptionInsertOnTopPlates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert on top plates.
        /// </summary>
        internal static string globalCaptionInsertOnTopPlatesFloor {
            get {
                return ResourceManager.GetString("globalCaptionInsertOnTopPlatesFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert ridge studs.
        /// </summary>
        internal static string globalCaptionInsertRidgeStuds {
            get {
                return ResourceManager.GetString("globalCaptionInsertRidgeStuds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert ridge studs.
        /// </summary>
        internal static string globalCaptionInsertRidgeStudsFloor {
            get {
                return ResourceManager.GetString("globalCaptionInsertRidgeStudsFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert support stud if extended.
        /// </summary>
        internal static string globalCaptionInsertSupportStudIfExtended {
            get {
                return ResourceManager.GetString("globalCaptionInsertSupportStudIfExtended", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insulation.
        /// </summary>
        internal static string globalCaptionInsulation {
            get {
                return ResourceManager.GetString("globalCaptionInsulation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to T intersections.
        /// </summary>
        internal static string globalCaptionInTConnections {
            get {
                return ResourceManager.GetString("globalCaptionInTConnections", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Internal.
        /// </summary>
        internal static string globalCaptionInternal {
            get {
                return ResourceManager.GetString("globalCaptionInternal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Internal face.
        /// </summary>
        internal static string globalCaptionInternalFace {
            get {
                return ResourceManager.GetString("globalCaptionInternalFace", resourceCulture);
            }
        }
        
        internal static string globalCaptionInternalFlange {
            get {
                return ResourceManager.GetString("globalCaptionInternalFlange", resourceCulture);
            }
        }
        
        internal static string globalCaptionInternalOutside {
            get {
                return ResourceManager.GetString("globalCaptionInternalOutside", resourceCulture);
            }
        }
        
        internal static string globalCaptionInternalSide {
            get {
                return ResourceManager.GetString("globalCaptionInternalSide", resourceCulture);
            }
        }
        
        internal static string globalCaptionInternalSide1 {
            get {
                return ResourceManager.GetString("globalCaptionInternalSide1", resourceCulture);
            }
        }
        
        internal static string globalCaptionInternalSide2 {
            get {
                return ResourceManager.GetString("globalCaptionInternalSide2", resourceCulture);
            }
        }
        
        internal static string globalCaptionIsDiagonal {
            get {
                return ResourceManager.GetString("globalCaptionIsDiagonal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Isolate Wall Frames.
        /// </summary>
        internal static string globalCaptionIsolateWallFrames {
            get {
                return ResourceManager.GetString("globalCaptionIsolateWallFrames", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Isolate Floor Frames.
        /// </summary>
        internal static string globalCaptionIsolateWallFramesFloor {
            get {
                return ResourceManager.GetString("globalCaptionIsolateWallFramesFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Isolate Gable Frames.
        /// </summary>
        internal static string globalCaptionIsolateWallFramesRoof {
            get {
                return ResourceManager.GetString("globalCaptionIsolateWallFramesRoof", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Isolate selected wall framing from nearby wall frames.
        /// </summary>
        internal static string globalCaptionIsolateWallFramesTooltip {
            get {
                return ResourceManager.GetString("globalCaptionIsolateWallFramesTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Isolate selected floor framing from nearby floor frames.
        /// </summary>
        internal static string globalCaptionIsolateWallFramesTooltipFloor {
            get {
                return ResourceManager.GetString("globalCaptionIsolateWallFramesTooltipFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Isolate selected gable framing from nearby gable frames.
        /// </summary>
        internal static string globalCaptionIsolateWallFramesTooltipRoof {
            get {
                return ResourceManager.GetString("globalCaptionIsolateWallFramesTooltipRoof", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Join dimension lines.
        /// </summary>
        internal static string globalCaptionJoinDimensionLines {
            get {
                return ResourceManager.GetString("globalCaptionJoinDimensionLines", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Joined trimmer center.
        /// </summary>
        internal static string globalCaptionJoinedTrimmerCenter {
            get {
                return ResourceManager.GetString("globalCaptionJoinedTrimmerCenter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Joined trimmer common.
        /// </summary>
        internal static string globalCaptionJoinedTrimmerCommon {
            get {
                return ResourceManager.GetString("globalCaptionJoinedTrimmerCommon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Joined trimmer left.
        /// </summary>
        internal static string globalCaptionJoinedTrimmerLeft {
            get {
                return ResourceManager.GetString("globalCaptionJoinedTrimmerLeft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Joined trimmer left window door.
        /// </summary>
        internal static string globalCaptionJoinedTrimmerLeftWindowDoor {
            get {
                return ResourceManager.GetString("globalCaptionJoinedTrimmerLeftWindowDoor", resourceCulture);
            }
        }
        
        internal static string globalCaptionJoinedTrimmerMiddle {
            get {
                return ResourceManager.GetString("globalCaptionJoinedTrimmerMiddle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Joined trimmer right.
        /// </summary>
        internal static string globalCaptionJoinedTrimmerRight {
            get {
                return ResourceManager.GetString("globalCaptionJoinedTrimmerRight", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Joined trimmer right window door.
        /// </summary>
        internal static string globalCaptionJoinedTrimmerRightWindowDoor {
            get {
                return ResourceManager.GetString("globalCaptionJoinedTrimmerRightWindowDoor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Joints on element bounds are crossing... are you sure you want to create joints?  Ridge joints are denoted as light blue lines, corner joints are denoted as blue lines, End joints are denoted as orange lines, and connector joints are denoted as yellow lines..
        /// </summary>
        internal static string globalCaptionJoinsOnElementBoundsAreCrossingDet {
            get {
                return ResourceManager.GetString("globalCaptionJoinsOnElementBoundsAreCrossingDet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Join top or bottom plate to side with end points.
        /// </summary>
        internal static string globalCaptionJoinTopBottomPlateToSideWithEndPoints {
            get {
                return ResourceManager.GetString("globalCaptionJoinTopBottomPlateToSideWithEndPoints", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Joist is crossing host....
        /// </summary>
        internal static string globalCaptionJoistIsCrossingHost {
            get {
                return ResourceManager.GetString("globalCaptionJoistIsCrossingHost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to kB.
        /// </summary>
        internal static string globalCaptionKB {
            get {
                return ResourceManager.GetString("globalCaptionKB", resourceCulture);
            }
        }
        
        internal static string globalCaptionKing {
            get {
                return ResourceManager.GetString("globalCaptionKing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Kings are symetrical.
        /// </summary>
        internal static string globalCaptionKingsAreSymetrical {
            get {
                return ResourceManager.GetString("globalCaptionKingsAreSymetrical", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Kings are symetrical.
        /// </summary>
        internal static string globalCaptionKingsAreSymetricalFloor {
            get {
                return ResourceManager.GetString("globalCaptionKingsAreSymetricalFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to King stud.
        /// </summary>
        internal static string globalCaptionKingStud {
            get {
                return ResourceManager.GetString("globalCaptionKingStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to King stud count.
        /// </summary>
        internal static string globalCaptionKingStudCount {
            get {
                return ResourceManager.GetString("globalCaptionKingStudCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to King stud.
        /// </summary>
        internal static string globalCaptionKingStudFloor {
            get {
                return ResourceManager.GetString("globalCaptionKingStudFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to King stud spacing.
        /// </summary>
        internal static string globalCaptionKingStudSpacing {
            get {
                return ResourceManager.GetString("globalCaptionKingStudSpacing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to King stud.
        /// </summary>
        internal static string globalCaptionKingTabName {
            get {
                return ResourceManager.GetString("globalCaptionKingTabName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to King stud.
        /// </summary>
        internal static string globalCaptionKingTabNameFloor {
            get {
                return ResourceManager.GetString("globalCaptionKingTabNameFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Layout direction.
        /// </summary>
        internal static string globalCaptionLayoutDirection {
            get {
                return ResourceManager.GetString("globalCaptionLayoutDirection", resourceCulture);
            }
        }
        
        internal static string globalCaptionLayoutPrecision {
            get {
                return ResourceManager.GetString("globalCaptionLayoutPrecision", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inner Corner.
        /// </summary>
        internal static string globalCaptionLBInnerCorner {
            get {
                return ResourceManager.GetString("globalCaptionLBInnerCorner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Outter Corner.
        /// </summary>
        internal static string globalCaptionLBOutterCorner {
            get {
                return ResourceManager.GetString("globalCaptionLBOutterCorner", resourceCulture);
            }
        }
        
        internal static string globalCaptionLButtConnection {
            get {
                return ResourceManager.GetString("globalCaptionLButtConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Butt connection end.
        /// </summary>
        internal static string globalCaptionLButtConnectionEnd {
            get {
                return ResourceManager.GetString("globalCaptionLButtConnectionEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Butt connection inner.
        /// </summary>
        internal static string globalCaptionLButtConnectionInner {
            get {
                return ResourceManager.GetString("globalCaptionLButtConnectionInner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Butt connection outer.
        /// </summary>
        internal static string globalCaptionLButtConnectionOuter {
            get {
                return ResourceManager.GetString("globalCaptionLButtConnectionOuter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Butt connection start.
        /// </summary>
        internal static string globalCaptionLButtConnectionStart {
            get {
                return ResourceManager.GetString("globalCaptionLButtConnectionStart", resourceCulture);
            }
        }

        internal static string globalCaptionLConnectedWall {
            get {
                return ResourceManager.GetString("globalCaptionLConnectedWall", resourceCulture);
            }
        }
        
        internal static string globalCaptionLConnectedWallSecondLayer {
            get {
                return ResourceManager.GetString("globalCaptionLConnectedWallSecondLayer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Define connection type.
        /// </summary>
        internal static string globalCaptionLConnection {
            get {
                return ResourceManager.GetString("globalCaptionLConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to L connection details.
        /// </summary>
        internal static string globalCaptionLConnectionDetails {
            get {
                return ResourceManager.GetString("globalCaptionLConnectionDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connection end.
        /// </summary>
        internal static string globalCaptionLConnectionEnd {
            get {
                return ResourceManager.GetString("globalCaptionLConnectionEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to L connection inner.
        /// </summary>
        internal static string globalCaptionLConnectionInner {
            get {
                return ResourceManager.GetString("globalCaptionLConnectionInner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to L connection outer.
        /// </summary>
        internal static string globalCaptionLConnectionOuter {
            get {
                return ResourceManager.GetString("globalCaptionLConnectionOuter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to L connection start.
        /// </summary>
        internal static string globalCaptionLConnectionStart {
            get {
                return ResourceManager.GetString("globalCaptionLConnectionStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Left.
        /// </summary>
        internal static string globalCaptionLeft {
            get {
                return ResourceManager.GetString("globalCaptionLeft", resourceCulture);
            }
        }
        
        internal static string globalCaptionLeftAndRight {
            get {
                return ResourceManager.GetString("globalCaptionLeftAndRight", resourceCulture);
            }
        }
        
        internal static string globalCaptionLeftAndRightByIntersectionPointBased {
            get {
                return ResourceManager.GetString("globalCaptionLeftAndRightByIntersectionPointBased", resourceCulture);
            }
        }
        
        internal static string globalCaptionLeftAndRightByIntersectionPointBasedSelf {
            get {
                return ResourceManager.GetString("globalCaptionLeftAndRightByIntersectionPointBasedSelf", resourceCulture);
            }
        }
        
        internal static string globalCaptionLeftByIntersectionPointBased {
            get {
                return ResourceManager.GetString("globalCaptionLeftByIntersectionPointBased", resourceCulture);
            }
        }
        
        internal static string globalCaptionLeftByIntersectionPointBasedSelf {
            get {
                return ResourceManager.GetString("globalCaptionLeftByIntersectionPointBasedSelf", resourceCulture);
            }
        }
        
        internal static string globalCaptionLeftFace {
            get {
                return ResourceManager.GetString("globalCaptionLeftFace", resourceCulture);
            }
        }
        
        internal static string globalCaptionLeftOffset {
            get {
                return ResourceManager.GetString("globalCaptionLeftOffset", resourceCulture);
            }
        }
        
        internal static string globalCaptionLeftRight {
            get {
                return ResourceManager.GetString("globalCaptionLeftRight", resourceCulture);
            }
        }
        
        internal static string globalCaptionLeftSide {
            get {
                return ResourceManager.GetString("globalCaptionLeftSide", resourceCulture);
            }
        }
        
        internal static string globalCaptionLeftToRight {
            get {
                return ResourceManager.GetString("globalCaptionLeftToRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Legends.
        /// </summary>
        internal static string globalCaptionLegends {
            get {
                return ResourceManager.GetString("globalCaptionLegends", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Length.
        /// </summary>
        internal static string globalCaptionLength {
            get {
                return ResourceManager.GetString("globalCaptionLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Length allowed from.
        /// </summary>
        internal static string globalCaptionLengthAllowedFrom {
            get {
                return ResourceManager.GetString("globalCaptionLengthAllowedFrom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Length allowed to.
        /// </summary>
        internal static string globalCaptionLengthAllowedTo {
            get {
                return ResourceManager.GetString("globalCaptionLengthAllowedTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lengthen.
        /// </summary>
        internal static string globalCaptionLengthen {
            get {
                return ResourceManager.GetString("globalCaptionLengthen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lengthen section views.
        /// </summary>
        internal static string globalCaptionLengthenSectionViews {
            get {
                return ResourceManager.GetString("globalCaptionLengthenSectionViews", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lengthen wall plates.
        /// </summary>
        internal static string globalCaptionLengthenTopBottomPlate {
            get {
                return ResourceManager.GetString("globalCaptionLengthenTopBottomPlate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lengthen floor plates.
        /// </summary>
        internal static string globalCaptionLengthenTopBottomPlateFloor {
            get {
                return ResourceManager.GetString("globalCaptionLengthenTopBottomPlateFloor", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Length units.
        /// </summary>
        internal static string globalCaptionLengthUnits {
            get {
                return ResourceManager.GetString("globalCaptionLengthUnits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Levels.
        /// </summary>
        internal static string globalCaptionLevels {
            get {
                return ResourceManager.GetString("globalCaptionLevels", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line based elements.
        /// </summary>
        internal static string globalCaptionLineBasedElements {
            get {
                return ResourceManager.GetString("globalCaptionLineBasedElements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line based generic model.
        /// </summary>
        internal static string globalCaptionLineBasedGenericModel {
            get {
                return ResourceManager.GetString("globalCaptionLineBasedGenericModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line color.
        /// </summary>
        internal static string globalCaptionLineColor {
            get {
                return ResourceManager.GetString("globalCaptionLineColor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line width.
        /// </summary>
        internal static string globalCaptionLineWidth {
            get {
                return ResourceManager.GetString("globalCaptionLineWidth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link to wall.
        /// </summary>
        internal static string globalCaptionLinkToWall {
            get {
                return ResourceManager.GetString("globalCaptionLinkToWall", resourceCulture);
            }
        }
        
         /// <summary>
         ///   Looks up a localized string similar to Link to wall type.
         /// </summary>
        internal static string globalCaptionLinkToWallType {
            get {
                return ResourceManager.GetString("globalCaptionLinkToWallType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link with configuration.
        /// </summary>
        internal static string globalCaptionLinkWithConfiguration {
            get {
                return ResourceManager.GetString("globalCaptionLinkWithConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to L inner corner.
        /// </summary>
        internal static string globalCaptionLInnerCorner {
            get {
                return ResourceManager.GetString("globalCaptionLInnerCorner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to L left.
        /// </summary>
        internal static string globalCaptionLLeft {
            get {
                return ResourceManager.GetString("globalCaptionLLeft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to L left (180 off).
        /// </summary>
        internal static string globalCaptionLLeft180 {
            get {
                return ResourceManager.GetString("globalCaptionLLeft180", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Load.
        /// </summary>
        internal static string globalCaptionLoad {
            get {
                return ResourceManager.GetString("globalCaptionLoad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loaded missing family types count.
        /// </summary>
        internal static string globalCaptionLoadedMissingFamilyTypesCount {
            get {
                return ResourceManager.GetString("globalCaptionLoadedMissingFamilyTypesCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading families for all configurations.
        /// </summary>
        internal static string globalCaptionLoadingFamiliesForAllConfigurations {
            get {
                return ResourceManager.GetString("globalCaptionLoadingFamiliesForAllConfigurations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading family symbol.
        /// </summary>
        internal static string globalCaptionLoadingFamilySymbol {
            get {
                return ResourceManager.GetString("globalCaptionLoadingFamilySymbol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading item.
        /// </summary>
        internal static string globalCaptionLoadingItem {
            get {
                return ResourceManager.GetString("globalCaptionLoadingItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Load types from library search.
        /// </summary>
        internal static string globalCaptionLoadTypesFromLibrarySearch {
            get {
                return ResourceManager.GetString("globalCaptionLoadTypesFromLibrarySearch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location on additional.
        /// </summary>
        internal static string globalCaptionLocationOnAdditional {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnAdditional", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location on additional.
        /// </summary>
        internal static string globalCaptionLocationOnAdditionalFloor {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnAdditionalFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location on additional stud.
        /// </summary>
        internal static string globalCaptionLocationOnAdditionalStud {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnAdditionalStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location on additional stud.
        /// </summary>
        internal static string globalCaptionLocationOnAdditionalStudFloor {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnAdditionalStudFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location on bottom pad plates.
        /// </summary>
        internal static string globalCaptionLocationOnBottomPadPlates {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnBottomPadPlates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location on wall plates.
        /// </summary>
        internal static string globalCaptionLocationOnBottomPlates {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnBottomPlates", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Location on floor plates.
        /// </summary>
        internal static string globalCaptionLocationOnBottomPlatesFloor {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnBottomPlatesFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location on bottom plate stud.
        /// </summary>
        internal static string globalCaptionLocationOnBottomPlatesStud {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnBottomPlatesStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location on bottom plate stud.
        /// </summary>
        internal static string globalCaptionLocationOnBottomPlatesStudFloor {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnBottomPlatesStudFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location on header.
        /// </summary>
        internal static string globalCaptionLocationOnHeader {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location on header.
        /// </summary>
        internal static string globalCaptionLocationOnHeaderFloor {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnHeaderFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location on header stud.
        /// </summary>
        internal static string globalCaptionLocationOnHeaderStud {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnHeaderStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location on header stud.
        /// </summary>
        internal static string globalCaptionLocationOnHeaderStudFloor {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnHeaderStudFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location on nogging.
        /// </summary>
        internal static string globalCaptionLocationOnNogging {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnNogging", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location on nogging.
        /// </summary>
        internal static string globalCaptionLocationOnNoggingFloor {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnNoggingFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location on nogging stud.
        /// </summary>
        internal static string globalCaptionLocationOnNoggingStud {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnNoggingStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location on nogging stud.
        /// </summary>
        internal static string globalCaptionLocationOnNoggingStudFloor {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnNoggingStudFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location on plate.
        /// </summary>
        internal static string globalCaptionLocationOnPlate {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnPlate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location on plate.
        /// </summary>
        internal static string globalCaptionLocationOnPlateFloor {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnPlateFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location on sill.
        /// </summary>
        internal static string globalCaptionLocationOnSill {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnSill", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location on sill.
        /// </summary>
        internal static string globalCaptionLocationOnSillFloor {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnSillFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location on sill stud.
        /// </summary>
        internal static string globalCaptionLocationOnSillStud {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnSillStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location on sill stud.
        /// </summary>
        internal static string globalCaptionLocationOnSillStudFloor {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnSillStudFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location on stud.
        /// </summary>
        internal static string globalCaptionLocationOnStud {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location on stud.
        /// </summary>
        internal static string globalCaptionLocationOnStudFloor {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnStudFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionLocationOnTopCoverPlates {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnTopCoverPlates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location on top plates.
        /// </summary>
        internal static string globalCaptionLocationonTopPlates {
            get {
                return ResourceManager.GetString("globalCaptionLocationonTopPlates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location on top plates.
        /// </summary>
        internal static string globalCaptionLocationonTopPlatesFloor {
            get {
                return ResourceManager.GetString("globalCaptionLocationonTopPlatesFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location on top plate stud.
        /// </summary>
        internal static string globalCaptionLocationonTopPlatesStud {
            get {
                return ResourceManager.GetString("globalCaptionLocationonTopPlatesStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location on top plate stud.
        /// </summary>
        internal static string globalCaptionLocationonTopPlatesStudFloor {
            get {
                return ResourceManager.GetString("globalCaptionLocationonTopPlatesStudFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location on top support header.
        /// </summary>
        internal static string globalCaptionLocationOnTopSupportHeader {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnTopSupportHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lock 3D views.
        /// </summary>
        internal static string globalCaptionLock3DViews {
            get {
                return ResourceManager.GetString("globalCaptionLock3DViews", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lock vertical to.
        /// </summary>
        internal static string globalCaptionLockVerticalTo {
            get {
                return ResourceManager.GetString("globalCaptionLockVerticalTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Log.
        /// </summary>
        internal static string globalCaptionLog {
            get {
                return ResourceManager.GetString("globalCaptionLog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to L outter corner.
        /// </summary>
        internal static string globalCaptionLOutterCorner {
            get {
                return ResourceManager.GetString("globalCaptionLOutterCorner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lower ridge side.
        /// </summary>
        internal static string globalCaptionLowerRidgeSide {
            get {
                return ResourceManager.GetString("globalCaptionLowerRidgeSide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to L right.
        /// </summary>
        internal static string globalCaptionLRight {
            get {
                return ResourceManager.GetString("globalCaptionLRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to L right (180 off).
        /// </summary>
        internal static string globalCaptionLRight180 {
            get {
                return ResourceManager.GetString("globalCaptionLRight180", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Main frame.
        /// </summary>
        internal static string globalCaptionMainFrame {
            get {
                return ResourceManager.GetString("globalCaptionMainFrame", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Main frame part to assembly.
        /// </summary>
        internal static string globalCaptionMainFramePartToAssembly {
            get {
                return ResourceManager.GetString("globalCaptionMainFramePartToAssembly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select main framing type family.
        /// </summary>
        internal static string globalCaptionMainType {
            get {
                return ResourceManager.GetString("globalCaptionMainType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select main framing horizontal family.
        /// </summary>
        internal static string globalCaptionMainTypeHorizontal {
            get {
                return ResourceManager.GetString("globalCaptionMainTypeHorizontal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select wall plate type.
        /// </summary>
        internal static string globalCaptionMainTypeHorizontalFloor {
            get {
                return ResourceManager.GetString("globalCaptionMainTypeHorizontalFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionMainTypeOfTrimmers {
            get {
                return ResourceManager.GetString("globalCaptionMainTypeOfTrimmers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select main framing vertical family.
        /// </summary>
        internal static string globalCaptionMainTypeVertical {
            get {
                return ResourceManager.GetString("globalCaptionMainTypeVertical", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select stud type.
        /// </summary>
        internal static string globalCaptionMainTypeVerticalFloor {
            get {
                return ResourceManager.GetString("globalCaptionMainTypeVerticalFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Make v-join panels lengthen L shorther free.
        /// </summary>
        internal static string globalCaptionMakeVJoinPanelsLengthenLShortherFree {
            get {
                return ResourceManager.GetString("globalCaptionMakeVJoinPanelsLengthenLShortherFree", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mark.
        /// </summary>
        internal static string globalCaptionMark {
            get {
                return ResourceManager.GetString("globalCaptionMark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Marking.
        /// </summary>
        internal static string globalCaptionMarking {
            get {
                return ResourceManager.GetString("globalCaptionMarking", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Marks.
        /// </summary>
        internal static string globalCaptionMarks {
            get {
                return ResourceManager.GetString("globalCaptionMarks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mark side.
        /// </summary>
        internal static string globalCaptionMarkSide {
            get {
                return ResourceManager.GetString("globalCaptionMarkSide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Material.
        /// </summary>
        internal static string globalCaptionMaterial {
            get {
                return ResourceManager.GetString("globalCaptionMaterial", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Material name.
        /// </summary>
        internal static string globalCaptionMaterialName {
            get {
                return ResourceManager.GetString("globalCaptionMaterialName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Material type.
        /// </summary>
        internal static string globalCaptionMaterialType {
            get {
                return ResourceManager.GetString("globalCaptionMaterialType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximal element height.
        /// </summary>
        internal static string globalCaptionMaximalElementHeight {
            get {
                return ResourceManager.GetString("globalCaptionMaximalElementHeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximal element width.
        /// </summary>
        internal static string globalCaptionMaximalElementWidth {
            get {
                return ResourceManager.GetString("globalCaptionMaximalElementWidth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximal spacing.
        /// </summary>
        internal static string globalCaptionMaximalSpacing {
            get {
                return ResourceManager.GetString("globalCaptionMaximalSpacing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum angle.
        /// </summary>
        internal static string globalCaptionMaximumAngle {
            get {
                return ResourceManager.GetString("globalCaptionMaximumAngle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum length of timber [mm] for top-cover | bottom-pad.
        /// </summary>
        internal static string globalCaptionMaximumLengthOfTimberForTopCoverBottomPad {
            get {
                return ResourceManager.GetString("globalCaptionMaximumLengthOfTimberForTopCoverBottomPad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum nogging cut length.
        /// </summary>
        internal static string globalCaptionMaximumNoggingCutLength {
            get {
                return ResourceManager.GetString("globalCaptionMaximumNoggingCutLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max legth of timber.
        /// </summary>
        internal static string globalCaptionMaxLegthOfTimber {
            get {
                return ResourceManager.GetString("globalCaptionMaxLegthOfTimber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max legth of timber.
        /// </summary>
        internal static string globalCaptionMaxLegthOfTimberFloor {
            get {
                return ResourceManager.GetString("globalCaptionMaxLegthOfTimberFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max legth of timber for split | lenthen operations [mm].
        /// </summary>
        internal static string globalCaptionMaxLegthOfTimberSplitLenthen {
            get {
                return ResourceManager.GetString("globalCaptionMaxLegthOfTimberSplitLenthen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max legth of timber / steel split.
        /// </summary>
        internal static string globalCaptionMaxLegthOfTimberSteel {
            get {
                return ResourceManager.GetString("globalCaptionMaxLegthOfTimberSteel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max search distance.
        /// </summary>
        internal static string globalCaptionMaxSearchDistance {
            get {
                return ResourceManager.GetString("globalCaptionMaxSearchDistance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure distance between axies.
        /// </summary>
        internal static string globalCaptionMeasureDistBetweenAxies {
            get {
                return ResourceManager.GetString("globalCaptionMeasureDistBetweenAxies", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure from.
        /// </summary>
        internal static string globalCaptionMeasureFrom {
            get {
                return ResourceManager.GetString("globalCaptionMeasureFrom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measurement To.
        /// </summary>
        internal static string globalCaptionMeasurementTo {
            get {
                return ResourceManager.GetString("globalCaptionMeasurementTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mechanical.
        /// </summary>
        internal static string globalCaptionMechanical {
            get {
                return ResourceManager.GetString("globalCaptionMechanical", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mechanical equipment.
        /// </summary>
        internal static string globalCaptionMechanicalEquipment {
            get {
                return ResourceManager.GetString("globalCaptionMechanicalEquipment", resourceCulture);
            }
        }
        
        internal static string globalCaptionMergeBlockedArea {
            get {
                return ResourceManager.GetString("globalCaptionMergeBlockedArea", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message.
        /// </summary>
        internal static string globalCaptionMessage {
            get {
                return ResourceManager.GetString("globalCaptionMessage", resourceCulture);
            }
        }
        
         internal static string globalCaptionMiddleStud {
             get {
                 return ResourceManager.GetString("globalCaptionMiddleStud", resourceCulture);
             }
         }
        
         /// <summary>
         ///   Looks up a localized string similar to Middle stud.
         /// </summary>
        internal static string globalCaptionMiddleStudFloor {
            get {
                return ResourceManager.GetString("globalCaptionMiddleStudFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionMinimalBottomCripleCutLength {
            get {
                return ResourceManager.GetString("globalCaptionMinimalBottomCripleCutLength", resourceCulture);
            }
        }
              
         /// <summary>
         ///   Looks up a localized string similar to Minimal cut length of bottom stud.
         /// </summary>
        internal static string globalCaptionMinimalBottomCripleCutLengthFloor {
            get {
                return ResourceManager.GetString("globalCaptionMinimalBottomCripleCutLengthFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionMinimalBottomTrimmerCutLength {
            get {
                return ResourceManager.GetString("globalCaptionMinimalBottomTrimmerCutLength", resourceCulture);
            }
        }

        internal static string globalCaptionMinimalCripleCutLength {
            get {                
                return ResourceManager.GetString("globalCaptionMinimalCripleCutLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimal cut length of cripple studs.
        /// </summary>
        internal static string globalCaptionMinimalCripleCutLengthFloor {
            get {
                return ResourceManager.GetString("globalCaptionMinimalCripleCutLengthFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimal distance between parallel lines.
        /// </summary>
        internal static string globalCaptionMinimalDistance {
            get {
                return ResourceManager.GetString("globalCaptionMinimalDistance", resourceCulture);
            }
        }
    }
}
