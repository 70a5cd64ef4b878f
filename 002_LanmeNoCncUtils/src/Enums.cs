namespace LanmeNo.CncUtils
{
    /// <summary>
    /// Перечисление типов экспортов CNC
    /// </summary>
    public enum ExportType
    {
        None = 0,
        Truss = 1,
        Wall = 2,
        TrussWall = 3,
        Packs = 4,
        Floor = 5,
        Roof = 6,
        Rafter = 7,
        ScheduleView = 8, //вид- спецификация
        SelectedBeams = 9
    }

    /// <summary>
    /// Перечисление тип выгрузки файлов CNC
    /// </summary>
    /// <remarks>
    /// FromSelection = 0 - из выбранных элементов
    /// All = 1 - из всей модели
    /// </remarks>
    public enum ExportSelectionType
    {
        FromSelection = 0,
        All = 1
    }
    
    public enum ExportFileType
    {
        None = 0,
        ColumnSequence = 1, //скриптом
        CSV = 2, //csv
    }
}
