namespace LanmeNo.Revit.FramingExtensions4D.Resources.LanmeNo.Revit.FramingExtensions4D {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    internal partial class Ac_Revit_FramingExtensions4D_MuiResource_ru {
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на с учетом &lt;b&gt;{0}&lt;/b&gt; связанных групп моделей в &lt;b&gt;{1}&lt;/b&gt; экземпляров из &lt;b&gt;{2}&lt;/b&gt; экземпляров с подходящим стропильным комплектом.
        /// </summary>
        internal static string globalMessageModelGroupsAffectsHostIdentityTooltip {
            get {
                return ResourceManager.GetString("globalMessageModelGroupsAffectsHostIdentityTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на с учетом &lt;b&gt;{0}&lt;/b&gt; связанных групп моделей в &lt;b&gt;{1}&lt;/b&gt; экземпляров Полов из &lt;b&gt;{2}&lt;/b&gt; экземпляров с подходящим стропильным комплектом.
        /// </summary>
        internal static string globalMessageModelGroupsAffectsHostIdentityTooltipFloor {
            get {
                return ResourceManager.GetString("globalMessageModelGroupsAffectsHostIdentityTooltipFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на с учетом &lt;b&gt;{0}&lt;/b&gt; связанных групп моделей в &lt;b&gt;{1}&lt;/b&gt; экземпляров кровель из &lt;b&gt;{2}&lt;/b&gt; экземпляров с подходящим стропильным комплектом.
        /// </summary>
        internal static string globalMessageModelGroupsAffectsHostIdentityTooltipRoof {
            get {
                return ResourceManager.GetString("globalMessageModelGroupsAffectsHostIdentityTooltipRoof", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обнаружена сборка с похожими элементами рамы.&lt;br&gt;
        ///Диагностическая оценка: &lt;i&gt;{0}&lt;/i&gt;.&lt;br&gt;
        ///&lt;br&gt;
        ///Оригинальная сборка существует со следующими элементами рамы:&lt;br&gt;
        ///&lt;i&gt;{2}&lt;/i&gt;&lt;br&gt;
        ///&lt;br&gt;
        ///Текущая сборка существует со следующими элементами рамы:&lt;br&gt;
        ///&lt;i&gt;{1}&lt;/i&gt;&lt;br&gt;
        ///&lt;br&gt;
        ///Используемый элемент рамы взят из:&lt;br&gt;
        ///&lt;b&gt;{3}&lt;/b&gt;.&lt;br&gt;
        ///&lt;br&gt;
        ///Do you want to &lt;b&gt;continue&lt;/b&gt; or &lt;b&gt;abort&lt;/b&gt; the process?.
        /// </summary>
        internal static string globalMessageNoAndShowOriginalAssembly {
            get {
                return ResourceManager.GetString("globalMessageNoAndShowOriginalAssembly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на WallType уже существует в файле типов стен. Назначение будет изменено.&lt;br&gt;
        ///&lt;br&gt;
        ///Идентификатор существующего WallType:&lt;br&gt;
        ///&lt;i&gt;{0}&lt;/i&gt;&lt;br&gt;
        ///&lt;br&gt;
        ///Метка существующего WallType - &lt;b&gt;&lt;i&gt;{1}&lt;/i&gt;&lt;/b&gt;.&lt;br&gt;
        ///&lt;br&gt;
        ///Не удается назначить новый WallType для следующего слоя:&lt;br&gt;
        ///&lt;b&gt;{2}&lt;/b&gt;.&lt;br&gt;
        ///&lt;br&gt;
        ///Do you want to &lt;b&gt;continue&lt;/b&gt; or &lt;b&gt;abort&lt;/b&gt; the process?.
        /// </summary>
        internal static string globalMessageNoLayerTypeInWallType {
            get {
                return ResourceManager.GetString("globalMessageNoLayerTypeInWallType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на FloorType уже существует в файле типов полов. Назначение будет изменено.&lt;br&gt;
        ///&lt;br&gt;
        ///Идентификатор существующего FloorType:&lt;br&gt;
        ///&lt;i&gt;{0}&lt;/i&gt;&lt;br&gt;
        ///&lt;br&gt;
        ///Метка существующего FloorType - &lt;b&gt;&lt;i&gt;{1}&lt;/i&gt;&lt;/b&gt;.&lt;br&gt;
        ///&lt;br&gt;
        ///Не удается назначить новый FloorType для следующего слоя:&lt;br&gt;
        ///&lt;b&gt;{2}&lt;/b&gt;.&lt;br&gt;
        ///&lt;br&gt;
        ///Do you want to &lt;b&gt;continue&lt;/b&gt; or &lt;b&gt;abort&lt;/b&gt; the process?.
        /// </summary>
        internal static string globalMessageNoLayerTypeInWallTypeFloor {
            get {
                return ResourceManager.GetString("globalMessageNoLayerTypeInWallTypeFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на RoofType уже существует в файле типов кровли. Назначение будет изменено.&lt;br&gt;
        ///&lt;br&gt;
        ///Идентификатор существующего RoofType:&lt;br&gt;
        ///&lt;i&gt;{0}&lt;/i&gt;&lt;br&gt;
        ///&lt;br&gt;
        ///Метка существующего RoofType - &lt;b&gt;&lt;i&gt;{1}&lt;/i&gt;&lt;/b&gt;.&lt;br&gt;
        ///&lt;br&gt;
        ///Не удается назначить новый RoofType для следующего слоя:&lt;br&gt;
        ///&lt;b&gt;{2}&lt;/b&gt;.&lt;br&gt;
        ///&lt;br&gt;
        ///Do you want to &lt;b&gt;continue&lt;/b&gt; or &lt;b&gt;abort&lt;/b&gt; the process?.
        /// </summary>
        internal static string globalMessageNoLayerTypeInWallTypeRoof {
            get {
                return ResourceManager.GetString("globalMessageNoLayerTypeInWallTypeRoof", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тип '{0}' не найден в ретрансляционной сборки  &lt;b&gt;{1}&lt;/b&gt;. Текущая сборка будет обрабатываться со стандартными паратамерами.
        ///Do you want to &lt;b&gt;continue&lt;/b&gt; or &lt;b&gt;abort&lt;/b&gt; the process?.
        /// </summary>
        internal static string globalMessageNoTypeInConfig {
            get {
                return ResourceManager.GetString("globalMessageNoTypeInConfig", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тип &apos;{0}&apos; не найден в ретрансляционной сборки  &lt;b&gt;{1}&lt;/b&gt;. Текущая сборка будет обрабатываться со стандартными параметрами.
        ///Обратите внимание, что расстояние между первой и последней строками чистового пола будет рассчитываться автоматически с шагом 40,6 см (16&quot;).
        ///Do you want to &lt;b&gt;continue&lt;/b&gt; or &lt;b&gt;abort&lt;/b&gt; the process?.
        /// </summary>
        internal static string globalMessageNoTypeInConfigFloor {
            get {
                return ResourceManager.GetString("globalMessageNoTypeInConfigFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сохраняется только &lt;b&gt;одно деление&lt;/b&gt;.&lt;i&gt;Убедитесь, что частичное деление включено только для одного направления.&lt;/i&gt;.
        /// </summary>
        internal static string globalMessageOnlyOneSplitingHorizontalAllowed {
            get {
                return ResourceManager.GetString("globalMessageOnlyOneSplitingHorizontalAllowed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Открытия для &lt;b&gt;{0}&lt;/b&gt; успешно объединены.
        /// </summary>
        internal static string globalMessageOpeningsSuccessfullyJoined {
            get {
                return ResourceManager.GetString("globalMessageOpeningsSuccessfullyJoined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Открытия для &lt;b&gt;{0}&lt;/b&gt; успешно отключены.
        /// </summary>
        internal static string globalMessageOpeningsSuccsessfullyDisjoined {
            get {
                return ResourceManager.GetString("globalMessageOpeningsSuccsessfullyDisjoined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Часть полуспиральной засечки отключен.&lt;br&gt;Этот параметр будет степень части диапазона.&lt;i&gt;Верхний слева&lt;/i&gt;&lt;br&gt;&lt;br&gt;Продолжить?.
        /// </summary>
        internal static string globalMessagePartFramingIsDisabled {
            get {
                return ResourceManager.GetString("globalMessagePartFramingIsDisabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Часть полуспиральной засечки отключен.&lt;br&gt;Этот параметр будет степень части диапазона.&lt;i&gt;От чистового пола&lt;/i&gt;&lt;br&gt;&lt;br&gt;Продолжить?.
        /// </summary>
        internal static string globalMessagePartFramingIsDisabledFloor {
            get {
                return ResourceManager.GetString("globalMessagePartFramingIsDisabledFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обнаружена сборка с различными элементами рамы.&lt;br&gt;
        ///Диагностическая оценка: &lt;i&gt;{0}&lt;/i&gt;.&lt;br&gt;
        ///&lt;br&gt;
        ///Базовая сборка существует со следующими элементами рамы:&lt;br&gt;
        ///&lt;i&gt;{2}&lt;/i&gt;&lt;br&gt;
        ///&lt;br&gt;
        ///Текущая сборка существует со следующими элементами рамы:&lt;br&gt;
        ///&lt;i&gt;{1}&lt;/i&gt;&lt;br&gt;
        ///&lt;br&gt;
        ///Do you want to &lt;b&gt;continue&lt;/b&gt; or &lt;b&gt;abort&lt;/b&gt; the process?.
        /// </summary>
        internal static string globalMessageSecondaryAssemblyChangedBase {
            get {
                return ResourceManager.GetString("globalMessageSecondaryAssemblyChangedBase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обнаружена сборка с различными элементами рамы.&lt;br&gt;
        ///Диагностическая оценка: &lt;i&gt;{0}&lt;/i&gt;.&lt;br&gt;
        ///&lt;br&gt;
        ///Деталь существует со следующими деталями рамы:&lt;br&gt;
        ///&lt;i&gt;{4}&lt;/i&gt;&lt;br&gt;
        ///&lt;br&gt;
        ///В документе &lt;b&gt;{5}&lt;/b&gt; CompoundStructure &lt;i&gt;&quot;{1}&quot;&lt;/i&gt; существует со следующими элементами рамы:&lt;br&gt;
        ///&lt;i&gt;{2}&lt;/i&gt;&lt;br&gt;
        ///&lt;br&gt;
        ///Do you want to &lt;b&gt;continue&lt;/b&gt; or &lt;b&gt;abort&lt;/b&gt; the process?.
        /// </summary>
        internal static string globalMessageSecondaryAssemblyChangedDetail {
            get {
                return ResourceManager.GetString("globalMessageSecondaryAssemblyChangedDetail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обнаружена сборка с похожими элементами рамы.&lt;br&gt;
        ///Диагностическая оценка: &lt;i&gt;{0}&lt;/i&gt;.&lt;br&gt;
        ///&lt;br&gt;
        ///Базовая сборка существует со следующими элементами рамы:&lt;br&gt;
        ///&lt;i&gt;{2}&lt;/i&gt;&lt;br&gt;
        ///&lt;br&gt;
        ///Текущая сборка существует со следующими элементами рамы:&lt;br&gt;
        ///&lt;i&gt;{1}&lt;/i&gt;&lt;br&gt;
        ///&lt;br&gt;
        ///Do you want to &lt;b&gt;continue&lt;/b&gt; or &lt;b&gt;abort&lt;/b&gt; the process?.
        /// </summary>
        internal static string globalMessageSecondaryAssemblyChangedVoid {
            get {
                return ResourceManager.GetString("globalMessageSecondaryAssemblyChangedVoid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выберите сборки для разборки.
        /// </summary>
        internal static string globalMessageSelectAssembliesToDissaemble {
            get {
                return ResourceManager.GetString("globalMessageSelectAssembliesToDissaemble", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выделите скопированный элемент.
        /// </summary>
        internal static string globalMessageSelectCopiedElement {
            get {
                return ResourceManager.GetString("globalMessageSelectCopiedElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выберите как минимум две другие проемы для соединения
        /// </summary>
        internal static string globalMessageSelectDifferentOpenings {
            get {
                return ResourceManager.GetString("globalMessageSelectDifferentOpenings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбранный элемент рамы, похоже, уже не является основной собранной. Выберите его снова на пару часов и попробуйте еще раз..
        /// </summary>
        internal static string globalMessageSelectedFrameHostHasNoMainFrame {
            get {
                return ResourceManager.GetString("globalMessageSelectedFrameHostHasNoMainFrame", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбранный из пола не в своей основной согласованности. Выберите его снова хозяин и попробуйте еще раз..
        /// </summary>
        internal static string globalMessageSelectedFrameHostHasNoMainFrameFloor {
            get {
                return ResourceManager.GetString("globalMessageSelectedFrameHostHasNoMainFrameFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбранный элемент рамы уже является основной наборной..
        /// </summary>
        internal static string globalMessageSelectedFrameIsMainAllign {
            get {
                return ResourceManager.GetString("globalMessageSelectedFrameIsMainAllign", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбирать внешнюю разделения элементов.
        /// </summary>
        internal static string globalMessageSelectExternalSplitingElements {
            get {
                return ResourceManager.GetString("globalMessageSelectExternalSplitingElements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выберите стропильный комплект хост для сдвига.
        /// </summary>
        internal static string globalMessageSelectFrameHost {
            get {
                return ResourceManager.GetString("globalMessageSelectFrameHost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выберите полы для сдвига.
        /// </summary>
        internal static string globalMessageSelectFrameHostFloor {
            get {
                return ResourceManager.GetString("globalMessageSelectFrameHostFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выберите стропильный комплект кровля для сдвига.
        /// </summary>
        internal static string globalMessageSelectFrameHostRoof {
            get {
                return ResourceManager.GetString("globalMessageSelectFrameHostRoof", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выберите стропильный комплект хост для ОТСОЕДИНИТЬ отверстия.
        /// </summary>
        internal static string globalMessageSelectFrameHostToDisJoinOpenings {
            get {
                return ResourceManager.GetString("globalMessageSelectFrameHostToDisJoinOpenings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выберите рамка хост, чтобы добавить дополнительные шпильки на основе выбранной точке.
        /// </summary>
        internal static string globalMessageSelectFrameToAddAdditionalStudTo {
            get {
                return ResourceManager.GetString("globalMessageSelectFrameToAddAdditionalStudTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выберите открытия из одного и того же кадра
        /// </summary>
        internal static string globalMessageSelectOpeningsFromSameFrame {
            get {
                return ResourceManager.GetString("globalMessageSelectOpeningsFromSameFrame", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выберите двигающую стойку для разделения..
        /// </summary>
        internal static string globalMessageSelectPartToSplit {
            get {
                return ResourceManager.GetString("globalMessageSelectPartToSplit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Размеры обшивки или отделки не действителен.
        /// </summary>
        internal static string globalMessageSheathingOrPanelingDimensionsAreInvalid {
            get {
                return ResourceManager.GetString("globalMessageSheathingOrPanelingDimensionsAreInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на На листе есть повторяющиеся представления, обнаруженные. Этот лист, не будет защелкнут вид листа.
        /// </summary>
        internal static string globalMessageSheetContainsDuplicateViews {
            get {
                return ResourceManager.GetString("globalMessageSheetContainsDuplicateViews", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Стропильный комплект хост не повоен. Сведения об отметке не будет обновлен.&lt;br&gt;&lt;i&gt;{0}&lt;/i&gt; из &lt;i&gt;{1}&lt;/i&gt; элементов групп моделей затрагивает этот размер стропильных. Это приведет к их исчезновения. Do you want to &lt;b&gt;continue&lt;/b&gt; or &lt;b&gt;abort&lt;/b&gt; the process?.
        /// </summary>
        internal static string globalMessageSkipThisHostAndContinue {
            get {
                return ResourceManager.GetString("globalMessageSkipThisHostAndContinue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Стропильный комплект хост не повоен. Сведения об отметке не будет обновлен.&lt;br&gt;&lt;i&gt;{0}&lt;/i&gt; из &lt;i&gt;{1}&lt;/i&gt; элементов групп моделей затрагивает этот размер стропильных. Это приведет к их исчезновения. Do you want to &lt;b&gt;continue&lt;/b&gt; or &lt;b&gt;abort&lt;/b&gt; the process?.
        /// </summary>
        internal static string globalMessageSkipThisHostAndContinueFloor {
            get {
                return ResourceManager.GetString("globalMessageSkipThisHostAndContinueFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на На экземпляре хост-сборки рамы изменили свою связь с исходной моделью..
        /// </summary>
        internal static string globalMessageStructureOfFrameHostChanged {
            get {
                return ResourceManager.GetString("globalMessageStructureOfFrameHostChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на На экземпляре этажа сбора изменили свою связь с исходной моделью..
        /// </summary>
        internal static string globalMessageStructureOfFrameHostChangedFloor {
            get {
                return ResourceManager.GetString("globalMessageStructureOfFrameHostChangedFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на На экземпляре роликовой сборки изменили свою связь с исходной моделью..
        /// </summary>
        internal static string globalMessageStructureOfFrameHostChangedRoof {
            get {
                return ResourceManager.GetString("globalMessageStructureOfFrameHostChangedRoof", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Можно изменить параметры для различных стропильных хозяев.&lt;br&gt;Отключить эту команду в программном виде.&lt;br&gt;&lt;br&gt;Удалить нарушать команду?.
        /// </summary>
        internal static string globalMessageUniqueFrameCommandDisabled {
            get {
                return ResourceManager.GetString("globalMessageUniqueFrameCommandDisabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обновление Деталей.
        /// </summary>
        internal static string globalMessageUpdatingDetails {
            get {
                return ResourceManager.GetString("globalMessageUpdatingDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обновление Деталей в {0} выбранных элементов.
        /// </summary>
        internal static string globalMessageUpdatingDetailsMulti {
            get {
                return ResourceManager.GetString("globalMessageUpdatingDetailsMulti", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Больше, чем {0}.
        /// </summary>
        internal static string globalMessageValueGreatherThan {
            get {
                return ResourceManager.GetString("globalMessageValueGreatherThan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Меньше, чем {0}.
        /// </summary>
        internal static string globalMessageValueLesserThan {
            get {
                return ResourceManager.GetString("globalMessageValueLesserThan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Все компоненты стен будут помечены как STUD или как TP / BP.&lt;br&gt;Отключить эту команду в программном виде.&lt;br&gt;&lt;br&gt;Удалить нарушать команду?.
        /// </summary>
        internal static string globalMessageWallMark {
            get {
                return ResourceManager.GetString("globalMessageWallMark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Все компоненты этажей будут отмаркированы как LST или TN.&lt;br&gt;Отключить эту команду в программном виде.&lt;br&gt;&lt;br&gt;Удалить нарушать команду?.
        /// </summary>
        internal static string globalMessageWallMarkFloor {
            get {
                return ResourceManager.GetString("globalMessageWallMarkFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Все компоненты кровли будут помечены как RFTR и FBLK.&lt;br&gt;Отключить эту команду в программном виде.&lt;br&gt;&lt;br&gt;Удалить нарушать команду?.
        /// </summary>
        internal static string globalMessageWallMarkRoof {
            get {
                return ResourceManager.GetString("globalMessageWallMarkRoof", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на (&lt;i&gt;{0}&lt;/i&gt;) Удалены виды.
        /// </summary>
        internal static string globalMessageXViewsDeleted {
            get {
                return ResourceManager.GetString("globalMessageXViewsDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на (&lt;i&gt;{0}&lt;/i&gt;) Открытия очистить.
        /// </summary>
        internal static string globalMessageXViewsPurged {
            get {
                return ResourceManager.GetString("globalMessageXViewsPurged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Распорка размещение ограничения.
        /// </summary>
        internal static string globalNoggingPlacementLimits {
            get {
                return ResourceManager.GetString("globalNoggingPlacementLimits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавить элементы с помощью стропильства.
        /// </summary>
        internal static string globalNumeringElementsWithFrameCommand {
            get {
                return ResourceManager.GetString("globalNumeringElementsWithFrameCommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавить полов элементы с помощью стропильства.
        /// </summary>
        internal static string globalNumeringElementsWithFrameCommandFloor {
            get {
                return ResourceManager.GetString("globalNumeringElementsWithFrameCommandFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавить элементы крыши с помощью стропильства.
        /// </summary>
        internal static string globalNumeringElementsWithFrameCommandRoof {
            get {
                return ResourceManager.GetString("globalNumeringElementsWithFrameCommandRoof", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Точки на основе элементов.
        /// </summary>
        internal static string globalPointBasedElements {
            get {
                return ResourceManager.GetString("globalPointBasedElements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Точка.
        /// </summary>
        internal static string globalSDConfigurationNamePoint {
            get {
                return ResourceManager.GetString("globalSDConfigurationNamePoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Часть разделения с помощью стропильства.
        /// </summary>
        internal static string globalSplitPartsWithFrameCommand {
            get {
                return ResourceManager.GetString("globalSplitPartsWithFrameCommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Часть разделения пола с помощью стропильства.
        /// </summary>
        internal static string globalSplitPartsWithFrameCommandFloor {
            get {
                return ResourceManager.GetString("globalSplitPartsWithFrameCommandFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Часть разделения ротора с помощью стропильства.
        /// </summary>
        internal static string globalSplitPartsWithFrameCommandRoof {
            get {
                return ResourceManager.GetString("globalSplitPartsWithFrameCommandRoof", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Разделить пару часов, низ с помощью стропильства.
        /// </summary>
        internal static string globalSplitTopBottomPlatesWithFrameCommand {
            get {
                return ResourceManager.GetString("globalSplitTopBottomPlatesWithFrameCommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Разделить полов верх, низ с помощью стропильства.
        /// </summary>
        internal static string globalSplitTopBottomPlatesWithFrameCommandFloor {
            get {
                return ResourceManager.GetString("globalSplitTopBottomPlatesWithFrameCommandFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Разделить крышу, дно с помощью стропильства.
        /// </summary>
        internal static string globalSplitTopBottomPlatesWithFrameCommandRoof {
            get {
                return ResourceManager.GetString("globalSplitTopBottomPlatesWithFrameCommandRoof", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Слева.
        /// </summary>
        internal static string globalTopLeft {
            get {
                return ResourceManager.GetString("globalTopLeft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Начало слева внизу.
        /// </summary>
        internal static string globalTopLeftRule {
            get {
                return ResourceManager.GetString("globalTopLeftRule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Использовать альтернативное смещение.
        /// </summary>
        internal static string globalUseAlternatingOffset {
            get {
                return ResourceManager.GetString("globalUseAlternatingOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Использовать для всех структурных элементов.
        /// </summary>
        internal static string globalUseForAllFramingElements {
            get {
                return ResourceManager.GetString("globalUseForAllFramingElements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Стоечное полов продольное { &lt;b&gt;ESS&lt;/b&gt; }:.
        /// </summary>
        internal static string glocalCaptionLongitudinalFlooring {
            get {
                return ResourceManager.GetString("glocalCaptionLongitudinalFlooring", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Кровля продольная { &lt;b&gt;ESS&lt;/b&gt; }:.
        /// </summary>
        internal static string glocalCaptionLongitudinalFlooringRoof {
            get {
                return ResourceManager.GetString("glocalCaptionLongitudinalFlooringRoof", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Стоечное полов поперечные { &lt;b&gt;OSS&lt;/b&gt; }:.
        /// </summary>
        internal static string glocalCaptionTransverseFlooring {
            get {
                return ResourceManager.GetString("glocalCaptionTransverseFlooring", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Кровля поперечная { &lt;b&gt;OSS&lt;/b&gt; }:.
        /// </summary>
        internal static string glocalCaptionTransverseFlooringRoof {
            get {
                return ResourceManager.GetString("glocalCaptionTransverseFlooringRoof", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Расширенные настройки:.
        /// </summary>
        internal static string groupBoxAdditionalSettings {
            get {
                return ResourceManager.GetString("groupBoxAdditionalSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на CNC параметры экспорта.
        /// </summary>
        internal static string groupBoxCncExportSettings {
            get {
                return ResourceManager.GetString("groupBoxCncExportSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на CNC экспорт.
        /// </summary>
        internal static string groupBoxExportCNCFiles {
            get {
                return ResourceManager.GetString("groupBoxExportCNCFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройки вставки:.
        /// </summary>
        internal static string groupBoxInsertionSettings {
            get {
                return ResourceManager.GetString("groupBoxInsertionSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Толщина изоляции {&lt;b&gt;{0}&lt;/b&gt;}:.
        /// </summary>
        internal static string groupBoxInsulationThicknesses {
            get {
                return ResourceManager.GetString("groupBoxInsulationThicknesses", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Minimális nyílás méret követelmények.
        /// </summary>
        internal static string groupBoxOpeningSizeRequirements {
            get {
                return ResourceManager.GetString("groupBoxOpeningSizeRequirements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Параметры:.
        /// </summary>
        internal static string groupBoxParameters {
            get {
                return ResourceManager.GetString("groupBoxParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Просмотр.
        /// </summary>
        internal static string groupBoxPreview {
            get {
                return ResourceManager.GetString("groupBoxPreview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Прямоугольный настройки расчета возвышения:.
        /// </summary>
        internal static string groupBoxRectangleElevationCalculationSettings {
            get {
                return ResourceManager.GetString("groupBoxRectangleElevationCalculationSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Прямоугольные отверстия:.
        /// </summary>
        internal static string groupBoxRectangleOpenings {
            get {
                return ResourceManager.GetString("groupBoxRectangleOpenings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Круглый параметры расчета возвышения:.
        /// </summary>
        internal static string groupBoxRoundElevationCalculationSettings {
            get {
                return ResourceManager.GetString("groupBoxRoundElevationCalculationSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Раунд отверстия:.
        /// </summary>
        internal static string groupBoxRoundOpenings {
            get {
                return ResourceManager.GetString("groupBoxRoundOpenings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сортировать по:.
        /// </summary>
        internal static string groupBoxSortBy {
            get {
                return ResourceManager.GetString("groupBoxSortBy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Активировать конфигурацию от типа.
        /// </summary>
        internal static string labelActivateTypesFilter {
            get {
                return ResourceManager.GetString("labelActivateTypesFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выровнять разделения деталей с стойкой.
        /// </summary>
        internal static string labelAllignPartSplitsWithStuds {
            get {
                return ResourceManager.GetString("labelAllignPartSplitsWithStuds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Всегда пытаться объединить детали.
        /// </summary>
        internal static string labelAllwaysTryToMergeParts {
            get {
                return ResourceManager.GetString("labelAllwaysTryToMergeParts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Смещение расстояние:.
        /// </summary>
        internal static string labelAutoJoinOffset {
            get {
                return ResourceManager.GetString("labelAutoJoinOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Субъединить открытия:.
        /// </summary>
        internal static string labelAutoJoinOpening {
            get {
                return ResourceManager.GetString("labelAutoJoinOpening", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Доступные параметры:.
        /// </summary>
        internal static string labelAvailabParameters {
            get {
                return ResourceManager.GetString("labelAvailabParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на На нижнем кульке.
        /// </summary>
        internal static string labelBottomChord {
            get {
                return ResourceManager.GetString("labelBottomChord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Строить на месте.
        /// </summary>
        internal static string labelBuildInPlace {
            get {
                return ResourceManager.GetString("labelBuildInPlace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Поверните элементов внутри группы на основе направления расположения.
        /// </summary>
        internal static string labelCenterLayoutRotate {
            get {
                return ResourceManager.GetString("labelCenterLayoutRotate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Скошенные концы:.
        /// </summary>
        internal static string labelChamferedEnds {
            get {
                return ResourceManager.GetString("labelChamferedEnds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Первый ряд панелей будет содержать только полные листы.
        /// </summary>
        internal static string labelCompleateSheetsInFirstRow {
            get {
                return ResourceManager.GetString("labelCompleateSheetsInFirstRow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Конфигурация.
        /// </summary>
        internal static string labelConfiguration {
            get {
                return ResourceManager.GetString("labelConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тип конфигурации.
        /// </summary>
        internal static string labelConfigurationType {
            get {
                return ResourceManager.GetString("labelConfigurationType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Соединения.
        /// </summary>
        internal static string labelConnection {
            get {
                return ResourceManager.GetString("labelConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Новый розетки.
        /// </summary>
        internal static string labelConnectRule {
            get {
                return ResourceManager.GetString("labelConnectRule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Количество удаленных связанных групп моделей:.
        /// </summary>
        internal static string labelCountOfDeletedModelGroupFrames {
            get {
                return ResourceManager.GetString("labelCountOfDeletedModelGroupFrames", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Количество удаленных связанных групп моделей:.
        /// </summary>
        internal static string labelCountOfDeletedModelGroupInstances {
            get {
                return ResourceManager.GetString("labelCountOfDeletedModelGroupInstances", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Количество подходящих групп.
        /// </summary>
        internal static string labelCountOfModelGroupInstances {
            get {
                return ResourceManager.GetString("labelCountOfModelGroupInstances", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Количество пропущенных групп моделей:.
        /// </summary>
        internal static string labelCountOfSkipedModelGroupInstances {
            get {
                return ResourceManager.GetString("labelCountOfSkipedModelGroupInstances", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обновлено связанных групп моделей:.
        /// </summary>
        internal static string labelCountOfUpdatedModelGroupFrames {
            get {
                return ResourceManager.GetString("labelCountOfUpdatedModelGroupFrames", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Количество подходящих групп.
        /// </summary>
        internal static string labelCountOfUpdatedModelGroupInstances {
            get {
                return ResourceManager.GetString("labelCountOfUpdatedModelGroupInstances", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сократить соединенный элемент с деталью:.
        /// </summary>
        internal static string labelCutConnectedElementWithDetailType {
            get {
                return ResourceManager.GetString("labelCutConnectedElementWithDetailType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сократить детали с помощью горизонтальной рамы элементов:.
        /// </summary>
        internal static string labelCutPartsWithHorizontalFrameElements {
            get {
                return ResourceManager.GetString("labelCutPartsWithHorizontalFrameElements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вырезать детали с вертикальной рамы элементов:.
        /// </summary>
        internal static string labelCutPartsWithVerticalFrameElements {
            get {
                return ResourceManager.GetString("labelCutPartsWithVerticalFrameElements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Деталь.
        /// </summary>
        internal static string labelDetail {
            get {
                return ResourceManager.GetString("labelDetail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Образ детали:.
        /// </summary>
        internal static string labelDetailImage {
            get {
                return ResourceManager.GetString("labelDetailImage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Диагональная сеть:.
        /// </summary>
        internal static string labelDiagonalWeb {
            get {
                return ResourceManager.GetString("labelDiagonalWeb", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Диалоговое окно:.
        /// </summary>
        internal static string labelDialogWindow {
            get {
                return ResourceManager.GetString("labelDialogWindow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Формула текстовой записки размера:.
        /// </summary>
        internal static string labelDimensionTextNoteFormula {
            get {
                return ResourceManager.GetString("labelDimensionTextNoteFormula", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройки текстовой записки измерения:.
        /// </summary>
        internal static string labelDimensionTextNoteSettings {
            get {
                return ResourceManager.GetString("labelDimensionTextNoteSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Приоритет оттенок группы деталей:.
        /// </summary>
        internal static string labelDimmensionPriority {
            get {
                return ResourceManager.GetString("labelDimmensionPriority", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на При определении «Минимальная ширина» и «Минимальная высота» не принимайте во внимание ссылки из элементов необходимых измерений.
        /// </summary>
        internal static string labelDontAddReferencesFromTotalMeasurements {
            get {
                return ResourceManager.GetString("labelDontAddReferencesFromTotalMeasurements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Элемент.
        /// </summary>
        internal static string labelElement {
            get {
                return ResourceManager.GetString("labelElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на вставленный:.
        /// </summary>
        internal static string labelElementsInserted {
            get {
                return ResourceManager.GetString("labelElementsInserted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Возвышение.
        /// </summary>
        internal static string labelElevation {
            get {
                return ResourceManager.GetString("labelElevation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Система расчета возвышения:.
        /// </summary>
        internal static string labelElevationCalculationSystem {
            get {
                return ResourceManager.GetString("labelElevationCalculationSystem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Положение возвышения:.
        /// </summary>
        internal static string labelElevationPosition {
            get {
                return ResourceManager.GetString("labelElevationPosition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Смещение конца:.
        /// </summary>
        internal static string labelEndOffset {
            get {
                return ResourceManager.GetString("labelEndOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Конец вращения.
        /// </summary>
        internal static string labelEndRotate {
            get {
                return ResourceManager.GetString("labelEndRotate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Семья и тип:.
        /// </summary>
        internal static string labelFamilyAndType {
            get {
                return ResourceManager.GetString("labelFamilyAndType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Первый слой продление.
        /// </summary>
        internal static string labelFirstLayerExtension {
            get {
                return ResourceManager.GetString("labelFirstLayerExtension", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на расстояние.
        /// </summary>
        internal static string labelFixedDistance {
            get {
                return ResourceManager.GetString("labelFixedDistance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Фиксированные максимальный шаг:.
        /// </summary>
        internal static string labelFixedMaximalSpacing {
            get {
                return ResourceManager.GetString("labelFixedMaximalSpacing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Фиксированное количество.
        /// </summary>
        internal static string labelFixedNumber {
            get {
                return ResourceManager.GetString("labelFixedNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сплошное количество и относительной длины.
        /// </summary>
        internal static string labelFixedNumberAndRelativeToLength {
            get {
                return ResourceManager.GetString("labelFixedNumberAndRelativeToLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Фиксированный разнос.
        /// </summary>
        internal static string labelFixedSpacing {
            get {
                return ResourceManager.GetString("labelFixedSpacing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Flip по проекту.
        /// </summary>
        internal static string labelFlipByProject {
            get {
                return ResourceManager.GetString("labelFlipByProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Перевернуть лицо.
        /// </summary>
        internal static string labelFlipFacing {
            get {
                return ResourceManager.GetString("labelFlipFacing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Flip руку.
        /// </summary>
        internal static string LabelFlipHand {
            get {
                return ResourceManager.GetString("LabelFlipHand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Flip рабочей плоскости.
        /// </summary>
        internal static string labelFlipWorkPlane {
            get {
                return ResourceManager.GetString("labelFlipWorkPlane", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Класс древесины:.
        /// </summary>
        internal static string labelFMWoodGrade {
            get {
                return ResourceManager.GetString("labelFMWoodGrade", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Рамки от:.
        /// </summary>
        internal static string labelFramesFrom {
            get {
                return ResourceManager.GetString("labelFramesFrom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Конфигурация рамы:.
        /// </summary>
        internal static string labelFramingConfiguration {
            get {
                return ResourceManager.GetString("labelFramingConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Стойка.
        /// </summary>
        internal static string labelFramingMember {
            get {
                return ResourceManager.GetString("labelFramingMember", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Описание.
        /// </summary>
        internal static string labelFramingMemberDescription {
            get {
                return ResourceManager.GetString("labelFramingMemberDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Марка.
        /// </summary>
        internal static string labelFramingMemberMark {
            get {
                return ResourceManager.GetString("labelFramingMemberMark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тип.
        /// </summary>
        internal static string labelFramingMemberType {
            get {
                return ResourceManager.GetString("labelFramingMemberType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тур:.
        /// </summary>
        internal static string labelGap {
            get {
                return ResourceManager.GetString("labelGap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выключение.
        /// </summary>
        internal static string labelHorizontalDivisionProfileMirror {
            get {
                return ResourceManager.GetString("labelHorizontalDivisionProfileMirror", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Параметры:.
        /// </summary>
        internal static string labelHorizontalSplitByElementSplitParameter {
            get {
                return ResourceManager.GetString("labelHorizontalSplitByElementSplitParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Включают Inside Королей.
        /// </summary>
        internal static string labelInclucdeInsideKings {
            get {
                return ResourceManager.GetString("labelInclucdeInsideKings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Включают по перекрестным позициям, вызванных данной перфорации.
        /// </summary>
        internal static string labelIncludeIntersections {
            get {
                return ResourceManager.GetString("labelIncludeIntersections", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вставить при запуске и в конце.
        /// </summary>
        internal static string labelInsertAtStartEnd {
            get {
                return ResourceManager.GetString("labelInsertAtStartEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вставить детали.
        /// </summary>
        internal static string labelInsertDetails {
            get {
                return ResourceManager.GetString("labelInsertDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Толщина изоляции:.
        /// </summary>
        internal static string labelInsulationThickness {
            get {
                return ResourceManager.GetString("labelInsulationThickness", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отчет о проверки помех:.
        /// </summary>
        internal static string labelInterferenceCheckReport {
            get {
                return ResourceManager.GetString("labelInterferenceCheckReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пересечение категорий:.
        /// </summary>
        internal static string labelIntersectionCategory {
            get {
                return ResourceManager.GetString("labelIntersectionCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Детализируйте изображение вершины:.
        /// </summary>
        internal static string labelIntersectionDetailImage {
            get {
                return ResourceManager.GetString("labelIntersectionDetailImage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Детализируйте семьи и тип:.
        /// </summary>
        internal static string labelIntersectionFamilyAndType {
            get {
                return ResourceManager.GetString("labelIntersectionFamilyAndType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Неверный.
        /// </summary>
        internal static string labelInvalid {
            get {
                return ResourceManager.GetString("labelInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Расстояние до соединения структурных проемов:.
        /// </summary>
        internal static string labelJoinStructuralOpeningsDistance {
            get {
                return ResourceManager.GetString("labelJoinStructuralOpeningsDistance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обоснование:.
        /// </summary>
        internal static string labelJustification {
            get {
                return ResourceManager.GetString("labelJustification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Корректировка элементов.
        /// </summary>
        internal static string labelLayoutCorrectionByElements {
            get {
                return ResourceManager.GetString("labelLayoutCorrectionByElements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Направление макета.
        /// </summary>
        internal static string labelLayoutDirection {
            get {
                return ResourceManager.GetString("labelLayoutDirection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Правило макета.
        /// </summary>
        internal static string labelLayoutRule {
            get {
                return ResourceManager.GetString("labelLayoutRule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Макет значение.
        /// </summary>
        internal static string labelLayoutValue {
            get {
                return ResourceManager.GetString("labelLayoutValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Легкая стена связанная с каркасом.
        /// </summary>
        internal static string labelLinkToConnectedWall {
            get {
                return ResourceManager.GetString("labelLinkToConnectedWall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Место расположения:.
        /// </summary>
        internal static string labelLocation {
            get {
                return ResourceManager.GetString("labelLocation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Имя элемента стропильной рамы:.
        /// </summary>
        internal static string labelMark {
            get {
                return ResourceManager.GetString("labelMark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Массовое исчисление:.
        /// </summary>
        internal static string labelMassCalculating {
            get {
                return ResourceManager.GetString("labelMassCalculating", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Максимальное расстояние поиска (только для камер разделения):.
        /// </summary>
        internal static string labelMaximalSearchingDistance {
            get {
                return ResourceManager.GetString("labelMaximalSearchingDistance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Максимальное расстояние поиска:.
        /// </summary>
        internal static string labelMaximalSearchingDistance2 {
            get {
                return ResourceManager.GetString("labelMaximalSearchingDistance2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Максимальное расстояние между несущими и Архитектурной стены:.
        /// </summary>
        internal static string labelMaximumDistanceBetweenStructuralAndArchitecturalWall {
            get {
                return ResourceManager.GetString("labelMaximumDistanceBetweenStructuralAndArchitecturalWall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Измерить только первый последний элемент.
        /// </summary>
        internal static string labelMeasureOnlyFirstLastElement {
            get {
                return ResourceManager.GetString("labelMeasureOnlyFirstLastElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Минимальный диаметр меньший круглог окна:.
        /// </summary>
        internal static string labelMinimalWidthForOpeningSplit {
            get {
                return ResourceManager.GetString("labelMinimalWidthForOpeningSplit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Минимальный диаметр:.
        /// </summary>
        internal static string labelMinimumDiameter {
            get {
                return ResourceManager.GetString("labelMinimumDiameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Минимальная ширина / высота:.
        /// </summary>
        internal static string labelMinimumWidthHeight {
            get {
                return ResourceManager.GetString("labelMinimumWidthHeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Связанная группа успешно удалена.
        /// </summary>
        internal static string labelModelGroupSuccessfullyDeleted {
            get {
                return ResourceManager.GetString("labelModelGroupSuccessfullyDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Связанная группа успешно обновлена.
        /// </summary>
        internal static string labelModelGroupSuccessfullyUpdated {
            get {
                return ResourceManager.GetString("labelModelGroupSuccessfullyUpdated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Необязательное диалоговое окно:.
        /// </summary>
        internal static string labelModellessDialogWindow {
            get {
                return ResourceManager.GetString("labelModellessDialogWindow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Расстояние перемещения:.
        /// </summary>
        internal static string labelMoveDistance {
            get {
                return ResourceManager.GetString("labelMoveDistance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Передвинуть стойку.
        /// </summary>
        internal static string labelMoveStud {
            get {
                return ResourceManager.GetString("labelMoveStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Передвинуть полов.
        /// </summary>
        internal static string labelMoveStudFloor {
            get {
                return ResourceManager.GetString("labelMoveStudFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не присвоено.
        /// </summary>
        internal static string labelNotAssigned {
            get {
                return ResourceManager.GetString("labelNotAssigned", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Примечание.
        /// </summary>
        internal static string labelNote {
            get {
                return ResourceManager.GetString("labelNote", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Примечания:.
        /// </summary>
        internal static string labelNotes {
            get {
                return ResourceManager.GetString("labelNotes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на -&lt;Нет&gt;-.
        /// </summary>
        internal static string labelNotFound {
            get {
                return ResourceManager.GetString("labelNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Варианты нумерации:.
        /// </summary>
        internal static string labelNumeringOptions {
            get {
                return ResourceManager.GetString("labelNumeringOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Оптимизация экспортируемого файла:.
        /// </summary>
        internal static string labelOptimizeExportedFile {
            get {
                return ResourceManager.GetString("labelOptimizeExportedFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Папка Spaces.
        /// </summary>
        internal static string labelPaperSpace {
            get {
                return ResourceManager.GetString("labelPaperSpace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Параллельно вертикальный.
        /// </summary>
        internal static string labelParallelToStud {
            get {
                return ResourceManager.GetString("labelParallelToStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Параметр для высоты:.
        /// </summary>
        internal static string labelParameterForElevation {
            get {
                return ResourceManager.GetString("labelParameterForElevation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Параметр для маркировки:.
        /// </summary>
        internal static string labelParameterForMarking {
            get {
                return ResourceManager.GetString("labelParameterForMarking", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Параметр для формы:.
        /// </summary>
        internal static string labelParameterForShape {
            get {
                return ResourceManager.GetString("labelParameterForShape", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Перпендикулярно вертикальному.
        /// </summary>
        internal static string labelPerpendicularToStud {
            get {
                return ResourceManager.GetString("labelPerpendicularToStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Прямоугольное открытие.
        /// </summary>
        internal static string labelRectangularOpening {
            get {
                return ResourceManager.GetString("labelRectangularOpening", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Относительно длине.
        /// </summary>
        internal static string labelRelativeToLength {
            get {
                return ResourceManager.GetString("labelRelativeToLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на круглое отверстие.
        /// </summary>
        internal static string labelRoundOpening {
            get {
                return ResourceManager.GetString("labelRoundOpening", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Категория поиска:.
        /// </summary>
        internal static string labelSearchingCategory {
            get {
                return ResourceManager.GetString("labelSearchingCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Поиск расстояния (для соединения концов):.
        /// </summary>
        internal static string labelSearchingDistance {
            get {
                return ResourceManager.GetString("labelSearchingDistance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Перекрытие второго ряда расстояние:.
        /// </summary>
        internal static string labelSecondRowOverlapDistance {
            get {
                return ResourceManager.GetString("labelSecondRowOverlapDistance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на выбор категории:.
        /// </summary>
        internal static string labelSelectCategory {
            get {
                return ResourceManager.GetString("labelSelectCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выберите категорию:.
        /// </summary>
        internal static string labelSelectCategory1 {
            get {
                return ResourceManager.GetString("labelSelectCategory1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбор интерференции проверить файл данных:.
        /// </summary>
        internal static string labelSelectInterferenceCheckDataFile {
            get {
                return ResourceManager.GetString("labelSelectInterferenceCheckDataFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выберите, где для хранения СБИС конфигурационных файлов:.
        /// </summary>
        internal static string labelSelectWhereToStoreCutOpeningConfigFiles {
            get {
                return ResourceManager.GetString("labelSelectWhereToStoreCutOpeningConfigFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выберите, где для хранения конфигураций структурных компонентов файлов:.
        /// </summary>
        internal static string labelSelectWhereToStoreFramingConfigFiles {
            get {
                return ResourceManager.GetString("labelSelectWhereToStoreFramingConfigFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Общий файл параметров:.
        /// </summary>
        internal static string labelSharedParametersFile {
            get {
                return ResourceManager.GetString("labelSharedParametersFile", resourceCulture);
            }
        }
    }
}
