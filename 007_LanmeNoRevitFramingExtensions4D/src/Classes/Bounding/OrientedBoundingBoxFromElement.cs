/*
 * Wraps a FamilyInstance in an oriented box built once in the constructor from its location curve,
 * its face-side offsets and its height. The box is used to test lines for intersection and to draw
 * it. Failures are swallowed: the box stays null, IsIntersecting returns false and Draw does
 * nothing.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;

public class OrientedBoundingBoxFromElement
{
    private OrientedXYZBox _box;
    public FamilyInstance Element;

    public OrientedBoundingBoxFromElement(FamilyInstance element, bool isNotVerticalElement = false)
    {
        Element = element;
        _box = CalculateBox(element, isNotVerticalElement);
    }

    public OrientedXYZBox GetBox()
    {
        return _box;
    }

    /// <summary>
    /// pos and neg are the start point moved along FacingOrientation by the two face-side offsets,
    /// negated for neg. hv is the location line direction crossed with FacingOrientation. The
    /// height bounds are the end point moved h/2 each way along hv, so with h = 0.4 they lie 0.2 on
    /// either side.
    /// </summary>
    public OrientedXYZBox CalculateBox(FamilyInstance element, bool isNotVerticalElement = false)
    {
        OrientedXYZBox? box = null;
        try
        {
            var startPoint = CurveUtils.GetEndPoint(element.GetLocationCurveCurve(), 0);
            var endPoint = CurveUtils.GetEndPoint(element.GetLocationCurveCurve(), 1);
            element.GetFaseSideOffset(out var offsetNonRotated, out var negoffsetNonRotated);
            var h = element
                .GetH();
            var hv = element.GetVectorOfElementLocationLine().CrossProduct(element.FacingOrientation);
            var pos = startPoint + element.FacingOrientation * offsetNonRotated;
            var neg = startPoint + element.FacingOrientation.Negate() * negoffsetNonRotated;
            var maxHeight = endPoint + hv * h / 2;
            var minHeight = endPoint + hv.Negate() * h / 2;

            box = new OrientedXYZBox(pos, neg,
                maxHeight, minHeight,
                element.FacingOrientation, hv, isNotVerticalElement);
        }
        catch
        {
            // ignored
        }

        // Null when any step above threw.
        return box;
    }

    /// <summary>
    /// GetBeamLines derives start, end and two face lines from the line, the symbol and the desired
    /// facing, and these are tested against the box. Any exception, including one from a null box,
    /// gives false.
    /// </summary>
    public bool IsIntersecting(Line line, FamilySymbol? fs, XYZ? desiredFacingOrienatation, bool includeIntersectionsOnEdge = true)
    {
        try
        {
            OrientedXyzBoxUtils.GetBeamLines(line, fs, desiredFacingOrienatation, out var startLine, out var endLine,
                out var faceLine0, out var faceLine1);
            return _box.IsIntersectingBox(line, startLine, endLine, faceLine0, faceLine1, includeIntersectionsOnEdge);
        }
        catch
        {
            // ignored
        }

        return false;
    }

    public void Draw(Document doc)
    {
        try
        {
            _box.DrawBox(doc);
        }
        catch
        {
            // ignored
        }
    }
}
