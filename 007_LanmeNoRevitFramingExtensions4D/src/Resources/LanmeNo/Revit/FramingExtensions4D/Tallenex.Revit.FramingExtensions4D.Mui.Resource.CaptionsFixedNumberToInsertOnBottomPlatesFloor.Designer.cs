namespace LanmeNo.Revit.FramingExtensions4D.Resources.LanmeNo.Revit.FramingExtensions4D {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    internal partial class Ac_Revit_FramingExtensions4D_MuiResource {

        /// <summary>
        ///   Ищет локализованную строку, похожую на Фиксированное количество серий.
        /// </summary>
        internal static string globalCaptionFixedNumber {
            get {
                return ResourceManager.GetString("globalCaptionFixedNumber", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Фиксированное количество серий и фиксированное расстояние между ними.
        /// </summary>
        internal static string globalCaptionFixedNumberAndFixedSpacing {
            get {
                return ResourceManager.GetString("globalCaptionFixedNumberAndFixedSpacing", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Фиксированное количество серий фиксированной длины.
        /// </summary>
        internal static string globalCaptionFixedNumberFixedLength {
            get {
                return ResourceManager.GetString("globalCaptionFixedNumberFixedLength", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Фиксированное количество серий с фиксированным расстоянием между ними.
        /// </summary>
        internal static string globalCaptionFixedNumberFixedSpacing {
            get {
                return ResourceManager.GetString("globalCaptionFixedNumberFixedSpacing", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Фиксированное расстояние между сериями.
        /// </summary>
        internal static string globalCaptionFixedSpacing {
            get {
                return ResourceManager.GetString("globalCaptionFixedSpacing", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Заменить тип?.
        /// </summary>
        internal static string globalCaptionFixReplaceTypes {
            get {
                return ResourceManager.GetString("globalCaptionFixReplaceTypes", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Во всех конфигурациях проемов.
        /// </summary>
        internal static string globalCaptionFixReplaceTypesInAllOpeningConfigurations {
            get {
                return ResourceManager.GetString("globalCaptionFixReplaceTypesInAllOpeningConfigurations", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на В текущей конфигурации проема.
        /// </summary>
        internal static string globalCaptionFixReplaceTypesInCurrentConfiguration {
            get {
                return ResourceManager.GetString("globalCaptionFixReplaceTypesInCurrentConfiguration", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на L соединения.
        /// </summary>
        internal static string globalCaptionFJoinLInner {
            get {
                return ResourceManager.GetString("globalCaptionFJoinLInner", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на L соединение.
        /// </summary>
        internal static string globalCaptionFJoinLOuter {
            get {
                return ResourceManager.GetString("globalCaptionFJoinLOuter", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на T соединения всплошную.
        /// </summary>
        internal static string globalCaptionFJoinTInner {
            get {
                return ResourceManager.GetString("globalCaptionFJoinTInner", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на свободные концы (только для стропил столбов).
        /// </summary>
        internal static string globalCaptionFJoinTotalyFree {
            get {
                return ResourceManager.GetString("globalCaptionFJoinTotalyFree", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Свободные концы (только для стропил мезонина).
        /// </summary>
        internal static string globalCaptionFJoinTotalyFreeFloor {
            get {
                return ResourceManager.GetString("globalCaptionFJoinTotalyFreeFloor", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Свободное начало (только для стропил столбов).
        /// </summary>
        internal static string globalCaptionFJoinTotalyFreeStart {
            get {
                return ResourceManager.GetString("globalCaptionFJoinTotalyFreeStart", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Свободное начало (только для стропил мезонина).
        /// </summary>
        internal static string globalCaptionFJoinTotalyFreeStartFloor {
            get {
                return ResourceManager.GetString("globalCaptionFJoinTotalyFreeStartFloor", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Зеркально.
        /// </summary>
        internal static string globalCaptionFlip {
            get {
                return ResourceManager.GetString("globalCaptionFlip", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Опрокинуть вектор направление фасада в секениии.
        /// </summary>
        internal static string globalCaptionFlipFacing {
            get {
                return ResourceManager.GetString("globalCaptionFlipFacing", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Перевернуть в соединение.
        /// </summary>
        internal static string globalCaptionFlipHandForStrConn {
            get {
                return ResourceManager.GetString("globalCaptionFlipHandForStrConn", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Плоскость виртуального хоста в системе координат сечения.
        /// </summary>
        internal static string globalCaptionFlipWorkPlane {
            get {
                return ResourceManager.GetString("globalCaptionFlipWorkPlane", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Мезонин.
        /// </summary>
        internal static string globalCaptionFloor {
            get {
                return ResourceManager.GetString("globalCaptionFloor", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Планы мезонина.
        /// </summary>
        internal static string globalCaptionFloorPlans {
            get {
                return ResourceManager.GetString("globalCaptionFloorPlans", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Мезонины.
        /// </summary>
        internal static string globalCaptionFloors {
            get {
                return ResourceManager.GetString("globalCaptionFloors", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Фермы мезонина.
        /// </summary>
        internal static string globalCaptionFloorTrusses {
            get {
                return ResourceManager.GetString("globalCaptionFloorTrusses", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Инженерная древесина сорт.
        /// </summary>
        internal static string globalCaptionFMWoodGrade {
            get {
                return ResourceManager.GetString("globalCaptionFMWoodGrade", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Шрифт.
        /// </summary>
        internal static string globalCaptionFont {
            get {
                return ResourceManager.GetString("globalCaptionFont", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Размер.
        /// </summary>
        internal static string globalCaptionFontSize {
            get {
                return ResourceManager.GetString("globalCaptionFontSize", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Начертание.
        /// </summary>
        internal static string globalCaptionFontStyle {
            get {
                return ResourceManager.GetString("globalCaptionFontStyle", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Каркас.
        /// </summary>
        internal static string globalCaptionFrame {
            get {
                return ResourceManager.GetString("globalCaptionFrame", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Обшивка и обвязка сверху.
        /// </summary>
        internal static string globalCaptionFrameAndSheetingTop {
            get {
                return ResourceManager.GetString("globalCaptionFrameAndSheetingTop", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Обшивка и обвязка сверху для мезонина.
        /// </summary>
        internal static string globalCaptionFrameAndSheetingTopFloor {
            get {
                return ResourceManager.GetString("globalCaptionFrameAndSheetingTopFloor", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Размещать как сайдинг.
        /// </summary>
        internal static string globalCaptionFrameBnbPlaceAsSiding {
            get {
                return ResourceManager.GetString("globalCaptionFrameBnbPlaceAsSiding", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ограждающие конструкции.
        /// </summary>
        internal static string globalCaptionFrameExtensionParameters {
            get {
                return ResourceManager.GetString("globalCaptionFrameExtensionParameters", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ограждающие конструкции фиксированные сверху и снизу.
        /// </summary>
        internal static string globalCaptionFrameExtensionParametersTopBottom {
            get {
                return ResourceManager.GetString("globalCaptionFrameExtensionParametersTopBottom", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Передняя/Задняя поверхность.
        /// </summary>
        internal static string globalCaptionFrameFrontBack {
            get {
                return ResourceManager.GetString("globalCaptionFrameFrontBack", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Передняя/Задняя поверхность мезонина.
        /// </summary>
        internal static string globalCaptionFrameFrontBackFloor {
            get {
                return ResourceManager.GetString("globalCaptionFrameFrontBackFloor", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Смешение конца виртуального хоста.
        /// </summary>
        internal static string globalCaptionFrameHostEndOffset {
            get {
                return ResourceManager.GetString("globalCaptionFrameHostEndOffset", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Смешение конца виртуального хоста (только для хостов профиля). 
        ///        Первая и последняя точки их базовой кромки на задней грани применяются в качестве точек привязки..
        /// </summary>
        internal static string globalCaptionFrameHostEndOffsetSecondary {
            get {
                return ResourceManager.GetString("globalCaptionFrameHostEndOffsetSecondary", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Идентификатор хоста виртуального.
        /// </summary>
        internal static string globalCaptionFrameHostId {
            get {
                return ResourceManager.GetString("globalCaptionFrameHostId", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Id для мезонина.
        /// </summary>
        internal static string globalCaptionFrameHostIdFloor {
            get {
                return ResourceManager.GetString("globalCaptionFrameHostIdFloor", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Id для кровли.
        /// </summary>
        internal static string globalCaptionFrameHostIdRoof {
            get {
                return ResourceManager.GetString("globalCaptionFrameHostIdRoof", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Марка хоста виртуального.
        /// </summary>
        internal static string globalCaptionFrameHostMark {
            get {
                return ResourceManager.GetString("globalCaptionFrameHostMark", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Марка для мезонина.
        /// </summary>
        internal static string globalCaptionFrameHostMarkFloor {
            get {
                return ResourceManager.GetString("globalCaptionFrameHostMarkFloor", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Марка для кровли.
        /// </summary>
        internal static string globalCaptionFrameHostMarkRoof {
            get {
                return ResourceManager.GetString("globalCaptionFrameHostMarkRoof", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройки нумерации хоста виртуального.
        /// </summary>
        internal static string globalCaptionFrameHostNumberingSetup {
            get {
                return ResourceManager.GetString("globalCaptionFrameHostNumberingSetup", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройки нумерации мезонина.
        /// </summary>
        internal static string globalCaptionFrameHostNumberingSetupFloor {
            get {
                return ResourceManager.GetString("globalCaptionFrameHostNumberingSetupFloor", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройки нумерации кровли.
        /// </summary>
        internal static string globalCaptionFrameHostNumberingSetupRoof {
            get {
                return ResourceManager.GetString("globalCaptionFrameHostNumberingSetupRoof", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Подредактирование как анализатор меток.
        /// </summary>
        internal static string globalCaptionFrameHostPartsSortMark {
            get {
                return ResourceManager.GetString("globalCaptionFrameHostPartsSortMark", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Подредактирование хоста виртуального.
        /// </summary>
        internal static string globalCaptionFrameHostSortMark {
            get {
                return ResourceManager.GetString("globalCaptionFrameHostSortMark", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Подредактирование для мезонина.
        /// </summary>
        internal static string globalCaptionFrameHostSortMarkFloor {
            get {
                return ResourceManager.GetString("globalCaptionFrameHostSortMarkFloor", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Подредактирование для кровли.
        /// </summary>
        internal static string globalCaptionFrameHostSortMarkRoof {
            get {
                return ResourceManager.GetString("globalCaptionFrameHostSortMarkRoof", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Нагрузка фильтр хоста виртуального.
        /// </summary>
        internal static string globalCaptionFrameHostStructuralFilter {
            get {
                return ResourceManager.GetString("globalCaptionFrameHostStructuralFilter", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Нагрузка фильтр для мезонина.
        /// </summary>
        internal static string globalCaptionFrameHostStructuralFilterFloor {
            get {
                return ResourceManager.GetString("globalCaptionFrameHostStructuralFilterFloor", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Нагрузка фильтр для кровли.
        /// </summary>
        internal static string globalCaptionFrameHostStructuralFilterRoof {
            get {
                return ResourceManager.GetString("globalCaptionFrameHostStructuralFilterRoof", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Тип основной стены.
        /// </summary>
        internal static string globalCaptionFrameHostType {
            get {
                return ResourceManager.GetString("globalCaptionFrameHostType", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Тип мезонинного перекрытия.
        /// </summary>
        internal static string globalCaptionFrameHostTypeFloor {
            get {
                return ResourceManager.GetString("globalCaptionFrameHostTypeFloor", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Тип кровли.
        /// </summary>
        internal static string globalCaptionFrameHostTypeRoof {
            get {
                return ResourceManager.GetString("globalCaptionFrameHostTypeRoof", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Рамка используя слои виртуального хоста на передней/задней грани.
        /// </summary>
        internal static string globalCaptionFrameLayersByBottomFace {
            get {
                return ResourceManager.GetString("globalCaptionFrameLayersByBottomFace", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Марка.
        /// </summary>
        internal static string globalCaptionFrameMark {
            get {
                return ResourceManager.GetString("globalCaptionFrameMark", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Панель.
        /// </summary>
        internal static string globalCaptionFramePanels {
            get {
                return ResourceManager.GetString("globalCaptionFramePanels", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Панели мезонина.
        /// </summary>
        internal static string globalCaptionFramePanelsFloor {
            get {
                return ResourceManager.GetString("globalCaptionFramePanelsFloor", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Панели кровли.
        /// </summary>
        internal static string globalCaptionFramePanelsRoof {
            get {
                return ResourceManager.GetString("globalCaptionFramePanelsRoof", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Каркас мезонина по направлению пролета.
        /// </summary>
        internal static string globalCaptionFrameRoofBySpanDirectionFloor {
            get {
                return ResourceManager.GetString("globalCaptionFrameRoofBySpanDirectionFloor", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Каркас кровли по направлению пролета.
        /// </summary>
        internal static string globalCaptionFrameRoofBySpanDirectionRoof {
            get {
                return ResourceManager.GetString("globalCaptionFrameRoofBySpanDirectionRoof", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Боковые поверхность.
        /// </summary>
        internal static string globalCaptionFrameSide {
            get {
                return ResourceManager.GetString("globalCaptionFrameSide", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Каркас.
        /// </summary>
        internal static string globalCaptionFraming {
            get {
                return ResourceManager.GetString("globalCaptionFraming", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Area excluding openings (m2).
        /// </summary>
        internal static string globalCaptionFramingAreaExcludingOpenings {
            get {
                return ResourceManager.GetString("globalCaptionFramingAreaExcludingOpenings", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Area including openings (m2).
        /// </summary>
        internal static string globalCaptionFramingAreaIncludingOpenings {
            get {
                return ResourceManager.GetString("globalCaptionFramingAreaIncludingOpenings", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Length/Height (m).
        /// </summary>
        internal static string globalCaptionFramingAreaLengthByHeight {
            get {
                return ResourceManager.GetString("globalCaptionFramingAreaLengthByHeight", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Слои каркаса.
        /// </summary>
        internal static string globalCaptionFramingLayer {
            get {
                return ResourceManager.GetString("globalCaptionFramingLayer", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Элементы каркаса.
        /// </summary>
        internal static string globalCaptionFramingMember {
            get {
                return ResourceManager.GetString("globalCaptionFramingMember", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Framing description.
        /// </summary>
        internal static string globalCaptionFramingMemberDescription {
            get {
                return ResourceManager.GetString("globalCaptionFramingMemberDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Framing mark.
        /// </summary>
        internal static string globalCaptionFramingMemberMark {
            get {
                return ResourceManager.GetString("globalCaptionFramingMemberMark", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Тип элемента каркаса и Тип семейства.
        /// </summary>
        internal static string globalCaptionFramingMemberType {
            get {
                return ResourceManager.GetString("globalCaptionFramingMemberType", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Обшивка.
        /// </summary>
        internal static string globalCaptionFramingSheeting {
            get {
                return ResourceManager.GetString("globalCaptionFramingSheeting", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Обшивка 2.
        /// </summary>
        internal static string globalCaptionFramingSheeting2 {
            get {
                return ResourceManager.GetString("globalCaptionFramingSheeting2", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Боковина.
        /// </summary>
        internal static string globalCaptionFramingSide {
            get {
                return ResourceManager.GetString("globalCaptionFramingSide", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Смещение от верха хоста.
        /// </summary>
        internal static string globalCaptionFramingTopOffset {
            get {
                return ResourceManager.GetString("globalCaptionFramingTopOffset", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Свободное соединение.
        /// </summary>
        internal static string globalCaptionFreeConnection {
            get {
                return ResourceManager.GetString("globalCaptionFreeConnection", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Freely (сейчас таких элементов не существет).
        /// </summary>
        internal static string globalCaptionFreeEnd {
            get {
                return ResourceManager.GetString("globalCaptionFreeEnd", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Свободно конец.
        /// </summary>
        internal static string globalCaptionFreeEndConnection {
            get {
                return ResourceManager.GetString("globalCaptionFreeEndConnection", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Конец обшивки свободного конца.
        /// </summary>
        internal static string globalCaptionFreeEndConnectionSheathing {
            get {
                return ResourceManager.GetString("globalCaptionFreeEndConnectionSheathing", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на FreeEnd.
        /// </summary>
        internal static string globalCaptionFreeEndEnd {
            get {
                return ResourceManager.GetString("globalCaptionFreeEndEnd", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Основная обшивка для FreeEnd.
        /// </summary>
        internal static string globalCaptionFreeEndEndConnectionSheathing {
            get {
                return ResourceManager.GetString("globalCaptionFreeEndEndConnectionSheathing", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Внутренняя обшивка FreeEnd.
        /// </summary>
        internal static string globalCaptionFreeEndInnerSheathing {
            get {
                return ResourceManager.GetString("globalCaptionFreeEndInnerSheathing", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Конец внутренней обшивки Free Endns (только для стропил мезонина).
        /// </summary>
        internal static string globalCaptionFreeEndInnerSheathingFloor {
            get {
                return ResourceManager.GetString("globalCaptionFreeEndInnerSheathingFloor", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Второй слой внутренней обшивки FreeEnd.
        /// </summary>
        internal static string globalCaptionFreeEndInnerSheathingSecondLayer {
            get {
                return ResourceManager.GetString("globalCaptionFreeEndInnerSheathingSecondLayer", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Второй слой внутренней обшивки Free Endns (только для стропил мезонина).
        /// </summary>
        internal static string globalCaptionFreeEndInnerSheathingSecondLayerFloor {
            get {
                return ResourceManager.GetString("globalCaptionFreeEndInnerSheathingSecondLayerFloor", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Основная обшивка для внешней боковой поверхности FreeEnds.
        /// </summary>
        internal static string globalCaptionFreeEndOuterSheathing {
            get {
                return ResourceManager.GetString("globalCaptionFreeEndOuterSheathing", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Основная обшивка внешней поверхности Free Endns (только для стропил мезонина).
        /// </summary>
        internal static string globalCaptionFreeEndOuterSheathingFloor {
            get {
                return ResourceManager.GetString("globalCaptionFreeEndOuterSheathingFloor", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Конец второго слоя обшивки FreeEnds.
        /// </summary>
        internal static string globalCaptionFreeEndOuterSheathingSecondLayer {
            get {
                return ResourceManager.GetString("globalCaptionFreeEndOuterSheathingSecondLayer", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Конец второго слоя обшивки Free Endns (только для стропил мезонина).
        /// </summary>
        internal static string globalCaptionFreeEndOuterSheathingSecondLayerFloor {
            get {
                return ResourceManager.GetString("globalCaptionFreeEndOuterSheathingSecondLayerFloor", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на В пункте.
        /// </summary>
        internal static string globalCaptionFreeEndPoint {
            get {
                return ResourceManager.GetString("globalCaptionFreeEndPoint", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Free End.
        /// </summary>
        internal static string globalCaptionFreeEndStart {
            get {
                return ResourceManager.GetString("globalCaptionFreeEndStart", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Free End (только для столбов).
        /// </summary>
        internal static string globalCaptionFreeStart {
            get {
                return ResourceManager.GetString("globalCaptionFreeStart", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Основная обшивка внутренней поверхности FreeStart (только для стропил стоек).
        /// </summary>
        internal static string globalCaptionFreeStartInnerSheathing {
            get {
                return ResourceManager.GetString("globalCaptionFreeStartInnerSheathing", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Второй слой внутренней обшивки FreeStart (только для стропил стоек).
        /// </summary>
        internal static string globalCaptionFreeStartInnerSheathingSecondLayer {
            get {
                return ResourceManager.GetString("globalCaptionFreeStartInnerSheathingSecondLayer", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Основная обшивка внешней поверхности FreeStart (только для стропил стоек).
        /// </summary>
        internal static string globalCaptionFreeStartOuterSheathing {
            get {
                return ResourceManager.GetString("globalCaptionFreeStartOuterSheathing", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Второй слой внешней обшивки FreeStart (только для стропил стоек).
        /// </summary>
        internal static string globalCaptionFreeStartOuterSheathingSecondLayer {
            get {
                return ResourceManager.GetString("globalCaptionFreeStartOuterSheathingSecondLayer", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на От основания начала.
        /// </summary>
        internal static string globalCaptionFromBaseStart {
            get {
                return ResourceManager.GetString("globalCaptionFromBaseStart", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на С обеих сторон.
        /// </summary>
        internal static string globalCaptionFromBothSides {
            get {
                return ResourceManager.GetString("globalCaptionFromBothSides", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на От конца.
        /// </summary>
        internal static string globalCaptionFromEnd {
            get {
                return ResourceManager.GetString("globalCaptionFromEnd", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на От центра первой стойки.
        /// </summary>
        internal static string globalCaptionFromFirstStudCenter {
            get {
                return ResourceManager.GetString("globalCaptionFromFirstStudCenter", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на От ребра хоста виртуального.
        /// </summary>
        internal static string globalCaptionFromFrameHostEdge {
            get {
                return ResourceManager.GetString("globalCaptionFromFrameHostEdge", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на От кромки слоя.
        /// </summary>
        internal static string globalCaptionFromLayerEdge {
            get {
                return ResourceManager.GetString("globalCaptionFromLayerEdge", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на От выбранного внешнего элемента стойки.
        /// </summary>
        internal static string globalCaptionFromSelectedExternalStud {
            get {
                return ResourceManager.GetString("globalCaptionFromSelectedExternalStud", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на От выбранной стойки.
        /// </summary>
        internal static string globalCaptionFromSelectedStud {
            get {
                return ResourceManager.GetString("globalCaptionFromSelectedStud", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на От выбранной стойки (только для стропил мезонина).
        /// </summary>
        internal static string globalCaptionFromSelectedStudFloor {
            get {
                return ResourceManager.GetString("globalCaptionFromSelectedStudFloor", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на От боковой стойки.
        /// </summary>
        internal static string globalCaptionFromStudsSide {
            get {
                return ResourceManager.GetString("globalCaptionFromStudsSide", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на От конца стены.
        /// </summary>
        internal static string globalCaptionFromWallEnd {
            get {
                return ResourceManager.GetString("globalCaptionFromWallEnd", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на От конца стены (только для стропил мезонина).
        /// </summary>
        internal static string globalCaptionFromWallEndFloor {
            get {
                return ResourceManager.GetString("globalCaptionFromWallEndFloor", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на От конца стены (для стропил кровель).
        /// </summary>
        internal static string globalCaptionFromWallEndRoof {
            get {
                return ResourceManager.GetString("globalCaptionFromWallEndRoof", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на От основания стены.
        /// </summary>
        internal static string globalCaptionFromWallStart {
            get {
                return ResourceManager.GetString("globalCaptionFromWallStart", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на От основания стены (только для стропил мезонина).
        /// </summary>
        internal static string globalCaptionFromWallStartFloor {
            get {
                return ResourceManager.GetString("globalCaptionFromWallStartFloor", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на От основания стены (для стропил кровель).
        /// </summary>
        internal static string globalCaptionFromWallStartRoof {
            get {
                return ResourceManager.GetString("globalCaptionFromWallStartRoof", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Вид фасада.
        /// </summary>
        internal static string globalCaptionFrontView {
            get {
                return ResourceManager.GetString("globalCaptionFrontView", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на FSplittedEnd.
        /// </summary>
        internal static string globalCaptionFSplittedEnd {
            get {
                return ResourceManager.GetString("globalCaptionFSplittedEnd", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на FSplittedStart.
        /// </summary>
        internal static string globalCaptionFSplittedStart {
            get {
                return ResourceManager.GetString("globalCaptionFSplittedStart", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на FST.
        /// </summary>
        internal static string globalCaptionFST {
            get {
                return ResourceManager.GetString("globalCaptionFST", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Обобщенная модель.
        /// </summary>
        internal static string globalCaptionGenericModel {
            get {
                return ResourceManager.GetString("globalCaptionGenericModel", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Тип перемычки.
        /// </summary>
        internal static string globalCaptionGirderType {
            get {
                return ResourceManager.GetString("globalCaptionGirderType", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Видимые точки основания.
        /// </summary>
        internal static string globalCaptionGPIsVisible {
            get {
                return ResourceManager.GetString("globalCaptionGPIsVisible", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Сетки.
        /// </summary>
        internal static string globalCaptionGrids {
            get {
                return ResourceManager.GetString("globalCaptionGrids", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Общая площадь (м2).
        /// </summary>
        internal static string globalCaptionGrossArea {
            get {
                return ResourceManager.GetString("globalCaptionGrossArea", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Group.
        /// </summary>
        internal static string globalCaptionGroup {
            get {
                return ResourceManager.GetString("globalCaptionGroup", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Имя группы.
        /// </summary>
        internal static string globalCaptionGroupName {
            get {
                return ResourceManager.GetString("globalCaptionGroupName", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Заголовок.
        /// </summary>
        internal static string globalCaptionHeader {
            get {
                return ResourceManager.GetString("globalCaptionHeader", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Верхний обвязка.
        /// </summary>
        internal static string globalCaptionHeaderFloor {
            get {
                return ResourceManager.GetString("globalCaptionHeaderFloor", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Высота.
        /// </summary>
        internal static string globalCaptionHeigth {
            get {
                return ResourceManager.GetString("globalCaptionHeigth", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Более высокая сторона конька.
        /// </summary>
        internal static string globalCaptionHigherRidgeSide {
            get {
                return ResourceManager.GetString("globalCaptionHigherRidgeSide", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Тип хипа.
        /// </summary>
        internal static string globalCaptionHipType {
            get {
                return ResourceManager.GetString("globalCaptionHipType", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Конфигурации хип (внимание! В этом плане, не так как в имени - он вертикальный!) и долины.
        /// </summary>
        internal static string globalCaptionHipValleyConfiguration {
            get {
                return ResourceManager.GetString("globalCaptionHipValleyConfiguration", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на По центру.
        /// </summary>
        internal static string globalCaptionHoleOffsetCenter {
            get {
                return ResourceManager.GetString("globalCaptionHoleOffsetCenter", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Смещение проема взад.
        /// </summary>
        internal static string globalCaptionHoleOffsetLeft {
            get {
                return ResourceManager.GetString("globalCaptionHoleOffsetLeft", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Смещение проема назад и вперед.
        /// </summary>
        internal static string globalCaptionHoleOffsetLeftAndRight {
            get {
                return ResourceManager.GetString("globalCaptionHoleOffsetLeftAndRight", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Смещение проема вперед.
        /// </summary>
        internal static string globalCaptionHoleOffsetRight {
            get {
                return ResourceManager.GetString("globalCaptionHoleOffsetRight", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Горизонтальный.
        /// </summary>
        internal static string globalCaptionHorizontal {
            get {
                return ResourceManager.GetString("globalCaptionHorizontal", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Горизонтальные по длине.
        /// </summary>
        internal static string globalCaptionHorizontalCenterNailingbyLength {
            get {
                return ResourceManager.GetString("globalCaptionHorizontalCenterNailingbyLength", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Горизонтальные размеры.
        /// </summary>
        internal static string globalCaptionHorizontalDimensions {
            get {
                return ResourceManager.GetString("globalCaptionHorizontalDimensions", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Горизонтальный свободный элемент и первый элемент разделения профиля.
        /// </summary>
        internal static string globalCaptionHorizontalDivisionProfile {
            get {
                return ResourceManager.GetString("globalCaptionHorizontalDivisionProfile", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Горизонтальный элементы.
        /// </summary>
        internal static string globalCaptionHorizontalElements {
            get {
                return ResourceManager.GetString("globalCaptionHorizontalElements", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Горизонтали с помощью первого вертикального.
        /// </summary>
        internal static string globalCaptionHorizontalFirstVerticalSecond {
            get {
                return ResourceManager.GetString("globalCaptionHorizontalFirstVerticalSecond", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Горизонтальный Бобышка.
        /// </summary>
        internal static string globalCaptionHorizontalNailer {
            get {
                return ResourceManager.GetString("globalCaptionHorizontalNailer", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Горизонтально Бобышка 2.
        /// </summary>
        internal static string globalCaptionHorizontalNailer2 {
            get {
                return ResourceManager.GetString("globalCaptionHorizontalNailer2", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Горизонтальная примечания на левой рамке.
        /// </summary>
        internal static string globalCaptionHorizontalNotesOnLeft {
            get {
                return ResourceManager.GetString("globalCaptionHorizontalNotesOnLeft", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Горизонтальная примечания в правой части.
        /// </summary>
        internal static string globalCaptionHorizontalNotesOnRight {
            get {
                return ResourceManager.GetString("globalCaptionHorizontalNotesOnRight", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Горизонтальный смещение стойки.
        /// </summary>
        internal static string globalCaptionHorizontalOffsetBrace {
            get {
                return ResourceManager.GetString("globalCaptionHorizontalOffsetBrace", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Горизонтальный смещение стойка и угол связи.
        /// </summary>
        internal static string globalCaptionHorizontalOffsetBraceCornerBrace {
            get {
                return ResourceManager.GetString("globalCaptionHorizontalOffsetBraceCornerBrace", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Горизонтальный смещение Brace и Corner Brace (только для стропил мезонина).
        /// </summary>
        internal static string globalCaptionHorizontalOffsetBraceCornerBraceFloor {
            get {
                return ResourceManager.GetString("globalCaptionHorizontalOffsetBraceCornerBraceFloor", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Горизонтальный смещение производительность (только для стропил мезонина).
        /// </summary>
        internal static string globalCaptionHorizontalOffsetBraceFloor {
            get {
                return ResourceManager.GetString("globalCaptionHorizontalOffsetBraceFloor", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Горизонтальная обшивка.
        /// </summary>
        internal static string globalCaptionHorizontalSheating {
            get {
                return ResourceManager.GetString("globalCaptionHorizontalSheating", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Хост тип разрешения уже был в рамках.
        /// </summary>
        internal static string globalCaptionHostAlreadyFramedResolveType {
            get {
                return ResourceManager.GetString("globalCaptionHostAlreadyFramedResolveType", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Хост - семейства на основе точки.
        /// </summary>
        internal static string globalCaptionHostedPointBasedDetails {
            get {
                return ResourceManager.GetString("globalCaptionHostedPointBasedDetails", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Хост пересекает необахионными.
        /// </summary>
        internal static string globalCaptionHostIsCrossingJoist {
            get {
                return ResourceManager.GetString("globalCaptionHostIsCrossingJoist", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Хост пересечение стойки.
        /// </summary>
        internal static string globalCaptionHostIsCrossingStud {
            get {
                return ResourceManager.GetString("globalCaptionHostIsCrossingStud", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Host mark.
        /// </summary>
        internal static string globalCaptionHostMark {
            get {
                return ResourceManager.GetString("globalCaptionHostMark", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на ID.
        /// </summary>
        internal static string globalCaptionId {
            get {
                return ResourceManager.GetString("globalCaptionId", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Если стойка слева или справа.
        /// </summary>
        internal static string globalCaptionIfStudsAreLeftOrRight {
            get {
                return ResourceManager.GetString("globalCaptionIfStudsAreLeftOrRight", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Включить транспортировку хоста в сборку.
        /// </summary>
        internal static string globalCaptionIncludeFrameHostToAssembly {
            get {
                return ResourceManager.GetString("globalCaptionIncludeFrameHostToAssembly", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Включить транспортировку хоста в сборку (для мезонина).
        /// </summary>
        internal static string globalCaptionIncludeFrameHostToAssemblyFloor {
            get {
                return ResourceManager.GetString("globalCaptionIncludeFrameHostToAssemblyFloor", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Включить транспортировку хоста в сборку (для кровли).
        /// </summary>
        internal static string globalCaptionIncludeFrameHostToAssemblyRoof {
            get {
                return ResourceManager.GetString("globalCaptionIncludeFrameHostToAssemblyRoof", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Включите вставки для выбранных деталей сборки.
        /// </summary>
        internal static string globalCaptionIncludeInsertsToAssembly {
            get {
                return ResourceManager.GetString("globalCaptionIncludeInsertsToAssembly", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Включить слои соединенных стен.
        /// </summary>
        internal static string globalCaptionIncludeJoinedWallLayers {
            get {
                return ResourceManager.GetString("globalCaptionIncludeJoinedWallLayers", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Включите смещение проема для боковой стойки.
        /// </summary>
        internal static string globalCaptionIncludeOpeningSideOffsets {
            get {
                return ResourceManager.GetString("globalCaptionIncludeOpeningSideOffsets", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Увеличьте скорость каркаса и обновления.
        /// </summary>
        internal static string globalCaptionIncreaseSpeedOfFramingAndUpdating {
            get {
                return ResourceManager.GetString("globalCaptionIncreaseSpeedOfFramingAndUpdating", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Шаг по горизонтали нарастающим итогом.
        /// </summary>
        internal static string globalCaptionIncrementalNailingSpacing {
            get {
                return ResourceManager.GetString("globalCaptionIncrementalNailingSpacing", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Внутренние соединения L.
        /// </summary>
        internal static string globalCaptionInLConnections {
            get {
                return ResourceManager.GetString("globalCaptionInLConnections", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Внутренние соединения L и T .
        /// </summary>
        internal static string globalCaptionInLOrTConnections {
            get {
                return ResourceManager.GetString("globalCaptionInLOrTConnections", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Внутренний.
        /// </summary>
        internal static string globalCaptionInner {
            get {
                return ResourceManager.GetString("globalCaptionInner", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Внутренний и внутренний Corner.
        /// </summary>
        internal static string globalCaptionInnerInnerCorner {
            get {
                return ResourceManager.GetString("globalCaptionInnerInnerCorner", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Внутренняя обшивка и внутренняя обшивка.
        /// </summary>
        internal static string globalCaptionInnerInnerSheating {
            get {
                return ResourceManager.GetString("globalCaptionInnerInnerSheating", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Внутреняя изоляция.
        /// </summary>
        internal static string globalCaptionInnerInsulation {
            get {
                return ResourceManager.GetString("globalCaptionInnerInsulation", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Внутренняя облицовка и внешняя облицовка.
        /// </summary>
        internal static string globalCaptionInnerOuterSheating {
            get {
                return ResourceManager.GetString("globalCaptionInnerOuterSheating", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Внутренний профиль.
        /// </summary>
        internal static string globalCaptionInnerProfile {
            get {
                return ResourceManager.GetString("globalCaptionInnerProfile", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Внутренняя обшивка.
        /// </summary>
        internal static string globalCaptionInnerSheating {
            get {
                return ResourceManager.GetString("globalCaptionInnerSheating", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Внутренняя обшивка (для стропил мезонина).
        /// </summary>
        internal static string globalCaptionInnerSheatingFloor {
            get {
                return ResourceManager.GetString("globalCaptionInnerSheatingFloor", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Вставить дополнительную стойку Extended.
        /// </summary>
        internal static string globalCaptionInsertAdditionalStudIfExtended {
            get {
                return ResourceManager.GetString("globalCaptionInsertAdditionalStudIfExtended", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Вставьте детали.
        /// </summary>
        internal static string globalCaptionInsertDetails {
            get {
                return ResourceManager.GetString("globalCaptionInsertDetails", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Вставить из направления.
        /// </summary>
        internal static string globalCaptionInsertFromDirection {
            get {
                return ResourceManager.GetString("globalCaptionInsertFromDirection", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Вставьте из направления (только для стропил мезонина).
        /// </summary>
        internal static string globalCaptionInsertFromDirectionFloor {
            get {
                return ResourceManager.GetString("globalCaptionInsertFromDirectionFloor", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Точка ввода гравитации.
        /// </summary>
        internal static string globalCaptionInsertGravityPoint {
            get {
                return ResourceManager.GetString("globalCaptionInsertGravityPoint", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Вставить Гриды.
        /// </summary>
        internal static string globalCaptionInsertGrids {
            get {
                return ResourceManager.GetString("globalCaptionInsertGrids", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Вставить дополнительные горизонтали.
        /// </summary>
        internal static string globalCaptionInsertOnAdditionalHorizontal {
            get {
                return ResourceManager.GetString("globalCaptionInsertOnAdditionalHorizontal", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Вставить дополнительные горизонтали (только для стропил мезонина).
        /// </summary>
        internal static string globalCaptionInsertOnAdditionalHorizontalFloor {
            get {
                return ResourceManager.GetString("globalCaptionInsertOnAdditionalHorizontalFloor", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Вставьте на нижние пластины.
        /// </summary>
        internal static string globalCaptionInsertOnBottomPlates {
            get {
                return ResourceManager.GetString("globalCaptionInsertOnBottomPlates", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Вставить на нижнюю пластину (только для стропил мезонина).
        /// </summary>
        internal static string globalCaptionInsertOnBottomPlatesFloor {
            get {
                return ResourceManager.GetString("globalCaptionInsertOnBottomPlatesFloor", resourceCulture);
            }
        }
    }
}
