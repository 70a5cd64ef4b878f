using System.ComponentModel;

namespace LanmeNo.CncUtils.ExportDestination.Model
{
    /// <summary>
    /// Тип имени файла, генерируемого на месте для публикации.
    /// </summary>
    public enum CncExportFileNameType
    {
        /// <summary>
        /// Имя файла по умолчанию.
        /// </summary>
        [Description("По умолчанию")]
        Default = 0,

        /// <summary>
        /// Пользовательское имя файла.
        /// </summary>
        [Description("Пользовательский")]
        Custom = 1,
    }
}
