using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection;

/// <summary>
///     Lets through the line-based elements whose location line, extended, virtually crosses the given line:
///     the point of the given line nearest to the element's line lies within the given line. Written from its
///     caller (AdditionalDetailsCreatorSimple, where the second element sets where details begin on a stud).
/// </summary>
public class LineBasedElementVirtuallyIntersectingLine : ISelectionFilter
{
    private readonly Line _line;

    public LineBasedElementVirtuallyIntersectingLine(Line line)
    {
        _line = line;
    }

    public bool AllowElement(Element elem)
    {
        return GetVirtualIntersectionOnLine(elem, _line) != null;
    }

    public bool AllowReference(Reference reference, XYZ position)
    {
        return false;
    }

    /// <summary>
    ///     The point of the bound line nearest to the element's extended location line; null where the element
    ///     has no location line, the lines run parallel, or the point falls outside the bound line.
    /// </summary>
    public static XYZ GetVirtualIntersectionOnLine(Element element, Line line)
    {
        try
        {
            if (element?.Location is not LocationCurve { Curve: Line elementLine } || line == null || !line.IsBound)
                return null;

            var start = line.GetEndPoint(0);
            var direction = line.Direction.Normalize();
            var elementDirection = elementLine.Direction.Normalize();
            var dot = direction.DotProduct(elementDirection);
            var denominator = 1 - dot * dot;
            if (denominator < 1e-9)
                return null;

            var w = elementLine.GetEndPoint(0) - start;
            var t = (direction.DotProduct(w) - dot * elementDirection.DotProduct(w)) / denominator;
            if (t < -1e-9 || t > line.Length + 1e-9)
                return null;

            return start + direction * t;
        }
        catch
        {
        }

        return null;
    }
}
