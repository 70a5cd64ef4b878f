namespace LanmeNo.Revit.FramingExtensions4D.Resources.LanmeNo.Revit.FramingExtensions4D {
    internal partial class Ac_Revit_FramingExtensions4D_MuiResource {
        
        /// <summary>
        ///   Looks up a localized string similar to Укрепить нижнюю пластину.
        /// </summary>
        internal static string globalCaptionTopPlateCutsBottomPlate {
            get {
                return ResourceManager.GetString("globalCaptionTopPlateCutsBottomPlate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Укрепить нижнюю пластину, и пол.
        /// </summary>
        internal static string globalCaptionTopPlateCutsBottomPlateFloor {
            get {
                return ResourceManager.GetString("globalCaptionTopPlateCutsBottomPlateFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Укрепить перекрытия.
        /// </summary>
        internal static string globalCaptionTopPlateFloor {
            get {
                return ResourceManager.GetString("globalCaptionTopPlateFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Обвязка в уровень бревен.
        /// </summary>
        internal static string globalCaptionTopPlateLog {
            get {
                return ResourceManager.GetString("globalCaptionTopPlateLog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Обвязка скатов.
        /// </summary>
        internal static string globalCaptionTopRidgeStuds {
            get {
                return ResourceManager.GetString("globalCaptionTopRidgeStuds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Обвязка скатов, и пола.
        /// </summary>
        internal static string globalCaptionTopRidgeStudsFloor {
            get {
                return ResourceManager.GetString("globalCaptionTopRidgeStudsFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Наклон верхней обвязки.
        /// </summary>
        internal static string globalCaptionTopSlopedOffset {
            get {
                return ResourceManager.GetString("globalCaptionTopSlopedOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Укрепить верхнюю пластину.
        /// </summary>
        internal static string globalCaptionTopStirrup {
            get {
                return ResourceManager.GetString("globalCaptionTopStirrup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Обрамлять колоныы.
        /// </summary>
        internal static string globalCaptionTopStirrupColumn {
            get {
                return ResourceManager.GetString("globalCaptionTopStirrupColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Опора при создании перемычек.
        /// </summary>
        internal static string globalCaptionTopSupport {
            get {
                return ResourceManager.GetString("globalCaptionTopSupport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Опора при создании сложных участков перемычки.
        /// </summary>
        internal static string globalCaptionTopSupportHeader {
            get {
                return ResourceManager.GetString("globalCaptionTopSupportHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Сверху вниз.
        /// </summary>
        internal static string globalCaptionTopToBottom {
            get {
                return ResourceManager.GetString("globalCaptionTopToBottom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Подшивка вокруг отверстий.
        /// </summary>
        internal static string globalCaptionTopTrimmer {
            get {
                return ResourceManager.GetString("globalCaptionTopTrimmer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Количество стоек навноль подшивки.
        /// </summary>
        internal static string globalCaptionTopTrimmerStudCount {
            get {
                return ResourceManager.GetString("globalCaptionTopTrimmerStudCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to С право на лево.
        /// </summary>
        internal static string globalCaptionToRight {
            get {
                return ResourceManager.GetString("globalCaptionToRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Общее количество:.
        /// </summary>
        internal static string globalCaptionTotalAmount {
            get {
                return ResourceManager.GetString("globalCaptionTotalAmount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Общий диагональный размер:.
        /// </summary>
        internal static string globalCaptionTotalDiagonalDimension {
            get {
                return ResourceManager.GetString("globalCaptionTotalDiagonalDimension", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Общие вертикальные размеры:.
        /// </summary>
        internal static string globalCaptionTotalVerticalDimension {
            get {
                return ResourceManager.GetString("globalCaptionTotalVerticalDimension", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Снизу вверх.
        /// </summary>
        internal static string globalCaptionToTop {
            get {
                return ResourceManager.GetString("globalCaptionToTop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Перенос.
        /// </summary>
        internal static string globalCaptionTransfer {
            get {
                return ResourceManager.GetString("globalCaptionTransfer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Перенести аннотации.
        /// </summary>
        internal static string globalCaptionTransferAnnotations {
            get {
                return ResourceManager.GetString("globalCaptionTransferAnnotations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Подшивка.
        /// </summary>
        internal static string globalCaptionTrimmer {
            get {
                return ResourceManager.GetString("globalCaptionTrimmer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Позиция подшивки.
        /// </summary>
        internal static string globalCaptionTrimmerPosition {
            get {
                return ResourceManager.GetString("globalCaptionTrimmerPosition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Количество рядов подшивок.
        /// </summary>
        internal static string globalCaptionTrimmerRowCount {
            get {
                return ResourceManager.GetString("globalCaptionTrimmerRowCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Подшивка.
        /// </summary>
        internal static string globalCaptionTrimmers {
            get {
                return ResourceManager.GetString("globalCaptionTrimmers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Подшивки симметричны.
        /// </summary>
        internal static string globalCaptionTrimmersAreSymetrical {
            get {
                return ResourceManager.GetString("globalCaptionTrimmersAreSymetrical", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Количество стоек подшивки.
        /// </summary>
        internal static string globalCaptionTrimmerStudCount {
            get {
                return ResourceManager.GetString("globalCaptionTrimmerStudCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Количество стоек подшивки слева.
        /// </summary>
        internal static string globalCaptionTrimmerStudCountLeft {
            get {
                return ResourceManager.GetString("globalCaptionTrimmerStudCountLeft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Количество стоек подшивки справа.
        /// </summary>
        internal static string globalCaptionTrimmerStudCountRight {
            get {
                return ResourceManager.GetString("globalCaptionTrimmerStudCountRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Тип подшивки.
        /// </summary>
        internal static string globalCaptionTrimmerType {
            get {
                return ResourceManager.GetString("globalCaptionTrimmerType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Подшивка.
        /// </summary>
        internal static string globalCaptionTrimming {
            get {
                return ResourceManager.GetString("globalCaptionTrimming", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Т - симметричный.
        /// </summary>
        internal static string globalCaptionTSym {
            get {
                return ResourceManager.GetString("globalCaptionTSym", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Включить динамическое обновление умных сборок.
        /// </summary>
        internal static string globalCaptionTurnOnDynamicSmartAssembliesUpdate {
            get {
                return ResourceManager.GetString("globalCaptionTurnOnDynamicSmartAssembliesUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Включить опцию (Укрепление верхней пластины при обнаружении проема открывания для двери или окона). Во всем проекте.
        /// </summary>
        internal static string globalCaptionTurnOnRidgesWhenTopBottomPlatesCutOutOpeningFound {
            get {
                return ResourceManager.GetString("globalCaptionTurnOnRidgesWhenTopBottomPlatesCutOutOpeningFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Включить опцию (Укрепить верхнюю/нижнюю пластину, обнаружен открытый проем для двери/окна в полу).
        /// </summary>
        internal static string globalCaptionTurnOnRidgesWhenTopBottomPlatesCutOutOpeningFoundFloor {
            get {
                return ResourceManager.GetString("globalCaptionTurnOnRidgesWhenTopBottomPlatesCutOutOpeningFoundFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to С обоих сторони.
        /// </summary>
        internal static string globalCaptionTwoSided {
            get {
                return ResourceManager.GetString("globalCaptionTwoSided", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Тип.
        /// </summary>
        internal static string globalCaptionType {
            get {
                return ResourceManager.GetString("globalCaptionType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Тип 1.
        /// </summary>
        internal static string globalCaptionType1 {
            get {
                return ResourceManager.GetString("globalCaptionType1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Тип 2.
        /// </summary>
        internal static string globalCaptionType2 {
            get {
                return ResourceManager.GetString("globalCaptionType2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Тип 3.
        /// </summary>
        internal static string globalCaptionType3 {
            get {
                return ResourceManager.GetString("globalCaptionType3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Тип 1(Вертикальный).
        /// </summary>
        internal static string globalCaptionTypeVertical1 {
            get {
                return ResourceManager.GetString("globalCaptionTypeVertical1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Тип 2(Вертикальный).
        /// </summary>
        internal static string globalCaptionTypeVertical2 {
            get {
                return ResourceManager.GetString("globalCaptionTypeVertical2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Тип 1 (Типы Д-Д).
        /// </summary>
        internal static string globalCaptionTypeWDJoin1 {
            get {
                return ResourceManager.GetString("globalCaptionTypeWDJoin1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Тип 2 (Типы Д-Д).
        /// </summary>
        internal static string globalCaptionTypeWDJoin2 {
            get {
                return ResourceManager.GetString("globalCaptionTypeWDJoin2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Тип 3 (Типы Д-Д).
        /// </summary>
        internal static string globalCaptionTypeWDJoin3 {
            get {
                return ResourceManager.GetString("globalCaptionTypeWDJoin3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Тип 4 (Типы Д-Д).
        /// </summary>
        internal static string globalCaptionTypeWDJoin4 {
            get {
                return ResourceManager.GetString("globalCaptionTypeWDJoin4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Тип 1 (Типы О-О).
        /// </summary>
        internal static string globalCaptionTypeWWJoin1 {
            get {
                return ResourceManager.GetString("globalCaptionTypeWWJoin1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Тип 2 (Типы О-О).
        /// </summary>
        internal static string globalCaptionTypeWWJoin2 {
            get {
                return ResourceManager.GetString("globalCaptionTypeWWJoin2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Тип 3 (Типы О-О).
        /// </summary>
        internal static string globalCaptionTypeWWJoin3 {
            get {
                return ResourceManager.GetString("globalCaptionTypeWWJoin3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Тип 4 (Типы О-О).
        /// </summary>
        internal static string globalCaptionTypeWWJoin4 {
            get {
                return ResourceManager.GetString("globalCaptionTypeWWJoin4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Не определен.
        /// </summary>
        internal static string globalCaptionUndefined {
            get {
                return ResourceManager.GetString("globalCaptionUndefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Показать рамы стен.
        /// </summary>
        internal static string globalCaptionUnhideWallFrames {
            get {
                return ResourceManager.GetString("globalCaptionUnhideWallFrames", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Показать рамы стен, и пола.
        /// </summary>
        internal static string globalCaptionUnhideWallFramesFloor {
            get {
                return ResourceManager.GetString("globalCaptionUnhideWallFramesFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Показать рамы кровли.
        /// </summary>
        internal static string globalCaptionUnhideWallFramesRoof {
            get {
                return ResourceManager.GetString("globalCaptionUnhideWallFramesRoof", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Показывать скрытые рамы стен.
        /// </summary>
        internal static string globalCaptionUnhideWallFramesTooltip {
            get {
                return ResourceManager.GetString("globalCaptionUnhideWallFramesTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Обновление перед изменением.
        /// </summary>
        internal static string globalCaptionUpdateBeforeModify {
            get {
                return ResourceManager.GetString("globalCaptionUpdateBeforeModify", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Обновить положения детелй.
        /// </summary>
        internal static string globalCaptionUpdateDetailsPositions {
            get {
                return ResourceManager.GetString("globalCaptionUpdateDetailsPositions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Обновление рамы.
        /// </summary>
        internal static string globalCaptionUpdateFrame {
            get {
                return ResourceManager.GetString("globalCaptionUpdateFrame", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Обновление Видов.
        /// </summary>
        internal static string globalCaptionUpdateViews {
            get {
                return ResourceManager.GetString("globalCaptionUpdateViews", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Обновление параметра детали в одном из хостов Рамы..
        /// </summary>
        internal static string globalCaptionUpdatingPartParameterToFrameHostsOneOf {
            get {
                return ResourceManager.GetString("globalCaptionUpdatingPartParameterToFrameHostsOneOf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Обновление параметра детали в одном из перекрытий и реквезитов рамах..
        /// </summary>
        internal static string globalCaptionUpdatingPartParameterToFrameHostsOneOfFloor {
            get {
                return ResourceManager.GetString("globalCaptionUpdatingPartParameterToFrameHostsOneOfFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Обновление параметра детали в одном из хосты рам кровли..
        /// </summary>
        internal static string globalCaptionUpdatingPartParameterToFrameHostsOneOfRoof {
            get {
                return ResourceManager.GetString("globalCaptionUpdatingPartParameterToFrameHostsOneOfRoof", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to До стойки.
        /// </summary>
        internal static string globalCaptionUpToStud {
            get {
                return ResourceManager.GetString("globalCaptionUpToStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to До стойки перекрытия.
        /// </summary>
        internal static string globalCaptionUpToStudFloor {
            get {
                return ResourceManager.GetString("globalCaptionUpToStudFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Использовать команду Добавить детали.
        /// </summary>
        internal static string globalCaptionUseAddDetailsCommand {
            get {
                return ResourceManager.GetString("globalCaptionUseAddDetailsCommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Использовать распорку.
        /// </summary>
        internal static string globalCaptionUseBracing {
            get {
                return ResourceManager.GetString("globalCaptionUseBracing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Использовать прокладки.
        /// </summary>
        internal static string globalCaptionUseBridging {
            get {
                return ResourceManager.GetString("globalCaptionUseBridging", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Использование обрезанного бандажа.
        /// </summary>
        internal static string globalCaptionUseCutBracing {
            get {
                return ResourceManager.GetString("globalCaptionUseCutBracing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Использовать обрезку.
        /// </summary>
        internal static string globalCaptionUseCutOpenings {
            get {
                return ResourceManager.GetString("globalCaptionUseCutOpenings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Использование первого типа подшивки для нижней подшивки.
        /// </summary>
        internal static string globalCaptionUseFirstBottomTrimmerTypeForBottomCripple {
            get {
                return ResourceManager.GetString("globalCaptionUseFirstBottomTrimmerTypeForBottomCripple", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Использовать первый\последний смещения для проемов.
        /// </summary>
        internal static string globalCaptionUseFirstLastOffsetForOpenings {
            get {
                return ResourceManager.GetString("globalCaptionUseFirstLastOffsetForOpenings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Используйте для всех элементов оболочки плиту.
        /// </summary>
        internal static string globalCaptionUseForAllFramingElementsPlate {
            get {
                return ResourceManager.GetString("globalCaptionUseForAllFramingElementsPlate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Используйте для всех элементов стойки.
        /// </summary>
        internal static string globalCaptionUseForAllFramingElementsStud {
            get {
                return ResourceManager.GetString("globalCaptionUseForAllFramingElementsStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Использовать для всех подшивок.
        /// </summary>
        internal static string globalCaptionUseForAllTrimmers {
            get {
                return ResourceManager.GetString("globalCaptionUseForAllTrimmers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Использовать для обоих.
        /// </summary>
        internal static string globalCaptionUseForBoth {
            get {
                return ResourceManager.GetString("globalCaptionUseForBoth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Использовать для первого.
        /// </summary>
        internal static string globalCaptionUseForFirst {
            get {
                return ResourceManager.GetString("globalCaptionUseForFirst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Использовать для последнего.
        /// </summary>
        internal static string globalCaptionUseForLast {
            get {
                return ResourceManager.GetString("globalCaptionUseForLast", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Использовать для следующего конфликта.
        /// </summary>
        internal static string globalCaptionUseForNextConflict {
            get {
                return ResourceManager.GetString("globalCaptionUseForNextConflict", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Использовать свободный размер для обоих.
        /// </summary>
        internal static string globalCaptionUseFreeForBoth {
            get {
                return ResourceManager.GetString("globalCaptionUseFreeForBoth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Используйте основные типы для бандажа.
        /// </summary>
        internal static string globalCaptionUseMainTypesForBracing {
            get {
                return ResourceManager.GetString("globalCaptionUseMainTypesForBracing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Использовать криволинейные.
        /// </summary>
        internal static string globalCaptionUseNoggings {
            get {
                return ResourceManager.GetString("globalCaptionUseNoggings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Использовать смещения для верхней пластины.
        /// </summary>
        internal static string globalCaptionUseOffsetForTopPlate {
            get {
                return ResourceManager.GetString("globalCaptionUseOffsetForTopPlate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Использовать устаревшие правила соединения для слоев.
        /// </summary>
        internal static string globalCaptionUseOldLayerJoinRules {
            get {
                return ResourceManager.GetString("globalCaptionUseOldLayerJoinRules", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Исключить грани только из вложенных элементов.
        /// </summary>
        internal static string globalCaptionUseOnlyNestedElementFaces {
            get {
                return ResourceManager.GetString("globalCaptionUseOnlyNestedElementFaces", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Использование второго типа подшивки для нижней подшивки.
        /// </summary>
        internal static string globalCaptionUseSecondBottomTrimmerTypeForBottomCripple {
            get {
                return ResourceManager.GetString("globalCaptionUseSecondBottomTrimmerTypeForBottomCripple", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Использовать короткие серии.
        /// </summary>
        internal static string globalCaptionUseShortNailers {
            get {
                return ResourceManager.GetString("globalCaptionUseShortNailers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Использовать короткие серии перекрытий.
        /// </summary>
        internal static string globalCaptionUseShortNailersFloor {
            get {
                return ResourceManager.GetString("globalCaptionUseShortNailersFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Использовать короткие, где это возможно.
        /// </summary>
        internal static string globalCaptionUseShortNoggings {
            get {
                return ResourceManager.GetString("globalCaptionUseShortNoggings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Использование обновления Coll, если это возможно.
        /// </summary>
        internal static string globalCaptionUseShortUpateWerePossible {
            get {
                return ResourceManager.GetString("globalCaptionUseShortUpateWerePossible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Использование верхнего выравнивания для всех балок.
        /// </summary>
        internal static string globalCaptionUseTopJustificationForAllBeams {
            get {
                return ResourceManager.GetString("globalCaptionUseTopJustificationForAllBeams", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Использование семейства подшивок для верхних культей.
        /// </summary>
        internal static string globalCaptionUseTrimmerFamilyForTopCripples {
            get {
                return ResourceManager.GetString("globalCaptionUseTrimmerFamilyForTopCripples", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Автоматически поворачивать шпильки.
        /// </summary>
        internal static string globalCaptionutomaticallyRotateStuds {
            get {
                return ResourceManager.GetString("globalCaptionutomaticallyRotateStuds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Проверка Рамы в одном из хостов рамы..
        /// </summary>
        internal static string globalCaptionValidatingFrameHostsOneOf {
            get {
                return ResourceManager.GetString("globalCaptionValidatingFrameHostsOneOf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Проверка слоев без назначенного материала.
        /// </summary>
        internal static string globalCaptionValidationLayersHaveNoMaterialAssigned {
            get {
                return ResourceManager.GetString("globalCaptionValidationLayersHaveNoMaterialAssigned", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Проверка слоев перекрытий без назначенного материала.
        /// </summary>
        internal static string globalCaptionValidationLayersHaveNoMaterialAssignedFloor {
            get {
                return ResourceManager.GetString("globalCaptionValidationLayersHaveNoMaterialAssignedFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Проверка слоев кровли без назначенного материала.
        /// </summary>
        internal static string globalCaptionValidationLayersHaveNoMaterialAssignedRoof {
            get {
                return ResourceManager.GetString("globalCaptionValidationLayersHaveNoMaterialAssignedRoof", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Максимальная высота открытия.
        /// </summary>
        internal static string globalCaptionValidationMaximalOpeningHeight {
            get {
                return ResourceManager.GetString("globalCaptionValidationMaximalOpeningHeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Максимальная ширина открытия.
        /// </summary>
        internal static string globalCaptionValidationMaximalOpeningWidth {
            get {
                return ResourceManager.GetString("globalCaptionValidationMaximalOpeningWidth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Макс. высота профиля.
        /// </summary>
        internal static string globalCaptionValidationMaxProfileHeight {
            get {
                return ResourceManager.GetString("globalCaptionValidationMaxProfileHeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Минимальное расстояние между проемами.
        /// </summary>
        internal static string globalCaptionValidationMinimalGapBetweenOpenings {
            get {
                return ResourceManager.GetString("globalCaptionValidationMinimalGapBetweenOpenings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Минимальная высота заголовка.
        /// </summary>
        internal static string globalCaptionValidationMinimalHeaderHeight {
            get {
                return ResourceManager.GetString("globalCaptionValidationMinimalHeaderHeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Минимальное расстояние от внутреннего угла.
        /// </summary>
        internal static string globalCaptionValidationMinimalOpeningGapAtInnerCorner {
            get {
                return ResourceManager.GetString("globalCaptionValidationMinimalOpeningGapAtInnerCorner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Профиль не является прямоугольным.
        /// </summary>
        internal static string globalCaptionValidationProfileIsNotRectangle {
            get {
                return ResourceManager.GetString("globalCaptionValidationProfileIsNotRectangle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Тип долины.
        /// </summary>
        internal static string globalCaptionValleyType {
            get {
                return ResourceManager.GetString("globalCaptionValleyType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Значение должно быть больше 0.
        /// </summary>
        internal static string globalCaptionValueMustBeGreaterThanZero {
            get {
                return ResourceManager.GetString("globalCaptionValueMustBeGreaterThanZero", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Разное.
        /// </summary>
        internal static string globalCaptionVariable {
            get {
                return ResourceManager.GetString("globalCaptionVariable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Подключенная стена.
        /// </summary>
        internal static string globalCaptionVConnectedWall {
            get {
                return ResourceManager.GetString("globalCaptionVConnectedWall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Подключенный вторым слоем стены.
        /// </summary>
        internal static string globalCaptionVConnectedWallSecondLayer {
            get {
                return ResourceManager.GetString("globalCaptionVConnectedWallSecondLayer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Соединение дерева.
        /// </summary>
        internal static string globalCaptionVConnectionTree {
            get {
                return ResourceManager.GetString("globalCaptionVConnectionTree", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Вертикальное смещение отверстия от поднимающихся уровней (RL).
        /// </summary>
        internal static string globalCaptionVertHoleOffsetFrom {
            get {
                return ResourceManager.GetString("globalCaptionVertHoleOffsetFrom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Вертикальное смещение отверстия от элемента.
        /// </summary>
        internal static string globalCaptionVertHoleOffsetFromElement {
            get {
                return ResourceManager.GetString("globalCaptionVertHoleOffsetFromElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Вертикальное смещение отверстия от пола.
        /// </summary>
        internal static string globalCaptionVertHoleOffsetFromFloor {
            get {
                return ResourceManager.GetString("globalCaptionVertHoleOffsetFromFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Вертикальный.
        /// </summary>
        internal static string globalCaptionVertical {
            get {
                return ResourceManager.GetString("globalCaptionVertical", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Вертикальное центральное крепление по ширине.
        /// </summary>
        internal static string globalCaptionVerticalCenterNailingbyWidth {
            get {
                return ResourceManager.GetString("globalCaptionVerticalCenterNailingbyWidth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Вертикальные размеры.
        /// </summary>
        internal static string globalCaptionVerticalDimensions {
            get {
                return ResourceManager.GetString("globalCaptionVerticalDimensions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Вертикальные элементы.
        /// </summary>
        internal static string globalCaptionVerticalElements {
            get {
                return ResourceManager.GetString("globalCaptionVerticalElements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Первая вертикальная вторая горизонтальная.
        /// </summary>
        internal static string globalCaptionVerticalFirstHorizontalSecond {
            get {
                return ResourceManager.GetString("globalCaptionVerticalFirstHorizontalSecond", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Вертикальный свободный огражденный вторичный каркас.
        /// </summary>
        internal static string globalCaptionVerticalFreeNoggingSecondaryFrame {
            get {
                return ResourceManager.GetString("globalCaptionVerticalFreeNoggingSecondaryFrame", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Вертикальный свободный огражденный вторичный каркас, и пола.
        /// </summary>
        internal static string globalCaptionVerticalFreeNoggingSecondaryFrameFloor {
            get {
                return ResourceManager.GetString("globalCaptionVerticalFreeNoggingSecondaryFrameFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Вертикальный профиль разделения.
        /// </summary>
        internal static string globalCaptionVerticallDivisionProfile {
            get {
                return ResourceManager.GetString("globalCaptionVerticallDivisionProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Вертикальный ограждатель.
        /// </summary>
        internal static string globalCaptionVerticalNogging {
            get {
                return ResourceManager.GetString("globalCaptionVerticalNogging", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Вертикальный ограждатель пола.
        /// </summary>
        internal static string globalCaptionVerticalNoggingFloor {
            get {
                return ResourceManager.GetString("globalCaptionVerticalNoggingFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Вертикальный проем ограждения.
        /// </summary>
        internal static string globalCaptionVerticalNoggingTree {
            get {
                return ResourceManager.GetString("globalCaptionVerticalNoggingTree", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Вертикальные рамки ступеней, и пола.
        /// </summary>
        internal static string globalCaptionVerticalNoggingTreeFloor {
            get {
                return ResourceManager.GetString("globalCaptionVerticalNoggingTreeFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Вертикальное смещение между диагональными симметричными скобами Типа 2.
        /// </summary>
        internal static string globalCaptionVerticalOffsetBetweenToDiagonalBraces {
            get {
                return ResourceManager.GetString("globalCaptionVerticalOffsetBetweenToDiagonalBraces", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Вертикальное смещение скобки.
        /// </summary>
        internal static string globalCaptionVerticalOffsetBrace {
            get {
                return ResourceManager.GetString("globalCaptionVerticalOffsetBrace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Вертикальное смещение скобки пола.
        /// </summary>
        internal static string globalCaptionVerticalOffsetBraceFloor {
            get {
                return ResourceManager.GetString("globalCaptionVerticalOffsetBraceFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Вертикальное покрытие.
        /// </summary>
        internal static string globalCaptionVerticalSheating {
            get {
                return ResourceManager.GetString("globalCaptionVerticalSheating", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Вертикальный сайдинг.
        /// </summary>
        internal static string globalCaptionVerticalSiding {
            get {
                return ResourceManager.GetString("globalCaptionVerticalSiding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Вертикальное разделение на вырез ближайшего короля.
        /// </summary>
        internal static string globalCaptionVerticalSplitOnOpeningNearestKing {
            get {
                return ResourceManager.GetString("globalCaptionVerticalSplitOnOpeningNearestKing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Вертикальное разделение на вырез ближайшего шпильки.
        /// </summary>
        internal static string globalCaptionVerticalSplitOnOpeningNearestStud {
            get {
                return ResourceManager.GetString("globalCaptionVerticalSplitOnOpeningNearestStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Вертикальное разделение по боковой части открытия.
        /// </summary>
        internal static string globalCaptionVerticalSplitOnOpeningSide {
            get {
                return ResourceManager.GetString("globalCaptionVerticalSplitOnOpeningSide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Вертикальная стойка.
        /// </summary>
        internal static string globalCaptionVerticalStud {
            get {
                return ResourceManager.GetString("globalCaptionVerticalStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Вертикальная шпилька, и пола.
        /// </summary>
        internal static string globalCaptionVerticalStudFloor {
            get {
                return ResourceManager.GetString("globalCaptionVerticalStudFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Вертикальные стойки поддержки.
        /// </summary>
        internal static string globalCaptionVerticalSupportStud {
            get {
                return ResourceManager.GetString("globalCaptionVerticalSupportStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Вертикальные стойки поддержки, и пола.
        /// </summary>
        internal static string globalCaptionVerticalSupportStudFloor {
            get {
                return ResourceManager.GetString("globalCaptionVerticalSupportStudFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Вид.
        /// </summary>
        internal static string globalCaptionView {
            get {
                return ResourceManager.GetString("globalCaptionView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Количество видов.
        /// </summary>
        internal static string globalCaptionViewCount {
            get {
                return ResourceManager.GetString("globalCaptionViewCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Имя вида.
        /// </summary>
        internal static string globalCaptionViewName {
            get {
                return ResourceManager.GetString("globalCaptionViewName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Номер вида.
        /// </summary>
        internal static string globalCaptionViewNumber {
            get {
                return ResourceManager.GetString("globalCaptionViewNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Тип видового экрана.
        /// </summary>
        internal static string globalCaptionViewportType {
            get {
                return ResourceManager.GetString("globalCaptionViewportType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Видовые экраны видны.
        /// </summary>
        internal static string globalCaptionViewsAreVisible {
            get {
                return ResourceManager.GetString("globalCaptionViewsAreVisible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Вид шаблона.
        /// </summary>
        internal static string globalCaptionViewTemplate {
            get {
                return ResourceManager.GetString("globalCaptionViewTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Тип вида.
        /// </summary>
        internal static string globalCaptionViewType {
            get {
                return ResourceManager.GetString("globalCaptionViewType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Внешнее соединение первой стены.
        /// </summary>
        internal static string globalCaptionVJoinExternalF {
            get {
                return ResourceManager.GetString("globalCaptionVJoinExternalF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Внешнее соединение последней стены.
        /// </summary>
        internal static string globalCaptionVJoinExternalL {
            get {
                return ResourceManager.GetString("globalCaptionVJoinExternalL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Внутреннее соединение первой стены.
        /// </summary>
        internal static string globalCaptionVJoinInternalF {
            get {
                return ResourceManager.GetString("globalCaptionVJoinInternalF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Внутреннее соединение последней стены.
        /// </summary>
        internal static string globalCaptionVJoinInternalL {
            get {
                return ResourceManager.GetString("globalCaptionVJoinInternalL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Стена.
        /// </summary>
        internal static string globalCaptionWall {
            get {
                return ResourceManager.GetString("globalCaptionWall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Смещение конца стены дна.
        /// </summary>
        internal static string globalCaptionWallEndOffsetBottom {
            get {
                return ResourceManager.GetString("globalCaptionWallEndOffsetBottom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Левое смещение конца стены.
        /// </summary>
        internal static string globalCaptionWallEndOffsetL {
            get {
                return ResourceManager.GetString("globalCaptionWallEndOffsetL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Смещение конца стены справа.
        /// </summary>
        internal static string globalCaptionWallEndOffsetR {
            get {
                return ResourceManager.GetString("globalCaptionWallEndOffsetR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Смещение конца стены вверх.
        /// </summary>
        internal static string globalCaptionWallEndOffsetTop {
            get {
                return ResourceManager.GetString("globalCaptionWallEndOffsetTop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Параметры рамы стены, и пола.
        /// </summary>
        internal static string globalCaptionWallFramingParametersFloor {
            get {
                return ResourceManager.GetString("globalCaptionWallFramingParametersFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Стены.
        /// </summary>
        internal static string globalCaptionWalls {
            get {
                return ResourceManager.GetString("globalCaptionWalls", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Начало шпильки (стены).
        /// </summary>
        internal static string globalCaptionWallStartSegmentStud {
            get {
                return ResourceManager.GetString("globalCaptionWallStartSegmentStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Начало шпильки (стены), и пола.
        /// </summary>
        internal static string globalCaptionWallStartSegmentStudFloor {
            get {
                return ResourceManager.GetString("globalCaptionWallStartSegmentStudFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ширина стены.
        /// </summary>
        internal static string globalCaptionWallWidth {
            get {
                return ResourceManager.GetString("globalCaptionWallWidth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ширина соединения.
        /// </summary>
        internal static string globalCaptionWidthOfJoin {
            get {
                return ResourceManager.GetString("globalCaptionWidthOfJoin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ширина отверстий.
        /// </summary>
        internal static string globalCaptionWidthOfOpenings {
            get {
                return ResourceManager.GetString("globalCaptionWidthOfOpenings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Будет предложено выбрать разрешение конфигурации.
        /// </summary>
        internal static string globalCaptionWillPromptToSelectConfigurationResolution {
            get {
                return ResourceManager.GetString("globalCaptionWillPromptToSelectConfigurationResolution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Обрамление окон.
        /// </summary>
        internal static string globalCaptionWindowFraming {
            get {
                return ResourceManager.GetString("globalCaptionWindowFraming", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Параметры обрамления окна.
        /// </summary>
        internal static string globalCaptionWindowFramingParameters {
            get {
                return ResourceManager.GetString("globalCaptionWindowFramingParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Окна.
        /// </summary>
        internal static string globalCaptionWindows {
            get {
                return ResourceManager.GetString("globalCaptionWindows", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Обрамление окон.
        /// </summary>
        internal static string globalCaptionWindowWindowJoinFraming {
            get {
                return ResourceManager.GetString("globalCaptionWindowWindowJoinFraming", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Деревянные детали.
        /// </summary>
        internal static string globalCaptionWoodenDetails {
            get {
                return ResourceManager.GetString("globalCaptionWoodenDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Фильтрация деревянных деталей.
        /// </summary>
        internal static string globalCaptionWoodenDetailsFiltering {
            get {
                return ResourceManager.GetString("globalCaptionWoodenDetailsFiltering", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Записать параметры право-лево в рамки стоек.
        /// </summary>
        internal static string globalCaptionWriteLeftRightParametersToFrameEndStuds {
            get {
                return ResourceManager.GetString("globalCaptionWriteLeftRightParametersToFrameEndStuds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Запишите право-право в правую сторону повернуть тип.
        /// </summary>
        internal static string globalCaptionWriteLeftRightToRightSideRotateType {
            get {
                return ResourceManager.GetString("globalCaptionWriteLeftRightToRightSideRotateType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Перекрестное соединение.
        /// </summary>
        internal static string globalCaptionXConnection {
            get {
                return ResourceManager.GetString("globalCaptionXConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Положение по оси X.
        /// </summary>
        internal static string globalCaptionXPosition {
            get {
                return ResourceManager.GetString("globalCaptionXPosition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Да.
        /// </summary>
        internal static string globalCaptionYes {
            get {
                return ResourceManager.GetString("globalCaptionYes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Положение по оси Y.
        /// </summary>
        internal static string globalCaptionYPosition {
            get {
                return ResourceManager.GetString("globalCaptionYPosition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Выравнивание по оси Z.
        /// </summary>
        internal static string globalCaptionZJustification {
            get {
                return ResourceManager.GetString("globalCaptionZJustification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Разместить чертежи.
        /// </summary>
        internal static string globalCaptioPlaceOnSheets {
            get {
                return ResourceManager.GetString("globalCaptioPlaceOnSheets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Разместить виды на чертежах.
        /// </summary>
        internal static string globalCaptioPlaceViewsOnTheSheets {
            get {
                return ResourceManager.GetString("globalCaptioPlaceViewsOnTheSheets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Слева направо.
        /// </summary>
        internal static string globalCaptonLeftToRight {
            get {
                return ResourceManager.GetString("globalCaptonLeftToRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Среднее расстояние между стойками.
        /// </summary>
        internal static string globalCaptonMidDistanceBetweenStuds {
            get {
                return ResourceManager.GetString("globalCaptonMidDistanceBetweenStuds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Среднее расстояние между шпильками, и пола.
        /// </summary>
        internal static string globalCaptonMidDistanceBetweenStudsFloor {
            get {
                return ResourceManager.GetString("globalCaptonMidDistanceBetweenStudsFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Тип размещения угловой подпорки.
        /// </summary>
        internal static string globalCornerBracePlacementType {
            get {
                return ResourceManager.GetString("globalCornerBracePlacementType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Обрезать подошву.
        /// </summary>
        internal static string globalCutTopBottomPlate {
            get {
                return ResourceManager.GetString("globalCutTopBottomPlate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Опция обрезки пола.
        /// </summary>
        internal static string globalCutTopBottomPlateFloor {
            get {
                return ResourceManager.GetString("globalCutTopBottomPlateFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Обрезка настроек нижнего поддона.
        /// </summary>
        internal static string globalCutTopBottomPlateSetting {
            get {
                return ResourceManager.GetString("globalCutTopBottomPlateSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Обрезка пола настроек нижнего поддона.
        /// </summary>
        internal static string globalCutTopBottomPlateSettingFloor {
            get {
                return ResourceManager.GetString("globalCutTopBottomPlateSettingFloor", resourceCulture);
            }
        }
    }
}
