/*
 * Extension helpers that turn geometry sources into a BoundingPlanes set of six planes aligned to
 * a frame vector set. The sources are an element, family instances, a face, cut faces, curves,
 * existing bounding planes or raw points. Every builder reduces its source to points and funnels
 * into the List<XYZ> overload. That overload removes duplicate points, takes the extreme points
 * along the three frame axes and places one plane through each. Most overloads swallow exceptions
 * and return null. GetBoundingPlaneClosestToDirection picks the existing plane whose normal is
 * angularly nearest a direction.
 */
using System;
using LanmeNo.ElementUtils.GeometryUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;

using LanmeNo.ElementUtils;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.GeometryAnalyzer.Utils
{
    public static class BoundingPlanesUtils
    {
        public static BoundingPlanes? CreateBoundingPlanes(this Autodesk.Revit.DB.Element fi, Transform? tr = null,
            bool includeLocationPoints = false)
        {
            try
            {
                // The frame comes from a position-vectors calculator chosen per element by the
                // factory chain, using tr or identity; tr itself is passed on unchanged, so points
                // are transformed only when tr is supplied.
                PositionVectors pv = new PositionVectorsCalculatorProviderFactory().Provide().Provide(fi).Calculate(fi,
                    tr ?? Transform.Identity);
                return CreateBoundingPlanes(fi, pv.FrameVectorsBase, includeLocationPoints, tr);
            }
            catch
            {
            }

            return null;
        }

        public static BoundingPlanes? CreateBoundingPlanes(this Element element, FrameVectorBase fv,
            bool includeLocationPoints = false, Transform? tr = null)
        {
            try
            {
                List<XYZ> points = ElementGeometryBoundaryUtils.GetAllPoints(element, true);
                if (includeLocationPoints)
                {
                    points.AddRange(LocationUtils.GetLocationPoints(element));
                }

                // The transform is applied after location points are appended, so geometry and
                // location points end up in the same space.
                if (tr != null)
                {
                    points = points.GetTransformed(tr);
                }

                return CreateBoundingPlanes(points, fv);
            }
            catch
            {
            }

            return null;
        }

        public static BoundingPlanes? CreateBoundingPlanes(this List<FamilyInstance> elements,
            FrameVectorBase fv)
        {
            try
            {
                return CreateBoundingPlanes(ElementGeometryBoundaryUtils.GetAllPoints(elements.Cast<Element>().ToList(), false), fv);
            }
            catch
            {
            }

            return null;
        }

        public static BoundingPlanes? DefineBoundingPlanesForFace(
            this Face face,
            FrameVectorBase frameVectors)
        {
            try
            {
                // Edge points are deduplicated here and again in the points overload.
                return CreateBoundingPlanes(PointUtils.GetDistinctPoints(FaceUtils.GetPointsOfFaceEadges(face)),
                    frameVectors);
            }
            catch
            {
            }

            return null;
        }

        public static BoundingPlanes? CreateBoundingPlanes(this List<FaceInfo> referenceData,
            PositionVectors pv)
        {
            try
            {
                List<XYZ> points = FaceInfo.CollectAllCutFacesPoints(referenceData);
                // No cut-face points gives null.
                if (!CollectionUtils.IsNullOrEmptyIList(points))
                {
                    return CreateBoundingPlanes(points, pv.FrameVectorsBase);
                }
            }
            catch
            {
            }


            return null;
        }

        /// <summary>
        /// Unlike most overloads, this one has no try/catch, so exceptions from point collection or
        /// a null pv propagate.
        /// </summary>
        public static BoundingPlanes? CreateBoundingPlanes(this List<Curve> curves,
            PositionVectors pv)
        {
            return CreateBoundingPlanes(
                CurveUtils.GetPointsOfCurves(curves, true, true, false), pv.FrameVectorsBase);
        }

        public static BoundingPlanes? CreateBoundingPlanes(this List<XYZ> points,
            FrameVectorBase fv)
        {
            try
            {
                // Null or empty input gives null.
                if (!CollectionUtils.IsNullOrEmptyIList(points))
                {
                    points = PointUtils.GetDistinctPoints(points);

                    //define side points
                    XYZ? leftSidePoint = null;
                    XYZ? rightSidePoint = null;
                    // Each axis call fills two extremes, left/right along LeftToRight, bottom/top
                    // along BottomToTop, start/end along the negated normal, and the planes below
                    // are placed through them.
                    ElementGeometryBoundaryUtils.GetMostDistantPointsInDirection(points, fv.LeftToRight,
                        ref leftSidePoint, ref rightSidePoint);
                    //define vertical points
                    XYZ? topPoint = null;
                    XYZ? bottomPoint = null;
                    ElementGeometryBoundaryUtils.GetMostDistantPointsInDirection(points, fv.BottomToTop,
                        ref bottomPoint, ref topPoint);
                    //define end and start points
                    XYZ? endPoint = null;
                    XYZ? startPoint = null;
                    ElementGeometryBoundaryUtils.GetMostDistantPointsInDirection(points, fv.Normal.Negate(), ref startPoint,
                        ref endPoint);


                    // Each plane passes through one extreme point, with its normal along that
                    // point's frame direction. For points spanning 0 to 3 along LeftToRight, lp is
                    // at 0 with normal -LeftToRight and rp at 3 with normal +LeftToRight.
                    Plane lp = PlaneUtils.NewPlane(fv.LeftToRight.Negate(), leftSidePoint);
                    Plane rp = PlaneUtils.NewPlane(fv.LeftToRight, rightSidePoint);
                    Plane ep = PlaneUtils.NewPlane(fv.Normal.Negate(), endPoint);
                    Plane sp = PlaneUtils.NewPlane(fv.Normal, startPoint);
                    Plane bp = PlaneUtils.NewPlane(fv.BottomToTop.Negate(), bottomPoint);
                    Plane tp = PlaneUtils.NewPlane(fv.BottomToTop, topPoint);

                    // The constructor takes top before bottom and start before end, which differs
                    // from the order of creation above; keep this argument order when editing.
                    return new BoundingPlanes(lp, rp, tp, bp, sp, ep);
                }
            }
            catch
            {
            }


            return null;
        }

        /// <summary>
        /// The merged envelope is built from the end points of all given sets; a null list throws
        /// here, since there is no try/catch.
        /// </summary>
        public static BoundingPlanes? CreateBoundingPlanes(this List<BoundingPlanes> availableBoundingPlanes
            , FrameVectorBase frameVectors)
        {
            return CreateBoundingPlanes(
                availableBoundingPlanes.SelectMany(x => x.EndPoints())?.ToList(), frameVectors);
        }

        /// <summary>
        /// Returns null only for a null set; a set with no planes makes Min throw.
        /// </summary>
        public static Plane? GetBoundingPlaneClosestToDirection(this BoundingPlanes bp
            , XYZ normalDirection)
        {
            if (bp != null)
            {
                // The smallest angle between the direction and any plane normal is found first,
                // then the first plane reaching it is returned, so ties go to the earlier plane in
                // AllPlanes. With direction +Z, a plane whose normal is +Z has angle 0 and wins.
                double minAngle = bp.AllPlanes.Min(p =>
                    AngleUtils.GetAngle(normalDirection, p.Normal, Math.PI));
                return bp.AllPlanes.FirstOrDefault(p =>
                    DoubleUtilities.IsLessOrEqual(
                        AngleUtils.GetAngle(normalDirection, p.Normal, Math.PI), minAngle));
            }

            return null;
        }
    }
}
