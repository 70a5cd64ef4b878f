/*
 * Adapts a roof as a detail host. Facing is the roof's start-to-end direction and the
 * location-line direction is its bottom-to-top vector, both converted to model coordinates.
 * Insertion goes through face-direction and on-side validators, and end-point and height-point
 * rules skip both. Perimeter lines come from the outer loops of the face whose normal matches the
 * height direction.
 */
using Autodesk.Revit.DB;
using System.Linq;
using LanmeNo.ElementUtils;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Revit.InsertExtensions.Insertion.Validators;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Geometry;
using System.Collections.Generic;
using Autodesk.Revit.UI;
using LanmeNo.Revit.InsertExtensions.Model.Interfaces;
using LanmeNo.Revit.InsertExtensions.Common.ExtensionMethods;
using LanmeNo.Revit.InsertExtensions.Model.Base;

namespace LanmeNo.Revit.InsertExtensions.Model.Hosts;

public class RoofHost(RoofBase element, Document currentProjectDocument)
    : ElementHost(element, currentProjectDocument, false, false, false), IPerimeterMeasurable
{
    public RoofBase Roof => (RoofBase)Element.Instance;

    public override XYZ FacingToLeft => -GetFacingOrientation();

    public override XYZ GetFacingOrientation() => ToModelCoordinatesVector(HostObjectUtilities.GetHostObjectStartToEndDirection(Roof));

    public override Line GetLocationLine() => LengthCurve;

    public override XYZ GetLocationLineDirection() => ToModelCoordinatesVector(HostObjectUtilities.GetHostObjectBottomToTopVector(Roof));

    public override IInsertionValidator GetInsertionValidator(SDRule rule)
        => new IgnoreByRuleValidator(
            new CompositeAndValidator(
                new FaceDirectionValidator(),
                new OnSideValidator()
            ),
            r => r.IsEndPointRule() || r.IsHeightPointRule());

    public IEnumerable<Line> GetPerimeterLines()
    {
        var plane = PlaneUtils.NewPlane(HeightCurve.Direction, Center);
        // Only the first face whose normal equals the height direction under the point comparer is
        // used. If none matches, the method returns null rather than an empty sequence.
        var face = AllFaces.FirstOrDefault(f => _pointEqualityComparer.Equals(f.GetNormal(), HeightCurve.Direction));
        if (face is null) return null;
        // Every edge of every outside loop becomes a line, with curved edges reduced to their
        // chord by SelectAsLineOrCreate. Each line is projected onto the plane through Center, so
        // all perimeter lines lie in that one plane.
        return face.Face.GetOutsideLoops()
            .SelectMany(c => c.Select(cl => SelectAsLineOrCreate(cl)))
            .Select(l => ProjectionUtils.LineProjectationOnPlane(plane, l));
    }

    public Line SelectAsLineOrCreate(Curve curve)
    {
        if (curve is Line line) return line;
        return Line.CreateBound(curve.GetEndPoint(0), curve.GetEndPoint(1));
    }
}
