/*
 * Plates meeting a stepped ridge: where a sloped or horizontal plate meets a perpendicular
 * (bottom-to-top) segment of the profile, the ridge stands at the step on the frame's side, and the
 * plate ends on a plumb plane, square to the ridge. The plate on the step's far side from the
 * plates it rests on (for bottom plates the one above the step, for top plates the one below) runs
 * on over the ridge by the ridge's width; that shift along left-to-right is kept in the end's
 * settings under SteppedRidgeOffsetFromProfileEndPoint, and the ridge updater moves the ridge by it.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
public class MiterToSteppedRidge : PlatesEndPointMiterBase
{
    public const string SteppedRidgeOffsetFromProfileEndPoint = "SteppedRidgeOffsetFromProfileEndPoint";

    private readonly RidgeBlock _ridge;
    private readonly Document _doc;
    private readonly StudType _plateType;

    public MiterToSteppedRidge(TotalFrame frame, RidgeBlock ridge, Document doc, StudType plateType) : base(frame)
    {
        _ridge = ridge;
        _doc = doc;
        _plateType = plateType;
    }

    public void FillPlanesHorInPerpendicularToRidge<T>(List<T> segments, bool rotateBySlope) where T : ProfileSegment
    {
        if (!_ridge.HasRidges())
            return;

        var fv = dwi.CommonWallFrameInfo.FrameV;
        double ridgeWidth = _ridge.Block.GetWidth(dwi, _doc);
        for (int i = 0; i + 1 < segments.Count; i++)
        {
            if (!TryGetJoint(segments[i], segments[i + 1], out XYZ point, out XYZ incoming, out XYZ outgoing, out int firstEnd, out int secondEnd))
                continue;

            bool firstIsPerpendicular = incoming.IsVectorsEqualAnySide(fv.BottomToTop);
            bool secondIsPerpendicular = outgoing.IsVectorsEqualAnySide(fv.BottomToTop);
            if (firstIsPerpendicular == secondIsPerpendicular)
                continue;

            // Along bottom-to-top, the step runs away from the joint point when the point is its low end.
            XYZ stepFromPoint = firstIsPerpendicular ? incoming.Negate() : outgoing;
            bool pointIsLowEndOfStep = stepFromPoint.DotProduct(fv.BottomToTop) > 0;
            bool runsOverRidge = _plateType == StudType.TopStud ? pointIsLowEndOfStep : !pointIsLowEndOfStep;

            if (secondIsPerpendicular)
                SetPlaneToRidge(segments[i], firstEnd, point, incoming, runsOverRidge ? ridgeWidth : 0, fv.LeftToRight);
            else
                SetPlaneToRidge(segments[i + 1], secondEnd, point, outgoing.Negate(), runsOverRidge ? ridgeWidth : 0, fv.LeftToRight);
        }
    }

    /// <summary>
    /// The plumb plane facing out of the plate (outward is the plate's direction out of the joint),
    /// through the joint point moved out by offset; the shift is written to the end's settings.
    /// </summary>
    private static void SetPlaneToRidge(ProfileSegment segment, int end, XYZ point, XYZ outward, double offset, XYZ leftToRight)
    {
        XYZ normal = outward.DotProduct(leftToRight) >= 0 ? leftToRight : leftToRight.Negate();
        SetEndPlane(segment, end, Plane.CreateByNormalAndOrigin(normal, point + normal * offset));

        var lengthen = end == 0 ? segment.LeftLengthen : segment.RightLengthen;
        lengthen.Settings ??= new AdditionalSettingsBase();
        lengthen.Settings.SetSerializedSetting(SteppedRidgeOffsetFromProfileEndPoint, normal.DotProduct(leftToRight) * offset);
    }
}
