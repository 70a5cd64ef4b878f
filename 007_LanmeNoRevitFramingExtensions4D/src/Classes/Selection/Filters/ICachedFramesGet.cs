using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    /// <summary>
    ///     A selection filter that kept the frames it read: gives the frame an accepted element belongs to.
    /// </summary>
    public interface ICachedFramesGet
    {
        TotalFrame GetFrame(Element element);
    }
}
