/*
 * The side-plane and normal lookups of BoundingPlanes for callers that hand in unset variables (out instead
 * of ref).
 */
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.GeometryAnalyzer;

public static class BoundingPlanesOutExtensions
{
    public static void FindLeftRightSidePlanesForCutPossition(this BoundingPlanes bp, Plane cutPositionPlane, out Plane leftPlane, out Plane rightPlane)
    {
        // C# lets an out parameter be passed on by ref only once it is assigned, so both planes
        // start as null; any plane the ref overload leaves unset comes back null.
        leftPlane = rightPlane = null;
        bp.FindLeftRightSidePlanesForCutPossition(cutPositionPlane, ref leftPlane, ref rightPlane);
    }

    public static void FindLeftRightSidePlanesForCutPossition(this BoundingPlanes bp, CutPosition cutPosition, out Plane leftPlane, out Plane rightPlane)
    {
        // Same start as the plane overload: the planes are null until the ref overload assigns
        // them.
        leftPlane = rightPlane = null;
        bp.FindLeftRightSidePlanesForCutPossition(cutPosition, ref leftPlane, ref rightPlane);
    }

    public static Plane FindPlaneByNormal(this BoundingPlanes bp, XYZ normal, out CutPosition position)
    {
        // Position starts as CutPosition.None for the same reason and keeps that value unless the
        // ref overload sets it.
        position = CutPosition.None;
        return bp.FindPlaneByNormal(normal, ref position);
    }
}
