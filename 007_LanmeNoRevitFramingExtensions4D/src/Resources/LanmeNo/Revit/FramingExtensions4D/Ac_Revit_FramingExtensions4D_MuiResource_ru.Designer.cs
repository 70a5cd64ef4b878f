namespace LanmeNo.Revit.FramingExtensions4D.Resources.LanmeNo.Revit.FramingExtensions4D {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal partial class Ac_Revit_FramingExtensions4D_MuiResource_ru {
        
        private static System.Resources.ResourceManager resourceMan;
        
        private static System.Globalization.CultureInfo resourceCulture;
        
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Ac_Revit_FramingExtensions4D_MuiResource_ru() {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("LanmeNo.Revit.FramingExtensions4D.Resources.LanmeNo.Revit.FramingExtensions4D.Ac.Revit.FramingExtensions4D.MuiResource.ru", typeof(Ac_Revit_FramingExtensions4D_MuiResource_ru).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string bottomPadAllowOnlyHorizontal {
            get {
                return ResourceManager.GetString("bottomPadAllowOnlyHorizontal", resourceCulture);
            }
        }
        
        internal static string buttonBrowse {
            get {
                return ResourceManager.GetString("buttonBrowse", resourceCulture);
            }
        }
        
        internal static string buttonCancel {
            get {
                return ResourceManager.GetString("buttonCancel", resourceCulture);
            }
        }
        
        internal static string buttonCopyFromTemplateFile {
            get {
                return ResourceManager.GetString("buttonCopyFromTemplateFile", resourceCulture);
            }
        }
        
        internal static string buttonDelete {
            get {
                return ResourceManager.GetString("buttonDelete", resourceCulture);
            }
        }
        
        internal static string buttonDeleteFrameAndContinue {
            get {
                return ResourceManager.GetString("buttonDeleteFrameAndContinue", resourceCulture);
            }
        }
        
        internal static string buttonDuplicate {
            get {
                return ResourceManager.GetString("buttonDuplicate", resourceCulture);
            }
        }
        
        internal static string buttonEdit {
            get {
                return ResourceManager.GetString("buttonEdit", resourceCulture);
            }
        }
        
        internal static string buttonExportReport {
            get {
                return ResourceManager.GetString("buttonExportReport", resourceCulture);
            }
        }
        
        internal static string buttonInsert {
            get {
                return ResourceManager.GetString("buttonInsert", resourceCulture);
            }
        }
        
        internal static string buttonMoveDown {
            get {
                return ResourceManager.GetString("buttonMoveDown", resourceCulture);
            }
        }
        
        internal static string buttonMoveUp {
            get {
                return ResourceManager.GetString("buttonMoveUp", resourceCulture);
            }
        }
        
        internal static string buttonNew {
            get {
                return ResourceManager.GetString("buttonNew", resourceCulture);
            }
        }
        
        internal static string buttonNext {
            get {
                return ResourceManager.GetString("buttonNext", resourceCulture);
            }
        }
        
        internal static string buttonOK {
            get {
                return ResourceManager.GetString("buttonOK", resourceCulture);
            }
        }
        
        internal static string buttonRefreshData {
            get {
                return ResourceManager.GetString("buttonRefreshData", resourceCulture);
            }
        }
        
        internal static string buttonRename {
            get {
                return ResourceManager.GetString("buttonRename", resourceCulture);
            }
        }
        
        internal static string buttonSelect {
            get {
                return ResourceManager.GetString("buttonSelect", resourceCulture);
            }
        }
        
        internal static string buttonSelectExternalElement {
            get {
                return ResourceManager.GetString("buttonSelectExternalElement", resourceCulture);
            }
        }
        
        internal static string buttonSkipFramedPartReset {
            get {
                return ResourceManager.GetString("buttonSkipFramedPartReset", resourceCulture);
            }
        }
        
        internal static string buttonUpdate {
            get {
                return ResourceManager.GetString("buttonUpdate", resourceCulture);
            }
        }
        
        internal static string cAddBracingBetweenStuds {
            get {
                return ResourceManager.GetString("cAddBracingBetweenStuds", resourceCulture);
            }
        }
        
        internal static string cAddBracingBetweenStudsInternal {
            get {
                return ResourceManager.GetString("cAddBracingBetweenStudsInternal", resourceCulture);
            }
        }
        
        internal static string cAllCategories {
            get {
                return ResourceManager.GetString("cAllCategories", resourceCulture);
            }
        }
        
        internal static string cAllignStudsByExternalStud {
            get {
                return ResourceManager.GetString("cAllignStudsByExternalStud", resourceCulture);
            }
        }
        
        internal static string cAllignStudsBySelectedStud {
            get {
                return ResourceManager.GetString("cAllignStudsBySelectedStud", resourceCulture);
            }
        }
        
        internal static string cAllignStutFromBothEnds {
            get {
                return ResourceManager.GetString("cAllignStutFromBothEnds", resourceCulture);
            }
        }
        
        internal static string cChageAdditionalElements {
            get {
                return ResourceManager.GetString("cChageAdditionalElements", resourceCulture);
            }
        }
        
        internal static string cChageOpeningParametersDEBUG {
            get {
                return ResourceManager.GetString("cChageOpeningParametersDEBUG", resourceCulture);
            }
        }
        
        internal static string cChageWallJoinTParametersDEBUG {
            get {
                return ResourceManager.GetString("cChageWallJoinTParametersDEBUG", resourceCulture);
            }
        }
        
        internal static string cChageWallJoinTParametersDEBUGFloor {
            get {
                return ResourceManager.GetString("cChageWallJoinTParametersDEBUGFloor", resourceCulture);
            }
        }
        
        internal static string cChangeFramingParametersDEBUG {
            get {
                return ResourceManager.GetString("cChangeFramingParametersDEBUG", resourceCulture);
            }
        }
        
        internal static string cChangeToDefaultOpening {
            get {
                return ResourceManager.GetString("cChangeToDefaultOpening", resourceCulture);
            }
        }
        
        internal static string cChangeToDefaultWallFraming {
            get {
                return ResourceManager.GetString("cChangeToDefaultWallFraming", resourceCulture);
            }
        }
        
        internal static string cCopyFramesToSimmilar {
            get {
                return ResourceManager.GetString("cCopyFramesToSimmilar", resourceCulture);
            }
        }
        
        internal static string cCreateAssembly {
            get {
                return ResourceManager.GetString("cCreateAssembly", resourceCulture);
            }
        }
        
        internal static string cCreateAssemblySheet {
            get {
                return ResourceManager.GetString("cCreateAssemblySheet", resourceCulture);
            }
        }
        
        internal static string cCutFrameElements {
            get {
                return ResourceManager.GetString("cCutFrameElements", resourceCulture);
            }
        }
        
        internal static string cDefaultConfig {
            get {
                return ResourceManager.GetString("cDefaultConfig", resourceCulture);
            }
        }
        
        internal static string cDefaultDoorConfig {
            get {
                return ResourceManager.GetString("cDefaultDoorConfig", resourceCulture);
            }
        }
        
        internal static string cDefaultOpeningConfig {
            get {
                return ResourceManager.GetString("cDefaultOpeningConfig", resourceCulture);
            }
        }
        
        internal static string cDefaultSDConfiguration {
            get {
                return ResourceManager.GetString("cDefaultSDConfiguration", resourceCulture);
            }
        }
        
        internal static string cDefaultWindowConfig {
            get {
                return ResourceManager.GetString("cDefaultWindowConfig", resourceCulture);
            }
        }
        
        internal static string cDeleteFrame {
            get {
                return ResourceManager.GetString("cDeleteFrame", resourceCulture);
            }
        }
        
        internal static string cFindSimilarHostInstances {
            get {
                return ResourceManager.GetString("cFindSimilarHostInstances", resourceCulture);
            }
        }
        
        internal static string cFrameNailerLayers {
            get {
                return ResourceManager.GetString("cFrameNailerLayers", resourceCulture);
            }
        }
        
        internal static string cFrameSidingLayers {
            get {
                return ResourceManager.GetString("cFrameSidingLayers", resourceCulture);
            }
        }
        
        internal static string cFrameWall {
            get {
                return ResourceManager.GetString("cFrameWall", resourceCulture);
            }
        }
        
        internal static string cFrameWallEnds {
            get {
                return ResourceManager.GetString("cFrameWallEnds", resourceCulture);
            }
        }
        
        internal static string cFrameWallProfile {
            get {
                return ResourceManager.GetString("cFrameWallProfile", resourceCulture);
            }
        }
        
        internal static string checkBoxAllowJoinWindowDoorOpenings {
            get {
                return ResourceManager.GetString("checkBoxAllowJoinWindowDoorOpenings", resourceCulture);
            }
        }
        
        internal static string checkBoxExtendOpeningToStructuralWallsBase {
            get {
                return ResourceManager.GetString("checkBoxExtendOpeningToStructuralWallsBase", resourceCulture);
            }
        }
        
        internal static string checkBoxInsertToAllFound {
            get {
                return ResourceManager.GetString("checkBoxInsertToAllFound", resourceCulture);
            }
        }
        
        internal static string checkBoxJoinStructuralOpenings {
            get {
                return ResourceManager.GetString("checkBoxJoinStructuralOpenings", resourceCulture);
            }
        }
        
        internal static string cInsertRidgeStud {
            get {
                return ResourceManager.GetString("cInsertRidgeStud", resourceCulture);
            }
        }
        
        internal static string cIsolateSelectedAssemblies {
            get {
                return ResourceManager.GetString("cIsolateSelectedAssemblies", resourceCulture);
            }
        }
        
        internal static string cIsolateSelectedAssembliesTooltip {
            get {
                return ResourceManager.GetString("cIsolateSelectedAssembliesTooltip", resourceCulture);
            }
        }
        
        internal static string cLabelCutConnectedElementsHost {
            get {
                return ResourceManager.GetString("cLabelCutConnectedElementsHost", resourceCulture);
            }
        }
        
        internal static string cLabelCutConnectedElementWithDetail {
            get {
                return ResourceManager.GetString("cLabelCutConnectedElementWithDetail", resourceCulture);
            }
        }
        
        internal static string cLabelCutDetailWithConnectedElement {
            get {
                return ResourceManager.GetString("cLabelCutDetailWithConnectedElement", resourceCulture);
            }
        }
        
        internal static string cMarkAllFramesByNumberingSetup {
            get {
                return ResourceManager.GetString("cMarkAllFramesByNumberingSetup", resourceCulture);
            }
        }
        
        internal static string cNone {
            get {
                return ResourceManager.GetString("cNone", resourceCulture);
            }
        }
        
        internal static string cNumberFrameElements {
            get {
                return ResourceManager.GetString("cNumberFrameElements", resourceCulture);
            }
        }
        
        internal static string columnNameAutoJoin {
            get {
                return ResourceManager.GetString("columnNameAutoJoin", resourceCulture);
            }
        }
        
        internal static string columnNameBottom {
            get {
                return ResourceManager.GetString("columnNameBottom", resourceCulture);
            }
        }
        
        internal static string columnNameCutOffset {
            get {
                return ResourceManager.GetString("columnNameCutOffset", resourceCulture);
            }
        }
        
        internal static string columnNameDepthOffset {
            get {
                return ResourceManager.GetString("columnNameDepthOffset", resourceCulture);
            }
        }
        
        internal static string columnNameFrom {
            get {
                return ResourceManager.GetString("columnNameFrom", resourceCulture);
            }
        }
        
        internal static string columnNameFullInterference {
            get {
                return ResourceManager.GetString("columnNameFullInterference", resourceCulture);
            }
        }
        
        internal static string columnNameInsulationsThickness {
            get {
                return ResourceManager.GetString("columnNameInsulationsThickness", resourceCulture);
            }
        }
        
        internal static string columnNameIntersectionOffset {
            get {
                return ResourceManager.GetString("columnNameIntersectionOffset", resourceCulture);
            }
        }
        
        internal static string columnNameLeft {
            get {
                return ResourceManager.GetString("columnNameLeft", resourceCulture);
            }
        }
        
        internal static string columnNameOpeningShape {
            get {
                return ResourceManager.GetString("columnNameOpeningShape", resourceCulture);
            }
        }
        
        internal static string columnNameRight {
            get {
                return ResourceManager.GetString("columnNameRight", resourceCulture);
            }
        }
        
        internal static string columnNameSize {
            get {
                return ResourceManager.GetString("columnNameSize", resourceCulture);
            }
        }
        
        internal static string columnNameTo {
            get {
                return ResourceManager.GetString("columnNameTo", resourceCulture);
            }
        }
        
        internal static string columnNameTop {
            get {
                return ResourceManager.GetString("columnNameTop", resourceCulture);
            }
        }
        
        internal static string commandAbout {
            get {
                return ResourceManager.GetString("commandAbout", resourceCulture);
            }
        }
        
        internal static string commandConfiguration {
            get {
                return ResourceManager.GetString("commandConfiguration", resourceCulture);
            }
        }
        
        internal static string commandEHelp {
            get {
                return ResourceManager.GetString("commandEHelp", resourceCulture);
            }
        }
        
        internal static string CommandExportCNC {
            get {
                return ResourceManager.GetString("CommandExportCNC", resourceCulture);
            }
        }
        
        internal static string cPartConfigurationForm {
            get {
                return ResourceManager.GetString("cPartConfigurationForm", resourceCulture);
            }
        }
        
        internal static string cPathConfiguration {
            get {
                return ResourceManager.GetString("cPathConfiguration", resourceCulture);
            }
        }
        
        internal static string cSelectElementsInAllFrames {
            get {
                return ResourceManager.GetString("cSelectElementsInAllFrames", resourceCulture);
            }
        }
        
        internal static string cSelectElementsInFrame {
            get {
                return ResourceManager.GetString("cSelectElementsInFrame", resourceCulture);
            }
        }
        
        internal static string cSelectElementsInFramesByLevel {
            get {
                return ResourceManager.GetString("cSelectElementsInFramesByLevel", resourceCulture);
            }
        }
        
        internal static string cShowMainAndSecondaryAssembly {
            get {
                return ResourceManager.GetString("cShowMainAndSecondaryAssembly", resourceCulture);
            }
        }
        
        internal static string cShowMainAndSecondaryAssemblyTooltip {
            get {
                return ResourceManager.GetString("cShowMainAndSecondaryAssemblyTooltip", resourceCulture);
            }
        }
        
        internal static string cShowPrimaryAssembly {
            get {
                return ResourceManager.GetString("cShowPrimaryAssembly", resourceCulture);
            }
        }
        
        internal static string cShowPrimaryAssemblyTooltip {
            get {
                return ResourceManager.GetString("cShowPrimaryAssemblyTooltip", resourceCulture);
            }
        }
        
        internal static string cSortAssemblyElements {
            get {
                return ResourceManager.GetString("cSortAssemblyElements", resourceCulture);
            }
        }
        
        internal static string cSortAssemblyElementsByMark {
            get {
                return ResourceManager.GetString("cSortAssemblyElementsByMark", resourceCulture);
            }
        }
        
        internal static string cSortAssemblyElementsByMarkFloor {
            get {
                return ResourceManager.GetString("cSortAssemblyElementsByMarkFloor", resourceCulture);
            }
        }
        
        internal static string cSortAssemblyElementsByMarkRoof {
            get {
                return ResourceManager.GetString("cSortAssemblyElementsByMarkRoof", resourceCulture);
            }
        }
        
        internal static string cSortAssemblyStrConnectionsByMark {
            get {
                return ResourceManager.GetString("cSortAssemblyStrConnectionsByMark", resourceCulture);
            }
        }
        
        internal static string cSortStructuralFramingByAssemblyName {
            get {
                return ResourceManager.GetString("cSortStructuralFramingByAssemblyName", resourceCulture);
            }
        }
        
        internal static string cSplitParts {
            get {
                return ResourceManager.GetString("cSplitParts", resourceCulture);
            }
        }
        
        internal static string cUnhideAssemblies {
            get {
                return ResourceManager.GetString("cUnhideAssemblies", resourceCulture);
            }
        }
        
        internal static string cUnhideAssembliesTooltip {
            get {
                return ResourceManager.GetString("cUnhideAssembliesTooltip", resourceCulture);
            }
        }
        
        internal static string cUpdateAssemblies {
            get {
                return ResourceManager.GetString("cUpdateAssemblies", resourceCulture);
            }
        }
        
        internal static string cUpdateFrame {
            get {
                return ResourceManager.GetString("cUpdateFrame", resourceCulture);
            }
        }
        
        internal static string cWorkshopDrawingConfig {
            get {
                return ResourceManager.GetString("cWorkshopDrawingConfig", resourceCulture);
            }
        }
        
        internal static string cWPFDefaultOptions {
            get {
                return ResourceManager.GetString("cWPFDefaultOptions", resourceCulture);
            }
        }
        
        internal static string cWritePositionsForCNCMarking {
            get {
                return ResourceManager.GetString("cWritePositionsForCNCMarking", resourceCulture);
            }
        }
        
        internal static string FormSelectInterferenceFile {
            get {
                return ResourceManager.GetString("FormSelectInterferenceFile", resourceCulture);
            }
        }
        
        internal static string globalAddDetailsWithFrameCommand {
            get {
                return ResourceManager.GetString("globalAddDetailsWithFrameCommand", resourceCulture);
            }
        }
        
        internal static string globalAddDetailsWithFrameCommandFloor {
            get {
                return ResourceManager.GetString("globalAddDetailsWithFrameCommandFloor", resourceCulture);
            }
        }
        
        internal static string globalAddDetailsWithFrameCommandRoof {
            get {
                return ResourceManager.GetString("globalAddDetailsWithFrameCommandRoof", resourceCulture);
            }
        }
        
        internal static string globalAddFramingHostedElementsToAssembly {
            get {
                return ResourceManager.GetString("globalAddFramingHostedElementsToAssembly", resourceCulture);
            }
        }
        
        internal static string globalAddFramingHostedElementsToAssemblyFloor {
            get {
                return ResourceManager.GetString("globalAddFramingHostedElementsToAssemblyFloor", resourceCulture);
            }
        }
        
        internal static string globalAddFramingHostedElementsToAssemblyRoof {
            get {
                return ResourceManager.GetString("globalAddFramingHostedElementsToAssemblyRoof", resourceCulture);
            }
        }
        
        internal static string globalAddPartHostedElementsToAssembly {
            get {
                return ResourceManager.GetString("globalAddPartHostedElementsToAssembly", resourceCulture);
            }
        }
        
        internal static string globalAllHostAreUniqueInGroup {
            get {
                return ResourceManager.GetString("globalAllHostAreUniqueInGroup", resourceCulture);
            }
        }
        
        internal static string globalAllHostAreUniqueInGroupFloor {
            get {
                return ResourceManager.GetString("globalAllHostAreUniqueInGroupFloor", resourceCulture);
            }
        }
        
        internal static string globalAllHostAreUniqueInGroupRoof {
            get {
                return ResourceManager.GetString("globalAllHostAreUniqueInGroupRoof", resourceCulture);
            }
        }
        
        internal static string globalAllHostAreUniqueInGroupTooltip {
            get {
                return ResourceManager.GetString("globalAllHostAreUniqueInGroupTooltip", resourceCulture);
            }
        }
        
        internal static string globalAllHostAreUniqueInGroupTooltipFloor {
            get {
                return ResourceManager.GetString("globalAllHostAreUniqueInGroupTooltipFloor", resourceCulture);
            }
        }
        
        internal static string globalAllHostAreUniqueInGroupTooltipRoof {
            get {
                return ResourceManager.GetString("globalAllHostAreUniqueInGroupTooltipRoof", resourceCulture);
            }
        }
        
        internal static string globalBottomRightRule {
            get {
                return ResourceManager.GetString("globalBottomRightRule", resourceCulture);
            }
        }
        
        internal static string globalCalculateAssemblyMass {
            get {
                return ResourceManager.GetString("globalCalculateAssemblyMass", resourceCulture);
            }
        }
        
        internal static string globalCaptionAddAndAllignWith {
            get {
                return ResourceManager.GetString("globalCaptionAddAndAllignWith", resourceCulture);
            }
        }
        
        internal static string globalCaptionAddAndAllignWithFrame {
            get {
                return ResourceManager.GetString("globalCaptionAddAndAllignWithFrame", resourceCulture);
            }
        }
        
        internal static string globalCaptionAddAsInvisible {
            get {
                return ResourceManager.GetString("globalCaptionAddAsInvisible", resourceCulture);
            }
        }
        
        internal static string globalCaptionAddCoreThicknessToFrameHostOffset {
            get {
                return ResourceManager.GetString("globalCaptionAddCoreThicknessToFrameHostOffset", resourceCulture);
            }
        }
        
        internal static string globalCaptionAddDiagonalBracing {
            get {
                return ResourceManager.GetString("globalCaptionAddDiagonalBracing", resourceCulture);
            }
        }
        
        internal static string globalCaptionAddEveySecond {
            get {
                return ResourceManager.GetString("globalCaptionAddEveySecond", resourceCulture);
            }
        }
        
        internal static string globalCaptionAdditionalOpeningOffsetNote {
            get {
                return ResourceManager.GetString("globalCaptionAdditionalOpeningOffsetNote", resourceCulture);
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
        
        internal static string globalCaptionAddLastDiagonal {
            get {
                return ResourceManager.GetString("globalCaptionAddLastDiagonal", resourceCulture);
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
        
        internal static string globalCaptionAllowFirstLastSpacingBiggerThenStudSpacing {
            get {
                return ResourceManager.GetString("globalCaptionAllowFirstLastSpacingBiggerThenStudSpacing", resourceCulture);
            }
        }
        
        internal static string globalCaptionAllowToCreateTypes {
            get {
                return ResourceManager.GetString("globalCaptionAllowToCreateTypes", resourceCulture);
            }
        }
        
        internal static string globalCaptionAlways {
            get {
                return ResourceManager.GetString("globalCaptionAlways", resourceCulture);
            }
        }
        
        internal static string globalCaptionAngle {
            get {
                return ResourceManager.GetString("globalCaptionAngle", resourceCulture);
            }
        }
        
        internal static string globalCaptionApplyHorizontally {
            get {
                return ResourceManager.GetString("globalCaptionApplyHorizontally", resourceCulture);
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
        
        internal static string globalCaptionAssignConfigurationToGroup {
            get {
                return ResourceManager.GetString("globalCaptionAssignConfigurationToGroup", resourceCulture);
            }
        }
        
        internal static string globalCaptionAttachJoinWithPrevious {
            get {
                return ResourceManager.GetString("globalCaptionAttachJoinWithPrevious", resourceCulture);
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
        
        internal static string globalCaptionBeams {
            get {
                return ResourceManager.GetString("globalCaptionBeams", resourceCulture);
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
        
        internal static string globalCaptionBoth {
            get {
                return ResourceManager.GetString("globalCaptionBoth", resourceCulture);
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
    }
}
