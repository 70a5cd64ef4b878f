/*
 * Compares directions by the length of the cross product of the element's line direction and the
 * normalized given direction, so members running the opposite way pass as well as members running
 * the same way.
 */
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection;

/// <summary>
///     Lets through the line-based elements whose location line runs along the given direction (either way).
/// </summary>
public class LocationLineByVectorSelectionFilter : ISelectionFilter
{
    private readonly XYZ _direction;

    public LocationLineByVectorSelectionFilter(XYZ direction)
    {
        _direction = direction;
    }

    public bool AllowElement(Element elem)
    {
        try
        {
            // A cross length below 0.001 means the sine of the angle between the two directions is
            // under 0.001, about 0.057 degrees.
            return elem?.Location is LocationCurve { Curve: Line line } && _direction != null
                   && line.Direction.CrossProduct(_direction.Normalize()).GetLength() < 0.001;
        }
        catch
        {
        }

        return false;
    }

    public bool AllowReference(Reference reference, XYZ position)
    {
        return false;
    }
}
