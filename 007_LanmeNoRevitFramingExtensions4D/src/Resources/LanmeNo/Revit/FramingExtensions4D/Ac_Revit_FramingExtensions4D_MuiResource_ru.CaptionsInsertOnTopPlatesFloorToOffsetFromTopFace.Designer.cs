namespace LanmeNo.Revit.FramingExtensions4D.Resources.LanmeNo.Revit.FramingExtensions4D {
    internal partial class Ac_Revit_FramingExtensions4D_MuiResource_ru {
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Вставляем верхние опорные пятки этажа (в нижних/верхних направляющих стенах и балках) .
        /// </summary>
        internal static string globalCaptionInsertOnTopPlatesFloor {
            get {
                return ResourceManager.GetString("globalCaptionInsertOnTopPlatesFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Вставляем ребро жесткости .
        /// </summary>
        internal static string globalCaptionInsertRidgeStuds {
            get {
                return ResourceManager.GetString("globalCaptionInsertRidgeStuds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Вставить ребра продольного сопротивления этажа .
        /// </summary>
        internal static string globalCaptionInsertRidgeStudsFloor {
            get {
                return ResourceManager.GetString("globalCaptionInsertRidgeStudsFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Вставляем стойки, если они расходятся .
        /// </summary>
        internal static string globalCaptionInsertSupportStudIfExtended {
            get {
                return ResourceManager.GetString("globalCaptionInsertSupportStudIfExtended", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Утеплённый .
        /// </summary>
        internal static string globalCaptionInsulated {
            get {
                return ResourceManager.GetString("globalCaptionInsulated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Утепление .
        /// </summary>
        internal static string globalCaptionInsulation {
            get {
                return ResourceManager.GetString("globalCaptionInsulation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Проверяем внутреннюю интерференцию .
        /// </summary>
        internal static string globalCaptionInterferenceCheck {
            get {
                return ResourceManager.GetString("globalCaptionInterferenceCheck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Внутренний .
        /// </summary>
        internal static string globalCaptionInternal {
            get {
                return ResourceManager.GetString("globalCaptionInternal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Внутреннее лицо .
        /// </summary>
        internal static string globalCaptionInternalFace {
            get {
                return ResourceManager.GetString("globalCaptionInternalFace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Внутренний фланец .
        /// </summary>
        internal static string globalCaptionInternalFlange {
            get {
                return ResourceManager.GetString("globalCaptionInternalFlange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Внутренняя сторона .
        /// </summary>
        internal static string globalCaptionInternalSide {
            get {
                return ResourceManager.GetString("globalCaptionInternalSide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Внутренняя сторона 1 .
        /// </summary>
        internal static string globalCaptionInternalSide1 {
            get {
                return ResourceManager.GetString("globalCaptionInternalSide1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Внутренняя сторона 2 .
        /// </summary>
        internal static string globalCaptionInternalSide2 {
            get {
                return ResourceManager.GetString("globalCaptionInternalSide2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Изолировать каркасы стен .
        /// </summary>
        internal static string globalCaptionIsolateWallFrames {
            get {
                return ResourceManager.GetString("globalCaptionIsolateWallFrames", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Изоляция каркасов стен этажей .
        /// </summary>
        internal static string globalCaptionIsolateWallFramesFloor {
            get {
                return ResourceManager.GetString("globalCaptionIsolateWallFramesFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Изоляция каркасов крыш .
        /// </summary>
        internal static string globalCaptionIsolateWallFramesRoof {
            get {
                return ResourceManager.GetString("globalCaptionIsolateWallFramesRoof", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Этот параметр позволяет изолировать каркасы стен, чтобы не было видно каркасов, находящихся ниже этого уровня .
        /// </summary>
        internal static string globalCaptionIsolateWallFramesTooltip {
            get {
                return ResourceManager.GetString("globalCaptionIsolateWallFramesTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Этот параметр позволяет изолировать каркасы стен этажей, чтобы не было видно каркасов, находящихся ниже этого уровня .
        /// </summary>
        internal static string globalCaptionIsolateWallFramesTooltipFloor {
            get {
                return ResourceManager.GetString("globalCaptionIsolateWallFramesTooltipFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Этот параметр позволяет изолировать каркасы для стр., чтобы не было видно каркасов ниже этого уровня .
        /// </summary>
        internal static string globalCaptionIsolateWallFramesTooltipRoof {
            get {
                return ResourceManager.GetString("globalCaptionIsolateWallFramesTooltipRoof", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Проемы для соединения брусов у верхних и нижних опорных брусов стен .
        /// </summary>
        internal static string globalCaptionJoinOpenings {
            get {
                return ResourceManager.GetString("globalCaptionJoinOpenings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Соединяем верхний и нижний опорные бруски на боковых стойках, используя конечные точки .
        /// </summary>
        internal static string globalCaptionJoinTopBottomPlateToSideWithEndPoints {
            get {
                return ResourceManager.GetString("globalCaptionJoinTopBottomPlateToSideWithEndPoints", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Балка пересекает хост .
        /// </summary>
        internal static string globalCaptionJoistIsCrossingHost {
            get {
                return ResourceManager.GetString("globalCaptionJoistIsCrossingHost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Король .
        /// </summary>
        internal static string globalCaptionKing {
            get {
                return ResourceManager.GetString("globalCaptionKing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Король Stud .
        /// </summary>
        internal static string globalCaptionKingStud {
            get {
                return ResourceManager.GetString("globalCaptionKingStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Король Stud Count .
        /// </summary>
        internal static string globalCaptionKingStudCount {
            get {
                return ResourceManager.GetString("globalCaptionKingStudCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Король Stud Floor .
        /// </summary>
        internal static string globalCaptionKingStudFloor {
            get {
                return ResourceManager.GetString("globalCaptionKingStudFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Расстояние между королевскими стойками .
        /// </summary>
        internal static string globalCaptionKingStudSpacing {
            get {
                return ResourceManager.GetString("globalCaptionKingStudSpacing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Внутренний угол Л-образной стены .
        /// </summary>
        internal static string globalCaptionLBInnerCorner {
            get {
                return ResourceManager.GetString("globalCaptionLBInnerCorner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Внешний угол Л-образной стены .
        /// </summary>
        internal static string globalCaptionLBOutterCorner {
            get {
                return ResourceManager.GetString("globalCaptionLBOutterCorner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на L-образная связанная стена .
        /// </summary>
        internal static string globalCaptionLConnectedWall {
            get {
                return ResourceManager.GetString("globalCaptionLConnectedWall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Стена, соединенная с L, секунда .
        /// </summary>
        internal static string globalCaptionLConnectedWallSecondLayer {
            get {
                return ResourceManager.GetString("globalCaptionLConnectedWallSecondLayer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Детали подключения L .
        /// </summary>
        internal static string globalCaptionLConnection {
            get {
                return ResourceManager.GetString("globalCaptionLConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Детали подключения L .
        /// </summary>
        internal static string globalCaptionLConnectionDetails {
            get {
                return ResourceManager.GetString("globalCaptionLConnectionDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на L внутренний .
        /// </summary>
        internal static string globalCaptionLConnectionInner {
            get {
                return ResourceManager.GetString("globalCaptionLConnectionInner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на L внешний .
        /// </summary>
        internal static string globalCaptionLConnectionOuter {
            get {
                return ResourceManager.GetString("globalCaptionLConnectionOuter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на По левому краю .
        /// </summary>
        internal static string globalCaptionLeft {
            get {
                return ResourceManager.GetString("globalCaptionLeft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Влево и вправо .
        /// </summary>
        internal static string globalCaptionLeftAndRight {
            get {
                return ResourceManager.GetString("globalCaptionLeftAndRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Левый и правый от других на основе контуров рам .
        /// </summary>
        internal static string globalCaptionLeftAndRightByIntersectionPointBased {
            get {
                return ResourceManager.GetString("globalCaptionLeftAndRightByIntersectionPointBased", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Влево и вправо от других/выбранных на основе контуров рам .
        /// </summary>
        internal static string globalCaptionLeftAndRightByIntersectionPointBasedSelf {
            get {
                return ResourceManager.GetString("globalCaptionLeftAndRightByIntersectionPointBasedSelf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Слева от других на основе контуров рам .
        /// </summary>
        internal static string globalCaptionLeftByIntersectionPointBased {
            get {
                return ResourceManager.GetString("globalCaptionLeftByIntersectionPointBased", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Левый от другого/выбранного на основе контуров рам .
        /// </summary>
        internal static string globalCaptionLeftByIntersectionPointBasedSelf {
            get {
                return ResourceManager.GetString("globalCaptionLeftByIntersectionPointBasedSelf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Левое лицо .
        /// </summary>
        internal static string globalCaptionLeftFace {
            get {
                return ResourceManager.GetString("globalCaptionLeftFace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Левый офсет .
        /// </summary>
        internal static string globalCaptionLeftOffset {
            get {
                return ResourceManager.GetString("globalCaptionLeftOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Слева направо .
        /// </summary>
        internal static string globalCaptionLeftRight {
            get {
                return ResourceManager.GetString("globalCaptionLeftRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Длина .
        /// </summary>
        internal static string globalCaptionLength {
            get {
                return ResourceManager.GetString("globalCaptionLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Длина начала допуска .
        /// </summary>
        internal static string globalCaptionLengthAllowedFrom {
            get {
                return ResourceManager.GetString("globalCaptionLengthAllowedFrom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Длина конца допуска .
        /// </summary>
        internal static string globalCaptionLengthAllowedTo {
            get {
                return ResourceManager.GetString("globalCaptionLengthAllowedTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Удлинение нижней и верхней пластины .
        /// </summary>
        internal static string globalCaptionLengthenTopBottomPlate {
            get {
                return ResourceManager.GetString("globalCaptionLengthenTopBottomPlate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Единицы измерения длины .
        /// </summary>
        internal static string globalCaptionLengthUnits {
            get {
                return ResourceManager.GetString("globalCaptionLengthUnits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Общая модель на основе линий .
        /// </summary>
        internal static string globalCaptionLineBasedGenericModel {
            get {
                return ResourceManager.GetString("globalCaptionLineBasedGenericModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Связать со стеной .
        /// </summary>
        internal static string globalCaptionLinkToWall {
            get {
                return ResourceManager.GetString("globalCaptionLinkToWall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на L-образный внутренний угол .
        /// </summary>
        internal static string globalCaptionLInnerCorner {
            get {
                return ResourceManager.GetString("globalCaptionLInnerCorner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Нагрузка .
        /// </summary>
        internal static string globalCaptionLoad {
            get {
                return ResourceManager.GetString("globalCaptionLoad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Расположение на дополнительных .
        /// </summary>
        internal static string globalCaptionLocationOnAdditional {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnAdditional", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Местоположение на этажах с дополнительными эл. .
        /// </summary>
        internal static string globalCaptionLocationOnAdditionalFloor {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnAdditionalFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Местоположение в Stud на дополнительных .
        /// </summary>
        internal static string globalCaptionLocationOnAdditionalStud {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnAdditionalStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Местонахождение в столовой на этажах с дополнительным .
        /// </summary>
        internal static string globalCaptionLocationOnAdditionalStudFloor {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnAdditionalStudFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Расположение на нижних пластинах .
        /// </summary>
        internal static string globalCaptionLocationOnBottomPlates {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnBottomPlates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Расположение на этаже нижних пластин .
        /// </summary>
        internal static string globalCaptionLocationOnBottomPlatesFloor {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnBottomPlatesFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Местоположение в Stud на нижних пластинах .
        /// </summary>
        internal static string globalCaptionLocationOnBottomPlatesStud {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnBottomPlatesStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Расположение в Stud на этаже с нижними пластинами .
        /// </summary>
        internal static string globalCaptionLocationOnBottomPlatesStudFloor {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnBottomPlatesStudFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Расположение на заголовке .
        /// </summary>
        internal static string globalCaptionLocationOnHeader {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Расположение на этажном заголовке .
        /// </summary>
        internal static string globalCaptionLocationOnHeaderFloor {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnHeaderFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Расположение в Stud на заголовке .
        /// </summary>
        internal static string globalCaptionLocationOnHeaderStud {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnHeaderStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Расположение в Stud на этажном заголовке .
        /// </summary>
        internal static string globalCaptionLocationOnHeaderStudFloor {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnHeaderStudFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Расположение на обшивке .
        /// </summary>
        internal static string globalCaptionLocationOnNogging {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnNogging", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Расположение на этажной обшивке .
        /// </summary>
        internal static string globalCaptionLocationOnNoggingFloor {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnNoggingFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Расположение в Stud на обшивке .
        /// </summary>
        internal static string globalCaptionLocationOnNoggingStud {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnNoggingStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Расположение в Stud на обшивке этажа .
        /// </summary>
        internal static string globalCaptionLocationOnNoggingStudFloor {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnNoggingStudFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Расположение на тарелке .
        /// </summary>
        internal static string globalCaptionLocationOnPlate {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnPlate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Расположение на этажной пластине .
        /// </summary>
        internal static string globalCaptionLocationOnPlateFloor {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnPlateFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Расположение на пороге .
        /// </summary>
        internal static string globalCaptionLocationOnSill {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnSill", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Расположение на этажном пороге .
        /// </summary>
        internal static string globalCaptionLocationOnSillFloor {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnSillFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Расположение в Stud на пороге .
        /// </summary>
        internal static string globalCaptionLocationOnSillStud {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnSillStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Расположение в Stud на этажном пороге .
        /// </summary>
        internal static string globalCaptionLocationOnSillStudFloor {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnSillStudFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Расположение на этажном гвоздике .
        /// </summary>
        internal static string globalCaptionLocationOnStud {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Расположение на этажном гвоздике .
        /// </summary>
        internal static string globalCaptionLocationOnStudFloor {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnStudFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Расположение на верхних пластинах этажа .
        /// </summary>
        internal static string globalCaptionLocationonTopPlates {
            get {
                return ResourceManager.GetString("globalCaptionLocationonTopPlates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Расположение на этажных верхних пластинах .
        /// </summary>
        internal static string globalCaptionLocationonTopPlatesFloor {
            get {
                return ResourceManager.GetString("globalCaptionLocationonTopPlatesFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Расположение в Stud на этажных верхних пластинах .
        /// </summary>
        internal static string globalCaptionLocationonTopPlatesStud {
            get {
                return ResourceManager.GetString("globalCaptionLocationonTopPlatesStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Расположение в Stud на этаже верхних пластин .
        /// </summary>
        internal static string globalCaptionLocationonTopPlatesStudFloor {
            get {
                return ResourceManager.GetString("globalCaptionLocationonTopPlatesStudFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Расположение на верхнем заголовке опоры .
        /// </summary>
        internal static string globalCaptionLocationOnTopSupportHeader {
            get {
                return ResourceManager.GetString("globalCaptionLocationOnTopSupportHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Lock Vertical To .
        /// </summary>
        internal static string globalCaptionLockVerticalTo {
            get {
                return ResourceManager.GetString("globalCaptionLockVerticalTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Журнал .
        /// </summary>
        internal static string globalCaptionLog {
            get {
                return ResourceManager.GetString("globalCaptionLog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Внешний угол Л-образного L .
        /// </summary>
        internal static string globalCaptionLOutterCorner {
            get {
                return ResourceManager.GetString("globalCaptionLOutterCorner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Главная рама .
        /// </summary>
        internal static string globalCaptionMainFrame {
            get {
                return ResourceManager.GetString("globalCaptionMainFrame", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Сборка деталей в раму .
        /// </summary>
        internal static string globalCaptionMainFramePartToAssembly {
            get {
                return ResourceManager.GetString("globalCaptionMainFramePartToAssembly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Основные настройки .
        /// </summary>
        internal static string globalCaptionMainSettings {
            get {
                return ResourceManager.GetString("globalCaptionMainSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Главный .
        /// </summary>
        internal static string globalCaptionMainType {
            get {
                return ResourceManager.GetString("globalCaptionMainType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Горизонтальные детали .
        /// </summary>
        internal static string globalCaptionMainTypeHorizontal {
            get {
                return ResourceManager.GetString("globalCaptionMainTypeHorizontal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Горизонтальный этаж .
        /// </summary>
        internal static string globalCaptionMainTypeHorizontalFloor {
            get {
                return ResourceManager.GetString("globalCaptionMainTypeHorizontalFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Вертикальные детали .
        /// </summary>
        internal static string globalCaptionMainTypeVertical {
            get {
                return ResourceManager.GetString("globalCaptionMainTypeVertical", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Вертикальный этаж .
        /// </summary>
        internal static string globalCaptionMainTypeVerticalFloor {
            get {
                return ResourceManager.GetString("globalCaptionMainTypeVerticalFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Не удлиняет следующие известные как выпуск обшивки панели при попадании в Stud, Короля или Рикса на боковую стену .
        /// </summary>
        internal static string globalCaptionMakeVJoinPanelsLengthenLShortherFree {
            get {
                return ResourceManager.GetString("globalCaptionMakeVJoinPanelsLengthenLShortherFree", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Отметить .
        /// </summary>
        internal static string globalCaptionMark {
            get {
                return ResourceManager.GetString("globalCaptionMark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Разметка .
        /// </summary>
        internal static string globalCaptionMarking {
            get {
                return ResourceManager.GetString("globalCaptionMarking", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Разметка бруса .
        /// </summary>
        internal static string globalCaptionMarkingBeam {
            get {
                return ResourceManager.GetString("globalCaptionMarkingBeam", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Метки .
        /// </summary>
        internal static string globalCaptionMarks {
            get {
                return ResourceManager.GetString("globalCaptionMarks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Материал .
        /// </summary>
        internal static string globalCaptionMaterial {
            get {
                return ResourceManager.GetString("globalCaptionMaterial", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Название материала .
        /// </summary>
        internal static string globalCaptionMaterialName {
            get {
                return ResourceManager.GetString("globalCaptionMaterialName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Тип материала .
        /// </summary>
        internal static string globalCaptionMaterialType {
            get {
                return ResourceManager.GetString("globalCaptionMaterialType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Макс. высота элемента .
        /// </summary>
        internal static string globalCaptionMaximalElementHeight {
            get {
                return ResourceManager.GetString("globalCaptionMaximalElementHeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Макс. ширина элемента .
        /// </summary>
        internal static string globalCaptionMaximalElementWidth {
            get {
                return ResourceManager.GetString("globalCaptionMaximalElementWidth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Максимальное расстояние осей .
        /// </summary>
        internal static string globalCaptionMaximalSpacing {
            get {
                return ResourceManager.GetString("globalCaptionMaximalSpacing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Макс. угол .
        /// </summary>
        internal static string globalCaptionMaximumAngle {
            get {
                return ResourceManager.GetString("globalCaptionMaximumAngle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Макс. длина бревна .
        /// </summary>
        internal static string globalCaptionMaxLegthOfTimber {
            get {
                return ResourceManager.GetString("globalCaptionMaxLegthOfTimber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Макс. длина бруса для разделения/удлинения .
        /// </summary>
        internal static string globalCaptionMaxLegthOfTimberSplitLenthen {
            get {
                return ResourceManager.GetString("globalCaptionMaxLegthOfTimberSplitLenthen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Max Length Of Timber for Steel .
        /// </summary>
        internal static string globalCaptionMaxLegthOfTimberSteel {
            get {
                return ResourceManager.GetString("globalCaptionMaxLegthOfTimberSteel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Максимальное расстояние поиска .
        /// </summary>
        internal static string globalCaptionMaxSearchDistance {
            get {
                return ResourceManager.GetString("globalCaptionMaxSearchDistance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Измерения до .
        /// </summary>
        internal static string globalCaptionMeasurementTo {
            get {
                return ResourceManager.GetString("globalCaptionMeasurementTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Минимальный срез нижнего калечного вырезывания .
        /// </summary>
        internal static string globalCaptionMinimalBottomCripleCutLength {
            get {
                return ResourceManager.GetString("globalCaptionMinimalBottomCripleCutLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Минимальная длина нижнего калечного среза по этажам .
        /// </summary>
        internal static string globalCaptionMinimalBottomCripleCutLengthFloor {
            get {
                return ResourceManager.GetString("globalCaptionMinimalBottomCripleCutLengthFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Минимальный срез нижнего триммера .
        /// </summary>
        internal static string globalCaptionMinimalBottomTrimmerCutLength {
            get {
                return ResourceManager.GetString("globalCaptionMinimalBottomTrimmerCutLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Минимальная длина калечного среза .
        /// </summary>
        internal static string globalCaptionMinimalCripleCutLength {
            get {
                return ResourceManager.GetString("globalCaptionMinimalCripleCutLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Минимальная длина калечного среза этажа .
        /// </summary>
        internal static string globalCaptionMinimalCripleCutLengthFloor {
            get {
                return ResourceManager.GetString("globalCaptionMinimalCripleCutLengthFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Минимальная длина обрезки обшивки .
        /// </summary>
        internal static string globalCaptionMinimalNoggingCutLength {
            get {
                return ResourceManager.GetString("globalCaptionMinimalNoggingCutLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Мин. Разделка с последним рядом .
        /// </summary>
        internal static string globalCaptionMinimalSidingWithLastRow {
            get {
                return ResourceManager.GetString("globalCaptionMinimalSidingWithLastRow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Минимальный угол .
        /// </summary>
        internal static string globalCaptionMinimumAngle {
            get {
                return ResourceManager.GetString("globalCaptionMinimumAngle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Min Length Of Timber for Split .
        /// </summary>
        internal static string globalCaptionMinLegthOfTimberSplit {
            get {
                return ResourceManager.GetString("globalCaptionMinLegthOfTimberSplit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Минимальная длина бревна для сплиттинга для стали .
        /// </summary>
        internal static string globalCaptionMinLegthOfTimberSplitSteel {
            get {
                return ResourceManager.GetString("globalCaptionMinLegthOfTimberSplitSteel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Маркировка модуля .
        /// </summary>
        internal static string globalCaptionModuleMark {
            get {
                return ResourceManager.GetString("globalCaptionModuleMark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Тип модуля .
        /// </summary>
        internal static string globalCaptionModuleType {
            get {
                return ResourceManager.GetString("globalCaptionModuleType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Переместить заголовок, если существует фрейм-заголовок .
        /// </summary>
        internal static string globalCaptionMoveHeaderIfHeaderFrameExists {
            get {
                return ResourceManager.GetString("globalCaptionMoveHeaderIfHeaderFrameExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Невидимый передний/задний .
        /// </summary>
        internal static string globalCaptionNailerFrontBack {
            get {
                return ResourceManager.GetString("globalCaptionNailerFrontBack", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Полицейский/задний этаж .
        /// </summary>
        internal static string globalCaptionNailerFrontBackFloor {
            get {
                return ResourceManager.GetString("globalCaptionNailerFrontBackFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Смещение линии опалубки .
        /// </summary>
        internal static string globalCaptionNailingLineOffsets {
            get {
                return ResourceManager.GetString("globalCaptionNailingLineOffsets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Межгвоздевой интервал .
        /// </summary>
        internal static string globalCaptionNailingSpacing {
            get {
                return ResourceManager.GetString("globalCaptionNailingSpacing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Нет .
        /// </summary>
        internal static string globalCaptionNo {
            get {
                return ResourceManager.GetString("globalCaptionNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Обшивка 1 .
        /// </summary>
        internal static string globalCaptionNogging1 {
            get {
                return ResourceManager.GetString("globalCaptionNogging1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Обшивка 2 .
        /// </summary>
        internal static string globalCaptionNogging2 {
            get {
                return ResourceManager.GetString("globalCaptionNogging2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Смещение обшивки .
        /// </summary>
        internal static string globalCaptionNoggingOffset {
            get {
                return ResourceManager.GetString("globalCaptionNoggingOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Заборы Bays начинаются с индекса .
        /// </summary>
        internal static string globalCaptionNoggingsBaysBegginsFromIndex {
            get {
                return ResourceManager.GetString("globalCaptionNoggingsBaysBegginsFromIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Нет .
        /// </summary>
        internal static string globalCaptionNone {
            get {
                return ResourceManager.GetString("globalCaptionNone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Без утепления .
        /// </summary>
        internal static string globalCaptionNonInsulated {
            get {
                return ResourceManager.GetString("globalCaptionNonInsulated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Без вращения .
        /// </summary>
        internal static string globalCaptionNonRotatedStud {
            get {
                return ResourceManager.GetString("globalCaptionNonRotatedStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Без вращения этажа .
        /// </summary>
        internal static string globalCaptionNonRotatedStudFloor {
            get {
                return ResourceManager.GetString("globalCaptionNonRotatedStudFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Нет .
        /// </summary>
        internal static string globalCaptionNonStructural {
            get {
                return ResourceManager.GetString("globalCaptionNonStructural", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Неструктурные рамные элементы .
        /// </summary>
        internal static string globalCaptionNonStructuralFrameHosts {
            get {
                return ResourceManager.GetString("globalCaptionNonStructuralFrameHosts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Неструктурные рамочные хосты .
        /// </summary>
        internal static string globalCaptionNonStructuralFrameHostsFloor {
            get {
                return ResourceManager.GetString("globalCaptionNonStructuralFrameHostsFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Неструктурные каркасные хосты .
        /// </summary>
        internal static string globalCaptionNonStructuralFrameHostsRoof {
            get {
                return ResourceManager.GetString("globalCaptionNonStructuralFrameHostsRoof", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Правил нет .
        /// </summary>
        internal static string globalCaptionNoRule {
            get {
                return ResourceManager.GetString("globalCaptionNoRule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на NoteSet .
        /// </summary>
        internal static string globalCaptionNoteSet {
            get {
                return ResourceManager.GetString("globalCaptionNoteSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Число .
        /// </summary>
        internal static string globalCaptionNumber {
            get {
                return ResourceManager.GetString("globalCaptionNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Настройка нумерации .
        /// </summary>
        internal static string globalCaptionNumberingSetup {
            get {
                return ResourceManager.GetString("globalCaptionNumberingSetup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Количество нижних опорных пластин .
        /// </summary>
        internal static string globalCaptionNumberOfBottomPadPlates {
            get {
                return ResourceManager.GetString("globalCaptionNumberOfBottomPadPlates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Нижнее количество рядов прокладок .
        /// </summary>
        internal static string globalCaptionNumberOfBottomPadRows {
            get {
                return ResourceManager.GetString("globalCaptionNumberOfBottomPadRows", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Количество нижних пластин .
        /// </summary>
        internal static string globalCaptionNumberOfBottomPlates {
            get {
                return ResourceManager.GetString("globalCaptionNumberOfBottomPlates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Количество рядов .
        /// </summary>
        internal static string globalCaptionNumberOfRows {
            get {
                return ResourceManager.GetString("globalCaptionNumberOfRows", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Количество верхних пластин .
        /// </summary>
        internal static string globalCaptionNumberOfTopPlates {
            get {
                return ResourceManager.GetString("globalCaptionNumberOfTopPlates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Количество верхних нижних пластин этажа .
        /// </summary>
        internal static string globalCaptionNumberTopBottomPlates {
            get {
                return ResourceManager.GetString("globalCaptionNumberTopBottomPlates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Количество верхних нижних пластин этажа .
        /// </summary>
        internal static string globalCaptionNumberTopBottomPlatesFloor {
            get {
                return ResourceManager.GetString("globalCaptionNumberTopBottomPlatesFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Числовые гребни нижнего косяка .
        /// </summary>
        internal static string globalCaptionNumerOfBottomCornerCrippleRidges {
            get {
                return ResourceManager.GetString("globalCaptionNumerOfBottomCornerCrippleRidges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Числовые гребни нижнего калеки этажа .
        /// </summary>
        internal static string globalCaptionNumerOfBottomCornerCrippleRidgesFloor {
            get {
                return ResourceManager.GetString("globalCaptionNumerOfBottomCornerCrippleRidgesFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Числовые гребни нижнего калеки .
        /// </summary>
        internal static string globalCaptionNumerOfBottomCrippleRidges {
            get {
                return ResourceManager.GetString("globalCaptionNumerOfBottomCrippleRidges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Числовые гребенки нижнего калеки этажа .
        /// </summary>
        internal static string globalCaptionNumerOfBottomCrippleRidgesFloor {
            get {
                return ResourceManager.GetString("globalCaptionNumerOfBottomCrippleRidgesFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Число угловых гребней .
        /// </summary>
        internal static string globalCaptionNumerOfCornerRidges {
            get {
                return ResourceManager.GetString("globalCaptionNumerOfCornerRidges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Числовые угловые гребни этажа .
        /// </summary>
        internal static string globalCaptionNumerOfCornerRidgesFloor {
            get {
                return ResourceManager.GetString("globalCaptionNumerOfCornerRidgesFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Число гребней .
        /// </summary>
        internal static string globalCaptionNumerOfRidges {
            get {
                return ResourceManager.GetString("globalCaptionNumerOfRidges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Числовые гребни этажа .
        /// </summary>
        internal static string globalCaptionNumerOfRidgesFloor {
            get {
                return ResourceManager.GetString("globalCaptionNumerOfRidgesFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Числовые гребни верхнего калеки .
        /// </summary>
        internal static string globalCaptionNumerOfTopCornerCrippleRidges {
            get {
                return ResourceManager.GetString("globalCaptionNumerOfTopCornerCrippleRidges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Числовые гребни верхнего калеки этажа .
        /// </summary>
        internal static string globalCaptionNumerOfTopCornerCrippleRidgesFloor {
            get {
                return ResourceManager.GetString("globalCaptionNumerOfTopCornerCrippleRidgesFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Числовые гребни верхнего калеки .
        /// </summary>
        internal static string globalCaptionNumerOfTopCrippleRidges {
            get {
                return ResourceManager.GetString("globalCaptionNumerOfTopCrippleRidges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Числовые гребни верхнего калеки этажа .
        /// </summary>
        internal static string globalCaptionNumerOfTopCrippleRidgesFloor {
            get {
                return ResourceManager.GetString("globalCaptionNumerOfTopCrippleRidgesFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Смещение .
        /// </summary>
        internal static string globalCaptionOffset {
            get {
                return ResourceManager.GetString("globalCaptionOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Смещение от базы .
        /// </summary>
        internal static string globalCaptionOffsetFromBase {
            get {
                return ResourceManager.GetString("globalCaptionOffsetFromBase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Смещение от нижней части .
        /// </summary>
        internal static string globalCaptionOffsetFromBottom {
            get {
                return ResourceManager.GetString("globalCaptionOffsetFromBottom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Смещение от нижней поверхности .
        /// </summary>
        internal static string globalCaptionOffsetFromBottomFace {
            get {
                return ResourceManager.GetString("globalCaptionOffsetFromBottomFace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Смещение от нижней грани этажа .
        /// </summary>
        internal static string globalCaptionOffsetFromBottomFaceFloor {
            get {
                return ResourceManager.GetString("globalCaptionOffsetFromBottomFaceFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Смещение от нижней поверхности или выбранного элемента .
        /// </summary>
        internal static string globalCaptionOffsetFromBottomFaceOrSelectedElement {
            get {
                return ResourceManager.GetString("globalCaptionOffsetFromBottomFaceOrSelectedElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Смещение от нижней грани или выбранного элемента этажа .
        /// </summary>
        internal static string globalCaptionOffsetFromBottomFaceOrSelectedElementFloor {
            get {
                return ResourceManager.GetString("globalCaptionOffsetFromBottomFaceOrSelectedElementFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Смещение от нижней поверхности по вертикали .
        /// </summary>
        internal static string globalCaptionOffsetFromBottomFaceVertical {
            get {
                return ResourceManager.GetString("globalCaptionOffsetFromBottomFaceVertical", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Смещение от центра кадра .
        /// </summary>
        internal static string globalCaptionOffsetFromCenterOfFrame {
            get {
                return ResourceManager.GetString("globalCaptionOffsetFromCenterOfFrame", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Отступ от кромки .
        /// </summary>
        internal static string globalCaptionOffsetfromEdge {
            get {
                return ResourceManager.GetString("globalCaptionOffsetfromEdge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Офсет от конца .
        /// </summary>
        internal static string globalCaptionOffsetFromEnd {
            get {
                return ResourceManager.GetString("globalCaptionOffsetFromEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Смещение от верхнего торца .
        /// </summary>
        internal static string globalCaptionOffsetFromHigherEndEnd {
            get {
                return ResourceManager.GetString("globalCaptionOffsetFromHigherEndEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Смещение от высшего конца .
        /// </summary>
        internal static string globalCaptionOffsetFromHigherEndStart {
            get {
                return ResourceManager.GetString("globalCaptionOffsetFromHigherEndStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Смещение от линии местоположения .
        /// </summary>
        internal static string globalCaptionOffsetFromLocationLine {
            get {
                return ResourceManager.GetString("globalCaptionOffsetFromLocationLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Смещение от нижнего конца .
        /// </summary>
        internal static string globalCaptionOffsetFromLowerEndEnd {
            get {
                return ResourceManager.GetString("globalCaptionOffsetFromLowerEndEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Смещение от нижнего конца .
        /// </summary>
        internal static string globalCaptionOffsetFromLowerEndStart {
            get {
                return ResourceManager.GetString("globalCaptionOffsetFromLowerEndStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Смещение от выбранного элемента .
        /// </summary>
        internal static string globalCaptionOffsetFromSelectedElement {
            get {
                return ResourceManager.GetString("globalCaptionOffsetFromSelectedElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Смещение сверху .
        /// </summary>
        internal static string globalCaptionOffsetFromTop {
            get {
                return ResourceManager.GetString("globalCaptionOffsetFromTop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Смещение от верхней поверхности .
        /// </summary>
        internal static string globalCaptionOffsetFromTopFace {
            get {
                return ResourceManager.GetString("globalCaptionOffsetFromTopFace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Смещение от верхней грани этажа .
        /// </summary>
        internal static string globalCaptionOffsetFromTopFaceFloor {
            get {
                return ResourceManager.GetString("globalCaptionOffsetFromTopFaceFloor", resourceCulture);
            }
        }
    }
}
