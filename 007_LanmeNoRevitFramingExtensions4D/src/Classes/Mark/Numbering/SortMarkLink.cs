/*
 * The folder the sort mark configurations of a numbering setup are read from.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Mark.Numbering
{
    public class SortMarkLink
    {
        public string Path { get; set; } = string.Empty;

        public string GetPath()
        {
            return Path;
        }
    }
}
