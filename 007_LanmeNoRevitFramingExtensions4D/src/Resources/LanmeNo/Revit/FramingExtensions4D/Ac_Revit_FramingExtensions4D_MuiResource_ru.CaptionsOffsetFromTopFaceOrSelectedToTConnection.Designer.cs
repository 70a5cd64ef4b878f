namespace LanmeNo.Revit.FramingExtensions4D.Resources.LanmeNo.Revit.FramingExtensions4D {
    internal partial class Ac_Revit_FramingExtensions4D_MuiResource_ru {
        
        internal static string globalCaptionOffsetFromTopFaceOrSelectedElement {
            get {
                return ResourceManager.GetString("globalCaptionOffsetFromTopFaceOrSelectedElement", resourceCulture);
            }
        }
        
        internal static string globalCaptionOffsetFromTopFaceOrSelectedElementFloor {
            get {
                return ResourceManager.GetString("globalCaptionOffsetFromTopFaceOrSelectedElementFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionOffsetFromTopFaceVertical {
            get {
                return ResourceManager.GetString("globalCaptionOffsetFromTopFaceVertical", resourceCulture);
            }
        }
        
        internal static string globalCaptionOneCentered {
            get {
                return ResourceManager.GetString("globalCaptionOneCentered", resourceCulture);
            }
        }
        
        internal static string globalCaptionOneOfElements {
            get {
                return ResourceManager.GetString("globalCaptionOneOfElements", resourceCulture);
            }
        }
        
        internal static string globalCaptionOnlyDoorsCat {
            get {
                return ResourceManager.GetString("globalCaptionOnlyDoorsCat", resourceCulture);
            }
        }
        
        internal static string globalCaptionOnlyOpenings {
            get {
                return ResourceManager.GetString("globalCaptionOnlyOpenings", resourceCulture);
            }
        }
        
        internal static string globalCaptionOnlyOpeningsCat {
            get {
                return ResourceManager.GetString("globalCaptionOnlyOpeningsCat", resourceCulture);
            }
        }
        
        internal static string globalCaptionOnlyWindowsCat {
            get {
                return ResourceManager.GetString("globalCaptionOnlyWindowsCat", resourceCulture);
            }
        }
        
        internal static string globalCaptionOpenFace {
            get {
                return ResourceManager.GetString("globalCaptionOpenFace", resourceCulture);
            }
        }
        
        internal static string globalCaptionOpenFaceOfStud {
            get {
                return ResourceManager.GetString("globalCaptionOpenFaceOfStud", resourceCulture);
            }
        }
        
        internal static string globalCaptionOpenFaceOfStudFloor {
            get {
                return ResourceManager.GetString("globalCaptionOpenFaceOfStudFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionOpening {
            get {
                return ResourceManager.GetString("globalCaptionOpening", resourceCulture);
            }
        }
        
        internal static string globalCaptionOpeningFraming {
            get {
                return ResourceManager.GetString("globalCaptionOpeningFraming", resourceCulture);
            }
        }
        
        internal static string globalCaptionOpeningFramingParameters {
            get {
                return ResourceManager.GetString("globalCaptionOpeningFramingParameters", resourceCulture);
            }
        }
        
        internal static string globalCaptionOpeningHeaderIsSkylightLike {
            get {
                return ResourceManager.GetString("globalCaptionOpeningHeaderIsSkylightLike", resourceCulture);
            }
        }
        
        internal static string globalCaptionOpeningSillIsSkylightLike {
            get {
                return ResourceManager.GetString("globalCaptionOpeningSillIsSkylightLike", resourceCulture);
            }
        }
        
        internal static string globalCaptionOriginPoint {
            get {
                return ResourceManager.GetString("globalCaptionOriginPoint", resourceCulture);
            }
        }
        
        internal static string globalCaptionOtherStuds {
            get {
                return ResourceManager.GetString("globalCaptionOtherStuds", resourceCulture);
            }
        }
        
        internal static string globalCaptionOtherStudsFloor {
            get {
                return ResourceManager.GetString("globalCaptionOtherStudsFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionOuter {
            get {
                return ResourceManager.GetString("globalCaptionOuter", resourceCulture);
            }
        }
        
        internal static string globalCaptionOuterCorner {
            get {
                return ResourceManager.GetString("globalCaptionOuterCorner", resourceCulture);
            }
        }
        
        internal static string globalCaptionOuterInnerSheating {
            get {
                return ResourceManager.GetString("globalCaptionOuterInnerSheating", resourceCulture);
            }
        }
        
        internal static string globalCaptionOuterOutterSheating {
            get {
                return ResourceManager.GetString("globalCaptionOuterOutterSheating", resourceCulture);
            }
        }
        
        internal static string globalCaptionOuterSheating {
            get {
                return ResourceManager.GetString("globalCaptionOuterSheating", resourceCulture);
            }
        }
        
        internal static string globalCaptionOuterSheatingFloor {
            get {
                return ResourceManager.GetString("globalCaptionOuterSheatingFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionOvalDucts {
            get {
                return ResourceManager.GetString("globalCaptionOvalDucts", resourceCulture);
            }
        }
        
        internal static string globalCaptionOverrideFrameBottomPadSettings {
            get {
                return ResourceManager.GetString("globalCaptionOverrideFrameBottomPadSettings", resourceCulture);
            }
        }
        
        internal static string globalCaptionOverrideFrameBottomPlateSettings {
            get {
                return ResourceManager.GetString("globalCaptionOverrideFrameBottomPlateSettings", resourceCulture);
            }
        }
        
        internal static string globalCaptionOverrideFramePlateSettings {
            get {
                return ResourceManager.GetString("globalCaptionOverrideFramePlateSettings", resourceCulture);
            }
        }
        
        internal static string globalCaptionParameterFMSortMark {
            get {
                return ResourceManager.GetString("globalCaptionParameterFMSortMark", resourceCulture);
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
        
        internal static string globalCaptionPipesFireProtection {
            get {
                return ResourceManager.GetString("globalCaptionPipesFireProtection", resourceCulture);
            }
        }
        
        internal static string globalCaptionPipesHydronic {
            get {
                return ResourceManager.GetString("globalCaptionPipesHydronic", resourceCulture);
            }
        }
        
        internal static string globalCaptionPipesOther {
            get {
                return ResourceManager.GetString("globalCaptionPipesOther", resourceCulture);
            }
        }
        
        internal static string globalCaptionPipesPlumbing {
            get {
                return ResourceManager.GetString("globalCaptionPipesPlumbing", resourceCulture);
            }
        }
        
        internal static string globalCaptionPipesSanitary {
            get {
                return ResourceManager.GetString("globalCaptionPipesSanitary", resourceCulture);
            }
        }
        
        internal static string globalCaptionPlaceAll {
            get {
                return ResourceManager.GetString("globalCaptionPlaceAll", resourceCulture);
            }
        }
        
        internal static string globalCaptionPlatesAndRimJoists {
            get {
                return ResourceManager.GetString("globalCaptionPlatesAndRimJoists", resourceCulture);
            }
        }
        
        internal static string globalCaptionPlateSplitParameters {
            get {
                return ResourceManager.GetString("globalCaptionPlateSplitParameters", resourceCulture);
            }
        }
        
        internal static string globalCaptionPleaseSelectConfiguration {
            get {
                return ResourceManager.GetString("globalCaptionPleaseSelectConfiguration", resourceCulture);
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
        
        internal static string globalCaptionRectangle {
            get {
                return ResourceManager.GetString("globalCaptionRectangle", resourceCulture);
            }
        }
        
        internal static string globalCaptionRectangularDucts {
            get {
                return ResourceManager.GetString("globalCaptionRectangularDucts", resourceCulture);
            }
        }
        
        internal static string globalCaptionRelativeToLength {
            get {
                return ResourceManager.GetString("globalCaptionRelativeToLength", resourceCulture);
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
        
        internal static string globalCaptionRightSideRotateType {
            get {
                return ResourceManager.GetString("globalCaptionRightSideRotateType", resourceCulture);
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
        
        internal static string globalCaptionRoofTrusses {
            get {
                return ResourceManager.GetString("globalCaptionRoofTrusses", resourceCulture);
            }
        }
        
        internal static string globalCaptionRotate180 {
            get {
                return ResourceManager.GetString("globalCaptionRotate180", resourceCulture);
            }
        }
        
        internal static string globalCaptionRotate180Second {
            get {
                return ResourceManager.GetString("globalCaptionRotate180Second", resourceCulture);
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
        
        internal static string globalCaptionRotateMinus90 {
            get {
                return ResourceManager.GetString("globalCaptionRotateMinus90", resourceCulture);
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
        
        internal static string globalCaptionRoundDucts {
            get {
                return ResourceManager.GetString("globalCaptionRoundDucts", resourceCulture);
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
        
        internal static string globalCaptionSecondRowTrimmerPosition {
            get {
                return ResourceManager.GetString("globalCaptionSecondRowTrimmerPosition", resourceCulture);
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
        
        internal static string globalCaptionSelectFrameHostToJoinOpenings {
            get {
                return ResourceManager.GetString("globalCaptionSelectFrameHostToJoinOpenings", resourceCulture);
            }
        }
        
        internal static string globalCaptionSelectLineBasedElement {
            get {
                return ResourceManager.GetString("globalCaptionSelectLineBasedElement", resourceCulture);
            }
        }
        
        internal static string globalCaptionSelectSATemplateProject {
            get {
                return ResourceManager.GetString("globalCaptionSelectSATemplateProject", resourceCulture);
            }
        }
        
        internal static string globalCaptionSelectTemplateProject {
            get {
                return ResourceManager.GetString("globalCaptionSelectTemplateProject", resourceCulture);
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
        
        internal static string globalCaptionShorten {
            get {
                return ResourceManager.GetString("globalCaptionShorten", resourceCulture);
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
        
        internal static string globalCaptionSill {
            get {
                return ResourceManager.GetString("globalCaptionSill", resourceCulture);
            }
        }
        
        internal static string globalCaptionSillFloor {
            get {
                return ResourceManager.GetString("globalCaptionSillFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionSillPlate {
            get {
                return ResourceManager.GetString("globalCaptionSillPlate", resourceCulture);
            }
        }
        
        internal static string globalCaptionSillPlateFloor {
            get {
                return ResourceManager.GetString("globalCaptionSillPlateFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionSkipOpenings {
            get {
                return ResourceManager.GetString("globalCaptionSkipOpenings", resourceCulture);
            }
        }
        
        internal static string globalCaptionSortingFrameAssemblyParts {
            get {
                return ResourceManager.GetString("globalCaptionSortingFrameAssemblyParts", resourceCulture);
            }
        }
        
        internal static string globalCaptionSortingFrameAssemblyPartsFloor {
            get {
                return ResourceManager.GetString("globalCaptionSortingFrameAssemblyPartsFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionSortingFrameDetails {
            get {
                return ResourceManager.GetString("globalCaptionSortingFrameDetails", resourceCulture);
            }
        }
        
        internal static string globalCaptionSortingFrameElements {
            get {
                return ResourceManager.GetString("globalCaptionSortingFrameElements", resourceCulture);
            }
        }
        
        internal static string globalCaptionSortingFrameStuds {
            get {
                return ResourceManager.GetString("globalCaptionSortingFrameStuds", resourceCulture);
            }
        }
        
        internal static string globalCaptionSortingFrameStudsFloor {
            get {
                return ResourceManager.GetString("globalCaptionSortingFrameStudsFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionSpacing {
            get {
                return ResourceManager.GetString("globalCaptionSpacing", resourceCulture);
            }
        }
        
        internal static string globalCaptionSpecialStudNumbering {
            get {
                return ResourceManager.GetString("globalCaptionSpecialStudNumbering", resourceCulture);
            }
        }
        
        internal static string globalCaptionSplit {
            get {
                return ResourceManager.GetString("globalCaptionSplit", resourceCulture);
            }
        }
        
        internal static string globalCaptionSplitCrossedStuds {
            get {
                return ResourceManager.GetString("globalCaptionSplitCrossedStuds", resourceCulture);
            }
        }
        
        internal static string globalCaptionSplitHeight {
            get {
                return ResourceManager.GetString("globalCaptionSplitHeight", resourceCulture);
            }
        }
        
        internal static string globalCaptionSplitSidingIfRemainingWidthLessThen {
            get {
                return ResourceManager.GetString("globalCaptionSplitSidingIfRemainingWidthLessThen", resourceCulture);
            }
        }
        
        internal static string globalCaptionSplitSidingIfRemainingWidthLessThenFloor {
            get {
                return ResourceManager.GetString("globalCaptionSplitSidingIfRemainingWidthLessThenFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionSplitTopBottomPlatesAutomatically {
            get {
                return ResourceManager.GetString("globalCaptionSplitTopBottomPlatesAutomatically", resourceCulture);
            }
        }
        
        internal static string globalCaptionSplitTopBottomPlatesAutomaticallyFloor {
            get {
                return ResourceManager.GetString("globalCaptionSplitTopBottomPlatesAutomaticallyFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionSplitTopBottomPlatesPerpendicular {
            get {
                return ResourceManager.GetString("globalCaptionSplitTopBottomPlatesPerpendicular", resourceCulture);
            }
        }
        
        internal static string globalCaptionSplitTopBottomPlatesPerpendicularFloor {
            get {
                return ResourceManager.GetString("globalCaptionSplitTopBottomPlatesPerpendicularFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionSplitType {
            get {
                return ResourceManager.GetString("globalCaptionSplitType", resourceCulture);
            }
        }
        
        internal static string globalCaptionSplitWidth {
            get {
                return ResourceManager.GetString("globalCaptionSplitWidth", resourceCulture);
            }
        }
        
        internal static string globalCaptionSPLM {
            get {
                return ResourceManager.GetString("globalCaptionSPLM", resourceCulture);
            }
        }
        
        internal static string globalCaptionSPLMFloor {
            get {
                return ResourceManager.GetString("globalCaptionSPLMFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionStandard {
            get {
                return ResourceManager.GetString("globalCaptionStandard", resourceCulture);
            }
        }
        
        internal static string globalCaptionStart {
            get {
                return ResourceManager.GetString("globalCaptionStart", resourceCulture);
            }
        }
        
        internal static string globalCaptionStartBottomEdge {
            get {
                return ResourceManager.GetString("globalCaptionStartBottomEdge", resourceCulture);
            }
        }
        
        internal static string globalCaptionStartConnection {
            get {
                return ResourceManager.GetString("globalCaptionStartConnection", resourceCulture);
            }
        }
        
        internal static string globalCaptionStartEnd {
            get {
                return ResourceManager.GetString("globalCaptionStartEnd", resourceCulture);
            }
        }
        
        internal static string globalCaptionStartEndConnection {
            get {
                return ResourceManager.GetString("globalCaptionStartEndConnection", resourceCulture);
            }
        }
        
        internal static string globalCaptionStartEndConnectionInnerSheathing {
            get {
                return ResourceManager.GetString("globalCaptionStartEndConnectionInnerSheathing", resourceCulture);
            }
        }
        
        internal static string globalCaptionStartEndConnectionOuterSheathing {
            get {
                return ResourceManager.GetString("globalCaptionStartEndConnectionOuterSheathing", resourceCulture);
            }
        }
        
        internal static string globalCaptionStartEndenum {
            get {
                return ResourceManager.GetString("globalCaptionStartEndenum", resourceCulture);
            }
        }
        
        internal static string globalCaptionStartEndPointCloserToPickedPoint {
            get {
                return ResourceManager.GetString("globalCaptionStartEndPointCloserToPickedPoint", resourceCulture);
            }
        }
        
        internal static string globalCaptionStartExteriorEdge {
            get {
                return ResourceManager.GetString("globalCaptionStartExteriorEdge", resourceCulture);
            }
        }
        
        internal static string globalCaptionStartInteriorEdge {
            get {
                return ResourceManager.GetString("globalCaptionStartInteriorEdge", resourceCulture);
            }
        }
        
        internal static string globalCaptionStartPoint {
            get {
                return ResourceManager.GetString("globalCaptionStartPoint", resourceCulture);
            }
        }
        
        internal static string globalCaptionStartPointOnFace {
            get {
                return ResourceManager.GetString("globalCaptionStartPointOnFace", resourceCulture);
            }
        }
        
        internal static string globalCaptionStartTopEdge {
            get {
                return ResourceManager.GetString("globalCaptionStartTopEdge", resourceCulture);
            }
        }
        
        internal static string globalCaptionSteppedBottomRidgeStuds {
            get {
                return ResourceManager.GetString("globalCaptionSteppedBottomRidgeStuds", resourceCulture);
            }
        }
        
        internal static string globalCaptionSteppedBottomRidgeStudsFloor {
            get {
                return ResourceManager.GetString("globalCaptionSteppedBottomRidgeStudsFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionSteppedTopRidgeStuds {
            get {
                return ResourceManager.GetString("globalCaptionSteppedTopRidgeStuds", resourceCulture);
            }
        }
        
        internal static string globalCaptionSteppedTopRidgeStudsFloor {
            get {
                return ResourceManager.GetString("globalCaptionSteppedTopRidgeStudsFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionStructural {
            get {
                return ResourceManager.GetString("globalCaptionStructural", resourceCulture);
            }
        }
        
        internal static string globalCaptionStructuralColumns {
            get {
                return ResourceManager.GetString("globalCaptionStructuralColumns", resourceCulture);
            }
        }
        
        internal static string globalCaptionStructuralFoundations {
            get {
                return ResourceManager.GetString("globalCaptionStructuralFoundations", resourceCulture);
            }
        }
        
        internal static string globalCaptionStructuralFrameHosts {
            get {
                return ResourceManager.GetString("globalCaptionStructuralFrameHosts", resourceCulture);
            }
        }
        
        internal static string globalCaptionStructuralFrameHostsFloor {
            get {
                return ResourceManager.GetString("globalCaptionStructuralFrameHostsFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionStructuralFrameHostsRoof {
            get {
                return ResourceManager.GetString("globalCaptionStructuralFrameHostsRoof", resourceCulture);
            }
        }
        
        internal static string globalCaptionStructuralFraming {
            get {
                return ResourceManager.GetString("globalCaptionStructuralFraming", resourceCulture);
            }
        }
        
        internal static string globalCaptionStrucutralConnection {
            get {
                return ResourceManager.GetString("globalCaptionStrucutralConnection", resourceCulture);
            }
        }
        
        internal static string globalCaptionStudIsCrossingHost {
            get {
                return ResourceManager.GetString("globalCaptionStudIsCrossingHost", resourceCulture);
            }
        }
        
        internal static string globalCaptionStudsAndJoists {
            get {
                return ResourceManager.GetString("globalCaptionStudsAndJoists", resourceCulture);
            }
        }
        
        internal static string globalCaptionTButtConnection {
            get {
                return ResourceManager.GetString("globalCaptionTButtConnection", resourceCulture);
            }
        }
        
        internal static string globalCaptionTButtConnectionEnd {
            get {
                return ResourceManager.GetString("globalCaptionTButtConnectionEnd", resourceCulture);
            }
        }
        
        internal static string globalCaptionTButtConnectionStart {
            get {
                return ResourceManager.GetString("globalCaptionTButtConnectionStart", resourceCulture);
            }
        }
        
        internal static string globalCaptionTConnectedWall {
            get {
                return ResourceManager.GetString("globalCaptionTConnectedWall", resourceCulture);
            }
        }
        
        internal static string globalCaptionTConnectedWallSecondLayer {
            get {
                return ResourceManager.GetString("globalCaptionTConnectedWallSecondLayer", resourceCulture);
            }
        }
        
        internal static string globalCaptionTConnection {
            get {
                return ResourceManager.GetString("globalCaptionTConnection", resourceCulture);
            }
        }
    }
}
