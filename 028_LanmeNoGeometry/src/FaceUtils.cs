/*
 * Collects the faces of Revit elements and picks faces out of them by direction, size, position or
 * adjacency. Faces come from top-level solids and from solids one level down inside geometry
 * instances. Collectors that use symbol geometry return the instance transform with each face, as
 * FaceAndTransfom pairs or a single out Transform. Direction searches apply that transform's
 * inverse to the search vector and compare it with GetNormal's untransformed normal, so both sit
 * in the face's own frame. Other helpers turn edge loops into points, tessellated lines, curve
 * loops or curve arrays. Most methods catch exceptions and return null, an empty list, false or
 * 0.0, so callers must check results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Utilities;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;

namespace LanmeNo.Geometry
{
  /// <summary>
  /// Stateless apart from one constant threshold, so the methods can be called in any order and
  /// from any caller without setup.
  /// </summary>
  public static class FaceUtils
  {
    /// <summary>
    /// Threshold on the ratio Z² / (X² + Y²) of a normal used by PointsUpwards and PointsDownwards.
    /// A ratio above 0.3 means the elevation angle's tangent exceeds about 0.548, that is, the
    /// normal is steeper than roughly 28.7 degrees from horizontal.
    /// </summary>
    private const double _minimumSlope = 0.3;

    /// <summary>
    /// Check if face is top face relative to the given basis, up basis and plane basis.
    /// </summary>
    /// <param name="f"></param>
    /// <param name="basis"></param>
    /// <param name="upBasis"></param>
    /// <param name="planebasis"></param>
    /// <param name="transform"></param>
    /// <returns></returns>
    public static bool IsTopFace(Autodesk.Revit.DB.Face f, XYZ basis, XYZ upBasis, XYZ planebasis, Transform transform = null)
    {
      // Samples the normal at the centre of the face's UV bounding box, so a curved face is judged
      // by that single point. Example: Min (0,0), Max (4,2) gives diff2 (4,2) and mid (2,1).
      var bbuv = f.GetBoundingBox();
      var diff = bbuv.Min;
      var diff2 = bbuv.Max - diff;
      var mid = diff + 0.5 * diff2;

      // ComputeNormal returns the normal in the face's own coordinates, not necessarily model
      // space.
      XYZ vector = f.ComputeNormal(mid); // The face normal.
      // Mapping the normal with the transform first puts it in the same frame as basis, upBasis
      // and planebasis before the rotated slope test.
      if (transform != null)
      {
        vector = transform.OfVector(vector);
      }
      return PointsUpwards(vector, basis, upBasis, planebasis, transform);
    }

    /// <summary>
    /// Uses the same UV-centre normal sample as IsTopFace and tests it against the Z axis only,
    /// with no transform.
    /// </summary>
    public static bool IsBottomFace(Autodesk.Revit.DB.Face f, XYZ basis)
    {
      var bbuv = f.GetBoundingBox();
      var diff = bbuv.Min;
      var diff2 = bbuv.Max - diff;
      var mid = diff + 0.5 * diff2;

      return PointsDownwards(f.ComputeNormal(mid));
    }

    /// <summary>
    /// Only planar faces can qualify; any other face type returns false. The normal comes from
    /// GetNormal rather than a UV-centre sample.
    /// </summary>
    private static bool IsTopPlanarFace(Autodesk.Revit.DB.Face f)
    {
      if (f is PlanarFace)
      {
        return PointsUpwards(GetNormal((PlanarFace)f));
      }
      return false;
    }

    /// <summary>
    /// Judges the UV-centre normal against +Z in the face's own coordinates, so instance faces in
    /// family coordinates are judged in the family frame.
    /// </summary>
    public static bool IsTopFace(this Autodesk.Revit.DB.Face f)
    {
      var bbuv = f.GetBoundingBox();
      var diff = bbuv.Min;
      var diff2 = bbuv.Max - diff;
      var mid = diff + 0.5 * diff2;
      return PointsUpwards(f.ComputeNormal(mid));
    }

    /// <summary>
    /// Mirror of the IsTopFace extension: the UV-centre normal must point down steeply enough by
    /// PointsDownwards.
    /// </summary>
    public static bool IsBottomFace(this Autodesk.Revit.DB.Face f)
    {
      var bbuv = f.GetBoundingBox();
      var diff = bbuv.Min;
      var diff2 = bbuv.Max - diff;
      var mid = diff + 0.5 * diff2;
      return PointsDownwards(f.ComputeNormal(mid));
    }

    /// <summary>
    /// Point up and slope
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
    public static bool PointsUpwards(XYZ v)
    {
      // Squared components avoid square roots. Example (0, 0.6, 0.8): horizontal 0.36, vertical
      // 0.64, ratio about 1.78 > 0.3 with Z > 0, so upward. (1, 0, 0) gives ratio 0 and fails.
      var rebProjectionOnHorizontal = v.X * v.X + v.Y * v.Y;
      var rebProjectionOnZ = v.Z * v.Z;
      // The Z sign test runs first and short-circuits, so a zero or horizontal vector returns
      // false. A straight-up normal divides 1 by 0, which in double arithmetic gives +infinity and
      // still passes the threshold.
      return 0 < v.Z && _minimumSlope < rebProjectionOnZ / rebProjectionOnHorizontal;
    }

    /// <summary>
    /// Point up and slope
    /// </summary>
    /// <param name="v"></param>
    /// <param name="basis"></param>
    /// <returns></returns>
    public static bool PointsUpwards(XYZ v, XYZ basis, XYZ upBasis, XYZ planebasis, Transform transform = null)
    {
      // With no up axis given, world Z is the reference up direction.
      if (upBasis == null)
        upBasis = XYZ.BasisZ;

      // AngleOnPlaneTo measures the angle from upBasis to basis around planebasis. Rotating by it
      // about planebasis through the origin carries upBasis toward basis, and the inverse carries
      // basis back onto upBasis. Example: upBasis Z, basis X, planebasis Y gives π/2, so a normal
      // along X is rotated onto Z and counts as upward.
      var angle = upBasis.AngleOnPlaneTo(basis, planebasis);
      var transformArrow = Transform.CreateRotationAtPoint(planebasis, angle, XYZ.Zero);

      return PointsUpwards(transformArrow.Inverse.OfVector(v));
    }

    /// <summary>
    /// Same slope rule as PointsUpwards but requires a negative Z. Straight down gives an infinite
    /// ratio and passes, and zero Z fails.
    /// </summary>
    private static bool PointsDownwards(XYZ v)
    {
      var rebProjectionOnHorizontal = v.X * v.X + v.Y * v.Y;
      var rebProjectionOnZ = v.Z * v.Z;
      return 0 > v.Z && _minimumSlope < rebProjectionOnZ / rebProjectionOnHorizontal;
    }

    /// <summary>
    /// Compares only the first edge loop, edge by edge in index order, with a 0.0001 tolerance.
    /// Each edge pair may match in either direction. Loop counts must agree, but later loops are
    /// not compared. The same boundary listed from a different starting edge is reported unequal,
    /// and faces with no loops return false.
    /// </summary>
    public static bool IsFacesEqual(this Autodesk.Revit.DB.Face face, Autodesk.Revit.DB.Face f)
    {
      if (face.EdgeLoops != null && f.EdgeLoops != null && face.EdgeLoops.Size == f.EdgeLoops.Size &&
         !face.EdgeLoops.IsEmpty)
      {

        var firstEdge = face.EdgeLoops[0];
        var secondEdge = f.EdgeLoops[0];
        if (firstEdge.Size != secondEdge.Size)
        {
          return false;
        }
        for (int i = 0; i < firstEdge.Size; i++)
        {
          // Edges are paired by position, so both loops must start at the same edge for a match.
          if (!firstEdge[i].AsCurve().AreEqualInAnyDirection(secondEdge[i].AsCurve(), 0.0001))
          {
            return false;
          }
        }

        return true;
      }
      return false;
    }

    /// <summary>
    /// Reads the element's geometry and delegates to the GeometryElement overload, so the faces are
    /// in whatever frame that geometry uses.
    /// </summary>
    public static List<Autodesk.Revit.DB.Face> GetFacesAll(this Autodesk.Revit.DB.Element oElement)
    {
      return GetFacesAll(oElement.GetGeometryElement());
    }

    /// <summary>
    /// Concatenates each element's faces with no de-duplication, so shared or repeated geometry
    /// yields repeated faces.
    /// </summary>
    public static List<Autodesk.Revit.DB.Face> GetFacesAll(IEnumerable<Autodesk.Revit.DB.Element> elements)
    {
      var faces = new List<Autodesk.Revit.DB.Face>();

      foreach (var item in elements)
      {
        faces.AddRange(GetFacesAll(item.GetGeometryElement()));
      }
      return faces;
    }

    /// <summary>
    /// Gets the faces of the original geometry of the family instance, transformed by the instance transform.
    /// </summary>
    /// <param name="element"></param>
    /// <returns></returns>
    public static List<Face> GetFacesAllOriginal(FamilyInstance element)
    {
      try
      {
        // GetOriginalGeometry returns the family's geometry in family coordinates before
        // instance-level changes. Transforming it by the instance transform places it in model
        // space with fine detail and no references.
        var elementTransform = element.GetTransform();
        if (elementTransform != null)
        {
          var opt = new Options();
          opt.DetailLevel = ViewDetailLevel.Fine;
          opt.ComputeReferences = false;
          var geometry = element.GetOriginalGeometry(opt);
          geometry = geometry.GetTransformed(elementTransform);
          // The transformed geometry, not the original, is the value tested and enumerated.
          if (geometry != null)
            return GetFacesAll(geometry);
        }
      }
      catch
      {
      }
      // Null is returned when the transform is null, the geometry is null or anything throws. This
      // differs from the empty list given for geometry with no solids.
      return null;
    }

    /// <summary>
    /// Visits top-level solids and the solids in each GeometryInstance's instance geometry, one
    /// level deep only. Instances nested further are not searched. Null geometry yields an empty
    /// list. Faces carry no transform, so they are in whatever frame each geometry object provides.
    /// </summary>
    public static List<Autodesk.Revit.DB.Face> GetFacesAll(GeometryElement oGeometry)
    {
      var eleFaces = new List<Autodesk.Revit.DB.Face>();

      if (oGeometry != null)
      {
        foreach (var i in oGeometry)
        {
          if (i != null && i is Solid)
          {
            var solid = i as Solid;
            if (solid != null && solid.Faces != null)
            {
              var itr = solid.Faces.ForwardIterator();
              while (itr.MoveNext())
              {
                //get solid object
                if (itr.Current != null && itr.Current is Autodesk.Revit.DB.Face)
                {
                  var face = itr.Current as Autodesk.Revit.DB.Face;
                  if (face != null)
                  {
                    eleFaces.Add(face);
                  }
                }
              }
            }
          }
          if (i != null && i is GeometryInstance)
          {
            // Uses instance geometry, unlike the transform-returning overloads, which use symbol
            // geometry and report the transform separately.
            var geoInst = i.GetInstanceGeometryElementFromGeometryInstance();
            if (geoInst != null)
            {
              foreach (var j in geoInst)
              {
                if (j != null && j is Solid)
                {
                  var solid = j as Solid;
                  if (solid != null && solid.Faces != null)
                  {
                    var itr = solid.Faces.ForwardIterator();
                    while (itr.MoveNext())
                    {
                      //get solid object
                      if (itr.Current != null && itr.Current is Autodesk.Revit.DB.Face)
                      {
                        var face = itr.Current as Autodesk.Revit.DB.Face;
                        if (face != null)
                        {
                          eleFaces.Add(face);
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }

      return eleFaces;
    }

    /// <summary>
    /// Instance faces come from symbol geometry in family coordinates. The one out value t covers
    /// the whole list: it stays null when only top-level solid faces were found, and otherwise
    /// holds the transform of the last instance that contributed a face. Top-level faces are
    /// returned in model coordinates alongside them.
    /// </summary>
    public static List<Autodesk.Revit.DB.Face> GetFacesAll(this Autodesk.Revit.DB.Element oElement,
      out Transform t, bool discardSolidsWithMinusVolume = false, bool includeNotVisible = false)
    {
      t = null;
      var eleFaces = new List<Autodesk.Revit.DB.Face>();

      var oGeometry = oElement.GetGeometryElement(null, true, includeNotVisible);
      if (oGeometry != null)
      {
        foreach (var i in oGeometry)
        {
          if (i is Solid)
          {
            var solid = (Solid)i;
            if (solid != null && solid.Faces != null)
            {
              // With the flag set, a solid with negative volume is skipped whole and the loop
              // moves to the next geometry object.
              if (discardSolidsWithMinusVolume && solid.Volume < 0.0) continue;

              var itr = solid.Faces.ForwardIterator();
              while (itr.MoveNext())
              {
                //get solid object
                if (itr.Current != null && itr.Current is Autodesk.Revit.DB.Face)
                {
                  var face = (Autodesk.Revit.DB.Face)itr.Current;

                  eleFaces.Add(face);
                }
              }
            }
          }
          if (i is GeometryInstance)
          {
            Transform tt = null;
            // tt starts null and receives the instance's transform through the ref argument when
            // the helper supplies one.
            var geoInst = i.GetSymbolGeometryElementFromGeometryInstance(ref tt);
            if (geoInst != null)
            {
              foreach (var j in geoInst)
              {
                if (j != null && j is Solid)
                {
                  var solid = (Solid)j;
                  if (solid != null && solid.Faces != null)
                  {
                    if (discardSolidsWithMinusVolume && solid.Volume < 0.0)
                      continue;

                    var itr = solid.Faces.ForwardIterator();
                    while (itr.MoveNext())
                    {
                      //get solid object
                      if (itr.Current != null && itr.Current is Autodesk.Revit.DB.Face)
                      {
                        var face = (Autodesk.Revit.DB.Face)itr.Current;

                        eleFaces.Add(face);
                        // Assigned per face, so when several instances contribute, the last one's
                        // transform wins.
                        t = tt;
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }

      return eleFaces;
    }

    /// <summary>
    /// Takes the largest-area match from GetBiggestFacesAndTransformByDirection. With no match,
    /// First throws and the catch returns null.
    /// </summary>
    public static FaceAndTransfom GetBiggestFaceAndTransformByDirection(Autodesk.Revit.DB.Element element, XYZ direction)
    {
      FaceAndTransfom result = null;
      try
      {
        // Ties in area keep the collection order, because OrderByDescending is a stable sort.
        result = GetBiggestFacesAndTransformByDirection(element, direction).OrderByDescending(x => x.Face.Area).ToList()
                .First();
      }
      catch
      {
      }
      return result;
    }

    /// <summary>
    /// Sorts the direction matches by area. With two or more, keeps every match whose origin lies
    /// within 0.0001 of the largest face's plane, so coplanar pieces of the same side come back
    /// together. With zero or one match, that list is returned as is, and any exception yields an
    /// empty list.
    /// </summary>
    public static List<FaceAndTransfom> GetFacesOnBiggestFacePlaneAndTransformByDirection(Autodesk.Revit.DB.Element element, XYZ direction)
    {
      var result = new List<FaceAndTransfom>();
      try
      {
        var resultBig = GetBiggestFacesAndTransformByDirection(element, direction);
        resultBig = resultBig.OrderByDescending(x => x.Face.Area).ToList();
        if (resultBig.Count > 1)
        {
          var biggestFaceAndTransformByDirectionFirst = resultBig.FirstOrDefault();
          // The casts to PlanarFace hold because FindPlannarFacesByDirection keeps only planar
          // faces. Normal and origin are both taken in the face's own frame.
          Autodesk.Revit.DB.Plane biggestFacePlane = PlaneUtils.NewPlane(
            FaceUtils.GetNormal(biggestFaceAndTransformByDirectionFirst.Face),
            ((PlanarFace)(biggestFaceAndTransformByDirectionFirst.Face)).Origin);
          result = resultBig.FindAll(x => PlaneExtensions.IsOnPlane(biggestFacePlane,
            ((PlanarFace)x.Face).Origin
            , 0.0001));

        }
        else
        {
          return resultBig;
        }
      }
      catch
      {
      }
      return result;
    }

    /// <summary>
    /// Same steps and result as GetFacesOnBiggestFacePlaneAndTransformByDirection: the faces
    /// coplanar with the largest direction match, sorted by area.
    /// </summary>
    public static List<FaceAndTransfom> GetBiggestFacesOnBiggestFacePlaneAndTransformByDirection(Autodesk.Revit.DB.Element element, XYZ direction)
    {
      var result = new List<FaceAndTransfom>();

      try
      {
        var resultBig = GetBiggestFacesAndTransformByDirection(element, direction);
        resultBig = resultBig.OrderByDescending(x => x.Face.Area).ToList();
        if (resultBig.Count > 1)
        {
          var biggestFaceAndTransformByDirectionFirst = resultBig.FirstOrDefault();
          Autodesk.Revit.DB.Plane biggestFacePlane = PlaneUtils.NewPlane(
            FaceUtils.GetNormal(biggestFaceAndTransformByDirectionFirst.Face),
            ((PlanarFace)(biggestFaceAndTransformByDirectionFirst.Face)).Origin);
          result = resultBig.FindAll(x => PlaneExtensions.IsOnPlane(biggestFacePlane,
            ((PlanarFace)x.Face).Origin
            , 0.0001));

        }
        else
        {
          return resultBig;
        }
      }
      catch
      {
      }
      return result;

    }

    /// <summary>
    /// Gathers faces with references at fine detail, dropping negative-volume solids, then keeps
    /// planar faces whose normal equals direction in each face's local frame. Any failure returns
    /// an empty list.
    /// </summary>
    public static List<FaceAndTransfom> GetBiggestFacesAndTransformByDirection(Autodesk.Revit.DB.Element element, XYZ direction)
    {
      var result = new List<FaceAndTransfom>();
      try
      {
        var t = new Options();
        t.ComputeReferences = true;
        t.DetailLevel = ViewDetailLevel.Fine;
        // Resolves to the Options overload, so top-level solid faces already carry identity and
        // instance faces carry their symbol transform.
        List<FaceAndTransfom> faces = GetFacesAll(element, t);
        faces.ForEach(x =>
        {
          // FindPlannarFacesByDirection calls T.Inverse on every pair. One null transform would
          // throw inside its query and empty the whole result, so missing transforms become
          // identity here.
          if (x.T == null) x.T = Transform.Identity;
        });

        result = FindPlannarFacesByDirection(direction, faces);
      }
      catch
      {
      }
      return result;

    }

    /// <summary>
    /// View-specific geometry with references, passed with true so negative-volume solids are
    /// dropped. Face frames follow the Options overload.
    /// </summary>
    public static List<FaceAndTransfom> GetFacesAll(Autodesk.Revit.DB.Element oElement, View v)
    {
      var o = new Options();
      o.View = v;
      o.ComputeReferences = true;
      return GetFacesAll(oElement, o, true);
    }

    /// <summary>
    /// Each element contributes its pairs with negative-volume solids discarded; the lists are
    /// concatenated in element order.
    /// </summary>
    public static List<FaceAndTransfom> GetFacesAndTransformAll(IEnumerable<Autodesk.Revit.DB.Element> elements)
    {
      var faces = new List<FaceAndTransfom>();

      foreach (var item in elements)
      {
        faces.AddRange(GetFacesAndTransformAll(item, true));
      }
      return faces;
    }

    /// <summary>
    /// Faces and transforms
    /// </summary>
    /// <param name="oElement"></param>
    /// <param name="discardSolidsWithMinusVolume"></param>
    /// <returns></returns>
    public static List<FaceAndTransfom> GetFacesAndTransformAll(Autodesk.Revit.DB.Element oElement,
      bool discardSolidsWithMinusVolume = true)
    {
      // Builds options with GeometryObjectUtils.GetDefaultOptions for the element's document at
      // fine detail. The element is read with ?. so a null element reaches that helper as a null
      // document.
      return GetFacesAll(oElement,
        GeometryObjectUtils.GetDefaultOptions(oElement?.Document, true, false, ViewDetailLevel.Fine, null),
        discardSolidsWithMinusVolume);
    }

    /// <summary>
    /// Each result pairs a face with the transform from its coordinates to model space. Top-level
    /// solid faces get identity, and symbol-geometry faces get their instance's transform. Because
    /// of the else-if, an object is handled by at most one branch. Only one level of instance
    /// nesting is read.
    /// </summary>
    public static List<FaceAndTransfom> GetFacesAll(this Autodesk.Revit.DB.Element oElement, Options opt,
      bool discardSolidsWithMinusVolume = true)
    {
      var eleFaces = new List<FaceAndTransfom>();

      var oGeometry = oElement.GetGeometryElement(opt);
      if (oGeometry != null)
      {
        foreach (var i in oGeometry)
        {
          if (i is Solid)
          {
            var solid = (Solid)i;
            if (solid != null && solid.Faces != null)
            {
              if (discardSolidsWithMinusVolume && solid.Volume < 0.0) continue;
              var itr = solid.Faces.ForwardIterator();
              while (itr.MoveNext())
              {
                //get solid object
                if (itr.Current != null && itr.Current is Autodesk.Revit.DB.Face)
                {
                  var face = (Autodesk.Revit.DB.Face)itr.Current;

                  eleFaces.Add(new FaceAndTransfom(face, Transform.Identity));
                }
              }
            }
          }
          else if (i is GeometryInstance)
          {
            Transform t = null;
            var geoInst = i.GetSymbolGeometryElementFromGeometryInstance(ref t);
            if (geoInst != null)
            {
              foreach (var j in geoInst)
              {
                if (j != null && j is Solid)
                {
                  var solid = (Solid)j;
                  if (solid != null && solid.Faces != null)
                  {
                    // Skips just this negative-volume solid inside the instance and goes on to the
                    // instance's next object.
                    if (discardSolidsWithMinusVolume && solid.Volume < 0.0) continue;

                    var itr = solid.Faces.ForwardIterator();
                    while (itr.MoveNext())
                    {
                      //get solid object
                      if (itr.Current != null && itr.Current is Autodesk.Revit.DB.Face)
                      {
                        var face = (Autodesk.Revit.DB.Face)itr.Current;

                        eleFaces.Add(new FaceAndTransfom(face, t));
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }

      return eleFaces;
    }

    /// <summary>
    /// Tessellates every edge of every loop and keeps a point only if no kept point lies within
    /// 0.001 of it. Adjacent edges share end points, so each corner appears once. Order follows
    /// loops, then edges, then tessellation. The check scans all kept points, so cost grows with
    /// the square of the point count.
    /// </summary>
    public static List<XYZ> GetPointsOfFaceEadges(Autodesk.Revit.DB.Face face)
    {
      var points = new List<XYZ>();

      foreach (EdgeArray item in face.EdgeLoops)
      {
        foreach (Edge item1 in item)
        {
          foreach (var item2 in item1.Tessellate())
          {
            // Counts kept points closer than 0.001 to the candidate; a count of zero admits the
            // candidate.
            if (points
              .Select(item => new { item, distace = Math.Abs(item2.DistanceTo(item)) })
              .Where(a => a.distace < 0.001)
              .Select(a => new { a.distace, a.item }).Count() == 0)
            {
              points.Add(item2);
            }
          }
        }
      }
      return points;
    }

    /// <summary>
    /// Lazy version over many faces. The seen-points list restarts for each face, so a corner
    /// shared by two faces is yielded once per face. The work is redone each time the sequence is
    /// enumerated.
    /// </summary>
    public static IEnumerable<XYZ> GetPointsOfFaceEadges(IEnumerable<Autodesk.Revit.DB.Face> faces)
    {
      foreach (var face in faces)
      {
        var points = new List<XYZ>();

        foreach (EdgeArray item in face.EdgeLoops)
        {
          foreach (Edge item1 in item)
          {
            foreach (var item2 in item1.Tessellate())
            {
              if (points
                .Select(item => new { item, distace = Math.Abs(item2.DistanceTo(item)) })
                .Where(a => a.distace < 0.001)
                .Select(a => new { a.distace, a.item }).Count() == 0)
              {
                points.Add(item2);
                yield return item2;
              }
            }
          }
        }
      }

    }

    /// <summary>
    /// Returns the solid's faces in iterator order. A null solid throws on the Faces access because
    /// no null check precedes it.
    /// </summary>
    public static List<Autodesk.Revit.DB.Face> GetFacesAll(Solid solid)
    {
      var eleFaces = new List<Autodesk.Revit.DB.Face>();

      if (solid.Faces != null)
      {
        var itr = solid.Faces.ForwardIterator();
        while (itr.MoveNext())
        {
          //get solid object
          if (itr.Current is Autodesk.Revit.DB.Face)
          {
            var face = (Autodesk.Revit.DB.Face)itr.Current;
            eleFaces.Add(face);
          }
        }
      }

      return eleFaces;
    }

    /// <summary>
    /// Builds curve loops from the tessellated edges of the face
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="face"></param>
    /// <returns></returns>
    public static List<CurveLoop> GetCurveLoopList(Document doc, Autodesk.Revit.DB.Face face)
    {
      // Builds lines from tessellation segments and chains each onto the previous end point,
      // within 0.001. A segment whose far end matches is reversed. A segment touching the chain at
      // neither end closes the current curves into a CurveLoop and starts a new chain with that
      // segment. lastEnd carries across edges and loops, so a new edge loop starting elsewhere
      // begins a new CurveLoop.
      var curveLoopList = new List<CurveLoop>();
      var curves = new List<Autodesk.Revit.DB.Curve>();

      var app = doc.Application;
      var create = app.Create;

      // A null lastEnd marks the start of a chain; the next segment is taken in its own direction.
      XYZ lastEnd = null;

      foreach (EdgeArray item in face.EdgeLoops)
      {
        foreach (Edge item1 in item)
        {
          var tes = item1.Tessellate().ToList();

          for (int j = 0; j < tes.Count - 1; j++)
          {
            XYZ startPoint = null;
            XYZ endPoint = null;
            if (lastEnd == null)
            {
              {
                startPoint = PointUtils.CloneXYZ(tes[j]);
                endPoint = PointUtils.CloneXYZ(tes[j + 1]);
                lastEnd = PointUtils.CloneXYZ(tes[j + 1]);
              }
            }
            else
            {
              // Forward match: the segment continues from where the chain ended.
              if (lastEnd.DistanceTo(tes[j]) < 0.001)
              {
                startPoint = PointUtils.CloneXYZ(tes[j]);
                endPoint = PointUtils.CloneXYZ(tes[j + 1]);
                lastEnd = PointUtils.CloneXYZ(tes[j + 1]);
              }
              else if (lastEnd.DistanceTo(tes[j + 1]) < 0.001)
              {
                // Reversed match. Example: lastEnd (1,0,0), tes[j] (1,1,0), tes[j+1] (1,0,0) gives
                // a line from (1,0,0) to (1,1,0), and lastEnd becomes (1,1,0).
                startPoint = PointUtils.CloneXYZ(tes[j + 1]);
                endPoint = PointUtils.CloneXYZ(tes[j]);
                lastEnd = PointUtils.CloneXYZ(tes[j]);
              }
              else
              {
                // The chain so far becomes its own loop before a new chain starts.
                var loopAdded = CurveLoop.Create(curves);
                curveLoopList.Add(loopAdded);

                lastEnd = null;
                curves = new List<Autodesk.Revit.DB.Curve>();
                // j-- cancels the loop's j++, so the same segment is examined again with lastEnd
                // cleared and becomes the first line of the new chain.
                j--;
                continue;
              }
            }

            var line = LineUtils.NewLineBound(startPoint, endPoint);
            curves.Add(line);

          }
        }
      }

      // The chain still open after the last edge becomes the final loop.
      var loop = CurveLoop.Create(curves);
      curveLoopList.Add(loop);

      return curveLoopList;
    }

    /// <summary>
    /// Convenience overload that discards the tessellated lines output.
    /// </summary>
    public static List<CurveLoop> GetCurveLoopListWithReverse(Document doc, Face face)
    {
      List<Line> revitLinesTransformed = new List<Line>();
      return GetCurveLoopListWithReverse(doc, face, ref revitLinesTransformed);
    }

    public static List<CurveLoop> GetCurveLoopListWithReverse(Document doc, Face face,
      ref List<Line> lines)
    {
      // lines first receives the raw tessellated segments. The same list is then passed to
      // CurveArrayUtils both as input and by ref, so the helper may replace what the caller
      // finally sees.
      List<Line> revitLinesTransformed = GetLinesTessellated(doc.Application, face);
      lines = revitLinesTransformed;
      return CurveArrayUtils.GetCurveLoopListWithReverse(doc, revitLinesTransformed, ref lines);

    }

    /// <summary>
    /// One bound line per pair of consecutive tessellation points on each edge, in loop and edge
    /// order. Segments are not reordered, flipped or joined across edges.
    /// </summary>
    public static List<Line> GetLinesTessellated(Application application, Face face)
    {
      var revitLinesTransformed = new List<Line>();
      var create = application.Create;

      foreach (EdgeArray item in face.EdgeLoops)
      {
        foreach (Edge item1 in item)
        {
          var tes = item1.Tessellate().ToList();

          for (int i = 0; i < tes.Count - 1; i++)
          {
            var line = LineUtils.NewLineBound(tes[i], tes[i + 1]);
            revitLinesTransformed.Add(line);
          }
        }
      }
      return revitLinesTransformed;
    }

    /// <summary>
    /// Same segment tessellation as GetLinesTessellated, but the cloned end points go into a
    /// CurveArray made by the application's creation API.
    /// </summary>
    public static Autodesk.Revit.DB.CurveArray GetCurveArray(Document doc, Autodesk.Revit.DB.Face face)
    {
      //create line data
      var als = doc.Application.Create.NewCurveArray();


      foreach (EdgeArray item in face.EdgeLoops)
      {
        foreach (Edge item1 in item)
        {
          var tes = item1.Tessellate().ToList();

          for (int i = 0; i < tes.Count - 1; i++)
          {
            XYZ startPoint = tes[i];
            XYZ endPoint = tes[i + 1];

            startPoint = PointUtils.CloneXYZ(startPoint);
            endPoint = PointUtils.CloneXYZ(endPoint);

            var line = LineUtils.NewLineBound(startPoint, endPoint);

            als.Append(line);

          }
        }
      }
      return als;
    }

    /// <summary>
    /// Keeps each edge's exact curve, so arcs and splines stay intact. AsCurve returns the curve in
    /// the edge's own parameter direction, which need not follow the loop's direction on this face.
    /// </summary>
    public static List<Autodesk.Revit.DB.Curve> GetLinesCurvesFromFace(Application application, Autodesk.Revit.DB.Face face)
    {
      var revitLinesTransformed = new List<Autodesk.Revit.DB.Curve>();
      var create = application.Create;

      var editLoops = face.EdgeLoops;

      foreach (EdgeArray item in editLoops)
      {
        foreach (Edge item1 in item)
        {
          var line = item1.AsCurve();
          revitLinesTransformed.Add(line);
        }
      }
      return revitLinesTransformed;
    }

    /// <summary>
    /// Sums Area over the faces. A face whose Area throws, including a null entry, adds nothing. A
    /// null list throws because ForEach runs outside any try.
    /// </summary>
    public static double GetFacesArea(List<Autodesk.Revit.DB.Face> faces)
    {
      var sum = 0.0;
      faces.ForEach(x =>
      {
        try
        {
          sum = sum + x.Area;
        }
        catch
        { }
      });

      return sum;
    }

    /// <summary>
    /// Overwrites points with the intersections found by IntersectionUtils.FindIntersectionsMethod;
    /// the incoming points value is never read. faces is passed by ref so that helper can fill it.
    /// </summary>
    public static void GetFacesData(
      Curve curve,
      Autodesk.Revit.DB.Element element,
      ref List<XYZ> points,
      ref List<Autodesk.Revit.DB.Face> faces)
    {
      var app = element.Document.Application;
      points = IntersectionUtils.FindIntersectionsMethod(curve, element, ref faces, app);
    }

    /// <summary>
    /// Only faces in GeometryInstance.SymbolGeometry are returned, in family coordinates with no
    /// transform. Top-level solids are ignored, so an element without instances gives an empty
    /// list.
    /// </summary>
    public static List<Autodesk.Revit.DB.Face> GetFacesInstanceAll(Autodesk.Revit.DB.Element oElement)
    {
      var eleFaces = new List<Autodesk.Revit.DB.Face>();

      var oGeometry = oElement.GetGeometryElement();
      if (oGeometry != null && oGeometry != null)
      {
        foreach (var o in oGeometry)
        {
          if (o != null && o is GeometryInstance)
          {
            var solid = ((GeometryInstance)o).SymbolGeometry;
            if (solid != null)
            {
              foreach (var otool in solid)
              {
                if (
                  otool != null && otool is Solid)
                {
                  var soli = (Solid)otool;
                  if (soli != null && soli.Faces != null)
                  {
                    var itr = soli.Faces.ForwardIterator();
                    while (itr.MoveNext())
                    {
                      //get solid object
                      if (itr.Current is Autodesk.Revit.DB.Face)
                      {
                        var face = (Autodesk.Revit.DB.Face)itr.Current;
                        eleFaces.Add(face);
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }

      return eleFaces;
    }

    /// <summary>
    /// Casts an infinite line through oInsertionPoint along vector, intersects it with the
    /// element's faces and keeps the hit nearest roomPoint. That hit replaces oInsertionPoint. The
    /// hit and face lists are read by the same index, so GetIntersections must return them in
    /// parallel order. With no hits, null is returned and oInsertionPoint is unchanged.
    /// </summary>
    public static Autodesk.Revit.DB.Face GetFaceNearest2Point(Autodesk.Revit.DB.Element Wall, ref XYZ oInsertionPoint, XYZ roomPoint, XYZ vector)
    {
      try
      {
        Autodesk.Revit.DB.Face face = null;
        var unboundLine = LineUtils.NewLineUnbound(new XYZ(oInsertionPoint.X, oInsertionPoint.Y, oInsertionPoint.Z), vector);
        List<Autodesk.Revit.DB.Face> faces = null;
        List<XYZ> facesPoints = IntersectionUtils.GetIntersections(unboundLine, Wall, ref faces);

        //the face closest to the room point is taken
        double distance = Double.MaxValue;
        for (int i = 0; i <= facesPoints.Count - 1; i++)
        {
          var dist = roomPoint.DistanceTo(facesPoints[i]);
          // Strict < keeps the earlier hit when two are equally far from roomPoint.
          if (dist < distance)
          {
            distance = dist;
            oInsertionPoint = facesPoints[i];
            face = faces[i];
          }
        }


        return face;
      }
      catch
      {
      }
      return null;
    }

    /// <summary>
    /// Takes the first de-duplicated edge point and the edge point farthest from it, and returns
    /// PointUtils.GetMiddlePoint of the two. A face with no edge points throws on index 0 and
    /// returns null.
    /// </summary>
    public static XYZ GetMiddlePointOfFace(this Autodesk.Revit.DB.Face face)
    {
      try
      {
        var listPtsFace = GetPointsOfFaceEadges(face);
        var facePoint = listPtsFace[0];
        // Example: corners (0,0,0), (4,0,0), (4,2,0), (0,2,0) give distances 0, 4, about 4.47 and
        // 2, so (4,2,0) is paired with (0,0,0).
        var pointToStart = listPtsFace
            .Select(item => new { item, dist = facePoint.DistanceTo(item) })
            .OrderByDescending(a => a.dist)
            .Select(a => a.item).FirstOrDefault();

        return PointUtils.GetMiddlePoint(facePoint, pointToStart);
      }
      catch (Exception)
      {
      }
      return null;
    }

    /// <summary>
    /// Get faces on intersection point with 1mm max distance
    /// </summary>
    /// <param name="element"></param>
    /// <param name="point"></param>
    /// <returns></returns>
    public static List<FaceAndTransfom> GetFacesOnPoint(
      Autodesk.Revit.DB.Element element,
      XYZ point)
    {
      try
      {
        // Gathers the element's faces with transforms, dropping negative-volume solids, and keeps
        // those within 0.001 of the point. Any failure returns null rather than an empty list.
        return GetFacesOnPoint(GetFacesAndTransformAll(element), point, 0.001);
      }
      catch (Exception)
      {
      }
      return null;
    }

    /// <summary>
    /// Get faces on intersection point with toleratedDistanceToProjectedPoint 
    /// max distance
    /// </summary>
    /// <param name="faces"></param>
    /// <param name="point"></param>
    /// <param name="toleratedDistanceToProjectedPoint"></param>
    /// <returns></returns>
    public static List<FaceAndTransfom> GetFacesOnPoint(
      this List<FaceAndTransfom> faces
      , XYZ point
      , double toleratedDistanceToProjectedPoint = 0.001)
    {
      try
      {
        // A null or empty list, or a null point, returns null. A valid call with no hits returns
        // an empty list.
        if (!CollectionUtils.IsNullOrEmptyIList(faces)
          && point != null)
        {
          var result = new List<FaceAndTransfom>();
          foreach (var planarFace in faces)
          {
            try
            {
              // Projects the point with the pair's GetPointProjected and keeps the face when the
              // projection lies within tolerance of the point. A null projection, or a face whose
              // projection throws, is skipped without stopping the loop.
              XYZ xyzProjected = planarFace.GetPointProjected(point);
              if (xyzProjected != null)
              {
                var dist = point.DistanceTo(xyzProjected);
                if (dist < toleratedDistanceToProjectedPoint)
                {
                  result.Add(planarFace);
                }
              }
            }
            catch
            {
            }
          }
          return result;
        }
      }
      catch (Exception)
      {
      }
      return null;
    }

    /// <summary>
    /// Flattens all edge loops, outer and inner, into one list with no marker between loops. A null
    /// face is caught and returns null.
    /// </summary>
    public static List<Autodesk.Revit.DB.Edge> GetEdges(this Autodesk.Revit.DB.Face face)
    {
      try
      {
        var result = new List<Autodesk.Revit.DB.Edge>();
        foreach (EdgeArray item in face.EdgeLoops)
        {
          foreach (Autodesk.Revit.DB.Edge item1 in item)
          {
            result.Add(item1);
          }
        }
        return result;
      }
      catch (Exception)
      {
      }
      return null;
    }
    /// <summary>
    /// Same traversal as GetEdges but returns AsCurve of each edge, in each edge's own direction.
    /// </summary>
    public static List<Curve> GetEdgesAsCurves(Autodesk.Revit.DB.Face face)
    {
      try
      {
        var result = new List<Curve>();
        foreach (EdgeArray item in face.EdgeLoops)
        {
          foreach (Autodesk.Revit.DB.Edge item1 in item)
          {
            result.Add(item1.AsCurve());
          }
        }
        return result;
      }
      catch (Exception)
      {
      }
      return null;
    }

    /// <summary>
    /// Concatenates every face's edges with no de-duplication. Any exception discards the partial
    /// list and returns null.
    /// </summary>
    public static List<Autodesk.Revit.DB.Edge> GetEdges(this IEnumerable<Autodesk.Revit.DB.Face> faces)
    {
      try
      {
        var result = new List<Autodesk.Revit.DB.Edge>();
        foreach (Autodesk.Revit.DB.Face face in faces)
        {
          foreach (EdgeArray item in face.EdgeLoops)
          {
            foreach (Autodesk.Revit.DB.Edge item1 in item)
            {
              result.Add(item1);
            }
          }
        }
        return result;
      }
      catch (Exception)
      {
      }
      return null;
    }

    /// <summary>
    /// Finds the intersection nearest each end of the line, and the second search skips any face
    /// IsFacesEqual matches to the first. Returns both entries or an empty list, never just one.
    /// </summary>
    public static List<Tuple<Autodesk.Revit.DB.Face, XYZ>> FindNearestFacesToLineEndPoints(Line oLine,
      List<Tuple<Autodesk.Revit.DB.Face, XYZ>> intersectingFaces)
    {
      var result = new List<Tuple<Autodesk.Revit.DB.Face, XYZ>>();

      var nearestFaceToEndPoint0 = GetFaceNearestToPoint(LineUtils.GetEndPoint(oLine, 0), intersectingFaces);
      if (nearestFaceToEndPoint0 != null)
      {
        var nearestFaceToEndPoint1 = GetFaceNearestToPoint(LineUtils.GetEndPoint(oLine, 1), intersectingFaces, nearestFaceToEndPoint0.Item1);
        if (nearestFaceToEndPoint1 != null)
        {
          result.Add(nearestFaceToEndPoint0);
          result.Add(nearestFaceToEndPoint1);
        }
      }

      return result;
    }

    /// <summary>
    /// Linear scan for the entry whose stored point is nearest to point. The omitted-face test is
    /// made only for a candidate that would improve the distance. Returns null for an empty list; a
    /// null list throws.
    /// </summary>
    public static Tuple<Autodesk.Revit.DB.Face, XYZ> GetFaceNearestToPoint(XYZ point,
      List<Tuple<Autodesk.Revit.DB.Face, XYZ>> facesWithIntersectionPoints, Autodesk.Revit.DB.Face ommitFace = null)
    {
      Tuple<Autodesk.Revit.DB.Face, XYZ> closestFace = null;
      double distance = Double.MaxValue;
      foreach (var tuple in facesWithIntersectionPoints)
      {
        var dist = tuple.Item2.DistanceTo(point);
        // Strict < keeps the earlier entry on equal distances.
        if (dist < distance)
        {
          if (ommitFace != null && IsFacesEqual(ommitFace, tuple.Item1))
          {
            continue;
          }
          closestFace = tuple;
          distance = dist;
        }
      }

      return closestFace;
    }

    /// <summary>
    /// The search direction is in model coordinates
    /// </summary>
    /// <param name="searchDirection"></param>
    /// <param name="t"></param>
    /// <param name="allFaces"></param>
    /// <returns></returns>
    public static List<PlanarFace> FindPlannarFacesByDirection(XYZ searchDirection,
      Transform t, List<Autodesk.Revit.DB.Face> allFaces)
    {
      var planarFaces = new List<PlanarFace>();

      try
      {
        // searchDirection is in model space. Applying the inverse transform brings it into the
        // faces' own frame, where GetNormal(face, t, false) reports the normal. Example: t turns
        // local X onto world Y, so searching world Y becomes local X. Only normals IsAlmostEqualTo
        // the direction match, and opposite-facing faces are excluded.
        if (t != null) searchDirection = t.Inverse.OfVector(searchDirection);

        var searchDirectionTMP = searchDirection;

        planarFaces = allFaces.Where(face => face is PlanarFace)
            .Select(face => new { face, plannarFace = face as PlanarFace })
            .Where(a => GetNormal(a.plannarFace, t, false).IsAlmostEqualTo(searchDirectionTMP))
            .Select(a => a.plannarFace)
            .ToList();
      }
      catch
      {
      }
      return planarFaces;
    }

    public static List<Autodesk.Revit.DB.Face> FindFacesByDirection(XYZ searchDirection,
      Transform t, List<Autodesk.Revit.DB.Face> allFaces, bool arcFacesHasPriority = true)
    {
      var planarFaces = new List<Autodesk.Revit.DB.Face>();

      try
      {
        // Same frame handling as FindPlannarFacesByDirection. A null t means the faces are already
        // in model space.
        if (t != null) searchDirection = t.Inverse.OfVector(searchDirection);

        var searchDirectionTMP = searchDirection;

        // Planar faces must match exactly. Cylindrical faces are tried only when no planar face
        // matches, judged by IsVectorPointingToSide with tolerance 0 on the normal at their UV
        // centre. Other curved face types are never returned.
        planarFaces = allFaces.FindAll(face => face is PlanarFace
            && FaceUtils.GetNormal(face, t, false).IsAlmostEqualTo(searchDirectionTMP));
        if (!planarFaces.Any())
        {
          var cylindricFaces = allFaces.FindAll(x => x is CylindricalFace);
          if (cylindricFaces.Any())
            planarFaces = cylindricFaces.Where(face => VectorUtils.IsVectorPointingToSide(FaceUtils.GetNormal(face, t, false), searchDirectionTMP, 0)).ToList();
        }
      }
      catch
      {
      }
      return planarFaces;
    }

    /// <summary>
    /// Like FindFacesByDirection, except planar faces are also judged by IsVectorPointingToSide
    /// rather than exact equality. Cylindrical faces are checked only when no planar face
    /// qualifies.
    /// </summary>
    public static List<Autodesk.Revit.DB.Face> FindFacesByPointingToSide(XYZ searchDirection,
     Transform t, List<Autodesk.Revit.DB.Face> allFaces)
    {
      var planarFaces = new List<Autodesk.Revit.DB.Face>();

      try
      {
        if (t != null) searchDirection = t.Inverse.OfVector(searchDirection);

        var searchDirectionTMP = searchDirection;

        planarFaces = allFaces.Where(face => (face is PlanarFace)
            && VectorUtils.IsVectorPointingToSide(FaceUtils.GetNormal(face, t, false), searchDirectionTMP, 0)).ToList();
        if (!planarFaces.Any())
        {
          var cylindricFaces = allFaces.FindAll(x => x is CylindricalFace);
          if (cylindricFaces.Any())
            planarFaces = cylindricFaces.Where(face => VectorUtils.IsVectorPointingToSide(FaceUtils.GetNormal(face, t, false), searchDirectionTMP, 0)).ToList();
        }
      }
      catch
      {
      }
      return planarFaces;
    }

    public static Autodesk.Revit.DB.Face GetBiggestFaceByPointingToSide(Autodesk.Revit.DB.Element element, XYZ vector)
    {
      Autodesk.Revit.DB.Face result = null;
      try
      {
        // The identity start value is overwritten by the out argument, which may be null; the
        // search methods treat null as no transform.
        var partFacesTransform = Transform.Identity;
        var partFaces = GetFacesAll(element, out partFacesTransform, true);
        // OrderBy is stable, so among equal areas Last returns the later face. No match makes Last
        // throw, and the catch returns null.
        result = FindFacesByPointingToSide(vector, partFacesTransform, partFaces)
          .OrderBy(x => x.Area).ToList()
          .Last();
      }
      catch
      {
      }
      return result;
    }

    /// <summary>
    /// Each pair supplies its own transform: the search direction is inverted into that pair's
    /// frame and compared with its untransformed normal. A null T throws in the query, and the
    /// catch then returns an empty list for the whole call.
    /// </summary>
    public static List<FaceAndTransfom> FindPlannarFacesByDirection(XYZ searchDirection, List<FaceAndTransfom> allFaces)
    {
      var planarFaces = new List<FaceAndTransfom>();

      try
      {
        planarFaces = allFaces.Where(face => face.Face is PlanarFace)
            .Select(face => new { face, plannarFace = face.Face as PlanarFace })
            .Where(a => GetNormal(a.plannarFace, a.face.T, false).IsAlmostEqualTo(a.face.T.Inverse.OfVector(searchDirection)))
            .Select(a => a.face)
            .ToList();
      }
      catch
      {
      }
      return planarFaces;
    }
    /// <summary>
    /// Accepts planar normals equal or opposite to the direction, so searching Z returns both the
    /// top and bottom faces of a slab. The result is always a new list, empty when nothing matches.
    /// </summary>
    public static List<Autodesk.Revit.DB.Face> FindFacesByDirectionAndNegate(XYZ searchDirection,
    Transform t, List<Autodesk.Revit.DB.Face> allFaces)
    {
      var planarFaces = new List<Autodesk.Revit.DB.Face>();

      try
      {
        if (t != null) searchDirection = t.Inverse.OfVector(searchDirection);

        var searchDirectionTMP = searchDirection;
        var searchDirectionNegate = searchDirectionTMP.Negate();

        var planarFacesF = allFaces.Where(face => face is PlanarFace)
              .Select(face => new { face, plannarFace = face as PlanarFace })
              .Where(a => GetNormal(a.plannarFace, t, false).IsAlmostEqualTo(searchDirectionTMP)
              || GetNormal(a.plannarFace, t, false).IsAlmostEqualTo(searchDirectionNegate))
              .Select(a => a.plannarFace)
              .ToList();

        if (planarFacesF != null && planarFacesF.Count() > 0)
        {
          planarFaces.AddRange(planarFacesF.ToList());
        }
      }
      catch
      {
      }
      return planarFaces;
    }

    /// <summary>
    /// Copies the direction so the caller's variable is not replaced by the ref overload's
    /// local-frame value.
    /// </summary>
    public static List<PlanarFace> FindPlannarFacesByDirection(Document doc, List<Autodesk.Revit.DB.Face> allFaces, XYZ searchDirection, Transform t)
    {
      var searchDirection2 = searchDirection;
      return FindPlannarFacesByDirection(doc, ref searchDirection2, t, allFaces);
    }

    /// <summary>
    /// On return, searchDirection holds the direction in the faces' frame when t is given. Normals
    /// are compared untransformed, either sign is accepted, and matches are sorted by
    /// OrderFacesByDirection along the local direction.
    /// </summary>
    public static List<PlanarFace> FindPlannarFacesByDirection(Document doc, ref XYZ searchDirection, Transform t, List<Autodesk.Revit.DB.Face> allFaces)
    {
      var planarFaces = new List<PlanarFace>();

      try
      {
        if (t != null) searchDirection = t.Inverse.OfVector(searchDirection);

        var searchDirectionTMP = searchDirection;
        var searchDirectionNegate = searchDirectionTMP.Negate();

        planarFaces = allFaces.Where(face => face is PlanarFace)
            .Select(face => new { face, plannarFace = face as PlanarFace })
            .Where(a => GetNormal(a.plannarFace).IsAlmostEqualTo(searchDirectionTMP)
            || GetNormal(a.plannarFace).IsAlmostEqualTo(searchDirectionNegate))
            .Select(a => a.plannarFace)
            .ToList();

        planarFaces = OrderFacesByDirection(planarFaces, searchDirection);
      }
      catch
      {
      }
      return planarFaces;
    }

    /// <summary>
    /// Starts from GetNormal(f) and applies t only when useTransform is set. A transform that
    /// throws leaves the untransformed normal. The direction searches pass false so normals stay in
    /// the face's frame.
    /// </summary>
    public static XYZ GetNormal(this Autodesk.Revit.DB.Face f, Transform t, bool useTransform = true)
    {
      try
      {
        var result = GetNormal(f);

        try
        {
          if (t != null && useTransform)
          {
            result = t.OfVector(result);
          }
        }
        catch
        {

        }
        return result;
      }
      catch
      {
      }
      return null;
    }


    /// <summary>
    /// Order of attempts: a cylindrical face uses the normal at its UV-box centre. Otherwise
    /// ComputeNormal is called at a UV built from the X and Y of the face's origin; a planar face
    /// has the same normal at every UV. If that fails, a planar face falls back to FaceNormal, and
    /// then ComputeNormal at UV (0,0) is the last resort.
    /// </summary>
    public static XYZ GetNormal(Autodesk.Revit.DB.Face f)
    {
      try
      {
        try
        {
          if (f is CylindricalFace)
          {
            var cf = GetFaceUVCenter(f);
            if (cf != null)
            {
              return f.ComputeNormal(cf);
            }
          }

          // GetNotTransformedOrigin returns null for face types it does not handle, which skips
          // this step.
          var faceProjUV = GetNotTransformedOrigin(f);
          if (faceProjUV != null)
          {
            return f.ComputeNormal(new UV(faceProjUV.X, faceProjUV.Y));
          }
        }
        catch
        {
        }

        try
        {
          if (f is PlanarFace)
          {
            var pf = f as PlanarFace;

            return pf.FaceNormal;
          }
        }
        catch
        {
        }

        return f.ComputeNormal(new UV());
      }
      catch
      {
      }
      return null;
    }

    /// <summary>
    /// Returns the Origin of planar, conical, cylindrical and revolved faces and the first point of
    /// a ruled face, all in the face's own coordinates. Other face types, and a null face, return
    /// null.
    /// </summary>
    public static XYZ GetNotTransformedOrigin(this Autodesk.Revit.DB.Face face)
    {
      try
      {
        if (face != null)
        {
          if (face is PlanarFace)
          {
            PlanarFace pf = face as PlanarFace;
            return pf.Origin;
          }

          if (face is ConicalFace)
          {
            ConicalFace pf = face as ConicalFace;
            return pf.Origin;
          }

          if (face is CylindricalFace)
          {
            CylindricalFace pf = face as CylindricalFace;
            return pf.Origin;
          }

          if (face is RevolvedFace)
          {
            RevolvedFace pf = face as RevolvedFace;
            return pf.Origin;
          }

          if (face is RuledFace)
          {
            RuledFace pf = face as RuledFace;
            return pf.get_Point(0);
          }
        }
      }
      catch
      {
      }
      return null;
    }

    /// <summary>
    /// Uses the X and Y of origin as U and V. If ComputeNormal throws, including for a null origin,
    /// a planar face falls back to FaceNormal and any other face returns null.
    /// </summary>
    public static XYZ GetNormal(this Autodesk.Revit.DB.Face f, XYZ origin)
    {
      try
      {
        try
        {
          var faceProjUV = new UV(origin.X, origin.Y);
          return f.ComputeNormal(faceProjUV);
        }
        catch
        {
        }

        var pf = f as PlanarFace;
        if (pf != null)
        {
          return pf.FaceNormal;
        }
      }
      catch
      {
      }
      return null;
    }


    /// <summary>
    ///  Return a list of faces ordered by distance of the middle point relative to the end point of the unbound point 
    /// transformed by vector direction
    /// </summary>
    /// <param name="faces"></param>
    /// <param name="direction"></param>
    /// <returns></returns>
    public static List<PlanarFace> OrderFacesByDirection(List<PlanarFace> faces, XYZ direction)
    {
      try
      {
        // Projects each origin onto the infinite line through the world origin along direction and
        // measures the distance to the point 10000 units out. Larger projections come first.
        // Example: direction Z and origins at z = 2 and z = 5 give 9998 and 9995, so z = 5 leads.
        // The order holds while every projection stays within 10000 of the origin.
        Line tstLine = LineUtils.NewLineUnbound(XYZ.Zero, direction);
        var tstP = XYZ.Zero + direction * 10000;

        // faces is reassigned only after the sort finishes, so on an exception the list is
        // returned in its given order.
        faces = faces.OrderBy(x => ProjectionUtils.GetPointProjected(tstLine, x.Origin).DistanceTo(tstP)).ToList();
      }
      catch
      {
      }
      return faces;
    }

    /// <summary>
    /// Return the planar faces joined to the face along the edges of its longest edge loop.
    /// </summary>
    /// <param name="face"></param>
    /// <returns></returns>
    public static List<PlanarFace> GetAllJoinedFaces(PlanarFace face)
    {
      var result = new List<PlanarFace>();

      try
      {
        // Walks the longest edge loop chosen by CurveArrayUtils. For each edge it reads the two
        // faces that edge bounds and adds either one IsValidJoinedFace accepts: planar, not the
        // given face and not already listed. Inner loops are not visited.
        var ea = CurveArrayUtils.GetLongestEdgeLoop(face.EdgeLoops);

        if (ea != null && !ea.IsEmpty)
        {
          foreach (Edge ae in ea)
          {
            var face0 = ae.GetFace(0);
            var face1 = ae.GetFace(1);
            if (IsValidJoinedFace(face, result, face0))
            {
              result.Add(face0 as PlanarFace);
            }

            if (IsValidJoinedFace(face, result, face1))
            {
              result.Add(face1 as PlanarFace);
            }
          }
        }
      }
      catch
      {
      }

      return result;
    }

    /// <summary>
    /// Returns the first of the edge's two faces that is planar and not the given face, or null
    /// when neither qualifies or an error occurs.
    /// </summary>
    public static PlanarFace GetJoinedFace(Edge e, PlanarFace face)
    {
      var result = new List<PlanarFace>();

      try
      {
        var face0 = e.GetFace(0);
        var face1 = e.GetFace(1);
        if (IsValidJoinedFace(face, result, face0))
        {
          result.Add(face0 as PlanarFace);
        }

        if (IsValidJoinedFace(face, result, face1))
        {
          result.Add(face1 as PlanarFace);
        }
      }
      catch
      {
      }

      return result.FirstOrDefault();
    }

    /// <summary>
    /// True only for a PlanarFace that differs from face and is not already in result, judged by
    /// the != operator and List.Contains.
    /// </summary>
    public static bool IsValidJoinedFace(PlanarFace face, List<PlanarFace> result, Autodesk.Revit.DB.Face f)
    {
      var isNotRepetitive = false;

      try
      {
        if (f != null && f is PlanarFace)
        {
          var planarFace =
            f as PlanarFace;
          if (planarFace != face && !result.Contains(planarFace))
          {
            isNotRepetitive = true;
          }
        }
      }
      catch
      {
      }
      return isNotRepetitive;
    }

    /// <summary>
    /// Compares each face's normal with the first face's. An empty list returns true, and any error
    /// returns false.
    /// </summary>
    internal static bool IsAllNormalsEqual(List<PlanarFace> joinedFaces)
    {
      try
      {
        XYZ originalNormal = null;
        foreach (PlanarFace face in joinedFaces)
        {
          if (originalNormal == null)
          {
            originalNormal = GetNormal(face);
          }
          else
          {
            if (!GetNormal(face).IsAlmostEqualTo(originalNormal))
            {
              return false;
            }
          }
        }
        return true;
      }
      catch
      {
      }
      return false;
    }

    /// <summary>
    /// Every face after the first must have the opposite of the first face's normal. Example: Z,
    /// -Z, -Z passes, while Z, -Z, Z fails at the third face. An empty list returns true.
    /// </summary>
    internal static bool IsAllNormalsContrallilyEqual(List<PlanarFace> joinedFaces)
    {
      try
      {
        XYZ originalNormal = null;
        foreach (PlanarFace face in joinedFaces)
        {
          if (originalNormal == null)
          {
            originalNormal = GetNormal(face);
          }
          else
          {
            if (!GetNormal(face).Negate().IsAlmostEqualTo(originalNormal))
            {
              return false;
            }
          }
        }
        return true;
      }
      catch
      {
      }
      return false;
    }

    public static XYZ GetFaceCenter(this Autodesk.Revit.DB.Face f, Transform t = null)
    {
      try
      {
        // Evaluate gives the surface point at the UV-box centre, which can lie outside the face's
        // boundary for L-shaped or holed faces. t, when given, maps the point to model space.
        var centerUV = GetFaceUVCenter(f);
        var centerXYZ = f.Evaluate(centerUV);
        if (t != null)
        {
          centerXYZ = t.OfPoint(centerXYZ);
        }
        return centerXYZ;
      }
      catch
      {
      }
      return null;
    }

    private static UV GetFaceUVCenter(Autodesk.Revit.DB.Face f)
    {
      // Midpoint of the UV box. Example: U from 2 to 6 and V from 0 to 4 give (4, 2).
      BoundingBoxUV b = f.GetBoundingBox();
      var diff = (b.Max.U - b.Min.U) / 2 + b.Min.U;
      var diff1 = (b.Max.V - b.Min.V) / 2 + b.Min.V;
      return new UV(diff, diff1);
    }

    #region facesOnPoint

    public static XYZ GetPointOnFaceFromPoint(Autodesk.Revit.DB.Face f, XYZ point, XYZ v, double transition)
    {
      // Moves the point transition units along v and projects the result onto the face. The
      // projection is returned only if it coincides with the moved point, meaning the moved point
      // lies on the face. A null face or v, or a transition that is not positive, returns null.
      if (f != null && v != null && transition > 0)
      {

        XYZ pointTransitioned = point + v * (transition);
        XYZ pointOnFace = ProjectionUtils.GetPointProjected(f, pointTransitioned);
        if (pointOnFace != null && pointOnFace.IsAlmostEqualTo(pointTransitioned))
        {
          return pointOnFace;
        }
      }
      return null;
    }
    #endregion

    public static XYZ GetOriginalFacingOrientation(FamilyInstance element)
    {
      if (element != null)
      {
        // Negating a flipped orientation gives the direction the instance faced before it was
        // flipped.
        if (element.FacingFlipped)
        {
          return element.FacingOrientation.Negate();
        }
        return element.FacingOrientation;
      }
      return null;
    }

    public static XYZ GetOriginalHandOrientation(FamilyInstance element)
    {
      if (element != null)
      {
        // Same unflip rule as GetOriginalFacingOrientation, applied to the hand direction.
        if (element.HandFlipped)
        {
          return element.HandOrientation.Negate();
        }
        return element.HandOrientation;
      }
      return null;
    }



    /// <summary>
    /// Gets the facing orientation computed from the stud's location curve and rotation value
    /// </summary>
    /// <param name="stud"></param>
    /// <returns></returns>
    public static XYZ GetFacingOrientation(FamilyInstance stud)
    {
      // Starts from FacingOrientation. For an arc location curve, it crosses the arc's vector with
      // Z and rotates that about the arc vector by the STRUCTURAL_BEND_DIR_ANGLE value. If the
      // parameter is missing, or anything throws after the first assignment, FacingOrientation is
      // returned.
      XYZ result = null;
      try
      {
        if (stud != null)
        {
          result = stud.FacingOrientation;
          var locationCurveCurveStud = stud.GetLocationCurveCurve();
          if (locationCurveCurveStud is Arc)
          {
            var vectorCurveArc = (locationCurveCurveStud as Arc).GetVectorOfCurve();
            var facingOrientationStandard = vectorCurveArc.CrossProduct(XYZ.BasisZ);

            var rotationAngle = stud.get_Parameter(BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE);
            if (rotationAngle != null)
            {
              var rotationAngleValue = rotationAngle.AsDouble();
              // CreateRotation turns about an axis through the origin. The result is used only
              // with OfVector, so the axis position has no effect.
              var rotateZ = Transform.CreateRotation(vectorCurveArc, rotationAngleValue);
              result = rotateZ.OfVector(facingOrientationStandard);
            }
          }
        }
      }
      catch
      {
      }
      return result;
    }

    /// <summary>
    /// One list of exact edge curves per non-empty loop, in loop order. A null face gives an empty
    /// list.
    /// </summary>
    public static List<List<Curve>> GetFaceLoops(Autodesk.Revit.DB.Face f)
    {
      var loops = new List<List<Curve>>();

      if (f != null)
      {
        foreach (EdgeArray kloop in f.EdgeLoops)
        {
          if (kloop != null && kloop.Size > 0)
          {
            var lcurves = new List<Curve>();
            foreach (Autodesk.Revit.DB.Edge ke in kloop)
            {
              lcurves.Add(ke.AsCurve());
            }

            if (!CollectionUtils.IsNullOrEmptyIList(lcurves))
            {
              loops.Add(lcurves);
            }
          }
        }
      }

      return loops;
    }

    /// <summary>
    /// Return face to a direction
    /// </summary>
    /// <param name="element"></param>
    /// <param name="vector"></param>
    /// <param name="arcFacesHasPriority"></param>
    /// <returns></returns>
    public static Autodesk.Revit.DB.Face GetBiggestFaceByDirection(Autodesk.Revit.DB.Element element, XYZ vector, bool arcFacesHasPriority = true)
    {
      Autodesk.Revit.DB.Face result = null;
      try
      {
        var partFacesTransform = Transform.Identity;
        // Collects faces, dropping negative-volume solids; the out transform is null unless
        // instance faces were found.
        var partFaces = GetFacesAll(element, out partFacesTransform, true);
        result = GetFace(partFaces, partFacesTransform, vector, arcFacesHasPriority);
      }
      catch
      {
      }
      return result;
    }

    /// <summary>
    /// Return face to a direction
    /// </summary>
    /// <param name="partFaces"></param>
    /// <param name="partFacesTransform"></param>
    /// <param name="frontVector"></param>
    /// <param name="arcFacesHasPriority"></param>
    /// <returns></returns>
    public static Autodesk.Revit.DB.Face GetFace(List<Autodesk.Revit.DB.Face> partFaces,
      Transform partFacesTransform, XYZ frontVector, bool arcFacesHasPriority = true)
    {
      Autodesk.Revit.DB.Face result = null;
      try
      {
        // Largest-area face from FindFacesByDirection. Ties go to the later face because OrderBy
        // is stable, and no match makes Last throw and the method return null.
        result = FindFacesByDirection(frontVector, partFacesTransform, partFaces, arcFacesHasPriority)
          .OrderBy(x => x.Area).ToList()
          .Last();
      }
      catch
      {
      }
      return result;
    }

    public static bool IsOnFace(
     Autodesk.Revit.DB.Face mainFace,
     Autodesk.Revit.DB.Face faceOfInterest)
    {
      try
      {
        if (mainFace != null && faceOfInterest != null)
        {
          // Every distinct edge point of faceOfInterest must lie on mainFace within 0.0001. A face
          // with no edge points passes, because All is true on an empty sequence.
          var facePoints = PointUtils.GetDistinctPoints(GetPointsOfFaceEadges(faceOfInterest));
          return facePoints.All(x => PointUtils.IsPointOnFace(mainFace, x, 0.0001));
        }
      }
      catch
      {
      }
      return false;
    }

    public static bool IsOnFaceByPointDoubleCompare(
     this Autodesk.Revit.DB.Face mainFace,
     Autodesk.Revit.DB.Face faceOfInterest,
     double treshold = 0.0001)
    {
      try
      {
        if (mainFace != null && faceOfInterest != null)
        {
          // Points come from the edge curves through CurveUtils.GetAllPointsOfCurves and are
          // tested with the caller's threshold. An empty point set returns true.
          var facePoints = CurveUtils.GetAllPointsOfCurves(GetEdgesAsCurves(faceOfInterest), true);
          return facePoints.All(x => PointUtils.IsPointOnFaceByPointDoubleCompare(mainFace, x, treshold));
        }
      }
      catch
      {
      }
      return false;
    }

    public static bool IsOnFace(
      Autodesk.Revit.DB.Face mainFace,
      Autodesk.Revit.DB.Curve c,
      double treshold = 0.0001)
    {
      try
      {
        if (c != null && mainFace != null)
        {
          // Points on the single curve are de-duplicated and each must lie on mainFace within
          // treshold. Null inputs or errors return false.
          var cPoints = CurveUtils.GetPointsOfCurves(new List<Curve>() { c }, false, false, false, true);
          cPoints = PointUtils.GetDistinctPoints(cPoints);
          return cPoints.All(x => PointUtils.IsPointOnFace(mainFace, x, treshold));
        }
      }
      catch
      {
      }
      return false;
    }

    public static bool IsOnFaceByNumberOfPoints(
    this Autodesk.Revit.DB.Face mainFace,
    Autodesk.Revit.DB.Curve c,
    int numberOfPoints = 10)
    {
      try
      {
        if (c != null && mainFace != null)
        {
          // Samples numberOfPoints points along the curve and requires all of them on the face
          // within 0.0001.
          var cPoints = CurveUtils.GetNumberOfPointsFromCurve(c, numberOfPoints);
          return cPoints.All(x => PointUtils.IsPointOnFace(mainFace, x, 0.0001));
        }
      }
      catch
      {
      }
      return false;
    }

    /// <summary>
    /// Determines which direction of the line leads to the face by a transition from the mid point
    /// </summary>
    /// <param name="midPCC"></param>
    /// <param name="l"></param>
    /// <param name="f"></param>
    /// <param name="shortCurveTolerance"></param>
    /// <returns></returns>
    public static XYZ GetVectorToFaceInsideFromPointAndLine(XYZ midPCC, Line l, Autodesk.Revit.DB.Face f, double shortCurveTolerance)
    {
      XYZ v = null;

      // Tries the line's own direction first and its reverse second. It returns whichever
      // direction keeps a step of shortCurveTolerance from midPCC on the face, so the forward
      // direction wins if both work. Returns null if neither works or the tolerance is not
      // positive.
      if (GetPointOnFaceFromPoint(f, midPCC, l.Direction, shortCurveTolerance) == null)
      {
        if (GetPointOnFaceFromPoint(f, midPCC, l.Direction.Negate(), shortCurveTolerance) != null)
        {
          v = l.Direction.Negate();
        }
      }
      else
      {
        v = l.Direction;
      }

      return v;
    }

    /// <summary>
    /// Determines which direction leads to the face by a transition from the mid point
    /// </summary>
    /// <param name="midPCC"></param>
    /// <param name="initialDir"></param>
    /// <param name="f"></param>
    /// <param name="shortCurveTolerance"></param>
    /// <returns></returns>
    public static XYZ GetVectorToFaceInsideFromPointAndLine(XYZ midPCC, 
      XYZ initialDir,
      Autodesk.Revit.DB.Face f, double shortCurveTolerance)
    {
      XYZ v = null;

      // Same forward-then-reverse probe as the Line overload, using an arbitrary starting
      // direction.
      if (GetPointOnFaceFromPoint(f, midPCC, initialDir, shortCurveTolerance) == null)
      {
        if (GetPointOnFaceFromPoint(f, midPCC, initialDir.Negate(), shortCurveTolerance) != null)
        {
          v = initialDir.Negate();
        }
      }
      else
      {
        v = initialDir;
      }

      return v;
    }

    public static bool HasFaces(this Autodesk.Revit.DB.Element element)
    {
      // Reads the element's geometry and delegates to the recursive GeometryElement check.
      return HasFaces(element.GetGeometryElement());
    }

    /// <summary>
    /// True as soon as any solid has a non-empty face set, at any depth of instance nesting. This
    /// differs from GetFacesAll, which searches only one level.
    /// </summary>
    public static bool HasFaces(GeometryElement geometry)
    {
      if (geometry == null)
        return false;

      foreach (var geom in geometry.Where(g => g != null))
      {
        if (geom is Solid)
        {
          var solid = geom as Solid;
          if (solid != null && solid.Faces != null && !solid.Faces.IsEmpty)
            return true;
        }

        if (geom is GeometryInstance && HasFaces(geom.GetInstanceGeometryElementFromGeometryInstance()))
          return true;
      }

      return false;
    }

    public static FaceAndTransfom GetFaceFromReference(Reference r, Autodesk.Revit.DB.Document doc)
    {
      if (r != null && doc != null)
      {
        var element = doc.GetElement(r);
        // Only planar referenced faces are used; any other kind leaves this null, and the method
        // then returns null.
        var faceThatMightBeInFamilyCoordinates = element?.GetGeometryObjectFromReference(r) as PlanarFace;

        // Searches the element's active-view faces with transforms for one IsFacesEqual matches,
        // so the result carries its instance transform. Without a match, the referenced face is
        // wrapped with identity.
        var facefr2 = GetFacesAll(element, doc.ActiveView)
          .Find(x => faceThatMightBeInFamilyCoordinates != null && IsFacesEqual(x.Face, faceThatMightBeInFamilyCoordinates));

        if (facefr2 == null && faceThatMightBeInFamilyCoordinates != null)
        {
          facefr2 = new(faceThatMightBeInFamilyCoordinates, Transform.Identity);
        }
        return facefr2;
      }
      return null;
    }

    public static double GetCylindricalFaceRadius(CylindricalFace f)
    {
      try
      {
        if (f != null)
        {
          // get_Radius(0) is a radius vector, so this distance is that vector's length. A null
          // face or an error returns 0.0.
          var projectedP = f.Origin + f.get_Radius(0);
          return f.Origin.DistanceTo(projectedP);
        }
      }
      catch
      {
      }
      return 0.0;
    }

    public static XYZ GetAnyPointOnFace(this Autodesk.Revit.DB.Face face)
    {
      try
      {
        if (face != null)
        {
          // Returns the start of the first edge of the first loop. A face with no loops falls back
          // to GetNotTransformedOrigin. An empty first loop returns null.
          if (face.EdgeLoops != null && face.EdgeLoops.Size > 0)
          {
            var edges = face.EdgeLoops[0];
            if (edges != null && edges.Size > 0)
            {
              var edge = edges[0];
              if (edge != null)
              {
                var curve = edge.AsCurve();
                if (curve != null)
                  return curve.GetEndPoint(0);
              }
            }
          }
          else
          {
            return GetNotTransformedOrigin(face);
          }
        }
      }
      catch
      {

      }
      return null;
    }

    public static List<XYZ> FindPointsBetweenFaces(List<XYZ> points, Autodesk.Revit.DB.Face f1, Autodesk.Revit.DB.Face f2)
    {
      var result = new List<XYZ>();
      try
      {

        foreach (var item in points)
        {
          // Keeps a point when it lies within 0.001 on the bound segment joining its GetOnFace
          // results on f1 and f2. An exception for one point ends the loop and returns the points
          // kept so far.
          var p1 = f1.GetOnFace(item);
          var p2 = f2.GetOnFace(item);

          if (p1 != null && p2 != null &&
            p1.NewLine(p2, true).IsOnCurve(item, 0.001))
          {
            result.Add(item);
          }
        }
      }
      catch (Exception)
      {
      }
      return result;
    }

    public static List<XYZ> GetConcavePoints(PlanarFace planarFace)
    {
      var concavePoints = new List<XYZ>();

      foreach (EdgeArray edgeArray in planarFace.EdgeLoops)
      {
        // Vertices are the start points of each edge; the extra slot repeats the first vertex to
        // close the loop.
        XYZ[] pts = new XYZ[edgeArray.Size + 1];
        for (int i = 0; i < edgeArray.Size; i++)
        {
          pts[i] = edgeArray[i].Evaluate(0);
        }
        pts[edgeArray.Size] = pts[0]; // wrap-around

        // Example with 4 edges: i runs from 1 to 4, and at i = 4 curr is pts[0] and next is pts[5
        // % 4] = pts[1]. Each vertex is examined exactly once, with vertex 0 last.
        for (int i = 1; i < pts.Length; i++)
        {
          XYZ prev = pts[i - 1];
          XYZ curr = pts[i];
          XYZ next = pts[(i + 1) % edgeArray.Size];

          // Directions are chords between consecutive edge start points, so curved edges are
          // treated as straight.
          XYZ v1 = (curr - prev).Normalize();
          XYZ v2 = (next - curr).Normalize();

          // Compute cross product relative to face normal
          if (v1.CrossProduct(v2).DotProduct(planarFace.FaceNormal) < 0)
          {
            concavePoints.Add(curr);
          }
        }
      }
      return concavePoints;
    }


    public static List<Edge> GetConcaveEdges(PlanarFace face)
    {
      var concaveEdges = new List<Edge>();
      foreach (EdgeArray edgeArray in face.EdgeLoops)
      {
        for (int i = 0; i < edgeArray.Size; i++)
        {
          // Adding Size before the modulo keeps the index non-negative: for i = 0 with 4 edges, (0
          // - 1 + 4) % 4 = 3.
          Edge prev = edgeArray[(i - 1 + edgeArray.Size) % edgeArray.Size];
          Edge curr = edgeArray[i];
          Edge next = edgeArray[(i + 1) % edgeArray.Size];

          XYZ prevPt = prev.Evaluate(0);
          XYZ currPt = curr.Evaluate(0);
          XYZ nextPt = next.Evaluate(0);

          XYZ v1 = (currPt - prevPt).Normalize();
          XYZ v2 = (nextPt - currPt).Normalize();

          // A negative turn against FaceNormal means the corner bends opposite to the loop's
          // winding about the normal.
          if (v1.CrossProduct(v2).DotProduct(face.FaceNormal) < 0)
          {
            if (!concaveEdges.Contains(curr))
            {
              concaveEdges.Add(curr);
            }
            // At a concave corner, the second edge added is next when curr is flipped on this face
            // and prev otherwise. Contains keeps each edge listed once.
            if (curr.IsFlippedOnFace(face))
            {
              if (!concaveEdges.Contains(next))
              {
                concaveEdges.Add(next);
              }
            }
            else
            {
              if (!concaveEdges.Contains(prev))
              {
                concaveEdges.Add(prev);
              }
            }
          }
        }
      }
      return concaveEdges;
    }

  }
}
