/*
 * Adapts a framing family instance as a host. The instance transform is cached for the base's
 * coordinate conversions. Facing is the reversed family facing or, with TopByProject, the
 * horizontal perpendicular of the location line. SetDimensionLines lets the base build curves
 * first, may rebuild the location line from recalculated beam end points, then moves length and
 * height curves onto a plane through its center. Back, Front and bottom-on-back locations reverse
 * both the reference direction and the old side offset.
 */
using LanmeNo.Revit.InsertExtensions.Common;
using LanmeNo.Revit.InsertExtensions.Common.ExtensionMethods;
using LanmeNo.Revit.InsertExtensions.Insertion;
using LanmeNo.Revit.InsertExtensions.Intersections.Validators;
using LanmeNo.ElementUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.ElementUtils.GeometryUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

namespace LanmeNo.Revit.InsertExtensions.Model.Hosts;

public class StructuralFramingHost : FamilyInstanceHost
{
    #region private fields

    private Transform _transformInstance;

    #endregion

    protected override Transform _transform
    {
        get
        {
            // Filled on first read and reused afterwards, so later changes to the instance
            // transform are not seen through this property.
            if (_transformInstance == null)
                _transformInstance = ((FamilyInstance)Element.Instance).GetTransform();
            return _transformInstance;
        }
    }
    public StructuralFramingHost(FamilyInstance element, Document currentProjectDocument, bool topByProject, bool calcByLocationLine)
        : base(element, currentProjectDocument, topByProject, calcByLocationLine)
    {
    }

    public override XYZ FacingToLeft => IsFacingFlipped() ? gd : -gd;

    public override bool IsFacingFlipped() => base.IsFacingFlipped();

    public override XYZ GetFacingOrientation()
    {
        XYZ facing = -ToModelCoordinatesVector(((FamilyInstance)_element.Instance).FacingOrientation);
        if (TopByProject)
        {
            // Direction × Z gives a horizontal vector perpendicular to the member. For a vertical
            // member the product is zero, so TopByProject is switched off for this and every later
            // call and the family facing is kept.
            XYZ topFacing = GetLocationLineDirection().CrossProduct(XYZ.BasisZ);
            if (topFacing.IsZeroLength())
                TopByProject = false;
            else facing = topFacing;
        }
        return facing;
    }

    public override XYZ GetLocationLineDirection()
    {
        var instance = (FamilyInstance)_element.Instance;
        // Curve-driven members use the location line, which is already reversed when hand-flipped;
        // point-placed members use the hand orientation instead.
        if (instance.Location is LocationCurve)
            return GetLocationLine().Direction;

        return ToModelCoordinatesVector(instance.HandOrientation);
    }

    public override Line GetLocationLine()
    {
        var instance = _element.Instance;
        if (instance.Location is LocationCurve locationCurve)
        {
            var locLine = ToModelCoordinates(locationCurve.Curve) as Line;
            // Hand-flipped instances get the line reversed, so its direction follows the hand
            // side.
            return ((FamilyInstance)instance).HandFlipped ? locLine.ReverseLine() : locLine;
        }
        return _lengthCurve;
    }

    protected override XYZ GetReferenceDirection(XYZ faceSearchingDirection, Line lengthCurve, Line heightCurve, FramingExtensions4D.Forms.SmartDetails.WorkShop.Location location,
        IPlaceOnHostSideValidator placeOnHostSideValidator, bool topOnProject)
    {
        var refDir = base.GetReferenceDirection(faceSearchingDirection, lengthCurve, heightCurve, location,
            placeOnHostSideValidator, topOnProject);

        if (location is FramingExtensions4D.Forms.SmartDetails.WorkShop.Location.Back or
            FramingExtensions4D.Forms.SmartDetails.WorkShop.Location.Front or
            FramingExtensions4D.Forms.SmartDetails.WorkShop.Location.Bottom_FaceDirection_Located_On_Back_Direction)
        {
            refDir = -refDir;
        }

        // Without a project top, the direction is mapped through the instance's current transform,
        // read fresh rather than from the cached field.
        if (!topOnProject)
        {
            refDir = ((FamilyInstance)Element.Instance).GetTransform().OfVector(refDir);
        }

        return refDir;
    }

    protected override void SetDimensionLines(bool calcByLocLine)
    {
        base.SetDimensionLines(calcByLocLine);
        if (!HasMeasures) return;

        var locLine = ToModelCoordinates(_element.Instance.GetLocationCurveCurveRecalculated()) as Line;
        if (TopByProject)
        {
            // If recalculating either end point throws, the exception is swallowed and the
            // recalculated location line read above is used unchanged.
            try
            {
                var facing = GetFacingOrientation();
                var heightDirection = _heightCurve.Direction;
                var curve = ToModelCoordinates(LocationUtils.GetLocationCurveCurve(_element.Instance));
                var start = BeamUtils.RecalculateBeamPoint(_element.Instance, CurveUtils.GetEndPoint(curve, 0), facing, heightDirection);
                var end = BeamUtils.RecalculateBeamPoint(_element.Instance, CurveUtils.GetEndPoint(curve, 1), facing, heightDirection);
                locLine = LineUtils.NewLineBound(start, end);
            }
            catch { }
        }

        // Projecting both curves onto a plane through the location line's center moves them onto
        // the member's axis.
        var centerPlane = PlaneUtils.NewPlane(gd, locLine.GetCenter());
        _lengthCurve = centerPlane.LineProjectationOnPlane(_lengthCurve);
        _heightCurve = centerPlane.LineProjectationOnPlane(_heightCurve);
    }

    /// <summary>
    /// Back, Front and bottom-on-back locations negate the offset, matching the reversal in
    /// GetReferenceDirection; e.g. 0.5 at Front gives -0.5.
    /// </summary>
    public override double GetOldSideOffset(FramingExtensions4D.Forms.SmartDetails.WorkShop.Location insertDirection, double offset)
        => insertDirection is FramingExtensions4D.Forms.SmartDetails.WorkShop.Location.Back or FramingExtensions4D.Forms.SmartDetails.WorkShop.Location.Front
            or FramingExtensions4D.Forms.SmartDetails.WorkShop.Location.Bottom_FaceDirection_Located_On_Back_Direction ? -offset : offset;
}
