/*
 * Tells whether a line crosses something (a part's profile, its inner profiles, ...).
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.PartIntersections
{
    public interface IIntersectionCheck
    {
        bool Intersects(Line line);
    }
}
