using System.ComponentModel;

namespace LanmeNo.CncUtils.ExportDestination.Model
{
    /// <summary>
    /// Тип директории на месте для публикации файлов.
    /// </summary>
    public enum CncExportDirectoryLocation
    {
        /// <summary>
        /// Директория проекта REVIT.
        /// </summary>
        [Description("Текущая")]
        ProjectDirectory = 0,

        /// <summary>
        /// Другая директория.
        /// </summary>
        [Description("Другая папка")]
        CustomDirectory = 1,
    }
}
