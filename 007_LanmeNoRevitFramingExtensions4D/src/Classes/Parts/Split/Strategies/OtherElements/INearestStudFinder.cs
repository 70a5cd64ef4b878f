/*
 * Finds the line of the vertical frame element nearest to a point, looking to one side.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.OtherElements
{
    public interface INearestStudFinder
    {
        Line FindNearest(XYZ point, XYZ side);
    }
}
