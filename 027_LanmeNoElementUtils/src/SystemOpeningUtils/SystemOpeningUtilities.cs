/*
 * Measures Revit openings and finds the openings that belong to a host element. Rectangular
 * openings are sized from the two corners of BoundaryRect. Other openings are sized by sorting
 * their boundary end points along a given direction and measuring between the first and last
 * points. Location points, a flat-boundary test and outlines use the same boundary data, and a
 * separate overload sizes family-instance openings from beam sizes or diameter parameters. Every
 * public method except GetOutline catches its own exceptions and falls back to zero sizes, null or
 * false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Comparers;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace LanmeNo.ElementUtils.SystemOpeningUtils
{
    /// <summary>
    /// Утилиты для работы с проемами.
    /// </summary>
    public class SystemOpeningUtilities
    {
        /// <summary>
        /// получить Width и Heigth проема.
        /// </summary>
        /// <param name="opening">The opening.</param>
        /// <param name="Width">The width.</param>
        /// <param name="Height">The height.</param>
        public static void GetWidthAndHeight(Autodesk.Revit.DB.Opening opening, ref double Width, ref double Height)
        {
            // Both outputs are reset first, so a null opening, a non-rectangular opening or any
            // exception leaves them at zero.
            Width = 0;
            Height = 0;
            try
            {
                if (opening != null && opening.IsRectBoundary)
                {
                    var bound = opening.BoundaryRect;
                    XYZ minPoint = bound[0];
                    XYZ maxPoint = bound[1];
                    // Height is the Z difference between the two corners, and width is the
                    // distance between them with Z dropped. Example: corners (0,0,0) and (3,4,2)
                    // give a height of 2 and a width of 5.
                    Height = maxPoint.Z - minPoint.Z;

                    var newXYZ = PointUtils.GetXYZWithZ(maxPoint.Subtract(minPoint), 0);
                    Width = newXYZ.GetLength();
                }
            }
            catch
            {
                //ignore
            }
        }

        /// <summary>
        /// получить Width и Heigth проема.
        /// </summary>
        /// <param name="opening">The opening.</param>
        /// <param name="frameHost">The beam host.</param>
        /// <param name="Width">The width.</param>
        /// <param name="Height">The height.</param>
        /// <param name="frameBottomToTopVector">Вектор в напевлении от нижней части в верхней руды.</param>
        /// <param name="frameLeftToRight">Вектор в напевлении от левой части в правую руды.</param>
        public static void GetWidthAndHeight(Autodesk.Revit.DB.Opening opening, HostObject frameHost, ref double Width,
            ref double Height, XYZ frameBottomToTopVector, XYZ frameLeftToRight)
        {
            // The outputs start at zero, so a null opening or a caught exception yields 0 by 0.
            Width = 0;
            Height = 0;
            try
            {
                if (opening != null)
                {
                    if (opening.IsRectBoundary)
                    {
                        if (frameHost is Wall)
                        {
                            // For walls, BoundaryRect[1] minus BoundaryRect[0] is taken, as in the
                            // first overload despite the swapped variable names, and no absolute
                            // value is applied.
                            var maxPoint = opening.BoundaryRect[0];
                            var minPoint = opening.BoundaryRect[1];
                            Height = minPoint.Z - maxPoint.Z;

                            var newXYZ = PointUtils.GetXYZWithZ(minPoint.Subtract(maxPoint), 0);
                            Width = newXYZ.GetLength();
                        }
                        else
                        {
                            // For other hosts, both corners are moved through the inverse of a
                            // transform built from the frame vectors and passed to FixBBoxMinMax
                            // before measuring. Math.Abs keeps the height non-negative whatever
                            // the corner order.
                            var floorWallTransform =
                                FloorUtils.GetFloorTransformToWallPossiton(frameBottomToTopVector, frameLeftToRight);

                            var maxPoint = floorWallTransform.Inverse.OfPoint(opening.BoundaryRect[0]);
                            var minPoint = floorWallTransform.Inverse.OfPoint(opening.BoundaryRect[1]);
                            BoundingBoxUtils.FixBBoxMinMax(ref minPoint, ref maxPoint);
                            Height = Math.Abs(maxPoint.Z - minPoint.Z);

                            var newXYZ = PointUtils.GetXYZWithZ(maxPoint.Subtract(minPoint), 0);
                            Width = Math.Abs(newXYZ.GetLength());
                        }
                    }
                    else
                    {
                        // Non-rectangular boundaries are measured from their curve end points
                        // along the two frame vectors.
                        GetWidthHeigthtForNorRectBound(opening, frameBottomToTopVector, frameLeftToRight, ref Width,
                            ref Height);
                    }
                }
            }
            catch
            {
                //ignore
            }
        }

        /// <summary>
        /// Вычисление Width and Height для произвольного отверстия.
        /// </summary>
        /// <param name="opening">The opening.</param>
        /// <param name="frameBottomToTopVector">Потолок-пол.</param>
        /// <param name="frameLeftToRight">Лево-право.</param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        private static void GetWidthHeigthtForNorRectBound(Opening opening, XYZ frameBottomToTopVector,
            XYZ frameLeftToRight, ref double width, ref double height)
        {
            // Gathers the end points of every boundary curve. A corner shared by two curves
            // appears twice, which does not change the extreme points.
            List<XYZ> sortedPoints =
                opening.BoundaryCurves.ToList().SelectMany<Curve, XYZ>(x => CurveUtils.GetEndPoints(x))
                    .ToList<XYZ>();
            // Points are sorted with a comparer built on the bottom-to-top vector, and the first
            // and last points are taken as the extremes.
            var xyzComparer = new XYZ_ByDirectionComparer(frameBottomToTopVector);
            sortedPoints.Sort(xyzComparer);
            var minOutlineXYZzz = sortedPoints.FirstOrDefault();
            var maxOutlineXYZzz = sortedPoints.LastOrDefault();
            // The spread between the extremes is measured against the horizontal, normalized form
            // of the vector.
            double distance1 =
                PointUtils.GetDistance(minOutlineXYZzz, maxOutlineXYZzz,
                    PointUtils.GetXYZWithZ(frameBottomToTopVector, 0).Normalize(), 0);

            // The spread is divided by that unit vector's dot product with the original vector.
            // Example: for a unit vector tilted 60 degrees above horizontal the divisor is 0.5, so
            // a spread of 1 becomes a height of 2.
            height = distance1 /
                     PointUtils.GetXYZWithZ(frameBottomToTopVector, 0).Normalize().DotProduct(frameBottomToTopVector);

            // The same steps repeat along the left-to-right vector to give the width; the list is
            // re-sorted in place.
            xyzComparer = new XYZ_ByDirectionComparer(frameLeftToRight);
            sortedPoints.Sort(xyzComparer);
            minOutlineXYZzz = sortedPoints.FirstOrDefault();
            maxOutlineXYZzz = sortedPoints.LastOrDefault();
            double distance2 =
                PointUtils.GetDistance(minOutlineXYZzz, maxOutlineXYZzz,
                    PointUtils.GetXYZWithZ(frameLeftToRight, 0).Normalize(), 0);

            width = distance2 /
                    PointUtils.GetXYZWithZ(frameLeftToRight, 0).Normalize().DotProduct(frameLeftToRight);
        }

        public static XYZ GetLocationPoint(Autodesk.Revit.DB.Opening opening, XYZ widthDirection = null, XYZ heightDirection = null)
        {
            XYZ locationPoint = null;
            try
            {
                if (opening != null)
                {
                    if (opening.IsRectBoundary)
                    {
                        // For a rectangle, the result is BoundaryRect[0] plus half the horizontal
                        // offset to the other corner, so Z stays at the first corner's Z. Example:
                        // corners (0,0,0) and (4,2,3) give (2,1,0).
                        var minPoint = opening.BoundaryRect[0];
                        var maxPoint = opening.BoundaryRect[1];
                        var newXYZ = PointUtils.GetXYZWithZ(maxPoint.Subtract(minPoint), 0);

                        locationPoint = minPoint + (newXYZ.Divide(2));
                    }
                    else
                    {
                        var sortedPoints =
                            opening.BoundaryCurves.ToList().SelectMany(CurveUtils.GetEndPoints)
                                .ToList<XYZ>();

                        // Without both direction vectors, the result is the GetMiddlePoint of all
                        // boundary end points.
                        locationPoint = PointUtils.GetMiddlePoint(sortedPoints);

                        double width = 0, height = 0;

                        if (widthDirection != null && heightDirection != null)
                        {
                            // With both directions given, the point is recomputed from the extreme
                            // boundary point along the height direction; see the list overload.
                            locationPoint = GetLocationPoint(sortedPoints, heightDirection, widthDirection);

                            // For a boundary at a single Z, the point is moved half the height
                            // along heightDirection. Both directions are then flattened to
                            // horizontal, the size is measured again, and the point is moved back
                            // half of that new height. The reassigned direction vectors are local
                            // copies; the caller's values are not affected.
                            if (IsShaftLikeOpening(opening))
                            {
                                GetWidthHeigthtForNorRectBound(opening, heightDirection, widthDirection, ref width, ref height);

                                locationPoint += heightDirection * (height / 2);

                                heightDirection = heightDirection.GetXYZWithZ(0).Normalize();
                                widthDirection = widthDirection.GetXYZWithZ(0).Normalize();


                                GetWidthHeigthtForNorRectBound(opening, heightDirection, widthDirection, ref width, ref height);
                                locationPoint += heightDirection.Negate() * (height / 2);
                            }
                        }
                    }
                }
            }
            catch
            {
                //ignore
            }

            return locationPoint;
        }

        public static XYZ GetLocationPoint(List<XYZ> points, XYZ heightVec, XYZ widthVec)
        {
            XYZ locationPoint = null;
            try
            {
                XYZ_ByDirectionComparer xyzComparer = new XYZ_ByDirectionComparer(heightVec);
                // The caller's list is sorted in place, so its order changes. An empty list makes
                // First throw, which is caught and returns null.
                points.Sort(xyzComparer);

                var firstPoint = points.First();
                // The first point after sorting by heightVec anchors an unbounded line that runs
                // along widthVec.
                var heightLine = LineUtils.NewLineUnbound(firstPoint, widthVec);

                xyzComparer = new XYZ_ByDirectionComparer(widthVec);
                points.Sort(xyzComparer);

                // After re-sorting along widthVec, the first and last points are projected onto
                // that line and their midpoint is returned. The result therefore lies on the line
                // through the extreme height point and sits midway between the width extremes.
                var firstProjectedPoint = heightLine.GetPointProjected(points.First());
                var lastProjectedPoint = heightLine.GetPointProjected(points.Last());

                locationPoint = PointUtils.GetMiddlePoint(firstProjectedPoint, lastProjectedPoint);
            }
            catch
            {
                //ignore
            }


            return locationPoint;
        }

        public static bool IsShaftLikeOpening(Autodesk.Revit.DB.Opening opening)
        {
            try
            {
                if (opening != null && opening.BoundaryCurves != null)
                {
                    // True when all boundary end points share one distinct Z value under
                    // DoubleEqualityComparer, meaning the boundary lies in a horizontal plane. An
                    // empty boundary gives a count of 0 and therefore false.
                    var xyzs = opening.BoundaryCurves.ToList().SelectMany(x => x.GetEndPoints())
                        .Select(x => x.Z).Distinct(new DoubleEqualityComparer()).Count();
                    return xyzs == 1;
                }
            }
            catch
            {
                //ignore
            }
            return false;
        }

        /// <summary>
        /// Получить элементы-оверстия расположенные в и около hostElement.
        /// </summary>
        /// <param name="hostElement">The host element.</param>
        /// <param name="getHostElementCS">Получить хост-элемент для отверстий. Пример: static BeamSystem GetBeamForOpening(Element openingElement).</param>
        /// <returns>List&lt;Opening&gt;.</returns>
        public static List<Opening> GetHostedSystemOpenings(Element hostElement, Func<Element, Element> getHostElementCS)
        {
            List<Opening> systemOpenings = new List<Opening>();
            try
            {
                // Candidates are found by bounding-box intersection with the host's model bounding
                // box. If no outline can be built, the method returns null rather than an empty
                // list.
                Outline outline = BoundingBoxUtils.GetOutline(hostElement.get_BoundingBox(null));
                if (outline == null)
                {
                    return null;
                }
                BoundingBoxIntersectsFilter bbFilter = new BoundingBoxIntersectsFilter(outline);
                FilteredElementCollector openingsCollector = new FilteredElementCollector(hostElement.Document).WhereElementIsNotElementType();
                openingsCollector.WherePasses(bbFilter);

                foreach (Element openingElement in openingsCollector)
                {
                    // An error for one opening skips only that opening.
                    try
                    {
                        Opening openingInstance = openingElement as Opening;
                        if (openingInstance != null)
                        {
                            // The caller-supplied resolver decides the host. An opening counts
                            // when its resolved host has the same id as hostElement.
                            Element element = getHostElementCS(openingInstance);
                            if (element != null && element.Id == hostElement.Id)
                            {
                                systemOpenings.Add(openingInstance);
                            }
                            else if (openingInstance.Category.Id.IntOrLong() == -2000996L)
                            {
                                // если для проема не определить хост - то для проверки попробуем найти хост элементы рядом и проема
                                try
                                {
                                    // For openings that did not match through the resolver and
                                    // have the category id checked above, a geometric intersection
                                    // test with the host decides instead.
                                    var el = new ElementIntersectsElementFilter(hostElement);
                                    if (el.PassesFilter(openingInstance)) systemOpenings.Add(openingInstance);
                                }
                                catch
                                {
                                    //ignore
                                }
                            }
                        }
                    }
                    catch
                    {
                        //ignore
                    }
                }
            }
            catch
            {
                //ignore
            }

            // On an outer exception, the openings gathered so far are returned.
            return systemOpenings;
        }

        /// <summary>
        /// получить Width и Heigth проема.
        /// </summary>
        /// <param name="oFamilyInstance">The o family instance.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        public static void GetWidthAndHeight(FamilyInstance oFamilyInstance, ref double width, ref double height)
        {
            // The outputs are reset, so any exception leaves 0 by 0.
            width = 0;
            height = 0;

            try
            {
                // Sizes come from BeamUtils first; the diameter parameters are tried only when
                // both sizes stay zero.
                BeamUtils.GetWidthAndHeight(oFamilyInstance, ref width, ref height);

                if (DoubleUtilities.IsDoublesEqual(width, 0) && DoubleUtilities.IsDoublesEqual(height, 0))
                {
                    // A double "d" sets both sizes as a diameter. A double "D" read afterwards
                    // overrides it.
                    Parameter oParameter = ParameterUtilsAc.GetParameter(oFamilyInstance, "d");
                    if (oParameter != null && oParameter.HasValue)
                    {
                        if (oParameter.StorageType == StorageType.Double)
                        {
                            width = height = oParameter.AsDouble();
                        }
                    }
                    oParameter = ParameterUtilsAc.GetParameter(oFamilyInstance, "D");
                    if (oParameter != null && oParameter.HasValue)
                    {
                        if (oParameter.StorageType == StorageType.Double)
                        {
                            width = height = oParameter.AsDouble();
                        }
                    }

                    // A double "Cut Offset" is added on both sides of each size, even when neither
                    // diameter parameter was found. Example: a D of 0.5 with an offset of 0.1
                    // gives 0.7 by 0.7.
                    Parameter offSetOpeningParameter = ParameterUtilsAc.GetParameter(oFamilyInstance, "Cut Offset");
                    if (offSetOpeningParameter != null && offSetOpeningParameter.HasValue && offSetOpeningParameter.StorageType == StorageType.Double)
                    {
                        width += offSetOpeningParameter.AsDouble() * 2;
                        height += offSetOpeningParameter.AsDouble() * 2;
                    }
                }
            }
            catch
            {
                //ignore
            }
        }

        public static Outline GetOutline(Autodesk.Revit.DB.Opening opening)
        {
            // A null opening is not handled here and throws. Rectangles use the two BoundaryRect
            // corners directly; other shapes are bounded by their boundary curves.
            if (opening.IsRectBoundary)
            {
                return new Outline(opening.BoundaryRect[0], opening.BoundaryRect[1]);
            }

            return BoundingBoxUtils.GetOutline(opening.BoundaryCurves.ToList());
        }
    }
}
