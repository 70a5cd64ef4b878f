using LanmeNo.Utilities.SerializationUtils;

namespace LanmeNo.Revit.Extentions.Common.FormSettings
{
    /// <summary>
    /// A form that keeps settings of its own (column widths and the like) along with its place on
    /// screen.
    /// </summary>
    public interface ISettingsProvider
    {
        SerializableDictionary<string, object> Settings { get; set; }
    }
}
