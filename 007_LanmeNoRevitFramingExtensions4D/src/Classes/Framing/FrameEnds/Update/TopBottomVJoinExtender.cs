/*
 * Top and bottom plates at a V join that is not mitred: the plate of one frame runs on up to the
 * face of the other, as at a T join. Written from its caller (VJoinUpdaterUtils).
 */
using System;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.Update;

public static class TopBottomVJoinExtender
{
    /// <summary>
    /// The plate end's cut angle (radians, from the plate's axis, as the mitre's half angle is) when
    /// the plate butts the other wall's face instead of meeting its plate in a mitre: the face lies
    /// at the full angle between the walls, twice the mitre's half angle, taken on the acute side
    /// (90 degrees between the walls gives a square cut, 90 degrees).
    /// </summary>
    public static double RecalculateJoinAngleT(double halfAngle)
    {
        double angle = halfAngle * 2;
        return angle > Math.PI / 2 ? Math.PI - angle : angle;
    }
}
