using LanmeNo.Utilities.SerializationUtils;

namespace LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    /// <summary>
    /// The values of a parameter holding an enumeration (structural usage, material, ...): each
    /// value's name and the mark that stands for it at the head of an element's sort mark.
    /// </summary>
    public class SMEnum
    {
        public SerializableDictionary<int, string> Names = new SerializableDictionary<int, string>();
        public SerializableDictionary<int, string> Marks = new SerializableDictionary<int, string>();
    }
}
