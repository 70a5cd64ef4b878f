/*
 * The "Miter Plate End Points" tool setting (SpecialMiterPerpendicularPlates): where a plate meets
 * a perpendicular (bottom-to-top) plate, both ends are cut to the plane bisecting their angle,
 * whatever the rotate-by-slope setting. Without the setting these ends stay as they are (butt).
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
public class PerpendicularPlatesMiter : PlatesEndPointMiterBase
{
    public PerpendicularPlatesMiter(TotalFrame frame) : base(frame)
    {
    }

    public void Miter<T>(List<T> segments, bool rotateBySlope) where T : ProfileSegment
    {
        if (!dwi.CommonWallFrameInfo.ToolsSettings.SpecialMiterPerpendicularPlates)
            return;

        var fv = dwi.CommonWallFrameInfo.FrameV;
        for (int i = 0; i + 1 < segments.Count; i++)
        {
            if (!TryGetJoint(segments[i], segments[i + 1], out XYZ point, out XYZ incoming, out XYZ outgoing, out int firstEnd, out int secondEnd))
                continue;
            if (!IsPerpendicularJoint(incoming, outgoing, fv.BottomToTop))
                continue;

            XYZ normal = GetMiterNormal(incoming, outgoing, true, fv.LeftToRight);
            if (normal == null)
                continue;

            SetEndPlane(segments[i], firstEnd, Plane.CreateByNormalAndOrigin(normal, point));
            SetEndPlane(segments[i + 1], secondEnd, Plane.CreateByNormalAndOrigin(normal.Negate(), point));
        }
    }
}
