/*
 * How plates are treated at a split rule of a connection: split or shortened.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Split
{
    public enum SplitMode
    {
        Split,
        Shorten
    }
}
