/*
 * Replaces a planar face by its bounding rectangle aligned to the face plane's own X and Y
 * vectors. The public method reads the face plane and the points of its edges and passes them to
 * the private overload. That overload brackets the points with planes along XVec and YVec and
 * intersects them with the face plane to get four corners. It then extrudes the rectangle into a
 * one-unit solid and returns the solid face that lies in the original plane. Any failure yields
 * null.
 */
using System;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;

namespace LanmeNo.GeometryAnalyzer.ExtensionMethods;

public static class FaceExtensions
{
  public static PlanarFace GetBoundingPlanarFaceByFacePlaneVectors(this PlanarFace face, Document doc = null)
  {
    PlanarFace planarFace = null;
    try
    {
      var plane = face.GetPlane();
      if (plane == null || plane.XVec == null || plane.YVec == null)
      {
        return planarFace;
      }

      var orderedByFacePoints = face.GetPointsOfFaceEadges();
      planarFace = GetBoundingPlanarFaceByFacePlaneVectors(plane, orderedByFacePoints);
    }
    catch (Exception ex)
    {
    }

    return planarFace;
  }

  private static PlanarFace GetBoundingPlanarFaceByFacePlaneVectors(Plane plane, List<XYZ> points,
    Document doc = null)
  {
    PlanarFace planarFace = null;
    try
    {
      if (CollectionUtils.IsNullOrEmptyIList(points))
      {
        return planarFace;
      }

      // Sorting along XVec puts the extreme points first and last; for points at x = 2, 5 and 9,
      // planes are built from XVec through the points at 2 and 9.
      points = points.SortPointsInDirection(plane.XVec);
      var plane1 = plane.XVec.NewPlane(points.First());
      var plane2 = plane.XVec.NewPlane(points.Last());
      points = points.SortPointsInDirection(plane.YVec);
      var plane3 = plane.YVec.NewPlane(points.First());
      var plane4 = plane.YVec.NewPlane(points.Last());
      // The Y planes are passed last-then-first, unlike the X pair, and the four corners below are
      // chained in the order this call returns them.
      var boundingPlanes = new BoundingPlanes(plane1, plane2, plane4, plane3);
      var cornerPoints = boundingPlanes.GetCornerPointsOfPlanesIntersectingPlane(plane);
      if (CollectionUtils.IsNullOrEmptyIList(cornerPoints))
      {
        return planarFace;
      }

      // Moving the corners one unit against the normal and extruding one unit along it puts the
      // solid's top cap back in the original plane.
      var offset = plane.Normal.Negate() * 1.0;
      var start = cornerPoints[0] + offset;
      var end = cornerPoints[1] + offset;
      var end2 = cornerPoints[2] + offset;
      var start2 = cornerPoints[3] + offset;
      var curveLoop = CurveLoop.Create(new List<Curve>
      {
        start.NewLine(end),
        end.NewLine(end2),
        end2.NewLine(start2),
        start2.NewLine(start)
      });
      var solidFaces = GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { curveLoop }, plane.Normal,
        1.0).GetSolidFaces();
      if (solidFaces == null)
      {
        return planarFace;
      }

      // Both caps are parallel to the plane within 0.0001. Only the cap containing the unshifted
      // corners' midpoint, which lies in the original plane, is returned.
      var planarFaces = solidFaces.FindAll(x =>
        x is PlanarFace && x.GetNormal().AreEqualInAnyDirection(plane.Normal, 0.0001));
      if (planarFaces != null)
      {
        Predicate<Face> predicate = (Face f) => cornerPoints.GetMiddlePoint().IsOnFace(f, 0.0001);
        planarFace = planarFaces.Find(predicate) as PlanarFace;
      }
    }
    catch (Exception ex)
    {
    }

    return planarFace;
  }
}
