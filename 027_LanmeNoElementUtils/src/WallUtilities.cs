/*
 * Wraps common Revit wall tasks so that callers work with nulls rather than exceptions. It creates
 * walls, looks them up by id, finds and moves wall ends, and collects side faces and planes. It
 * also builds exterior and interior offset curves and cylindrical faces for straight and arced
 * walls, controls joins at the ends, and derives top, bottom and height from wall parameters. Many
 * methods catch every exception and return null, so callers must check results. MakeWallShorter
 * and MakeWallLonger assign a new location curve, which changes the document and needs an open
 * transaction.
 */
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.LoggingUtility;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.ElementUtils;

public static class WallUtilities
{
    #region Basic

    /// <summary>
    /// Returns Wall.Orientation as it is. Returns null when the wall is null or the read throws.
    /// </summary>
    public static XYZ GetRealWallOrientation(Wall wall)
    {
        try
        {
            if (wall is { })
            {
                var flip = wall.Flipped;
                return wall.Orientation;
            }
        }
        catch
        {
            // ignored
        }

        return null;
    }

    /// <summary>
    /// Converts the CurveArray to a list and calls the profile overload of Wall.Create. Any
    /// exception, such as from a null type or level, gives null instead of propagating.
    /// </summary>
    public static Wall NewWall(Document document, CurveArray curveArray, WallType wallType, Level level, bool structural, XYZ normal)
    {
        Wall newWall = null;
        try
        {
            newWall = Wall.Create(document, curveArray.ConvertToList(), wallType.Id, level.Id, structural, normal);
        }
        catch (Exception) { }

        return newWall;
    }

    /// <summary>
    /// Profile-based creation from a curve list. Returns null on any failure.
    /// </summary>
    public static Wall NewWall(Document document, List<Curve> curves, WallType wallType, Level level, bool structural, XYZ normal)
    {
        Wall newWall = null;

        try
        {
            newWall = Wall.Create(document, curves, wallType.Id, level.Id, structural, normal);
        }
        catch (Exception) { }

        return newWall;
    }

    /// <summary>
    /// Creates a wall from one location curve with an explicit height and base offset. Returns null
    /// on failure.
    /// </summary>
    public static Wall NewWall(Document document, Curve curve, WallType wallType, Level level, double height, double offset, bool flip, bool structural)
    {
        Wall newWall = null;

        try
        {
            newWall = Wall.Create(document, curve, wallType.Id, level.Id, height, offset, flip, structural);
        }
        catch (Exception) { }

        return newWall;
    }

    /// <summary>
    /// Works on a copy and lifts it by WALL_BASE_OFFSET. For example, a curve at Z=0 with a 2 ft
    /// offset comes back at Z=2. The wall itself is not changed, and the result is null when there
    /// is no location curve.
    /// </summary>
    public static Curve GetLocationCurveByBaseOffset(Wall wall)
    {
        var curve = wall.GetLocationCurveCurveAsCopy();
        if (curve != null)
        {
            var baseOffsetParameterValue = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(wall, BuiltInParameter.WALL_BASE_OFFSET);
            curve = curve.CreateTransformed(Transform.CreateTranslation(XYZ.BasisZ * baseOffsetParameterValue));
            return curve;
        }

        return null;
    }

    /// <summary>
    /// Returns null when the id resolves to nothing or to an element that is not a Wall.
    /// </summary>
    public static Wall GetWall(this ElementId wallId, Document doc)
    {
        var wall = CollectorUtils.GetElement(doc, wallId);
        if (wall != null && wall is Wall)
        {
            return wall as Wall;
        }

        return null;
    }

    /// <summary>
    /// Same lookup, but by unique-id string.
    /// </summary>
    public static Wall GetWall(string wallUID, Document doc)
    {
        var wall = CollectorUtils.GetElement(doc, wallUID);
        if (wall != null && wall is Wall)
        {
            return wall as Wall;
        }

        return null;
    }

    /// <summary>
    /// Uses the active document. Returns null when uiApp is null.
    /// </summary>
    public static Wall GetWall(ElementId wallId, UIApplication uiApp)
    {
        if (uiApp != null)
        {
            return GetWall(wallId, uiApp.ActiveUIDocument.Document);
        }

        return null;
    }

    #endregion basic

    #region wall end point and shortening

    /// <summary>
    /// Picks the end whose endpoint is nearer the point, and a tie goes to Start. For endpoints
    /// (0,0,0) and (10,0,0) and a point at (6,0,0), d1=6 and d2=4, so the result is End.
    /// </summary>
    public static WallUtils.WallEndType GetWallEndFromClickedPoint(Wall wall, XYZ point)
    {
        WallUtils.WallEndType rValue;
        var curve = wall.GetLocationCurveCurve();

        var d1 = CurveUtils.GetEndPoint(curve, 0).DistanceTo(point);
        var d2 = CurveUtils.GetEndPoint(curve, 1).DistanceTo(point);

        if (d2 < d1)
        {
            rValue = WallUtils.WallEndType.End;
        }
        else
        {
            rValue = WallUtils.WallEndType.Start;
        }

        return rValue;
    }

    /// <summary>
    /// wallEnd 0 trims the start and 1 trims the end. The distance is passed negated to
    /// LenthenCurve, so 2 ft removes 2 ft at that end, and any other wallEnd value moves neither
    /// end. A zero distance or a missing location curve returns null and leaves the wall unchanged.
    /// </summary>
    public static XYZ MakeWallShorter(this Wall wall, int wallEnd, double distanceToShorthenInFeet)
    {
        if (!distanceToShorthenInFeet.IsDoublesEqual(0))
        {
            var lc = wall.GetLocationCurve();
            if (lc != null)
            {
                var c = lc.Curve;
                var clone = c.Clone();

                var shortenBeginingBy = wallEnd == 0 ? (-distanceToShorthenInFeet) : 0;
                var shortenEndBy = wallEnd == 1 ? (-distanceToShorthenInFeet) : 0; ;

                clone = clone.LenthenCurve(shortenBeginingBy, shortenEndBy);

                // Assigning the clone to LocationCurve.Curve is the step that moves the wall in
                // the model.
                lc.Curve = clone;

                return CurveUtils.GetEndPoint(clone, wallEnd);
            }
        }

        return null;
    }

    /// <summary>
    /// Mirror of MakeWallShorter with a positive distance. Here a zero distance still reassigns the
    /// curve and returns the endpoint.
    /// </summary>
    public static XYZ MakeWallLonger(this Wall wall, int wallEnd, double distanceToLenthenInFeet)
    {
        var lc = wall.GetLocationCurve();
        if (lc != null)
        {
            var c = lc.Curve;
            var clone = c.Clone();

            var lenthenBeginingBy = wallEnd == 0 ? distanceToLenthenInFeet : 0;
            var lenthenEndBy = wallEnd == 1 ? distanceToLenthenInFeet : 0;

            clone = clone.LenthenCurve(lenthenBeginingBy, lenthenEndBy);

            lc.Curve = clone;

            return CurveUtils.GetEndPoint(clone, wallEnd);
        }

        return null;
    }

    /// <summary>
    /// Returns the endpoint at index 0 or 1, or null when the wall has no location curve.
    /// </summary>
    public static XYZ GetWallEndPoint(this Wall w, int endPoint)
    {
        var l = w.GetLocationCurve();
        if (l != null)
        {
            return CurveUtils.GetEndPoint(l.Curve, endPoint);
        }

        return null;
    }
    #endregion extendend

    #region Face cross section related

    /// <summary>
    /// The first planar face sets sidePlane0 and each later one overwrites sidePlane1, so with more
    /// than two faces sidePlane1 holds the last. Curved faces are skipped, so an arced wall can
    /// leave both planes null.
    /// </summary>
    public static void GetWallSideFacesPlanes(this Wall wall, out Plane sidePlane0, out Plane sidePlane1)
    {
        sidePlane0 = null;
        sidePlane1 = null;

        var fs = GetWallFaces(wall);

        foreach (var f in fs)
        {
            if (f is not PlanarFace pf)
            {
                continue;
            }

            var p = pf.Origin.NewPlane(pf.FaceNormal);
            if (sidePlane0 == null)
            {
                sidePlane0 = p;
            }
            else
            {
                sidePlane1 = p;
            }
        }
    }

    /// <summary>
    /// Exterior faces are added before interior ones, so a straight wall yields its exterior face
    /// at index 0.
    /// </summary>
    public static List<Face> GetWallFaces(Wall wall)
    {
        var faces = new List<Face>();

        var sideFaces = HostObjectUtils.GetSideFaces(wall, ShellLayerType.Exterior);
        GetFaces(wall, ref faces, sideFaces);

        sideFaces = HostObjectUtils.GetSideFaces(wall, ShellLayerType.Interior);
        GetFaces(wall, ref faces, sideFaces);

        return faces;
    }

    /// <summary>
    /// Appends to the given list. A null reference list adds nothing, and null references or
    /// objects that are not faces are skipped.
    /// </summary>
    public static void GetFaces(Wall wall, ref List<Face> faces, IList<Reference> facesRefs)
    {
        if (facesRefs != null)
        {
            foreach (var sideFacesRef in facesRefs)
            {
                if (sideFacesRef is null)
                {
                    continue;
                }

                var geometryObject = wall.GetGeometryObjectFromReference(sideFacesRef);
                if (geometryObject is Face)
                {
                    faces.Add(geometryObject as Face);
                }
            }
        }
    }

    #endregion Face cross section related

    #region Unbound

    /// <summary>
    /// Only lines are made unbound, and any other curve type comes back unchanged.
    /// </summary>
    public static Curve MakeCurveUnbound(Curve curve, Document doc)
    {
        if (curve is Line)
        {
            var line = curve as Line;
            var app = doc.Application;
            return line.MakeLineUnbound();
        }

        return curve;
    }

    /// <summary>
    /// For a line, returns a new bound line extended 1000 units past each end along its direction.
    /// For example, (0,0,0)-(10,0,0) becomes (-1000,0,0)-(1010,0,0). Other curves are returned
    /// unchanged.
    /// </summary>
    public static Curve LengthenCurve(Curve curve, Document doc)
    {
        var lenthenBy = 1000;
        var shortenBy = 1000;

        if (curve is Line line)
        {
            var newStartP = CurveUtils.GetEndPoint(line, 0) + line.Direction.Negate() * lenthenBy;
            var newEndP = CurveUtils.GetEndPoint(line, 1) + line.Direction * shortenBy;
            return LineUtils.NewLineBound(newStartP, newEndP);
        }

        return curve;
    }
    #endregion Unbound

    /// <summary>
    /// Only Start and End pass, and any other value makes the join helpers below return without
    /// doing anything.
    /// </summary>
    public static bool IsWallEndValid(WallUtils.WallEndType wallEndType)
    {
        if (wallEndType == WallUtils.WallEndType.Start || wallEndType == WallUtils.WallEndType.End)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The enum value is cast to int and passed to Revit as the end index, so it relies on Start
    /// and End matching Revit's 0 and 1.
    /// </summary>
    public static void AllowWallJoinAtEnd(Wall wall, WallUtils.WallEndType endType, bool allow)
    {
        if (!IsWallEndValid(endType))
        {
            return;
        }

        if (allow)
        {
            Autodesk.Revit.DB.WallUtils.AllowWallJoinAtEnd(wall, (int)endType);
        }
        else
        {
            Autodesk.Revit.DB.WallUtils.DisallowWallJoinAtEnd(wall, (int)endType);
        }
    }

    public static void DisallowWallJoinAtEnd(this Wall wall, WallUtils.WallEndType endType)
    {
        if (!IsWallEndValid(endType))
        {
            return;
        }

        Autodesk.Revit.DB.WallUtils.DisallowWallJoinAtEnd(wall, (int)endType);
    }

    public static void AllowWallJoinAtEnd(this Wall wall, WallUtils.WallEndType endType)
    {
        if (!IsWallEndValid(endType))
        {
            return;
        }

        Autodesk.Revit.DB.WallUtils.AllowWallJoinAtEnd(wall, (int)endType);
    }

    /// <summary>
    /// Both ends share one try block, so if end 0 throws, end 1 is never attempted and nothing is
    /// reported.
    /// </summary>
    public static void AllowWallJoins(Wall wall)
    {
        try
        {
            Autodesk.Revit.DB.WallUtils.AllowWallJoinAtEnd(wall, 0);
            Autodesk.Revit.DB.WallUtils.AllowWallJoinAtEnd(wall, 1);
        }
        catch (Exception)
        {
            // ignored
        }
    }

    public static void DisAllowWallJoins(Wall wall)
    {
        try
        {
            Autodesk.Revit.DB.WallUtils.DisallowWallJoinAtEnd(wall, 0);
            Autodesk.Revit.DB.WallUtils.DisallowWallJoinAtEnd(wall, 1);
        }
        catch (Exception)
        {
            // ignored
        }
    }

    /// <summary>
    /// No try block here, so an exception stops the loop at that wall and reaches the caller.
    /// </summary>
    public static void DisallowWallJoinsToWalls(List<Wall> selectedWalls)
    {
        foreach (var wall in selectedWalls)
        {
            Autodesk.Revit.DB.WallUtils.DisallowWallJoinAtEnd(wall, 0);
            Autodesk.Revit.DB.WallUtils.DisallowWallJoinAtEnd(wall, 1);
        }
    }

    /// <summary>
    /// Returns null when the side-face lookup gives null or anything throws. Otherwise it returns a
    /// possibly empty list of planar faces only, which leaves out curved sides.
    /// </summary>
    public static List<PlanarFace> GetWallSidePlanarFaces(HostObject ho, ShellLayerType shellLayerType)
    {
        List<PlanarFace> r = null;
        try
        {
            var ls = HostObjectUtils.GetSideFaces(ho, shellLayerType);
            if (ls != null)
            {
                r = new List<PlanarFace>();
                foreach (var l in ls)
                {
                    var faceO = ho.GetGeometryObjectFromReference(l);
                    if (faceO is PlanarFace)
                    {
                        r.Add(faceO as PlanarFace);
                    }
                }
            }
        }
        catch
        {
            r = null;
        }

        return r;
    }

    #region Arced Method

    /// <summary>
    /// Offsets the location by half the type width toward GetHostObjectNormal. A line is simply
    /// translated, so a 1 ft wide wall moves it 0.5 ft. Other curves are offset along the cross
    /// product of the normal and the curve vector, then re-trimmed by GetArcInWallSideBounds.
    /// Returns null on any exception.
    /// </summary>
    public static Curve GetWallExteriorLocationCurve(this Wall ho)
    {
        try
        {
            var location = ho.GetLocationCurveCurveAsCopy();
            if (location is Line)
            {
                location = location.CreateTransformed(Transform.CreateTranslation(ho.GetHostObjectNormal() * (ho.WallType.Width / 2)));
            }
            else
            {
                var v = location.GetVectorOfCurve();
                var normal = ho.GetHostObjectNormal().GetCrossProduct(v).Normalize();
                location = location.CreateOffset(ho.WallType.Width / 2, normal);
                return GetArcInWallSideBounds(ho, location);
            }
            return location;
        }
        catch
        {

        }
        return null;
    }

    /// <summary>
    /// Same as the exterior version, but with the normal negated, which gives the opposite side of
    /// the wall.
    /// </summary>
    public static Curve GetWallInteriorLocationCurve(this Wall ho)
    {
        try
        {
            var location = ho.GetLocationCurveCurveAsCopy();
            if (location is Line)
            {
                location = location.CreateTransformed(Transform.CreateTranslation(ho.GetHostObjectNormal().Negate() * (ho.WallType.Width / 2)));
            }
            else
            {
                var v = location.GetVectorOfCurve();
                var normal = ho.GetHostObjectNormal().Negate().GetCrossProduct(v).Normalize();
                location = location.CreateOffset(ho.WallType.Width / 2, normal);
                return GetArcInWallSideBounds(ho, location);
            }
            return location;
        }
        catch
        {

        }
        return null;
    }


    /// <summary>
    /// Cuts planes perpendicular to the wall's base arc at its two ends and intersects them with
    /// the unbounded offset curve. It then builds an arc through those points and the curve's
    /// middle, so the offset arc ends on the radial lines through the wall ends. The wall's
    /// location must be an Arc.
    /// </summary>
    public static Curve GetArcInWallSideBounds(Wall ho, Curve curve)
    {
        if (ho == null || curve == null)
        {
            return null;
        }

        var locationWallBase = ho.GetLocationCurveCurveAsCopy();
        var arbasis = PlaneUtils.GetPerpendicularPlaneOnArcInPoint(locationWallBase as Arc, CurveUtils.GetEndPoint(locationWallBase, 0), false);
        var arnasis = PlaneUtils.GetPerpendicularPlaneOnArcInPoint(locationWallBase as Arc, CurveUtils.GetEndPoint(locationWallBase, 1), false);

        var unbounded = curve.Clone();
        unbounded.MakeUnbound();
        var P = IntersectionUtils.CurvePlaneIntersection(unbounded, arbasis, false);
        var N = IntersectionUtils.CurvePlaneIntersection(unbounded, arnasis, false);

        var arc = CurveUtils.NewArc(P, N, curve.GetMiddlePointOfCurve());

        return arc;
    }

    /// <summary>
    /// Returns null when the exterior curve is not an arc or any step throws.
    /// </summary>
    public static CylindricalFace GetWallExteriorCylindricalFacePlane(Wall ho)
    {
        try
        {
            return (GetWallExteriorLocationCurve(ho) as Arc).GetCylindricalFaceOnArc();
        }
        catch
        {

        }
        return null;
    }

    public static CylindricalFace GetWallInteriorCylindricalFacePlane(Wall ho)
    {
        try
        {
            return (GetWallInteriorLocationCurve(ho) as Arc).GetCylindricalFaceOnArc();
        }
        catch
        {

        }
        return null;
    }
    #endregion Arced Method

    /// <summary>
    /// Plane through the middle of the exterior curve, facing along the host normal. The interior
    /// version faces the opposite way.
    /// </summary>
    public static Plane GetStraightWallExteriorPlane(this Wall ho)
    {
        try
        {
            var location = GetWallExteriorLocationCurve(ho);
            return location.GetMiddlePointOfCurve().NewPlane(ho.GetHostObjectNormal());
        }
        catch
        {

        }
        return null;
    }

    public static Plane GetStraightWallInteriorPlane(this Wall ho)
    {
        try
        {
            var location = GetWallInteriorLocationCurve(ho);
            return location.GetMiddlePointOfCurve().NewPlane(ho.GetHostObjectNormal().Negate());
        }
        catch
        {

        }
        return null;
    }

    /// <summary>
    /// Grows the exterior arc equally at both ends until only 0.002 of its full circle is missing.
    /// For example, a 10 ft arc on a circle of about 62.8 ft gives diff ≈ 52.798, so each end grows
    /// ≈ 26.399. The cylindrical face then almost wraps the circle.
    /// </summary>
    public static CylindricalFace GetWallExteriorCylindricalFaceAlmostUnboundPlane(Wall ho)
    {
        try
        {
            var location = GetWallExteriorLocationCurve(ho);

            var unboundedOriginal = location.Clone();
            unboundedOriginal.MakeUnbound();

            var diff = unboundedOriginal.ApproximateLength - location.ApproximateLength - 0.002;

            var lengthenCurveArc = location.Clone().LenthenCurveArc(diff / 2, diff / 2);
            var almostUnboundLocation = (lengthenCurveArc as Arc);

            return (almostUnboundLocation as Arc).GetCylindricalFaceOnArc();
        }
        catch
        {

        }
        return null;
    }

    /// <summary>
    /// Same near-full-circle construction for the interior curve.
    /// </summary>
    public static CylindricalFace GetWallInteriorCylindricalFaceAlmostUnboundPlane(Wall ho)
    {
        try
        {
            var location = GetWallInteriorLocationCurve(ho);

            var unboundedOriginal = location.Clone();
            unboundedOriginal.MakeUnbound();

            var diff = unboundedOriginal.ApproximateLength - location.ApproximateLength - 0.002;

            var lengthenCurveArc = location.Clone().LenthenCurveArc(diff / 2, diff / 2);
            var almostUnboundLocation = (lengthenCurveArc as Arc);

            return (almostUnboundLocation as Arc).GetCylindricalFaceOnArc();
        }
        catch
        {

        }
        return null;
    }

    /// <summary>
    /// Concatenates the joins at end 0 and end 1, so a wall joined at both ends appears twice.
    /// </summary>
    public static IEnumerable<HostObject> GetJoinedWallsToEnds(HostObject wall)
    {
        return GetJoinedWallsAtEnd(wall, 0).Concat(GetJoinedWallsAtEnd(wall, 1));
    }

    /// <summary>
    /// Collects elements joined at the given end of the location curve, leaving out the wall
    /// itself. The list is empty when the wall or its location curve is null.
    /// </summary>
    public static List<HostObject> GetJoinedWallsAtEnd(HostObject wall, int end)
    {
        var walls = new List<HostObject>();

        if (wall != null)
        {
            var lc = wall.GetLocationCurve();
            if (lc != null)
            {
                foreach (Element e in lc.get_ElementsAtJoin(end))
                {
                    var ho = e as HostObject;

                    if (e != null && e.Id != wall.Id)
                    {
                        walls.Add(ho);
                    }
                }
            }
        }

        return walls;
    }

    #region WALLS

    public static bool IsWallTopAttached(Element wall)
    {
        return ParameterUtilsAc.GetParameterValueAsBooleanNotNullable(wall, BuiltInParameter.WALL_TOP_IS_ATTACHED);
    }

    public static bool IsWallBottomAttached(Element wall)
    {
        return ParameterUtilsAc.GetParameterValueAsBooleanNotNullable(wall, BuiltInParameter.WALL_BOTTOM_IS_ATTACHED);
    }

    /// <summary>
    /// Reads the function from the wall's type, not the instance, and casts the integer to
    /// WallFunction.
    /// </summary>
    public static WallFunction GetFunction(Wall wall)
    {
        return (WallFunction)ParameterUtilsAc.GetParameterValueAsInteger(wall.WallType, BuiltInParameter.FUNCTION_PARAM, 1);
    }

    /// <summary>
    /// Vertical line at the middle of the location curve, running from the bottom Z to the top Z.
    /// </summary>
    public static Line GetWallHeightLine(this Wall wall)
    {
        var lc = wall.GetLocationCurveCurve();

        var topZ = GetWallTopZ(wall, lc);

        var bottomZ = GetWallBottomZ(wall, lc);

        var mp = lc.GetMiddlePointOfCurve();

        return LineUtils.NewLineBound(mp.GetXYZWithZ(bottomZ), mp.GetXYZWithZ(topZ));
    }

    /// <summary>The wall's height: from its bottom to its top at the middle of its location line.</summary>
    public static double GetWallHeight(this Wall wall)
    {
        var lc = wall.GetLocationCurveCurve();
        return GetWallTopZ(wall, lc) - GetWallBottomZ(wall, lc);
    }

    /// <summary>
    /// Starts from the curve's start Z plus the base offset. When WALL_HEIGHT_TYPE names a level,
    /// the top is that level's ProjectElevation plus the top offset, replacing the start value.
    /// When the id is invalid (-1), the unconnected height is added instead. For example, Z 0, base
    /// offset 1 and height 10 give 11.
    /// </summary>
    public static double GetWallTopZ(Wall wall, Curve lc)
    {
        var z = CurveUtils.GetEndPoint(lc, 0).Z;

        var p = ParameterUtilsAc.GetParameter(wall, BuiltInParameter.WALL_BASE_OFFSET);

        z = z + p.AsDouble();

        var id = ParameterUtilsAc.GetParameter(wall, BuiltInParameter.WALL_HEIGHT_TYPE).AsElementId();

        if (id != null && CollectorUtils.GetElement(wall.Document, id) is Level topLevel)
        {
            var o = ParameterUtilsAc.GetParameter(wall, BuiltInParameter.WALL_TOP_OFFSET);
            z = topLevel.ProjectElevation + o.AsDouble();
        }

        if (id.IntOrLong() == -1)
        {
            var o = ParameterUtilsAc.GetParameter(wall, BuiltInParameter.WALL_USER_HEIGHT_PARAM);
            z = z + o.AsDouble();
        }

        return z;
    }

    /// <summary>
    /// Curve start Z plus base offset, the same starting value GetWallTopZ uses, so that height is
    /// top minus this.
    /// </summary>
    public static double GetWallBottomZ(Wall wall, Curve lc)
    {
        var z = CurveUtils.GetEndPoint(lc, 0).Z;

        var p = ParameterUtilsAc.GetParameter(wall, BuiltInParameter.WALL_BASE_OFFSET);

        z = z + p.AsDouble();

        return z;
    }

    #endregion WALLS
}
