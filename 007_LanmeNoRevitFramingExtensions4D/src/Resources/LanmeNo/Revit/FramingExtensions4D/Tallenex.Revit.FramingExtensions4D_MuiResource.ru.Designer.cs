namespace LanmeNo.Revit.FramingExtensions4D.Resources.LanmeNo.Revit.FramingExtensions4D {
    using System;
    
    
    /// <summary>
    ///   Класс ресурса со строгим типом для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    internal partial class Ac_Revit_FramingExtensions4D_MuiResource_ru {
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на From center of selected stud.
        /// </summary>
        internal static string globalCaptionDistanceFromLockedStart {
            get {
                return ResourceManager.GetString("globalCaptionDistanceFromLockedStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Лаг.
        /// </summary>
        internal static string globalCaptionDistanceSpacing {
            get {
                return ResourceManager.GetString("globalCaptionDistanceSpacing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Don&apos;t create cripples between openings and start of typical wall lines, if cripple length would be lesser then.
        /// </summary>
        internal static string globalCaptionDontAddCriplesIfLessThenMinimalLength {
            get {
                return ResourceManager.GetString("globalCaptionDontAddCriplesIfLessThenMinimalLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Don&apos;t create cripples on sides of windows, if opening width is lesser then.
        /// </summary>
        internal static string globalCaptionDontAddCriplesIfLessThenMinimalLengthFloor {
            get {
                return ResourceManager.GetString("globalCaptionDontAddCriplesIfLessThenMinimalLengthFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Don&apos;t add trimmers if distance between doors is smaller than.
        /// </summary>
        internal static string globalCaptionDontAddTrimmersIfLessThenMinimalLength {
            get {
                return ResourceManager.GetString("globalCaptionDontAddTrimmersIfLessThenMinimalLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Don&apos;t add trimmers if distance between doors in multiple doors is smaller then.
        /// </summary>
        internal static string globalCaptionDontAddTrimmersIfLessThenMinimalLengthGloor {
            get {
                return ResourceManager.GetString("globalCaptionDontAddTrimmersIfLessThenMinimalLengthGloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Don&apos;t cut.
        /// </summary>
        internal static string globalCaptionDontCut {
            get {
                return ResourceManager.GetString("globalCaptionDontCut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Door framing.
        /// </summary>
        internal static string globalCaptionDoorFraming {
            get {
                return ResourceManager.GetString("globalCaptionDoorFraming", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Door &amp; Window framing parameters.
        /// </summary>
        internal static string globalCaptionDoorFramingParameters {
            get {
                return ResourceManager.GetString("globalCaptionDoorFramingParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Door &amp; Window framing parameters.
        /// </summary>
        internal static string globalCaptionDoorWindowJoinFraming {
            get {
                return ResourceManager.GetString("globalCaptionDoorWindowJoinFraming", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Double Hip Rafter Families.
        /// </summary>
        internal static string globalCaptionDoubleHipRafter {
            get {
                return ResourceManager.GetString("globalCaptionDoubleHipRafter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Double Valley Rafter Families.
        /// </summary>
        internal static string globalCaptionDoubleValleyRafter {
            get {
                return ResourceManager.GetString("globalCaptionDoubleValleyRafter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Duct Fittings.
        /// </summary>
        internal static string globalCaptionDuctFittings {
            get {
                return ResourceManager.GetString("globalCaptionDuctFittings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ducts.
        /// </summary>
        internal static string globalCaptionDucts {
            get {
                return ResourceManager.GetString("globalCaptionDucts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Filtering.
        /// </summary>
        internal static string globalCaptionElementFiltering {
            get {
                return ResourceManager.GetString("globalCaptionElementFiltering", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Elements.
        /// </summary>
        internal static string globalCaptionElements {
            get {
                return ResourceManager.GetString("globalCaptionElements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Enable main assembly and copies system.
        /// </summary>
        internal static string globalCaptionEnableMainAssemblyAndCopiesSystem {
            get {
                return ResourceManager.GetString("globalCaptionEnableMainAssemblyAndCopiesSystem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Enable ridge plates gap.
        /// </summary>
        internal static string globalCaptionEnableRidgePlatesGap {
            get {
                return ResourceManager.GetString("globalCaptionEnableRidgePlatesGap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Enable sloped top offset.
        /// </summary>
        internal static string globalCaptionEnableTopSlopedOffset {
            get {
                return ResourceManager.GetString("globalCaptionEnableTopSlopedOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Use different End and Start Distances for Left and Right trimmers.
        /// </summary>
        internal static string globalCaptionEnableUnsymetricLeftRightTrimmers {
            get {
                return ResourceManager.GetString("globalCaptionEnableUnsymetricLeftRightTrimmers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на End.
        /// </summary>
        internal static string globalCaptionEnd {
            get {
                return ResourceManager.GetString("globalCaptionEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на End bottom edge.
        /// </summary>
        internal static string globalCaptionEndBottomEdge {
            get {
                return ResourceManager.GetString("globalCaptionEndBottomEdge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на end connection.
        /// </summary>
        internal static string globalCaptionEndConnection {
            get {
                return ResourceManager.GetString("globalCaptionEndConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на End Connection Framing Parameters.
        /// </summary>
        internal static string globalCaptionEndConnectionParameters {
            get {
                return ResourceManager.GetString("globalCaptionEndConnectionParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Connection Stud and Joists.
        /// </summary>
        internal static string globalCaptionEndConnectionStud {
            get {
                return ResourceManager.GetString("globalCaptionEndConnectionStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Connection joists.
        /// </summary>
        internal static string globalCaptionEndConnectionStudFloor {
            get {
                return ResourceManager.GetString("globalCaptionEndConnectionStudFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Start/End extension of external joists.
        /// </summary>
        internal static string globalCaptionEndExtension {
            get {
                return ResourceManager.GetString("globalCaptionEndExtension", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Second Start/End extension of external joists.
        /// </summary>
        internal static string globalCaptionEndExtensionSecond {
            get {
                return ResourceManager.GetString("globalCaptionEndExtensionSecond", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на End exterior edge.
        /// </summary>
        internal static string globalCaptionEndExteriorEdge {
            get {
                return ResourceManager.GetString("globalCaptionEndExteriorEdge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на End interior edge.
        /// </summary>
        internal static string globalCaptionEndInteriorEdge {
            get {
                return ResourceManager.GetString("globalCaptionEndInteriorEdge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на End point.
        /// </summary>
        internal static string globalCaptionEndPoint {
            get {
                return ResourceManager.GetString("globalCaptionEndPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на End Point on face.
        /// </summary>
        internal static string globalCaptionEndPointOnFace {
            get {
                return ResourceManager.GetString("globalCaptionEndPointOnFace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на End top edge.
        /// </summary>
        internal static string globalCaptionEndTopEdge {
            get {
                return ResourceManager.GetString("globalCaptionEndTopEdge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Including first and last record.
        /// </summary>
        internal static string globalCaptionExceptFirstLastNogging {
            get {
                return ResourceManager.GetString("globalCaptionExceptFirstLastNogging", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на External face.
        /// </summary>
        internal static string globalCaptionExernalFace {
            get {
                return ResourceManager.GetString("globalCaptionExernalFace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на External flange.
        /// </summary>
        internal static string globalCaptionExernalFlange {
            get {
                return ResourceManager.GetString("globalCaptionExernalFlange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Extend studs.
        /// </summary>
        internal static string globalCaptionExtendAnalyticalLines {
            get {
                return ResourceManager.GetString("globalCaptionExtendAnalyticalLines", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Extend Header / Sill, if top area if presented.
        /// </summary>
        internal static string globalCaptionExtendHeaderSillIfAvailable {
            get {
                return ResourceManager.GetString("globalCaptionExtendHeaderSillIfAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на External.
        /// </summary>
        internal static string globalCaptionExternal {
            get {
                return ResourceManager.GetString("globalCaptionExternal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на External side.
        /// </summary>
        internal static string globalCaptionExternalSide {
            get {
                return ResourceManager.GetString("globalCaptionExternalSide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на External side 1.
        /// </summary>
        internal static string globalCaptionExternalSide1 {
            get {
                return ResourceManager.GetString("globalCaptionExternalSide1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на External side 2.
        /// </summary>
        internal static string globalCaptionExternalSide2 {
            get {
                return ResourceManager.GetString("globalCaptionExternalSide2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Faces.
        /// </summary>
        internal static string globalCaptionFaces {
            get {
                return ResourceManager.GetString("globalCaptionFaces", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Connection studs.
        /// </summary>
        internal static string globalCaptionFConnection {
            get {
                return ResourceManager.GetString("globalCaptionFConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Filter Structural Connections By Material.
        /// </summary>
        internal static string globalCaptionFilterStrConnectionsByMaterial {
            get {
                return ResourceManager.GetString("globalCaptionFilterStrConnectionsByMaterial", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Search for Framing Family Types by Id.
        /// </summary>
        internal static string globalCaptionFindTypesById {
            get {
                return ResourceManager.GetString("globalCaptionFindTypesById", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на First inner layer.
        /// </summary>
        internal static string globalCaptionFirstInnerLayer {
            get {
                return ResourceManager.GetString("globalCaptionFirstInnerLayer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на First inner layer.
        /// </summary>
        internal static string globalCaptionFirstInnerLayerFloor {
            get {
                return ResourceManager.GetString("globalCaptionFirstInnerLayerFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на First and Last nogging.
        /// </summary>
        internal static string globalCaptionFirstLastNogging {
            get {
                return ResourceManager.GetString("globalCaptionFirstLastNogging", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на First layer.
        /// </summary>
        internal static string globalCaptionFirstLayer {
            get {
                return ResourceManager.GetString("globalCaptionFirstLayer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на First outer layer.
        /// </summary>
        internal static string globalCaptionFirstOuterLayer {
            get {
                return ResourceManager.GetString("globalCaptionFirstOuterLayer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на First outer layer.
        /// </summary>
        internal static string globalCaptionFirstOuterLayerFloor {
            get {
                return ResourceManager.GetString("globalCaptionFirstOuterLayerFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Fixed angle.
        /// </summary>
        internal static string globalCaptionFixedAngle {
            get {
                return ResourceManager.GetString("globalCaptionFixedAngle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Fixed Length.
        /// </summary>
        internal static string globalCaptionFixedLength {
            get {
                return ResourceManager.GetString("globalCaptionFixedLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Fixed Number.
        /// </summary>
        internal static string globalCaptionFixedNumber {
            get {
                return ResourceManager.GetString("globalCaptionFixedNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Fixed Number and fixed spacing.
        /// </summary>
        internal static string globalCaptionFixedNumberAndFixedSpacing {
            get {
                return ResourceManager.GetString("globalCaptionFixedNumberAndFixedSpacing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Fixed Number and Fixed Length.
        /// </summary>
        internal static string globalCaptionFixedNumberFixedLength {
            get {
                return ResourceManager.GetString("globalCaptionFixedNumberFixedLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Fixed Number and Fixed Spacing.
        /// </summary>
        internal static string globalCaptionFixedNumberFixedSpacing {
            get {
                return ResourceManager.GetString("globalCaptionFixedNumberFixedSpacing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Fixed spacing.
        /// </summary>
        internal static string globalCaptionFixedSpacing {
            get {
                return ResourceManager.GetString("globalCaptionFixedSpacing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Join L Inner.
        /// </summary>
        internal static string globalCaptionFJoinLInner {
            get {
                return ResourceManager.GetString("globalCaptionFJoinLInner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Join L Outer.
        /// </summary>
        internal static string globalCaptionFJoinLOuter {
            get {
                return ResourceManager.GetString("globalCaptionFJoinLOuter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Join T Inner.
        /// </summary>
        internal static string globalCaptionFJoinTInner {
            get {
                return ResourceManager.GetString("globalCaptionFJoinTInner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Join T Totaly Free.
        /// </summary>
        internal static string globalCaptionFJoinTotalyFree {
            get {
                return ResourceManager.GetString("globalCaptionFJoinTotalyFree", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Join F Totaly Free.
        /// </summary>
        internal static string globalCaptionFJoinTotalyFreeFloor {
            get {
                return ResourceManager.GetString("globalCaptionFJoinTotalyFreeFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Join T TotalyFreeStart.
        /// </summary>
        internal static string globalCaptionFJoinTotalyFreeStart {
            get {
                return ResourceManager.GetString("globalCaptionFJoinTotalyFreeStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Join F TotalyFreeStart.
        /// </summary>
        internal static string globalCaptionFJoinTotalyFreeStartFloor {
            get {
                return ResourceManager.GetString("globalCaptionFJoinTotalyFreeStartFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Flip hand for structural connections.
        /// </summary>
        internal static string globalCaptionFlipHandForStrConn {
            get {
                return ResourceManager.GetString("globalCaptionFlipHandForStrConn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Flip Workplane.
        /// </summary>
        internal static string globalCaptionFlipWorkPlane {
            get {
                return ResourceManager.GetString("globalCaptionFlipWorkPlane", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Floor.
        /// </summary>
        internal static string globalCaptionFloor {
            get {
                return ResourceManager.GetString("globalCaptionFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Floors.
        /// </summary>
        internal static string globalCaptionFloors {
            get {
                return ResourceManager.GetString("globalCaptionFloors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Floor Trusses.
        /// </summary>
        internal static string globalCaptionFloorTrusses {
            get {
                return ResourceManager.GetString("globalCaptionFloorTrusses", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Top Frame &amp; Sheathing.
        /// </summary>
        internal static string globalCaptionFrameAndSheetingTop {
            get {
                return ResourceManager.GetString("globalCaptionFrameAndSheetingTop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Top Frame &amp; Sheathing.
        /// </summary>
        internal static string globalCaptionFrameAndSheetingTopFloor {
            get {
                return ResourceManager.GetString("globalCaptionFrameAndSheetingTopFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Frame extension parameters.
        /// </summary>
        internal static string globalCaptionFrameExtensionParameters {
            get {
                return ResourceManager.GetString("globalCaptionFrameExtensionParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Frame extension parameters.
        /// </summary>
        internal static string globalCaptionFrameExtensionParametersTopBottom {
            get {
                return ResourceManager.GetString("globalCaptionFrameExtensionParametersTopBottom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Frame Front &amp; Back.
        /// </summary>
        internal static string globalCaptionFrameFrontBack {
            get {
                return ResourceManager.GetString("globalCaptionFrameFrontBack", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Frame Front &amp; Back.
        /// </summary>
        internal static string globalCaptionFrameFrontBackFloor {
            get {
                return ResourceManager.GetString("globalCaptionFrameFrontBackFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Frame Host/End Offset.
        /// </summary>
        internal static string globalCaptionFrameHostEndOffset {
            get {
                return ResourceManager.GetString("globalCaptionFrameHostEndOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Frame Host Numbering Setup.
        /// </summary>
        internal static string globalCaptionFrameHostNumberingSetup {
            get {
                return ResourceManager.GetString("globalCaptionFrameHostNumberingSetup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Frame floor Host Numbering Setup.
        /// </summary>
        internal static string globalCaptionFrameHostNumberingSetupFloor {
            get {
                return ResourceManager.GetString("globalCaptionFrameHostNumberingSetupFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Frame roof Host Numbering Setup.
        /// </summary>
        internal static string globalCaptionFrameHostNumberingSetupRoof {
            get {
                return ResourceManager.GetString("globalCaptionFrameHostNumberingSetupRoof", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Apply wall layers [*] mark.
        /// </summary>
        internal static string globalCaptionFrameHostSortMark {
            get {
                return ResourceManager.GetString("globalCaptionFrameHostSortMark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Фильтр элементов структуры по IsLoadBearing и Function в соперж.
        /// </summary>
        internal static string globalCaptionFrameHostSortMarkFloor {
            get {
                return ResourceManager.GetString("globalCaptionFrameHostSortMarkFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Фильтр элементов структуры по IsLoadBearing и Function в составе.
        /// </summary>
        internal static string globalCaptionFrameHostSortMarkRoof {
            get {
                return ResourceManager.GetString("globalCaptionFrameHostSortMarkRoof", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Фильтр элементов структуры по IsLoadBearing и Function в соперж.
        /// </summary>
        internal static string globalCaptionFrameHostStructuralFilter {
            get {
                return ResourceManager.GetString("globalCaptionFrameHostStructuralFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Фильтр элементов структуры по IsLoadBearing и Function в соперж.
        /// </summary>
        internal static string globalCaptionFrameHostStructuralFilterFloor {
            get {
                return ResourceManager.GetString("globalCaptionFrameHostStructuralFilterFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Фильтр элементов структуры по IsLoadBearing и Function в составе.
        /// </summary>
        internal static string globalCaptionFrameHostStructuralFilterRoof {
            get {
                return ResourceManager.GetString("globalCaptionFrameHostStructuralFilterRoof", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Use wall layers order by bottom face.
        /// </summary>
        internal static string globalCaptionFrameLayersByBottomFace {
            get {
                return ResourceManager.GetString("globalCaptionFrameLayersByBottomFace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Frame Panels.
        /// </summary>
        internal static string globalCaptionFramePanels {
            get {
                return ResourceManager.GetString("globalCaptionFramePanels", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Frame Panels.
        /// </summary>
        internal static string globalCaptionFramePanelsFloor {
            get {
                return ResourceManager.GetString("globalCaptionFramePanelsFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Frame Panels.
        /// </summary>
        internal static string globalCaptionFramePanelsRoof {
            get {
                return ResourceManager.GetString("globalCaptionFramePanelsRoof", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Frame side.
        /// </summary>
        internal static string globalCaptionFrameSide {
            get {
                return ResourceManager.GetString("globalCaptionFrameSide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Framing.
        /// </summary>
        internal static string globalCaptionFraming {
            get {
                return ResourceManager.GetString("globalCaptionFraming", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Framing layer.
        /// </summary>
        internal static string globalCaptionFramingLayer {
            get {
                return ResourceManager.GetString("globalCaptionFramingLayer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Framing &amp; Sheeting.
        /// </summary>
        internal static string globalCaptionFramingSheeting {
            get {
                return ResourceManager.GetString("globalCaptionFramingSheeting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Framing &amp; Sheeting.
        /// </summary>
        internal static string globalCaptionFramingSheeting2 {
            get {
                return ResourceManager.GetString("globalCaptionFramingSheeting2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Framing.
        /// </summary>
        internal static string globalCaptionFramingSide {
            get {
                return ResourceManager.GetString("globalCaptionFramingSide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Framing top offset.
        /// </summary>
        internal static string globalCaptionFramingTopOffset {
            get {
                return ResourceManager.GetString("globalCaptionFramingTopOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Free Connection.
        /// </summary>
        internal static string globalCaptionFreeConnection {
            get {
                return ResourceManager.GetString("globalCaptionFreeConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Free end connection.
        /// </summary>
        internal static string globalCaptionFreeEndConnection {
            get {
                return ResourceManager.GetString("globalCaptionFreeEndConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на End connections Sheathing.
        /// </summary>
        internal static string globalCaptionFreeEndConnectionSheathing {
            get {
                return ResourceManager.GetString("globalCaptionFreeEndConnectionSheathing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на End side.
        /// </summary>
        internal static string globalCaptionFreeEndEnd {
            get {
                return ResourceManager.GetString("globalCaptionFreeEndEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на End connection &amp; Sheathing.
        /// </summary>
        internal static string globalCaptionFreeEndEndConnectionSheathing {
            get {
                return ResourceManager.GetString("globalCaptionFreeEndEndConnectionSheathing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на End Inner Sheathing.
        /// </summary>
        internal static string globalCaptionFreeEndInnerSheathing {
            get {
                return ResourceManager.GetString("globalCaptionFreeEndInnerSheathing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на End Inner Sheathing.
        /// </summary>
        internal static string globalCaptionFreeEndInnerSheathingFloor {
            get {
                return ResourceManager.GetString("globalCaptionFreeEndInnerSheathingFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на End Inner Sheathing 2.
        /// </summary>
        internal static string globalCaptionFreeEndInnerSheathingSecondLayer {
            get {
                return ResourceManager.GetString("globalCaptionFreeEndInnerSheathingSecondLayer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на End Inner Sheathing 2.
        /// </summary>
        internal static string globalCaptionFreeEndInnerSheathingSecondLayerFloor {
            get {
                return ResourceManager.GetString("globalCaptionFreeEndInnerSheathingSecondLayerFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на End Outer Sheathing.
        /// </summary>
        internal static string globalCaptionFreeEndOuterSheathing {
            get {
                return ResourceManager.GetString("globalCaptionFreeEndOuterSheathing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на End Outer Sheathing.
        /// </summary>
        internal static string globalCaptionFreeEndOuterSheathingFloor {
            get {
                return ResourceManager.GetString("globalCaptionFreeEndOuterSheathingFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на End Outer Sheathing 2.
        /// </summary>
        internal static string globalCaptionFreeEndOuterSheathingSecondLayer {
            get {
                return ResourceManager.GetString("globalCaptionFreeEndOuterSheathingSecondLayer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на End Outer Sheathing 2.
        /// </summary>
        internal static string globalCaptionFreeEndOuterSheathingSecondLayerFloor {
            get {
                return ResourceManager.GetString("globalCaptionFreeEndOuterSheathingSecondLayerFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Start side.
        /// </summary>
        internal static string globalCaptionFreeEndStart {
            get {
                return ResourceManager.GetString("globalCaptionFreeEndStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Inner sheathing.
        /// </summary>
        internal static string globalCaptionFreeStartInnerSheathing {
            get {
                return ResourceManager.GetString("globalCaptionFreeStartInnerSheathing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Inner sheathing 2.
        /// </summary>
        internal static string globalCaptionFreeStartInnerSheathingSecondLayer {
            get {
                return ResourceManager.GetString("globalCaptionFreeStartInnerSheathingSecondLayer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Start Outer sheathing.
        /// </summary>
        internal static string globalCaptionFreeStartOuterSheathing {
            get {
                return ResourceManager.GetString("globalCaptionFreeStartOuterSheathing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Start Outer sheathing 2.
        /// </summary>
        internal static string globalCaptionFreeStartOuterSheathingSecondLayer {
            get {
                return ResourceManager.GetString("globalCaptionFreeStartOuterSheathingSecondLayer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на From center of selected External stud.
        /// </summary>
        internal static string globalCaptionFromSelectedExternalStud {
            get {
                return ResourceManager.GetString("globalCaptionFromSelectedExternalStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на From center of selected stud.
        /// </summary>
        internal static string globalCaptionFromSelectedStud {
            get {
                return ResourceManager.GetString("globalCaptionFromSelectedStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на From center of selected stud.
        /// </summary>
        internal static string globalCaptionFromSelectedStudFloor {
            get {
                return ResourceManager.GetString("globalCaptionFromSelectedStudFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на From end line of typical wall line.
        /// </summary>
        internal static string globalCaptionFromWallEnd {
            get {
                return ResourceManager.GetString("globalCaptionFromWallEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на From end line of typical wall line.
        /// </summary>
        internal static string globalCaptionFromWallEndFloor {
            get {
                return ResourceManager.GetString("globalCaptionFromWallEndFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на From end line of typical wall line.
        /// </summary>
        internal static string globalCaptionFromWallEndRoof {
            get {
                return ResourceManager.GetString("globalCaptionFromWallEndRoof", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на From start line of typical wall line.
        /// </summary>
        internal static string globalCaptionFromWallStart {
            get {
                return ResourceManager.GetString("globalCaptionFromWallStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на From start line of typical wall line.
        /// </summary>
        internal static string globalCaptionFromWallStartFloor {
            get {
                return ResourceManager.GetString("globalCaptionFromWallStartFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на From start line of typical wall line.
        /// </summary>
        internal static string globalCaptionFromWallStartRoof {
            get {
                return ResourceManager.GetString("globalCaptionFromWallStartRoof", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на F Splitted End.
        /// </summary>
        internal static string globalCaptionFSplittedEnd {
            get {
                return ResourceManager.GetString("globalCaptionFSplittedEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на F Splitted Start.
        /// </summary>
        internal static string globalCaptionFSplittedStart {
            get {
                return ResourceManager.GetString("globalCaptionFSplittedStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Generic Model.
        /// </summary>
        internal static string globalCaptionGenericModel {
            get {
                return ResourceManager.GetString("globalCaptionGenericModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Header &amp; Sill.
        /// </summary>
        internal static string globalCaptionHeader {
            get {
                return ResourceManager.GetString("globalCaptionHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Header &amp; Sill.
        /// </summary>
        internal static string globalCaptionHeaderFloor {
            get {
                return ResourceManager.GetString("globalCaptionHeaderFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Height.
        /// </summary>
        internal static string globalCaptionHeight {
            get {
                return ResourceManager.GetString("globalCaptionHeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Height.
        /// </summary>
        internal static string globalCaptionHeigth {
            get {
                return ResourceManager.GetString("globalCaptionHeigth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Hip Type.
        /// </summary>
        internal static string globalCaptionHipType {
            get {
                return ResourceManager.GetString("globalCaptionHipType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Hip &amp; Valley - Configuration.
        /// </summary>
        internal static string globalCaptionHipValleyConfiguration {
            get {
                return ResourceManager.GetString("globalCaptionHipValleyConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Hole center offset.
        /// </summary>
        internal static string globalCaptionHoleOffsetCenter {
            get {
                return ResourceManager.GetString("globalCaptionHoleOffsetCenter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Hole Left offset.
        /// </summary>
        internal static string globalCaptionHoleOffsetLeft {
            get {
                return ResourceManager.GetString("globalCaptionHoleOffsetLeft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Hole Left &amp; Right offset.
        /// </summary>
        internal static string globalCaptionHoleOffsetLeftAndRight {
            get {
                return ResourceManager.GetString("globalCaptionHoleOffsetLeftAndRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Hole Right offset.
        /// </summary>
        internal static string globalCaptionHoleOffsetRight {
            get {
                return ResourceManager.GetString("globalCaptionHoleOffsetRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Horizontal.
        /// </summary>
        internal static string globalCaptionHorizontal {
            get {
                return ResourceManager.GetString("globalCaptionHorizontal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Horizontal division profiles.
        /// </summary>
        internal static string globalCaptionHorizontalDivisionProfile {
            get {
                return ResourceManager.GetString("globalCaptionHorizontalDivisionProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Horizontal nailer.
        /// </summary>
        internal static string globalCaptionHorizontalNailer {
            get {
                return ResourceManager.GetString("globalCaptionHorizontalNailer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Horizontal nailer 2.
        /// </summary>
        internal static string globalCaptionHorizontalNailer2 {
            get {
                return ResourceManager.GetString("globalCaptionHorizontalNailer2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Horizontal Brace.
        /// </summary>
        internal static string globalCaptionHorizontalOffsetBrace {
            get {
                return ResourceManager.GetString("globalCaptionHorizontalOffsetBrace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Corner Brace.
        /// </summary>
        internal static string globalCaptionHorizontalOffsetBraceCornerBrace {
            get {
                return ResourceManager.GetString("globalCaptionHorizontalOffsetBraceCornerBrace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Corner Brace.
        /// </summary>
        internal static string globalCaptionHorizontalOffsetBraceCornerBraceFloor {
            get {
                return ResourceManager.GetString("globalCaptionHorizontalOffsetBraceCornerBraceFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Horizontal Brace.
        /// </summary>
        internal static string globalCaptionHorizontalOffsetBraceFloor {
            get {
                return ResourceManager.GetString("globalCaptionHorizontalOffsetBraceFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Horizontal sheating.
        /// </summary>
        internal static string globalCaptionHorizontalSheating {
            get {
                return ResourceManager.GetString("globalCaptionHorizontalSheating", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Host is Crossing Joists.
        /// </summary>
        internal static string globalCaptionHostIsCrossingJoist {
            get {
                return ResourceManager.GetString("globalCaptionHostIsCrossingJoist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Host is Crossing studs.
        /// </summary>
        internal static string globalCaptionHostIsCrossingStud {
            get {
                return ResourceManager.GetString("globalCaptionHostIsCrossingStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Host Mark.
        /// </summary>
        internal static string globalCaptionHostMark {
            get {
                return ResourceManager.GetString("globalCaptionHostMark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Include wall host to assembly.
        /// </summary>
        internal static string globalCaptionIncludeFrameHostToAssembly {
            get {
                return ResourceManager.GetString("globalCaptionIncludeFrameHostToAssembly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Include floor host to assembly.
        /// </summary>
        internal static string globalCaptionIncludeFrameHostToAssemblyFloor {
            get {
                return ResourceManager.GetString("globalCaptionIncludeFrameHostToAssemblyFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Include family instance and in-place elements to assembly.
        /// </summary>
        internal static string globalCaptionIncludeFrameHostToAssemblyRoof {
            get {
                return ResourceManager.GetString("globalCaptionIncludeFrameHostToAssemblyRoof", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Include inserts to assembly.
        /// </summary>
        internal static string globalCaptionIncludeInsertsToAssembly {
            get {
                return ResourceManager.GetString("globalCaptionIncludeInsertsToAssembly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Include side offsets.
        /// </summary>
        internal static string globalCaptionIncludeOpeningSideOffsets {
            get {
                return ResourceManager.GetString("globalCaptionIncludeOpeningSideOffsets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Increase speed of framing and updating.
        /// </summary>
        internal static string globalCaptionIncreaseSpeedOfFramingAndUpdating {
            get {
                return ResourceManager.GetString("globalCaptionIncreaseSpeedOfFramingAndUpdating", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Разместить дополнительные вертикальные элементы с внутренней сторо.
        /// </summary>
        internal static string globalCaptionInner {
            get {
                return ResourceManager.GetString("globalCaptionInner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Inner Corner.
        /// </summary>
        internal static string globalCaptionInnerInnerCorner {
            get {
                return ResourceManager.GetString("globalCaptionInnerInnerCorner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Inner Inner sheating.
        /// </summary>
        internal static string globalCaptionInnerInnerSheating {
            get {
                return ResourceManager.GetString("globalCaptionInnerInnerSheating", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Inner Outer sheating.
        /// </summary>
        internal static string globalCaptionInnerOuterSheating {
            get {
                return ResourceManager.GetString("globalCaptionInnerOuterSheating", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Inner sheating.
        /// </summary>
        internal static string globalCaptionInnerSheating {
            get {
                return ResourceManager.GetString("globalCaptionInnerSheating", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Inner sheating.
        /// </summary>
        internal static string globalCaptionInnerSheatingFloor {
            get {
                return ResourceManager.GetString("globalCaptionInnerSheatingFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Insert additional stub, if top area if presented.
        /// </summary>
        internal static string globalCaptionInsertAdditionalStudIfExtended {
            get {
                return ResourceManager.GetString("globalCaptionInsertAdditionalStudIfExtended", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Insert details.
        /// </summary>
        internal static string globalCaptionInsertDetails {
            get {
                return ResourceManager.GetString("globalCaptionInsertDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Insert framing From direction.
        /// </summary>
        internal static string globalCaptionInsertFromDirection {
            get {
                return ResourceManager.GetString("globalCaptionInsertFromDirection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Insert framing From direction.
        /// </summary>
        internal static string globalCaptionInsertFromDirectionFloor {
            get {
                return ResourceManager.GetString("globalCaptionInsertFromDirectionFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Insert gravity point.
        /// </summary>
        internal static string globalCaptionInsertGravityPoint {
            get {
                return ResourceManager.GetString("globalCaptionInsertGravityPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Insert on additional horizontal.
        /// </summary>
        internal static string globalCaptionInsertOnAdditionalHorizontal {
            get {
                return ResourceManager.GetString("globalCaptionInsertOnAdditionalHorizontal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Insert on additional floor horizontal.
        /// </summary>
        internal static string globalCaptionInsertOnAdditionalHorizontalFloor {
            get {
                return ResourceManager.GetString("globalCaptionInsertOnAdditionalHorizontalFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Insert on Top &amp; Bottom plates.
        /// </summary>
        internal static string globalCaptionInsertOnBottomPlates {
            get {
                return ResourceManager.GetString("globalCaptionInsertOnBottomPlates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Insert on Floor plate.
        /// </summary>
        internal static string globalCaptionInsertOnBottomPlatesFloor {
            get {
                return ResourceManager.GetString("globalCaptionInsertOnBottomPlatesFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Разместить на Header.
        /// </summary>
        internal static string globalCaptionInsertOnHeader {
            get {
                return ResourceManager.GetString("globalCaptionInsertOnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Разместить на Header.
        /// </summary>
        internal static string globalCaptionInsertOnHeaderFloor {
            get {
                return ResourceManager.GetString("globalCaptionInsertOnHeaderFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Insert only on sloped Top &amp; Bottom plates.
        /// </summary>
        internal static string globalCaptionInsertOnlyOnSlopedTopBottomPlates {
            get {
                return ResourceManager.GetString("globalCaptionInsertOnlyOnSlopedTopBottomPlates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Insert only on sloped Floor plate.
        /// </summary>
        internal static string globalCaptionInsertOnlyOnSlopedTopBottomPlatesFloor {
            get {
                return ResourceManager.GetString("globalCaptionInsertOnlyOnSlopedTopBottomPlatesFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Разместить на Nogging.
        /// </summary>
        internal static string globalCaptionInsertOnNogging {
            get {
                return ResourceManager.GetString("globalCaptionInsertOnNogging", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Разместить на Nogging.
        /// </summary>
        internal static string globalCaptionInsertOnNoggingFloor {
            get {
                return ResourceManager.GetString("globalCaptionInsertOnNoggingFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Разместить на Sill.
        /// </summary>
        internal static string globalCaptionInsertOnSill {
            get {
                return ResourceManager.GetString("globalCaptionInsertOnSill", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Разместить на Sill.
        /// </summary>
        internal static string globalCaptionInsertOnSillFloor {
            get {
                return ResourceManager.GetString("globalCaptionInsertOnSillFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Insert on sloped Top &amp; Bottom plates.
        /// </summary>
        internal static string globalCaptionInsertOnSlopedTopBottomPlates {
            get {
                return ResourceManager.GetString("globalCaptionInsertOnSlopedTopBottomPlates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Insert on sloped Floor plate.
        /// </summary>
        internal static string globalCaptionInsertOnSlopedTopBottomPlatesFloor {
            get {
                return ResourceManager.GetString("globalCaptionInsertOnSlopedTopBottomPlatesFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Insert on Top plates.
        /// </summary>
        internal static string globalCaptionInsertOnTopPlates {
            get {
                return ResourceManager.GetString("globalCaptionInsertOnTopPlates", resourceCulture);
            }
        }
    }
}
