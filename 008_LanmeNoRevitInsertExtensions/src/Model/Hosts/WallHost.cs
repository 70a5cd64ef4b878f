/*
 * Adapts a wall as a host. The location line is oriented so its cross product with the host
 * direction points up. SetDimensionLines rebuilds the base's curves from wall parameters. The
 * length curve is projected onto the wall's center plane, dropped to base level plus base offset,
 * raised to mid-height and turned against the exterior direction. A downward search direction
 * reverses the reference direction unless the shared top/bottom setting says otherwise.
 */
using LanmeNo.Revit.InsertExtensions.Common;
using LanmeNo.Revit.InsertExtensions.Insertion.Validators;
using LanmeNo.Revit.InsertExtensions.Intersections.Validators;
using LanmeNo.Revit.InsertExtensions.Model.Base;
using LanmeNo.ElementUtils;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.ElementUtils.GeometryUtils;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using Location = LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;
using LanmeNo.Revit.InsertExtensions.Common.ExtensionMethods;

namespace LanmeNo.Revit.InsertExtensions.Model.Hosts;

public class WallHost : ElementHost
{
    public WallHost(Wall wall, Document currentProjectDocument, bool calcByLocationLine) :
        base(wall, currentProjectDocument, false, false, calcByLocationLine)
    {
    }

    public override XYZ FacingToLeft => -gd;

    public override bool IsFacingFlipped() => FacingUtils.IsFacingFliped(_element.Instance);

    public override bool IsHandFlipped() => FacingUtils.IsHandFliped(_element.Instance);

    public override XYZ GetFacingOrientation()
    {
        var wall = (Wall)_element.Instance;
        return ToModelCoordinates(wall.Orientation);
    }

    public override Line GetLocationLine()
    {
        var locLine = ToModelCoordinates((_element.Instance.Location as LocationCurve).Curve) as Line;
        // The curve is kept when the cross product with its direction equals +Z and is reversed
        // otherwise, giving every wall the same sense of direction.
        if (XYZ.BasisZ.IsAlmostEqualTo(gd.CrossProduct(locLine.Direction)))
            return locLine;
        return locLine.ReverseLine();
    }

    protected override void SetDimensionLines(bool calcByLocationLine)
    {
        base.SetDimensionLines(calcByLocationLine);
        if (!HasMeasures) return;

        var locLine = ToModelCoordinates(_element.Instance.GetLocationCurveCurveRecalculated()) as Line;
        // Height comes from the user height parameter rather than measured geometry, so the
        // rebuilt height curve always spans exactly that value.
        var height = (double)_element.Instance.GetParameterValue(BuiltInParameter.WALL_USER_HEIGHT_PARAM);
        var width = GetWidthParameterValue();
        
        var projectedLengthCurve = ProjectToCenterPlane(_lengthCurve, locLine.GetCenter());
        var projectedHeightCurve = ProjectToCenterPlane(_heightCurve, locLine.GetCenter());
        var transformedCurve = projectedHeightCurve.GetCenter();
        // The bottom point is the height curve's center projected onto the plane through the
        // location line's start, then raised by the base offset.
        var downCenterPoint = GetDownCenterPoint(transformedCurve, locLine);
        var theLine = projectedLengthCurve.MoveLine(downCenterPoint - projectedHeightCurve.GetCenter());
        var lengthCurveCenter = theLine.GetCenter();
        _heightCurve = Line.CreateBound(lengthCurveCenter, lengthCurveCenter + _heightCurve.Direction * height);
        // The length curve moves up by half the height, so it runs through mid-height; with height
        // 10 it sits 5 above the base.
        _lengthCurve = theLine.MoveLine(_heightCurve.Direction * (_heightCurve.Length / 2));
        _lengthCurve = GetElementCurveByExteriorSide(_lengthCurve);

        var heightCenter = _heightCurve.GetCenter();
        // A non-zero width rebuilds the width curve centred on the height curve's midpoint with
        // that total length. Zero width only projects the existing curve onto the plane through
        // that midpoint normal to the height direction.
        if (width != 0)
            _widthCurve = Line.CreateBound(heightCenter - _widthCurve.Direction * (width / 2),
                heightCenter + _widthCurve.Direction * (width / 2));
        else
        {
            var plane = PlaneUtils.NewPlane(_heightCurve.Direction, _heightCurve.GetCenter());
            _widthCurve = _widthCurve.LineProjectationOnPlane(plane);
        }
    }

    protected override XYZ GetReferenceDirection(XYZ faceSearchingDirection, Line lengthCurve, Line heightCurve,
        Location location,
        IPlaceOnHostSideValidator placeOnHostSideValidator, bool topByProject)
    {
        var refDir = base.GetReferenceDirection(faceSearchingDirection, lengthCurve, heightCurve, location,
            placeOnHostSideValidator, topByProject);

        // Placement on the bottom face reverses the direction unless
        // FamilyInstanceHost.PlaceOnBottomSameRotatedAsOnTop asks for top and bottom to be rotated
        // alike.
        if (!FamilyInstanceHost.PlaceOnBottomSameRotatedAsOnTop && faceSearchingDirection.IsAlmostEqualTo(-heightCurve.Direction))
        {
            return -refDir;
        }

        return refDir;
    }

    public override XYZ GetLocationLineDirection() => GetLocationLine().Direction;

    private Line GetElementCurveByExteriorSide(Line originalLine)
    {
        // A line already pointing along facing × Z is reversed, so the length curve always runs
        // opposite that direction.
        var expectedDirection = GetFacingOrientation().CrossProduct(XYZ.BasisZ);

        if (expectedDirection.IsAlmostEqualTo(originalLine.Direction))
        {
            return originalLine.ReverseLine();
        }
        else
        {
            return originalLine;
        }
    }

    private XYZ GetDownCenterPoint(XYZ center, Line locationLine)
    {
        var plane = PlaneUtils.NewPlane(locationLine.Direction, center);
        var verticalOffset = (double)_element.Instance.GetParameterValue(BuiltInParameter.WALL_BASE_OFFSET);
        var locationLineLeftEnd = locationLine.GetEndPoint(0);
        var point = plane.PointProjectionOnPlane(locationLineLeftEnd) + _heightCurve.Direction * verticalOffset;
        return point;
    }

    private Line ProjectToCenterPlane(Line line, XYZ center)
    {
        var plane = PlaneUtils.NewPlane(GetFacingOrientation(), center);
        return line.LineProjectationOnPlane(plane);
    }

    /// <summary>
    /// Left, Right and the framing right-corner location keep the offset's sign; all other
    /// locations negate it, e.g. 0.2 at Front becomes -0.2.
    /// </summary>
    public override double GetOldSideOffset(Location insertDirection, double offset) =>
        insertDirection is Location.Left or Location.Right
            or Location.Framing_RightCorner_Located_FaceDirection_IsTopDirection ? offset : -offset;
}
